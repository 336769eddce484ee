namespace DradeNia.DDInterpreter.BusinessLogic.DeviceCommunication.Transport {

    /// <summary>
    /// Defines behavior of communication memento items.
    /// </summary>
    internal interface ITransactionItem {
		
		/// <summary>
		/// Determines whether the connection should be kept open.
		/// </summary>
		bool KeepAlive { get; set;}
		
		/// <summary>
		/// Gets the request item.
		/// </summary>
		IRequestItem RequestItem {get; set;}

        /// <summary>
        /// Gets the response item.
        /// </summary>
        IResponseItem ResponseItem { get; set; }
		
		/// <summary>
		/// Gets the communication type.
		/// </summary>
		TransactionType Type {get;}
	}
}
