using System.Runtime.InteropServices;

namespace DradeNia.DDInterpreter.StandardUserInterfaces
{
    /// <summary>
    /// Allows the attached user interface to customize the statusbar.
    /// </summary>
    /// <remarks>Methods of this interface may be called by the user interface.</remarks>
    [ComVisible(true)]
    [Guid("D9A3FD2C-E2A4-4062-B05B-8F0D7CD6269B")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IStatusBarCustomization
    {
        /// <summary>
        /// Gets or sets the state of the connection state part.
        /// </summary>
        StatusCustomization ConnectionStateCustomization { get; set; }

        /// <summary>
        /// Gets or sets the state of the communication in progress part.
        /// </summary>
        StatusCustomization CommunicationInProgressCustomization { get; set; }

        /// <summary>
        /// Gets or sets the state of the current data source and target part.
        /// </summary>
        StatusCustomization CurrentDataSourceAndTargetCustomization { get; set; }

        /// <summary>
        /// Gets or sets the state of the current summarized item state part.
        /// </summary>
        StatusCustomization CurrentSummarizedItemStateCustomization { get; set; }

        /// <summary>
        /// Gets or sets the state of the current process data state part.
        /// </summary>
        StatusCustomization CurrentProcessDataStateCustomization { get; set; }

        /// <summary>
        /// Gets or sets the state of the current events state part.
        /// </summary>
        StatusCustomization CurrentEventsStateCustomization { get; set; }

        /// <summary>
        /// Gets or sets the state of the progress indicator and cancel button part.
        /// </summary>
        StatusCustomization ProgressIndicatorAndCancelCustomization { get; set; }
    }
}
