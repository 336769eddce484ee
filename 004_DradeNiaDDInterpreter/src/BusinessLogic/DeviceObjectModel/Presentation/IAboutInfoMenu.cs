/*
 * Supplies a single read-only version text.
 */
using System.Runtime.InteropServices;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Presentation
{
  [Guid("3B4D5B17-FBAB-4694-87AB-FEA5831CFDF1")]
  [InterfaceType(ComInterfaceType.InterfaceIsDual)]
  [ComVisible(true)]
  public interface IAboutInfoMenu
  {
    string VersionInfo { get; }
  }
}
