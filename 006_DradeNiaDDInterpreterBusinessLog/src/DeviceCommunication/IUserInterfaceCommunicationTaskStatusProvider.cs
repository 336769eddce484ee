namespace DradeNia.DDInterpreter.BusinessLogic.DeviceCommunication {
    using System;
    using BasicComponents.BasicDeviceModel.Communication;
    using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Presentation;
    using DradeNia.DDInterpreter.BusinessLogic.UserInterfaceSupport;

    /// <summary>
    /// Provides access to the communication status, relevant to the state of user interface components.
    /// </summary>
    internal interface IUserInterfaceCommunicationTaskStatusProvider {

        /// <summary>
        /// Occurs when communicationInProgress (indicating frozen state of
        /// the GUI) has changed.
        /// </summary>
        event EventHandler CommunicationInProgressChanged;

        /// <summary>
        /// Occurs when a connection state was changed.
        /// </summary>
        event EventHandler ConnectionStateChanged;

        /// <summary>
        /// Occurs when shortcut event state was changed.
        /// </summary>
        event EventHandler CurrentEventsStateChanged;

        /// <summary>
        /// Occurs when shortcut process data state was changed.
        /// </summary>
        event EventHandler CurrentProcessDataStateChanged;

        /// <summary>
        /// Occurs when shortcut device replication value was
        /// changed.
        /// </summary>
        event EventHandler DeviceReplicationValuesAvailableChanged;

        /// <summary>
        /// Gets a value indicating whether there is any communication in progress.
        /// </summary>
        bool CommunicationInProgress { get; }

        /// <summary>
        /// Gets the value indicating the current connection state set by last communication.
        /// </summary>
        ConnectionState CurrentConnectionState { get; }

        /// <summary>
        /// Gets the value indicating the overall event state over all events.
        /// </summary>
        EventsState CurrentEventsState { get; }

        /// <summary>
        /// Gets the value indicating the overall result state of last read all acyclic operation.
        /// </summary>
        ProcessDataState CurrentProcessDataState { get; }

        /// <summary>
        /// Gets a value indicating whether any values for the device replication state
        /// (nothing to be replicated/replicated successfully/replicated unsuccessfully) 
        /// are available.
        /// </summary>
        bool DeviceReplicationValuesAvailable { get; }

        /// <summary>
        /// Gets a value indicating whether it is necessary to perform a read all acyclic operation
        /// in order to reach a consistent device state. Should always be used as default initiated task
        /// at the beginning of a tool run.
        /// </summary>
        bool InitiateInitialOnlineTasksRequired { get; }

        /// <summary>
        /// Returns a value indicating whether a synchronizing task is currently running.
        /// </summary>
        /// <param name="dataSynchronizationType">The type of the synchronization task whose state should be queried.</param>
        bool IsSynchronizingTaskRunning(DataSynchronizationType dataSynchronizationType);
    }
}
