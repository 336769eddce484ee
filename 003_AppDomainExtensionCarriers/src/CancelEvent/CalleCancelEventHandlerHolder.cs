/*
 * Exposes a CancelEventHandler that forwards each call to the caller holder and returns that
 * holder's bool answer unchanged to whoever raised the event.
 */
using Fdt.Frame.Ui;

namespace AppDomainExtension.Carriers.CancelEvent
{
    internal class CalleCancelEventHandlerHolder : CalleHolderBase
    {
        private readonly CallerCancelEventHandlerHolder _callerCancelEventHandlerHolder;

        public CalleCancelEventHandlerHolder (CallerCancelEventHandlerHolder callerCancelEventHandlerHolder) : base (
            callerCancelEventHandlerHolder)
        {
            _callerCancelEventHandlerHolder = callerCancelEventHandlerHolder;
        }

        /// <summary>
        /// Nothing is packed here, since the handler takes no arguments.
        /// </summary>
        private bool InvokeDelegate () { return _callerCancelEventHandlerHolder.InvokeCallback (); }

        public CancelEventHandler GetCancelEventHandler () { return InvokeDelegate; }
    }
}
