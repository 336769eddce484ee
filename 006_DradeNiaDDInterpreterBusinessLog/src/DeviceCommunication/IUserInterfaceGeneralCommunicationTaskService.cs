namespace DradeNia.DDInterpreter.BusinessLogic.DeviceCommunication {
    using System;
    using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter;
    using DradeNia.DDInterpreter.BusinessLogic.UserInterfaceSupport;

    /// <summary>
    /// Provides user interface-initiated event-related communication services.
    /// </summary>
    internal interface IUserInterfaceGeneralCommunicationTaskService {
        
		/// <summary>
		/// Occures whenever progress in communication was detected
		/// during a workflow-defining task.
		/// </summary>
		event EventHandler<ProgressEventArgs> CommunicationTaskProgress;
		
		/// <summary>
		/// Cancels all communication both currently in progress and queued.
		/// </summary>
		void CancelRequest();

		/// <summary>
		/// Requests replication-based replication load.
		/// </summary>
		/// <param name="variableCollection">The parameter collection whose entities provide the actual values for
		/// device replication.</param>
		/// <param name="processDataCollection">The process data collection containing process data items
		/// whose values are to be downloaded with the replicate task</param>
		void DeviceReplicationLoadRequest(
			IVariableCollection variableCollection,
			IProcessDataCollection processDataCollection);
		
		/// <summary>
		/// Requests download of differences in currently edited data.
		/// </summary>
		void DownloadDifferencesRequest(IPresentationProvider presentationProvider);
		
		/// <summary>
		/// Requests download of currently edited data.
		/// </summary>
		void DownloadRequest(IPresentationProvider presentationProvider);

		/// <summary>
		/// Requests upload of data contained in specified parameter collection.
		/// </summary>
		/// <param name="variableCollection">The parameter collection whose entities provide the actual values for
		/// parameters to be uploaded.</param>
		/// <param name="processDataCollection">The process data collection containing process data items
		/// whose values are to be uploaded.</param>
		void UploadRequest(
			IVariableCollection variableCollection,
			IProcessDataCollection processDataCollection);
	}
}
