/*
 * Adapts the interpreter's logging service to the BaseServices logging interface by forwarding
 * every call to a target set through Init. Init must run before any member is used, and Terminate
 * clears the target again. Level values are translated by AdaptLevel, while exceptions, meta info
 * and message texts pass through unchanged.
 */
using System;

namespace DradeNia.DDInterpreter.BusinessLogic
{
	using BasicComponents.BaseServices;

	class LoggingServiceFacade : ILoggingService
	{
		#region private data

		private DradeNia.DDInterpreter.ILoggingService _target;

		#endregion

		#region ILoggingService Members

		public string GetMetaInfo(string infoType)
		{
			return _target.GetMetaInfo(infoType);
		}

		public bool IsLoggerEnabled(LoggingLevel level, string sourceContext)
		{
			DradeNia.DDInterpreter.LoggingLevel l = AdaptLevel(level);
			return _target.IsLoggerEnabled(l, sourceContext);
		}

		public void LogException(Exception exception, string sourceContext)
		{
			_target.LogException(exception, sourceContext);
		}

		public void LogMessage(LoggingLevel level, string source, string sourceContext, string message, string details)
		{
			_target.LogMessage(AdaptLevel(level), source, sourceContext, message, details);
		}

		#endregion

		#region internal API

		/// <summary>
		/// A null target is rejected so that forwarding calls never start from an uninitialized
		/// facade.
		/// </summary>
		internal void Init(DradeNia.DDInterpreter.ILoggingService target)
		{
			if (target == null)
				throw new ArgumentNullException("target");
			_target = target;
		}

		internal void Terminate()
		{
			_target = null;
		}

		#endregion

		#region private API

		/// <summary>
		/// Debug maps to Trace, Warn to Warning and Off to None; any level not listed falls back to
		/// Info, so an unknown level is still logged rather than rejected.
		/// </summary>
		private static DradeNia.DDInterpreter.LoggingLevel AdaptLevel(LoggingLevel level)
		{
			DradeNia.DDInterpreter.LoggingLevel result;
			switch (level)
			{
				case LoggingLevel.Debug:
					result = DradeNia.DDInterpreter.LoggingLevel.Trace;
					break;
				case LoggingLevel.Info:
					result = DradeNia.DDInterpreter.LoggingLevel.Info;
					break;
				case LoggingLevel.Warn:
					result = DradeNia.DDInterpreter.LoggingLevel.Warning;
					break;
				case LoggingLevel.Error:
					result = DradeNia.DDInterpreter.LoggingLevel.Error;
					break;
				case LoggingLevel.Fatal:
					result = DradeNia.DDInterpreter.LoggingLevel.Fatal;
					break;
				case LoggingLevel.Off:
					result = DradeNia.DDInterpreter.LoggingLevel.None;
					break;
				default:
					result = DradeNia.DDInterpreter.LoggingLevel.Info;
					break;
			}
			return result;
		}
		#endregion
	}
}
