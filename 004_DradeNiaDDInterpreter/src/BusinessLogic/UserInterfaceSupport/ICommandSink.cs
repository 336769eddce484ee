using System.Runtime.InteropServices;

namespace DradeNia.DDInterpreter.BusinessLogic.UserInterfaceSupport
{
    /// <summary>
    /// This interface provides command methods that may be called by the attached user interface.
    /// </summary>
    /// <remarks>To avoid synchronization problems the UI has to step back until this component returns the control.
    /// The call has to return after the operation has been finished and the UI may be updated now.</remarks>
    [ComVisible(true)]
    [Guid("9545358C-AB1B-4ba3-A00C-94B2B920B112")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface ICommandSink
    {
        /// <summary>
        /// Load the interpreter data set from source file.
        /// </summary>
        void LoadInterpreterDataSet();

        /// <summary>
        /// Save the content of the interpreter data set to file.
        /// </summary>
        void SaveInterpreterDataSet();

        /// <summary>
        /// Import the interpreter data set from source file.
        /// </summary>
        void ImportInterpreterDataSet();

        /// <summary>
        /// Save the content of the interpreter data set.
        /// </summary>
        void ExportInterpreterDataSet();

        /// <summary>
        /// Upload the value of the device directly to memory.
        /// </summary>
        void UploadRequest();

        /// <summary>
        /// Download the values to the device.
        /// </summary>
        void DownloadRequest();

        /// <summary>
        /// Download all different values of the interpreter data set to the device.
        /// </summary>
        void DownloadDifferencesRequest();

        /// <summary>
        /// Load the interpreter data set from the uploaded replication data.
        /// </summary>
        void DeviceReplicationLoadRequest();

        /// <summary>
        /// Start reading the process data cyclically.
        /// </summary>
        /// <param name="dataSynchronizationType">Kind of data value that is demanded.</param>
        void StartDataSynchronizationRequest(DataSynchronizationType dataSynchronizationType);

        /// <summary>
        /// Stop reading the process data cyclically.
        /// </summary>
        /// <param name="dataSynchronizationType">Kind of data value that is demanded.</param>
        void StopDataSynchronizationRequest(DataSynchronizationType dataSynchronizationType);

        /// <summary>
        /// Cancels an ongoing communication task.
        /// </summary>
        /// <remarks>Will take effect after a certain amount of time, since communication has to be closed without error.</remarks>
        void CancelCurrentCommunicationTask();
    }
}
