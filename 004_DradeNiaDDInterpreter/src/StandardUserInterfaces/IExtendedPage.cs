using System;
using System.Collections.Generic;
using DradeNia.DDInterpreter.BusinessLogic.UserInterfaceSupport;

namespace DradeNia.DDInterpreter.StandardUserInterfaces
{
    /// <summary>
    /// Extends the functionality of the page with a toolstrip button management.
    /// </summary>
    public interface IExtendedPage : IPage
    {
        /// <summary>
        /// List of all page related toolstrip button ids.
        /// </summary>
        /// <returns>A list of integer values if there are any toolstrip buttons.</returns>
        IList<Int32> ToolStripButtonIds { get; }

        /// <summary>
        /// Selects the given toolstrip button specified by its id.
        /// </summary>
        /// <param name="id">The given toolstrip button id.</param>
        IToolStripButton ToolStripButtonById(Int32 id);

        /// <summary>
        /// Returns the toolstrip button state specified by the given id.
        /// </summary>
        /// <param name="id">The toolstrip button id.</param>
        /// <returns>Current usable toolstrip button state value.</returns>
        ToolStripButtonState ToolStripButtonStateById(Int32 id);

        /// <summary>
        /// Occurs if the state of a toolstripe button has changed.
        /// </summary>
        event EventHandler ToolStripButtonStateChanged;

        /// <summary>
        /// Performs a command for a toolstrip button that can be clicked.
        /// </summary>
        /// <param name="id">Id of the toolstrip button.</param>
        /// <param name="command">Command of the toolstrip button.</param>
        void HandleToolStripButtonCommand(Int32 id, ToolStripButtonCommand command);

        /// <summary>
        /// Returns a value if the page requires cyclic process data reading.
        /// </summary>
        bool RequiresCyclicProcessDataReading { get; }

        /// <summary>
        /// Returns a value if the page requires cyclic dynamic variable reading.
        /// </summary>
        bool RequiresCyclicDynamicVariableReading { get; }
        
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
    }
}
