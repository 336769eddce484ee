using System;
using System.Collections.Generic;
using BasicComponents.BasicDeviceModel.Communication;
using BasicComponents.BasicDeviceModel.Parameter;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Communication;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Presentation;
using System.Threading;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceCommunication
{
    /// <summary>
    /// Controller to asynchronously perform communication with a device.
    /// </summary>
    internal abstract class TaskControllerBase : ITaskController, ITransmissionApartment
    {
        /// <summary>
        /// Gets a service for logging.
        /// </summary>
        protected readonly ILoggingService LoggingService;

        /// <summary>
        /// The service for message displaying.
        /// </summary>
        protected readonly IMessageService MessageService;

        /// <summary>
        /// The language service.
        /// </summary>
        protected readonly ILanguageService LanguageService;

        /// <summary>
        /// Gets a service for settings.
        /// </summary>
        protected readonly ISettings Settings;

        /// <summary>
        /// Type name of the controller.
        /// </summary>
        protected readonly string TypeName;

        /// <summary>
        /// Type of this controller.
        /// </summary>
        private readonly TaskType _taskType;

        /// <summary>
        /// Initializes a new instance of the <see cref="TaskControllerBase" /> class.
        /// </summary>
        /// <param name="loggingService">The logging service.</param>
        /// <param name="messageService">The message service.</param>
        /// <param name="languageService">The language service.</param>
        /// <param name="settings">The settings.</param>
        /// <param name="taskType">Type of the task.</param>
        protected TaskControllerBase(ILoggingService loggingService, IMessageService messageService, ILanguageService languageService, ISettings settings, TaskType taskType)
        {
            if(ReferenceEquals(loggingService, null))
                throw new ArgumentNullException("loggingService");
            if(ReferenceEquals(messageService, null))
                throw new ArgumentNullException("messageService");
            if(ReferenceEquals(languageService, null))
                throw new ArgumentNullException("languageService");
            if(ReferenceEquals(settings, null))
                throw new ArgumentNullException("settings");

            // The full type name is the key prefix for the language texts, so renaming or moving a
            // controller class changes which texts are looked up.
            this.TypeName = this.GetType().FullName;

            this.LoggingService = loggingService;
            this.MessageService = messageService;
            this.LanguageService = languageService;
            this.Settings = settings;

            _taskType = taskType;
        }

        /// <summary>
        /// Event that is raised on the progress of the communication task.
        /// </summary>
        public event EventHandler<ProgressEventArgs> CommunicationTaskProgress;

        /// <summary>
        /// Occurs when there are new process data available for presentation.
        /// </summary>
        public event EventHandler<ProcessDataStateChangedEventArgs> ProcessDataStateChanged;

        /// <summary>
        /// Event that is raised, when an all transmitted elements have been work.
        /// </summary>
        public event EventHandler<TaskFinishedEventArgs> TaskFinished;

        /// <summary>
        /// Event that is raised, when the task has been started.
        /// </summary>
        public event EventHandler<TaskStartedEventArgs> TaskStarted;

        /// <summary>
        /// Event that is raised, when transmission ended.
        /// </summary>
        public event EventHandler TransmissionEnded;

        /// <summary>
        /// Event that is raised, when transmission started (or paused).
        /// </summary>
        public event EventHandler TransmissionStarted;

        /// <summary>
        /// Returns the error type info collection.
        /// </summary>
        public IErrorTypeInfoCollection ErrorTypeInfoCollection
        {
            get;
            set;
        }

        /// <summary>
        /// Returns the managed connection.
        /// </summary>
        public IManagedConnection ManagedConnection
        {
            get;
            set;
        }

        /// <summary>
        /// Informs about latest received process data from the master port.
        /// </summary>
        /// <value>The process data state.</value>
        ProcessDataState ITransmissionApartment.ProcessDataState
        {
            // Write-only; setting it only forwards the value to ProcessDataStateChanged
            // subscribers and stores nothing.
            set
            {
                // The handler is copied to a local before the null check so a concurrent
                // unsubscribe cannot make the call hit null; the same pattern is used by the Raise
                // methods below.
                var handler = this.ProcessDataStateChanged;
                if(handler != null)
                {
                    handler(this, new ProcessDataStateChangedEventArgs(value));
                }
            }
        }

        /// <summary>
        /// Initializes the task controller.
        /// </summary>
        /// <param name="managedConnection">The managed connection.</param>
        /// <param name="primitiveParameterCollection">The primitive parameter collection.</param>
        /// <param name="errorTypeInfoCollection">Collection associating error type codes with texts.</param>
        /// <param name="taskCoordinator">The task coordinator.</param>
        /// <param name="connectionController">The connection controller.</param>
        public abstract void Initialize(IManagedConnection managedConnection, ICollection<IParameter> primitiveParameterCollection, IErrorTypeInfoCollection errorTypeInfoCollection, ITaskCoordinator taskCoordinator, IConnectionController connectionController);

        /// <summary>
        /// Invokes a communication task.
        /// </summary>
        public abstract void StartTaskRequest();

        /// <summary>
        /// Cleans up the controller.
        /// </summary>
        public abstract void Terminate();

        /// <summary>
        /// Gets the type of the task.
        /// </summary>
        public TaskType TaskType 
        {
            get
            {
                return _taskType;
            }
        }

        /// <summary>
        /// Gets the connection controller.
        /// </summary>
        protected IConnectionController ConnectionController
        {
            get;
            set;
        }

        /// <summary>
        /// Gets a value indicating whether communication is running.
        /// </summary>
        protected bool IsTaskRunning
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the AbortSender for smooth task termination.
        /// </summary>
        protected ITaskCoordinator TaskCoordinator
        {
            get;
            set;
        }


        /// <summary>
        /// Translates a transmitter's in-progress change into this controller's started or ended
        /// event; other event argument types are ignored.
        /// </summary>
        protected void OnTransmissionInProgressChanged(object sender, EventArgs args)
        {
            var transmissionEventArgs = args as TransmissionInProgressEventArgs;
            if(transmissionEventArgs == null)
                return;

            if(transmissionEventArgs.TransmissionInProgress)
                RaiseTransmissionStartedEvent();
            else
                RaiseTransmissionEndedEvent();
        }

        /// <summary>
        /// Call presentation services
        /// </summary>
        /// <param name="title">Message titile</param>
        /// <param name="message">Actually message</param>
        /// <param name="percent">Progress in percent</param>
        /// <param name="show">True to show progress</param>
        /// <param name="cancelable">If true, communication task cancellation is possible and progress is reported to any subscriber of CommunicationTaskProgress event.</param>
        protected void ProgressMessage(string title, string message, uint percent, bool show, bool cancelable)
        {
            // The presentation service is always informed; the progress event is raised only for
            // tasks cancelable from the UI.
            MessageService.ProgressMessage(title, message, percent, show);

            if(cancelable)
            {
                RaiseCommunicationTaskProgress(percent);
            }
        }


        /// <summary>
        /// Raises the <see cref="CommunicationTaskProgress" /> event.
        /// </summary>
        /// <param name="percent">The percent.</param>
        protected virtual void RaiseCommunicationTaskProgress(uint percent)
        {
            var handler = this.CommunicationTaskProgress;
            if(handler != null)
            {
                handler(this, new ProgressEventArgs(percent));
            }
        }


        /// <summary>
        /// IsTaskRunning is cleared before subscribers run, so a TaskFinished handler may call
        /// Terminate without hitting the still-running check.
        /// </summary>
        protected void RaiseTaskFinishedEvent(TaskFinishedEventArgs eventArgs)
        {
            this.IsTaskRunning = false;

            EventHandler<TaskFinishedEventArgs> handler = TaskFinished;
            if(handler != null)
            {
                handler(this, eventArgs);
            }
        }

        /// <summary>
        /// IsTaskRunning is set before subscribers run, so Terminate called from a TaskStarted
        /// handler throws.
        /// </summary>
        protected void RaiseTaskStartedEvent(TaskStartedEventArgs eventArgs)
        {
            this.IsTaskRunning = true;

            EventHandler<TaskStartedEventArgs> handler = TaskStarted;
            if(handler != null)
            {
                handler(this, eventArgs);
            }
        }

        protected void RaiseTransmissionEndedEvent()
        {
            var handler = TransmissionEnded;
            if(handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        protected void RaiseTransmissionStartedEvent()
        {
            var handler = TransmissionStarted;
            if(handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// If read or write task is created during connection, wait until connected.
        /// </summary>
        /// <param name="options">The options.</param>
        /// <returns>false, if connection could not be established or communication task has been aborted</returns>
        protected CommunicationTaskResult WaitUntilConnected(TaskControllerOptions options)
        {
            // Polls once per second up to RetryTimeOut times, so RetryTimeOut is a timeout in
            // seconds; with 0 it fails at once without sleeping. The first check happens only
            // after one second.
            for(int i = 0; i < options.RetryTimeOut; ++i)
            {
                Thread.Sleep(1000);

                if(options.Cancelable != CancelType.NotCancelable && this.TaskCoordinator.IsTaskCanceling(this.TaskType))
                {
                    return CommunicationTaskResult.Canceled;
                }

                // Pre-connection states and a device ID not yet accepted keep waiting; an aborted
                // or never initiated dialog fails immediately; any other state throws.
                switch(this.ManagedConnection.ConnectionState)
                {
                    case ConnectionState.Connecting:
                        continue;
                    case ConnectionState.Connected:
                        return CommunicationTaskResult.Succeeded;
                    case ConnectionState.Disturbed:
                    case ConnectionState.Disconnected:
                        string message = LanguageService.GetText(TypeName + ".StartTaskDelayedCannotConnect");
                        LoggingService.LogMessage(LoggingLevel.Warning, string.Empty, TypeName, message, string.Empty);
                        return CommunicationTaskResult.Failed;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
            // Reached only when every attempt saw a waiting state; the message gets the task type
            // and the number of seconds waited.
            string message2 = string.Format(LanguageService.GetText(TypeName + ".StartTaskDelayedCannotStartTask"), TaskType, options.RetryTimeOut);
            LoggingService.LogMessage(LoggingLevel.Warning, string.Empty, TypeName, message2, string.Empty);
            return CommunicationTaskResult.Failed;
        }
    }
}
