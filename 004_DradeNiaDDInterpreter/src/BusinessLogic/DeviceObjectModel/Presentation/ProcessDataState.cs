/*
 * Validity of process data, with Valid = 0, Invalid = 1 and NoStateAvailable = 2. The many aliases
 * map device or transmission outcomes onto these three, for example DeviceOffline onto
 * NoStateAvailable.
 */
using System.Runtime.InteropServices;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Presentation
{
  [Guid("0894FAFF-308C-4fe4-9541-7C120A2819AA")]
  [ComVisible(true)]
  public enum ProcessDataState
  {
    Valid,
    Invalid,
    NoStateAvailable,
    // Other spellings of the members above.
    ActualValue = Valid,
    AllProcessDataWereTransmitted = Valid,
    DefectiveDataOrNotAvailable = Invalid,
    DeviceOffline = NoStateAvailable,
    ExecError = Invalid,
    NotAllProcessDataCouldBeTransmitted = Invalid,
    NotAvailable = Invalid,
    Ok = Valid,
    Undefined = NoStateAvailable
  }
}
