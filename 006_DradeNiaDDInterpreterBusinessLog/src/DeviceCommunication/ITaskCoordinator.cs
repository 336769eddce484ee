namespace DradeNia.DDInterpreter.BusinessLogic.DeviceCommunication {
    using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Presentation;

    /// <summary>
    /// Provides coordination upon communication tasks.
    /// </summary>
    internal interface ITaskCoordinator {
		
		/// <summary>
		/// Acknowledges the member that a new communication process has been initiated.
		/// </summary>
		void AddNewCommunicationInProgress();

		/// <summary>
		/// Cancels the task.
		/// </summary>
		/// <param name="taskType">Type of the tasks to be cancelled.</param>
		void CancelTask(params TaskType[] taskType);
		
		/// <summary>
		/// Gets a value indicating whether there is any communication in progress.
		/// </summary>
		bool CommunicationInProgress { get; }
		
		/// <summary>
		/// Gets or sets the current process data state.
		/// </summary>
		ProcessDataState CurrentProcessDataState {
			// Implementations decide what counts as a change here; listeners to
			// CurrentProcessDataStateChanged on the status provider only see the state set through
			// this property, so writers should go through it rather than keeping a separate copy.
			// The value also feeds the ProcessDataState setter of transmission apartments, so any
			// new state must be handled by both.
			get; set;}
		
		/// <summary>
		/// Gets or sets a value indicating whether device replication values, set for live devices,
		/// are available, regardless whether this particular value is valid.
		/// </summary>
		bool DeviceReplicationValuesAvailable { get; set;}
		
		/// <summary>
		/// Gets a value indicating whether task is active.
		/// </summary>
		/// <param name="taskType">Task type.</param>
		bool IsTaskActive(TaskType taskType);
		
		/// <summary>
		/// Gets a value indicating whether a task type can start.
		/// </summary>
		/// <param name="taskType">Task type.</param>
		bool IsTaskAllowed(TaskType taskType);
		
		/// <summary>
		/// Gets a value indicating whether task is active and
		/// it is about to exit on its own.
		/// </summary>
		/// <param name="taskType">Task type.</param>
		bool IsTaskCanceling(TaskType taskType);
		
		/// <summary>
		/// Acknowledges the member that a communication process has been finished.
		/// </summary>
		void RemoveOneCommunicationInProgress();
		
		/// <summary>
		/// Resets the task as active.
		/// </summary>
		void ResetActiveTask(TaskType taskType);

		/// <summary>
		/// Resets the membership to the context of overall communication,
		/// regardless of any running communication processes.
		/// </summary>
		void ResetCommunicationInProgress();

		/// <summary>
		/// Set the task as active.
		/// </summary>
		/// <param name="taskType">Task type.</param>
		void SetActiveTask(TaskType taskType);
	}
}
