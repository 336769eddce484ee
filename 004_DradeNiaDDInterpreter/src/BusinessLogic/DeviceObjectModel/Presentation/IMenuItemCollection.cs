/*
 * Enumerable list of menu items indexed by int position instead of by id. That lets it keep the DD
 * order of OrderedSubMenusAndMenuItems.
 */
using System.Collections;
using System.Runtime.InteropServices;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Presentation
{
  [Guid("2E3A4ECA-59F2-4b98-B06C-B92A1AFE4E42")]
  [InterfaceType(ComInterfaceType.InterfaceIsDual)]
  [ComVisible(true)]
  public interface IMenuItemCollection : ICollection
  {
    DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Presentation.IMenuItem this[int index]
    {
      get;
    }
  }
}
