namespace DradeNia.DDInterpreter.BusinessLogic.DeviceCommunication {
    using BasicComponents.BasicDeviceModel.Communication;
    using DradeNia.DDInterpreter.BusinessLogic.DeviceCommunication.Transport;

    /// <summary>
    /// Defines the communication service access protocol to be used within this project.
    /// </summary>
    internal interface IManagedConnection {
		
		/// <summary>
		/// Provides notification whenever the connection state was changed.
		/// </summary>
		event System.EventHandler ConnectionStateChanged;
		
		/// <summary>
		/// Gets a defining value of the current connection state.
		/// </summary>
		ConnectionState ConnectionState { get; }
		
		/// <summary>
		/// Executes a read communication on the device.
		/// </summary>
		/// <param name="index">The index.</param>
		/// <param name="subindex">The subindex.</param>
		/// <param name="processDataValid">A value indicating the validity of the process data.</param>
		/// <param name="communicationData">The communication data string.</param>
		IResponseItem Read(
			ushort index, byte subindex, bool processDataValid, string communicationData);
		
		/// <summary>
		/// Executes a read communication for reading appeared events on the device.
		/// </summary>
		/// <param name="index">The index.</param>
		/// <param name="subindex">The subindex.</param>
		/// <param name="processDataValid">A value indicating the validity of the process data.</param>
		/// <param name="communicationData">The communication data string.</param>
		IResponseItem ReadAppearedEvents(
			ushort index, byte subindex, bool processDataValid, string communicationData);
		
		/// <summary>
		/// Executes a read communication for reading process data-in on the device.
		/// </summary>
		/// <param name="index">The index.</param>
		/// <param name="subindex">The subindex.</param>
		/// <param name="processDataValid">A value indicating the validity of the process data.</param>
		/// <param name="communicationData">The communication data string.</param>
		IResponseItem ReadProcessDataIn(
			ushort index, byte subindex, bool processDataValid, string communicationData);
		
		/// <summary>
		/// Executes a read communication for reading process data-out on the device.
		/// </summary>
		/// <param name="index">The index.</param>
		/// <param name="subindex">The subindex.</param>
		/// <param name="processDataValid">A value indicating the validity of the process data.</param>
		/// <param name="communicationData">The communication data string.</param>
		IResponseItem ReadProcessDataOut(
			ushort index, byte subindex, bool processDataValid, string communicationData);
		
		/// <summary>
		/// Executes an event subscription.
		/// </summary>
		/// <param name="callback">The callback for expiring events.</param>
		IResponseItem Subscribe(SubscribeCallback callback);
		
		/// <summary>
		/// Executes cancellation of an event subscription.
		/// </summary>
		IResponseItem Unsubscribe();
		
		/// <summary>
		/// Executes a write communication on the device.
		/// </summary>
		/// <param name="index">The index.</param>
		/// <param name="subindex">The subindex.</param>
		/// <param name="processDataValid">A value indicating the validity of the process data.</param>
		/// <param name="communicationData">The communication data string.</param>
		IResponseItem Write(
			ushort index, byte subindex, bool processDataValid, string communicationData);
		
		/// <summary>
		/// Executes a write communication for writing process data-out on the device.
		/// </summary>
		/// <param name="index">The index.</param>
		/// <param name="subindex">The subindex.</param>
		/// <param name="processDataValid">A value indicating the validity of the process data.</param>
		/// <param name="communicationData">The communication data string.</param>
		IResponseItem WriteProcessDataOut(
			ushort index, byte subindex, bool processDataValid, string communicationData);
	}
}
