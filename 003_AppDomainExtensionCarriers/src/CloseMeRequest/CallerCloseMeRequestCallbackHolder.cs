/*
 * Keeps the caller's CloseMeRequestHandler, stored from the constructor argument named
 * asyncCallback, and calls it with no arguments when InvokeCallback is used.
 */
using Fdt.Dtm.Ui;

namespace AppDomainExtension.Carriers.CloseMeRequest
{
    internal class CallerCloseMeRequestCallbackHolder : CallerHolderBase
    {
        private readonly CloseMeRequestHandler _closeMeRequestHandler;

        public CallerCloseMeRequestCallbackHolder (CloseMeRequestHandler asyncCallback)
        {
            _closeMeRequestHandler = asyncCallback;
        }

        public void InvokeCallback () { _closeMeRequestHandler (); }
    }
}
