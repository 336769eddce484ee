namespace DradeNia.DDInterpreter.BusinessLogic.DeviceCommunication.Transport {
    /// <summary>
    /// Defines the possible communication types.
    /// </summary>
    internal enum TransactionType {
        
        /// <summary>
        /// Connect to port and ping device.
        /// </summary>
        Connect,

        /// <summary>
        /// Close the connection.
        /// </summary>
        Disconnect,

        /// <summary>
		/// Read parameter.
		/// </summary>
		Read,
		
		/// <summary>
		/// Write parameter.
		/// </summary>
		Write,
		
		/// <summary>
		/// Read cyclic process data-in.
		/// </summary>
		ReadProcessDataIn,

		/// <summary>
		/// Read cyclic process data-out.
		/// </summary>
		ReadProcessDataOut,

		/// <summary>
		/// Write cyclic process data-out.
		/// </summary>
		WriteProcessDataOut,

        /// <summary>
        /// Read appeared events.
        /// </summary>
        ReadAppearedEvents,

        /// <summary>
        /// Subscribe for event notifications.
        /// </summary>
        Subscribe,
        
        /// <summary>
        /// Unsubscribe for event notifications.
        /// </summary>
        Unsubscribe,

        /// <summary>
        /// Abort the last communication task.
        /// </summary>
        Abort
    }
}
