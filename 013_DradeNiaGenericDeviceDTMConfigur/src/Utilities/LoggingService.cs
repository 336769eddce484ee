using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using DradeNia.DDInterpreter;
using DradeNia.GenericDeviceDTM.Configurator.UserInteraction;
using log4net;
using log4net.Config;

namespace DradeNia.GenericDeviceDTM.Configurator.Utilities
{
    /// <summary>
    /// This is the default implementation of the ILoggingService interface. Although its purpose is to log generically, this service first and foremost logs the dd interpreter application.
    /// </summary>
    internal sealed class LoggingService : ILoggingService
    {
        /// <summary>
        /// The meta information type for a stack frame.
        /// </summary>
        private const string Stackframe = "S";

        /// <summary>
        /// Refer to <see cref="IExceptionHandler"/> for a detailed description of this private member.
        /// </summary>
        private readonly IExceptionHandler _exceptionHandler;

        /// <summary>
        /// Initializes a new instance of the <see cref="LoggingService"/> class.
        /// </summary>
        /// <param name="exceptionHandler">
        /// Refer to <see cref="IExceptionHandler"/> for a detailed description of this parameter.
        /// </param>
        public LoggingService(IExceptionHandler exceptionHandler)
        {
            if (exceptionHandler == null)
            {
                throw new ArgumentNullException("exceptionHandler");
            }

            _exceptionHandler = exceptionHandler;
        }

        /// <summary>
        /// Gets the path of the folder in which new log files will be created from this logging service using log4net.
        /// </summary>
        private static string LoggingFolderPath
        {
            get
            {
                // The folder lies under the machine-wide common application data folder, so all
                // users share it; Program.Settings.LogFilePath is taken as a path relative to that
                // folder.
                var commonApplicationDataFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), Program.Settings.LogFilePath);
                var directoryInfoCommonApplicationDataFolder = new DirectoryInfo(commonApplicationDataFolder);
                // The folder is created on first use, so the first log file can be written without
                // a setup step; Create does nothing harmful if another process made the folder in
                // between.
                if (!directoryInfoCommonApplicationDataFolder.Exists)
                {
                    directoryInfoCommonApplicationDataFolder.Create();
                }

