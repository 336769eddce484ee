/*
 * A menu node in the presentation tree. It is itself a menu item, so it can sit in another menu's
 * item list. It exposes its child menus, its plain items, a combined list of both, and an Active
 * flag.
 */
using System.Runtime.InteropServices;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Presentation
{
  [Guid("8E3316E7-186C-47df-BAAA-17E20862722B")]
  [InterfaceType(ComInterfaceType.InterfaceIsDual)]
  [ComVisible(true)]
  public interface IMenu : IMenuItem
  {
    string Id { get; }
    string NameTxt { get; }
    DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Presentation.IMenuCollection SubMenus
    {
      get;
    } // provided children
    DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Presentation.IMenuItemCollection MenuItems
    {
      get;
    } // provided children
    DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Presentation.IMenuItemCollection OrderedSubMenusAndMenuItems
    {
      get;
    } // provided children ordered as in the DD
    bool Active { get; }
  }
}
