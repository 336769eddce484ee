using System.Runtime.InteropServices;

namespace DradeNia.DDInterpreter
{
    /// <summary>
    /// Defines the methods to provide Automation Interface (AI) for the Interpreter.
    /// </summary>
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [Guid("54D93913-E8B4-4a01-B6F2-7A63B7B04A6D")]
    public interface IInterpreterEnvironment
    {
        /// <summary>
        /// Gets the logging service, which is the interface for logging output.
        /// </summary>
        ILoggingService LoggingService
        {
            // Provided by the host application and read by the Interpreter.
            get;
        }

        /// <summary>
        /// Gets the absolute file path to the configuration folder of the currently logged in user.
        /// </summary>
        string ConfigFolderPath
        {
            // Read-only from the Interpreter's side; the folder is owned by the host.
            get;
        }

        /// <summary>
        /// Gets the message service, which displays notifications using the system tray icon (if available) or a fallback message box.
        /// </summary>
        IMessageService MessageService
        {
            get;
        }
    }
}
