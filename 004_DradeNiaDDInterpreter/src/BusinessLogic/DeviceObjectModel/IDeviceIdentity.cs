/*
 * Declares the read-only identity of a device for .NET and COM callers. It covers the vendor and
 * device texts, the numeric vendor and device ids, and the product variants, which can be looked
 * up by product id.
 */
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel
{
  [Guid("E0BD6DDB-4560-4a3f-8BB1-216E796263DC")]
  [InterfaceType(ComInterfaceType.InterfaceIsDual)]
  [ComVisible(true)]
  public interface IDeviceIdentity
  {
    #region Basic methods and properties
    ushort VendorId { get; }
    string VendorTextTxt { get; }
    string VendorUrlTxt { get; }
    string VendorLogoFileName { get; }
    string DeviceNameTxt { get; }
    string DeviceFamilyTxt { get; }
    uint DeviceId {get;}
    DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.IDeviceVariantCollection DeviceVariantCollection
    {
      get;
    }
    #endregion
    #region Additional methods and properties
    [ComVisible(false)]
    ICollection<uint> AdditionalDeviceIds { get; }
    /// <summary>
    /// Untyped twin of AdditionalDeviceIds for COM clients, because generic collection types cannot
    /// be exposed through COM interop.
    /// </summary>
    ICollection AdditionalDeviceIdsUntyped
    {
      get;
    }
    string VendorName
    {
      get;
    }
    #endregion
  }
}
