/*
 * One named unsigned 64-bit value from the discrete set that an unsigned integer type permits.
 */
using System;
using System.Runtime.InteropServices;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter
{
  [Guid("C710F98B-D815-4966-9FC6-F130D9490F47")]
  [InterfaceType(ComInterfaceType.InterfaceIsDual)]
  [ComVisible(true)]
  public interface IUIntegerDiscreteValue
  {
    ulong Value { get; }
    string NameTxt { get; }
  }
}
