/*
 * Supplies an AbortCallback that forwards each AbortMessage to a caller holder, after packing the
 * message with ParameterCarrierFactory.
 */
using AppDomainExtension.Carriers.Parameter;
using Fdt.Communication;

namespace AppDomainExtension.Carriers.AbortCallback
{
    internal class CalleAbortCallbackHolder : CalleHolderBase
    {
        private readonly CallerAbortCallbackHolder _callerCallback;

        public CalleAbortCallbackHolder (CallerAbortCallbackHolder callerCallback) : base (callerCallback)
        {
            _callerCallback = callerCallback;
        }

        private void InvokeDelegate (AbortMessage abortMessage)
        {
            _callerCallback.InvokeCallback (ParameterCarrierFactory.Create (abortMessage));
        }

        /// <summary>
        /// Each call returns a new delegate bound to this holder, so the holder stays reachable as
        /// long as the delegate is.
        /// </summary>
        public Fdt.Communication.AbortCallback GetAbortCallback () { return InvokeDelegate; }
    }
}
