namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel
{
   using System.Collections;
   using System.Collections.Generic;
   using System.Diagnostics.CodeAnalysis;

   /// <summary>
   /// Information about a device.
   /// </summary>
   internal class DeviceIdentity : IDeviceIdentity
   {
      /// <summary>
      /// Typed and untyped views share this one list.
      /// </summary>
      private readonly List<uint> _additionalDeviceIds;

      private string _deviceFamily;

      private string _deviceName;

      private readonly DeviceVariantCollection _deviceVariantCollection;

      private readonly ILanguageService _languageService;

      private string _vendorText;

      private string _vendorUrl;

      /// <summary>
      /// Text fields start empty rather than null, so the Txt getters never pass null to the
      /// language service. VendorName and VendorLogoFileName are not set and stay null.
      /// </summary>
      public DeviceIdentity(ILanguageService languageService)
      {
         VendorId = 0;
         DeviceId = 0;

         _vendorText = string.Empty;
         _vendorUrl = string.Empty;
         _deviceName = string.Empty;
         _deviceFamily = string.Empty;

         _languageService = languageService;
         _deviceVariantCollection = new DeviceVariantCollection();
         _additionalDeviceIds = new List<uint>();
      }

      public ICollection<uint> AdditionalDeviceIds
      {
         get { return _additionalDeviceIds; }
      }

      [SuppressMessage("Microsoft.Design", "CA1033:InterfaceMethodsShouldBeCallableByChildTypes", Justification = "This members are no subset but are provided for an alternative access!")]
      public ICollection AdditionalDeviceIdsUntyped
      {
         get { return _additionalDeviceIds; }
      }

      /// <summary>
      /// Gets the family of the device.
      /// </summary>
      public string DeviceFamilyTxt
      {
         get { return _languageService.GetText(_deviceFamily); }
      }

      /// <summary>
      /// Gets the device ID.
      /// </summary>
      public uint DeviceId { get; internal set; }

      /// <summary>
      /// Gets the name of the device.
      /// </summary>
      public string DeviceNameTxt
      {
         get
         {
            // An empty name gives an empty string without a language lookup.
            if (!string.IsNullOrEmpty(_deviceName))
            {
               return _languageService.GetText(_deviceName);
            }
            return string.Empty;
         }
      }

      /// <summary>
      /// Gets the device variant collection.
      /// </summary>
      public IDeviceVariantCollection DeviceVariantCollection
      {
         get { return _deviceVariantCollection; }
      }

      /// <summary>
      /// Gets the vendor Id.
      /// </summary>
      public ushort VendorId { get; internal set; }

      /// <summary>
      /// Gets the name of the vendor.
      /// </summary>
      public string VendorName { get; internal set; }

      /// <summary>
      /// Gets the filename of the vendor logo image.
      /// </summary>
      public string VendorLogoFileName { get; internal set; }

      /// <summary>
      /// Gets some vendor text.
      /// </summary>
      public string VendorTextTxt
      {
         get { return _languageService.GetText(_vendorText); }
      }

      /// <summary>
      /// Gets the vendor URL. This is typically the vendor home page.
      /// </summary>
      public string VendorUrlTxt
      {
         get { return _languageService.GetText(_vendorUrl); }
      }

      /// <summary>
      /// A duplicate product ID throws.
      /// </summary>
      internal void AddDeviceVariantEntry(string product_id, DeviceVariant deviceVariant)
      {
         _deviceVariantCollection.Add(product_id, deviceVariant);
      }

      internal string DeviceFamily
      {
         get { return _deviceFamily; }
         set { _deviceFamily = value; }
      }

      internal string DeviceName
      {
         get { return _deviceName; }
         set { _deviceName = value; }
      }

      /// <summary>
      /// Despite its name, this appends additional device IDs. Repeated calls add to the list, and
      /// a null array throws.
      /// </summary>
      internal void SetSupportedProfileCharacteristics(uint[] additionalDeviceIds)
      {
         foreach (uint additionalDeviceId in additionalDeviceIds)
         {
            _additionalDeviceIds.Add(additionalDeviceId);
         }
      }

      internal string VendorText
      {
         get { return _vendorText; }
         set { _vendorText = value; }
      }

      internal string VendorUrl
      {
         get { return _vendorUrl; }
         set { _vendorUrl = value; }
      }
   }
}
