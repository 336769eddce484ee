using System;
using System.Threading;
using System.Windows.Forms;
using PWID.Interfaces;

namespace IxmeLix5
{
    /// <summary>
    /// Async result without a value: completed once by SetAsCompleted; EndInvoke waits for it and
    /// rethrows the exception it was completed with.
    /// </summary>
    public partial class AsyncResultNoResult : IAsyncResult
    {
        private readonly AsyncCallback m_Callback;
        private readonly object m_State;
        private readonly ManualResetEvent m_Done = new ManualResetEvent(false);
        private int m_Completed;
        private bool m_Synchronously;
        private Exception m_Exception;

        /// <summary>The GUI thread: EndInvoke on it keeps messages flowing while it waits.</summary>
        public static Thread GUIThread { get; set; }

        public AsyncResultNoResult(AsyncCallback callback, object state)
        {
            m_Callback = callback;
            m_State = state;
        }

        public void SetAsCompleted(Exception exception, bool completedSynchronously)
        {
            if (Interlocked.Exchange(ref m_Completed, 1) != 0)
                throw new InvalidOperationException("You can set a result only once");
            m_Exception = exception;
            m_Synchronously = completedSynchronously;
            m_Done.Set();
            if (m_Callback != null)
                m_Callback(this);
        }

        public void EndInvoke()
        {
            if (GUIThread == Thread.CurrentThread)
            {
                while (!IsCompleted)
                {
                    Application.DoEvents();
                    m_Done.WaitOne(10);
                }
            }
            m_Done.WaitOne();
            if (m_Exception != null)
                throw m_Exception;
        }

        public object AsyncState { get { return m_State; } }
        public bool CompletedSynchronously { get { return m_Synchronously; } }
        public WaitHandle AsyncWaitHandle { get { return m_Done; } }
        public bool IsCompleted { get { return Thread.VolatileRead(ref m_Completed) != 0; } }
    }

    public partial class AsyncResult<TResult> : AsyncResultNoResult
    {
        private TResult m_Result;

        public AsyncResult(AsyncCallback callback, object state) : base(callback, state) { }

        public void SetAsCompleted(TResult result, bool completedSynchronously)
        {
            m_Result = result;
            SetAsCompleted(null, completedSynchronously);
        }

        public new TResult EndInvoke()
        {
            base.EndInvoke();
            return m_Result;
        }
    }

    /// <summary>State handed to a WaitCallback action: the async result to complete and the invoke id.</summary>
    public partial class ActionParameter
    {
        public ActionParameter(IAsyncResult asyncresult, string invokeid)
        {
            AsyncResult = asyncresult;
            InvokeId = invokeid;
        }
        public IAsyncResult AsyncResult { get; private set; }
        public string InvokeId { get; private set; }
    }

    public partial class ActionParameterResult1<T1> : ActionParameter
    {
        public ActionParameterResult1(IAsyncResult asyncresult, string invokeid, T1 result1) : base(asyncresult, invokeid) { Result1 = result1; }
        public readonly T1 Result1;
    }

    public partial class ActionParameterResult3<T1, T2, T3> : ActionParameter
    {
        public ActionParameterResult3(IAsyncResult asyncresult, string invokeid, T1 result1, T2 result2, T3 result3) : base(asyncresult, invokeid)
        {
            Result1 = result1; Result2 = result2; Result3 = result3;
        }
        public readonly T1 Result1;
        public readonly T2 Result2;
        public readonly T3 Result3;
    }

    /// <summary>Runs actions on the thread pool (or the GUI thread invoker) and ends them.</summary>
    public static partial class AsyncResultFactory
    {
        public static void StartAction(WaitCallback action)
        {
            ThreadPool.QueueUserWorkItem(action);
        }

        public static IAsyncResult StartAction(ActionParameter par, WaitCallback action)
        {
            return StartAction(par, action, null);
        }

        public static IAsyncResult StartAction(ActionParameter par, WaitCallback action, IQuaneVelGUIThreadInvoker guithreadinvoker)
        {
            if (guithreadinvoker != null)
                guithreadinvoker.BeginInvoke(action, par);
            else
                ThreadPool.QueueUserWorkItem(action, par);
            return par.AsyncResult;
        }

        public static void EndAction(IAsyncResult result)
        {
            ((AsyncResultNoResult)result).EndInvoke();
        }

        public static T EndAction<T>(IAsyncResult result)
        {
            return ((AsyncResult<T>)result).EndInvoke();
        }

        public static bool EndActionBool(IAsyncResult result)
        {
            return EndAction<bool>(result);
        }

        public static string EndActionString(IAsyncResult result)
        {
            return EndAction<string>(result);
        }
    }
}
