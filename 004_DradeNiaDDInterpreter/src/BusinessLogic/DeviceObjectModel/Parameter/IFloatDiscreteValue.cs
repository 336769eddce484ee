/*
 * One named float value from the discrete set that a float type permits.
 */
using System.Runtime.InteropServices;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter
{
  [Guid("8DD1A9A6-04A2-4b85-942D-E82324A24E3E")]
  [InterfaceType(ComInterfaceType.InterfaceIsDual)]
  [ComVisible(true)]
  public interface IFloatDiscreteValue
  {
    float Value { get; }
    string NameTxt { get; }
  }
}
