/*
 * Manages one device's connection, communication tasks and event monitoring, and reports their
 * status to the user interface by wiring four collaborators together. The constructor creates the
 * task manager and event monitor controller. Initialize validates the session, then builds the
 * task coordinator, an identity verifier and the connection controller, and gives the controller's
 * managed connection and the shared coordinator to the task manager and event monitor. Events from
 * these collaborators are either forwarded directly or re-raised. Most members dereference objects
 * that exist only between Initialize and Terminate.
 */
namespace DradeNia.DDInterpreter.BusinessLogic.DeviceCommunication
{
	using System;

	using BasicComponents.BasicDeviceModel.Communication;
	using DradeNia.DDInterpreter.BusinessLogic.DeviceCommunication.Transport;
	using DradeNia.DDInterpreter.BusinessLogic.UserInterfaceSupport;
	using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Presentation;
	using static DradeNia.DDInterpreter.Constants;

	/// <summary>
	/// Implementation of the communication manager for one device.
	/// </summary>
	/// <remarks>The communication manager handles the connection, the communication tasks and the event monitoring
	/// of one device and provides their status to the user interface.</remarks>
	internal class CommunicationManager : ICommunicationManager, IUserInterfaceCommunicationTaskStatusProvider
	{
		/// <summary>
		/// Created in Initialize. Its ManagedConnection is the single connection shared by the task
		/// manager and the event monitor.
		/// </summary>
		ConnectionController _connectionController;
		EventMonitorController _eventMonitorController;
		/// <summary>
		/// One-shot flag. The connection handler sets it when the state becomes Connected, and the
		/// first read of InitiateInitialOnlineTasksRequired clears it.
		/// </summary>
		bool _initiateInitialOnlineTasksRequired;
		/// <summary>
		/// Created in Initialize and shared by the connection controller, task manager and event
		/// monitor. Several events and status properties delegate to it, so they need Initialize to
		/// have run first.
		/// </summary>
		TaskCoordinator _taskCoordinator;
		TaskManager _taskManager;

		public event EventHandler CommunicationInProgressChanged
		{
			add
			{
				// Handlers are attached to the coordinator itself, so subscribing before
				// Initialize or after Terminate fails on the null field, and the sender is
				// whatever the coordinator passes.
				this._taskCoordinator.CommunicationInProgressChanged += value;
			}

			remove
			{
				this._taskCoordinator.CommunicationInProgressChanged -= value;
			}
		}

		/// <summary>
		/// Raised with this manager as sender, unlike the two state events below, which pass
		/// through the original sender and arguments.
		/// </summary>
		public event EventHandler ConnectionStateChanged;

		public event EventHandler CurrentEventsStateChanged;

		public event EventHandler CurrentProcessDataStateChanged;

		public event EventHandler DeviceReplicationValuesAvailableChanged
		{
			add
			{
				// Like CommunicationInProgressChanged, this subscribes straight to the coordinator
				// and has the same Initialize-to-Terminate window.
				this._taskCoordinator.DeviceReplicationValuesAvailableChanged += value;
			}

			remove
			{
				this._taskCoordinator.DeviceReplicationValuesAvailableChanged -= value;
			}
		}
		/// <summary>
		/// Initializes a new instance of the Communication class.
		/// </summary>
		internal CommunicationManager()
		{

			// Created here rather than in Initialize, so the service properties can hand them out
			// before Initialize; they only become usable once Initialize wires them up.
			this._taskManager = new TaskManager();
			this._eventMonitorController = new EventMonitorController();
		}

		#region ICommunicationManager Members

		ICommunicationTaskService ICommunicationManager.CommunicationTaskService
		{
			get
			{
				// The same task manager instance serves both the task service and the
				// user-interface task service.
				return this._taskManager;
			}
		}

		IEventMonitorService ICommunicationManager.EventMonitorService
		{
			get
			{
				return this._eventMonitorController;
			}
		}

		IUserInterfaceCommunicationTaskService ICommunicationManager.UserInterfaceCommunicationTaskService
		{
			get
			{
				return this._taskManager;
			}
		}

		IUserInterfaceCommunicationTaskStatusProvider ICommunicationManager.UserInterfaceCommunicationTaskStatusProvider
		{
			get
			{
				// The manager itself answers status queries by reading from the coordinator, the
				// connection and the event monitor.
				return this;
			}
		}

