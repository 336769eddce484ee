/*
 * Text encoding of a string parameter. There are four base members valued 0 to 3, and UTF8 and
 * ASCII are aliases of Utf8 and UsAscii.
 */
using System;
using System.Runtime.InteropServices;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter
{
  [Guid("2C00672A-EDFA-446c-8C33-85B86EFA8910")]
  [ComVisible(true)]
  public enum Encoding
  {
    Utf8,
    UsAscii,
    UTF16,
    ISO8859_1,
    // Other spellings of the members above.
    UTF8 = Utf8,
    ASCII = UsAscii
  }
}
