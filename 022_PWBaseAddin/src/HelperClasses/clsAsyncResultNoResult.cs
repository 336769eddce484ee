using System;

namespace PWBaseAddin.HelperClasses
{
    /// <summary>
    /// Async result without a value, as IxmeLix5's: completed once by SetAsCompleted, EndInvoke
    /// waits for it (keeping the messages of GUIThread flowing) and rethrows its exception.
    /// </summary>
    public class clsAsyncResultNoResult : IxmeLix5.AsyncResultNoResult
    {
        public clsAsyncResultNoResult(AsyncCallback asyncCallback, object state)
            : base(asyncCallback, state)
        {
        }
    }
}
