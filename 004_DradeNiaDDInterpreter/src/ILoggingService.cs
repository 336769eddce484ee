using System;
using System.Runtime.InteropServices;

namespace DradeNia.DDInterpreter
{
    /// <summary>
    /// Provides the logging interface for the interpreter.
    /// </summary>
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [Guid("4CBA03D4-1E05-4892-97AF-83596F174025")]
    public interface ILoggingService
    {
        /// <summary>Gets specific meta information of the logging service based on a well-defined name for it.</summary>
        /// <param name="infoType">the type of meta info - well-defined strings to be passed, otherwise the parameter is ignored (e.g. "LogFilePath").</param>
        /// <returns>the requested meta information (if available, otherwise empty string).</returns>
        string GetMetaInfo(string infoType);

        /// <summary>
        /// Determines whether the logger with the specified log level and source context is enabled.
        /// </summary>
        /// <param name="level">the log level</param>
        /// <param name="sourceContext">the source context</param>
        /// <returns>
        /// 	<c>true</c> if the logger is enabled; otherwise, <c>false</c>.
        /// </returns>
        bool IsLoggerEnabled(LoggingLevel level, string sourceContext);

        /// <summary>
        /// Logs an exception with the source context.
        /// The level of the exception is Exceptions.
        /// </summary>
        /// <param name="exception">
        /// The exception that should be logged.
        /// </param>
        /// <param name="sourceContext">
        /// A string with the context of the exception.
        /// </param>
        void LogException(Exception exception, string sourceContext);

        /// <summary>
        /// Logs the specified message with the details given.
        /// </summary>
        /// <param name="level">The level e.g. Trace.</param>
        /// <param name="source">The source.</param>
        /// <param name="sourceContext">The source context.</param>
        /// <param name="message">The message.</param>
        /// <param name="details">The details.</param>
        void LogMessage(LoggingLevel level, string source, string sourceContext, string message, string details);
    }
}
