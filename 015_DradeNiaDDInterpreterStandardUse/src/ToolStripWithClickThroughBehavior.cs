using System.Security.Permissions;
using System.Windows.Forms;

namespace DradeNia.DDInterpreter.StandardUserInterfaces
{
    /// <summary>
    /// A ToolStrip that acts on the first click even when its window is not yet active. Only
    /// FocusToolStripButton items and separators may be added to it.
    /// </summary>
    public class ToolStripWithClickThroughBehavior : ToolStrip
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ToolStripWithClickThroughBehavior"/> class.
        /// </summary>
        public ToolStripWithClickThroughBehavior()
        {
            ItemAdded += ItemAddedToolStripWithClickThroughBehavior;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ToolStripWithClickThroughBehavior"/> class.
        /// </summary>
        /// <param name="items">The items.</param>
        public ToolStripWithClickThroughBehavior(params ToolStripItem[] items)
            : base(items)
        {
            ItemAdded += ItemAddedToolStripWithClickThroughBehavior;
        }

        /// <summary>
        /// Releases the unmanaged resources used by the <see cref="T:System.Windows.Forms.ToolStrip" /> and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Removes the handler this control attached to its own event, matching the
                // subscription made in both constructors.
                ItemAdded -= ItemAddedToolStripWithClickThroughBehavior;
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Processes Windows messages.
        /// </summary>
        /// <param name="m">A <see cref="T:System.Windows.Forms.Message"/> structure, passed by reference, that represents the Windows message to process.</param>
        [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
        // ReSharper disable RedundantAssignment
        protected override void WndProc(ref Message m)
        // ReSharper restore RedundantAssignment
        {
            // The base handler runs first, so the result it chose can be inspected and changed
            // afterwards.
            base.WndProc(ref m);

            if (m.Msg == 0x21 /* WM_MOUSEACTIVATE */)
            {
                // The base reply activates the window and discards the click. Replacing it with
                // activate-only lets the same click also reach the button.
                if (m.Result == (System.IntPtr)2 /* MA_ACTIVATEANDEAT */)
                {
                    m.Result = (System.IntPtr)1;// MA_ACTIVATE
                }
            }
        }

        /// <summary>
        /// Handles the ItemAdded event of the ToolStripWithClickThroughBehavior control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs" /> instance containing the event data.</param>
        private void ItemAddedToolStripWithClickThroughBehavior(object sender, ToolStripItemEventArgs e)
        {
            // Any other kind of item throws NotSupportedException as it is added, which also
            // applies to items passed to the constructor after the handler is attached.
            if (!(e.Item is FocusToolStripButton) && !(e.Item is ToolStripSeparator))
            {
                throw new System.NotSupportedException("Only " + typeof (FocusToolStripButton).FullName + " are supported.");
            }
        }
    }
}
