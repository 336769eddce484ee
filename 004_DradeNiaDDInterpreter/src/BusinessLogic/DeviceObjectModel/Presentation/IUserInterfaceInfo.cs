/*
 * Entry point to the menus. MenuCollection lists menus by id, GetMenuSet returns the set for a
 * given user role, and CurrentMenuSet gives the set now in use.
 */
using System.Runtime.InteropServices;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Presentation
{
  [Guid("4D0D1F4C-4108-4bcc-8A06-E1C195542161")]
  [InterfaceType(ComInterfaceType.InterfaceIsDual)]
  [ComVisible(true)]
  public interface IUserInterfaceInfo
  {
    DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Presentation.IMenuCollection MenuCollection
    {
      get;
    }
    DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Presentation.IMenuSet GetMenuSet(UserRole userRole);
    DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Presentation.IMenuSet CurrentMenuSet
    {
      get;
    }
  }
}
