/*
 * Stores the caller's SubscriptionCallback. When given a packed TransactionResponse, it unpacks it
 * with Get and calls the callback on the calling thread.
 */
using AppDomainExtension.Carriers.Parameter;
using Fdt.Communication;

namespace AppDomainExtension.Carriers.SubscriptionCallback
{
    internal class CallerSubscriptionCallbackHolder : CallerHolderBase
    {
        private readonly Fdt.Communication.SubscriptionCallback _subscriptionCallback;

        public CallerSubscriptionCallbackHolder (
            Fdt.Communication.SubscriptionCallback subscriptionCallback)
        {
            _subscriptionCallback = subscriptionCallback;
        }

        public void InvokeCallback (
            ParameterCarrier<TransactionResponse> transactionResponse)
        {
            // The carrier must not be null, because Get is called on it directly.
            _subscriptionCallback (transactionResponse.Get ());
        }
    }
}
