using System.Runtime.InteropServices;
using BasicComponents.BasicDeviceModel.Communication;
using BasicComponents.BasicDeviceModel.Presentation;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Presentation;

namespace DradeNia.DDInterpreter.BusinessLogic.UserInterfaceSupport
{
    /// <summary>
    /// This interface provides methods to access status information and update the user interface.
    /// </summary>
    [ComVisible(true)]
    [Guid("B8678FE5-B2A1-466d-ADE2-7245EFE20222")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IStatusProvider
    {
        /// <summary>
        /// The scope the user interface currently works on.
        /// </summary>
        UserInterfaceScope CurrentScope { get; }

        /// <summary>
        /// Gets the current connection state.
        /// </summary>
        ConnectionState CurrentConnectionState { get; }

        /// <summary>
        /// Gets a value indicating if a communication task (read, write...) is currently in progress.
        /// </summary>
        bool CommunicationInProgress { get; }

        /// <summary>
        /// Returns true, if the corresponding data synchronization task is running.
        /// </summary>
        /// <param name="dataSynchronizationType">Given data synchronization type.</param>
        /// <returns>True, if the given data synchronization task is running.</returns>
        bool DataSynchronizationRunning(DataSynchronizationType dataSynchronizationType);

        /// <summary>
        /// Gets the currently active data source and target.
        /// </summary>
        DataSourceAndTarget CurrentDataSourceAndTarget { get; }

        /// <summary>
        /// Gets the summarized item state of the current selected page.
        /// </summary>
        SummarizedItemState CurrentSummarizedItemState { get; }

        /// <summary>
        /// Returns true if actually there is a difference between the device values and the data with
        /// the state <see cref="ItemState.ActiveUnchanged"/>.
        /// </summary>
        /// <example>The value of a setpoint that has been changed but not downloaded to the device.</example>
        bool HasValuesDifferentFromDevice { get; }

        /// <summary>
        /// Returns true if actually there is data with a changed value that contains an invalid state.
        /// </summary>
        bool HasWritableValuesWithInvalidState { get; }

        /// <summary>
        /// Gets a summarized state related to the current status of all variables that are associated with
        /// process data. (Example: Direct parameters.)
        /// </summary>
        ProcessDataState CurrentProcessDataState { get; }

        /// <summary>
        /// Gets a summarized state related to the current status of events.
        /// </summary>
        EventsState CurrentEventsState { get; }

        /// <summary>
        /// Returns true, if device replication values are available (uploaded earlier, result valid)
        /// and can be loaded to the interpreter data set.
        /// </summary>
        bool DeviceReplicationValuesAvailable { get; }
    }
}
