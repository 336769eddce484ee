/*
 * Event data carrying one flag, set once at construction, that tells handlers whether a
 * transmission is in progress.
 */
using System;


namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Communication
{
    internal class TransmissionInProgressEventArgs : EventArgs
    {
        public TransmissionInProgressEventArgs(bool transmissionInProgress)
        {
            TransmissionInProgress = transmissionInProgress;
        }


        internal bool TransmissionInProgress { get; private set; }
    }
}
