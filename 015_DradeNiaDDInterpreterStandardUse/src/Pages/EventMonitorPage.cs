/*
 * Shows an event monitor as two lists, active events on top and event history below, fed by an
 * IEventMonitorService that calls back through IEventMonitorNotificationListener. Callbacks that
 * arrive on other threads are posted again to the GUI thread through Infrastructure.Synchronizer,
 * where they only raise a counter or enqueue work. A 200 ms WinForms timer then does that work one
 * step per tick, so the lists are never rebuilt inside a callback. Init registers the listener,
 * binds the service and starts the timer. Terminate stops the timer before it detaches and stops
 * the service. RefreshContent reloads both lists from the service, drops pending queued work, and
 * runs before enabling, before saving and after clearing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using BasicComponents.BasicDeviceModel.Communication;
using BasicComponents.BasicDeviceModel.Presentation;
using DradeNia.DDInterpreter.BusinessLogic.DeviceCommunication;
using DradeNia.DDInterpreter.BusinessLogic.DeviceCommunication.Transport;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Presentation;
using DradeNia.DDInterpreter.BusinessLogic.UserInterfaceSupport;

namespace DradeNia.DDInterpreter.StandardUserInterfaces.Pages {
	internal class EventMonitorPage : PageBaseControl, IEventMonitorNotificationListener, IEventMonitorPage {
		/// <summary>
		/// Parameterless delegate used to post the no-argument callbacks back to themselves through
		/// BeginInvoke.
		/// </summary>
		private delegate void Action();

		/// <summary>
		/// Number of active-event notifications not yet handled; each tick rebuilds the active list
		/// once and lowers it by one.
		/// </summary>
		private int _currentActiveEntryChanges;
		/// <summary>
		/// History entries reported by the service, waiting in arrival order to be added one per
		/// tick.
		/// </summary>
		private readonly Queue<IEventMonitorEntry> _currentHistoryEntriesToAdd;
		/// <summary>
		/// Ids of history rows to remove, handled one per tick after any pending add in the same
		/// tick.
		/// </summary>
		private readonly Queue<string> _currentHistoryEntryIdsToRemove;
		private IDeviceIdentificationInfo _deviceIdentification;
		private EventMonitorEntryImageList _eventMonitorEntryImageList;
		private IEventMonitorService _eventMonitorService;
		/// <summary>
		/// Either this page itself or a COM proxy wrapping it, depending on the interpreter
		/// scenario chosen in Init.
		/// </summary>
		private IEventMonitorNotificationListener _notificationListener;
		/// <summary>
		/// Acts as this page's presenter group, passed to the base Init, and reflects the service's
		/// communication-in-progress flag.
		/// </summary>
		private readonly PresenterGroupHelper _presenterGroupHelper;
		private readonly System.Windows.Forms.SaveFileDialog _saveFileDialog;
		private readonly System.Windows.Forms.Timer _timerEventDecoupler;
		private IContainer components;
		private System.Windows.Forms.Panel panelActiveEvents;
		private System.Windows.Forms.Label labelHeadingActiveEvents;
		private System.Windows.Forms.Panel panelEventHistory;
		private System.Windows.Forms.Label labelHeadingEventHistory;
		private EventListControl eventListActiveEvents;
		private EventListControl eventListEventHistory;
		private System.Windows.Forms.ImageList imageListStatusImages;

		internal EventMonitorPage() {
			InitializeComponent();

			_currentHistoryEntriesToAdd = new Queue<IEventMonitorEntry>();
			_currentHistoryEntryIdsToRemove = new Queue<string>();
			_currentActiveEntryChanges = 0;

			// Created inside components, so disposing components disposes this timer as well; it
			// is started only at the end of Init.
			_timerEventDecoupler = new System.Windows.Forms.Timer(components) {Interval = 200};
			_timerEventDecoupler.Tick += OnTickTimerEventDecoupler;

			_presenterGroupHelper = new PresenterGroupHelper();

			// Default folder is the user's Personal folder; after a successful save it moves to
			// the folder last saved to.
			_saveFileDialog = new System.Windows.Forms.SaveFileDialog {
				DefaultExt = "xml",
				Filter = "XML (*.xml)|*.xml",
				AddExtension = true,
				CheckPathExists = true,
				InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal)
			};
		}

		[SuppressMessage("Microsoft.Security", "CA2119:SealMethodsThatSatisfyPrivateInterfaces",
			Justification="Must be accessible for UI hosting.")]
		public override void Rebuild() { // Must be accessible for UI hosting.
			RefreshContent();
		}

		[SuppressMessage("Microsoft.Security", "CA2119:SealMethodsThatSatisfyPrivateInterfaces",
			Justification="For interface IEventMonitorNotificationListener.")]
		public void OnActiveEventsChanged() { // For interface IEventMonitorNotificationListener.
			// The counter is raised only on the GUI thread, so it never races with the timer tick
			// that lowers it.
			if (Infrastructure.Synchronizer.InvokeRequired) { // marshal back to GUI thread (not only for practical use, but for tool cooperation as well)
				Infrastructure.Synchronizer.BeginInvoke(new Action(OnActiveEventsChanged), null);
				return;
			}

			// A count rather than a flag: three notifications give three rebuilds on three ticks,
			// about 600 ms, unless RefreshActiveEvents resets it first.
			_currentActiveEntryChanges++;
		}

		[SuppressMessage("Microsoft.Security", "CA2119:SealMethodsThatSatisfyPrivateInterfaces",
			Justification="For interface IEventMonitorNotificationListener.")]
		public void OnAddEventHistoryEntry(IEventMonitorEntry newEntry) { // For interface IEventMonitorNotificationListener.
			if (Infrastructure.Synchronizer.InvokeRequired) { // marshal back to GUI thread (not only for practical use, but for tool cooperation as well)
				Infrastructure.Synchronizer.BeginInvoke(new System.Action<IEventMonitorEntry>(OnAddEventHistoryEntry), new object[] {newEntry});
				return;
			}

			// The entry is not shown yet; OnTickTimerEventDecoupler takes one entry off this queue
			// per tick, so five entries take about one second to appear.
			_currentHistoryEntriesToAdd.Enqueue(newEntry);
		}

		[SuppressMessage("Microsoft.Security", "CA2119:SealMethodsThatSatisfyPrivateInterfaces",
			Justification="For interface IEventMonitorNotificationListener.")]
		public void OnCommunicationInProgressChanged() { // For interface IEventMonitorNotificationListener.
			// Unlike the other callbacks this one runs on whatever thread calls it. Setting the
			// flag makes the helper push its new state to its registered listener.
			_presenterGroupHelper.CommunicationInProgress = _eventMonitorService.CommunicationInProgress;
		}

		[SuppressMessage("Microsoft.Security", "CA2119:SealMethodsThatSatisfyPrivateInterfaces",
			Justification="For interface IEventMonitorNotificationListener.")]
		public void OnEnabledChanged() { // For interface IEventMonitorNotificationListener.
			if (Infrastructure.Synchronizer.InvokeRequired) { // marshal back to GUI thread (not only for practical use, but for tool cooperation as well)
				Infrastructure.Synchronizer.BeginInvoke(new Action(OnEnabledChanged), null);
				return;
			}

			// Lets the command sink know that the enabled state changed.
			CommandSink.EventMonitorEnabledStateChanged();
		}

		[SuppressMessage("Microsoft.Security", "CA2119:SealMethodsThatSatisfyPrivateInterfaces",
			Justification="For interface IEventMonitorNotificationListener.")]
		public void OnRemoveEventHistoryEntry(string eventHistoryEntryId) { // For interface IEventMonitorNotificationListener.
			if (Infrastructure.Synchronizer.InvokeRequired) { // marshal back to GUI thread (not only for practical use, but for tool cooperation as well)
				Infrastructure.Synchronizer.BeginInvoke(new System.Action<string>(OnRemoveEventHistoryEntry), new object[] {eventHistoryEntryId});
				return;
			}

			_currentHistoryEntryIdsToRemove.Enqueue(eventHistoryEntryId);
		}

		[SuppressMessage("Microsoft.Security", "CA2119:SealMethodsThatSatisfyPrivateInterfaces",
			Justification="Must be accessible for UI hosting.")]
		public void ClearEventHistory() { // Must be accessible for UI hosting.
			try {
				// Any exception from clearing or reloading is logged and not rethrown, so the page
				// stays usable.
				_eventMonitorService.ClearEventHistory();
				RefreshContent();
			}
			catch (Exception exception) {
				Infrastructure.LoggingService.LogException(exception, GetType().FullName);
			}
		}

		[SuppressMessage("Microsoft.Security", "CA2119:SealMethodsThatSatisfyPrivateInterfaces",
			Justification="Must be accessible for UI hosting.")]
		public bool IsEventMonitorEnabled { // Must be accessible for UI hosting.
			get {
				Debug.Assert(_eventMonitorService != null, "Not using EventMonitorService now.");

				return _eventMonitorService.Enabled;
			}
			set {
				Debug.Assert(_eventMonitorService != null, "Not using EventMonitorService now.");

				try {
					// Only a real change starts or stops the service; setting the current value
					// again does nothing.
					if (_eventMonitorService.Enabled != value) {
						if (value) { // About to enable: make sure we are invoking ourselves before that!
							// Reloads both lists and drops pending queued work before Start, so
							// the display matches the service when new notifications begin to
							// arrive.
							RefreshContent();
							// Now, enabling is safe:
							_eventMonitorService.Start();
						}
						else {
							// Disabling is always safe, since we don't have to wait for our GUI thread here:
							_eventMonitorService.Stop();
						}
					}
				}
				catch (Exception exception) {
					// Failures of Start, Stop or the refresh are logged; the caller sees no
					// exception and can read Enabled to learn the result.
					Infrastructure.LoggingService.LogException(exception, GetType().FullName);
				}
			}
		}

		[SuppressMessage("Microsoft.Security", "CA2119:SealMethodsThatSatisfyPrivateInterfaces",
			Justification="Must be accessible for UI hosting.")]
		[SuppressMessage("Microsoft.Globalization", "CA1303:DoNotPassLiteralsAsLocalizedParameters",
			MessageId="System.Windows.Forms.MessageBox.Show(System.Windows.Forms.IWin32Window,System.String,System.String,System.Windows.Forms.MessageBoxButtons,System.Windows.Forms.MessageBoxIcon)")]
		public void SaveEventHistory() { // Must be accessible for UI hosting.
			try {
				// Returns at once, with no dialog and no save, when the message service forbids
				// opening another dialog.
				if (!Infrastructure.MessageService.CanOpenPrivateDialog) {
					return; // Not Ok to invoke another dialog.
				}

				// Suggested name is the DD file's base name, then "_EventHistory_", then the local
				// time as year-month-day_hour'h'minute'm'second's'. A DD file "Sensor.ddl" gives
				// "Sensor_EventHistory_<timestamp>.xml"; InvariantCulture keeps the digits
				// culture-independent.
				_saveFileDialog.FileName = string.Format(
					CultureInfo.InvariantCulture, "{0}_EventHistory_{1:yyyy-MM-dd_HH'h'mm'm'ss's'}.xml", Path.GetFileNameWithoutExtension(_deviceIdentification.DDFileName), DateTime.Now);
				if (_saveFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK) {
					// Only a confirmed dialog reloads the lists and writes the history to the
					// chosen file; Cancel leaves everything as it was.
					RefreshContent();
					_eventMonitorService.SaveEventHistory(_saveFileDialog.FileName);
					// Remember the new folder:
					_saveFileDialog.InitialDirectory = Path.GetDirectoryName(_saveFileDialog.FileName);
				}
			}
			catch (Exception exception) {
				Infrastructure.LoggingService.LogException(exception, GetType().FullName);
			}
		}

		/// <summary>
		/// Must be called once before any other member that touches _eventMonitorService, since
		/// that field is set only here. The lists stay empty until Rebuild or enabling calls
		/// RefreshContent.
		/// </summary>
		internal void Init(IUserInterfaceInfrastructure infrastructure, IEventMenu menu, IApplicationAreaStatusProvider statusProvider, IApplicationAreaCommandSink commandSink, IDeviceIdentificationInfo deviceIdentification, UserInterfaceFunction function) {
			// Registers _presenterGroupHelper as this page's presenter group with the base class,
			// so the page's item state follows the communication flag.
			Init(infrastructure, _presenterGroupHelper, statusProvider, commandSink, function, null);
			_deviceIdentification = deviceIdentification;
			// In the multi-user scenario the service calls back through a COM proxy that forwards
			// to this page; otherwise it calls this page directly.
			if (Infrastructure.Settings.InterpreterScenario == InterpreterScenario.MultiUserApplication) {
				var comProxy = new EventMonitorNotificationListenerComProxy();
				comProxy.Init(this);
				_notificationListener = comProxy;
			}
			else {
				_notificationListener = this;
			}
			_eventMonitorService = statusProvider.EventMonitorService;
			// From here on the service may call back, possibly from other threads; those calls are
			// marshalled and queued until the timer runs.
			_eventMonitorService.SetNotificationListener(_notificationListener);

			SuspendLayout();

			// One shared image list wrapper, so both event lists resolve the same icon keys to the
			// same indices.
			_eventMonitorEntryImageList = new EventMonitorEntryImageList(imageListStatusImages);

			labelHeadingActiveEvents.Text = Infrastructure.LanguageService.GetText(GetType().FullName + ".ActiveEventsSectionHeading");
			labelHeadingEventHistory.Text = Infrastructure.LanguageService.GetText(GetType().FullName + ".EventHistorySectionHeading");

			eventListActiveEvents.Init(Infrastructure, _eventMonitorEntryImageList);
			// The active list hides the instance and mode columns, while the history list shows
			// them.
			eventListActiveEvents.ShowInstanceColumn = false;
			eventListActiveEvents.ShowModeColumn = false;
			eventListEventHistory.Init(Infrastructure, _eventMonitorEntryImageList);
			eventListEventHistory.ShowInstanceColumn = true;
			eventListEventHistory.ShowModeColumn = true;

			ResumeLayout();

			// Resets pending work just before the timer starts, so the first tick handles only
			// notifications that arrive from now on.
			_currentHistoryEntriesToAdd.Clear();
			_currentHistoryEntryIdsToRemove.Clear();
			_currentActiveEntryChanges = 0;
			_timerEventDecoupler.Start();
		}

		internal override void Terminate() {
			// Before we terminate our dependencies, we have to make sure that our GUI is down:
			_timerEventDecoupler.Stop();
			_timerEventDecoupler.Dispose();
			_saveFileDialog.Dispose();
			_currentHistoryEntriesToAdd.Clear();
			_currentHistoryEntryIdsToRemove.Clear();
			_currentActiveEntryChanges = 0;

			// The listener is detached before Stop, so no further callbacks reach this page during
			// or after shutdown.
			_eventMonitorService.ClearNotificationListener();
			try {
				// Stops the service only if it is running; a failure is logged and teardown goes
				// on.
				if (_eventMonitorService.Enabled) {
					_eventMonitorService.Stop();
				}
			}
			catch (Exception exception) {
				Infrastructure.LoggingService.LogException(exception, GetType().FullName);
			}
			// Set to null only after the timer and listener are gone, because those were the only
			// paths that still used it.
			_eventMonitorService = null;

			// Now, the GUI is down, we can terminate our dependencies:
			eventListActiveEvents.Terminate();
			// The event lists are terminated last, once nothing can add or remove rows any more.
			eventListEventHistory.Terminate();
		}

		// Documented in PageBaseControl.
		protected override void HandleFirstTimeAddedToApplicationArea() {
		}

		/// <summary>
		/// Does at most one active-list rebuild, one history add and one history removal per 200 ms
		/// tick. This keeps the GUI responsive during bursts, at the cost of a visible lag for long
		/// queues.
		/// </summary>
		private void OnTickTimerEventDecoupler(object sender, EventArgs args) {
			// A full rebuild from the service rather than an incremental change, so one pass shows
			// the current active set however many changes led to it.
			if (_currentActiveEntryChanges > 0) {
				eventListActiveEvents.Suspend();
				eventListActiveEvents.ClearAllRows();

				// A null collection leaves the list empty. Entries that are not
				// IEventMonitorEventEntry are skipped, so connection-state entries appear only in
				// the history.
				var activeEvents = _eventMonitorService.ActiveEventsUntyped;
				if (activeEvents != null) {
					foreach (IEventMonitorEntry entry in activeEvents) {
						var eventEntry = entry as IEventMonitorEventEntry;
						if (eventEntry != null) {
							eventListActiveEvents.AddRow(eventEntry);
						}
					}
				}

				eventListActiveEvents.Resume();
				// Lowered by one rather than reset, so each remaining notification still causes
				// one more rebuild on a later tick.
				_currentActiveEntryChanges--;
			}

			if (_currentHistoryEntriesToAdd.Count > 0) {
				// Entries can be event entries or connection-state entries; an entry of neither
				// kind is dequeued and dropped.
				var historyEntry = _currentHistoryEntriesToAdd.Dequeue();
				var eventEntry = historyEntry as IEventMonitorEventEntry;
				if (eventEntry != null) {
					eventListEventHistory.AddRow(eventEntry);
				}
				var eventConnectionState = historyEntry as IEventMonitorConnectionStateEntry;
				if (eventConnectionState != null) {
					eventListEventHistory.AddRow(eventConnectionState);
				}
			}

			if (_currentHistoryEntryIdsToRemove.Count > 0) {
				// Removal runs after the add in the same tick, so an id can be removed in the tick
				// in which its entry was added.
				var eventId = _currentHistoryEntryIdsToRemove.Dequeue();
				eventListEventHistory.RemoveRow(eventId);
			}
		}

		private void RefreshActiveEvents() {
			// Pending rebuild requests are dropped because this rebuild already reflects the
			// service's current active events.
			_currentActiveEntryChanges = 0;
			eventListActiveEvents.Suspend();
			eventListActiveEvents.ClearAllRows();

			var activeEvents = _eventMonitorService.ActiveEventsUntyped;
			if (activeEvents != null) {
				foreach (IEventMonitorEntry entry in activeEvents) {
					var eventEntry = entry as IEventMonitorEventEntry;
					if (eventEntry != null) {
						eventListActiveEvents.AddRow(eventEntry);
					}
				}
			}

			eventListActiveEvents.Resume();
		}

		private void RefreshContent() {
			RefreshActiveEvents();
			RefreshEventHistory();
		}

		private void RefreshEventHistory() {
			// Queued adds and removals are discarded because the full history read below already
			// contains their effect.
			_currentHistoryEntriesToAdd.Clear();
			_currentHistoryEntryIdsToRemove.Clear();
			eventListEventHistory.Suspend();
			eventListEventHistory.ClearAllRows();

			// Unlike the active list, history shows both event entries and connection-state
			// entries; null leaves the list empty.
			var eventHistory = _eventMonitorService.EventHistoryUntyped;
			if (eventHistory != null) {
				foreach (IEventMonitorEntry entry in eventHistory) {
					var eventEntry = entry as IEventMonitorEventEntry;
					if (eventEntry != null) {
						eventListEventHistory.AddRow(eventEntry);
					}
					var eventConnectionState = entry as IEventMonitorConnectionStateEntry;
					if (eventConnectionState != null) {
						eventListEventHistory.AddRow(eventConnectionState);
					}
				}
			}

			eventListEventHistory.Resume();
		}

		/// <summary>
		/// Disposing components also disposes the timer and the status image list, which were both
		/// created inside it.
		/// </summary>
		protected override void Dispose(bool disposing) {
			if (disposing) {
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Lays out the active-events panel docked at the top, 120 pixels high, with the history
		/// panel filling the rest. The heading texts set here are replaced with localized text in
		/// Init. The image list keys 0–12 are the keys that EventMonitorEntryImageList looks up.
		/// </summary>
		private void InitializeComponent() {
			components = new Container();
			var resources = new ComponentResourceManager(typeof(EventMonitorPage));
			panelActiveEvents = new System.Windows.Forms.Panel();
			labelHeadingActiveEvents = new System.Windows.Forms.Label();
			panelEventHistory = new System.Windows.Forms.Panel();
			labelHeadingEventHistory = new System.Windows.Forms.Label();
			eventListEventHistory = new EventListControl();
			eventListActiveEvents = new EventListControl();
			imageListStatusImages = new System.Windows.Forms.ImageList(components);
			panelActiveEvents.SuspendLayout();
			panelEventHistory.SuspendLayout();
			SuspendLayout();
			// 
			// panelActiveEvents
			// 
			panelActiveEvents.Controls.Add(eventListActiveEvents);
			panelActiveEvents.Controls.Add(labelHeadingActiveEvents);
			panelActiveEvents.Dock = System.Windows.Forms.DockStyle.Top;
			panelActiveEvents.Location = new System.Drawing.Point(3, 0);
			panelActiveEvents.Name = "panelActiveEvents";
			panelActiveEvents.Size = new System.Drawing.Size(394, 120);
			panelActiveEvents.TabIndex = 2;
			// 
			// eventListActiveEvents
			// 
			eventListActiveEvents.Dock = System.Windows.Forms.DockStyle.Fill;
			eventListActiveEvents.Location = new System.Drawing.Point(0, 23);
			eventListActiveEvents.Name = "eventListActiveEvents";
			eventListActiveEvents.Size = new System.Drawing.Size(394, 97);
			eventListActiveEvents.TabIndex = 7;
			// 
			// labelHeadingActiveEvents
			// 
			labelHeadingActiveEvents.Dock = System.Windows.Forms.DockStyle.Top;
			labelHeadingActiveEvents.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			labelHeadingActiveEvents.Location = new System.Drawing.Point(0, 0);
			labelHeadingActiveEvents.Name = "labelHeadingActiveEvents";
			labelHeadingActiveEvents.Size = new System.Drawing.Size(394, 23);
			labelHeadingActiveEvents.TabIndex = 6;
			labelHeadingActiveEvents.Text = "XXXActive events";
			// 
			// panelEventHistory
			// 
			panelEventHistory.Controls.Add(eventListEventHistory);
			panelEventHistory.Controls.Add(labelHeadingEventHistory);
			panelEventHistory.Dock = System.Windows.Forms.DockStyle.Fill;
			panelEventHistory.Location = new System.Drawing.Point(3, 120);
			panelEventHistory.Name = "panelEventHistory";
			panelEventHistory.Padding = new System.Windows.Forms.Padding(0, 10, 0, 0);
			panelEventHistory.Size = new System.Drawing.Size(394, 277);
			panelEventHistory.TabIndex = 3;
			// 
			// labelHeadingEventHistory
			// 
			labelHeadingEventHistory.Dock = System.Windows.Forms.DockStyle.Top;
			labelHeadingEventHistory.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			labelHeadingEventHistory.Location = new System.Drawing.Point(0, 10);
			labelHeadingEventHistory.Name = "labelHeadingEventHistory";
			labelHeadingEventHistory.Size = new System.Drawing.Size(394, 23);
			labelHeadingEventHistory.TabIndex = 8;
			labelHeadingEventHistory.Text = "XXXEvent history";
			// 
			// eventListEventHistory
			// 
			eventListEventHistory.Dock = System.Windows.Forms.DockStyle.Fill;
			eventListEventHistory.Location = new System.Drawing.Point(0, 33);
			eventListEventHistory.Name = "eventListEventHistory";
			eventListEventHistory.Size = new System.Drawing.Size(394, 244);
			eventListEventHistory.TabIndex = 9;
			// 
			// imageListStatusImages
			// 
			imageListStatusImages.ImageStream = ((System.Windows.Forms.ImageListStreamer) (resources.GetObject("imageListStatusImages.ImageStream")));
			imageListStatusImages.TransparentColor = System.Drawing.Color.Transparent;
			imageListStatusImages.Images.SetKeyName(0, "EventMonitor_ConnectionState_Connected.ico");
			imageListStatusImages.Images.SetKeyName(1, "EventMonitor_ConnectionState_Connecting.ico");
			imageListStatusImages.Images.SetKeyName(2, "EventMonitor_ConnectionState_Disconnected.ico");
			imageListStatusImages.Images.SetKeyName(3, "EventMonitor_ConnectionState_Disconnecting.ico");
			imageListStatusImages.Images.SetKeyName(4, "EventMonitor_ConnectionState_Disturbed.ico");
			imageListStatusImages.Images.SetKeyName(5, "EventMonitor_ConnectionState_StandBy.ico");
			imageListStatusImages.Images.SetKeyName(6, "EventMonitor_EventsMode_Appear.ico");
			imageListStatusImages.Images.SetKeyName(7, "EventMonitor_EventsMode_Disappear.ico");
			imageListStatusImages.Images.SetKeyName(8, "EventMonitor_EventsMode_Singleshot.ico");
			imageListStatusImages.Images.SetKeyName(9, "EventMonitor_EventsState_ActiveErrors.ico");
			imageListStatusImages.Images.SetKeyName(10, "EventMonitor_EventsState_ActiveMessages.ico");
			imageListStatusImages.Images.SetKeyName(11, "EventMonitor_EventsState_ActiveWarnings.ico");
			imageListStatusImages.Images.SetKeyName(12, "EventMonitor_EventsState_NoEvents.ico");
			// 
			// EventMonitorPage
			// 
			AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			BackColor = System.Drawing.SystemColors.Control;
			Controls.Add(panelEventHistory);
			Controls.Add(panelActiveEvents);
			Name = "EventMonitorPage";
			Padding = new System.Windows.Forms.Padding(3, 0, 3, 3);
			Size = new System.Drawing.Size(400, 400);
			panelActiveEvents.ResumeLayout(false);
			panelEventHistory.ResumeLayout(false);
			ResumeLayout(false);
		}

		#region Nested type: PresenterGroupHelper

		/// <summary>
		/// Minimal presenter group with no children and no items, read-only and never locked. Its
		/// only changing state is the communication flag: Unknown while communication is in
		/// progress, OK otherwise.
		/// </summary>
		private class PresenterGroupHelper : IItemPresenterGroup, IItemPresenter {
			private bool _communicationInProgress;
			private IPresenterNotificationListener _listener;

			[SuppressMessage("Microsoft.Security", "CA2119:SealMethodsThatSatisfyPrivateInterfaces",
				Justification="For interface IItemPresenter.")]
			ItemAccessRights IItemPresenter.AccessRights { // For interface IItemPresenter.
				get {
					// The page's presenter is always read-only.
					return ItemAccessRights.ReadOnly;
				}
			}

			[SuppressMessage("Microsoft.Security", "CA2119:SealMethodsThatSatisfyPrivateInterfaces",
				Justification="For interface IItemPresenter.")]
			string IItemPresenter.GetAdditionalInfo(string infoId) { // For interface IItemPresenter.
				return string.Empty;
			}

			[SuppressMessage("Microsoft.Security", "CA2119:SealMethodsThatSatisfyPrivateInterfaces",
				Justification="For interface IItemPresenter.")]
			public string GetHelpText(HelpScope helpScope) { // For interface IItemPresenter.
				return string.Empty;
			}

			[SuppressMessage("Microsoft.Security", "CA2119:SealMethodsThatSatisfyPrivateInterfaces",
				Justification="For interface IItemPresenter.")]
			string IItemPresenter.Id { // For interface IItemPresenter.
				get {
					return string.Empty;
				}
			}

			[SuppressMessage("Microsoft.Security", "CA2119:SealMethodsThatSatisfyPrivateInterfaces",
				Justification="For interface IItemPresenter.")]
			public bool IsAccessLocked { // For interface IItemPresenter.
				get {
					return false;
				}
			}

			[SuppressMessage("Microsoft.Security", "CA2119:SealMethodsThatSatisfyPrivateInterfaces",
				Justification="For interface IItemPresenter.")]
			string IItemPresenter.Name { // For interface IItemPresenter.
				get {
					return string.Empty;
				}
			}

			[SuppressMessage("Microsoft.Security", "CA2119:SealMethodsThatSatisfyPrivateInterfaces",
				Justification="For interface IItemPresenter.")]
			void IItemPresenter.RegisterAccessor(IPresenterAccessor accessor) { // For interface IItemPresenter.
			}

			[SuppressMessage("Microsoft.Security", "CA2119:SealMethodsThatSatisfyPrivateInterfaces",
				Justification="For interface IItemPresenter.")]
			void IItemPresenter.RegisterPresenterNotificationListener(IPresenterNotificationListener listener) { // For interface IItemPresenter.
				// Holds a single listener; registering again replaces the previous one.
				_listener = listener;
			}

			[SuppressMessage("Microsoft.Security", "CA2119:SealMethodsThatSatisfyPrivateInterfaces",
				Justification="For interface IItemPresenter.")]
			ItemState IItemPresenter.State { // For interface IItemPresenter.
				get {
					// Maps the flag onto the item state that CommunicationInProgress pushes to the
					// listener.
					return CommunicationInProgress ? ItemState.Unknown : ItemState.OK;
				}
			}

			[SuppressMessage("Microsoft.Security", "CA2119:SealMethodsThatSatisfyPrivateInterfaces",
				Justification="For interface IItemPresenter.")]
			void IItemPresenter.UnregisterAccessor(IPresenterAccessor accessor) { // For interface IItemPresenter.
			}

			[SuppressMessage("Microsoft.Security", "CA2119:SealMethodsThatSatisfyPrivateInterfaces",
				Justification="For interface IItemPresenter.")]
			void IItemPresenter.UnregisterPresenterNotificationListener(IPresenterNotificationListener listener) { // For interface IItemPresenter.
				// Clears the held listener whichever listener is passed in.
				_listener = null;
			}

			[SuppressMessage("Microsoft.Security", "CA2119:SealMethodsThatSatisfyPrivateInterfaces",
				Justification="For interface IItemPresenter.")]
			bool IItemPresenter.IsWritableItemWithInvalidState { // For interface IItemPresenter.
				get {
					return false;
				}
			}

			[SuppressMessage("Microsoft.Security", "CA2119:SealMethodsThatSatisfyPrivateInterfaces",
				Justification="For interface IItemPresenter.")]
			bool IItemPresenter.IsItemWithValueDifferentFromDevice { // For interface IItemPresenter.
				get {
					return false;
				}
			}

			[SuppressMessage("Microsoft.Security", "CA2119:SealMethodsThatSatisfyPrivateInterfaces",
				Justification="For interface IItemPresenterGroup.")]
			bool IItemPresenterGroup.Active { // For interface IItemPresenterGroup.
				get {
					return true;
				}
			}

			[SuppressMessage("Microsoft.Security", "CA2119:SealMethodsThatSatisfyPrivateInterfaces",
				Justification="For interface IItemPresenterGroup.")]
			IItemPresenterGroupCollection IItemPresenterGroup.ChildPresenterGroups { // For interface IItemPresenterGroup.
				get {
					// No child groups, no ordered children and no presenters: each of these
					// collections is reported as null, not as empty.
					return null;
				}
			}

			[SuppressMessage("Microsoft.Security", "CA2119:SealMethodsThatSatisfyPrivateInterfaces",
				Justification="For interface IItemPresenterGroup.")]
			bool IItemPresenterGroup.HasItemsWithCyclicReadRecommendation() { // For interface IItemPresenterGroup.
				return false;
			}

			[SuppressMessage("Microsoft.Security", "CA2119:SealMethodsThatSatisfyPrivateInterfaces",
				Justification="For interface IItemPresenterGroup.")]
			IItemPresenterCollection IItemPresenterGroup.OrderedChildPresenterGroupsAndPresenters { // For interface IItemPresenterGroup.
				get {
					return null;
				}
			}

			[SuppressMessage("Microsoft.Security", "CA2119:SealMethodsThatSatisfyPrivateInterfaces",
				Justification="For interface IItemPresenterGroup.")]
			IItemPresenterGroup IItemPresenterGroup.ParentPresenterGroup { // For interface IItemPresenterGroup.
				get {
					return null;
				}
			}

			[SuppressMessage("Microsoft.Security", "CA2119:SealMethodsThatSatisfyPrivateInterfaces",
				Justification="For interface IItemPresenterGroup.")]
			IItemPresenterCollection IItemPresenterGroup.Presenters { // For interface IItemPresenterGroup.
				get {
					return null;
				}
			}

			/// <summary>
			/// Set only from OnCommunicationInProgressChanged. Each set notifies the listener, if
			/// any, even when the value does not change.
			/// </summary>
			internal bool CommunicationInProgress {
				get { return _communicationInProgress; }
				set {
					_communicationInProgress = value;
					if (_listener != null) {
						// Passes the state computed from the new flag together with an empty
						// string.
						_listener.OnItemStateChanged(((IItemPresenter)this).State, string.Empty);
					}
				}
			}
		}

		#endregion
	}
}
