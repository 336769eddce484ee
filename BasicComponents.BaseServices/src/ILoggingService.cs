using System;

namespace BasicComponents.BaseServices
{
	public enum LoggingLevel
	{
		Debug,
		Info,
		Warn,
		Error,
		Fatal,
		Off
	}

	/// <summary>
	/// Logs messages and exceptions of the device model.
	/// </summary>
	public interface ILoggingService
	{
		string GetMetaInfo(string infoType);

		bool IsLoggerEnabled(LoggingLevel level, string sourceContext);

		void LogException(Exception exception, string sourceContext);

		void LogMessage(LoggingLevel level, string source, string sourceContext, string message, string details);
	}
}
