namespace DradeNia.DDInterpreter.BusinessLogic.DeviceCommunication {
    /// <summary>
    /// Defines possible task types.
    /// </summary>
    public enum TaskType {
		
		/// <summary>
		/// Upload task.
		/// </summary>
		UpLoad,
		
		/// <summary>
		/// Download task.
		/// </summary>
		DownLoad,

		/// <summary>
		/// Download differences task.
		/// </summary>
		DownLoadDifferences,

		/// <summary>
		/// DeviceReplication read task.
		/// </summary>
		DeviceReplicationRead,

		/// <summary>
		/// DeviceReplication write task.
		/// </summary>
		DeviceReplicationWrite,

		/// <summary>
		/// Read synchronization task for variables.
		/// </summary>
		ReadSynchronizationForVariables,

		/// <summary>
		/// Read synchronization task for process data items
		/// </summary>
		ReadSynchronizationForProcessDataItems,

		/// <summary>
		/// Write synchronization task.
		/// </summary>
		WriteSynchronization,

		/// <summary>
		/// Event monitor task.
		/// </summary>
		EventMonitor,

        /// <summary>
        /// Connect.
        /// </summary>
        Connect,

        /// <summary>
        /// Disconnect.
        /// </summary>
        Disconnect
    }
}
