/*
 * Direction of process data, with In = 0 and Out = 1. The alias DeviceOut has the value of In, 0.
 */
using System;
using System.Runtime.InteropServices;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter
{
  [Guid("CA4DA783-5C32-40b8-9F9E-17914ABB3AFA")]
  [ComVisible(true)]
  public enum ProcessDataDirection
  {
    In,
    Out,
    // Other spellings of the members above.
    DeviceOut = In,
    IN = In,
    Input = In,
    InputData = In,
    Output = Out
  }
}
