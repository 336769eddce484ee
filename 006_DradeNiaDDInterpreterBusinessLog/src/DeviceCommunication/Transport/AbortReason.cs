namespace DradeNia.DDInterpreter.BusinessLogic.DeviceCommunication.Transport {

    /// <summary>
    /// Defines reasons for the occurrence of the transaction abort.
    /// </summary>
    internal enum AbortReason {
		
		/// <summary>
		/// Abort by communication provider.
		/// </summary>
		AbortResponseFromCommunicationProvider,

		/// <summary>
		/// Abort by exception.
		/// </summary>
		ExceptionInTransactionResponse
	}
}
