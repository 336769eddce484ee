/*
 * Enumerable set of menus with lookup by string id, used for a menu's SubMenus and for the
 * MenuCollection of the user interface.
 */
using System.Collections;
using System.Runtime.InteropServices;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Presentation
{
  [Guid("3F059DB8-0B9F-42c0-A8F2-43E633AD50BB")]
  [InterfaceType(ComInterfaceType.InterfaceIsDual)]
  [ComVisible(true)]
  public interface IMenuCollection : ICollection
  {
    DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Presentation.IMenu this[string id]
    {
      get;
    }
  }
}
