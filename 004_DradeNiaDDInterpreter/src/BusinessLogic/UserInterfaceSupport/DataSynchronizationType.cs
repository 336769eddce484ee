/*
 * Kind of data transfer, with VariableRead = 0, Write = 1 and ProcessDataRead = 2. The aliases
 * give spellings for both directions, for example VariableToDevice equals Write and
 * DeviceToVariable equals VariableRead.
 */
using System.Runtime.InteropServices;

namespace DradeNia.DDInterpreter.BusinessLogic.UserInterfaceSupport
{
  [Guid("AFFD0CF9-A214-4f02-80C2-D5DD4AE667D3")]
  [ComVisible(true)]
  public enum DataSynchronizationType
  {
    VariableRead,
    Write,
    ProcessDataRead,
    // Other spellings of the members above.
    CyclicDynamicVariableReading = VariableRead,
    CyclicProcessDataReading = ProcessDataRead,
    DeviceToProcessDataItem = ProcessDataRead,
    DeviceToVariable = VariableRead,
    ProcessData = ProcessDataRead,
    ProcessDataValues = ProcessDataRead,
    Value = VariableRead,
    VariableToDevice = Write,
    Variables = VariableRead
  }
}
