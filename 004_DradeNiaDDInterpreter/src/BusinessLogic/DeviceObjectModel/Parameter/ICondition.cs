/*
 * Pairs a simple-typed condition variable with a settable Protected flag. Process data exposes one
 * of these through its Condition property.
 */
using System;
using System.Runtime.InteropServices;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter
{
  [Guid("6C039685-493C-4cbf-A8C8-139AA718BA9A")]
  [InterfaceType(ComInterfaceType.InterfaceIsDual)]
  [ComVisible(true)]
  public interface ICondition
  {
    ISimpleType Condition { get; }
    bool Protected { get; set; }
  }
}
