/*
 * Reads every member of a read apartment from the device once, in list order, as one task.
 * Initialize builds the member list from the parameter collection and stores the connection,
 * coordinator and connection controller in the base. StartTaskRequest then optionally waits for
 * the connection, checks the device type and calls ReadRequest on each member while reporting
 * progress. The system command handler is told before and after the loop, and the finally block
 * ends the transmission, closes the progress display, shows collected errors and raises
 * TaskFinished. Initialize must run before StartTaskRequest, and Terminate only after
 * TaskFinished, because Terminate refuses while IsTaskRunning is set.
 */
using System;
using BasicComponents.BasicDeviceModel.Communication;
using BasicComponents.BasicDeviceModel.Parameter;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Communication;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter;
using System.Collections.Generic;
using System.Threading;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceCommunication
{
    /// <summary>
    /// The controller for asynchronous parameter Read transmission.
    /// </summary>
    internal class ReadController : TaskControllerBase, IReadTransmissionApartment, IWriteTransmissionApartment
    {
        /// <summary>
        /// Decides whether the start waits for a connection and whether and how the task may be
        /// canceled; it is never null after construction.
        /// </summary>
        private readonly TaskControllerOptions _options;
        /// <summary>
        /// Filled by Initialize and handed to DestroyReadTransmissionApartment in Terminate;
        /// StartTaskRequest dereferences it, so Initialize has to come first.
        /// </summary>
        private IList<IReadTransmissionApartmentMember> _readTransmissionApartmentMembers;
        private readonly ReadControllerSystemCommandHandler _systemCommandHandler;

        /// <summary>
        /// Every argument is checked for null before any of them is stored, so a failing call
        /// leaves the controller unchanged.
        /// </summary>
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

            // The apartment members are built from the parameters, with this controller handed in
            // as their apartment.
            _readTransmissionApartmentMembers = TransmissionApartmentSupporter.CreateReadTransmissionApartment(primitiveParameterCollection, this);
        }

        public override void StartTaskRequest()
        {
            // With StartDelayed, WaitUntilConnected polls the connection state once a second up to
            // RetryTimeOut times; a Canceled or Failed outcome finishes the task here with that
            // result, before TaskStarted is ever raised.
            if(_options.StartDelayed)
            {
                // If read task is created during connection, wait until finisched.
                CommunicationTaskResult result = WaitUntilConnected(_options);
                if(result != CommunicationTaskResult.Succeeded)
                {
                    RaiseTaskFinishedEvent(new TaskFinishedEventArgs(result));
                    return;
                }
            }

            // Marks the task as running; from here on each exit path raises TaskFinished, which
            // clears the flag again.
            RaiseTaskStartedEvent(new TaskStartedEventArgs(true));

            //If this does not give a positive result, we abort silently.
            if(!ConnectionController.VerifyDeviceType())
            {
                // Ends as Failed without opening a transmission or showing any message.
                RaiseTaskFinishedEvent(new TaskFinishedEventArgs(CommunicationTaskResult.Failed));
                return;
            }

            var exceptions = new List<Exception>();
            // Stays Failed if the list is empty or every read throws a non-aborting error; one
            // successful read makes it Succeeded, and a later non-aborting error does not change
            // that.
            CommunicationTaskResult result2 = CommunicationTaskResult.Failed;

            string caption = LanguageService.GetText(TypeName + ".ReadProgressTitle");
            string message = LanguageService.GetText(TypeName + ".ReadProgressMessage");

            int readApartmentMembersCount = _readTransmissionApartmentMembers.Count;
            float progress = 0.0f;
            // Each successful read adds an equal share of 100 percent; with 4 members the
            // increment is 25, giving 25, 50, 75 and 100. With no members the default is not used,
            // since the loop does not run.
            float increment = 100.0f;
            if(readApartmentMembersCount > 0)
            {
                increment = 100.0f / readApartmentMembersCount;
            }

            try
            {
                RaiseTransmissionStartedEvent();
                _systemCommandHandler.OnTaskStarted(this, exceptions, _readTransmissionApartmentMembers.Count);

                foreach(var member in _readTransmissionApartmentMembers)
                {
                    // Cancellation is only honored when the options allow it; the check runs
                    // before each member, so a read already begun is finished first.
                    if(_options.Cancelable != CancelType.NotCancelable && this.TaskCoordinator.IsTaskCanceling(this.TaskType))
                    {
                        result2 = CommunicationTaskResult.Canceled;
                        break;
                    }

                    try
                    {
                        member.ReadRequest();
                        result2 = CommunicationTaskResult.Succeeded;

                        progress = progress + increment;
                        // Only successful reads move the bar, so after failed members the value
                        // stays below 100 until the finally block sends 100.
                        ProgressMessage(caption, message, (uint)progress, true, _options.Cancelable == CancelType.CancelableWithUi);
                    }
                    catch(TransmitterException ex)
                    {
                        TaskUtilities.LogTransmitterException(LanguageService, LoggingService, ex);
                        exceptions.Add(ex);
                        // An abort from the communication layer stops the whole loop with Failed;
                        // other transmitter errors are collected and the next member is still
                        // read.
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
                // Also runs when an unexpected exception leaves the loop, receiving the errors and
                // result collected so far.
                _systemCommandHandler.OnTaskFinished(this, exceptions, result2, _readTransmissionApartmentMembers.Count);
                RaiseTransmissionEndedEvent();

                // Sends 100 percent with show set, then again with show cleared, which closes the
                // progress display.
                ProgressMessage(caption, message, 100u, true, _options.Cancelable == CancelType.CancelableWithUi);
                ProgressMessage(caption, message, 100u, false, _options.Cancelable == CancelType.CancelableWithUi);

                // All collected errors are shown together after the loop, under the read error
                // caption.
                TaskUtilities.ShowExceptions(LanguageService, MessageService, exceptions, LanguageService.GetText(TypeName + ".ControllerReadError"));

                // Raised last, so listeners see IsTaskRunning already cleared and may call
                // Terminate.
                RaiseTaskFinishedEvent(new TaskFinishedEventArgs(result2));
            }
        }


        public override void Terminate()
        {
            // IsTaskRunning is set by RaiseTaskStartedEvent and cleared by RaiseTaskFinishedEvent.
            if(IsTaskRunning)
            {
                throw new InvalidOperationException("Task is still running.");
            }

            TransmissionApartmentSupporter.DestroyReadTransmissionApartment(_readTransmissionApartmentMembers);
        }


        /// <summary>
        /// Returns null; this controller provides no synchronizer.
        /// </summary>
        public ManualResetEvent TerminationSynchronizer
        {
            get
            {
                return null;
            }
        }

        public void ClearCounterForSpecialMemberTransmission()
        {
        }

        /// <summary>
        /// Always zero, since the clear and increment methods of this controller do nothing.
        /// </summary>
        public int CounterForSpecialMemberTransmission
        {
            get
            {
                return 0;
            }
        }
        public void IncrementCounterForSpecialMemberTransmission()
        {
        }

        internal ReadController(ILoggingService loggingService, IMessageService messageService, ILanguageService languageService, ISettings settings, TaskType taskType, ReadControllerSystemCommandHandler systemCommandHandler, TaskControllerOptions options)
            : base(loggingService, messageService, languageService, settings, taskType)
        {
            // The base constructor checks the services; these two checks cover the arguments only
            // this class keeps.
            if(systemCommandHandler == null)
                throw new ArgumentNullException("systemCommandHandler");
            if(options == null)
                throw new ArgumentNullException("options");

            _systemCommandHandler = systemCommandHandler;
            _options = options;
        }
    }
}
