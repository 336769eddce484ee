/*
 * Provides the plumbing for the Begin/End pattern used by the addin controls. A caller creates a
 * clsAsyncResult with its callback and state, wraps it with arguments in a clsActionParameter
 * record, and passes the record to StartAction. StartAction returns the embedded async result at
 * once and runs the action later on the thread pool or through a GUI thread invoker. The action
 * reads its typed arguments and completes the async result, and the matching End method casts the
 * IAsyncResult back and calls EndInvoke to get the value.
 */
using System;
using PWID.Interfaces;

namespace PWBaseAddin.HelperClasses
{
    /// <summary>
    /// Ties an action's arguments to the IAsyncResult handed back to the Begin caller; the action
    /// casts AsyncResult back to the concrete type it was created with.
    /// </summary>
    internal class clsActionParameter
    {
        public clsActionParameter(IAsyncResult asyncresult, string invokeid)
        {
            m_AsyncResult = asyncresult;
            m_InvokeId = invokeid;
        }

        public IAsyncResult AsyncResult
        {
            get
            {
                return m_AsyncResult;
            }
        }

        public string InvokeId
        {
            get
            {
                return (m_InvokeId);
            }
        }



        private IAsyncResult m_AsyncResult;
        private string m_InvokeId = "";
    }

    /// <summary>
    /// The Result fields are readonly and set once in the constructor; despite the name, they carry
    /// the action's input arguments.
    /// </summary>
    internal class clsActionParameterResult1<TResult1> : clsActionParameter
    {
        public clsActionParameterResult1(IAsyncResult asyncresult, string invokeid, TResult1 result1)
            : base(asyncresult, invokeid)
        {
            Result1 = result1;
        }

        public readonly TResult1 Result1;
    }

    internal class clsActionParameterResult2<TResult1, TResult2> : clsActionParameter
    {
        public clsActionParameterResult2(IAsyncResult asyncresult, string invokeid, TResult1 result1, TResult2 result2)
            : base(asyncresult, invokeid)
        {
            Result1 = result1;
            Result2 = result2;
        }

        public readonly TResult1 Result1;
        public readonly TResult2 Result2;
    }

    public class clsAsyncResult<TResult> : clsAsyncResultNoResult
    {
        internal clsAsyncResult(AsyncCallback asyncCallback, object state) : base(asyncCallback, state) { }

        /// <summary>
        /// The value is stored before the base marks the operation complete, so it is already in
        /// place once completion is visible.
        /// </summary>
        public void SetAsCompleted(TResult result, bool completedSynchronously)
        {
            // Save the asynchronous operation's result
            m_result = result;

            // Tell the base class that the operation completed
            // sucessfully (no exception) and then return
            base.SetAsCompleted(null, completedSynchronously);
        }

        /// <summary>
        /// Hides the base EndInvoke: the base call runs first, then the stored value is returned,
        /// which is default(TResult) if SetAsCompleted(TResult, bool) was never called.
        /// </summary>
        public new TResult EndInvoke()
        {
            base.EndInvoke();
            return m_result;
        }

        private TResult m_result = default(TResult);
    }

    internal static class clsAsyncResultFactory
    {
        public static IAsyncResult StartAction(clsActionParameter par, System.Threading.WaitCallback threadcallback)
        {
            return StartAction(par, threadcallback, null);
        }

        /// <summary>
        /// The action is not run here. With no invoker it is queued to the thread pool; otherwise
        /// it goes to the invoker's BeginInvoke with the record as its only argument. Either way
        /// the caller gets par.AsyncResult back immediately.
        /// </summary>
        public static IAsyncResult StartAction(clsActionParameter par, System.Threading.WaitCallback threadcallback, IQuaneVelGUIThreadInvoker guithreadinvoker)
        {
            IAsyncResult retValue = null;
            try
            {
                retValue = par.AsyncResult;

                if (guithreadinvoker == null)
                {
                    System.Threading.ThreadPool.QueueUserWorkItem(threadcallback, par);
                }
                else
                {
                    guithreadinvoker.BeginInvoke(threadcallback, new object[] { par });
                }
            }
            catch (Exception e)
            {
                throw e;
            }

            return (retValue);
        }

        public static void EndAction(IAsyncResult result)
        {
            try
            {
                (result as clsAsyncResultNoResult).EndInvoke();
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        public static T EndAction<T>(IAsyncResult result) where T : class
        {
            T erg = default(T);
            try
            {
                erg = (result as clsAsyncResult<T>).EndInvoke();
            }
            catch (Exception e)
            {
                throw e;
            }

            return erg;
        }

        /// <summary>
        /// The IAsyncResult must be a clsAsyncResult&lt;bool&gt;, as created by the Begin methods
        /// that return bool; the as cast yields null for any other type.
        /// </summary>
        public static bool EndActionBool(IAsyncResult result)
        {
            bool erg = false;
            try
            {
                erg = (result as clsAsyncResult<bool>).EndInvoke();
            }
            catch (Exception e)
            {
                throw e;
            }

            return erg;
        }

        public static string EndActionString(IAsyncResult result)
        {
            string erg = "";
            try
            {
                erg = (result as clsAsyncResult<string>).EndInvoke();
            }
            catch (Exception e)
            {
                throw e;
            }

            return erg;
        }
    }

    internal class clsActionParameterResult4<TResult1, TResult2, TResult3, TResult4> : clsActionParameter
    {
        public clsActionParameterResult4(IAsyncResult asyncresult, string invokeid, TResult1 result1, TResult2 result2, TResult3 result3, TResult4 result4)
            : base(asyncresult, invokeid)
        {
            Result1 = result1;
            Result2 = result2;
            Result3 = result3;
            Result4 = result4;
        }

        public readonly TResult1 Result1;
        public readonly TResult2 Result2;
        public readonly TResult3 Result3;
        public readonly TResult4 Result4;
    }
}
