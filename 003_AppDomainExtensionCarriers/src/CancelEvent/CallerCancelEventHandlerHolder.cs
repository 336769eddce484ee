/*
 * Stores the caller's CancelEventHandler and runs it on request, returning its bool result to the
 * callee side.
 */
using CancelEventHandler = Fdt.Frame.Ui.CancelEventHandler;

namespace AppDomainExtension.Carriers.CancelEvent
{
    internal class CallerCancelEventHandlerHolder : CallerHolderBase
    {
        private readonly CancelEventHandler _cancelEventHandler;

        public CallerCancelEventHandlerHolder (CancelEventHandler cancelEventHandler)
        {
            _cancelEventHandler = cancelEventHandler;
        }

        public bool InvokeCallback () { return _cancelEventHandler (); }
    }
}
