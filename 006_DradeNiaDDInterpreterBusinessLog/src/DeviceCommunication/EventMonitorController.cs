/*
 * Watches a device's events over a managed connection. Start and Stop run on background threads
 * that subscribe to new events and read the events already present. The connection's callbacks
 * turn each reported event into an entry, which updates a set of active events keyed by code and a
 * bounded history queue; connection state changes go into the same history. Listeners and the
 * EventsStateStateChanged event hear of each change, and every transmission is counted in the task
 * coordinator as a start and end pair. Init must run before any other member, because it creates
 * the collections and hooks the connection state handler that Terminate removes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading;
using System.Xml;
using BasicComponents.BasicDeviceModel.Communication;
using DradeNia.DDInterpreter.BusinessLogic.DeviceCommunication.Transport;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Presentation;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceCommunication
{
	/// <summary>
	/// Every field is set up in Init, so an instance cannot be used until Init has run.
	/// </summary>
	internal class EventMonitorController : IEventMonitorService
	{
		/// <summary>
		/// Prefix for the language text keys, for example _typeName + ".Title".
		/// </summary>
		private readonly string _typeName = typeof (EventMonitorController).FullName;
		/// <summary>
		/// Keyed by the event's error code. The dictionary itself is the lock object for every read
		/// and write of it.
		/// </summary>
		private Dictionary<uint, IEventMonitorEventEntry> _activeEvents;
		private bool _communicationInProgress;
		private string _dateTimeFormat;
		private IDeviceIdentificationInfo _deviceIdentity;
		/// <summary>
		/// True when the device function scope lists at least one event info. DoStart only tries to
		/// subscribe when this is true.
		/// </summary>
		private bool _deviceSupportsDradeNiaEvents;
		/// <summary>
		/// Set only by DoStart, after both the subscribe and the read succeed. Cleanup clears it.
		/// </summary>
		private bool _enabled;
		private IErrorTypeInfoCollection _errorTypeInfoCollection;
		private Queue<IEventMonitorEntry> _eventHistory;
		private IEventInfoCollection _eventInfoCollection;
		/// <summary>
		/// Stays false until an event response has been handled. Until then the state reads
		/// NoStateAvailable.
		/// </summary>
		private bool _eventsAppeared;
		private string _fullDateTimeFormat;
		private ISessionInfrastructure _infrastructure;
		private ILanguageService _languageService;
		/// <summary>
		/// The last state sent through EventsStateStateChanged, so the event is raised only on a
		/// real change.
		/// </summary>
		private EventsState _lastEventState;
		private ILoggingService _loggingService;
		private IManagedConnection _managedConnection;
		/// <summary>
		/// Capacity of the history. When it is full, the oldest entry is dropped for each new one.
		/// </summary>
		private int _maxHistoryQueueSize;
		private IMessageService _messageService;
		private List<IEventMonitorNotificationListener> _notificationListeners;
		/// <summary>
		/// Lock taken by both event callbacks, so the handling of one response never interleaves
		/// with another.
		/// </summary>
		private object _synchronizer;
		private ITaskCoordinator _taskCoordinator;
		private IUserInterfaceCommunicationTaskStatusProvider _userInterfaceCommunicationTaskStatusProvider;

		#region IEventMonitorService Members

		public event EventHandler<EventsStateChangedEventArgs> EventsStateStateChanged;
		public event EventHandler TransmissionEnded;
		public event EventHandler TransmissionStarted;
		/// <summary>
		/// The values are copied under the lock and wrapped afterwards. Callers get a snapshot that
		/// later changes do not affect.
		/// </summary>
		ICollection<IEventMonitorEntry> IEventMonitorService.ActiveEvents
		{
			get
			{
				List<IEventMonitorEventEntry> eventEntryList;
				lock (_activeEvents)
				{
					eventEntryList = new List<IEventMonitorEventEntry>(_activeEvents.Values);
				}

				var returnList = new Collection<IEventMonitorEntry>();
				if (eventEntryList.Count > 0)
				{
					foreach (var eventEntry in eventEntryList)
					{
						returnList.Add(eventEntry);
					}
				}
				return returnList;
			}
		}

		/// <summary>
		/// Untyped snapshot, copied while the lock is held.
		/// </summary>
		ICollection IEventMonitorService.ActiveEventsUntyped
		{
			get
			{
				lock (_activeEvents)
				{
					return new List<IEventMonitorEventEntry>(_activeEvents.Values);
				}
			}
		}

		void IEventMonitorService.ClearEventHistory()
		{
			_eventHistory.Clear();
		}

		void IEventMonitorService.ClearNotificationListener()
		{
			_notificationListeners.Clear();
		}

		public bool CommunicationInProgress
		{
			get { return _communicationInProgress; }
		}

		bool IEventMonitorService.Enabled
		{
			get { return _enabled; }
		}

		/// <summary>
		/// Returns an array copy in queue order, oldest entry first.
		/// </summary>
		ICollection<IEventMonitorEntry> IEventMonitorService.EventHistory
		{
			get
			{
				return _eventHistory.ToArray();
			}
		}

		ICollection IEventMonitorService.EventHistoryUntyped
		{
			get
			{
				return _eventHistory.ToArray();
			}
		}

		EventsState IEventMonitorService.EventsState
		{
			// Computed fresh on each read rather than taken from _lastEventState.
			get { return CalculateCurrentEventsState(); }
		}


		/// <summary>
		/// Save the event history in XML form.
		/// </summary>
		/// <param name="filePath">The path of the file including the directory and the file name.</param>
		public void SaveEventHistory(string filePath)
		{
			// Builds a root element carrying the device identity attributes, followed by one child
			// per history entry.
			var xmlDocument = new XmlDocument();
			XmlElement eventHistory = xmlDocument.CreateElement("EventHistory");

			XmlAttribute attributeVendorId = xmlDocument.CreateAttribute("vendorId");
			attributeVendorId.Value = _deviceIdentity.VendorId.ToString(CultureInfo.InvariantCulture);
			eventHistory.Attributes.Append(attributeVendorId);

			XmlAttribute attributeDeviceId = xmlDocument.CreateAttribute("deviceId");
			attributeDeviceId.Value = _deviceIdentity.DeviceId.ToString(CultureInfo.InvariantCulture);
			eventHistory.Attributes.Append(attributeDeviceId);

			XmlAttribute attributeProductId = xmlDocument.CreateAttribute("productId");
			// Without a selected variant, the productId and product attributes are written as
			// empty strings rather than left out.
			attributeProductId.Value = _deviceIdentity.SelectedDeviceVariant == null
			                           	? string.Empty
																	: _deviceIdentity.SelectedDeviceVariant.ProductId;
			eventHistory.Attributes.Append(attributeProductId);

			XmlAttribute attributeProductName = xmlDocument.CreateAttribute("product");
			attributeProductName.Value = _deviceIdentity.SelectedDeviceVariant == null
			                           	? string.Empty
																	: _deviceIdentity.SelectedDeviceVariant.ProductNameTxt;
			eventHistory.Attributes.Append(attributeProductName);

			XmlAttribute attributeDeviceDescriptionFile = xmlDocument.CreateAttribute("ddFileName");
			attributeDeviceDescriptionFile.Value = _infrastructure.DDFileName;
			eventHistory.Attributes.Append(attributeDeviceDescriptionFile);

			XmlAttribute attributeTimeStamp = xmlDocument.CreateAttribute("timestamp");
			// Local time at the moment of saving, formatted with the invariant culture.
			attributeTimeStamp.Value = DateTime.Now.ToString(CultureInfo.InvariantCulture);
			eventHistory.Attributes.Append(attributeTimeStamp);

			// Copies the queue so the loop works on a snapshot.
			var allEventEntries = new List<IEventMonitorEntry>(_eventHistory);
			foreach (IEventMonitorEntry eventEntry in allEventEntries)
			{
				var xmlDoc = new XmlDocument();
				// Each entry is serialized to a string and parsed again. Its declaration is
				// removed, so only the Event element remains to import.
				string xml = EventHistoryEntryToXml(eventEntry);
				xmlDoc.LoadXml(xml);
				foreach (XmlNode node in xmlDoc)
				{
					if (node.NodeType == XmlNodeType.XmlDeclaration)
					{
						xmlDoc.RemoveChild(node);
					}
				}

				// Once the declaration is gone, FirstChild is the Event element. It must be
				// imported deeply because it belongs to a different XmlDocument.
				XmlNode newNode = xmlDocument.ImportNode(xmlDoc.FirstChild, true);
				eventHistory.AppendChild(newNode);
			}

			xmlDocument.AppendChild(eventHistory);

			// The declaration is placed before the root after the root has been appended.
			XmlDeclaration xmldecl = xmlDocument.CreateXmlDeclaration("1.0", "UTF-8", null);
			xmlDocument.InsertBefore(xmldecl, eventHistory);

			// Only failures while writing are caught below. An exception from opening filePath
			// reaches the caller.
			using (var xmlTextWriter = new XmlTextWriter(filePath, System.Text.Encoding.UTF8))
			{
				try
				{
					xmlTextWriter.Formatting = System.Xml.Formatting.Indented;
					xmlDocument.WriteTo(xmlTextWriter);
				}
				catch (Exception)
				{
					// A write failure is reported in a message box and is not rethrown.
					string messageTitle = _languageService.GetText(_typeName + ".FileErrorTitle");
					string message = _languageService.GetText(_typeName + ".FileErrorMessage");
					_messageService.ShowMessageBox(MessageBoxType.Stop, messageTitle, message);
				}
			}
		}

		void IEventMonitorService.SetNotificationListener(IEventMonitorNotificationListener listener)
		{
			// Listeners are notified in the order they were added.
			_notificationListeners.Add(listener);
		}

		void IEventMonitorService.Start()
		{
			// Does nothing unless connected. The EventMonitor task is claimed before the thread
			// starts, and Cleanup releases it if starting fails.
			if (_managedConnection.ConnectionState != ConnectionState.Connected)
			{
				return;
			}

			_taskCoordinator.SetActiveTask(TaskType.EventMonitor);

			StartMonitorInThread();
		}

		void IEventMonitorService.Stop()
		{
			// Same connection check as Start. The unsubscribe work runs on a background thread.
			if (_managedConnection.ConnectionState != ConnectionState.Connected)
			{
				return;
			}

			StopMonitorInThread();
		}

		#endregion

		/// <summary>
		/// Takes the event infos, error type infos and device identity from the scope, and the
		/// services from the infrastructure. Only the scope and the coordinator are checked for
		/// null.
		/// </summary>
		internal void Init(ISessionInfrastructure infrastructure,
		                   IManagedConnection managedConnection,
		                   IUserInterfaceCommunicationTaskStatusProvider userInterfaceCommunicationTaskStatusProvider,
		                   IDeviceFunctionScope deviceFunctionScope,
		                   ITaskCoordinator taskCoordinator)
		{
			if (deviceFunctionScope == null)
			{
				throw new ArgumentNullException("deviceFunctionScope");
			}

			if (taskCoordinator == null)
			{
				throw new ArgumentNullException("taskCoordinator");
			}

			_eventInfoCollection = deviceFunctionScope.EventInfos;
			_errorTypeInfoCollection = deviceFunctionScope.ErrorTypeInfos;
			_deviceIdentity = deviceFunctionScope.DeviceIdentificationInfo;
			_infrastructure = infrastructure;
			_managedConnection = managedConnection;
			// Support is decided once, here.
			_deviceSupportsDradeNiaEvents = _eventInfoCollection.Count > 0;
			_languageService = infrastructure.LanguageService;
			_loggingService = infrastructure.InterpreterInfrastructure.LoggingService;
			_messageService = infrastructure.InterpreterInfrastructure.MessageService;
			_userInterfaceCommunicationTaskStatusProvider = userInterfaceCommunicationTaskStatusProvider;
			_taskCoordinator = taskCoordinator;
			// The display format comes from the language texts. The full format is a fixed
			// invariant pattern that includes milliseconds.
			_dateTimeFormat = _languageService.GetText(GetType().FullName + ".DateTimeFormat");
			_fullDateTimeFormat = "yyyy'-'MM'-'dd'T'HH':'mm':'ss':'fff";
			_synchronizer = new object();
			_maxHistoryQueueSize = Constants.AdditionalSettings.EventMonitorController.ReadHistoryQueueSize(_infrastructure.Settings.AdditionalSettings);
			// The initial capacity matches the maximum size.
			_eventHistory = new Queue<IEventMonitorEntry>(_maxHistoryQueueSize);
			_activeEvents = new Dictionary<uint, IEventMonitorEventEntry>();
			_notificationListeners = new List<IEventMonitorNotificationListener>();

			// Hooked last, once every field is set. Terminate must remove it.
			_userInterfaceCommunicationTaskStatusProvider.ConnectionStateChanged += OnConnectionStateChanged;
		}

		internal void Terminate()
		{
			// Only unhooks the handler; the monitor is not stopped.
			_userInterfaceCommunicationTaskStatusProvider.ConnectionStateChanged -= OnConnectionStateChanged;
		}

		/// <summary>
		/// Unknown is returned until any event response has arrived. After that the state is OK
		/// when nothing is active. Otherwise the most severe active event gives the state: Error,
		/// then Warning, then Notification, so for example one Notification plus one Error active
		/// together gives Error.
		/// </summary>
		private EventsState CalculateCurrentEventsState()
		{
			if (!_eventsAppeared)
			{
				return EventsState.NoStateAvailable;
			}

			EventsState eventsState = EventsState.NoEvents;

			// Entries are scanned under the lock, so the flags reflect one consistent set.
			lock (_activeEvents)
			{
				if (_activeEvents.Count > 0)
				{
					var hasNotification = false;
					var hasWarning = false;
					var hasError = false;

					foreach (IEventMonitorEventEntry activeEvent in _activeEvents.Values)
					{
						if (activeEvent.EventType == Transport.EventType.Notification)
						{
							hasNotification = true;
						}
						else if (activeEvent.EventType == Transport.EventType.Warning)
						{
							hasWarning = true;
						}
						else if (activeEvent.EventType == Transport.EventType.Error)
						{
							hasError = true;
						}
					}

					// Priority is Error, then Warning, then Notification.
					if (hasError)
					{
						eventsState = EventsState.ActiveErrors;
					}
					else if (hasWarning)
					{
						eventsState = EventsState.ActiveWarnings;
					}
					else if (hasNotification)
					{
						eventsState = EventsState.ActiveMessages;
					}
					else
					{
						// Active entries whose type is none of the three still give NoEvents.
						eventsState = EventsState.NoEvents;
					}
				}
			}

			return eventsState;
		}

		private void CheckAndCleanupEnabledState()
		{
			// Runs after each connection state change. If the monitor was enabled and the
			// connection is no longer Connected, state is reset so a later Start goes through
			// DoStart again.
			if (_enabled && _managedConnection.ConnectionState != ConnectionState.Connected)
			{
				Cleanup();
			}
		}

		/// <summary>
		/// Returns true when either the error code or the additional code is nonzero. When an error
		/// type info matches, its name and description fill the verbose text; otherwise the raw
		/// codes fill the plain text. The message is then logged and shown.
		/// </summary>
		private bool CheckDradeNiaSpecificCommunicationError(IResponseItem responseItem,
		                                                   string errorMessageKey,
		                                                   string errorMessageVerboseKey)
		{
			byte errorCode = responseItem.ErrorCode;
			byte additionalCode = responseItem.AdditionalCode;

			if (errorCode != 0 || additionalCode != 0)
			{
				string errorMessage;

				IErrorTypeInfo errorTypeInfo = _errorTypeInfoCollection.GetErrorTypeInfo(errorCode, additionalCode);

				if (errorTypeInfo != null)
				{
					errorMessage = string.Format(_languageService.GetText(_typeName + errorMessageVerboseKey), errorTypeInfo.NameTxt, errorTypeInfo.DescriptionTxt);
				}
				else
				{
					errorMessage = string.Format(_languageService.GetText(_typeName + errorMessageKey), errorCode, additionalCode);
				}

				string errorTitle = _languageService.GetText(_typeName + ".Title");

				_loggingService.LogMessage(LoggingLevel.Error, string.Empty, _typeName, errorMessage, string.Empty);
				_messageService.ShowMessageBox(MessageBoxType.Stop, errorTitle, errorMessage);

				return true;
			}

			return false;
		}

		private void Cleanup()
		{
			// Disables first and notifies, then clears the active events. ClearActiveEvents runs
			// while _eventsAppeared is still true, so the state it reports is NoEvents; the task
			// is released last.
			_enabled = false;

			foreach (IEventMonitorNotificationListener notificationListener in _notificationListeners)
			{
				notificationListener.OnEnabledChanged();
			}

			ClearActiveEvents();

			_eventsAppeared = false;

			_taskCoordinator.ResetActiveTask(TaskType.EventMonitor);
		}

		private void ClearActiveEvents()
		{
			// Cleared under the lock; listeners are notified after it is released.
			lock (_activeEvents)
			{
				_activeEvents.Clear();
			}

			foreach (IEventMonitorNotificationListener notificationListener in _notificationListeners)
			{
				notificationListener.OnActiveEventsChanged();
			}

			FireEventsStateChangedEvent();
		}

		/// <summary>
		/// Thread entry point; obj is not used. Returns at once if the monitor is already enabled.
		/// </summary>
		private void DoStart(object obj)
		{
			try
			{
				if (_enabled)
				{
					return;
				}

				if (_deviceSupportsDradeNiaEvents)
				{
					// Subscribes with the new-event callback, then reads the events already
					// present with the old-event callback. The read runs even when subscribing
					// failed. While _enabled is still false, OnNewEventsAppeared ignores any
					// response that arrives.
					bool subscribeSuccessful = SubscribeToEvents(OnNewEventsAppeared);
					bool readSuccessful = ReadAppearedEvents(OnOldEventsAppeared);

					if (!subscribeSuccessful)
					{
						UnsubscribeFromEvents();
					}

					// Enabled only if both steps succeeded. Any other outcome is shown to the user
					// and reset by Cleanup.
					_enabled = subscribeSuccessful && readSuccessful;

					if (_enabled)	//everything went fine
					{
						foreach (IEventMonitorNotificationListener notificationListener in _notificationListeners)
						{
							notificationListener.OnEnabledChanged();
						}
					}
					else	//something went wrong
					{
						string errorTitle = _languageService.GetText(_typeName + ".Title");
						string errorMessage = _languageService.GetText(_typeName + ".ErrorEnableEventMonitor");

						_loggingService.LogMessage(LoggingLevel.Error, string.Empty, _typeName, errorMessage, string.Empty);
						_messageService.ShowMessageBox(MessageBoxType.Stop, errorTitle, errorMessage);

						Cleanup();
					}
				}
				else //device does not support dradenia events
				{
					string errorTitle = _languageService.GetText(_typeName + ".Title");
					string errorMessage = _languageService.GetText(_typeName + ".EnableEventMonitorNotSupported");

					_loggingService.LogMessage(LoggingLevel.Info, string.Empty, _typeName, errorMessage, string.Empty);
					_messageService.ShowMessageBox(MessageBoxType.Information, errorTitle, errorMessage);

					Cleanup();
				}
			}
			catch (Exception exception)
			{
				// Any exception is logged and state is reset, because this runs on a background
				// thread with no caller to receive it.
				_loggingService.LogException(exception, _typeName);

				Cleanup();
			}
		}

		/// <summary>
		/// Unsubscribes and then calls Cleanup, but only when enabled and supported. Exceptions are
		/// logged and not rethrown.
		/// </summary>
		private void DoStop(object obj)
		{
			try
			{
				//only go on in this method if the event monitor was successfully enabled
				if (!_enabled)
				{
					return;
				}

				//only unsubscribe the events if the device supports IO-Link events
				if (!_deviceSupportsDradeNiaEvents)
				{
					return;
				}

				UnsubscribeFromEvents();

				Cleanup();
			}
			catch (Exception exception)
			{
				_loggingService.LogException(exception, _typeName);
			}
		}

		/// <summary>
		/// Builds one Event element with six attributes. Code and mode are filled only for
		/// EventMonitorEventEntry instances, so connection state entries get empty values.
		/// </summary>
		private string EventHistoryEntryToXml(IEventMonitorEntry eventEntry)
		{
			var xmlDoc = new XmlDocument();

			XmlElement eventNode = xmlDoc.CreateElement("Event");

			XmlAttribute timestampAttribute = xmlDoc.CreateAttribute("timestamp");
			timestampAttribute.Value = eventEntry.Timestamp;
			eventNode.Attributes.Append(timestampAttribute);

			XmlAttribute fullTimestampAttribute = xmlDoc.CreateAttribute("fullTimestamp");
			fullTimestampAttribute.Value = eventEntry.FullTimestamp;
			eventNode.Attributes.Append(fullTimestampAttribute);

			XmlAttribute codeAttribute = xmlDoc.CreateAttribute("code");
			var eventMonitorEventEntry = eventEntry as EventMonitorEventEntry;
			if (eventMonitorEventEntry != null)
			{
				codeAttribute.Value = eventMonitorEventEntry.EventCode.ToString(CultureInfo.InvariantCulture);
			}
			eventNode.Attributes.Append(codeAttribute);

			XmlAttribute modeAttribute = xmlDoc.CreateAttribute("mode");
			if (eventMonitorEventEntry != null)
			{
				modeAttribute.Value = eventMonitorEventEntry.EventModeTxt;
			}
			eventNode.Attributes.Append(modeAttribute);

			XmlAttribute nameAttribute = xmlDoc.CreateAttribute("name");
			nameAttribute.Value = eventEntry.Name;
			eventNode.Attributes.Append(nameAttribute);

			XmlAttribute descriptionAttribute = xmlDoc.CreateAttribute("description");
			descriptionAttribute.Value = eventEntry.DescriptionTxt;
			eventNode.Attributes.Append(descriptionAttribute);

			xmlDoc.AppendChild(eventNode);

			// sw is cleared as soon as the XmlWriter exists, so the finally block disposes it only
			// when XmlWriter.Create throws.
			StringWriter sw = null;
			try
			{
				sw = new StringWriter();
				StringWriter tmpSw = sw;
				using (XmlWriter writer = XmlWriter.Create(sw))
				{
					sw = null;
					xmlDoc.WriteTo(writer);
					writer.Flush();
					// The returned string starts with an XML declaration, which SaveEventHistory
					// strips before importing.
					return tmpSw.GetStringBuilder().ToString();
				}
			}
			finally
			{
				if (sw != null)
				{
					sw.Dispose();
				}
			}
		}

		private void FireEventsStateChangedEvent()
		{
			// Raised only when the state differs from the last one sent and a handler exists.
			// _lastEventState changes only when the event is actually raised.
			EventsState currentState = CalculateCurrentEventsState();
			if (currentState != _lastEventState && EventsStateStateChanged != null)
			{
				var e = new EventsStateChangedEventArgs(currentState);
				EventsStateStateChanged(this, e);
				_lastEventState = currentState;
			}
		}

		private void HandleEventMonitorConnectionStateEntry(IEventMonitorConnectionStateEntry eventMonitorConnectionStateEntry)
		{
			// Connection state entries go only into the history.
			UpdateEventHistory(eventMonitorConnectionStateEntry);
		}

		private void HandleEventMonitorEventEntry(IEventMonitorEventEntry eventMonitorEventEntry)
		{
			// The active set is updated before the history.
			UpdateActiveEvents(eventMonitorEventEntry);
			UpdateEventHistory(eventMonitorEventEntry);
		}

		private IEventMonitorEventEntry MapEventDataToEventMonitorEventEntry(IEventData eventData, bool setTimeStamp, int sequenceNumber)
		{
			ushort errorCode = eventData.ErrorCode;
			EventInstance eventInstance = eventData.EventInstance;
			Transport.EventMode eventMode = eventData.EventMode;
			Transport.EventType eventType = eventData.EventType;

			// Each entry gets a new Guid as its Id, which history removal notifications use.
			string id = Guid.NewGuid().ToString();
			DateTime dateTimeNow = DateTime.Now;
			// The display stamp is taken before the sequence offset is added.
			string timeStampDisplay = dateTimeNow.ToString(_dateTimeFormat, CultureInfo.CurrentCulture);
			// Adds the event's index in the response as milliseconds, so entries from one response
			// keep distinct, ordered full stamps. For example, three events read at 10:00:00.500
			// get full stamps ending in :500, :501 and :502, while their display stamps are
			// identical.
			dateTimeNow = dateTimeNow.AddMilliseconds(sequenceNumber);
			string timeStamp = dateTimeNow.ToString(_fullDateTimeFormat, CultureInfo.InvariantCulture);
			if (!setTimeStamp)
			{
				// Entries read as already present show the MissingTimestamp text instead of a
				// time.
				timeStampDisplay = _languageService.GetText(GetType().FullName + ".MissingTimestamp");
			}

			var eventMonitorEventEntry = new EventMonitorEventEntry(_languageService, _eventInfoCollection)
			                             {
			                             	EventInstance = eventInstance,
			                             	EventMode = eventMode,
			                             	EventType = eventType,
			                             	Timestamp = timeStampDisplay,
			                             	FullTimestamp = timeStamp,
			                             	Id = id,
			                             	ErrorCode = errorCode,
			                             	EventCode = errorCode
			                             };
			return eventMonitorEventEntry;
		}

		private void OnConnectionStateChanged(object sender, EventArgs e)
		{
			// Records the current connection state in the history, then checks whether the monitor
			// has to be reset.
			var eventMonitorConnectionStateEntry = new EventMonitorConnectionStateEntry(_languageService)
			                                       {
			                                       	ConnectionState = _managedConnection.ConnectionState,
			                                       	Id = Guid.NewGuid().ToString(),
			                                       	Timestamp = DateTime.Now.ToString(_dateTimeFormat, CultureInfo.CurrentCulture),
			                                       	FullTimestamp = DateTime.Now.ToString(_fullDateTimeFormat, CultureInfo.InvariantCulture)
			                                       };

			HandleEventMonitorConnectionStateEntry(eventMonitorConnectionStateEntry);

			CheckAndCleanupEnabledState();
		}

		/// <summary>
		/// Subscription callback. It is ignored unless the monitor is enabled, and it runs under
		/// _synchronizer.
		/// </summary>
		private void OnNewEventsAppeared(IResponseItem responseItem)
		{
			if (!_enabled)
			{
				return;
			}

			lock (_synchronizer)
			{
				// Adds one count in the task coordinator. Every path below ends in
				// EndTransmission, which removes that count again.
				RaiseOnTransmissionStarted();

				_communicationInProgress = true;

				foreach (IEventMonitorNotificationListener notificationListener in _notificationListeners)
				{
					notificationListener.OnCommunicationInProgressChanged();
				}

				_eventsAppeared = true;

				// Without event data the transmission is ended here before returning, so the
				// count added in the task coordinator is removed.
				if (responseItem.EventData == null)
				{
					EndTransmission();
					return;
				}

				int sequenceNumber = 0;
				foreach (IEventData eventData in responseItem.EventData)
				{
					IEventMonitorEventEntry eventEntry = MapEventDataToEventMonitorEventEntry(eventData, true, sequenceNumber);

					HandleEventMonitorEventEntry(eventEntry);
					sequenceNumber++;
				}

				Thread.Sleep(250);
				EndTransmission();
			}
		}

		/// <summary>
		/// Called from ReadAppearedEvents during DoStart, before _enabled is set, so there is no
		/// enabled check. Entries get the MissingTimestamp display text.
		/// </summary>
		private void OnOldEventsAppeared(IResponseItem responseItem)
		{
			lock (_synchronizer)
			{
				RaiseOnTransmissionStarted();

				_eventsAppeared = true;

				_communicationInProgress = true;

				foreach (IEventMonitorNotificationListener notificationListener in _notificationListeners)
				{
					notificationListener.OnCommunicationInProgressChanged();
				}

				if (responseItem.EventData == null)
				{
					EndTransmission();
					return;
				}

				int sequenceNumber = 0;
				foreach (IEventData eventData in responseItem.EventData)
				{
					IEventMonitorEventEntry eventEntry = MapEventDataToEventMonitorEventEntry(eventData, false, sequenceNumber);

					HandleEventMonitorEventEntry(eventEntry);
					sequenceNumber++;
				}

				EndTransmission();
			}
		}

		/// <summary>
		/// Ends the transmission of one answer: its count is removed and the listeners learn that
		/// no communication is in progress.
		/// </summary>
		private void EndTransmission()
		{
			// Must pair with one earlier RaiseOnTransmissionStarted so the coordinator's count
			// returns to its previous value.
			RaiseOnTransmissionEnded();

			_communicationInProgress = false;

			foreach (IEventMonitorNotificationListener notificationListener in _notificationListeners)
			{
				notificationListener.OnCommunicationInProgressChanged();
			}
		}

		private void RaiseOnTransmissionEnded()
		{
			// The coordinator count changes before TransmissionEnded handlers run.
			_taskCoordinator.RemoveOneCommunicationInProgress();

			if (TransmissionEnded != null)
			{
				TransmissionEnded(this, EventArgs.Empty);
			}
		}

		private void RaiseOnTransmissionStarted()
		{
			// The coordinator count changes before TransmissionStarted handlers run.
			_taskCoordinator.AddNewCommunicationInProgress();

			if (TransmissionStarted != null)
			{
				TransmissionStarted(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Read appeared events;
		/// If is not IO-Link conform show error, and interrupt;
		/// </summary>
		/// <returns>success</returns>
		private bool ReadAppearedEvents(SubscribeCallback callback)
		{
			var success = false;

			try
			{
				// The callback runs only when the response carries no error codes. A
				// CommunicationException gives false.
				IResponseItem readAppearedEventsResponseItem = _managedConnection.ReadAppearedEvents(0, 0, false, string.Empty);
				if (!CheckDradeNiaSpecificCommunicationError(readAppearedEventsResponseItem, ".CommunicationErrorDradeNiaReadAppearedEvents", ".CommunicationErrorDradeNiaReadAppearedEventsVerbose"))
				{
					success = true;

					callback(readAppearedEventsResponseItem);
				}
			}
			catch (CommunicationException) { }

			return success;
		}

		private void StartMonitorInThread()
		{
			// Background threads do not keep the process alive. A new Guid in each name tells the
			// threads apart.
			var thread = new Thread(DoStart);
			thread.IsBackground = true;
			thread.Name = string.Format("{0}: Task thread for starting the {1} (ID={2})", GetType().Namespace, GetType().Name, Guid.NewGuid());

			thread.Start();
		}

		private void StopMonitorInThread()
		{
			var thread = new Thread(DoStop);
			thread.IsBackground = true;
			thread.Name = string.Format("{0}: Task thread for stopping the {1} (ID={2})", GetType().Namespace, GetType().Name, Guid.NewGuid());

			thread.Start();
		}

		/// <summary>
		/// Subscribe to events;
		/// If not IO-Link conform show error, and interrupt;
		/// </summary>
		/// <returns>success</returns>
		private bool SubscribeToEvents(SubscribeCallback callback)
		{
			var success = false;

			try
			{
				// Registers the callback with the connection and checks the response codes. A
				// CommunicationException gives false.
				IResponseItem subscribeResponseItem = _managedConnection.Subscribe(callback);
				if (!CheckDradeNiaSpecificCommunicationError(subscribeResponseItem, ".CommunicationErrorDradeNiaSubscribe", ".CommunicationErrorDradeNiaSubscribeVerbose"))
				{
					success = true;
				}
			}
			catch (CommunicationException) { }

			return success;
		}

		private void UnsubscribeFromEvents()
		{
			try
			{
				// Communication failures are swallowed, so the caller is never told whether
				// unsubscribing worked.
				_managedConnection.Unsubscribe();
			}
			catch (CommunicationException) { }
		}

		private void UpdateActiveEvents(IEventMonitorEventEntry eventMonitorEventEntry)
		{
			// The ushort error code becomes the uint key. An Appears for a code that is already
			// active keeps the first entry and notifies no one; a Disappears removes the code only
			// if present; other modes change nothing. For example, Appears 5, Appears 5,
			// Disappears 5 leaves the set empty after two notifications. Notifications run while
			// the lock is held.
			uint eventCode = eventMonitorEventEntry.ErrorCode;

			lock (_activeEvents)
			{
				if (eventMonitorEventEntry.EventMode == Transport.EventMode.Appears)
				{
					if (!_activeEvents.ContainsKey(eventCode))
					{
						_activeEvents.Add(eventCode, eventMonitorEventEntry);

						foreach (IEventMonitorNotificationListener notificationListener in _notificationListeners)
						{
							notificationListener.OnActiveEventsChanged();
						}

						FireEventsStateChangedEvent();
					}
				}
				else if (eventMonitorEventEntry.EventMode == Transport.EventMode.Disappears)
				{
					if (_activeEvents.ContainsKey(eventCode))
					{
						_activeEvents.Remove(eventCode);

						foreach (IEventMonitorNotificationListener notificationListener in _notificationListeners)
						{
							notificationListener.OnActiveEventsChanged();
						}

						FireEventsStateChangedEvent();
					}
				}
			}
		}

		private void UpdateEventHistory(IEventMonitorEntry eventMonitorEntry)
		{
			// A bounded first-in first-out queue. With a maximum of 3 holding A, B, C, adding D
			// dequeues A, so listeners get remove A and then add D. With a maximum of zero, the
			// first entry reaches Dequeue on an empty queue, which throws
			// InvalidOperationException.
			if (_eventHistory.Count < _maxHistoryQueueSize)
			{
				_eventHistory.Enqueue(eventMonitorEntry);

				foreach (IEventMonitorNotificationListener notificationListener in _notificationListeners)
				{
					notificationListener.OnAddEventHistoryEntry(eventMonitorEntry);
				}
			}
			else
			{
				IEventMonitorEntry entry = _eventHistory.Dequeue();
				foreach (IEventMonitorNotificationListener notificationListener in _notificationListeners)
				{
					notificationListener.OnRemoveEventHistoryEntry(entry.Id);
				}

				_eventHistory.Enqueue(eventMonitorEntry);

				foreach (IEventMonitorNotificationListener notificationListener in _notificationListeners)
				{
					notificationListener.OnAddEventHistoryEntry(eventMonitorEntry);
				}
			}
		}
	}
}