		/// <summary>
		/// Initializes the communication manager. Has to be called before using it.
		/// </summary>
		/// <param name="session">Current session.</param>
		/// <param name="communicationService">Adapted communication service provided by the environment.</param>
		public void Initialize(ISession session, ICommunicationService communicationService)
		{
			// Every argument and session part is checked before anything is created or assigned,
			// so a failed call leaves the manager as it was.
			if (session == null)
			{
				throw new ArgumentNullException("session");
			}

			ISessionInfrastructure sessionInfrastructure = session.SessionInfrastructure;
			if (sessionInfrastructure == null)
			{
				throw new ArgumentException(Resources.CommunicationManagerSessionUninitialized, "session");
			}

			if (sessionInfrastructure.InterpreterInfrastructure == null)
			{
				throw new ArgumentException(Resources.CommunicationManagerSessionInfrastructureUninitialized, "session");
			}

			ILanguageService languageService = sessionInfrastructure.LanguageService;
			if (languageService == null)
			{
				throw new ArgumentException(Resources.CommunicationManagerInterpreterInfrastructureUninitialized, "session");
			}

			if (communicationService == null)
			{
				throw new ArgumentNullException("communicationService");
			}

			// The parallel online tasks mode comes from the session's additional settings and
			// fixes how the new coordinator schedules tasks.
			uint parallelOnlineTasksMode = AdditionalSettings.TaskCoordinator.ReadParallelOnlineTasksMode(sessionInfrastructure.Settings.AdditionalSettings);
			this._taskCoordinator = new TaskCoordinator(languageService, parallelOnlineTasksMode);

			DeviceIdentityVerifier deviceIdentityVerifier = new DeviceIdentityVerifier();
			// The verifier receives the device identity and the error type infos of the combined
			// scope, and is then handed to the connection controller.
			deviceIdentityVerifier.Initialize(sessionInfrastructure, session.Device.DeviceIdentity, session.Device.DeviceFunction.CombinedScope.ErrorTypeInfos);

			this._connectionController = new ConnectionController();
			// The connection controller must be initialized before the task manager and event
			// monitor, because both take its ManagedConnection.
			this._connectionController.Initialize(sessionInfrastructure, this._taskCoordinator, communicationService, deviceIdentityVerifier);
			this._connectionController.ManagedConnection.ConnectionStateChanged += this.OnConnectionStateChangedManagedConnection;

			this._taskManager.Initialize(sessionInfrastructure, this._connectionController.ManagedConnection, this._taskCoordinator, session.Device, this._connectionController);
			this._taskManager.CurrentProcessDataStateChanged += this.OnCurrentProcessDataStateChangedTaskManager;

			// The manager passes itself as the status provider, so the monitor can query
			// connection and task state through it.
			this._eventMonitorController.Init(sessionInfrastructure, this._connectionController.ManagedConnection, this, session.Device.DeviceFunction.CombinedScope, this._taskCoordinator);
			this._eventMonitorController.EventsStateStateChanged += this.OnCurrentEventsStateChangedEventMonitorController;
		}

		/// <summary>
		/// Terminates the communication manager. Releases resources.
		/// </summary>
		public void Terminate()
		{
			// Requires a prior successful Initialize and may run only once. Each collaborator is
			// unsubscribed before it is terminated and then nulled, so later calls to most members
			// throw.
			this._taskManager.CurrentProcessDataStateChanged -= this.OnCurrentProcessDataStateChangedTaskManager;
			this._taskManager.Terminate();
			this._taskManager = null;

			this._taskCoordinator.Terminate();
			this._taskCoordinator = null;

			this._eventMonitorController.EventsStateStateChanged -= this.OnCurrentEventsStateChangedEventMonitorController;
			this._eventMonitorController.Terminate();
			this._eventMonitorController = null;

			this._connectionController.ManagedConnection.ConnectionStateChanged -= this.OnConnectionStateChangedManagedConnection;
			this._connectionController.Terminate();
			this._connectionController = null;
		}
		#endregion

		#region IUserInterfaceCommunicationTaskStatusProvider Members

