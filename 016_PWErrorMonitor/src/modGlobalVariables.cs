/*
 * Holds one static error handler reference shared within the assembly; it is null until assigned.
 */
namespace PWErrorMonitor
{
	internal sealed class modGlobalVariables
	{

		public static PWID.Interfaces.IQuaneVelErrorHandler SOLRIRELError;
		
	}
}
