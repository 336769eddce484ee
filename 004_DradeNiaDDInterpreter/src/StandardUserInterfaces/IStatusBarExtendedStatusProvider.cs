using System;

namespace DradeNia.DDInterpreter.StandardUserInterfaces
{
    /// <summary>
    /// The attached user interface provides required input information and reacts on state
    /// changed events. This provider works with the native .NET types event handler and argument.
    /// </summary>
    public interface IStatusBarExtendedStatusProvider : IStatusBarStatusProvider
    {
        /// <summary>
        /// Occurs if the status has changed.
        /// </summary>
        event EventHandler<StatusBarStatusChangedEventArgs> StatusChanged;
    }
}
