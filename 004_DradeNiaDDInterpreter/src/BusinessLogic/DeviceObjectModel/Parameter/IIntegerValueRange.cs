/*
 * One named interval of signed 64-bit values, bounded by Min and Max.
 */
using System.Runtime.InteropServices;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter
{
  [Guid("248071ED-D831-4c80-BE19-E032C13B507E")]
  [InterfaceType(ComInterfaceType.InterfaceIsDual)]
  [ComVisible(true)]
  public interface IIntegerValueRange
  {
    long Min { get; }
    long Max { get; }
    string NameTxt { get; }
  }
}
