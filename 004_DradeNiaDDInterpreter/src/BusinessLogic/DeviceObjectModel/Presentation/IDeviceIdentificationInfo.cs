/*
 * Extends the device identity with the DD file name and its parent folder path, the selected
 * device variant, and the selected connection info with its HasConnectionInfo flag. Subscribers to
 * DeviceVariantChanged can use it to re-read SelectedDeviceVariant.
 */
using System;
using System.Runtime.InteropServices;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Presentation
{
  [Guid("BEB9DE8F-F068-4a7d-B8A3-CA3A22BBB3B9")]
  [InterfaceType(ComInterfaceType.InterfaceIsDual)]
  [ComVisible(true)]
  public interface IDeviceIdentificationInfo : DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.IDeviceIdentity
  {
    event EventHandler DeviceVariantChanged;
    string DDFileName { get; }
    string DDFileParentFolderPath { get; }
    bool HasConnectionInfo { get; }
    DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.IConnectionInfo SelectedConnectionInfo
    {
      get;
    }
    DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.IDeviceVariant SelectedDeviceVariant
    {
      get;
    }
  }
}
