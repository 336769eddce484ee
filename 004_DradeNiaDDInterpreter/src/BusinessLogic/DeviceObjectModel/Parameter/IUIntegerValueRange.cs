/*
 * One named interval of unsigned 64-bit values, bounded by Min and Max.
 */
using System;
using System.Runtime.InteropServices;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter
{
  [Guid("7DA6AEF4-0C6E-4013-A97F-2033C9A8F399")]
  [InterfaceType(ComInterfaceType.InterfaceIsDual)]
  [ComVisible(true)]
  public interface IUIntegerValueRange
  {
    ulong Min { get; }
    ulong Max { get; }
    string NameTxt { get; }
  }
}
