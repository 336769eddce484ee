using System.Runtime.InteropServices;
using BasicComponents.BasicDeviceModel.Communication;
using BasicComponents.BasicDeviceModel.Presentation;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Presentation;
using DradeNia.DDInterpreter.BusinessLogic.UserInterfaceSupport;

namespace DradeNia.DDInterpreter.StandardUserInterfaces
{
    /// <summary>
    /// The attached user interface provides required input information.
    /// Does not work with native .NET types.
    /// </summary>
    [ComVisible(true)]
    [Guid("59FD6297-D01C-480f-AF2C-20C99236BCFD")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IStatusBarStatusProvider
    {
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
        /// Gets the currently active data source and target.
        /// </summary>
        DataSourceAndTarget CurrentDataSourceAndTarget { get; }

        /// <summary>
        /// Gets the summarized item state of the current selected page.
        /// </summary>
        SummarizedItemState CurrentSummarizedItemState { get; }

        /// <summary>
        /// Gets a summarized state related to the current status of all variables that are associated with
        /// process data. (Example: Direct parameters.)
        /// </summary>
        ProcessDataState CurrentProcessDataState { get; }

        /// <summary>
        /// Gets a summarized state related to the current status of events.
        /// </summary>
        EventsState CurrentEventsState { get; }
    }
}
