using System;
using System.Runtime.InteropServices;
using DradeNia.DDInterpreter.BusinessLogic.UserInterfaceSupport;

namespace DradeNia.DDInterpreter.StandardUserInterfaces
{
    /// <summary>
    /// Indicates a status change of the toolbar.
    /// </summary>
    [ComVisible(false)]
    public class ToolBarStatusChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Gets the kind of change of the status change.
        /// </summary>
        public StatusChangeKind KindOfChange { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ToolBarStatusChangedEventArgs"/> class.
        /// </summary>
        /// <param name="kindOfChange">The kind of change of the toolbar.</param>
        public ToolBarStatusChangedEventArgs(StatusChangeKind kindOfChange)
            : base()
        {
            // The private setter makes the value fixed after construction for outside code.
            KindOfChange = kindOfChange;
        }
    }
}
