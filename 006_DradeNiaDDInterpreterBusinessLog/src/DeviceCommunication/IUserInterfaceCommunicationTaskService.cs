namespace DradeNia.DDInterpreter.BusinessLogic.DeviceCommunication {

    /// <summary>
    /// The communication tasks a connected user interface can start: the general tasks and the
    /// read and write synchronization tasks.
    /// </summary>
    internal interface IUserInterfaceCommunicationTaskService : IUserInterfaceGeneralCommunicationTaskService, IUserInterfaceReadSynchronizationCommunicationTaskService, IUserInterfaceWriteSynchronizationCommunicationTaskService {
	}
}
