using System;
using BasicComponents.BasicDeviceModel.Communication;
using DradeNia.DDInterpreter.BusinessLogic.DeviceCommunication;
using DradeNia.DDInterpreter.BusinessLogic.UserInterfaceSupport;

namespace DradeNia.DDInterpreter.StandardUserInterfaces
{
    /// <summary>
    /// The underlying user interfaces provides required input information and
    /// reacts on state changed events. This provider works with the native
    /// .NET types event handler and argument.
    /// </summary>
    public interface IApplicationAreaStatusProvider
    {
        /// <summary>
        /// Occurs if the status has changed.
        /// </summary>
        event EventHandler<ApplicationAreaStatusChangedEventArgs> StatusChanged;

        /// <summary>
        /// Gets the current connection state.
        /// </summary>
        ConnectionState CurrentConnectionState { get; }

        /// <summary>
        /// Gets a value indicating if a communication task (read, write...) is currently in progress.
        /// </summary>
        bool CommunicationInProgress { get; }

        /// <summary>
        /// The scope the user interface currently works on.
        /// </summary>
        UserInterfaceScope CurrentScope { get; }

        /// <summary>
        /// Service to control the internal event monitor.
        /// </summary>
        IEventMonitorService EventMonitorService { get; }
    }
}
