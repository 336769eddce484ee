using System;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceCommunication
{
    /// <summary>   Task started event arguments. </summary>
    [Serializable]
    internal sealed class TaskStartedEventArgs : EventArgs
    {
        /// <summary>    Constructor. </summary>
        ///
        /// <param name="succeed">   True to succeed. </param>
        public TaskStartedEventArgs(bool succeed)
        {
            // Carries only the outcome of a task start; the sender gives no further detail, so
            // handlers must not expect a reason for failure.
            Succeed = succeed;
        }

        /// <summary>   Gets a value indicating whether this object succeed. </summary>
        ///
        /// <value> True if succeed, false if not. </value>
        public bool Succeed { get; private set; }
    }
}
