/*
 * Read-only view of one product variant for .NET and COM callers: its product id, its name and
 * text strings, and its symbol and icon file names.
 */
using System.Runtime.InteropServices;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel
{
  [Guid("8D68B554-64A3-4b2a-9340-73547787C1B3")]
  [InterfaceType(ComInterfaceType.InterfaceIsDual)]
  [ComVisible(true)]
  public interface IDeviceVariant
  {
    string ProductId { get; }
    string ProductNameTxt { get; }
    string ProductTextTxt { get; }
    string DeviceSymbolFileName { get; }
    string DeviceIconFileName { get; }
  }
}
