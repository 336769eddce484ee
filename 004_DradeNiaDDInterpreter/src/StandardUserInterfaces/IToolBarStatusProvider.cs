using System.Runtime.InteropServices;
using BasicComponents.BasicDeviceModel.Communication;
using DradeNia.DDInterpreter.BusinessLogic.UserInterfaceSupport;

namespace DradeNia.DDInterpreter.StandardUserInterfaces
{
    /// <summary>
    /// The attached user interface provides required input information.
    /// Does not work with native .NET types.
    /// </summary>
    [ComVisible(true)]
    [Guid("460A6DB0-617A-4f5e-A48B-A0FDE5D3D537")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IToolBarStatusProvider
    {
        /// <summary>
        /// Gets a value indicating if the button command and availability is active or not.
        /// </summary>
        bool ButtonClearEventHistoryEnabled { get; }

        /// <summary>
        /// Gets a value indicating if the button command and availability is active or not.
        /// </summary>
        bool ButtonCyclicReadingEnabled { get; }

        /// <summary>
        /// Gets a value indicating if the button command and availability is active or not.
        /// </summary>
        bool ButtonDeviceValueColumnEnabled { get; }

        /// <summary>
        /// Gets a value indicating if the button command and availability is active or not.
        /// </summary>
        bool ButtonDownloadEnabled { get; }

        /// <summary>
        /// Gets a value indicating if the button command and availability is active or not.
        /// </summary>
        bool ButtonDownloadUnequalEnabled { get; }

        /// <summary>
        /// Gets a value indicating if the button command and availability is active or not.
        /// </summary>
        bool ButtonExportEnabled { get; }

        /// <summary>
        /// Gets a value indicating if the button command and availability is active or not.
        /// </summary>
        bool ButtonImportEnabled { get; }

        /// <summary>
        /// Gets a value indicating if the button command and availability is active or not.
        /// </summary>
        bool ButtonLoadEnabled { get; }

        /// <summary>
        /// Gets a value indicating if the button command and availability is active or not.
        /// </summary>
        bool ButtonMinMaxColumnEnabled { get; }

        /// <summary>
        /// Gets a value indicating if the button command and availability is active or not.
        /// </summary>
        bool ButtonReplicationLoadEnabled { get; }

        /// <summary>
        /// Gets a value indicating if the button command and availability is active or not.
        /// </summary>
        bool ButtonSaveEnabled { get; }

        /// <summary>
        /// Gets a value indicating if the button command and availability is active or not.
        /// </summary>
        bool ButtonSaveEventHistoryEnabled { get; }

        /// <summary>
        /// Gets a value indicating if the button command and availability is active or not.
        /// </summary>
        bool ButtonStartStopEventMonitorEnabled { get; }

        /// <summary>
        /// Gets a value indicating if the button command and availability is active or not.
        /// </summary>
        bool ButtonToggleIdentificationAreaEnabled { get; }

        /// <summary>
        /// Gets a value indicating if the button command and availability is active or not.
        /// </summary>
        bool ButtonToggleNavigationAreaEnabled { get; }

        /// <summary>
        /// Gets a value indicating if the button command and availability is active or not.
        /// </summary>
        bool ButtonUploadEnabled { get; }

        /// <summary>
        /// Gets the current connection state.
        /// </summary>
        ConnectionState CurrentConnectionState { get; }

        /// <summary>
        /// The scope the user interface currently works on.
        /// </summary>
        UserInterfaceScope CurrentScope { get; }

        /// <summary>
        /// Returns true, if the corresponding data synchronization task is running.
        /// </summary>
        /// <param name="dataSynchronizationType">Given data synchronization type.</param>
        /// <returns>True, if the given data synchronization task is running.</returns>
        bool DataSynchronizationRunning(DataSynchronizationType dataSynchronizationType);

        /// <summary>
        /// Returns true if there is a page that requires cyclic dynamic variable reading.
        /// </summary>
        bool HasPageThatRequiresCyclicDynamicVariableReading { get; }
        
        /// <summary>
        /// Returns true if there is a page that requires cyclic process data reading.
        /// </summary>
        bool HasPageThatRequiresCyclicProcessDataReading { get; }
        
        /// <summary>
        /// Returns a value that indicates if the identification area is visible.
        /// </summary>
        bool IdentificationAreaVisible { get; }

        /// <summary>
        /// Gets a value that indicates if the data compare column is visible.
        /// </summary>
        bool IsDataCompareColumnVisible { get; }

        /// <summary>
        /// Gets a value that indicates if the data comparison is activated.
        /// </summary>
        bool IsDataComparisonActivated { get; }

        /// <summary>
        /// Gets a value that indicates if the event monitor is enabled.
        /// </summary>
        bool IsEventMonitorEnabled { get; }
     
        /// <summary>
        /// Gets a value that indicates if the min max column is visible.
        /// </summary>
        bool IsMinMaxColumnVisible { get; }

        /// <summary>
        /// Returns a value that indicates if the navigation area is visible.
        /// </summary>
        bool NavigationAreaVisible { get; }

        /// <summary>
        /// Gets the state of a toolstrip button specified by its id.
        /// </summary>
        /// <param name="toolStripButtonStateId">The toolstrip button id</param>
        /// <returns>A state flags that indicates the current state oft the button.</returns>
        /// <remarks>
        /// The state flags may specifiy one of the following behaviors of the toolstrip button:
        /// - disabled and unchecked toolstrip button (default)
        /// - enabled and unchecked state
        /// - disabled and checked state
        /// - enabled and checked state
        /// </remarks>
        ToolStripButtonState ToolStripButtonStateById(int toolStripButtonStateId);
    }
}
