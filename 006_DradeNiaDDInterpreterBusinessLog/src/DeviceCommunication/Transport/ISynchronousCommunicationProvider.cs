namespace DradeNia.DDInterpreter.BusinessLogic.DeviceCommunication.Transport {
    using System;

    /// <summary>
    /// Reflects the synchronous communication provider interface to be implemented by derived types.
    /// </summary>
    internal interface ISynchronousCommunicationProvider {

        /// <summary>
        /// Occurs when a transaction was aborted.
        /// </summary>
        event EventHandler<AbortEventArgs> Aborted;

        /// <summary>
        /// Aborts current transaction and sets communication error, regardless
        /// of communication state.
        /// </summary>
        /// <param name="requestItem">The item to be abort.</param>
        void Abort(IRequestItem requestItem);

        /// <summary>
        /// Issues the open port communication.
        /// </summary>
        IResponseItem Connect();
		
		/// <summary>
		/// Issues the close port communication.
		/// </summary>
		/// <param name="requestItem">The data request for communication.</param>
		IResponseItem Disconnect(IRequestItem requestItem);
		
		/// <summary>
		/// Issues the read operation on the serial port.
		/// </summary>
		/// <param name="requestItem">The data request for communication.</param>
		IResponseItem Read(IRequestItem requestItem);
		
        /// <summary>
		/// Issues the appeared event read operation on the serial port.
		/// </summary>
		/// <param name="requestItem">The data request for communication.</param>
		IResponseItem ReadAppearedEvents(IRequestItem requestItem);
		
		/// <summary>
		/// Issues the process data-in read operation on the serial port.
		/// </summary>
		/// <param name="requestItem">The data request for communication.</param>
		IResponseItem ReadProcessDataIn(IRequestItem requestItem);
		
		/// <summary>
		/// Issues the process data-out read operation on the serial port.
		/// </summary>
		/// <param name="requestItem">The data request for communication.</param>
		IResponseItem ReadProcessDataOut(IRequestItem requestItem);

		/// <summary>
		/// Issues the event subscription operation.
		/// </summary>
		/// <param name="requestItem">The data request for communication</param>
		/// <param name="callback">Callback to be used for events notification.</param>
		IResponseItem Subscribe(IRequestItem requestItem, SubscribeCallback callback);

        /// <summary>
        /// Issues the event subscription cancellation operation.
        /// </summary>
        /// <param name="requestItem">The data request for communication</param>
        IResponseItem Unsubscribe(IRequestItem requestItem);

		/// <summary>
		/// Issues the write operation on the serial port.
		/// </summary>
		/// <param name="requestItem">The data request for communication.</param>
		IResponseItem Write(IRequestItem requestItem);

        /// <summary>
        /// Issues the process data-out write operation on the serial port.
        /// </summary>
        /// <param name="requestItem">The data request for communication.</param>
        IResponseItem WriteProcessDataOut(IRequestItem requestItem);
	}
}
