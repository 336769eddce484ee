/*
 * One named interval of float values, bounded by Min and Max.
 */
using System.Runtime.InteropServices;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter
{
  [Guid("E42CD23B-EEDD-496d-BE37-9B5EFA3DFA7D")]
  [InterfaceType(ComInterfaceType.InterfaceIsDual)]
  [ComVisible(true)]
  public interface IFloatValueRange
  {
    float Max { get; }
    float Min { get; }
    string NameTxt { get; }
  }
}
