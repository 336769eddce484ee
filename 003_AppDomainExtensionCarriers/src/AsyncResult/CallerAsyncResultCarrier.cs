/*
 * Implements IAsyncResult on the caller side, around a remote CalleAsyncResultCarrier and the
 * caller's state object. The wait handle starts unsignaled. SetCompleted records how completion
 * happened, sets IsCompleted and signals the handle, which releases any waiters.
 */
using System;
using System.Threading;

namespace AppDomainExtension.Carriers.AsyncResult
{
    internal class CallerAsyncResultCarrier : IAsyncResult
    {
        private readonly CalleAsyncResultCarrier _asyncResultCarrier;

        private readonly object _asyncState;

        private readonly ManualResetEvent _waitHandle;

        private bool _completedSynchronously;

        private bool _isCompleted;

        public CallerAsyncResultCarrier (CalleAsyncResultCarrier asyncResultCarrier, object asyncState)
        {
            _asyncResultCarrier = asyncResultCarrier;
            _isCompleted = false;
            _asyncState = asyncState;
            _completedSynchronously = false;
            _waitHandle = new ManualResetEvent (false);
        }

        /// <summary>
        /// The finalizer disconnects the paired remote carrier, so that object's lifetime ends with
        /// this wrapper.
        /// </summary>
        ~CallerAsyncResultCarrier () { _asyncResultCarrier.Disconnect (); }

        public bool IsCompleted => _isCompleted;

        public WaitHandle AsyncWaitHandle => _waitHandle;

        public object AsyncState => _asyncState;

        public bool CompletedSynchronously => _completedSynchronously;

        public CalleAsyncResultCarrier GetCalleAsyncResultCarrier () { return _asyncResultCarrier; }

        /// <summary>
        /// Can be called more than once. Later calls overwrite CompletedSynchronously and signal a
        /// handle that is already set.
        /// </summary>
        public void SetCompleted (bool completedSynchronously)
        {
            _completedSynchronously = completedSynchronously;
            _isCompleted = true;
            _waitHandle.Set ();
        }
    }
}
