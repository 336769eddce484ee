/*
 * Reads all members of a read apartment over and over until the task is canceled, the
 * communication aborts, or there is nothing to read. StartTaskRequest raises TaskStarted, then
 * loops over PerformTask, sleeping Interval milliseconds after each pass that returns false. Each
 * pass opens a transmission, calls ReadRequest on every member in order and shows that pass's
 * errors. Initialize must run first to build the member list, and Terminate is refused until
 * TaskFinished has been raised.
 */
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Communication;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using BasicComponents.BasicDeviceModel.Communication;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter;
using BasicComponents.BasicDeviceModel.Parameter;
using System.Threading;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceCommunication
{
    /// <summary>
    /// The controller for synchronous parameter transmissions.
    /// </summary>
    internal sealed class ReadSynchronizationController : TaskControllerBase, IReadTransmissionApartment
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ReadSynchronizationController" /> class.
        /// </summary>
        internal ReadSynchronizationController(ushort interval, ILoggingService loggingService, IMessageService messageService, ILanguageService languageService, ISettings settings, TaskType taskType)
            : base(loggingService, messageService, languageService, settings, taskType)
        {
            Interval = interval;
        }


        /// <summary>
        /// Milliseconds to sleep between two read passes; as a ushort it lies between 0 and 65535.
        /// </summary>
        private ushort Interval
        {
            get;
            set;
        }

        /// <summary>
        /// Contains all transmission apartment members, that are taking part of the communication.
        /// </summary>
        private IList<IReadTransmissionApartmentMember> _readTransmissionApartmentMembers;


        /// <summary>
        /// Initializes the task controller.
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

            // Builds the member list from the parameters with this controller as their apartment;
            // StartTaskRequest and Terminate both depend on it.
            _readTransmissionApartmentMembers = TransmissionApartmentSupporter.CreateReadTransmissionApartment(primitiveParameterCollection, this);
        }

        /// <summary>
        /// Invokes a communication task.
        /// </summary>
        public override void StartTaskRequest()
        {
            RaiseTaskStartedEvent(new TaskStartedEventArgs(true));

            // The loop only runs when the device type is verified; if verification fails, success
            // starts as true, no pass is made and the task still finishes as Succeeded.
            bool success = !ConnectionController.VerifyDeviceType();
            while(!success)
            {
                // A false result means a full pass with no cancel or abort, so another pass
                // follows after the pause; with Interval 500 the members are read about every half
                // second plus the read time.
                success = PerformTask();

                if(!success)
                {
                    Thread.Sleep(Interval);
                }
            }

            // Reached only after a pass returns true, so the result is Succeeded even after a
            // cancel or an abort.
            RaiseTaskFinishedEvent(new TaskFinishedEventArgs(CommunicationTaskResult.Succeeded));
        }

        /// <summary>
        /// Cleans up the controller.
        /// </summary>
        public override void Terminate()
        {
            // Fails while the polling loop is active, between TaskStarted and TaskFinished.
            if(IsTaskRunning)
                throw new InvalidOperationException("Task is still running.");

            TransmissionApartmentSupporter.DestroyReadTransmissionApartment(_readTransmissionApartmentMembers);
        }

        private bool PerformTask()
        {
            bool success = false;
            var exceptions = new List<Exception>();

            try
            {
                RaiseTransmissionStartedEvent();

                // An empty apartment counts as done, ending the polling after one pass.
                if(_readTransmissionApartmentMembers.Count == 0)
                {
                    success = true;
                }

                foreach(var member in _readTransmissionApartmentMembers)
                {
                    // Cancellation is checked before each member and needs no option here; it ends
                    // the pass with true so StartTaskRequest stops looping.
                    if(this.TaskCoordinator.IsTaskCanceling(this.TaskType))
                    {
                        success = true;
                        break;
                    }
                    try
                    {
                        member.ReadRequest();
                    }
                    catch(TransmitterException ex)
                    {
                        TaskUtilities.LogTransmitterException(this.LanguageService, this.LoggingService, ex);
                        exceptions.Add(ex);
                        // An abort also returns true and ends the polling; other errors are kept
                        // and the remaining members are still read, leaving success false.
                        if(ex.HasCommunicationAbortExceptionAsInnerException(ex))
                        {
                            success = true;
                            break;
                        }
                    }
                }

                return success;
            }
            finally
            {
                // Each pass closes its own transmission and shows its own errors, so a member that
                // fails on every pass produces a message on each pass.
                RaiseTransmissionEndedEvent();
                TaskUtilities.ShowExceptions(this.LanguageService, MessageService, exceptions, this.LanguageService.GetText(TypeName + ".ControllerReadError"));
            }
        }
    }
}
