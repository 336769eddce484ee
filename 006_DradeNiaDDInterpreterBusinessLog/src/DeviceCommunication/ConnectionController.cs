/*
 * Runs the connect, reconnect and disconnect cycle for a single device connection. Initialize must
 * run first: it creates the shared ManagedConnection in Disconnected state and reads the reconnect
 * interval. InitializeCommunication then creates a synchronous communication provider and starts a
 * background worker thread. Each cycle, the worker asks the nested ReconnectScheduler whether a
 * connect attempt is due. It then connects, checks the response codes and verifies the device
 * identity, and starts a reconnect delay on failure. Termination happens in two phases:
 * PrepareToTerminateCommunicationRequest sets a state that the worker acts on by disconnecting and
 * notifying the communication service, and only after that does TerminateCommunication tear down
 * the provider. The controller state is shared between the caller's thread and the worker.
 */
using System;
using System.Threading;
using BasicComponents.BasicDeviceModel.Communication;
using DradeNia.DDInterpreter.BusinessLogic.DeviceCommunication.Transport;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceCommunication
{
    /// <summary>
    /// Holds the state machine and the reconnect worker. State-changing methods are expected in the
    /// order Initialize, InitializeCommunication, PrepareToTerminateCommunicationRequest,
    /// TerminateCommunication, Terminate.
    /// </summary>
    internal class ConnectionController : IConnectionController
    {
        /// <summary>
        /// The normal cycle is Terminated, Initialized, RequestAccepted, Prepared, then Terminated
        /// again; only the worker moves RequestAccepted to Prepared.
        /// </summary>
        private enum ControllerState
        {
            /// <summary>
            /// This is the first member and so the default value, which means a new controller
            /// starts in the terminated state.
            /// </summary>
            CommunicationTerminated,
            CommunicationInitialized,
            PrepareToTerminateCommunicationRequestAccepted,
            PreparedToTerminateCommunication,
        }

        /// <summary>
        /// Used as the prefix for language text ids and as the logging source name.
        /// </summary>
        private readonly string _typeName = typeof(ConnectionController).FullName;

        private ICommunicationService _communicationService;
        private ControllerState _currentControllerState;
        private IDeviceIdentityVerifier _deviceIdentityVerifier;
        private ILanguageService _languageService;
        private ILoggingService _loggingService;
        private ManagedConnection _managedConnection;
        private IMessageService _messageService;
        /// <summary>
        /// Holds the configured setting multiplied by 1000 in Initialize. ReconnectScheduler
        /// divides it by the 500 ms CycleTime, so it acts as milliseconds.
        /// </summary>
        private uint _reconnectInterval;
        /// <summary>
        /// A new instance is created on each InitializeCommunication and set to null on
        /// TerminateCommunication. Readers on other threads therefore copy it to a local variable
        /// first.
        /// </summary>
        private ReconnectScheduler _reconnectScheduler;
        private ISettings _settings;
        private ITaskCoordinator _taskCoordinator;

        /// <summary>
        /// Acts only from the terminated state; calls made while initialized or while termination
        /// is in progress are silently ignored.
        /// </summary>
        public void InitializeCommunication()
        {
            switch (_currentControllerState)
            {
                case ControllerState.CommunicationInitialized:
                    return;

                // A new initialization has to wait until TerminateCommunication has returned the
                // state to terminated.
                case ControllerState.PrepareToTerminateCommunicationRequestAccepted:
                case ControllerState.PreparedToTerminateCommunication:
                    return;

                case ControllerState.CommunicationTerminated:
                    // The state is set before the thread starts, so the worker's first check
                    // already sees CommunicationInitialized.
                    _currentControllerState = ControllerState.CommunicationInitialized;

                    // A fresh provider is created for each initialization, and the connection
                    // starts in Standby until the worker connects.
                    _managedConnection.SynchronousCommunicationProvider = new SynchronousCommunicationProvider(_communicationService, _loggingService,
                        _languageService, _settings);
                    _managedConnection.ConnectionState = ConnectionState.Standby;
                    // This subscription is removed in TerminateCommunication before the provider
                    // is terminated.
                    _managedConnection.SynchronousCommunicationProvider.Aborted += OnCommunicationProviderConnectionAborted;

                    // Create a reconnect scheduler instance
                    _reconnectScheduler = new ReconnectScheduler(_reconnectInterval, _loggingService);

                    // Operate connect task
                    _taskCoordinator.SetActiveTask(TaskType.Connect);

                    // Start controller task thread
                    StartControllerTaskThread(_reconnectScheduler);
                    break;

                default:
                    // Not reachable for any defined enum value.
                    throw new ArgumentOutOfRangeException();
            }
        }

        public IManagedConnection ManagedConnection
        {
            get { return _managedConnection; }
        }

        /// <summary>
        ///     Processes the request to terminate communication.
        /// </summary>
        public void PrepareToTerminateCommunicationRequest()
        {
            // When already terminated or prepared, the service is notified at once. A request that
            // is already accepted is ignored, because the worker will send the notification. From
            // the initialized state, the request is handed to the worker.
            switch (_currentControllerState)
            {
                case ControllerState.CommunicationTerminated:
                    // Notify to CommunicationService that we're ready to terminate communication
                    _communicationService.OnPreparedToTerminateCommunication();
                    break;

                case ControllerState.PrepareToTerminateCommunicationRequestAccepted:
                    return;

                case ControllerState.PreparedToTerminateCommunication:
                    // Notify to CommunicationService that we're ready to terminate communication
                    _communicationService.OnPreparedToTerminateCommunication();
                    break;

                case ControllerState.CommunicationInitialized:
                    // If setting the Disconnect task throws, the error is rethrown as a localized
                    // refusal and the state stays CommunicationInitialized, so the request can be
                    // repeated.
                    try
                    {
                        // Operate disconnect task
                        _taskCoordinator.SetActiveTask(TaskType.Disconnect);
                    }
                    catch (CommunicationManagerException ex)
                    {
                        var exceptionMessage = _languageService.GetText(GetType().FullName + ".TerminateCommunicationRefused");
                        throw new CommunicationManagerException(exceptionMessage, ex);
                    }

                    // The worker polls this state once per cycle; it disconnects, then advances to
                    // PreparedToTerminateCommunication and notifies the service.
                    _currentControllerState = ControllerState.PrepareToTerminateCommunicationRequestAccepted;
                    break;

                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Succeeds only after the worker has reached PreparedToTerminateCommunication. Calling it
        /// while initialized or while preparation is pending throws CommunicationManagerException.
        /// </summary>
        public void TerminateCommunication()
        {
            switch (_currentControllerState)
            {
                case ControllerState.CommunicationTerminated:
                    return;

                case ControllerState.CommunicationInitialized:
                case ControllerState.PrepareToTerminateCommunicationRequestAccepted:
                    var exceptionMessage = _languageService.GetText(GetType().FullName + ".TerminateCommunicationRefused");
                    throw new CommunicationManagerException(exceptionMessage);

                case ControllerState.PreparedToTerminateCommunication:
                    // The scheduler reference is cleared so that later abort callbacks or
                    // VerifyDeviceType calls find null and start no reconnect delay.
                    _currentControllerState = ControllerState.CommunicationTerminated;

                    _reconnectScheduler = null;

                    // The handler is unsubscribed before Terminate, so an Aborted event raised by
                    // the provider during termination no longer reaches Abort.
                    _managedConnection.SynchronousCommunicationProvider.Aborted -= OnCommunicationProviderConnectionAborted;
                    // Terminate is called only on providers that implement ITerminatable; others
                    // are simply dropped.
                    var terminatableCommunicationProvider = _managedConnection.SynchronousCommunicationProvider as ITerminatable;
                    if (terminatableCommunicationProvider != null)
                    {
                        terminatableCommunicationProvider.Terminate();
                    }

                    _managedConnection.ConnectionState = ConnectionState.Disconnected;
                    _managedConnection.SynchronousCommunicationProvider = null;
                    break;

                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        ///     Verifies the device type of the connected device and checks, if it matches to the
        ///     opened DDI file.
        ///     If the type of the connected device doesn't match, the connection will be aborted
        ///     and a new connect process will be started.
        /// </summary>
        public bool VerifyDeviceType()
        {
            // On a mismatch, the current session is disconnected and a reconnect delay is started.
            // Once the delay elapses, the worker makes a fresh connect attempt.
            var result = _deviceIdentityVerifier.VerifyDeviceIdentity(ManagedConnection);
            if (result == false)
            {
                // Disconnect if the device is connected
                if (_managedConnection.CommunicationReference != Guid.Empty)
                {
                    // A non-empty reference means Connect obtained a session that has not been
                    // disconnected or aborted yet.
                    Disconnect();
                }


                // Start the reconnect scheduler
                var reconnectScheduler = _reconnectScheduler;
                if (reconnectScheduler != null)
                {
                    reconnectScheduler.StartReconnectDelay();
                }
            }

            return result;
        }

        #region Internal methods

        /// <summary>
        /// Must run before InitializeCommunication, which dereferences _managedConnection and uses
        /// _reconnectInterval. Every argument is null-checked before any field is assigned.
        /// </summary>
        internal void Initialize(ISessionInfrastructure sessionInfrastructure, ITaskCoordinator taskCoordinator,
            ICommunicationService communicationService, IDeviceIdentityVerifier deviceIdentityVerifier)
        {
            if (sessionInfrastructure == null)
            {
                throw new ArgumentNullException("sessionInfrastructure");
            }

            if (taskCoordinator == null)
            {
                throw new ArgumentNullException("taskCoordinator");
            }

            if (communicationService == null)
            {
                throw new ArgumentNullException("communicationService");
            }

            if (deviceIdentityVerifier == null)
            {
                throw new ArgumentNullException("deviceIdentityVerifier");
            }

            _loggingService = sessionInfrastructure.InterpreterInfrastructure.LoggingService;
            _messageService = sessionInfrastructure.InterpreterInfrastructure.MessageService;
            _languageService = sessionInfrastructure.LanguageService;
            _settings = sessionInfrastructure.Settings;
            _taskCoordinator = taskCoordinator;
            _communicationService = communicationService;
            _deviceIdentityVerifier = deviceIdentityVerifier;

            var reconnectInterval = Constants.AdditionalSettings.ConnectionController.ReadReconnectInterval(sessionInfrastructure.Settings.
                AdditionalSettings);
            // For example, a setting of 3 becomes 3000, which the scheduler counts as 3000 / 500 =
            // 6 worker cycles.
            _reconnectInterval = reconnectInterval * 1000;

            _managedConnection = new ManagedConnection(_loggingService, _languageService);
            // Initialize sets the state directly, so no ConnectionStateChanged event is raised for
            // this starting value.
            _managedConnection.Initialize(ConnectionState.Disconnected);
        }

        /// <summary>
        /// Afterwards _managedConnection and _taskCoordinator are null, so the controller cannot be
        /// used again until Initialize runs.
        /// </summary>
        internal void Terminate()
        {
            _managedConnection.ConnectionState = ConnectionState.Disconnected;
            _managedConnection.SynchronousCommunicationProvider = null;
            _managedConnection.Terminate();
            _managedConnection = null;
            _taskCoordinator = null;
        }

        #endregion


        #region Private methods

        /// <summary>
        /// The finally block always marks the connection Disconnecting and clears the reference,
        /// even when the reason is unknown and ArgumentOutOfRangeException is thrown. Clearing the
        /// reference makes every ManagedConnection operation throw CommunicationAbortException.
        /// </summary>
        private void Abort(AbortReason abortReason)
        {
            try
            {
                switch (abortReason)
                {
                    // The provider already aborted this session itself, so no abort request is
                    // sent.
                    case AbortReason.AbortResponseFromCommunicationProvider:
                        break;

                    case AbortReason.ExceptionInTransactionResponse:
                        try
                        {
                            if (_managedConnection.CommunicationReference != Guid.Empty)
                            {
                                // The request carries only the current reference; index, subindex
                                // and data are zero or null. A CommunicationException from the
                                // send is swallowed because the session is being dropped anyway.
                                var request = new RequestItem(_managedConnection.CommunicationReference, 0x0000, 0x00, false, null);
                                _managedConnection.SynchronousCommunicationProvider.Abort(request);
                            }
                        }
                        catch (CommunicationException)
                        {
                        }
                        break;

                    default:
                        throw new ArgumentOutOfRangeException("abortReason");
                }
            }
            finally
            {
                _managedConnection.ConnectionState = ConnectionState.Disconnecting;
                _managedConnection.CommunicationReference = Guid.Empty;
            }
        }

        /// <summary>
        /// Returns true when either the error code or the additional code is nonzero. For example,
        /// error 0 with additional code 5 counts as a failure. In that case the localized text,
        /// with the two codes filled into {0} and {1}, is logged and shown in a stop message box.
        /// </summary>
        private bool CheckDradeNiaSpecificCommunicationError(IResponseItem responseItem, string errorTextId)
        {
            var error = responseItem.ErrorCode;
            var additionalCode = responseItem.AdditionalCode;

            if (error != 0 || additionalCode != 0)
            {
                var exceptionMessage = string.Format(_languageService.GetText(_typeName + errorTextId), error, additionalCode);
                var formTitle = _languageService.GetText(_typeName + ".CommunicationError");

                _loggingService.LogMessage(LoggingLevel.Error, string.Empty, _typeName, exceptionMessage, string.Empty);
                _messageService.ShowMessageBox(MessageBoxType.Stop, formTitle, exceptionMessage);

                return true;
            }

            return false;
        }

        /// <summary>
        /// On success this stores the new reference and leaves the state Connecting, which
        /// PerformConnect relies on. A thrown CommunicationException sets Disconnecting, and a
        /// coded error leads to Disconnect, which sets Standby.
        /// </summary>
        private void Connect()
        {
            try
            {
                IResponseItem response;
                try
                {
                    response = _managedConnection.SynchronousCommunicationProvider.Connect();
                }
                catch (CommunicationException)
                {
                    _managedConnection.ConnectionState = ConnectionState.Disconnecting;
                    _managedConnection.CommunicationReference = Guid.Empty;
                    return;
                }

                if (CheckDradeNiaSpecificCommunicationError(response, ".CommunicationErrorDradeNiaConnect"))
                {
                    Disconnect();
                    return;
                }

                var communicationReference = response.CommunicationReference;
                _managedConnection.CommunicationReference = communicationReference;
            }
            finally
            {
                // The in-progress flag is reset on every path, including the early returns.
                _taskCoordinator.ResetCommunicationInProgress();
            }
        }

        /// <summary>
        /// Loops once per CycleTime until the termination branch clears endFlag; that branch is the
        /// only normal exit. Any exception other than CommunicationManagerException leaves the loop
        /// and is logged by the thread delegate, which ends the worker.
        /// </summary>
        private void ControllerTaskThreadWorker(ReconnectScheduler reconnectScheduler)
        {
            if (_loggingService.IsLoggerEnabled(LoggingLevel.Trace, _typeName))
            {
                var messageTmpl = string.Format("Worker is started.");
                _loggingService.LogMessage(LoggingLevel.Trace, _loggingService.GetMetaInfo("S"), _typeName, messageTmpl, string.Empty);
            }

            var endFlag = true;
            while (endFlag)
            {
                // Because of the && short-circuit, TryToConnect, which consumes the scheduler's
                // grant, is read only when an attempt is actually possible. After a successful
                // connect the scheduler stays Inactive, so no further attempt happens until an
                // abort or a failed verification starts a delay.
                if (_currentControllerState == ControllerState.CommunicationInitialized &&
                    ManagedConnection.ConnectionState != ConnectionState.Connected &&
                    reconnectScheduler.TryToConnect)
                {
                    if (_loggingService.IsLoggerEnabled(LoggingLevel.Trace, _typeName))
                    {
                        var messageTmpl = string.Format("Worker tries to connect.");
                        _loggingService.LogMessage(LoggingLevel.Trace, _loggingService.GetMetaInfo("S"), _typeName, messageTmpl, string.Empty);
                    }

                    try
                    {
                        // On the first attempt the Connect task is already active from
                        // InitializeCommunication, so it is set only for later reconnects.
                        if (!_taskCoordinator.IsTaskActive(TaskType.Connect))
                        {
                            _taskCoordinator.SetActiveTask(TaskType.Connect);
                        }

                        PerformConnect();

                        // A failed attempt leaves the state Disconnecting or Standby, so the next
                        // try waits for the reconnect interval.
                        if (ManagedConnection.ConnectionState != ConnectionState.Connected)
                        {
                            reconnectScheduler.StartReconnectDelay();
                        }
                    }
                    catch (CommunicationManagerException)
                    {
                        // CommunicationManagerException from setting the task or from connecting
                        // also leads to a delayed retry instead of ending the worker.
                        reconnectScheduler.StartReconnectDelay();
                    }
                    finally
                    {
                        // The Connect task is released whatever the outcome, so it doesn't stay
                        // active while the worker waits.
                        if (_taskCoordinator.IsTaskActive(TaskType.Connect))
                        {
                            _taskCoordinator.ResetActiveTask(TaskType.Connect);
                        }
                    }
                }

                if (_currentControllerState == ControllerState.PrepareToTerminateCommunicationRequestAccepted)
                {
                    try
                    {
                        if (_loggingService.IsLoggerEnabled(LoggingLevel.Trace, _typeName))
                        {
                            var messageTmpl = string.Format("Worker handles prepare to terminate communication request.");
                            _loggingService.LogMessage(LoggingLevel.Trace, _loggingService.GetMetaInfo("S"), _typeName, messageTmpl, string.Empty);
                        }

                        // Disconnect is sent only for an established connection; a half-open or
                        // idle connection just proceeds to termination.
                        if (ManagedConnection.ConnectionState == ConnectionState.Connected)
                        {
                            PerformDisconnect();
                        }

                        // Disabled is never left, so abort callbacks arriving later cannot
                        // schedule another attempt.
                        reconnectScheduler.DisableReconnect();
                    }
                    finally
                    {
                        // This runs even if PerformDisconnect throws: the state still advances and
                        // the service is still notified before the exception ends the worker.
                        _taskCoordinator.ResetActiveTask(TaskType.Disconnect);

                        if (_loggingService.IsLoggerEnabled(LoggingLevel.Trace, _typeName))
                        {
                            var messageTmpl = string.Format("Worker indicates that communication is prepared to terminate.");
                            _loggingService.LogMessage(LoggingLevel.Trace, _loggingService.GetMetaInfo("S"), _typeName, messageTmpl, string.Empty);
                        }

                        // The state is set before notifying, so TerminateCommunication, which
                        // requires this state, is accepted as soon as the service is told.
                        _currentControllerState = ControllerState.PreparedToTerminateCommunication;

                        endFlag = false;

                        // Notify to CommunicationService that we're ready to terminate communication
                        _communicationService.OnPreparedToTerminateCommunication();
                    }
                }

                if (endFlag)
                {
                    // Each pulse advances the reconnect delay by one cycle; it is skipped on the
                    // final pass.
                    reconnectScheduler.HeartbeatPulse();

                    // Sleep for a while
                    Thread.Sleep(ReconnectScheduler.CycleTime);
                }
            }

            if (_loggingService.IsLoggerEnabled(LoggingLevel.Trace, _typeName))
            {
                var messageTmpl = string.Format("Worker is finished.");
                _loggingService.LogMessage(LoggingLevel.Trace, _loggingService.GetMetaInfo("S"), _typeName, messageTmpl, string.Empty);
            }
        }

        /// <summary>
        /// Sends disconnect with the current reference. If the send throws, the connection is
        /// marked Disconnecting and the failure is logged, not thrown. Otherwise the connection
        /// ends in Standby with the reference cleared, even when the response carries error codes.
        /// </summary>
        private void Disconnect()
        {
            try
            {
                IResponseItem response;
                try
                {
                    var request = new RequestItem(_managedConnection.CommunicationReference, 0x0000, 0x00, false, null);
                    response = _managedConnection.SynchronousCommunicationProvider.Disconnect(request);
                }
                catch (CommunicationException)
                {
                    _managedConnection.ConnectionState = ConnectionState.Disconnecting;
                    _managedConnection.CommunicationReference = Guid.Empty;

                    var exceptionMessage = _languageService.GetText(_typeName + ".CommunicationManagerCommunicationTerminationFailure");

                    _loggingService.LogMessage(LoggingLevel.Error, _loggingService.GetMetaInfo("S"), _typeName, exceptionMessage, string.Empty);
                    return;
                }

                // The return value is ignored: an error is reported to the user, but the
                // disconnect is still treated as done.
                CheckDradeNiaSpecificCommunicationError(response, ".CommunicationErrorDradeNiaDisconnect");

                _managedConnection.ConnectionState = ConnectionState.Standby;
                _managedConnection.CommunicationReference = Guid.Empty;
            }
            finally
            {
                _taskCoordinator.ResetCommunicationInProgress();
            }
        }

        /// <summary>
        /// Runs on whatever thread the provider raises Aborted from, so it can overlap the worker.
        /// </summary>
        private void OnCommunicationProviderConnectionAborted(object sender, AbortEventArgs args)
        {
            Abort(args.AbortReason);

            var reconnectScheduler = _reconnectScheduler;
            if (reconnectScheduler != null)
            {
                reconnectScheduler.StartReconnectDelay();
            }
        }

        /// <summary>
        /// Connect leaves the state Connecting only when it obtained a reference. The identity
        /// check then decides between Connected and a Disconnect back to Standby.
        /// </summary>
        private void PerformConnect()
        {
            _managedConnection.ConnectionState = ConnectionState.Connecting;
            Connect();

            if (_managedConnection.ConnectionState == ConnectionState.Connecting)
            {
                if (_deviceIdentityVerifier.VerifyDeviceIdentity(ManagedConnection))
                {
                    _managedConnection.ConnectionState = ConnectionState.Connected;
                }
                else
                {
                    Disconnect();
                }
            }
        }

        /// <summary>
        /// After sending disconnect, waits up to 10 × 500 ms = 5 seconds for write synchronization,
        /// upload and download tasks to clear. A timeout is only logged, not thrown.
        /// </summary>
        private void PerformDisconnect()
        {
            _managedConnection.ConnectionState = ConnectionState.Disconnecting;
            Disconnect();

            var timeoutExpired = true;
            for (var idx = 0; idx < 10; idx++)
            {
                // Wait for the tasks to be finished
                if (!(_taskCoordinator.IsTaskActive(TaskType.WriteSynchronization) ||
                    _taskCoordinator.IsTaskActive(TaskType.UpLoad) ||
                    _taskCoordinator.IsTaskActive(TaskType.DownLoad)))
                {
                    timeoutExpired = false;
                    break;
                }
                else
                {
                    if (_loggingService.IsLoggerEnabled(LoggingLevel.Trace, _typeName))
                    {
                        var messageTmpl = string.Format("Waiting for WriteSynchronization or canceled UpLoad/Download task to finish.");
                        _loggingService.LogMessage(LoggingLevel.Trace, _loggingService.GetMetaInfo("S"), _typeName, messageTmpl, string.Empty);
                    }

                    // Sleep a little bit
                    Thread.Sleep(500);
                }
            }

            if (timeoutExpired)
            {
                var exceptionMessage = string.Format("The WriteSynchronization or canceled UpLoad/Download task didn't finished as expected!");
                _loggingService.LogMessage(LoggingLevel.Error, string.Empty, _typeName, exceptionMessage, string.Empty);
            }
        }

        private void StartControllerTaskThread(ReconnectScheduler reconnectScheduler)
        {
            // Exceptions escaping the worker are logged here and end the thread instead of
            // reaching the runtime's unhandled-exception handling.
            var controllerTaskThread = new Thread(new ParameterizedThreadStart(delegate(object obj)
            {
                try
                {
                    var args = (ReconnectScheduler)obj;
                    ControllerTaskThreadWorker(args);
                }
                catch (Exception ex)
                {
                    _loggingService.LogException(ex, _typeName);
                }
            }))
            {
                // A background thread doesn't keep the process alive. The GUID in the name tells
                // apart the threads of successive initializations.
                IsBackground = true,
                Name = string.Format("{0}: Connection controller task thread (ID={1})", GetType().Namespace, Guid.NewGuid()),
            };

            controllerTaskThread.Start(reconnectScheduler);
        }

        #endregion


        #region ReconnectScheduler type

        /// <summary>
        ///     Realizes the reconnect control.
        /// </summary>
        private class ReconnectScheduler
        {
            /// <summary>
            /// TryToConnect means an attempt is granted, Inactive means it was taken,
            /// ReconnectWaitActive means cycles are being counted, and Disabled is final.
            /// </summary>
            private enum SchedulerState
            {
                TryToConnect,
                Inactive,
                ReconnectWaitActive,
                Disabled,
            }

            /// <summary>
            /// Counts pulses to emit a trace heartbeat roughly every 5 seconds.
            /// </summary>
            private int _heartbeatCounter;
            private readonly ILoggingService _loggingService;
            private int _reconnectDelayCounter;
            private readonly uint _reconnectInterval;
            private SchedulerState _schedulerState;
            /// <summary>
            /// Guards all state because the worker, the abort handler and VerifyDeviceType call in
            /// from different threads.
            /// </summary>
            private readonly object _syncObject;
            private readonly string _typeName = typeof(ReconnectScheduler).FullName;

            internal ReconnectScheduler(uint reconnectInterval, ILoggingService loggingService)
            {
                if (loggingService == null)
                {
                    throw new ArgumentNullException("loggingService");
                }

                _loggingService = loggingService;
                _syncObject = new object();
                // Starts with a pending grant, so the worker tries to connect on its first cycle.
                _schedulerState = SchedulerState.TryToConnect;
                _reconnectInterval = reconnectInterval;
                _reconnectDelayCounter = 0;
                _heartbeatCounter = 0;
            }

            /// <summary>
            /// 500 ms, used both as the worker's sleep time and as the divisor for every delay
            /// computed here.
            /// </summary>
            internal static ushort CycleTime
            {
                get { return 500; }
            }

            /// <summary>
            /// Reading this has a side effect: it returns true once and switches to Inactive, so a
            /// second read without a new delay returns false.
            /// </summary>
            internal bool TryToConnect
            {
                get
                {
                    lock (_syncObject)
                    {
                        switch (_schedulerState)
                        {
                            case SchedulerState.Disabled:
                                return false;

                            case SchedulerState.TryToConnect:
                                _schedulerState = SchedulerState.Inactive;
                                return true;

                            default:
                                return false;
                        }
                    }
                }
            }

            internal void DisableReconnect()
            {
                lock (_syncObject)
                {
                    _schedulerState = SchedulerState.Disabled;
                    _reconnectDelayCounter = 0;
                }
            }

            /// <summary>
            /// With CycleTime 500, (1000 * 5) / 500 = 10 pulses, or about 5 seconds, between
            /// heartbeat traces.
            /// </summary>
            internal void HeartbeatPulse()
            {
                lock (_syncObject)
                {
                    _heartbeatCounter++;
                    if (_heartbeatCounter >= (1000 * 5) / CycleTime)
                    {
                        _heartbeatCounter = 0;
                        if (_loggingService.IsLoggerEnabled(LoggingLevel.Trace, _typeName))
                        {
                            var messageTmpl = string.Format("Heartbeat...");
                            _loggingService.LogMessage(LoggingLevel.Trace, _loggingService.GetMetaInfo("S"), _typeName, messageTmpl, string.Empty);
                        }
                    }

                    switch (_schedulerState)
                    {
                        case SchedulerState.Disabled:
                            break;

                        case SchedulerState.ReconnectWaitActive:
                            _reconnectDelayCounter++;
                            // For example, an interval of 10000 gives 10000 / 500 = 20 pulses, so
                            // the next attempt is granted after about 10 seconds.
                            if (_reconnectDelayCounter >= (_reconnectInterval / CycleTime))
                            {
                                _schedulerState = SchedulerState.TryToConnect;
                            }
                            break;
                    }
                }
            }

            /// <summary>
            /// Has no effect once Disabled. A zero interval disables reconnecting for good.
            /// Otherwise the count restarts from zero, so a second call during a wait lengthens it.
            /// </summary>
            internal void StartReconnectDelay()
            {
                lock (_syncObject)
                {
                    switch (_schedulerState)
                    {
                        case SchedulerState.Disabled:
                            break;

                        default:
                            if (_reconnectInterval == 0)
                            {
                                _schedulerState = SchedulerState.Disabled;
                                _reconnectDelayCounter = 0;
                            }
                            else
                            {
                                _schedulerState = SchedulerState.ReconnectWaitActive;
                                _reconnectDelayCounter = 0;
                            }
                            break;
                    }
                }
            }
        }

        #endregion
    }
}
