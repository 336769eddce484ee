using System.Runtime.InteropServices;

namespace DradeNia.DDInterpreter.BusinessLogic.UserInterfaceSupport
{
    /// <summary>
    /// Used to pass kind of state changed information with the status provider connected method <see cref="IUserInterface.StatusProviderConnected"/>.
    /// </summary>
    [ComVisible(true)]
    [Guid("F7FE173A-618C-4fbf-B6AF-5A78E5E567F8")]
    public enum StatusChangeKind
    {
        /// <summary>
        /// Indicates the current <see cref="IStatusProvider.CurrentScope">scope</see> of the user interface has changed.
        /// </summary>
        Scope,
        /// <summary>
        /// Indicates the current connection state has changed.
        /// </summary>
        ConnectionState,
        /// <summary>
        /// Indicates the state of the communication has changed.
        /// </summary>
        CommunicationInProgress,
        /// <summary>
        /// Indicates the data source or target changed.
        /// </summary>
        DataSourceAndTarget,
        /// <summary>
        /// Indicates the state of the data set has changed.
        /// </summary>
        DataSetState,
        /// <summary>
        /// Indicates the summarized item state has changed.
        /// </summary>
        SummarizedItemState,
        /// <summary>
        /// Indicates the state of the process data has changed.
        /// </summary>
        ProcessDataState,
        /// <summary>
        /// Indicates the state of the events has changed.
        /// </summary>
        EventsState,
        /// <summary>
        /// Indicates the user interface should put its value observers to
        /// virtual or non-virtual mode.
        /// </summary>
        EditMode,
        /// <summary>
        /// Indicates the changed state of a data synchronization (cyclic process
        /// data and dynamic value reading / writing).
        /// </summary>
        DataSynchronizationState,
        /// <summary>
        /// (Not really used in .NET UIE version.)
        /// </summary>
        PageChanged,
        /// <summary>
        /// Indicates device replication values are available.
        /// </summary>
        DeviceReplicationValue,
        /// <summary>
        /// An communication task (e.g. download, upload) has changed its state in progress.
        /// </summary>
        CommunicationTaskProgress,
        /// <summary>
        /// Indicates the internal event monitor changed its settings or information.
        /// </summary>
        EventMonitor,
        /// <summary>
        /// Any unspecified cause for state changed.
        /// </summary>
        Other,
        /// <summary>
        /// The layout changed: areas or columns were shown or hidden.
        /// </summary>
        Layout,
        // Other spellings of the members above.
        CancelBtnInfoChanged = CommunicationTaskProgress,
        ChannelTypeChanged = Layout,
        CommunicationInProgressChanged = CommunicationInProgress,
        CommunicationProgressChanged = CommunicationTaskProgress,
        Configuration = Layout,
        ConnectionChangedExtended = ConnectionState,
        ConnectionStateChanged = ConnectionState,
        DataStateChanged = DataSetState,
        DeviceReplicationValuesAvailableChanged = DeviceReplicationValue,
        EventsStateChanged = EventsState,
        ExternalCommandExecutionStatusChanged = Other,
        ProcessDataStateChanged = ProcessDataState,
        SelectedConnectionInfo = ConnectionState,
        StatusOfButtonClearEventHistoryEnabled = EventMonitor,
        StatusOfButtonCyclicReadingEnabled = DataSynchronizationState,
        StatusOfButtonDeviceReplicationReadEnabled = DeviceReplicationValue,
        StatusOfButtonDeviceReplicationValueColumnEnabled = DeviceReplicationValue,
        StatusOfButtonDeviceReplicationWriteEnabled = DeviceReplicationValue,
        StatusOfButtonEventMonitorEnabled = EventMonitor,
        StatusOfColumnVisibility = Layout,
        StatusProviderCreated = Other
    }
}
