namespace DradeNia.DDInterpreter.BusinessLogic.DeviceCommunication {

    /// <summary>
    /// Provides access mechanisms to the communication service.
    /// </summary>
    internal interface ICommunicationManager {
		
		/// <summary>
		/// Gets the member that provides the main communication service.
		/// </summary>
		ICommunicationTaskService CommunicationTaskService { get; }
		
		/// <summary>
		/// Gets the member that provides the event monitoring service.
		/// </summary>
		IEventMonitorService EventMonitorService { get; }
		
		/// <summary>
		/// Gets the member that provides the user interface communication service.
		/// </summary>
		IUserInterfaceCommunicationTaskService UserInterfaceCommunicationTaskService { get; }
		
		/// <summary>
		/// Gets the member that provides the user interface communication status.
		/// </summary>
		IUserInterfaceCommunicationTaskStatusProvider UserInterfaceCommunicationTaskStatusProvider { get; }
	}
}
