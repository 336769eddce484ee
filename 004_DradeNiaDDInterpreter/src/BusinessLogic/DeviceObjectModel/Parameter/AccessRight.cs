/*
 * Access right of a parameter. The first four members take the values 0 to 3, and each later name
 * is an alias that shares one of them, so rw equals ReadWrite, which is 1.
 */
using System;
using System.Runtime.InteropServices;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter
{
  [Guid("7D07A822-548D-4c5b-B73F-AD8A05F9D940")]
  [ComVisible(true)]
  public enum AccessRight
  {
    ReadOnly,
    ReadWrite,
    WriteOnly,
    NoAccess,
    // Other spellings of the members above.
    NoRestriction = ReadWrite,
    None = NoAccess,
    ro = ReadOnly,
    rw = ReadWrite,
    wo = WriteOnly
  }
}
