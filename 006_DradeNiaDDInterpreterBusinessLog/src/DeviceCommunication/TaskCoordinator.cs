/*
 * Tracks which communication task types are running and decides, from a fixed table, whether a new
 * type may start beside them. It also stores cancel requests per task type and counts ongoing
 * communications. A task is expected to call SetActiveTask before it runs and ResetActiveTask when
 * it ends. ResetActiveTask also clears any cancel request for that type. The counter is changed
 * through AddNewCommunicationInProgress and RemoveOneCommunicationInProgress.
 * CommunicationInProgressChanged fires only when the count moves between zero and non-zero. Most
 * methods lock Synchronizer around the shared lists.
 */
using System;
using System.Collections.Generic;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Presentation;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceCommunication
{
	internal class TaskCoordinator : ITaskCoordinator
	{
		#region fields

		/// <summary>
		/// Holds only types that were running when CancelTask was called; ResetActiveTask removes
		/// the entry again.
		/// </summary>
		private readonly List<TaskType> _cancelList;
		/// <summary>
		/// Written only through the CommunicationInProgressCounter property, which clamps the value
		/// at zero and raises the change event.
		/// </summary>
		private int _communicationInProgressCounter;
		/// <summary>
		/// A type is never added twice, because no type's allow list in IsTaskAllowed contains that
		/// type itself. Terminate sets this list to null.
		/// </summary>
		private List<TaskType> _currentlyPerformingTasks;
		private bool _deviceReplicationValuesAvailable;
		private readonly ILanguageService _languageService;
		/// <summary>
		/// The value 1 widens the allow lists for UpLoad, DownLoad, DownLoadDifferences,
		/// DeviceReplicationRead and DeviceReplicationWrite so they also accept both read
		/// synchronization types. Any other value uses the narrower lists.
		/// </summary>
		private readonly uint _parallelOnlineTasksMode;

		/// <summary>
		/// The lock is re-entrant, so SetActiveTask can call IsTaskAllowed while already holding
		/// it.
		/// </summary>
		protected readonly object Synchronizer;

		#endregion

		#region properties

		public bool CommunicationInProgress
		{
			get
			{
				return _communicationInProgressCounter > 0;
			} // get 
		} // CommunicationInProgress

		public ProcessDataState CurrentProcessDataState
		{
			get;
			set;
		} // CurrentProcessDataState

		public bool CommunicationTaskActive
		{
			get
			{
				return CommunicationInProgress || _currentlyPerformingTasks.Count > 0;
			} // get  
		} // CommunicationTaskActive

		public bool DeviceReplicationValuesAvailable
		{
			get
			{
				return _deviceReplicationValuesAvailable;
			} // get
			set
			{
				// The event is raised synchronously, and only when the value actually changes.
				if (_deviceReplicationValuesAvailable != value)
				{
					_deviceReplicationValuesAvailable = value;
					EventHandler handler = DeviceReplicationValuesAvailableChanged;
					if (handler != null)
					{
						handler(this, EventArgs.Empty);
					} // if
				} // if
			} // set
		} // DeviceReplicationValuesAvailable

		#endregion properties

		#region constructor

		public TaskCoordinator (ILanguageService languageService, uint parallelOnlineTasksMode)
		{
			_languageService = languageService;
			_parallelOnlineTasksMode = parallelOnlineTasksMode;

			Synchronizer = new object();
			_currentlyPerformingTasks = new List<TaskType>();
			_cancelList = new List<TaskType>();

			CurrentProcessDataState = ProcessDataState.Invalid;
		} // TaskCoordinator
		#endregion

		#region implementation of ITaskCoordinator

		public void Terminate()
		{
			_currentlyPerformingTasks.Clear();
			_currentlyPerformingTasks = null;
		} // Terminate

		public void AddNewCommunicationInProgress()
		{
			lock (Synchronizer)
			{
				// Goes through the property, so a change from 0 to 1 raises
				// CommunicationInProgressChanged while the lock is held.
				CommunicationInProgressCounter++;
			} // lock
		} // AddNewCommunicationInProgress

		/// <summary>
		/// Cancels currently running comunication tasks of the specified task type.
		/// </summary>
		/// <param name="taskType">The task type which is to cancel.</param>
		public void CancelTask(params TaskType[] taskType)
		{
			lock (Synchronizer)
			{
				// Types that are not running, or are already flagged, are skipped. For example,
				// CancelTask(UpLoad) while only Connect runs changes nothing.
				foreach (TaskType tt in taskType)
				{
					if (!_cancelList.Contains(tt) && _currentlyPerformingTasks.Contains(tt))
					{
						_cancelList.Add(tt);
					} // if
				} // foreach
			} // lock
		} // CancelTask

		public event EventHandler CommunicationInProgressChanged;

		public event EventHandler DeviceReplicationValuesAvailableChanged;

		public bool IsTaskActive(TaskType taskType)
		{
			lock (Synchronizer)
			{
				return _currentlyPerformingTasks.Contains(taskType);
			} // lock
		} // IsTaskActive

		public bool IsTaskAllowed(TaskType taskType)
		{
			lock (Synchronizer)
			{
				// A type is allowed when every running task appears in its list, so it is always
				// allowed when nothing runs. For example, with mode 0, UpLoad is refused while
				// ReadSynchronizationForVariables runs; with mode 1, it is allowed.
				switch (taskType)
				{
					case TaskType.Connect:
						return ContainsOnly(_currentlyPerformingTasks, TaskType.UpLoad, TaskType.DownLoad, TaskType.DeviceReplicationRead, TaskType.DeviceReplicationWrite);
					case TaskType.UpLoad:
					case TaskType.DownLoad:
						switch (_parallelOnlineTasksMode)
						{
							case 1:
								return ContainsOnly(_currentlyPerformingTasks, TaskType.WriteSynchronization, TaskType.EventMonitor, TaskType.Connect, TaskType.ReadSynchronizationForVariables, TaskType.ReadSynchronizationForProcessDataItems);
							default:
								return ContainsOnly(_currentlyPerformingTasks, TaskType.WriteSynchronization, TaskType.EventMonitor, TaskType.Connect);
						} // switch
					case TaskType.DownLoadDifferences:
						switch (_parallelOnlineTasksMode)
						{
							case 1:
								return ContainsOnly(_currentlyPerformingTasks, TaskType.WriteSynchronization, TaskType.EventMonitor, TaskType.ReadSynchronizationForVariables, TaskType.ReadSynchronizationForProcessDataItems);
							default:
								return ContainsOnly(_currentlyPerformingTasks, TaskType.WriteSynchronization, TaskType.EventMonitor);
						} // switch
					case TaskType.DeviceReplicationRead:
						switch (_parallelOnlineTasksMode)
						{
							case 1:
								return ContainsOnly(_currentlyPerformingTasks, TaskType.WriteSynchronization, TaskType.EventMonitor, TaskType.Connect, TaskType.ReadSynchronizationForVariables, TaskType.ReadSynchronizationForProcessDataItems);
							default:
								return ContainsOnly(_currentlyPerformingTasks, TaskType.WriteSynchronization, TaskType.EventMonitor, TaskType.Connect);
						} // switch                        
					case TaskType.ReadSynchronizationForVariables:
						return ContainsOnly(_currentlyPerformingTasks, TaskType.WriteSynchronization, TaskType.ReadSynchronizationForProcessDataItems, TaskType.EventMonitor);
					case TaskType.ReadSynchronizationForProcessDataItems:
						return ContainsOnly(_currentlyPerformingTasks, TaskType.WriteSynchronization, TaskType.ReadSynchronizationForVariables, TaskType.EventMonitor);
					case TaskType.DeviceReplicationWrite:
						switch (_parallelOnlineTasksMode)
						{
							case 1:
								return ContainsOnly(_currentlyPerformingTasks, TaskType.EventMonitor, TaskType.Connect, TaskType.ReadSynchronizationForVariables, TaskType.ReadSynchronizationForProcessDataItems);
							default:
								return ContainsOnly(_currentlyPerformingTasks, TaskType.EventMonitor, TaskType.Connect);
						} // switch
					case TaskType.WriteSynchronization:
						return ContainsOnly(_currentlyPerformingTasks, TaskType.Connect, TaskType.UpLoad, TaskType.DownLoad, TaskType.DownLoadDifferences, TaskType.DeviceReplicationRead, TaskType.ReadSynchronizationForProcessDataItems, TaskType.ReadSynchronizationForVariables, TaskType.EventMonitor);
					case TaskType.EventMonitor:
						return ContainsOnly(_currentlyPerformingTasks, TaskType.UpLoad, TaskType.DownLoad, TaskType.DownLoadDifferences, TaskType.DeviceReplicationRead, TaskType.DeviceReplicationWrite, TaskType.ReadSynchronizationForProcessDataItems, TaskType.ReadSynchronizationForVariables, TaskType.WriteSynchronization);
					case TaskType.Disconnect:
						// Example: with Connect and UpLoad running, Disconnect passes this check.
						// It is then refused unless UpLoad has a pending cancel request.
						bool disconnectAllowed = ContainsOnly(_currentlyPerformingTasks, TaskType.WriteSynchronization, TaskType.Connect, TaskType.UpLoad, TaskType.DownLoad);
						if (disconnectAllowed)
						{
							// wenn upload oder download aktuell laufen, darf nur disconnected werden falls der task canceled wird
							if (_currentlyPerformingTasks.Contains(TaskType.UpLoad) && !IsTaskCanceling(TaskType.UpLoad))
							{
								disconnectAllowed = false;
							} // if

							if (_currentlyPerformingTasks.Contains(TaskType.DownLoad) && !IsTaskCanceling(TaskType.DownLoad))
							{
								disconnectAllowed = false;
							}
						} // if

						return disconnectAllowed;
					default:
						throw new ArgumentOutOfRangeException("taskType");
				} // switch
			} // lock 
		} // IsTaskAllowed

		/// <summary>
		/// Checks if a specific communication task is canceling.
		/// </summary>
		/// <param name="taskType">The task type which is to check.</param>
		/// <returns>True if the specified task is canceling, otherwise false.</returns>
		public bool IsTaskCanceling(TaskType taskType)
		{
			lock (Synchronizer)
			{
				// Only the eight cancelable types give an answer. Connect, Disconnect and
				// EventMonitor throw NotSupportedException, and any other value throws
				// ArgumentOutOfRangeException.
				switch (taskType)
				{
					case TaskType.UpLoad:
					case TaskType.DownLoad:
					case TaskType.DownLoadDifferences:
					case TaskType.DeviceReplicationRead:
					case TaskType.DeviceReplicationWrite:
					case TaskType.ReadSynchronizationForVariables:
					case TaskType.ReadSynchronizationForProcessDataItems:
					case TaskType.WriteSynchronization:
						return _cancelList.Contains(taskType);
					case TaskType.EventMonitor:
					case TaskType.Connect:
					case TaskType.Disconnect:
						// the task type is not supported 
						throw new NotSupportedException();
					default:
						throw new ArgumentOutOfRangeException("taskType");
				} // switch
			} //lock
		} // IsTaskCanceling

		public void RemoveOneCommunicationInProgress()
		{
			lock (Synchronizer)
			{
				// Extra calls cannot push the count below zero, because the setter clamps it.
				CommunicationInProgressCounter--;
			} // lock
		} // RemoveOneCommunicationInProgress

		public void ResetActiveTask(TaskType taskType)
		{
			lock (Synchronizer)
			{
				if (!_currentlyPerformingTasks.Contains(taskType))
				{
					// Ending a type that is not registered throws ArgumentException instead of
					// being ignored.
					throw new ArgumentException ("The passed task type is currently not running.", "taskType");
				} // if

				_currentlyPerformingTasks.Remove(taskType);
				// Clearing the cancel flag means a later run of the same type does not start out
				// already canceling.
				_cancelList.Remove(taskType);
			} // lock
		} // ResetActiveTask

		public void ResetCommunicationInProgress()
		{
			// Raises CommunicationInProgressChanged when the count was positive.
			CommunicationInProgressCounter = 0;
		} // ResetCommunicationInProgress

		public void SetActiveTask(TaskType taskType)
		{
			lock (Synchronizer)
			{
				// The check and the add happen under one lock, so two callers cannot both pass the
				// check for conflicting types.
				if (IsTaskAllowed(taskType))
				{
					_currentlyPerformingTasks.Add(taskType);
				}
				else
				{
					throw new CommunicationManagerException (_languageService.GetText (GetType ().FullName + ".TaskActivationProhibited"));
				} // if -else
			} // lock
		} // SetActiveTask

		#endregion

		#region private methods

		private int CommunicationInProgressCounter
		{
			get
			{
				return _communicationInProgressCounter;
			} // get

			set
			{
				bool oldState = (_communicationInProgressCounter > 0);

				// Example: at 0, a decrement passes -1, which is stored as 0. Old and new state
				// are both false, so no event fires.
				_communicationInProgressCounter = (value < 0) ? 0 : value;

				bool newState = (_communicationInProgressCounter > 0);

				if (oldState != newState)
				{
					EventHandler handler = CommunicationInProgressChanged;
					if (handler != null)
					{
						handler(this, EventArgs.Empty);
					} // if
				} // if
			} // set
		} // CommunicationInProgressCounter

		/// <summary>
		/// Returns false at the first running task that is not in the allowed set, and true for an
		/// empty sequence. For example, running {Connect, UpLoad} checked against (UpLoad,
		/// DownLoad) gives false.
		/// </summary>
		private static bool ContainsOnly(IEnumerable<TaskType> currentlyPerformingTasks, params TaskType[] taskType)
		{
			var allowedTasks = new List<TaskType> (taskType);
			foreach (var tt in currentlyPerformingTasks)
			{
				if (!allowedTasks.Contains(tt))
				{
					return false;
				} // if
			} // foreach

			return true;
		} // ContainsOnly

		#endregion
	} // TaskCoordinator
} // DradeNia.DDInterpreter.BusinessLogic.DeviceCommunication