                return commonApplicationDataFolder;
            }
        }

        /// <summary>
        /// Configures log4net, so log files are only created if messages are logged at all, and that levels can be configured using the app.config mechanism.
        /// </summary>
        /// <param name="log4NetConfigFileName">The name of the config file, needs to be placed in the same directory as the running application.</param>
        /// <param name="logFileNamePrefix">The prefix used in the app.config (log4net) for naming log files.</param>
        public static void ConfigureLog4Net(string log4NetConfigFileName, string logFileNamePrefix)
        {
            // With the invariant culture the prefix is used as given, so a prefix of
            // "Configurator" gives the file name "Configurator.log".
            var logFileName = string.Format(CultureInfo.InvariantCulture, "{0}.log", logFileNamePrefix);

            var fileName = Path.Combine(LoggingFolderPath, logFileName);

            // This must be set before log4net is configured below, because the appender
            // configuration reads the LogFileName property when it opens its file; set afterwards,
            // the file name would not be picked up.
            GlobalContext.Properties["LogFileName"] = fileName;
            

            // We're using ConfigureAndWatch instead of Configure because Configure only re-reads the app.config when
            // the application is started and running. We want to be able to configure the log levels without
            // having to restart the application. This method guarantees that the config file is tracked and changes
            // propagated at runtime. Note that this has nothing to do with our own configuration files, which
            // are handled by an entirely different set of classes and tools.
            var executingFilePath = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
            // Location can yield no directory, for example for an assembly loaded from memory; in
            // that case log4net stays unconfigured and nothing is logged.
            if (!string.IsNullOrEmpty(executingFilePath))
            {
                XmlConfigurator.ConfigureAndWatch(new FileInfo(Path.Combine(executingFilePath, log4NetConfigFileName)));
            }
        }

        /// <summary>
        /// Gets a meta <see cref="infoType"/> in a language and application specific type.
        /// </summary>
        /// <param name="infoType">A diagnostic purpose <see cref="infoType"/> (e.g. 'S' for stack frame).</param>
        /// <returns>A language and application specific string.</returns>
        public string GetMetaInfo(string infoType)
        {
            // Two frames are skipped so the reported frame is the caller of GetMetaInfo, not
            // GetMetaInfo or GetMetaInformation itself.
            return GetMetaInformation(infoType, 2);
        }

        /// <summary>
        /// Determines whether logging is enabled at the desired <see cref="ILoggingService.LoggingLevel"/>.
        /// </summary>
        /// <param name="level">The desired <see cref="ILoggingService.LoggingLevel"/> for the logging request.</param>
        /// <param name="sourceContext">The source context for the logger.</param>
        /// <returns><c>true</c> if logging is enabled at the specified <see cref="ILoggingService.LoggingLevel"/> otherwise <c>false</c>.</returns>
        public bool IsLoggerEnabled(LoggingLevel level, string sourceContext)
        {
            var log = LogManager.GetLogger(sourceContext);
            switch (level)
            {
                // None means logging is off for this request, whatever level log4net has
                // configured.
                case LoggingLevel.None:
                    return false;
                case LoggingLevel.Fatal:
                    return log.IsFatalEnabled;
                case LoggingLevel.Error:
                    return log.IsErrorEnabled;
                case LoggingLevel.Warning:
                    return log.IsWarnEnabled;
                // The Message level of this service maps to the Info level of log4net.
                case LoggingLevel.Message:
                    return log.IsInfoEnabled;
                case LoggingLevel.Debug:
                    return log.IsDebugEnabled;
                // Any value outside the declared enumeration members throws rather than silently
                // reporting disabled.
                default:
                    {
                        throw new ArgumentOutOfRangeException("level");
                    }
            }
        }

        /// <summary>
        /// Logs detailed information about an exception. Also triggers a user visible exception message handling.
        /// </summary>
        /// <param name="exception">The exception to log.</param>
        /// <param name="sourceContext">The source context for the logger.</param>
        public void LogException(Exception exception, string sourceContext)
        {
            if (exception == null)
            {
                throw new ArgumentNullException("exception");
            }

            var logger = LogManager.GetLogger(sourceContext);

            // The exception is logged at Fatal level only; other levels never see it, however they
            // are configured.
            if (logger.IsFatalEnabled)
            {
                logger.Fatal(exception.Message, exception);
            }

            // In silent mode the exception is only logged and no user-visible handling takes
            // place, so no dialog blocks an unattended run.
            if (!CommandLine.SilentMode)
            {
                _exceptionHandler.HandleException(exception, sourceContext);
            }
        }

        /// <summary>
        /// Logs a diagnostics message.
        /// </summary>
        /// <param name="level">The <see cref="ILoggingService.LoggingLevel"/> required to print this message.</param>
        /// <param name="source">A description of the source of the diagnostics message itself.</param>
        /// <param name="sourceContext">The source context for the logger.</param>
        /// <param name="message">The diagnostics message.</param>
        /// <param name="details">More details about the diagnostics <see cref="message"/>.</param>
        public void LogMessage(LoggingLevel level, string source, string sourceContext, string message, string details)
        {
            // A null or empty context falls back to a logger named after this class, but the empty
            // context is still passed on as the first format argument.
            var log = string.IsNullOrEmpty(sourceContext) ? LogManager.GetLogger(GetType().FullName) : LogManager.GetLogger(sourceContext);

            // Only null triggers the stack lookup; an empty source string is logged as empty.
            if (source == null)
            {
                // Two frames are skipped so the location is the caller of LogMessage.
                source = GetMetaInformation(Stackframe, 2);
            }

            switch (level)
            {
                case LoggingLevel.Fatal:
                    // The resource format receives the context, message, details and source in
                    // that order, so the placeholders in Properties.Resources.LoggingMessage must
                    // follow the same order.
                    log.FatalFormat(CultureInfo.CurrentCulture, Properties.Resources.LoggingMessage, sourceContext, message, details, source);
                    break;
                case LoggingLevel.Error:
                    log.ErrorFormat(CultureInfo.CurrentCulture, Properties.Resources.LoggingMessage, sourceContext, message, details, source);
                    break;
                case LoggingLevel.Warning:
                    log.WarnFormat(CultureInfo.CurrentCulture, Properties.Resources.LoggingMessage, sourceContext, message, details, source);
                    break;
                case LoggingLevel.Message:
                    log.InfoFormat(CultureInfo.CurrentCulture, Properties.Resources.LoggingMessage, sourceContext, message, details, source);
                    break;
                case LoggingLevel.Debug:
                    log.DebugFormat(CultureInfo.CurrentCulture, Properties.Resources.LoggingMessage, sourceContext, message, details, source);
                    break;
                default:
                    {
                        throw new ArgumentOutOfRangeException("level");
                    }

                // None is checked after the default case but still matches, since case order has
                // no effect in C#; it logs nothing and does not throw.
                case LoggingLevel.None:
                    return;
            }
        }

        /// <summary>
        /// Gets language and application specific meta information.
        /// </summary>
        /// <param name="infoType">A diagnostic purpose information type (e.g. 'S' for stack frame).</param>
        /// <param name="numberOfFramesToSkip">The number of stack frames to skip (e.g. 1 for the caller).</param>
        /// <returns>A language and application specific string.</returns>
        private static string GetMetaInformation(string infoType, int numberOfFramesToSkip)
        {
            // Only the stack frame type "S" is supported; any other type, including null, yields
            // an empty string.
            if (infoType == "S")
            {
                var stackframe = new StackFrame(numberOfFramesToSkip, true);
                // Without debug symbols the line number is 0, so the file name would be unreliable
                // and an empty string is returned.
                if (stackframe.GetFileLineNumber() > 0)
                {
                    return string.Format(CultureInfo.InvariantCulture, "{0} {1}", stackframe.GetFileName(), stackframe.GetFileLineNumber());
                }

                // when build in VS shipping mode, the PDB would not exist therefore providing wrong data, so skip in this case
                return string.Empty;
            }

            return string.Empty;
        }
    }
}
