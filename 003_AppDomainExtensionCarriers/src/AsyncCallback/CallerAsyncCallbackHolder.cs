/*
 * Holds the user's AsyncCallback and calls it with a CallerAsyncResultCarrier once two things have
 * happened: the result carrier has been set and completion has been reported. Whichever arrives
 * first is stored under the lock. The second one marks the result completed and fires the
 * callback.
 */
using System.Threading;
using AppDomainExtension.Carriers.AsyncResult;

namespace AppDomainExtension.Carriers.AsyncCallback
{
    internal class CallerAsyncCallbackHolder : CallerHolderBase
    {
        private readonly System.AsyncCallback _asyncCallback;

        private readonly object _lock = new object ();

        private bool _alreadyCompleted;

        private CallerAsyncResultCarrier _asyncResult;

        private bool _completedSynchronously;

        private bool _isReady;

        public CallerAsyncCallbackHolder (System.AsyncCallback asyncCallback) { _asyncCallback = asyncCallback; }

        public void InvokeCallback (bool completedSynchronously)
        {
            lock (_lock)
            {
                if (!_isReady)
                {
                    _alreadyCompleted = true;
                    _completedSynchronously = completedSynchronously;
                }
                else
                {
                    // When ready, the callback runs synchronously on the thread that reported
                    // completion.
                    _asyncResult.SetCompleted (completedSynchronously);
                    _asyncCallback (_asyncResult);
                }
            }
        }

        public void SetAsyncResult (CallerAsyncResultCarrier resultCarrier)
        {
            lock (_lock)
            {
                _asyncResult = resultCarrier;
                _isReady = true;

                if (_alreadyCompleted)
                {
                    _asyncResult.SetCompleted (_completedSynchronously);
                    // Here completion came first, so the callback is queued to the thread pool
                    // rather than run on the thread calling SetAsyncResult.
                    ThreadPool.QueueUserWorkItem (state => _asyncCallback (_asyncResult));
                }
            }
        }
    }
}
