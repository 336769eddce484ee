/*
 * Provides a CloseMeRequestHandler that invokes the caller holder when called, and that holder
 * runs the original handler. No arguments cross over.
 */
using Fdt.Dtm.Ui;

namespace AppDomainExtension.Carriers.CloseMeRequest
{
    internal class CalleCloseMeRequestCallbackHolder : CalleHolderBase
    {
        private readonly CallerCloseMeRequestCallbackHolder _originalDelegate;

        public CalleCloseMeRequestCallbackHolder (CallerCloseMeRequestCallbackHolder original) : base (original)
        {
            _originalDelegate = original;
        }

        private void InvokeDelegate () { _originalDelegate.InvokeCallback (); }

        public CloseMeRequestHandler GetCloseCallback () { return InvokeDelegate; }
    }
}
