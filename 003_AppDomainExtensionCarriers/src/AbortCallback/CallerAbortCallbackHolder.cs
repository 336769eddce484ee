/*
 * Keeps the caller's AbortCallback and, when handed a packed abort message, unpacks it with Get
 * and calls the callback with it.
 */
using AppDomainExtension.Carriers.Parameter;
using Fdt.Communication;

namespace AppDomainExtension.Carriers.AbortCallback
{
    internal class CallerAbortCallbackHolder : CallerHolderBase
    {
        private readonly Fdt.Communication.AbortCallback _abortCallback;

        public CallerAbortCallbackHolder (Fdt.Communication.AbortCallback abortCallback)
        {
            _abortCallback = abortCallback;
        }

        public void InvokeCallback (ParameterCarrier<AbortMessage> abortMessage)
        {
            // The carrier must not be null, because Get is called on it directly.
            _abortCallback (abortMessage.Get ());
        }
    }
}
