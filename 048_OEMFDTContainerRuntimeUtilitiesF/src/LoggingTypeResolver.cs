/*
 * Resolves a type name through TypeParser and hands back its result unchanged. When the name
 * cannot be resolved, it logs an error event that carries the name.
 */
using System;
using System.Globalization;

namespace OEMFDTContainer.Runtime.Utilities.Fdt3
{
    /// <summary>
    /// Resolves type names through TypeParser and logs the names it cannot resolve.
    /// </summary>
    internal sealed class LoggingTypeResolver : DtmRuntime.ITypeResolver
    {
        private readonly ILoggingAspectProvider loggingAspectProvider;

        public LoggingTypeResolver(ILoggingAspectProvider loggingAspectProvider)
        {
            this.loggingAspectProvider = loggingAspectProvider;
        }

        public Type GetType(string typeName)
        {
            var type = TypeParser.GetType(typeName);
            // A null result is still returned after logging, so callers must handle null
            // themselves.
            if (type == null)
            {
                // If the provider or its event aspect is null, the failure is not logged.
                loggingAspectProvider?.EventLoggingAspect?.LogEvent(new LogEvent
                {
                    Type = LogEventTypeEnum.Error,
                    Source = ResourceConstants.ComponentName_DTC,
                    Message = string.Format(CultureInfo.InvariantCulture, "The type '{0}' could not be resolved.", typeName)
                });
            }
            return type;
        }
    }
}
