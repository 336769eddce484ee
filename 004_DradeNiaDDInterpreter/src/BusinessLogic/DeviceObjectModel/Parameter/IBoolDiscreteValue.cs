/*
 * One permitted boolean value of a bool type, together with its name text.
 */
using System.Runtime.InteropServices;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter
{
  [Guid("F11751A9-FF99-4f9f-AEF2-E33385F8EBAE")]
  [InterfaceType(ComInterfaceType.InterfaceIsDual)]
  [ComVisible(true)]
  public interface IBoolDiscreteValue
  {
    bool Value { get; }
    string NameTxt { get; }
  }
}
