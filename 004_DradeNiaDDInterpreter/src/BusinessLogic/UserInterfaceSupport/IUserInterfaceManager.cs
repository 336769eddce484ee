using System.Runtime.InteropServices;
using BasicComponents.BasicDeviceModel.Presentation;
using DradeNia.DDInterpreter.BusinessLogic.DeviceCommunication;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Presentation;

namespace DradeNia.DDInterpreter.BusinessLogic.UserInterfaceSupport
{
    /// <summary>
    /// Provides access to providing subcomponents of a connected user interface.
    /// </summary>
    [ComVisible(true)]
    [Guid("CDD80F9F-B97F-4cd2-B44A-3F1FD46E8D54")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IUserInterfaceManager
    {
        /// <summary>
        /// Gets the managed user interface.
        /// </summary>
        IUserInterface ManagedUserInterface { get; }

        /// <summary>
        /// Gets or sets the boolean value IsInitialized of _managedUserInterface.
        /// </summary>
        bool ManagedUserInterfaceInitialized { get; set; }

        /// <summary>
        /// Gets the used function.
        /// </summary>
        UserInterfaceFunction UserInterfaceFunction { get; }

        /// <summary>
        /// Interface for differenct presentation information.
        /// </summary>
        IPresentationProvider PresentationProvider { get; }

        /// <summary>
        /// An interface providing access to status information of the user interface.
        /// </summary>
        IStatusProvider StatusProvider { get; }

        /// <summary>
        /// Access to command actions for the user interface.
        /// </summary>
        ICommandSink CommandSink { get; }

        /// <summary>
        /// An interface providing a new instance of an <see cref="IEditModeAdministration"/>
        /// to the attached user interface.
        /// </summary>
        IEditModeAdministration EditModeAdministration { get; }

        /// <summary>
        /// Service for controling and configuring the internal event monitor.
        /// </summary>
        IEventMonitorService EventMonitorService { get; }
    }
}
