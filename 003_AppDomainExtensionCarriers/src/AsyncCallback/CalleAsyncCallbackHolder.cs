/*
 * Supplies an AsyncCallback that forwards completion to a caller holder, but only after SetReady
 * has been called. A completion that arrives earlier is recorded under the lock and replayed by
 * SetReady, so it reaches the caller holder whether it comes before or after SetReady.
 */
using System;

namespace AppDomainExtension.Carriers.AsyncCallback
{
    internal class CalleAsyncCallbackHolder : CalleHolderBase
    {
        private readonly CallerAsyncCallbackHolder _originalDelegate;

        private readonly object _lock = new object ();

        /// <summary>
        /// Set when the callback fired before SetReady. Together with _completedSynchronously, it
        /// stores what SetReady must replay.
        /// </summary>
        private bool _alreadyCompleted;

        private bool _completedSynchronously;

        private bool _isReady;

        public CalleAsyncCallbackHolder (CallerAsyncCallbackHolder callerAsyncCallbackHolder) : base (
            callerAsyncCallbackHolder)
        {
            _originalDelegate = callerAsyncCallbackHolder;
            _isReady = false;
            _alreadyCompleted = false;
            _completedSynchronously = false;
        }

        private void InvokeDelegate (IAsyncResult ar)
        {
            lock (_lock)
            {
                if (!_isReady)
                {
                    _alreadyCompleted = true;
                    _completedSynchronously = ar.CompletedSynchronously;
                }
                else
                {
                    _originalDelegate.InvokeCallback (ar.CompletedSynchronously);
                }
            }
        }

        public System.AsyncCallback GetAsyncCallback () { return InvokeDelegate; }

        /// <summary>
        /// When a completion was stored, it is forwarded inline on the thread calling SetReady,
        /// while the lock is still held.
        /// </summary>
        public void SetReady ()
        {
            lock (_lock)
            {
                _isReady = true;
                if (_alreadyCompleted)
                {
                    _originalDelegate.InvokeCallback (_completedSynchronously);
                }
            }
        }
    }
}
