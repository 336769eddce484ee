/*
 * Holds one shared error-handler reference that any code in the assembly can reach.
 */
using Microsoft.VisualBasic.CompilerServices;

namespace PWClipboard
{
    [StandardModule]
    internal sealed class modGlobalVariables
    {
        public static PWID.Interfaces.IQuaneVelErrorHandler SOLRIRELError;
    }
}
