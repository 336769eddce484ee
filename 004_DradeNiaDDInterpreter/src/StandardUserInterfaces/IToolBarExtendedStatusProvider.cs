using System;

namespace DradeNia.DDInterpreter.StandardUserInterfaces
{
    /// <summary>
    /// The attached user interface provides required input information and reacts on state
    /// changed events. This provider works with the native .NET types event handler and argument.
    /// </summary>
    public interface IToolBarExtendedStatusProvider : IToolBarStatusProvider
    {
        /// <summary>
        /// Occurs if the status has changed.
        /// </summary>
        event EventHandler<ToolBarStatusChangedEventArgs> StatusChanged;

        /// <summary>
        /// Used by the user interface to indicate a required update of the status representation.
        /// </summary>
        void InvokeStatusChanged(object sender, ToolBarStatusChangedEventArgs eventArgs);
    }
}
