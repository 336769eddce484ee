/*
 * One named signed 64-bit value from the discrete set that an integer type permits.
 */
using System.Runtime.InteropServices;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter
{
  [Guid("F9E2C991-B9DA-48af-8E9F-00BBE1D045C6")]
  [InterfaceType(ComInterfaceType.InterfaceIsDual)]
  [ComVisible(true)]
  public interface IIntegerDiscreteValue
  {
    long Value { get; }
    string NameTxt { get; }
  }
}
