using System.Runtime.InteropServices;

namespace DradeNia.DDInterpreter
{
    /// <summary>
    /// Represents the logging level.
    /// </summary>
    [ComVisible(true)]
    [Guid("6CE96F7F-1DBF-40ee-A4D2-E723321CB570")]
    public enum LoggingLevel
    {
        /// <summary>
        /// Represents no logging
        /// </summary>
        None = 0,
        /// <summary>
        /// Fatal logging level
        /// </summary>
        Fatal = 1,
        /// <summary>
        /// Fatal, error logging level
        /// </summary>
        Error = Fatal | 0x00000010,
        /// <summary>
        /// Fatal, error, warning logging level
        /// </summary>
        Warning = Error | 0x00000100,
        /// <summary>
        /// Fatal, error, warning, info logging level
        /// </summary>
        Info = Warning | 0x00001000,
        /// <summary>
        /// Fatal, error, warning, info, trace logging level
        /// </summary>
        Trace = Info | 0x00010000,
        /// <summary>
        /// Marks messages that carry communication data; combined with a level
        /// </summary>
        CommunicationData = 0x00100000,
        // Other spellings of the members above.
        Commands = Info,
        Communication = CommunicationData,
        Critical = Fatal,
        Debug = Trace,
        EXCEPTION = Error,
        Exception = Error,
        Information = Info,
        InformationalMessage = Info,
        Level12 = Error,
        Message = Info,
        Off = None,
        Statistic = Info,
        Verbose = Trace,
        Warn = Warning,
        XmlIn = CommunicationData,
        XmlOut = CommunicationData
    }
}
