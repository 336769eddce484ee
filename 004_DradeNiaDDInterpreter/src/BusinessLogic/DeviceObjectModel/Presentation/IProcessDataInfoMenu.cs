/*
 * Process data menu that adds a ConditionItem menu item next to the input and output menus it
 * inherits.
 */
using System.Runtime.InteropServices;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Presentation
{
  [Guid("D1AF9944-CF67-48bd-9D99-64665E80B081")]
  [InterfaceType(ComInterfaceType.InterfaceIsDual)]
  [ComVisible(true)]
  public interface IProcessDataInfoMenu : DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Presentation.IProcessDataMenu
  {
    DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Presentation.IMenuItem ConditionItem
    {
      get;
    }
  }
}
