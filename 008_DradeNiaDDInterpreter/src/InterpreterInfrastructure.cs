/*
 * Holds the settings, logging service and message service shared by the interpreter's services;
 * Initialize fills them and Terminate clears them. The logger passed to Initialize is never
 * exposed directly. It is wrapped in a private proxy that serialises calls with a lock and counts,
 * instead of rethrowing, any exception the real logger raises. On Terminate the proxy reports a
 * nonzero count through the real logger and then drops its reference.
 */
using System;
using DradeNia.DDInterpreter.BusinessLogic;

namespace DradeNia.DDInterpreter
{
    public sealed class InterpreterInfrastructure : IInterpreterInfrastructure
    {
        #region IInterpreterInfrastructure implementation

        public ISettings DefaultSettings
        {
            get { return _defaultSettings; }
        }

        public ILoggingService LoggingService
        {
            get { return _loggingService; }
        }

        public IMessageService MessageService
        {
            get { return _messageService; }
        }
 
        #endregion

        #region Internal methods

			internal void Initialize(ILoggingService loggingService, ISettings defaultSettings, IMessageService messageService)
		{
			// All three arguments are checked before any field is set, so a failed call leaves the
			// earlier state unchanged.
			if (loggingService == null)
			{
				throw new ArgumentNullException("loggingService");
			}

			if (defaultSettings == null)
			{
				throw new ArgumentNullException("defaultSettings");
			}

			if (messageService == null)
			{
				throw new ArgumentNullException("messageService");
			}

			// A new proxy is created on each Initialize call, so a repeated call replaces the
			// wrapper along with the logger it wraps.
			_loggingService = new LoggingServiceProxy();
			_loggingService.Init(loggingService);

			_defaultSettings = defaultSettings;

			_messageService = messageService;
		}

		#endregion

		internal void Terminate()
		{
			// Needs Initialize to have run, since _loggingService is used here without a null
			// check.
			_loggingService.Terminate();

			_loggingService = null;

			_defaultSettings = null;
			_messageService = null;
		}

		#region Private classes

		class LoggingServiceProxy : ILoggingService
		{
			public void Init(ILoggingService realService)
			{
				_realService = realService;
				// The lock object is created here, so the forwarding methods must not be called
				// before Init.
				_syncObject = new object();
			}

			public void Terminate()
			{
                try
                {
                    // Any exception raised while sending this report is swallowed by the catch
                    // below.
                    if (_numberOfLoggingExceptions > 0)
                    {
                        string message = String.Format("{0} exceptions occurred while using the logging service. All these exceptions have been suppressed.", 
                                                       _numberOfLoggingExceptions);
                        _realService.LogMessage(LoggingLevel.Error, String.Empty, GetType().FullName, message, String.Empty);
                    }
                }
                catch
                {
                    // Not much to do.
                }

				_realService = null;
			}

            public String GetMetaInfo(String infoType)
			{
				lock (_syncObject)
				{
                    try
                    {
                        return _realService.GetMetaInfo(infoType);
                    }
                    catch
                    {
                        // A failed query is reported to the caller as an empty string.
                        ++_numberOfLoggingExceptions;
                        return String.Empty;
                    }
                }
			}

            public bool IsLoggerEnabled(LoggingLevel level, String sourceContext)
			{
				lock (_syncObject)
				{
                    try
                    {
                        return _realService.IsLoggerEnabled(level, sourceContext);
                    }
                    catch
                    {
                        ++_numberOfLoggingExceptions;
                        // On failure the logger counts as enabled, so callers still go on to log.
                        return true;
                    }
				}
			}

            public void LogException(Exception exception, String sourceContext)
			{
				lock (_syncObject)
				{
                    try
                    {
                        _realService.LogException(exception, sourceContext);
                    }
                    catch
                    {
                        ++_numberOfLoggingExceptions;
                    }
				}
			}
            
            public void LogMessage(LoggingLevel level, String source, String sourceContext, String message, String details)
			{
				lock (_syncObject)
				{
                    try
                    {
                        _realService.LogMessage(level, source, sourceContext, message, details);
                    }
                    catch
                    {
                        ++_numberOfLoggingExceptions;
                    }
				}
			}

            /// <summary>
            /// The counter is static, so all proxy instances share it and Terminate never resets
            /// it; a later proxy's report also includes failures counted by earlier ones.
            /// </summary>
            private static Int32 _numberOfLoggingExceptions;
			private ILoggingService _realService;
			private object _syncObject;
        }

		#endregion

		#region Private fields

		ISettings _defaultSettings;
		LoggingServiceProxy _loggingService;
		IMessageService _messageService;

		#endregion    
    }
}
