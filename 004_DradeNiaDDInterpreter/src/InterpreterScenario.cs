using System;
using System.Runtime.InteropServices;

namespace DradeNia.DDInterpreter
{
    /// <summary>
    /// Represents the designated interpreter scenario.
    /// </summary>
    [ComVisible(true)]
    [Guid("BF614715-2158-4d82-AAFC-38F7FF3A7BF7")]
    public enum InterpreterScenario
    {
        /// <summary>
        /// The UI uses the DDInterpreter within the context of a FDT based configuration frame.
        /// </summary>
        Fdt = 0,

        /// <summary>
        /// The UI uses the DDInterpreter within the context of a PLC configuration tool.
        /// </summary>
        NonFdt = 1,
        TestScenario = 2,
        // Other spellings of the members above.
        Com = Fdt,
        FieldService = NonFdt,
        MultiUserApplication = Fdt
    }
}
