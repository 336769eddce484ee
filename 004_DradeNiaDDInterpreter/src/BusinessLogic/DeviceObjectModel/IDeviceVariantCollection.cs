/*
 * Lets .NET and COM callers walk a device's product variants as a plain ICollection, test for a
 * product id with ContainsKey, and fetch a variant by that id.
 */
using System.Collections;
using System.Runtime.InteropServices;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel
{
  [Guid("535DADA1-63C8-4473-8F66-55EB59DB760F")]
  [InterfaceType(ComInterfaceType.InterfaceIsDual)]
  [ComVisible(true)]
  public interface IDeviceVariantCollection : ICollection
  {
    bool ContainsKey(string productId);
    DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.IDeviceVariant this[string productId_]
    {
      get;
    }
  }
}
