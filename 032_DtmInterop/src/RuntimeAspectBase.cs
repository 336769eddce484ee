/*
 * Base class that passes aspect wiring to BaseAspects and gives derived classes a LogEvent helper
 * that tags entries with this assembly's name.
 */
using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using OEMFDTContainer.Runtime;

internal class RuntimeAspectBase : BaseAspects
{
    protected RuntimeAspectBase()
        : base()
    {
    }

    protected RuntimeAspectBase(IBaseAspects aspects)
        : base(aspects)
    {
    }

    /// <summary>
    /// Drops the event silently when no event logging aspect is present; msg and data are passed
    /// through as given.
    /// </summary>
    protected virtual void LogEvent(LogEventTypeEnum type, string msg, object[] data)
    {
        if (base.EventLoggingAspect == null)
        {
            return;
        }
        var logEvent = new LogEvent
        {
            Type = type,
            Source = RuntimeInfo.AssemblyName,
            Message = msg,
            Data = data,
        };
        base.EventLoggingAspect.LogEvent(logEvent);
    }
}
