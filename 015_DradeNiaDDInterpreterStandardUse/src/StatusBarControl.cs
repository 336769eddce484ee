/*
 * Shows device status in a status strip: connection state, communication activity, data source and
 * target, summarized item state, process data state, events state, and a progress bar with a
 * cancel split button. Init stores the infrastructure, status provider and command sink,
 * subscribes OnStatusChanged to the provider's StatusChanged event, localizes the cancel texts,
 * then replays every StatusChangeKind once so all indicators start filled. OnStatusChanged picks
 * Update methods by the kind of change, and each reads the provider's current values to choose an
 * image and localized text. The StatusCustomization values set through IStatusBarCustomization
 * decide label visibility and whether each update runs at all. Terminate unsubscribes and clears
 * the references, after which events and cancel clicks are ignored.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using BasicComponents.BasicDeviceModel.Communication;
using BasicComponents.BasicDeviceModel.Presentation;
using DradeNia.DDInterpreter.BusinessLogic;
using DradeNia.DDInterpreter.BusinessLogic.UserInterfaceSupport;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Presentation;

namespace DradeNia.DDInterpreter.StandardUserInterfaces
{
	/// <summary>
	///	Standard UI: Status bar control.
	/// </summary>
	internal class StatusBarControl : UserControl, IStatusBarCustomization
	{
		#region Private fields

		/// <summary>
		/// Receives cancel requests from both cancel controls; it is null before Init and after
		/// Terminate, which OnClickButtonCancel checks.
		/// </summary>
		private IStatusBarCommandSink		_commandSink;
		private StatusCustomization			_communicationInProgressCustomization;
		/// <summary>
		/// Counts status change events; while communication is in progress, the summarized, process
		/// data and events indicators are refreshed only when this count reaches a multiple of 10,
		/// after which it is reset to 0.
		/// </summary>
		private int							_communicationRepaintLimiter;
		private StatusCustomization			_connectionStateCustomization;
		private StatusCustomization			_currentDataSourceAndTargetCustomization;
		private StatusCustomization			_currentEventsStateCustomization;
		private StatusCustomization			_currentProcessDataStateCustomization;
		private StatusCustomization			_currentSummarizedItemStateCustomization;
		/// <summary>
		/// Keeps the control's own resources from being disposed twice when Dispose runs more than
		/// once.
		/// </summary>
		private bool						_disposed;
		/// <summary>
		/// Supplies the LanguageService for all texts and the ForceSafeMode flag read by
		/// UpdateDataSourceAndTarget.
		/// </summary>
		private IUserInterfaceInfrastructure _infrastructure;
		/// <summary>
		/// Only decides whether UpdateCancelAndProgressbar runs; no label visibility is tied to it.
		/// </summary>
		private StatusCustomization			_progressIndicatorAndCancelCustomization;
		/// <summary>
		/// Created in Init and disposed in Dispose, so it is null if Init never ran.
		/// </summary>
		private StatusBarImages				_statusBarImages;
		/// <summary>
		/// Source of every displayed state; being null outside the Init..Terminate span is what
		/// makes OnStatusChanged return early.
		/// </summary>
		private IStatusBarExtendedStatusProvider _statusProvider;

		#endregion
		#region Private/protected UI components

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.StatusStrip statusStrip;
		private System.Windows.Forms.ToolStripStatusLabel toolStripStatusConnectionState;
		private System.Windows.Forms.ToolStripStatusLabel toolStripStatusCommunicationInProgress;
		private System.Windows.Forms.ToolStripStatusLabel toolStripStatusDataSourceAndTarget;
		private System.Windows.Forms.ToolStripStatusLabel toolStripStatusSummarizedItemState;
		private System.Windows.Forms.ToolStripStatusLabel toolStripStatusProcessDataState;
		private System.Windows.Forms.ToolStripStatusLabel toolStripStatusEventsState;
		/// <summary>
		/// Spring is true and its text is transparent, so it takes up the remaining width and
		/// pushes the progress bar and cancel button to the right end of the strip.
		/// </summary>
		private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel1;
		private System.Windows.Forms.ToolStripProgressBar toolStripProgressBarProgress;
		private System.Windows.Forms.ToolStripSplitButton toolStripSplitButtonCancel;
		private System.Windows.Forms.ToolStripMenuItem ToolStripMenuItemCancel;

		#endregion

		#region IStatusBarCustomization

		StatusCustomization IStatusBarCustomization.CommunicationInProgressCustomization
		{
			get
			{
				return this._communicationInProgressCustomization;
			}
			// Storing the value and applying it to the label at once means the customization can
			// be changed at any time, not just before Init; the other label setters below follow
			// the same pattern.
			set
			{
				this._communicationInProgressCustomization = value;
				this.CustomizeLabel(this._communicationInProgressCustomization, this.toolStripStatusCommunicationInProgress);
			}
		}

		StatusCustomization IStatusBarCustomization.ConnectionStateCustomization
		{
			get
			{
				return this._connectionStateCustomization;
			}
			set
			{
				this._connectionStateCustomization = value;
				this.CustomizeLabel(this._connectionStateCustomization, this.toolStripStatusConnectionState);
			}
		}

		StatusCustomization IStatusBarCustomization.CurrentDataSourceAndTargetCustomization
		{
			get
			{
				return this._currentDataSourceAndTargetCustomization;
			}
			set
			{
				this._currentDataSourceAndTargetCustomization = value;
				this.CustomizeLabel(this._currentDataSourceAndTargetCustomization, this.toolStripStatusDataSourceAndTarget);
			}
		}

		StatusCustomization IStatusBarCustomization.CurrentEventsStateCustomization
		{
			get
			{
				return this._currentEventsStateCustomization;
			}
			set
			{
				this._currentEventsStateCustomization = value;
				this.CustomizeLabel(this._currentEventsStateCustomization, this.toolStripStatusEventsState);
			}
		}

		StatusCustomization IStatusBarCustomization.CurrentProcessDataStateCustomization
		{
			get
			{
				return this._currentProcessDataStateCustomization;
			}
			set
			{
				this._currentProcessDataStateCustomization = value;
				this.CustomizeLabel(this._currentProcessDataStateCustomization, this.toolStripStatusProcessDataState);
			}
		}

		StatusCustomization IStatusBarCustomization.CurrentSummarizedItemStateCustomization
		{
			get
			{
				return this._currentSummarizedItemStateCustomization;
			}
			set
			{
				this._currentSummarizedItemStateCustomization = value;
				this.CustomizeLabel(this._currentSummarizedItemStateCustomization, this.toolStripStatusSummarizedItemState);
			}
		}

		StatusCustomization IStatusBarCustomization.ProgressIndicatorAndCancelCustomization
		{
			get
			{
				return this._progressIndicatorAndCancelCustomization;
			}
			// Unlike the label setters, this one does not call CustomizeLabel, so assigning it
			// leaves the progress bar and cancel button visibility as they are.
			set
			{
				this._progressIndicatorAndCancelCustomization = value;
			}
		}

		#endregion

		#region Constructor

		/// <summary>
		/// Only builds the child controls; Init must be called before the control can show or
		/// receive any status.
		/// </summary>
		internal StatusBarControl()
		{
			InitializeComponent();
		}

		#endregion

		#region Internal methods

		/// <summary>
		/// Standard UI: Initialize the status bar control
		/// </summary>
		/// <param name="infrastructure"></param>
		/// <param name="statusProvider"></param>
		/// <param name="commandSink"></param>
		internal void Init(IUserInterfaceInfrastructure infrastructure, IStatusBarExtendedStatusProvider statusProvider, IStatusBarCommandSink commandSink)
		{
			//Subscriptions
			this._infrastructure = infrastructure;
			// The fields are assigned before subscribing, so the handler already sees a non-null
			// provider when it is first raised.
			this._statusProvider = statusProvider;
			this._commandSink = commandSink;
			// The provider holds a reference to this control through this handler until Terminate
			// removes it.
			this._statusProvider.StatusChanged += this.OnStatusChanged; // subscription

			//Internals init
			this._statusBarImages = new StatusBarImages();

			//Initialize the cancel button
			this.toolStripSplitButtonCancel.Text = infrastructure.LanguageService.GetText(this.GetType().FullName + ".CancelButton");
			// The split button and its menu item get the same localized caption and tooltip, so
			// both read alike to the user.
			this.ToolStripMenuItemCancel.Text = infrastructure.LanguageService.GetText(this.GetType().FullName + ".CancelButton");
			this.toolStripSplitButtonCancel.ToolTipText = infrastructure.LanguageService.GetText(this.GetType().FullName + ".CancelButtonToolTip");
			this.ToolStripMenuItemCancel.ToolTipText = infrastructure.LanguageService.GetText(this.GetType().FullName + ".CancelButtonToolTip");

			//Init indicators
			foreach (StatusChangeKind kindOfStatus in Enum.GetValues(typeof(StatusChangeKind)))
			{
				// Replaying each kind with a null sender and empty Details brings all indicators
				// in line with the provider right after Init. For CancelBtnInfoChanged, the empty
				// Details fails to parse, which gives progress 100 and hides the progress bar and
				// cancel button.
				this.OnStatusChanged(null, new StatusBarStatusChangedEventArgs(kindOfStatus, string.Empty));
			}
		}

		/// <summary>
		/// Expects Init to have run, because it uses _statusProvider without a null check.
		/// </summary>
		internal void Terminate()
		{
			//Remove subscriptions
			this._statusProvider.StatusChanged -= this.OnStatusChanged;
			
			//Internal clean up
			this._commandSink = null;
			// With the provider cleared, any late OnStatusChanged call returns at once; with the
			// sink cleared, cancel clicks do nothing.
			this._statusProvider = null;
			this._infrastructure = null;
		}

		#endregion

		#region Protected methods (from Control)

		/// <summary>
		/// The _disposed flag makes repeated calls skip the control's own cleanup, while
		/// base.Dispose still runs every time. Images and components are released only on the
		/// disposing path.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (this._disposed == false)
			{
				if (disposing)
				{
					if (this.components != null)
					{
						this.components.Dispose();
					}
					// _statusBarImages is null when Init was never called.
					if (_statusBarImages != null)
						_statusBarImages.Dispose();
				}
				this._disposed = true;
			}
			base.Dispose(disposing);
		}

		#endregion

		#region Private functions

		/// <summary>
		/// Disabled hides and disables the item, Enabled shows and enables it, EnabledButNotVisible
		/// hides it and keeps it enabled, so it is still updated. Any other value leaves the item
		/// unchanged.
		/// </summary>
		private void CustomizeLabel(StatusCustomization customization, ToolStripItem itemToCustomize)
		{
			switch (customization)
			{
				case StatusCustomization.Disabled:
					itemToCustomize.Visible = false;
					itemToCustomize.Enabled = false;
					break;
				case StatusCustomization.Enabled:
					itemToCustomize.Visible = true;
					itemToCustomize.Enabled = true;
					break;
				case StatusCustomization.EnabledButNotVisible:
					itemToCustomize.Visible = false;
					itemToCustomize.Enabled = true;
					break;
			}			
		}

		/// <summary>
		/// Inform command service about cancel button clicked.
		/// </summary>
		private void OnClickButtonCancel(object sender, EventArgs e)
		{
			// Clicks before Init or after Terminate find no sink and are ignored.
			if (this._commandSink != null)
			{
				this._commandSink.CancelCurrentCommunicationTask();
			}
		}

		/// <summary>
		/// Update the status indicators.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="eventArgs"></param>
		private void OnStatusChanged(object sender, StatusBarStatusChangedEventArgs eventArgs)
		{
			// Stops updates after Terminate, when the control no longer has state to read.
			if (this._statusProvider == null)
			{
				return;
			}

			// Used as the prefix of localization keys, for example the full type name plus
			// ".ConnectionState_Connected".
			string typeName = this.GetType().FullName;

			//Always update train of connection
			if (eventArgs.KindOfChange == StatusChangeKind.ConnectionChangedExtended)
			{
				// The connection and data source labels are refreshed only for this kind of
				// change; the initial replay in Init also covers them.
				this.UpdateConnectionState(typeName);
				this.UpdateDataSourceAndTarget(typeName);
			}

			if (eventArgs.KindOfChange == StatusChangeKind.CancelBtnInfoChanged)
			{
				// The event's Details carries the progress as text.
				this.UpdateCancelAndProgressbar(eventArgs);
			}

			//Communication repaint limit and update
			bool communicationInProgress = this._statusProvider.CommunicationInProgress;
			// Incremented for every event, whatever its kind, so the throttle counts all traffic
			// during communication.
			this._communicationRepaintLimiter++;

			// The in-progress label changes only on its own kind, but the flag read above also
			// drives the throttle below.
			if (eventArgs.KindOfChange == StatusChangeKind.CommunicationInProgressChanged)
			{
				this.UpdateCommunicationInProgress(communicationInProgress);
			}
			//Update only roughly when communication is performed.
			if (communicationInProgress == false ||
				this._communicationRepaintLimiter % 10 == 0)
			{
				// Example: while communicating, events 1 to 9 skip the refresh; on the 10th the
				// count is 10, 10 % 10 is 0, so the indicators refresh and the count restarts.
				// When not communicating, every event refreshes them.
				this._communicationRepaintLimiter = 0;

				// These three read the provider directly and ignore the event's kind, so any event
				// that passes the throttle refreshes all of them.
				this.UpdateSummarizedItemState();
				this.UpdateProcessDataState();
				this.UpdateEventsState();
			}
		}

		private void UpdateCancelAndProgressbar(StatusBarStatusChangedEventArgs eventArgs)
		{
			if (this._progressIndicatorAndCancelCustomization != StatusCustomization.Disabled)
			{
				uint progress;
				// Details that are not a non-negative whole number, such as empty, text or
				// negative values, fall back to 100, which hides the bar and the button.
				if (UInt32.TryParse(eventArgs.Details, out progress) == false)
				{
					progress = 100;
				}
				if (progress > 100)
				{
					// Values from 101 upward throw out of this event handler, back to whoever
					// raised the event or to Init's replay.
					throw new ArgumentOutOfRangeException("eventArgs");
				}

				// Example: Details "42" shows the bar at 42 and the cancel button; "100" hides
				// both.
				bool visible = (progress != 100);
				this.toolStripProgressBarProgress.Visible = visible;
				if (visible == false)
				{
					// Closes an open cancel drop-down first, so no menu stays open for a button
					// that is about to disappear.
					this.toolStripSplitButtonCancel.DropDown.Close();
				}
				this.toolStripSplitButtonCancel.Visible = visible;
				// The value is set even when hidden; the parsed range of 0 to 100 fits the
				// progress bar's default Minimum and Maximum.
				this.toolStripProgressBarProgress.Value = (int)progress;
			}
		}

		private void UpdateCommunicationInProgress(bool communicationInProgress)
		{
			// When Disabled, the label keeps whatever it last showed.
			if (this._communicationInProgressCustomization != StatusCustomization.Disabled)
			{
				if (communicationInProgress)
				{
					// Activity is shown by image alone; the text is cleared so the designer
					// placeholder does not remain.
					this.toolStripStatusCommunicationInProgress.Image = this._statusBarImages.StatusBarCommunicationInProgress;
					this.toolStripStatusCommunicationInProgress.Text = string.Empty;
				}
				else
				{
					this.toolStripStatusCommunicationInProgress.Image = null;
					this.toolStripStatusCommunicationInProgress.Text = string.Empty;
					// Restarting the count when communication ends makes the next session begin
					// throttling from zero.
					this._communicationRepaintLimiter = 0;
				}
			}

		}

		private void UpdateConnectionState(string typeName)
		{
			if (this._connectionStateCustomization != StatusCustomization.Disabled)
			{
				// Each known state gets its own image and localized text; Initialized and any
				// unknown value clear both.
				switch (this._statusProvider.CurrentConnectionState)
				{
					case ConnectionState.Disconnected: this.toolStripStatusConnectionState.Image = this._statusBarImages.StatusBarConnectionStateDisconnected; this.toolStripStatusConnectionState.Text = this._infrastructure.LanguageService.GetText(typeName + ".ConnectionState_Disconnected"); break;
					case ConnectionState.StandBy: this.toolStripStatusConnectionState.Image = this._statusBarImages.StatusBarConnectionStateStandBy; this.toolStripStatusConnectionState.Text = this._infrastructure.LanguageService.GetText(typeName + ".ConnectionState_StandBy"); break;
					case ConnectionState.Connecting: this.toolStripStatusConnectionState.Image = this._statusBarImages.StatusBarConnectionStateConnecting; this.toolStripStatusConnectionState.Text = this._infrastructure.LanguageService.GetText(typeName + ".ConnectionState_Connecting"); break;
					case ConnectionState.Connected: this.toolStripStatusConnectionState.Image = this._statusBarImages.StatusBarConnectionStateConnected; this.toolStripStatusConnectionState.Text = this._infrastructure.LanguageService.GetText(typeName + ".ConnectionState_Connected"); break;
					case ConnectionState.Disconnecting: this.toolStripStatusConnectionState.Image = this._statusBarImages.StatusBarConnectionStateDisconnecting; this.toolStripStatusConnectionState.Text = this._infrastructure.LanguageService.GetText(typeName + ".ConnectionState_Disconnecting"); break;
					case ConnectionState.Disturbed: this.toolStripStatusConnectionState.Image = this._statusBarImages.StatusBarConnectionStateDisturbed; this.toolStripStatusConnectionState.Text = this._infrastructure.LanguageService.GetText(typeName + ".ConnectionState_Disturbed"); break;
					case ConnectionState.Initialized:
					default:
						this.toolStripStatusConnectionState.Image = null;
						this.toolStripStatusConnectionState.Text = string.Empty;
						break;
				}
			}
		}

		private void UpdateDataSourceAndTarget(string typeName)
		{
			if (this._currentDataSourceAndTargetCustomization != StatusCustomization.Disabled)
			{
				DataSourceAndTarget target = this._statusProvider.CurrentDataSourceAndTarget;
				// In forced safe mode, unlocked data sets are shown as locked. For example,
				// OnlineDataSet is shown as OnlineDataSetLocked, and values already locked stay as
				// they are.
				if (this._infrastructure.ForceSafeMode)
				{
					switch (target)
					{
						case DataSourceAndTarget.OfflineDataSet: target = DataSourceAndTarget.OfflineDataSetLocked; break;
						case DataSourceAndTarget.OnlineDataSet: target = DataSourceAndTarget.OnlineDataSetLocked; break;
					}
				}

				// The label's text comes from a key built from the type name plus the chosen
				// target; values outside the four data set cases clear the label.
				switch (target)
				{
					case DataSourceAndTarget.OfflineDataSet: this.toolStripStatusDataSourceAndTarget.Image = this._statusBarImages.StatusBarDataSourceAndTargetOfflineDataSet; this.toolStripStatusDataSourceAndTarget.Text = this._infrastructure.LanguageService.GetText(typeName + ".DataSourceAndTarget_OfflineDataSet"); break;
					case DataSourceAndTarget.OfflineDataSetLocked: this.toolStripStatusDataSourceAndTarget.Image = this._statusBarImages.StatusBarDataSourceAndTargetDataOfflineSetLocked; this.toolStripStatusDataSourceAndTarget.Text = this._infrastructure.LanguageService.GetText(typeName + ".DataSourceAndTarget_OfflineDataSetLocked"); break;
					case DataSourceAndTarget.OnlineDataSet: this.toolStripStatusDataSourceAndTarget.Image = this._statusBarImages.StatusBarDataSourceAndTargetOnlineDataSet; this.toolStripStatusDataSourceAndTarget.Text = this._infrastructure.LanguageService.GetText(typeName + ".DataSourceAndTarget_OnlineDataSet"); break;
					case DataSourceAndTarget.OnlineDataSetLocked: this.toolStripStatusDataSourceAndTarget.Image = this._statusBarImages.StatusBarDataSourceAndTargetOnlineDataSetLocked; this.toolStripStatusDataSourceAndTarget.Text = this._infrastructure.LanguageService.GetText(typeName + ".DataSourceAndTarget_OnlineDataSetLocked"); break;
					default:
						this.toolStripStatusDataSourceAndTarget.Image = null;
						this.toolStripStatusDataSourceAndTarget.Text = string.Empty;
						break;
				}
			}
		}

		private void UpdateEventsState()
		{
			if (this._currentEventsStateCustomization != StatusCustomization.Disabled)
			{
				// The events state is shown by image only; Undefined and unknown values clear the
				// label.
				switch (this._statusProvider.CurrentEventsState)
				{
					case EventsState.Undefined: this.toolStripStatusEventsState.Image = null; this.toolStripStatusEventsState.Text = string.Empty; break;
					case EventsState.NoEvents: this.toolStripStatusEventsState.Image = this._statusBarImages.StatusBarEventsStateNoEvents; this.toolStripStatusEventsState.Text = string.Empty; break;
					case EventsState.ActiveMessages: this.toolStripStatusEventsState.Image = this._statusBarImages.StatusBarEventsStateActiveMessages; this.toolStripStatusEventsState.Text = string.Empty; break;
					case EventsState.ActiveWarnings: this.toolStripStatusEventsState.Image = this._statusBarImages.StatusBarEventsStateActiveWarnings; this.toolStripStatusEventsState.Text = string.Empty; break;
					case EventsState.ActiveErrors: this.toolStripStatusEventsState.Image = this._statusBarImages.StatusBarEventsStateActiveErrors; this.toolStripStatusEventsState.Text = string.Empty; break;
					default:
						this.toolStripStatusEventsState.Image = null;
						this.toolStripStatusEventsState.Text = string.Empty;
						break;
				}
			}
		}

		private void UpdateProcessDataState()
		{
			if (this._currentProcessDataStateCustomization != StatusCustomization.Disabled)
			{
				// Valid and Invalid each get an image; Undefined and unknown values clear the
				// label.
				switch (this._statusProvider.CurrentProcessDataState)
				{
					case ProcessDataState.Undefined: this.toolStripStatusProcessDataState.Image = null; this.toolStripStatusProcessDataState.Text = string.Empty; break;
					case ProcessDataState.Valid: this.toolStripStatusProcessDataState.Image = this._statusBarImages.StatusBarProcessDataStateValid; this.toolStripStatusProcessDataState.Text = string.Empty; break;
					case ProcessDataState.Invalid: this.toolStripStatusProcessDataState.Image = this._statusBarImages.StatusBarProcessDataStateInvalid; this.toolStripStatusProcessDataState.Text = string.Empty; break;
					default:
						this.toolStripStatusProcessDataState.Image = null;
						this.toolStripStatusProcessDataState.Text = string.Empty;
						break;
				}
			}
		}

		private void UpdateSummarizedItemState()
		{
			if (this._currentSummarizedItemStateCustomization != StatusCustomization.Disabled)
			{
				// The image for each state is chosen by this switch alone;
				// NoSummarisedItemsDetected and unknown values clear the label.
				switch (this._statusProvider.CurrentSummarizedItemState)
				{
					case SummarizedItemState.NoSummarisedItemsDetected: this.toolStripStatusSummarizedItemState.Image = null; this.toolStripStatusSummarizedItemState.Text = string.Empty; break;
					case SummarizedItemState.HasParametersDifferentToDevice: this.toolStripStatusSummarizedItemState.Image = this._statusBarImages.StatusBarSummarizedItemStateChanged; this.toolStripStatusSummarizedItemState.Text = string.Empty; break;
					case SummarizedItemState.HasInvalidParameterValues: this.toolStripStatusSummarizedItemState.Image = this._statusBarImages.StatusBarSummarizedItemStateInvalid; this.toolStripStatusSummarizedItemState.Text = string.Empty; break;
					case SummarizedItemState.HasParametersDifferentToDataSource: this.toolStripStatusSummarizedItemState.Image = this._statusBarImages.StatusBarSummarizedItemStateDifferentFromDevice; this.toolStripStatusSummarizedItemState.Text = string.Empty; break;
					default:
						this.toolStripStatusSummarizedItemState.Image = null;
						this.toolStripStatusSummarizedItemState.Text = string.Empty;
						break;
				}
			}
		}
		#endregion

		#region Windows Form Designer generated code

		/// <summary>
		/// Builds the strip with its items in display order and wires both the split button's
		/// ButtonClick and the menu item's Click to OnClickButtonCancel. Layout is suspended while
		/// the properties are set and resumed at the end.
		/// </summary>
		private void InitializeComponent()
		{
			this.statusStrip = new System.Windows.Forms.StatusStrip();
			this.toolStripStatusConnectionState = new System.Windows.Forms.ToolStripStatusLabel();
			this.toolStripStatusCommunicationInProgress = new System.Windows.Forms.ToolStripStatusLabel();
			this.toolStripStatusDataSourceAndTarget = new System.Windows.Forms.ToolStripStatusLabel();
			this.toolStripStatusSummarizedItemState = new System.Windows.Forms.ToolStripStatusLabel();
			this.toolStripStatusProcessDataState = new System.Windows.Forms.ToolStripStatusLabel();
			this.toolStripStatusEventsState = new System.Windows.Forms.ToolStripStatusLabel();
			this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
			this.toolStripProgressBarProgress = new System.Windows.Forms.ToolStripProgressBar();
			this.toolStripSplitButtonCancel = new System.Windows.Forms.ToolStripSplitButton();
			this.ToolStripMenuItemCancel = new System.Windows.Forms.ToolStripMenuItem();
			this.statusStrip.SuspendLayout();
			this.SuspendLayout();
			// 
			// statusStrip
			// 
			this.statusStrip.Dock = System.Windows.Forms.DockStyle.Fill;
			this.statusStrip.GripMargin = new System.Windows.Forms.Padding(0);
			this.statusStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Visible;
			this.statusStrip.ImageScalingSize = new System.Drawing.Size(18, 18);
			this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusConnectionState,
            this.toolStripStatusCommunicationInProgress,
            this.toolStripStatusDataSourceAndTarget,
            this.toolStripStatusSummarizedItemState,
            this.toolStripStatusProcessDataState,
            this.toolStripStatusEventsState,
            this.toolStripStatusLabel1,
            this.toolStripProgressBarProgress,
            this.toolStripSplitButtonCancel});
			this.statusStrip.Location = new System.Drawing.Point(0, 0);
			this.statusStrip.Name = "statusStrip";
			this.statusStrip.ShowItemToolTips = true;
			this.statusStrip.Size = new System.Drawing.Size(843, 25);
			this.statusStrip.TabIndex = 0;
			this.statusStrip.Text = "statusStrip1";
			// 
			// toolStripStatusConnectionState
			// 
			this.toolStripStatusConnectionState.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.toolStripStatusConnectionState.Margin = new System.Windows.Forms.Padding(0, 3, 2, 2);
			this.toolStripStatusConnectionState.Name = "toolStripStatusConnectionState";
			this.toolStripStatusConnectionState.Padding = new System.Windows.Forms.Padding(2);
			this.toolStripStatusConnectionState.Size = new System.Drawing.Size(25, 20);
			this.toolStripStatusConnectionState.Text = "CS";
			// 
			// toolStripStatusCommunicationInProgress
			// 
			this.toolStripStatusCommunicationInProgress.AutoSize = false;
			this.toolStripStatusCommunicationInProgress.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.toolStripStatusCommunicationInProgress.Margin = new System.Windows.Forms.Padding(2, 3, 2, 2);
			this.toolStripStatusCommunicationInProgress.Name = "toolStripStatusCommunicationInProgress";
			this.toolStripStatusCommunicationInProgress.Padding = new System.Windows.Forms.Padding(2);
			this.toolStripStatusCommunicationInProgress.Size = new System.Drawing.Size(50, 20);
			this.toolStripStatusCommunicationInProgress.Text = "CP";
			// 
			// toolStripStatusDataSourceAndTarget
			// 
			this.toolStripStatusDataSourceAndTarget.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.toolStripStatusDataSourceAndTarget.Margin = new System.Windows.Forms.Padding(2, 3, 2, 2);
			this.toolStripStatusDataSourceAndTarget.Name = "toolStripStatusDataSourceAndTarget";
			this.toolStripStatusDataSourceAndTarget.Padding = new System.Windows.Forms.Padding(2);
			this.toolStripStatusDataSourceAndTarget.Size = new System.Drawing.Size(32, 20);
			this.toolStripStatusDataSourceAndTarget.Text = "DST";
			// 
			// toolStripStatusSummarizedItemState
			// 
			this.toolStripStatusSummarizedItemState.AutoSize = false;
			this.toolStripStatusSummarizedItemState.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.toolStripStatusSummarizedItemState.Margin = new System.Windows.Forms.Padding(2, 3, 2, 2);
			this.toolStripStatusSummarizedItemState.Name = "toolStripStatusSummarizedItemState";
			this.toolStripStatusSummarizedItemState.Padding = new System.Windows.Forms.Padding(2);
			this.toolStripStatusSummarizedItemState.Size = new System.Drawing.Size(50, 20);
			this.toolStripStatusSummarizedItemState.Text = "SIS";
			// 
			// toolStripStatusProcessDataState
			// 
			this.toolStripStatusProcessDataState.AutoSize = false;
			this.toolStripStatusProcessDataState.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.toolStripStatusProcessDataState.Margin = new System.Windows.Forms.Padding(20, 3, 2, 2);
			this.toolStripStatusProcessDataState.Name = "toolStripStatusProcessDataState";
			this.toolStripStatusProcessDataState.Padding = new System.Windows.Forms.Padding(2);
			this.toolStripStatusProcessDataState.Size = new System.Drawing.Size(32, 20);
			this.toolStripStatusProcessDataState.Text = "PDS";
			// 
			// toolStripStatusEventsState
			// 
			this.toolStripStatusEventsState.AutoSize = false;
			this.toolStripStatusEventsState.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.toolStripStatusEventsState.Margin = new System.Windows.Forms.Padding(2, 3, 2, 2);
			this.toolStripStatusEventsState.Name = "toolStripStatusEventsState";
			this.toolStripStatusEventsState.Padding = new System.Windows.Forms.Padding(2);
			this.toolStripStatusEventsState.Size = new System.Drawing.Size(50, 20);
			this.toolStripStatusEventsState.Text = "ES";
			// 
			// toolStripStatusLabel1
			// 
			this.toolStripStatusLabel1.ForeColor = System.Drawing.Color.Transparent;
			this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
			this.toolStripStatusLabel1.Size = new System.Drawing.Size(334, 20);
			this.toolStripStatusLabel1.Spring = true;
			this.toolStripStatusLabel1.Text = "...";
			// 
			// toolStripProgressBarProgress
			// 
			this.toolStripProgressBarProgress.Name = "toolStripProgressBarProgress";
			this.toolStripProgressBarProgress.Size = new System.Drawing.Size(150, 19);
			// 
			// toolStripSplitButtonCancel
			// 
			this.toolStripSplitButtonCancel.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolStripSplitButtonCancel.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ToolStripMenuItemCancel});
			this.toolStripSplitButtonCancel.Image = StandardUserInterfaces.Properties.Resources.Statusbar_EventsState_ActiveErrors;
			this.toolStripSplitButtonCancel.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.toolStripSplitButtonCancel.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripSplitButtonCancel.Margin = new System.Windows.Forms.Padding(0);
			this.toolStripSplitButtonCancel.Name = "toolStripSplitButtonCancel";
			this.toolStripSplitButtonCancel.Size = new System.Drawing.Size(32, 25);
			this.toolStripSplitButtonCancel.Text = "toolStripSplitButton1";
			this.toolStripSplitButtonCancel.ButtonClick += new System.EventHandler(this.OnClickButtonCancel);
			// 
			// ToolStripMenuItemCancel
			// 
			this.ToolStripMenuItemCancel.AutoToolTip = true;
			this.ToolStripMenuItemCancel.Image = StandardUserInterfaces.Properties.Resources.Statusbar_EventsState_ActiveErrors;
			this.ToolStripMenuItemCancel.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.ToolStripMenuItemCancel.Name = "ToolStripMenuItemCancel";
			this.ToolStripMenuItemCancel.Size = new System.Drawing.Size(110, 22);
			this.ToolStripMenuItemCancel.Text = "Cancel";
			this.ToolStripMenuItemCancel.Click += new System.EventHandler(this.OnClickButtonCancel);
			// 
			// StatusBarControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.statusStrip);
			this.Name = "StatusBarControl";
			this.Size = new System.Drawing.Size(843, 25);
			this.statusStrip.ResumeLayout(false);
			this.statusStrip.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
