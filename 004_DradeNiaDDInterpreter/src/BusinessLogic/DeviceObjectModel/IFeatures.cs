/*
 * Reports which optional device features are supported. It has boolean flags for block parameter
 * transmission, data storage and four kinds of access lock, and a set of supported profile
 * characteristic numbers.
 */
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel
{
  [Guid("C4F6A652-1C6E-48a3-B559-395818F72723")]
  [InterfaceType(ComInterfaceType.InterfaceIsDual)]
  [ComVisible(true)]
  public interface IFeatures
  {
    bool IsBlockParameterTransmissionSupported { get; }
    bool IsDataStorageSupported { get; }
    [ComVisible(false)]
    ICollection<ushort> SupportedProfileCharacteristics { get; }
    /// <summary>
    /// COM-visible, untyped counterpart of the generic set above.
    /// </summary>
    ICollection SupportedProfileCharacteristicsUntyped
    {
      get;
    }
    bool IsParameterAccessLockSupported { get; }
    bool IsDataStorageAccessLockSupported { get; }
    bool IsLocalParameterizationAccessLockSupported { get; }
    bool IsLocalUserInterfaceAccessLockSupported { get; }
  }
}
