namespace DradeNia.DDInterpreter.BusinessLogic.DeviceCommunication.Transport {

    /// <summary>
    /// Defines the accounting protocol for transaction items.
    /// </summary>
    internal interface ITransactionItemAccounting : DradeNia.DDInterpreter.BusinessLogic.DeviceCommunication.Transport.ITerminatable{

        /// <summary>
        /// Delivers responses of the tasks performed.
        /// </summary>
        void DeliverResponses();

        /// <summary>
        /// Discards the pending request.
        /// </summary>
        /// <param name="transactionType">Description of the request.</param>
        /// <param name="requestItem">The request item to discard.</param>
        void DiscardPendingRequest(
	        TransactionType transactionType, IRequestItem requestItem);

        /// <summary>
        /// Processes the transaction request.
        /// </summary>
        /// <param name="transactionType">Description of the request.</param>
        /// <param name="requestItem">The request item to queue.</param>
        void HandleRequest(
	        TransactionType transactionType, IRequestItem requestItem);

        /// <summary>
        /// Processes the transmission response.
        /// </summary>
        /// <param name="transactionType">Description of the request.</param>
        /// <param name="responseItem">The response item.</param>
        void HandleResponse(
	        TransactionType transactionType, IResponseItem responseItem);

        /// <summary>
        /// Gets or sets the communication response receiver backend.
        /// </summary>
        ICommunicationResponseProvider ResponseReceiverBackend {get; set;}
	}
}
