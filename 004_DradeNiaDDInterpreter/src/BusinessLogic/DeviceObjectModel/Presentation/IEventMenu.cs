/*
 * Minimal menu entry for events, carrying just a string id and a name text.
 */
using System.Runtime.InteropServices;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Presentation
{
  [Guid("7E4CCAA7-78A7-4039-B0C2-11CBE9A2E85B")]
  [InterfaceType(ComInterfaceType.InterfaceIsDual)]
  [ComVisible(true)]
  public interface IEventMenu
  {
    string Id { get; }
    string NameTxt { get; }
  }
}
