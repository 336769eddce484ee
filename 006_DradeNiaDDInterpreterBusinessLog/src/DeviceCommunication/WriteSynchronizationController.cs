/*
 * Polls a write apartment and writes only the members flagged NeedsDirectWrite, repeating every
 * 200 milliseconds until the task is canceled, the communication aborts, or the apartment is
 * empty. StartTaskRequest raises TaskStarted and loops over PerformTask. Each pass first counts
 * flagged members and returns early when there are none; otherwise it clears each flag, optionally
 * asks the user, writes, and shows any success note. Initialize subscribes to
 * TransmissionInProgressChanged on members that are transmitters, so the base can forward
 * TransmissionStarted and TransmissionEnded, and Terminate removes those handlers before the
 * members are destroyed.
 */
using System;
using System.Collections.Generic;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter;
using BasicComponents.BasicDeviceModel.Parameter;
using System.Threading;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Presentation;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Communication;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceCommunication
{
    /// <summary>
    /// The controller for synchronous write transmissions.
    /// </summary>
    internal sealed class WriteSynchronizationController : TaskControllerBase, IWriteTransmissionApartment
    {
        /// <summary>
        /// Set by Initialize; read by every pass and by Terminate.
        /// </summary>
        private IList<IWriteTransmissionApartmentMember> _writeTransmissionApartmentMembers;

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

            _writeTransmissionApartmentMembers = TransmissionApartmentSupporter.CreateWriteTransmissionApartment(primitiveParameterCollection, this);
            // Only members that also implement ITransmitter get the handler, which the base turns
            // into TransmissionStarted or TransmissionEnded events.
            foreach(var member in _writeTransmissionApartmentMembers)
            {
                var transmitter = member as BasicComponents.BasicDeviceModel.Communication.ITransmitter;
                if(transmitter != null)
                {
                    transmitter.TransmissionInProgressChanged += OnTransmissionInProgressChanged;
                }
            }

        }

        public override void StartTaskRequest()
        {
            RaiseTaskStartedEvent(new TaskStartedEventArgs(true));

            // Loops until PerformTask returns true, pausing 200 milliseconds between passes; a
            // pass with no flagged members returns false unless the apartment is empty or a cancel
            // is pending, so idle polling continues.
            bool success = false;
            while(!success)
            {
                success = PerformTask();

                if(!success)
                {
                    Thread.Sleep(200);
                }
            }

            // Reports Succeeded whether the loop ended by cancel, abort or an empty apartment.
            RaiseTaskFinishedEvent(new TaskFinishedEventArgs(CommunicationTaskResult.Succeeded));
        }

        public override void Terminate()
        {
            if(this.IsTaskRunning)
                throw new InvalidOperationException("Task is still running.");

            // Handlers are removed before the members are destroyed, and TransmissionEnded is
            // raised once per transmitter member.
            foreach(var member in _writeTransmissionApartmentMembers)
            {
                var transmitter = member as BasicComponents.BasicDeviceModel.Communication.ITransmitter;
                if(transmitter != null)
                {
                    transmitter.TransmissionInProgressChanged -= OnTransmissionInProgressChanged;
                    RaiseTransmissionEndedEvent();
                }
            }

            TransmissionApartmentSupporter.DestroyWriteTransmissionApartment(_writeTransmissionApartmentMembers);
        }

        public void ClearCounterForSpecialMemberTransmission()
        {
            CounterForSpecialMemberTransmission = 0;
        }

        public int CounterForSpecialMemberTransmission
        {
            get;
            private set;
        }

        public void IncrementCounterForSpecialMemberTransmission()
        {
            CounterForSpecialMemberTransmission++;
        }

        internal WriteSynchronizationController(ILoggingService loggingService, IMessageService messageService, ILanguageService languageService, ISettings settings, TaskType taskType)
            : base(loggingService, messageService, languageService, settings, taskType)
        {
        }

        private bool PerformTask()
        {
            bool success = false;
            var exceptions = new List<Exception>();
            int needsDirectWriteCount = 0;

            // An empty apartment or a pending cancel sets the result to true, which stops the
            // polling in StartTaskRequest.
            if(_writeTransmissionApartmentMembers.Count == 0)
            {
                success = true;
            }
            // The cancel check is done once per pass, before any write; if members are flagged,
            // the pass still writes them and then returns true.
            if(this.TaskCoordinator.IsTaskCanceling(this.TaskType))
            {
                success = true;
            }
            foreach(IWriteTransmissionApartmentMember member in _writeTransmissionApartmentMembers)
            {
                if(member.NeedsDirectWrite)
                {
                    needsDirectWriteCount++;
                }
            }
            // Nothing flagged: the pass ends here without clearing the counter or showing
            // messages.
            if(needsDirectWriteCount == 0)
            {
                return success;
            }

            try
            {
                // Reset per pass so the upload hint in the finally block reflects only this pass's
                // writes.
                ClearCounterForSpecialMemberTransmission();

                foreach(IWriteTransmissionApartmentMember member in _writeTransmissionApartmentMembers)
                {
                    try
                    {
                        if(member.NeedsDirectWrite)
                        {
                            // The flag is cleared before asking or writing, so a declined or
                            // failed write is not retried on the next pass unless the flag is set
                            // again.
                            member.NeedsDirectWrite = false;

                            var transmitter = member as BasicComponents.BasicDeviceModel.Communication.ITransmitter;
                            MessageBoxResult dialogResult = MessageBoxResult.Yes;
                            // When the transmitter carries a query text, the user chooses Yes or
                            // No with Yes as default, and the text is then cleared so it is asked
                            // once; without one the write goes ahead.
                            if(transmitter != null && transmitter.QueryTransmissionMessage != null)
                            {
                                dialogResult = MessageService.ShowMessageBoxEx(MessageBoxType.Question, this.LanguageService.GetText(this.TypeName + ".CommunicationInfo"), transmitter.QueryTransmissionMessage, MessageBoxButton.YesNo, MessageBoxDefaultResult.Yes);
                                transmitter.QueryTransmissionMessage = null;
                            }
                            if(dialogResult == MessageBoxResult.Yes)
                            {
                                member.WriteRequest();

                                // A success note is shown only after WriteRequest returns without
                                // throwing, and is then cleared.
                                if(transmitter != null && transmitter.SuccessfulTransmissionNotificationMessage != null)
                                {
                                    MessageService.ShowMessageBox(MessageBoxType.Information, this.LanguageService.GetText(this.TypeName + ".CommunicationInfo"), transmitter.SuccessfulTransmissionNotificationMessage);
                                    transmitter.SuccessfulTransmissionNotificationMessage = null;
                                }
                            }
                        }
                    }
                    catch(TransmitterException ex)
                    {
                        TaskUtilities.LogTransmitterException(this.LanguageService, this.LoggingService, ex);
                        exceptions.Add(ex);

                        // An abort ends the pass with true, which stops polling; other errors are
                        // kept and the remaining flagged members are still processed.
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
                // Errors are shown once per pass that had flagged members.
                TaskUtilities.ShowExceptions(this.LanguageService, MessageService, exceptions, this.LanguageService.GetText(this.TypeName + ".ControllerWriteError"));

                // The counter is above zero only if IncrementCounterForSpecialMemberTransmission
                // was called during this pass; then the text under the
                // UploadMayBeNecessaryAfterSingleWrite key is shown.
                if(CounterForSpecialMemberTransmission > 0)
                {
                    MessageService.ShowMessageBox(MessageBoxType.Information, this.LanguageService.GetText(this.TypeName + ".CommunicationInfo"), this.LanguageService.GetText(this.TypeName + ".UploadMayBeNecessaryAfterSingleWrite"));
                }
            }
        }
    }
}
