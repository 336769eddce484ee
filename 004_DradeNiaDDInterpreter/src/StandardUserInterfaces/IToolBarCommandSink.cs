using System;
using System.Runtime.InteropServices;
using DradeNia.DDInterpreter.BusinessLogic.UserInterfaceSupport;

namespace DradeNia.DDInterpreter.StandardUserInterfaces
{
    /// <summary>
    /// The toolbar command requests allows the running user interface to call 
    /// command methods.
    /// </summary>
    [ComVisible(true)]
    [Guid("67D96741-406C-4176-8011-04D73924496E")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IToolBarCommandSink : ICommandSink
    {
        /// <summary>
        /// Show navigation area.
        /// </summary>
        void ShowNavigationArea();

        /// <summary>
        /// Hides navigation area.
        /// </summary>
        void HideNavigationArea();

        /// <summary>
        /// Shows identification area.
        /// </summary>
        void ShowIdentificationArea();

        /// <summary>
        /// Hides identification area.
        /// </summary>
        void HideIdentificationArea();

        /// <summary>
        /// Enables internal event monitor.
        /// </summary>
        /// <param name="enabled">True: enable event monitor. False: disable event monitor.</param>
        void SetEventMonitorEnabledState(Boolean enabled);

        /// <summary>
        /// Clears the event history.
        /// </summary>
        void ClearEventHistory();

        /// <summary>
        /// Saves the event history.
        /// </summary>
        void SaveEventHistory();

        /// <summary>
        /// Sets the visibility of the data compare column.
        /// </summary>
        /// <param name="isVisible">True sets the column visible, false hides it.</param>
        void SetDataCompareColumnVisibility(Boolean isVisible);

        /// <summary>
        /// Sets the visibility of the min-max column.
        /// </summary>
        /// <param name="isVisible">True sets the column visible, false hides it.</param>
        void SetMinMaxColumnVisibility(Boolean isVisible);

        /// <summary>
        /// Executes the toolstrip button command. This is caused by a clicked button.
        /// </summary>
        /// <param name="toolStripButtonCommandId">Id of the toolstrip button.</param>
        /// <param name="command">The command to execute.</param>
        void ExecuteToolStripButtonCommand(Int32 toolStripButtonCommandId, ToolStripButtonCommand command);
    }
}
