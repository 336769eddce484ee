namespace DradeNia.DDInterpreter.BusinessLogic.DeviceCommunication {
    using System;
    using System.Collections.Generic;
    using BasicComponents.BasicDeviceModel.Parameter;
    using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter;

    /// <summary>
    /// Provides individual task management capabilities.
    /// </summary>
    internal interface ITaskController {
        
        /// <summary>
        /// Occures whenever progress in communication was stated.
        /// </summary>
        event EventHandler<ProgressEventArgs> CommunicationTaskProgress;

        /// <summary>
        /// Occurs whenever the process data state was changed.
        /// </summary>
        event EventHandler<ProcessDataStateChangedEventArgs> ProcessDataStateChanged;

        /// <summary>
        /// Occures whenever a communication task was finished. Contains the processing results.
        /// </summary>
        event EventHandler<TaskFinishedEventArgs> TaskFinished;
        
        /// <summary>
        /// Occurs when a task is about to execute.
        /// </summary>
        event EventHandler<TaskStartedEventArgs> TaskStarted;
        
        /// <summary>
        /// Occurs when transmission is about to end.
        /// </summary>
        event EventHandler TransmissionEnded;
        
        /// <summary>
        /// Occurs when transmission is about to begin.
        /// </summary>
        event EventHandler TransmissionStarted;

        /// <summary>
        /// Initializes the membership.
        /// </summary>
        /// <param name="managedConnection">The connection that will be used.</param>
        /// <param name="primitiveParameterCollection">The collection of entities exposing primitive values
        /// that will be affected by the individual tasks.</param>
        /// <param name="errorTypeInfoCollection">The error type collection passed to the communicator,
        /// to allow translation of acyclic responses</param>
        /// <param name="taskCoordinator">The coordinator instance that will control 
        /// the execution of individual tasks.</param>
        /// <param name="connectionController">The controller that verifies the connection type.</param>
        void Initialize(
            IManagedConnection managedConnection,
            ICollection<IParameter> primitiveParameterCollection,
            IErrorTypeInfoCollection errorTypeInfoCollection,
            ITaskCoordinator taskCoordinator,
            IConnectionController connectionController);

        /// <summary>
        /// Requests to start the individual task.
        /// </summary>
        void StartTaskRequest();

        /// <summary>
        /// Terminates the membership.
        /// </summary>
        void Terminate();
    }
}
