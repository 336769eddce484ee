using System.Reflection;
using OEMFDTContainer.Runtime;
using OEMFDTContainer.Runtime.Utilities;

/// <summary>
/// Contains common functionality the Fdt2 aspects provided by the container.
/// </summary>
internal class LoggingAspect : BaseAspects
{
    #region constructors

    /// <summary>
    /// Creates a new instance of the <see cref="LoggingAspect"/> class.
    /// </summary>
    protected LoggingAspect() : base() { }

    /// <summary>
    /// Creates a new instance of the <see cref="LoggingAspect"/> class.
    /// with the provided aspects.
    /// </summary>
    /// <param name="baseAspects">The <see cref="T:OEMFDTContainer.Runtime.IBaseAspects" /> implementation.</param>
    protected LoggingAspect(IBaseAspects baseAspects) : base(baseAspects) {}

    #endregion
    #region protected methods

    /// <summary>
    /// Log an event based on the type, message and optional data.
    /// </summary>
    /// <param name="eventType">The type of the log event.</param>
    /// <param name="message">A brief message of the log event.</param>
    /// <param name="data">Additional data in form of an enumerable object.</param>    
    protected void WriteEvent(LogEventTypeEnum eventType, string message, object[] data)
    {
        if (EventLoggingAspect != null)
        {
            var logEvent = new LogEvent
            {
                Type = eventType,
                Source = AppInfo.AssemblyName,
                Message = message,
                Data = data
            };
            EventLoggingAspect.LogEvent(logEvent);
        }
    }

    #endregion
}

/// <summary>
/// Contains constants utilized while accessing Fdt2 DTM-aspects.
/// </summary>
internal sealed class AppInfo
{
    /// <summary>Log Aspects: LogAspect source.</summary>
    public static readonly string AssemblyName = Assembly.GetExecutingAssembly().GetName().Name;
}
