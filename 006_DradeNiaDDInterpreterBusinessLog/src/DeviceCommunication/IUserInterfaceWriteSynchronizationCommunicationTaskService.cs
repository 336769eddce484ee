namespace DradeNia.DDInterpreter.BusinessLogic.DeviceCommunication {
    using System;
    using DradeNia.DDInterpreter.BusinessLogic.UserInterfaceSupport;

    /// <summary>
    /// Provides user interface-initiated write synchronization task services.
    /// </summary>
    internal interface IUserInterfaceWriteSynchronizationCommunicationTaskService {

        /// <summary>
        /// Occurs when a write synchronization service starts.
        /// </summary>
        event EventHandler WriteSynchronizationStarted;
        
        /// <summary>
        /// Occurs when a write synchronization service stops.
        /// </summary>
        event EventHandler WriteSynchronizationStopped;

        /// <summary>
        /// Requests start of write synchronization.
        /// </summary>
		/// <param name="presentationProvider">The presentation provider containing all variables
		/// of which the value is to be synchronized with the device at the cyclic basis.</param>
		void StartWriteSynchronizationRequest(IPresentationProvider presentationProvider);
		
        /// <summary>
        /// Requests stop of write synchronization.
        /// </summary>
		void StopWriteSynchronizationRequest();
	}
}
