/*
 * Bundles the four top-level menus of one menu set: identification, parameter, observation and
 * diagnosis. IUserInterfaceInfo hands out one set per user role and a current set.
 */
using System.Runtime.InteropServices;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Presentation
{
  [Guid("CBC1EB60-C09D-452b-AC4F-A621A16743CD")]
  [InterfaceType(ComInterfaceType.InterfaceIsDual)]
  [ComVisible(true)]
  public interface IMenuSet
  {
    DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Presentation.IMenu IdentificationMenu
    {
      get;
    }
    DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Presentation.IMenu ParameterMenu
    {
      get;
    }
    DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Presentation.IMenu ObservationMenu
    {
      get;
    }
    DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Presentation.IMenu DiagnosisMenu
    {
      get;
    }
  }
}
