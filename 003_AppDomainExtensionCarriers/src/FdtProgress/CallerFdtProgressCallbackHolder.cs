/*
 * Holds the caller's progress delegate, generic or not, together with the async state given at
 * construction. InvokeCallback unpacks the carried ProgressInfo and calls the delegate with that
 * stored state.
 */
using AppDomainExtension.Carriers.Parameter;
using Fdt;

namespace AppDomainExtension.Carriers.FdtProgress
{
    internal class CallerFdtProgressCallbackHolder : CallerHolderBase
    {
        private readonly object _asyncState;

        private readonly ProgressCallback _progressCallback;

        public CallerFdtProgressCallbackHolder (ProgressCallback progressCallback, object asyncState)
        {
            _progressCallback = progressCallback;
            _asyncState = asyncState;
        }

        public void InvokeCallback (ParameterCarrier<ProgressInfo> progressInfo)
        {
            // The state comes from this holder, not from the callee, so each holder serves exactly
            // one state object.
            _progressCallback (progressInfo.Get (), _asyncState);
        }
    }

    internal class CallerFdtProgressCallbackHolder<T> : CallerHolderBase
    {
        private readonly object _asyncState;

        private readonly ProgressCallback<T> _progressCallback;

        public CallerFdtProgressCallbackHolder (ProgressCallback<T> progressCallback, object asyncState)
        {
            _progressCallback = progressCallback;
            _asyncState = asyncState;
        }

        /// <summary>
        /// The carrier must not be null, because Get is called on it directly.
        /// </summary>
        public void InvokeCallback (ParameterCarrier<ProgressInfo<T>> progressInfo)
        {
            _progressCallback (progressInfo.Get (), _asyncState);
        }
    }
}
