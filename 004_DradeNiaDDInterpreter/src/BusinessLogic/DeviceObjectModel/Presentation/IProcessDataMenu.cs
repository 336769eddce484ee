/*
 * Holds the two process data menus, one for input and one for output, each a full IMenu with its
 * own children.
 */
using System.Runtime.InteropServices;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Presentation
{
  [Guid("BE0E8EE2-15BC-4c38-8084-2D88C46778E0")]
  [InterfaceType(ComInterfaceType.InterfaceIsDual)]
  [ComVisible(true)]
  public interface IProcessDataMenu
  {
    DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Presentation.IMenu ProcessDataInputMenu
    {
      get;
    }
    DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Presentation.IMenu ProcessDataOutputMenu
    {
      get;
    }
  }
}
