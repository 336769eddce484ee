namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel
{
   using System.Collections;
   using System.Collections.Generic;
   using System.Diagnostics.CodeAnalysis;

   /// <summary>
   /// Indicates whether certain features are supported by the device or can be locked.
   /// </summary>
   internal class Features : IFeatures
   {
      /// <summary>
      /// The same list backs both the typed and the untyped view, so an add through either is seen
      /// by both.
      /// </summary>
      private readonly List<ushort> _supportedProfileCharacteristics;

      /// <summary>
      /// Initializes a new instance of the <see cref="Features"/> class.
      /// </summary>
      public Features()
      {
         IsBlockParameterTransmissionSupported = false;
         IsDataStorageSupported = false;
         // Starts empty; values arrive only through SetSupportedProfileCharacteristics, and every
         // flag starts false until the interpreter sets it.
         _supportedProfileCharacteristics = new List<ushort>();
         IsParameterAccessLockSupported = false;
         IsDataStorageAccessLockSupported = false;
         IsLocalParameterizationAccessLockSupported = false;
         IsLocalUserInterfaceAccessLockSupported = false;
      }

      /// <summary>
      /// Gets a value indicating whether the device supports the block parameter transmission mechanism.
      /// </summary>
      [SuppressMessage("Microsoft.Naming", "CA1720: AvoidTypeNamesInParameters", Scope = "member", Target = "DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Features.#SetProfileCharacteristics(System.UInt16[])", MessageId = "uint16", Justification = "It refers to an unsigned integer type.")]
      public bool IsBlockParameterTransmissionSupported { get; internal set; }

      /// <summary>
      /// Defaults to false.
      /// </summary>
      public bool IsDataStorageAccessLockSupported { get; internal set; }

      public bool IsDataStorageSupported { get; internal set; }

      /// <summary>
      /// Gets a value indicating whether locking the access to local parameterization is supported by the device.
      /// </summary>
      public bool IsLocalParameterizationAccessLockSupported { get; internal set; }

      /// <summary>
      /// Defaults to false.
      /// </summary>
      public bool IsLocalUserInterfaceAccessLockSupported { get; internal set; }

      /// <summary>
      /// Gets a value indicating whether locking the access to parameters is supported by the device.
      /// </summary>
      public bool IsParameterAccessLockSupported { get; internal set; }

      /// <summary>
      /// Gets the collection of supported profile characteristics.
      /// </summary>
      public ICollection<ushort> SupportedProfileCharacteristics
      {
         get { return _supportedProfileCharacteristics; }
      }

      /// <summary>
      /// Gets the collection of supported profile characteristics (untyped).
      /// </summary>
      public ICollection SupportedProfileCharacteristicsUntyped
      {
         // Returns the live list rather than a copy, for callers that need a non-generic
         // ICollection.
         get { return _supportedProfileCharacteristics; }
      }

      /// <summary>
      /// Appends to what is already there, so calling twice keeps both sets and repeats duplicates.
      /// A null array throws in the foreach.
      /// </summary>
      internal void SetSupportedProfileCharacteristics(ushort[] supportedProfileCharacteristics)
      {
         foreach (ushort supportedProfileCharacteristic in supportedProfileCharacteristics)
         {
            _supportedProfileCharacteristics.Add(supportedProfileCharacteristic);
         }
      }
   }
}
