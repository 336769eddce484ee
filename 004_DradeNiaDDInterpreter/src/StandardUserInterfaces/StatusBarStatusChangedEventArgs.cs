using System.Runtime.InteropServices;
using DradeNia.DDInterpreter.BusinessLogic.UserInterfaceSupport;

namespace DradeNia.DDInterpreter.StandardUserInterfaces
{
    /// <summary>
    /// Argument class to indicate a status change of the StatusBar.
    /// </summary>
    [ComVisible(false)]
    public class StatusBarStatusChangedEventArgs : StatusChangedEventArgs
    {
        /// <summary>
        /// Gets the additional details of the status change.
        /// The content depends on the kind of change.
        /// </summary>
        public string Details { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="StatusBarStatusChangedEventArgs"/> class.
        /// </summary>
        /// <param name="kindOfChange">The kind of change of the status bar.</param>
        /// <param name="details">The additional details of the status change.
        /// The content depends on the kind of change.</param>
        public StatusBarStatusChangedEventArgs(StatusChangeKind kindOfChange, string details)
            : base(kindOfChange)
        {
            // Stored as given; may be null, and its meaning depends on KindOfChange.
            Details = details;
        }
    }
}
