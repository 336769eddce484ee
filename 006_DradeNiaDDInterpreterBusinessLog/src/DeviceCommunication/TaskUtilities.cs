using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceCommunication
{
    /// <summary>   Utilities for the device transmission and the synchronization sub-system tasks. </summary>
    internal class TaskUtilities
    {
        /// <summary>   Logs the transmitter exception. </summary>
        ///
        /// <param name="languageService">      The language service. </param>
        /// <param name="loggingService">       The logging service. </param>
        /// <param name="exception">            The exception. </param>
        internal static void LogTransmitterException(ILanguageService languageService, ILoggingService loggingService, TransmitterException exception)
        {
            // Both format strings are looked up per call from the language service, so the log
            // text follows the current language resources while numbers are formatted invariantly.
            string formatStringMain = languageService.GetText(TypeName + ".TransmitterExceptionLogFormat1");
            string formatStringInner = languageService.GetText(TypeName + ".TransmitterExceptionLogFormat2");
            StringBuilder sb = new StringBuilder();
            sb.Append(string.Format(CultureInfo.InvariantCulture, formatStringMain, exception.Message, exception.GetType().Name));

            // Walks the whole inner-exception chain to its end, so every nested cause is logged at
            // debug level, unlike the message box which shows only one inner level.
            Exception inner = exception.InnerException;
            while (inner != null)
            {
                sb.Append(string.Format(CultureInfo.InvariantCulture, formatStringInner, inner.Message, inner.GetType().Name));
                inner = inner.InnerException;
            }

            loggingService.LogMessage(LoggingLevel.Trace, string.Empty, TypeName, sb.ToString(), string.Empty);
        }

        /// <summary>   Shows the repeated task exceptions. </summary>
        ///
        /// <param name="languageService">  The language service. </param>
        /// <param name="messageService">   The user interface support service. </param>
        /// <param name="exceptions">       The exceptions. </param>
        /// <param name="caption">          The caption. </param>
        internal static void ShowExceptions(ILanguageService languageService, IMessageService messageService, IList<Exception> exceptions, string caption)
        {
            // An empty list shows nothing at all; no message box is raised for a task without
            // errors.
            if (exceptions.Count > 0)
            {
                string formatStringMain = languageService.GetText(TypeName + ".TransmitterExceptionFormat1");
                string formatStringInner = languageService.GetText(TypeName + ".TransmitterExceptionFormat2");
                StringBuilder sb = new StringBuilder();

                int exceptionCount = 1;
                foreach (Exception exception in exceptions)
                {
                    // The index starts at 1, so the first exception is shown as number 1 in the
                    // format string.
                    sb.Append(string.Format(CultureInfo.InvariantCulture, formatStringMain, exceptionCount, exception.Message));
                    Exception inner = exception.InnerException;
                    // Only the direct inner exception is shown to the user; deeper causes appear
                    // only in the log.
                    if (inner != null)
                    {
                        sb.Append(Environment.NewLine);
                        sb.Append(string.Format(CultureInfo.InvariantCulture, formatStringInner, inner.Message));
                    }

                    // At most three exceptions are shown; with five errors the box lists numbers 1
                    // to 3 and silently drops the rest. The break sits before the separator so no
                    // trailing blank lines follow the last entry.
                    if (exceptionCount >= 3)
                    {
                        break;
                    }

                    exceptionCount++;
                    sb.Append(Environment.NewLine);
                    sb.Append(Environment.NewLine);
                }

                messageService.ShowMessageBox(MessageBoxType.Exclamation, caption, sb.ToString());
            }
        }

        #region Fields

        private static readonly string TypeName = typeof(TaskUtilities).FullName;

        #endregion Fields
    }
}
