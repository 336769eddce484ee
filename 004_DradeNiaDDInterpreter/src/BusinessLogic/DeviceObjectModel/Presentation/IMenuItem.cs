using System.Runtime.InteropServices;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Presentation
{
  /// <summary>
  /// Marks an element that a menu lists: presenters of variables and record items, and menus.
  /// It has no members of its own.
  /// </summary>
  [Guid("AC208BC3-E485-4C85-BB98-FD752780026C")]
  [InterfaceType(ComInterfaceType.InterfaceIsDual)]
  [ComVisible(true)]
  public interface IMenuItem
  {
  }
}
