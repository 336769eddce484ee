using DradeNia.DDInterpreter.BusinessLogic.UserInterfaceSupport;

namespace DradeNia.DDInterpreter.StandardUserInterfaces
{
    /// <summary>
    /// Argument class to indicate a status change of the ApplicationArea.
    /// </summary>
    public class ApplicationAreaStatusChangedEventArgs : StatusChangedEventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ApplicationAreaStatusChangedEventArgs"/> class.
        /// </summary>
        /// <param name="kindOfChange">The kind of change of the application area.</param>
        public ApplicationAreaStatusChangedEventArgs(StatusChangeKind kindOfChange)
            : base(kindOfChange)
        {
        }
    }
}
