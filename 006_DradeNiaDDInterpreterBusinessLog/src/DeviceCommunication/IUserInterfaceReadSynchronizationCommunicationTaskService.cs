namespace DradeNia.DDInterpreter.BusinessLogic.DeviceCommunication {
    using System;
    using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter;

    /// <summary>
    /// Provides user interface-initiated parameter-related communication services.
    /// </summary>
    internal interface IUserInterfaceReadSynchronizationCommunicationTaskService {

        /// <summary>
        /// Occurs when a readSynchronizingProcessDataItems task starts communication.
        /// </summary>
        event EventHandler ReadSynchronizingProcessDataItemsStarted;

        /// <summary>
        /// Occurs when a readSynchronizingProcessDataItems task stops communication.
        /// </summary>
        event EventHandler ReadSynchronizingProcessDataItemsStopped;

        /// <summary>
		/// Occurs when a readSynchronizingVariables task starts communication.
		/// </summary>
		event EventHandler ReadSynchronizingVariablesStarted;
		
		/// <summary>
		/// Occurs when a readSynchronizingVariables task stops communication.
		/// </summary>
		event EventHandler ReadSynchronizingVariablesStopped;
		
        /// <summary>
		/// Requests start of synchronizing process data items by reading their value
		/// from device.
		/// </summary>
		/// <param name="processDataCollection">The process data collection the individual items
		/// of which are to be synchronized.</param>
		void StartReadSynchronizingProcessDataItemsRequest(
			IProcessDataCollection processDataCollection);

		/// <summary>
		/// Requests start of synchronizing variables by reading its value
		/// from device.
		/// </summary>
		/// <param name="variableCollection">The variable collection the individual items
		/// of which are to be synchronized.</param>
		void StartReadSynchronizingVariablesRequest(IVariableCollection variableCollection);

		/// <summary>
        /// Request stop of synchronizing process data items.
        /// </summary>
		void StopReadSynchronizingProcessDataItemsRequest();

		/// <summary>
		/// Request stop of synchronizing variables.
		/// </summary>
		void StopReadSynchronizingVariablesRequest();
	}
}
