/*
 * Adapts ProgressCallback and ProgressCallback<T> to their caller holders. The supplied delegate
 * packs the ProgressInfo through ParameterCarrierFactory and passes it on.
 */
using AppDomainExtension.Carriers.Parameter;
using Fdt;

namespace AppDomainExtension.Carriers.FdtProgress
{
    internal class CalleFdtProgressCallbackHolder : CalleHolderBase
    {
        private readonly CallerFdtProgressCallbackHolder _originalDelegate;

        public CalleFdtProgressCallbackHolder (CallerFdtProgressCallbackHolder progressCallback) : base (
            progressCallback)
        {
            _originalDelegate = progressCallback;
        }

        /// <summary>
        /// asyncState is dropped here. The caller holder substitutes the state it captured when it
        /// was built, so the caller always sees its own state object.
        /// </summary>
        private void InvokeDelegate (ProgressInfo progressInfo, object asyncState)
        {
            _originalDelegate.InvokeCallback (ParameterCarrierFactory.Create (progressInfo));
        }

        public ProgressCallback GetProgressCallback () { return InvokeDelegate; }
    }

    internal class CalleFdtProgressCallbackHolder<T> : CalleHolderBase
    {
        private readonly CallerFdtProgressCallbackHolder<T> _originalDelegate;

        public CalleFdtProgressCallbackHolder (CallerFdtProgressCallbackHolder<T> progressCallback) : base (
            progressCallback)
        {
            _originalDelegate = progressCallback;
        }

        /// <summary>
        /// Same as the non-generic form, but it carries ProgressInfo&lt;T&gt; instead.
        /// </summary>
        private void InvokeDelegate (ProgressInfo<T> progressInfo, object asyncState)
        {
            _originalDelegate.InvokeCallback (ParameterCarrierFactory.Create (progressInfo));
        }

        public ProgressCallback<T> GetProgressCallback () { return InvokeDelegate; }
    }
}
