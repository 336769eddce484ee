using System;
using OEMFDTContainer.Runtime;

#region class LoggingAspectBase

/// <summary>
/// Provides logging with the internal event logging API on top of the common runtime aspects.
/// </summary>
internal class LoggingAspectBase : BaseAspects
{
    #region protected methods

    /// <summary>
    /// Constructor without injected aspects.
    /// </summary>
    protected LoggingAspectBase()
    {
    }

    /// <summary>
    /// Constructor to inject all base aspects.
    /// </summary>
    /// <param name="baseAspects">Provides the dependency injection container.</param>
    protected LoggingAspectBase(IBaseAspects baseAspects) : base(baseAspects)
    {
    }

    /// <summary>
    /// Logs the given event with the internal event logging API.
    /// </summary>
    /// <param name="eventType">Type of the logged event.</param>
    /// <param name="message">The logged message.</param>
    /// <param name="data">Additional data (may be <c>null</c>)</param>
    protected void WriteLog(LogEventTypeEnum eventType, string message, Object[] data)
    {
        // Logging is optional. Without an event logging aspect, the event is dropped and no
        // exception is raised.
        if (EventLoggingAspect == null)
        {
            return;
        }

        // Source names the assembly holding this code, so events can be told apart by component.
        // Data is passed on unchanged and may be null.
        var logEvent = new LogEvent
        {
            Type = eventType,
            Source = AppInfo.AssemblyName,
            Message = message,
            Data = data
        };

        EventLoggingAspect.LogEvent(logEvent);
    }

    #endregion
}

#endregion
