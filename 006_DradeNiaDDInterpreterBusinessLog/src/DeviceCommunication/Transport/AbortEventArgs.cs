using System;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceCommunication.Transport
{
    /// <summary>
    /// Event arguments of an abort occurred event, which contains a reason for the abort.
    /// </summary>
    internal class AbortEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AbortEventArgs" /> class.
        /// </summary>
        /// <param name="abortReason">The abort reason.</param>
        internal AbortEventArgs(AbortReason abortReason)
        {
            // The reason is set once here and cannot change afterwards.
            AbortReason = abortReason;
        }

        /// <summary>
        /// Gets the abort reason.
        /// </summary>
        internal AbortReason AbortReason
        {
            get;
            private set;
        }
    }
}
