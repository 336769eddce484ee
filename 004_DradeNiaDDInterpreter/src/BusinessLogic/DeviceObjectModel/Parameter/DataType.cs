/*
 * Names the kind of a parameter type. The twelve base members run from Array = 0 to Reference =
 * 11, and each later name is an alias equal to one of them. Enum.Parse accepts any of these
 * spellings, but ToString on a shared value may return any of its names.
 */
using System;
using System.Runtime.InteropServices;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter
{
  [Guid("1D49A742-32FD-4e7a-B25D-52F3024807CD")]
  [ComVisible(true)]
  public enum DataType
  {
    Array,
    Record,
    Integer,
    UInteger,
    Float,
    Bool,
    OctetString,
    String,
    Time,
    TimeSpan,
    Void,
    Reference,
    // Other spellings of the members above.
    ArrayT = Array,
    ArrayType = Array,
    Boolean = Bool,
    BooleanT = Bool,
    BooleanType = Bool,
    BoolenType = Bool,
    Float32T = Float,
    FloatType = Float,
    IntegerT = Integer,
    IntegerType = Integer,
    OctetStringT = OctetString,
    OctetStringType = OctetString,
    RecordT = Record,
    StringT = String,
    StringType = String,
    TimeSpanT = TimeSpan,
    TimeT = Time,
    UIntegerT = UInteger,
    UIntegerType = UInteger
  }
}
