// Stands in for the IODD DTM's side of the interpreter's communication tasks: it receives the
// task results and lets the DTM wait for them.
using System;
using System.Threading;
using DradeNia.DDInterpreter.BusinessLogic.DeviceCommunication;

namespace IoddDtmDevice
{
    /// <summary>Receives the results of read, write, upload and download tasks.</summary>
    public class CommunicationTaskCallback : ICommunicationTaskCallback
    {
        private readonly ManualResetEvent _done = new ManualResetEvent(false);

        /// <summary>Whether the last read or write task succeeded.</summary>
        public bool Success { get; private set; }

        /// <summary>The result of the last upload or download task.</summary>
        public CommunicationTaskResult Result { get; private set; }

        /// <summary>Waits for the next result; false when none came in time.</summary>
        public bool Wait(TimeSpan timeout)
        {
            bool signalled = _done.WaitOne(timeout);
            _done.Reset();
            return signalled;
        }

        public void ReadVariablesResponse(string communicationTaskToken, bool success)
        {
            Success = success;
            _done.Set();
        }

        public void WriteVariablesResponse(string communicationTaskToken, bool success)
        {
            Success = success;
            _done.Set();
        }

        public void UploadResponse(string communicationTaskToken, CommunicationTaskResult result)
        {
            Result = result;
            _done.Set();
        }

        public void DownloadResponse(string communicationTaskToken, CommunicationTaskResult result)
        {
            Result = result;
            _done.Set();
        }
    }
}
