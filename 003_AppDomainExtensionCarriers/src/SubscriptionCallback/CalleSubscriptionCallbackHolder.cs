/*
 * Wraps a caller subscription holder in a SubscriptionCallback. Every TransactionResponse it
 * receives is packed with ParameterCarrierFactory and passed to the holder.
 */
using AppDomainExtension.Carriers.Parameter;

namespace AppDomainExtension.Carriers.SubscriptionCallback
{
    internal class CalleSubscriptionCallbackHolder : CalleHolderBase
    {
        private readonly CallerSubscriptionCallbackHolder _callerSubscriptionCallback;

        public CalleSubscriptionCallbackHolder (CallerSubscriptionCallbackHolder callerSubscriptionCallback) : base (
            callerSubscriptionCallback)
        {
            _callerSubscriptionCallback = callerSubscriptionCallback;
        }

        /// <summary>
        /// The response is packed on each call, so the factory's type rules apply to each
        /// response's runtime type.
        /// </summary>
        private void InvokeDelegate (Fdt.Communication.TransactionResponse transactionResponse)
        {
            _callerSubscriptionCallback.InvokeCallback (ParameterCarrierFactory.Create (transactionResponse));
        }

        public Fdt.Communication.SubscriptionCallback GetSubscriptionCallback ()
        {
            return InvokeDelegate;
        }
    }
}
