using System.Runtime.InteropServices;

namespace DradeNia.DDInterpreter.StandardUserInterfaces
{
    /// <summary>
    /// Allows the attached user interface to customize the toolbar.
    /// </summary>
    /// <remarks>Methods of this interface may be called by the user interface.</remarks>
    [ComVisible(true)]
    [Guid("50CE07B8-4AC0-4439-A6DD-36242606C1F8")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IToolBarCustomization
    {
        /// <summary>
        /// Gets or sets the toggle navigation area button customization.
        /// </summary>
        ButtonCustomization ToggleNavigationAreaButtonCustomization { get; set; }

        /// <summary>
        /// Gets or sets the toggle identification area button customization.
        /// </summary>
        ButtonCustomization ToggleIdentificationAreaButtonCustomization { get; set; }

        /// <summary>
        /// Gets or sets the data set load button customization.
        /// </summary>
        ButtonCustomization LoadInterpreterDataSetButtonCustomization { get; set; }

        /// <summary>
        /// Gets or sets the data set save button customization.
        /// </summary>
        ButtonCustomization SaveInterpreterDataSetButtonCustomization { get; set; }

        /// <summary>
        /// Gets or sets the data set import button customization.
        /// </summary>
        ButtonCustomization ImportInterpreterDataSetButtonCustomization { get; set; }

        /// <summary>
        /// Gets or sets the data set export button customization.
        /// </summary>
        ButtonCustomization ExportInterpreterDataSetButtonCustomization { get; set; }

        /// <summary>
        /// Gets or sets the upload button customization.
        /// </summary>
        ButtonCustomization UploadButtonCustomization { get; set; }

        /// <summary>
        /// Gets or sets the download button customization.
        /// </summary>
        ButtonCustomization DownloadButtonCustomization { get; set; }

        /// <summary>
        /// Gets or sets the cyclic process data reading button customization.
        /// </summary>
        ButtonCustomization CyclicProcessDataReadingButtonCustomization { get; set; }

        /// <summary>
        /// Gets or sets the cyclic dynamic variable reading button customization.
        /// </summary>
        ButtonCustomization CyclicDynamicVariableReadingButtonCustomization { get; set; }

        /// <summary>
        /// Gets or sets the data replication load button customization.
        /// </summary>
        ButtonCustomization DeviceReplicationLoadRequestCustomization { get; set; }

        /// <summary>
        /// Gets or sets the download differences button customization.
        /// </summary>
        ButtonCustomization DownloadDifferencesCustomization { get; set; }

        /// <summary>
        /// Gets or sets the toggle of the device value column button customization.
        /// </summary>
        ButtonCustomization ToggleDeviceValueColumnCustomization { get; set; }

        /// <summary>
        /// Gets or sets the toggle of the min max value column button customization.
        /// </summary>
        ButtonCustomization ToggleMinMaxColumnButtonCustomization { get; set; }

        /// <summary>
        /// Gets or sets the start or stop of the event monitor button customization.
        /// </summary>
        ButtonCustomization StartStopEventMonitorButtonCustomization { get; set; }

        /// <summary>
        /// Gets or sets the clear event history button customization.
        /// </summary>
        ButtonCustomization ClearEventHistoryButtonCustomization { get; set; }

        /// <summary>
        /// Gets or sets the save event history button customization.
        /// </summary>
        ButtonCustomization SaveEventHistoryButtonCustomization { get; set; }
    }
}
