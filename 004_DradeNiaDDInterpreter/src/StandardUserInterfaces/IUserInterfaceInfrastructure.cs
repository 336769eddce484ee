using System.ComponentModel;
using System.Runtime.InteropServices;
using DradeNia.DDInterpreter.BusinessLogic;
using DradeNia.DDInterpreter.BusinessLogic.UserInterfaceSupport;

namespace DradeNia.DDInterpreter.StandardUserInterfaces
{
    /// <summary>
    /// Provides parametrization information of the container.
    /// </summary>
    [ComVisible(true)]
    [Guid("53C4BD2E-7731-4586-8980-7F2202C20646")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IUserInterfaceInfrastructure
    {
        /// <summary>
        /// Returns a reference to the logging service instance.
        /// </summary>
        ILoggingService LoggingService { get; }

        /// <summary>
        /// Service class to access graphical user interface related video resources.
        /// </summary>
        ILanguageService LanguageService { get; }

        /// <summary>
        /// Represents the DDinterpreter specific settings to be parametrized by external container.
        /// </summary>
        ISettings Settings { get; }

        /// <summary>
        /// Gets the used access control interface scope.
        /// </summary>
        /// <remarks>Null if not applicable.</remarks>
        string AccessControlScope { get; }

        /// <summary>
        /// Gets the System.ComponentModel.ISynchronizeInvoke interface.
        /// </summary>
        /// <remarks>External control shall implement an instance of the container main user interface.</remarks>
        ISynchronizeInvoke Synchronizer { get; }

        /// <summary>
        /// Gets a reference to the instance of the message service class that allows access to the UI.
        /// </summary>
        IMessageService MessageService { get; }

        /// <summary>
        /// Usage required when user interface runs within an environment that uses
        /// safety critical processes (example: SIL2 or SIL3 systems.)
        /// </summary>
        bool ForceSafeMode { get; }

        /// <summary>
        /// Gets the status provider of the attached user interface.
        /// </summary>
        IStatusProvider StatusProvider { get; }
    }
}
