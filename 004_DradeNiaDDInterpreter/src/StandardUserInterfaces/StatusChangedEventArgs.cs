using System;
using DradeNia.DDInterpreter.BusinessLogic.UserInterfaceSupport;

namespace DradeNia.DDInterpreter.StandardUserInterfaces
{
    /// <summary>
    /// Argument class to indicate a status change of the ApplicationArea or StatusBar of the UserInterface.
    /// </summary>
    public class StatusChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Readonly, so the kind of change is fixed for the lifetime of the arguments.
        /// </summary>
        private readonly StatusChangeKind _kindOfChange;

        /// <summary>
        /// Initializes a new instance of the <see cref="StatusChangedEventArgs"/> class.
        /// </summary>
        /// <param name="kindOfChange">The kind of the status change.</param>
        public StatusChangedEventArgs(StatusChangeKind kindOfChange)
            : base()
        {
            // Stored without validation; an enum value outside the defined members is kept as it
            // is.
            _kindOfChange = kindOfChange;
        }

        /// <summary>
        /// Gets the kind of the status change.
        /// </summary>
        public StatusChangeKind KindOfChange
        {
            get { return _kindOfChange; }
        }
    }
}
