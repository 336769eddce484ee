using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace DradeNia.DDInterpreter.StandardUserInterfaces
{
    /// <summary>
    /// Extends the functionality of a toolstrip button with events and
    /// drawing functions.
    /// </summary>
    [ComVisible(false)]
    public interface IExtendedToolStripButton : IToolStripButton
    {
        /// <summary>
        /// Returns the current image if the button uses one, otherwise a null reference.
        /// </summary>
        Image Image { get; }

        /// <summary>
        /// Occurs if the state of the toolstrip button has changed (enabled state, check state.)
        /// </summary>
        event EventHandler StateChanged;
    }
}
