/*
 * Holds registry paths and class identifier strings as compile-time constants. REG_QUANEVEL and
 * CREGPATH hold the same path, so either name reaches the same key.
 */
namespace PWErrorMonitor
{
	internal sealed class modGlobalConsts
	{
		public const string REG_QUANEVEL = @"Software\QuaneVel\QuaneVel 4.0\";
		public const string CREGPATH = @"Software\QuaneVel\QuaneVel 4.0\";
		public const string CSETTINGS = @"Settings";
		
		public const string CCLASSID_DEBUG = "{169583B7-620F-4cfe-9552-6D62FE0B9DBE}";
		public const string CCLASSID_ADDIN = "{78C576A9-7A11-4661-AD43-7D11BFF41E0B}";
		public const string CCLASSID_CTRL_ERRORMONITOR = "{FA269863-DD14-42b5-BE1D-2EE1B9D00742}";
	}
}