		bool IUserInterfaceCommunicationTaskStatusProvider.CommunicationInProgress
		{
			get
			{
				return this._taskCoordinator.CommunicationInProgress;
			}
		}

		ConnectionState IUserInterfaceCommunicationTaskStatusProvider.CurrentConnectionState
		{
			get
			{
				return this._connectionController.ManagedConnection.ConnectionState;
			}
		}

		EventsState IUserInterfaceCommunicationTaskStatusProvider.CurrentEventsState
		{
			get
			{
				// This null check lets the events state be read after Terminate, returning
				// NoStateAvailable instead of throwing.
				if (this._eventMonitorController != null)
				{
					return ((IEventMonitorService)this._eventMonitorController).EventsState;
				}

				return EventsState.NoStateAvailable;
			}
		}

		ProcessDataState IUserInterfaceCommunicationTaskStatusProvider.CurrentProcessDataState
		{
			get
			{
				return this._taskCoordinator.CurrentProcessDataState;
			}
		}

		bool IUserInterfaceCommunicationTaskStatusProvider.IsSynchronizingTaskRunning(DataSynchronizationType dataSynchronizationType)
		{
			// Maps each synchronization kind to its coordinator task type; any other value is
			// rejected.
			switch (dataSynchronizationType)
			{
				case DataSynchronizationType.VariableRead:
					return this._taskCoordinator.IsTaskActive(TaskType.ReadSynchronizationForVariables);
				case DataSynchronizationType.Write:
					return this._taskCoordinator.IsTaskActive(TaskType.WriteSynchronization);
				case DataSynchronizationType.ProcessDataRead:
					return this._taskCoordinator.IsTaskActive(TaskType.ReadSynchronizationForProcessDataItems);
				default:
					throw new ArgumentOutOfRangeException("dataSynchronizationType");
			}
		}
		#endregion


		public bool DeviceReplicationValuesAvailable
		{
			get
			{
				return this._taskCoordinator.DeviceReplicationValuesAvailable;
			}
		}

		public bool InitiateInitialOnlineTasksRequired
		{
			get
			{
				// Reading is destructive: after a Connected notification, the first read returns
				// true and later reads return false until the next Connected notification.
				if (this._initiateInitialOnlineTasksRequired)
				{
					this._initiateInitialOnlineTasksRequired = false;
					return true;
				}

				return false;
			}
		}

		internal void InitializeCommunication()
		{
			// Pure pass-through to the connection controller; it, and the two calls below, need
			// Initialize first.
			this._connectionController.InitializeCommunication();
		}
		internal void PrepareToTerminateCommunicationRequest()
		{
			this._connectionController.PrepareToTerminateCommunicationRequest();
		}

		internal void TerminateCommunication()
		{
			this._connectionController.TerminateCommunication();
		}

		private void OnConnectionStateChangedManagedConnection(object sender, EventArgs e)
		{
			// The flag is set before ConnectionStateChanged is raised, so handlers reading
			// InitiateInitialOnlineTasksRequired already see true.
			if (this._connectionController.ManagedConnection.ConnectionState == ConnectionState.Connected)
			{
				this._initiateInitialOnlineTasksRequired = true;
			}

			// Copying the delegate to a local avoids a race in which the last handler unsubscribes
			// between the null check and the call.
			EventHandler temporaryConnectionStateChanged = this.ConnectionStateChanged;
			if (temporaryConnectionStateChanged != null)
			{
				temporaryConnectionStateChanged(this, EventArgs.Empty);
			}
		}

		private void OnCurrentEventsStateChangedEventMonitorController(object sender, EventArgs e)
		{
			// Forwards the event monitor's sender and arguments unchanged.
			EventHandler temporaryEventMonitorStateChanged = this.CurrentEventsStateChanged;
			if (temporaryEventMonitorStateChanged != null)
			{
				temporaryEventMonitorStateChanged(sender, e);
			}
		}

		private void OnCurrentProcessDataStateChangedTaskManager(object sender, EventArgs e)
		{
			// Forwards the task manager's sender and arguments unchanged.
			EventHandler temporaryCurrentProcessDataStateChanged = this.CurrentProcessDataStateChanged;
			if (temporaryCurrentProcessDataStateChanged != null)
			{
				temporaryCurrentProcessDataStateChanged(sender, e);
			}
		}
	}
}
