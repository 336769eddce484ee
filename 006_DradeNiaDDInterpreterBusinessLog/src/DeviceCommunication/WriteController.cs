/*
 * Writes every member of a write apartment to the device once, in list order, as one task.
 * Initialize builds the member list from the parameter collection and stores the connection
 * objects in the base. StartTaskRequest optionally waits for the connection, checks the device
 * type, resets the special-member counter and calls WriteRequest on each member while advancing
 * progress. The system command handler is told before and after the loop, and the finally block
 * ends the transmission, closes the progress display, shows collected errors, shows an upload hint
 * when the counter is above zero and raises TaskFinished. Terminate is refused until TaskFinished
 * has cleared IsTaskRunning.
 */
using System;
using BasicComponents.BasicDeviceModel.Communication;
using BasicComponents.BasicDeviceModel.Parameter;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Communication;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter;
using System.Collections.Generic;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceCommunication
{
    /// <summary>
    /// The controller for asynchronous parameter write transmission.
    /// </summary>
    internal class WriteController : TaskControllerBase, IWriteTransmissionApartment
    {
        /// <summary>
        /// Controls the delayed start and whether and how cancellation is possible; never null
        /// after construction.
        /// </summary>
        private readonly TaskControllerOptions _options;
        private readonly WriteControllerSystemCommandHandler _systemCommandHandler;
        /// <summary>
        /// Set by Initialize and destroyed by Terminate; StartTaskRequest depends on it being set.
        /// </summary>
        private IList<IWriteTransmissionApartmentMember> _writeTransmissionApartmentMembers;

        /// <summary>
        /// Inititializes the task controller.
        /// </summary>
        /// <param name="managedConnection">The managed connection.</param>
        /// <param name="primitiveParameterCollection">The primitive parameter collection.</param>
        /// <param name="errorTypeInfoCollection">Collection associating error type codes with texts.</param>
        /// <param name="taskCoordinator">The task coordinator.</param>
        /// <param name="connectionController">The connection controller.</param>
        public override void Initialize(IManagedConnection managedConnection, ICollection<IParameter> primitiveParameterCollection, IErrorTypeInfoCollection errorTypeInfoCollection, ITaskCoordinator taskCoordinator, IConnectionController connectionController)
        {
            if(managedConnection == null)
                throw new ArgumentNullException("managedConnection");
            if(primitiveParameterCollection == null)
                throw new ArgumentNullException("primitiveParameterCollection");
            if(errorTypeInfoCollection == null)
                throw new ArgumentNullException("errorTypeInfoCollection");
            if(taskCoordinator == null)
                throw new ArgumentNullException("taskCoordinator");
            if(connectionController == null)
                throw new ArgumentNullException("connectionController");

            this.TaskCoordinator = taskCoordinator;
            this.ManagedConnection = managedConnection;
            ErrorTypeInfoCollection = errorTypeInfoCollection;
            ConnectionController = connectionController;

            // Builds the members from the parameters, passing this controller, whose
            // IWriteTransmissionApartment members include the special-member counter.
            _writeTransmissionApartmentMembers = TransmissionApartmentSupporter.CreateWriteTransmissionApartment(primitiveParameterCollection, this);
        }

        /// <summary>
        /// Invokes a communication task.
        /// </summary>
        public override void StartTaskRequest()
        {
            // With StartDelayed, WaitUntilConnected polls the connection once a second up to
            // RetryTimeOut times; anything but Succeeded finishes the task with that result before
            // TaskStarted is raised.
            if(_options.StartDelayed)
            {
                // If read or write task is created during connection, wait until finished.
                CommunicationTaskResult result = WaitUntilConnected(_options);
                if(result != CommunicationTaskResult.Succeeded)
                {
                    RaiseTaskFinishedEvent(new TaskFinishedEventArgs(result));
                    return;
                }
            }

            // Sets IsTaskRunning; each path from here raises TaskFinished, which clears it.
            RaiseTaskStartedEvent(new TaskStartedEventArgs(true));

            //If this does not give a positive result, we abort silently.
            if(!ConnectionController.VerifyDeviceType())
            {
                // Ends as Failed without a transmission, progress display or message.
                RaiseTaskFinishedEvent(new TaskFinishedEventArgs(CommunicationTaskResult.Failed));
                return;
            }

            var exceptions = new List<Exception>();
            // Remains Failed for an empty list or when every write throws a non-aborting error; a
            // single successful write sets Succeeded, which later non-aborting errors leave in
            // place.
            CommunicationTaskResult result2 = CommunicationTaskResult.Failed;

            string caption = LanguageService.GetText(this.GetType().FullName + ".WriteProgressTitle");
            string message = LanguageService.GetText(this.GetType().FullName + ".WriteProgressMessage");

            int writeApartmentMembersCount = _writeTransmissionApartmentMembers.Count;
            float progress = 0.0f;
            // Progress share per successful write; for 5 members it is 20, giving 20, 40, 60, 80
            // and 100.
            float increment = 100.0f;
            if(writeApartmentMembersCount > 0)
            {
                increment = 100.0f / writeApartmentMembersCount;
            }

            try
            {
                // Reset before the writes so that the count checked in the finally block covers
                // only this run.
                ClearCounterForSpecialMemberTransmission();
                RaiseTransmissionStartedEvent();
                _systemCommandHandler.OnTaskStarted(this, exceptions, _writeTransmissionApartmentMembers.Count);

                foreach(var member in _writeTransmissionApartmentMembers)
                {
                    // Checked before each write and only when the options allow cancellation; a
                    // write already begun is finished first.
                    if(_options.Cancelable != CancelType.NotCancelable && this.TaskCoordinator.IsTaskCanceling(this.TaskType))
                    {
                        result2 = CommunicationTaskResult.Canceled;
                        break;
                    }
                    try
                    {
                        member.WriteRequest();
                        result2 = CommunicationTaskResult.Succeeded;

                        progress = progress + increment;
                        // Only successful writes advance the bar; the finally block sends 100
                        // regardless.
                        ProgressMessage(caption, message, (uint)progress, true, _options.Cancelable == CancelType.CancelableWithUi);
                    }
                    catch(TransmitterException ex)
                    {
                        TaskUtilities.LogTransmitterException(LanguageService, LoggingService, ex);
                        exceptions.Add(ex);

                        // A communication abort stops all further writes and sets Failed; any
                        // other transmitter error is recorded and the loop goes on to the next
                        // member.
                        if(ex.HasCommunicationAbortExceptionAsInnerException(ex))
                        {
                            //If communication is not possible, do not try subsequent transmissions.
                            result2 = CommunicationTaskResult.Failed;
                            break;
                        }
                    }
                }
            }
            finally
            {
                // Also runs when an unexpected exception leaves the loop, with the errors and
                // result gathered so far.
                _systemCommandHandler.OnTaskFinished(this, exceptions, result2, _writeTransmissionApartmentMembers.Count);
                RaiseTransmissionEndedEvent();

                // Sends 100 percent shown, then hidden, which closes the progress display.
                ProgressMessage(caption, message, 100u, true, _options.Cancelable == CancelType.CancelableWithUi);
                ProgressMessage(caption, message, 100u, false, _options.Cancelable == CancelType.CancelableWithUi);

                TaskUtilities.ShowExceptions(LanguageService, MessageService, exceptions, LanguageService.GetText(this.TypeName + ".ControllerWriteError"));

                // Above zero only when IncrementCounterForSpecialMemberTransmission was called
                // during this run; the user then gets the text stored under the
                // UploadMayBeNecessaryAfterMultiWrite key.
                if(CounterForSpecialMemberTransmission > 0)
                {
                    MessageService.ShowMessageBox(MessageBoxType.Information, LanguageService.GetText(this.TypeName + ".CommunicationInfo"), LanguageService.GetText(this.TypeName + ".UploadMayBeNecessaryAfterMultiWrite"));
                }

                // Raised last, so handlers see IsTaskRunning already false and may call Terminate.
                RaiseTaskFinishedEvent(new TaskFinishedEventArgs(result2));

            }
        }

        /// <summary>
        /// Cleans up the controller.
        /// </summary>
        public override void Terminate()
        {
            // Fails between TaskStarted and TaskFinished.
            if(IsTaskRunning)
                throw new InvalidOperationException("Task is still running.");

            TransmissionApartmentSupporter.DestroyWriteTransmissionApartment(_writeTransmissionApartmentMembers);
        }

        public void ClearCounterForSpecialMemberTransmission()
        {
            CounterForSpecialMemberTransmission = 0;
        }

        /// <summary>
        /// Counts calls to IncrementCounterForSpecialMemberTransmission since the last clear; only
        /// this class can set it.
        /// </summary>
        public int CounterForSpecialMemberTransmission
        {
            get;
            private set;
        }

        public void IncrementCounterForSpecialMemberTransmission()
        {
            CounterForSpecialMemberTransmission++;
        }

        internal WriteController(ILoggingService loggingService, IMessageService messageService, ILanguageService languageService, ISettings settings, TaskType taskType, WriteControllerSystemCommandHandler systemCommandHandler, TaskControllerOptions options)
            : base(loggingService, messageService, languageService, settings, taskType)
        {
            // The services are checked by the base constructor; these checks cover the handler and
            // options kept here.
            if(systemCommandHandler == null)
                throw new ArgumentNullException("systemCommandHandler");
            if(options == null)
                throw new ArgumentNullException("options");

            _systemCommandHandler = systemCommandHandler;
            _options = options;
        }
    }
}
