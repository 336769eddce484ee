/*
 * Holds the error handler whose Collection the error message control searches.
 */
using PWID.Interfaces;

namespace PWErrorMsg
{
  internal sealed class modGlobalVariables
  {
    public static IQuaneVelErrorHandler SOLRIRELError;
  }
}
