using System.Runtime.InteropServices;
using DradeNia.DDInterpreter.BusinessLogic;

namespace DradeNia.DDInterpreter
{
    /// <summary>
    /// Defines the methods to gain access on some Singleton objects of the Interpreter.
    /// </summary>
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [Guid("92C001CA-2E34-4871-8890-16F231DAA85D")]
    public interface IInterpreterInfrastructure
    {
        /// <summary>
        /// Gets the logging service, which is the interface for logging output.
        /// </summary>
        ILoggingService LoggingService
        {
            // Same member signature as on IInterpreterEnvironment, but here it is exposed by the
            // Interpreter.
            get;
        }

        /// <summary>
        /// Gets the default settings.
        /// </summary>
        ISettings DefaultSettings
        {
            get;
        }

        /// <summary>
        /// Gets the message service.
        /// </summary>
        IMessageService MessageService
        {
            // Same member signature as on IInterpreterEnvironment.
            get;
        }
    }
}
