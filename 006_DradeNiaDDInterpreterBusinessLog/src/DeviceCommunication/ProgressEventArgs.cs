using System;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceCommunication
{
    /// <summary>
    /// Contains the progress percentage.
    /// </summary>
    internal class ProgressEventArgs : EventArgs
    {
        /// <summary>
        /// CTOR
        /// </summary>
        /// <param name="percent">Progress percent value</param>
        public ProgressEventArgs(uint percent)
        {
            Percent = percent;
        }

        /// <summary>
        /// Gets the percent value of progress.
        /// </summary>
        public uint Percent { get; set; }
    }
}
