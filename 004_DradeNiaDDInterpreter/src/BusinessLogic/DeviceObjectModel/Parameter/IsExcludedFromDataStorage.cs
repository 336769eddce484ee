/*
 * Three-state flag where NotSpecified is 0, True is 1 and False is 2. A zeroed default therefore
 * means unspecified, not false.
 */
using System;
using System.Runtime.InteropServices;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter
{
  [Guid("C2E8F3F5-1FB4-4FCD-991F-ED11CB3572D4")]
  [ComVisible(true)]
  public enum IsExcludedFromDataStorage
  {
    NotSpecified,
    True,
    False,
    // Other spellings of the members above.
    DoNotExclude = False,
    Excluded = True,
    Included = False,
    IsExcluded = True,
    NotExcluded = False
  }
}
