/*
 * Implements a WinForms toolbar with two strips: a fixed strip of built-in buttons, and a
 * right-docked strip whose buttons are created at runtime from a button provider. Init stores the
 * infrastructure, status provider, command sink and button provider, subscribes to StatusChanged,
 * sets localized tooltips, and replays every StatusChangeKind so the buttons start in step with
 * the reported status. Button clicks call the command sink, and status changes come back through
 * OnStatusChanged, which sets Enabled and Checked on a built-in button only when its stored
 * customization is AlwaysVisibleAlwaysEnabled. Setting a customization applies visibility and
 * enabled state, re-evaluates the separators and replays all status kinds. Terminate unsubscribes,
 * stops any running cyclic reading, disables both strips and clears the stored references.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using DradeNia.DDInterpreter.BusinessLogic;
using DradeNia.DDInterpreter.BusinessLogic.UserInterfaceSupport;
using DradeNia.DDInterpreter.StandardUserInterfaces.Properties;

namespace DradeNia.DDInterpreter.StandardUserInterfaces
{
    /// <summary>
    /// Serves both as the control placed on a form and as the IToolBarCustomization through which a
    /// host sets, per button, whether it is shown and whether the status provider may drive it.
    /// </summary>
    internal class ToolbarControl : UserControl, IToolBarCustomization
    {
        #region fields for buttonCustomization

        /// <summary>
        /// Each customization field holds the last value applied through the matching
        /// IToolBarCustomization setter, and it holds the enum's default value until that setter
        /// runs. OnStatusChanged compares these fields against AlwaysVisibleAlwaysEnabled to decide
        /// whether status updates may change the matching button.
        /// </summary>
        private ButtonCustomization _clearEventHistoryButtonCustomization;

        private ButtonCustomization _cyclicDynamicVariableReadingButtonCustomization;

        private ButtonCustomization _cyclicProcessDataReadingButtonCustomization;

        private ButtonCustomization _deviceReplicationLoadRequestCustomization;

        private ButtonCustomization _downloadButtonCustomization;

        private ButtonCustomization _downloadDifferencesButtonCustomization;

        private ButtonCustomization _exportInterpreterDataSetButtonCustomization;

        private ButtonCustomization _importInterpreterDataSetButtonCustomization;

        private ButtonCustomization _loadInterpreterDataSetButtonCustomization;

        /// <summary>
        /// Can differ from the value the caller set, because the setter may downgrade it to
        /// AllwaysVisibleButDisabled.
        /// </summary>
        private ButtonCustomization _saveEventHistoryButtonCustomization;

        private ButtonCustomization _saveInterpreterDataSetButtonCustomization;

        private ButtonCustomization _startStopEventMonitorButtonCustomization;

        private ButtonCustomization _toggleDeviceValueColumnButtonCustomization;

        private ButtonCustomization _toggleIdentificationAreaButtonCustomization;

        private ButtonCustomization _toggleMinMaxColumnButtonCustomization;

        private ButtonCustomization _toggleNavigationAreaButtonCustomization;

        private ButtonCustomization _uploadButtonCustomization;

        #endregion

        #region fields

        /// <summary>
        /// Receives every command raised by a button; it is set in Init and cleared in Terminate.
        /// </summary>
        private IToolBarCommandSink _commandSink;

        private IUserInterfaceInfrastructure _infrastructure;

        /// <summary>
        /// Source of both the enabled and checked states and the StatusChanged event. It is null
        /// before Init and after Terminate, and OnStatusChanged and the cyclic update helpers use
        /// that null as their signal to do nothing.
        /// </summary>
        private IToolBarExtendedStatusProvider _statusProvider;

        /// <summary>
        /// Supplies the ids and descriptions of the runtime buttons on toolStripPageControls. When
        /// it is null, SynchronizeDynamicToolbarButtons leaves that strip as it is.
        /// </summary>
        private IToolbarToolStripButtonProvider _toolbarToolStripButtonProvider;

        #endregion

        #region components

        /// <summary>
        /// Disposed in Dispose. AddNewToolStripButtons registers each runtime button here so that
        /// those buttons are disposed with the control.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #endregion components

        #region constructors

        internal ToolbarControl()
        {
            // The container is created here and never replaced, which is why the null check in
            // AddNewToolStripButtons always passes after construction.
            components = new System.ComponentModel.Container();
            InitializeComponent();
        }

        #endregion constructors

        #region properties for buttonCustomization

        /// <summary>
        /// Each setter follows the same pattern: store the value, then call CustomizeButton.
        /// CustomizeButton applies visibility, re-hides separators and replays all status kinds.
        /// Before Init, the replay returns at once because _statusProvider is null, so only Visible
        /// and Enabled change.
        /// </summary>
        ButtonCustomization IToolBarCustomization.ClearEventHistoryButtonCustomization
        {
            set
            {
                _clearEventHistoryButtonCustomization = value;
                CustomizeButton(_clearEventHistoryButtonCustomization, toolStripButtonClearEventHistory);
            }

            get
            {
                return _clearEventHistoryButtonCustomization;
            }
        }

        /// <summary>
        /// The cyclic reading buttons have no CheckOnClick, so after this setter their Checked
        /// state is written only by the click handler and by
        /// UpdateCyclicDynamicVariableReadingButton.
        /// </summary>
        ButtonCustomization IToolBarCustomization.CyclicDynamicVariableReadingButtonCustomization
        {
            set
            {
                _cyclicDynamicVariableReadingButtonCustomization = value;
                CustomizeButton(_cyclicDynamicVariableReadingButtonCustomization,
                    toolStripButtonCyclicDynamicVariableRead);
            }

            get
            {
                return _cyclicDynamicVariableReadingButtonCustomization;
            }
        }

        ButtonCustomization IToolBarCustomization.CyclicProcessDataReadingButtonCustomization
        {
            set
            {
                _cyclicProcessDataReadingButtonCustomization = value;
                CustomizeButton(_cyclicProcessDataReadingButtonCustomization,
                    toolStripButtonCyclicProcessDataRead);
            }

            get
            {
                return _cyclicProcessDataReadingButtonCustomization;
            }
        }

        ButtonCustomization IToolBarCustomization.DeviceReplicationLoadRequestCustomization
        {
            set
            {
                _deviceReplicationLoadRequestCustomization = value;
                CustomizeButton(_deviceReplicationLoadRequestCustomization,
                    toolStripButtonDeviceReplicationValueLoadRequest);
            }

            get
            {
                return _deviceReplicationLoadRequestCustomization;
            }
        }

        ButtonCustomization IToolBarCustomization.DownloadButtonCustomization
        {
            set
            {
                _downloadButtonCustomization = value;
                CustomizeButton(_downloadButtonCustomization, toolStripButtonDownload);
            }

            get
            {
                return _downloadButtonCustomization;
            }
        }

        /// <summary>
        /// Backs the button named DownloadUnequal. The property and field are named
        /// DownloadDifferences, but they control the same button.
        /// </summary>
        ButtonCustomization IToolBarCustomization.DownloadDifferencesCustomization
        {
            set
            {
                _downloadDifferencesButtonCustomization = value;
                CustomizeButton(_downloadDifferencesButtonCustomization, toolStripButtonDownloadUnequal);
            }

            get
            {
                return _downloadDifferencesButtonCustomization;
            }
        }

        ButtonCustomization IToolBarCustomization.ExportInterpreterDataSetButtonCustomization
        {
            set
            {
                _exportInterpreterDataSetButtonCustomization = value;
                CustomizeButton(_exportInterpreterDataSetButtonCustomization, toolStripButtonExport);
            }

            get
            {
                return _exportInterpreterDataSetButtonCustomization;
            }
        }

        ButtonCustomization IToolBarCustomization.ImportInterpreterDataSetButtonCustomization
        {
            set
            {
                _importInterpreterDataSetButtonCustomization = value;
                CustomizeButton(_importInterpreterDataSetButtonCustomization, toolStripButtonImport);
            }

            get
            {
                return _importInterpreterDataSetButtonCustomization;
            }
        }

        ButtonCustomization IToolBarCustomization.LoadInterpreterDataSetButtonCustomization
        {
            set
            {
                _loadInterpreterDataSetButtonCustomization = value;
                CustomizeButton(_loadInterpreterDataSetButtonCustomization, toolStripButtonLoad);
            }

            get
            {
                return _loadInterpreterDataSetButtonCustomization;
            }
        }

        /// <summary>
        /// Unlike the other setters, this one reads _infrastructure, so it needs Init to have run
        /// first.
        /// </summary>
        ButtonCustomization IToolBarCustomization.SaveEventHistoryButtonCustomization
        {
            set
            {
                _saveEventHistoryButtonCustomization = value;
                // When the message service cannot open a private dialog, both enabled
                // customizations are downgraded to AllwaysVisibleButDisabled. For example, setting
                // AlwaysVisibleAlwaysEnabled then stores, returns and applies
                // AllwaysVisibleButDisabled. Because the stored value is no longer
                // AlwaysVisibleAlwaysEnabled, OnStatusChanged never re-enables the button either.
                if (!_infrastructure.MessageService.CanOpenPrivateDialog && (value == ButtonCustomization.AlwaysVisibleAlwaysEnabled
                    || value == ButtonCustomization.AllwaysVisibleEnabledOnlyForStandaloneDevice))
                {
                    _saveEventHistoryButtonCustomization = ButtonCustomization.AllwaysVisibleButDisabled;
                }
                CustomizeButton(_saveEventHistoryButtonCustomization, toolStripButtonSaveEventHistory);
            }

            get
            {
                return _saveEventHistoryButtonCustomization;
            }
        }

        ButtonCustomization IToolBarCustomization.SaveInterpreterDataSetButtonCustomization
        {
            set
            {
                _saveInterpreterDataSetButtonCustomization = value;
                CustomizeButton(_saveInterpreterDataSetButtonCustomization, toolStripButtonSave);
            }

            get
            {
                return _saveInterpreterDataSetButtonCustomization;
            }
        }

        ButtonCustomization IToolBarCustomization.StartStopEventMonitorButtonCustomization
        {
            set
            {
                _startStopEventMonitorButtonCustomization = value;
                CustomizeButton(_startStopEventMonitorButtonCustomization, toolStripButtonStartStopEventMonitor);
            }

            get
            {
                return _startStopEventMonitorButtonCustomization;
            }
        }

        /// <summary>
        /// Backs the device value column button, whose CheckedChanged handler pushes each change of
        /// Checked to the command sink.
        /// </summary>
        ButtonCustomization IToolBarCustomization.ToggleDeviceValueColumnCustomization
        {
            set
            {
                _toggleDeviceValueColumnButtonCustomization = value;
                CustomizeButton(_toggleDeviceValueColumnButtonCustomization, toolStripButtonToggleDeviceValueColumn);
            }

            get
            {
                return _toggleDeviceValueColumnButtonCustomization;
            }
        }

        ButtonCustomization IToolBarCustomization.ToggleIdentificationAreaButtonCustomization
        {
            set
            {
                _toggleIdentificationAreaButtonCustomization = value;
                CustomizeButton(_toggleIdentificationAreaButtonCustomization,
                    toolStripButtonToggleIdentificationArea);
            }

            get
            {
                return _toggleIdentificationAreaButtonCustomization;
            }
        }

        ButtonCustomization IToolBarCustomization.ToggleMinMaxColumnButtonCustomization
        {
            set
            {
                _toggleMinMaxColumnButtonCustomization = value;
                CustomizeButton(_toggleMinMaxColumnButtonCustomization, toolStripButtonToggleMinMaxColumn);
            }

            get
            {
                return _toggleMinMaxColumnButtonCustomization;
            }
        }

        ButtonCustomization IToolBarCustomization.ToggleNavigationAreaButtonCustomization
        {
            set
            {
                _toggleNavigationAreaButtonCustomization = value;
                CustomizeButton(_toggleNavigationAreaButtonCustomization, toolStripButtonToggleNavigationArea);
            }

            get
            {
                return _toggleNavigationAreaButtonCustomization;
            }
        }

        /// <summary>
        /// The upload button is re-enabled from status only on the two device replication status
        /// kinds.
        /// </summary>
        ButtonCustomization IToolBarCustomization.UploadButtonCustomization
        {
            set
            {
                _uploadButtonCustomization = value;
                CustomizeButton(_uploadButtonCustomization, toolStripButtonUpload);
            }

            get
            {
                return _uploadButtonCustomization;
            }
        }

        #endregion

        #region public methods

        /// <summary>
        /// Must run before the control is used. The click handlers dereference _commandSink and
        /// _infrastructure without checks, and the status-driven updates do nothing until
        /// _statusProvider is set.
        /// </summary>
        internal void Init(IUserInterfaceInfrastructure infrastructure, IToolBarExtendedStatusProvider statusProvider,
            IToolBarCommandSink commandSink, IToolbarToolStripButtonProvider toolStripButtonProvider)
        {
            _commandSink = commandSink;
            _infrastructure = infrastructure;
            _statusProvider = statusProvider;
            // Subscribing before the replay below means that real status changes and the initial
            // replay share one handler. Terminate removes this subscription.
            _statusProvider.StatusChanged += OnStatusChanged;
            _toolbarToolStripButtonProvider = toolStripButtonProvider;

            // Helptexts for buttons.
            ILanguageService ls = _infrastructure.LanguageService;
            // Keys are built from the runtime type name, e.g.
            // "DradeNia.DDInterpreter.StandardUserInterfaces.ToolbarControl.Helptext_ButtonLoad".
            // The event monitor keys below use typeof and no Helptext_ prefix, so both sets share
            // a prefix only while the runtime type is ToolbarControl.
            string txtPrefix = GetType().FullName + ".Helptext_";
            toolStripButtonToggleNavigationArea.ToolTipText = ls.GetText(txtPrefix + "ButtonToggleNavigationArea");
            toolStripButtonToggleIdentificationArea.ToolTipText = ls.GetText(txtPrefix + "ButtonToggleIdentificationArea");
            toolStripButtonLoad.ToolTipText = ls.GetText(txtPrefix + "ButtonLoad");
            toolStripButtonSave.ToolTipText = ls.GetText(txtPrefix + "ButtonSave");
            toolStripButtonImport.ToolTipText = ls.GetText(txtPrefix + "ButtonImport");
            toolStripButtonExport.ToolTipText = ls.GetText(txtPrefix + "ButtonExport");
            toolStripButtonUpload.ToolTipText = ls.GetText(txtPrefix + "ButtonUpload");
            toolStripButtonDownload.ToolTipText = ls.GetText(txtPrefix + "ButtonDownload");
            toolStripButtonCyclicProcessDataRead.ToolTipText = ls.GetText(txtPrefix + "CyclicProcessDataRead");
            toolStripButtonCyclicDynamicVariableRead.ToolTipText = ls.GetText(txtPrefix + "CyclicDynamicVariableRead");
            toolStripButtonDownloadUnequal.ToolTipText = ls.GetText(txtPrefix + "DownloadUnequal");
            toolStripButtonDeviceReplicationValueLoadRequest.ToolTipText = ls.GetText(txtPrefix + "DeviceReplicationValueLoadRequest");
            toolStripButtonToggleDeviceValueColumn.ToolTipText = ls.GetText(txtPrefix + "DeviceReplicationValueColumn");
            toolStripButtonToggleMinMaxColumn.ToolTipText = ls.GetText(txtPrefix + "ShowMinMaxColumns");

            // These three keys end in a fixed suffix with no Helptext_ part, so the language
            // resources must contain them under exactly these names.
            toolStripButtonStartStopEventMonitor.ToolTipText = ls.GetText(typeof(ToolbarControl).FullName + ".EnableEventMonitoring");
            toolStripButtonClearEventHistory.ToolTipText = ls.GetText(typeof(ToolbarControl).FullName + ".ClearButton");
            toolStripButtonSaveEventHistory.ToolTipText = ls.GetText(typeof(ToolbarControl).FullName + ".SaveButton");

            // Calls the handler once per enum value with a null sender, as if every kind of change
            // had just happened. Some branches run only for specific kinds, so a single kind would
            // leave most buttons in their designer state.
            foreach (StatusChangeKind kindOfChange in Enum.GetValues(typeof(StatusChangeKind)))
            {
                OnStatusChanged(null, new ToolBarStatusChangedEventArgs(kindOfChange));
            }
        }

        /// <summary>
        /// Can be called without Init: the status provider block is skipped, and the strips are
        /// still disabled.
        /// </summary>
        internal void Terminate()
        {
            // The unsubscription comes first, so that stopping the readings below cannot re-enter
            // OnStatusChanged through this control.
            if (_statusProvider != null)
            {
                _statusProvider.StatusChanged -= OnStatusChanged;

                // Each stop request has its own try block, so a failure stopping dynamic variable
                // reading still lets process data reading be stopped. The exception is logged
                // under this type's name.
                try
                {
                    if (_statusProvider.DataSynchronizationRunning(DataSynchronizationType.CyclicDynamicVariableReading))
                    {
                        _commandSink.StopDataSynchronizationRequest(DataSynchronizationType.CyclicDynamicVariableReading);
                    }
                }
                catch (Exception exception)
                {
                    // ignore this and continue
                    _infrastructure.LoggingService.LogException(exception, GetType().FullName);
                }

                try
                {
                    if (_statusProvider.DataSynchronizationRunning(DataSynchronizationType.CyclicProcessDataReading))
                    {
                        _commandSink.StopDataSynchronizationRequest(DataSynchronizationType.CyclicProcessDataReading);
                    }
                }
                catch (Exception exception)
                {
                    // ignore this and continue
                    _infrastructure.LoggingService.LogException(exception, GetType().FullName);
                }
            }

            // Disabling both strips keeps any further click from reaching the handlers once the
            // references below are cleared.
            toolStrip.Enabled = false;
            toolStripPageControls.Enabled = false;

            // After these assignments, OnStatusChanged and the cyclic update helpers return early,
            // and SynchronizeDynamicToolbarButtons returns because the provider is null.
            _infrastructure = null;
            _commandSink = null;
            _statusProvider = null;
            _toolbarToolStripButtonProvider = null;
        }


        #endregion

        #region private methods

        /// <summary>
        /// Appends amount blank buttons to the page strip, with the same size, margin and padding
        /// as the designer buttons. Tag, text, image, CheckOnClick, Enabled and Checked are all
        /// overwritten afterwards by SynchronizeDynamicToolbarButtons.
        /// </summary>
        private void AddNewToolStripButtons(int amount)
        {
            for (int i = 0; i < amount; i++)
            {
                FocusToolStripButton b = new FocusToolStripButton(String.Empty)
                {
                    AutoSize = false,
                    CheckOnClick = true,
                    DisplayStyle = ToolStripItemDisplayStyle.Image,
                    Margin = new Padding(3, 2, 3, 2),
                    Padding = new Padding(2),
                    Size = new Size(23, 23),
                    Text = String.Empty,
                    ImageScaling = ToolStripItemImageScaling.None,
                };
                // Every runtime button shares this one click handler, which tells them apart by
                // the int id stored in Tag.
                b.Click += OnClickDynamicToolStripButton;
                toolStripPageControls.Items.Add(b);
                if (components != null)
                {
                    components.Add(b);
                }
            }
        }

        /// <summary>
        /// Walks the main strip left to right and shows each separator only if at least one item
        /// since the previous separator is shown. For example, with the designer order Nav, Ident,
        /// MinMax, Sep1, and all three buttons set to AlwaysInvisible, Sep1 is hidden. Two
        /// separators in a row hide the second, because the flag is reset at each separator.
        /// </summary>
        private void AdjustSeparators()
        {
            bool previousButtonIsVisible = false;
            ToolStripSeparator lastSeparator = null;
            foreach (object o in toolStrip.Items)
            {
                ToolStripSeparator separator = o as ToolStripSeparator;
                if (separator != null)
                {  
                    lastSeparator = separator;
                    // A separator's visibility depends only on the group before it, so the group
                    // after the last separator is checked after the loop.
                    separator.Visible = previousButtonIsVisible;
                    previousButtonIsVisible = false;
                }
                else
                {
                    System.Windows.Forms.ToolStripButton button = o as System.Windows.Forms.ToolStripButton;
                    if (button != null)
                    {
                        // Uses Available rather than Visible. Visible reads false whenever the
                        // strip itself is not shown, whereas Available reflects the item's own
                        // setting, so the result does not depend on whether the control is on
                        // screen yet.
                        previousButtonIsVisible |= button.Available;
                    }
                    else
                    {
                        // Any non-button item, such as a label or a combo box, counts as visible
                        // content.
                        previousButtonIsVisible = true; // Show separator for all other toolbaritem types
                    }
                }
            }
            // Hide last separator if the last button is invisible
            if (!previousButtonIsVisible && lastSeparator != null)
            {
                // For example, if StartStopEventMonitor, ClearEventHistory and SaveEventHistory
                // are all invisible, the loop has already shown Sep6 because of the group before
                // it, and this step hides it.
                lastSeparator.Visible = false;
            }
        }

        /// <summary>
        /// Applies a customization's fixed visibility and enabled state to one button, then updates
        /// the separators and replays all status kinds, so that status-driven buttons get their
        /// current state at once. Values not listed in the switch leave the button unchanged.
        /// </summary>
        private void CustomizeButton(ButtonCustomization customization, System.Windows.Forms.ToolStripButton buttonToCustomize)
        {
            switch (customization)
            {
                case ButtonCustomization.AlwaysInvisible:
                    buttonToCustomize.Visible = false;
                    buttonToCustomize.Enabled = false;
                    break;
                case ButtonCustomization.AlwaysVisibleAlwaysEnabled:
                    buttonToCustomize.Visible = true;
                    buttonToCustomize.Enabled = true;
                    break;
                // Behaves exactly like AlwaysVisibleAlwaysEnabled here. Because OnStatusChanged
                // only drives buttons stored as AlwaysVisibleAlwaysEnabled, a button with this
                // value stays enabled and is not updated from status afterwards.
                case ButtonCustomization.AllwaysVisibleEnabledOnlyForStandaloneDevice:
                    buttonToCustomize.Visible = true;
                    buttonToCustomize.Enabled = true;
                    break;
                case ButtonCustomization.AllwaysVisibleButDisabled:
                    buttonToCustomize.Visible = true;
                    buttonToCustomize.Enabled = false;
                    break;
                default:
                    break;
            }

            // Must come after the visibility change, because AdjustSeparators reads each button's
            // Available state.
            AdjustSeparators();

            foreach (StatusChangeKind kindOfChange in Enum.GetValues(typeof(StatusChangeKind)))
            {
                OnStatusChanged(null, new ToolBarStatusChangedEventArgs(kindOfChange));
            }
        }

        /// <summary>
        /// Raised whenever Checked actually changes, including the programmatic sets in
        /// OnStatusChanged. A status sync that flips Checked therefore also sends the new
        /// visibility back to the sink.
        /// </summary>
        private void OnCheckChangedToolStripButtonToggleDeviceValueColumn(object sender, EventArgs e)
        {
            _commandSink.SetDataCompareColumnVisibility(toolStripButtonToggleDeviceValueColumn.Checked);
        }

        /// <summary>
        /// Also raised when OnStatusChanged writes Checked from IsEventMonitorEnabled. In that case
        /// the two values match and nothing is sent, so only a user click that differs from the
        /// reported state reaches the sink.
        /// </summary>
        private void OnCheckStateChangedToolStripButtonEnableEventMonitoring(object sender, EventArgs e)
        {
            bool checkedState = toolStripButtonStartStopEventMonitor.Checked;
            if (_statusProvider.IsEventMonitorEnabled != checkedState)
            {
                // The button stays disabled until a later StatusOfButtonEventMonitorEnabled, or a
                // device replication status change, sets Enabled from
                // ButtonStartStopEventMonitorEnabled.
                toolStripButtonStartStopEventMonitor.Enabled = false;
                _commandSink.SetEventMonitorEnabledState(checkedState);
            }
        }

        private void OnClickDynamicToolStripButton(object sender, EventArgs e)
        {
            try
            {
                System.Windows.Forms.ToolStripButton button = sender as System.Windows.Forms.ToolStripButton;
                if (button != null)
                {
                    // Tag holds the id written by SynchronizeDynamicToolbarButtons. The unboxing
                    // cast throws if Tag is not an int, and that exception is logged by the catch
                    // below.
                    int id = (int)button.Tag;
                    _commandSink.ExecuteToolStripButtonCommand(id, ToolStripButtonCommand.Click);
                }
            }
            catch (Exception exception)
            {
                // ignore this and continue
                _infrastructure.LoggingService.LogException(exception, GetType().FullName);
            }
        }

        private void OnClickToolStripButtonClearEventHistory(object sender, EventArgs e)
        {
            _commandSink.ClearEventHistory();
        }

        private void OnClickToolStripButtonCyclicDynamicVariableRead(object sender, EventArgs e)
        {
            // Returns without doing anything while UpdateCyclicDynamicVariableReadingButton is
            // writing Checked, which is the only time the flag is false.
            if (!_handleCyclicDynamicVariableReadingCheckChangedEvent)
            {
                return;
            }

            try
            {
                // Disabled until the next relevant status change.
                // UpdateCyclicDynamicVariableReadingButton enables the button and resets Checked
                // from DataSynchronizationRunning.
                toolStripButtonCyclicDynamicVariableRead.Enabled = false;
                // The button has no CheckOnClick, so Checked still shows the state from before the
                // click. For example, Checked true means reading was running, so it is unchecked
                // and a stop is requested.
                if (toolStripButtonCyclicDynamicVariableRead.Checked)
                {
                    toolStripButtonCyclicDynamicVariableRead.Checked = false;
                    _commandSink.StopDataSynchronizationRequest(DataSynchronizationType.CyclicDynamicVariableReading);
                }
                else
                {
                    toolStripButtonCyclicDynamicVariableRead.Checked = true;
                    _commandSink.StartDataSynchronizationRequest(DataSynchronizationType.CyclicDynamicVariableReading);
                }
            }
            catch (Exception exception)
            {
                // ignore this and continue
                _infrastructure.LoggingService.LogException(exception, GetType().FullName);
            }
        }

        private void OnClickToolStripButtonCyclicProcessDataRead(object sender, EventArgs e)
        {
            // Same guard and toggle logic as the dynamic variable button, applied to process data
            // reading.
            if (!_handleCyclicProcessDataReadingCheckChangedEvent)
            {
                return;
            }

            try
            {
                toolStripButtonCyclicProcessDataRead.Enabled = false;
                if (toolStripButtonCyclicProcessDataRead.Checked)
                {
                    toolStripButtonCyclicProcessDataRead.Checked = false;
                    _commandSink.StopDataSynchronizationRequest(DataSynchronizationType.CyclicProcessDataReading);
                }
                else
                {
                    toolStripButtonCyclicProcessDataRead.Checked = true;
                    _commandSink.StartDataSynchronizationRequest(DataSynchronizationType.CyclicProcessDataReading);
                }
            }
            catch (Exception exception)
            {
                // ignore this and continue
                _infrastructure.LoggingService.LogException(exception, GetType().FullName);
            }
        }

        /// <summary>
        /// This handler and the other command handlers log any exception with this type's name and
        /// swallow it, so a failing command never leaves the Click event.
        /// </summary>
        private void OnClickToolStripButtonDeviceReplicationLoadRequest(object sender, EventArgs e)
        {
            try
            {
                _commandSink.DeviceReplicationLoadRequest();
            }
            catch (Exception exception)
            {
                // ignore this and continue
                _infrastructure.LoggingService.LogException(exception, GetType().FullName);
            }
        }

        private void OnClickToolStripButtonDownload(object sender, EventArgs e)
        {
            try
            {
                _commandSink.DownloadRequest();
            }
            catch (Exception exception)
            {
                // ignore this and continue
                _infrastructure.LoggingService.LogException(exception, GetType().FullName);
            }
        }

        private void OnClickToolStripButtonDownloadUnequal(object sender, EventArgs e)
        {
            try
            {
                _commandSink.DownloadDifferencesRequest();
            }
            catch (Exception exception)
            {
                // ignore this and continue
                _infrastructure.LoggingService.LogException(exception, GetType().FullName);
            }
        }

        private void OnClickToolStripButtonExport(object sender, EventArgs e)
        {
            try
            {
#pragma warning disable Obsolete
                _commandSink.ExportInterpreterDataSet();
#pragma warning restore Obsolete
            }
            catch (Exception exception)
            {
                // ignore this and continue
                _infrastructure.LoggingService.LogException(exception, GetType().FullName);
            }
        }

        private void OnClickToolStripButtonImport(object sender, EventArgs e)
        {
            try
            {
#pragma warning disable Obsolete
                _commandSink.ImportInterpreterDataSet();
#pragma warning restore Obsolete
            }
            catch (Exception exception)
            {
                // ignore this and continue
                _infrastructure.LoggingService.LogException(exception, GetType().FullName);
            }
        }

        private void OnClickToolStripButtonLoad(object sender, EventArgs e)
        {
            try
            {
                _commandSink.LoadInterpreterDataSet();
            }
            catch (Exception exception)
            {
                // ignore this and continue
                _infrastructure.LoggingService.LogException(exception, GetType().FullName);
            }
        }

        private void OnClickToolStripButtonSave(object sender, EventArgs e)
        {
            try
            {
                _commandSink.SaveInterpreterDataSet();
            }
            catch (Exception exception)
            {
                // ignore this and continue
                _infrastructure.LoggingService.LogException(exception, GetType().FullName);
            }
        }

        /// <summary>
        /// Unlike most command handlers, this one has no catch, so exceptions from the sink
        /// propagate out of the Click event.
        /// </summary>
        private void OnClickToolStripButtonSaveEventHistory(object sender, EventArgs e)
        {
            _commandSink.SaveEventHistory();
        }

        /// <summary>
        /// CheckOnClick is set on this button, so Checked has already been flipped when Click fires
        /// and holds the state the user asked for.
        /// </summary>
        private void OnClickToolStripButtonToggleIdentificationArea(object sender, EventArgs e)
        {
            try
            {
                if (toolStripButtonToggleIdentificationArea.Checked)
                {
                    _commandSink.ShowIdentificationArea();
                }
                else
                {
                    _commandSink.HideIdentificationArea();
                }
            }
            catch (Exception exception)
            {
                // ignore this and continue
                _infrastructure.LoggingService.LogException(exception, GetType().FullName);
            }
        }

        private void OnClickToolStripButtonToggleMinMaxColumn(object sender, EventArgs e)
        {
            try
            {
                // Uses the provider's current visibility rather than the button's Checked value.
                // The next StatusOfColumnVisibility update then rewrites Checked from
                // IsMinMaxColumnVisible.
                _commandSink.SetMinMaxColumnVisibility(!_statusProvider.IsMinMaxColumnVisible);
            }
            catch (Exception exception)
            {
                // ignore this and continue
                _infrastructure.LoggingService.LogException(exception, GetType().FullName);
            }
        }

        private void OnClickToolStripButtonToggleNavigationArea(object sender, EventArgs e)
        {
            try
            {
                // As with the identification area, Checked already holds the new requested state.
                // StatusOfColumnVisibility later rewrites both Checked and Enabled from the
                // provider.
                if (toolStripButtonToggleNavigationArea.Checked)
                {
                    _commandSink.ShowNavigationArea();
                }
                else
                {
                    _commandSink.HideNavigationArea();
                }
            }
            catch (Exception exception)
            {
                // ignore this and continue
                _infrastructure.LoggingService.LogException(exception, GetType().FullName);
            }
        }

        private void OnClickToolStripButtonUpload(object sender, EventArgs e)
        {
            try
            {
#pragma warning disable Obsolete
                _commandSink.UploadRequest();
#pragma warning restore Obsolete
            }
            catch (Exception exception)
            {
                // ignore this and continue
                _infrastructure.LoggingService.LogException(exception, GetType().FullName);
            }
        }

        /// <summary>
        /// Limits the page strip to the width the main strip does not need, with a maximum height
        /// of 100. For example, a control width of 767 and a main strip preferred width of 600 give
        /// a maximum of 167 by 100.
        /// </summary>
        private void OnSizeChangedToolStrip(object sender, EventArgs e)
        {
            toolStripPageControls.MaximumSize = new Size(this.Width - toolStrip.PreferredSize.Width, 100);
        }

        /// <summary>
        /// The same limit is recomputed here, because either the control or the main strip changing
        /// size alters the space left over.
        /// </summary>
        private void OnSizeChangedToolbarControl(object sender, EventArgs e)
        {
            toolStripPageControls.MaximumSize = new Size(this.Width - toolStrip.PreferredSize.Width, 100);
        }

        /// <summary>
        /// Reads the field once into a local and returns when it is null, which is the case before
        /// Init and after Terminate. Each block below refreshes a set of buttons for the kinds of
        /// change that affect them, and replays from Init and CustomizeButton send every kind in
        /// turn.
        /// </summary>
        private void OnStatusChanged(object sender, ToolBarStatusChangedEventArgs eventArgs)
        {
            IToolBarStatusProvider statusProvider = _statusProvider;
            if (statusProvider == null)
            {
                return;
            }

            if (eventArgs.KindOfChange == StatusChangeKind.StatusOfColumnVisibility)
            {
                // Writing Checked here raises CheckedChanged when the value changes, which calls
                // SetDataCompareColumnVisibility with the same value the provider reported.
                if (_toggleDeviceValueColumnButtonCustomization == ButtonCustomization.AlwaysVisibleAlwaysEnabled)
                {
                    toolStripButtonToggleDeviceValueColumn.Checked = statusProvider.IsDataCompareColumnVisible;
                }
                if (_toggleMinMaxColumnButtonCustomization == ButtonCustomization.AlwaysVisibleAlwaysEnabled)
                {
                    toolStripButtonToggleMinMaxColumn.Checked = statusProvider.IsMinMaxColumnVisible;
                }

                if (_toggleNavigationAreaButtonCustomization == ButtonCustomization.AlwaysVisibleAlwaysEnabled)
                {
                    toolStripButtonToggleNavigationArea.Checked = statusProvider.NavigationAreaVisible;
                    toolStripButtonToggleNavigationArea.Enabled = statusProvider.ButtonToggleNavigationAreaEnabled;
                }

                if (_toggleIdentificationAreaButtonCustomization == ButtonCustomization.AlwaysVisibleAlwaysEnabled)
                {
                    toolStripButtonToggleIdentificationArea.Checked = statusProvider.IdentificationAreaVisible;
                    toolStripButtonToggleIdentificationArea.Enabled = statusProvider.ButtonToggleIdentificationAreaEnabled;
                }
            }

            // The runtime buttons on the page strip are rebuilt only for this kind, and during the
            // full replays.
            if (eventArgs.KindOfChange == StatusChangeKind.StatusOfButtonClearEventHistoryEnabled)
            {
                SynchronizeDynamicToolbarButtons();

                if (_clearEventHistoryButtonCustomization == ButtonCustomization.AlwaysVisibleAlwaysEnabled)
                {
                    toolStripButtonClearEventHistory.Enabled = statusProvider.ButtonClearEventHistoryEnabled;
                }

                if (_saveEventHistoryButtonCustomization == ButtonCustomization.AlwaysVisibleAlwaysEnabled)
                {
                    toolStripButtonSaveEventHistory.Enabled = statusProvider.ButtonSaveEventHistoryEnabled;
                }

                if (_toggleMinMaxColumnButtonCustomization == ButtonCustomization.AlwaysVisibleAlwaysEnabled)
                {
                    toolStripButtonToggleMinMaxColumn.Enabled = statusProvider.ButtonMinMaxColumnEnabled;
                }
            }

            if (eventArgs.KindOfChange == StatusChangeKind.StatusOfButtonDeviceReplicationReadEnabled ||
                eventArgs.KindOfChange == StatusChangeKind.StatusOfButtonDeviceReplicationWriteEnabled)
            {
                if (_uploadButtonCustomization == ButtonCustomization.AlwaysVisibleAlwaysEnabled)
                {
                    toolStripButtonUpload.Enabled = statusProvider.ButtonUploadEnabled;
                }
                if (_deviceReplicationLoadRequestCustomization == ButtonCustomization.AlwaysVisibleAlwaysEnabled)
                {
                    toolStripButtonDeviceReplicationValueLoadRequest.Enabled = statusProvider.ButtonReplicationLoadEnabled;
                }
            }

            // The event monitor icon follows the reported state: the stop image while monitoring
            // is enabled, the run image otherwise. Writing Checked triggers the CheckStateChanged
            // handler, which sends nothing because the value equals IsEventMonitorEnabled.
            if (eventArgs.KindOfChange == StatusChangeKind.StatusOfButtonDeviceReplicationReadEnabled ||
                eventArgs.KindOfChange == StatusChangeKind.StatusOfButtonDeviceReplicationWriteEnabled ||
                eventArgs.KindOfChange == StatusChangeKind.StatusOfButtonEventMonitorEnabled)
            {
                if (_startStopEventMonitorButtonCustomization == ButtonCustomization.AlwaysVisibleAlwaysEnabled)
                {
                    toolStripButtonStartStopEventMonitor.Enabled = statusProvider.ButtonStartStopEventMonitorEnabled;
                    bool state = statusProvider.IsEventMonitorEnabled;
                    toolStripButtonStartStopEventMonitor.Image = state ? Resources.EventMonitor_Stop : Resources.EventMonitor_Run;
                    toolStripButtonStartStopEventMonitor.Checked = state;
                }
            }

            if (eventArgs.KindOfChange == StatusChangeKind.StatusOfButtonDeviceReplicationValueColumnEnabled ||
                eventArgs.KindOfChange == StatusChangeKind.StatusOfButtonDeviceReplicationReadEnabled ||
                eventArgs.KindOfChange == StatusChangeKind.StatusOfButtonDeviceReplicationWriteEnabled ||
                eventArgs.KindOfChange == StatusChangeKind.StatusOfButtonClearEventHistoryEnabled)
            {
                if (_toggleDeviceValueColumnButtonCustomization == ButtonCustomization.AlwaysVisibleAlwaysEnabled)
                {
                    // When comparison is not activated, the button is unchecked and disabled,
                    // whatever ButtonDeviceValueColumnEnabled says. Unchecking raises
                    // CheckedChanged, which asks the sink to hide the compare column.
                    bool compareActivated = statusProvider.IsDataComparisonActivated;
                    if (!compareActivated && toolStripButtonToggleDeviceValueColumn.Checked)
                    {
                        toolStripButtonToggleDeviceValueColumn.Checked = false;
                    }
                    toolStripButtonToggleDeviceValueColumn.Enabled = compareActivated && statusProvider.ButtonDeviceValueColumnEnabled;
                }
            }

            // The blocks from here on do not depend on the kind of change, so every status event
            // refreshes these buttons.
            if (_loadInterpreterDataSetButtonCustomization == ButtonCustomization.AlwaysVisibleAlwaysEnabled)
            {
                toolStripButtonLoad.Enabled = statusProvider.ButtonLoadEnabled;
            }

            if (_saveInterpreterDataSetButtonCustomization == ButtonCustomization.AlwaysVisibleAlwaysEnabled)
            {
                toolStripButtonSave.Enabled = statusProvider.ButtonSaveEnabled;
            }

            if (_exportInterpreterDataSetButtonCustomization == ButtonCustomization.AlwaysVisibleAlwaysEnabled)
            {
                toolStripButtonExport.Enabled = statusProvider.ButtonExportEnabled;
            }

            if (_importInterpreterDataSetButtonCustomization == ButtonCustomization.AlwaysVisibleAlwaysEnabled)
            {
                toolStripButtonImport.Enabled = statusProvider.ButtonImportEnabled;
            }

            // The kind is passed on because the cyclic helpers change Checked only for the four
            // kinds they treat as relevant.
            if (_cyclicProcessDataReadingButtonCustomization == ButtonCustomization.AlwaysVisibleAlwaysEnabled)
            {
                UpdateCyclicProcessDataReadingButton(eventArgs.KindOfChange);
            }

            if (_cyclicDynamicVariableReadingButtonCustomization == ButtonCustomization.AlwaysVisibleAlwaysEnabled)
            {
                UpdateCyclicDynamicVariableReadingButton(eventArgs.KindOfChange);
            }

            if (_downloadDifferencesButtonCustomization == ButtonCustomization.AlwaysVisibleAlwaysEnabled)
            {
                toolStripButtonDownloadUnequal.Enabled = statusProvider.ButtonDownloadUnequalEnabled;
            }

            if (_downloadButtonCustomization == ButtonCustomization.AlwaysVisibleAlwaysEnabled)
            {
                toolStripButtonDownload.Enabled = statusProvider.ButtonDownloadEnabled;
            }

            // Layout of the toolstrip to make the adjustment to the disability visible.
            toolStrip.PerformLayout();
        }

        /// <summary>
        /// Makes the page strip hold exactly one button per provider id, in provider order, reusing
        /// existing buttons by position. The strip is hidden when the provider lists no ids.
        /// </summary>
        private void SynchronizeDynamicToolbarButtons()
        {
            if (_toolbarToolStripButtonProvider == null)
            {
                return;
            }

            List<int> ids = new List<int>(System.Linq.Enumerable.Cast<int>(_toolbarToolStripButtonProvider.ToolStripButtonIds));
            toolStripPageControls.Visible = ids.Count != 0;

            // Grows or shrinks the pool from the end. For example, 2 items and 5 ids add 3
            // buttons, while 5 items and 2 ids remove the last 3.
            if (toolStripPageControls.Items.Count < ids.Count)
            {
                AddNewToolStripButtons(ids.Count - toolStripPageControls.Items.Count);
            }
            else if (toolStripPageControls.Items.Count > ids.Count)
            {
                int amountToRemove =  toolStripPageControls.Items.Count - ids.Count;
                for (int j = 0; j < amountToRemove; j++)
                {
                    toolStripPageControls.Items.RemoveAt(toolStripPageControls.Items.Count - 1);
                }
            }

            for (int i = 0; i < ids.Count; i++)
            {
                int id = ids[i];
                IToolStripButton button = _toolbarToolStripButtonProvider.ToolStripButtonById(id);

                // Slot i gets id i. Items that are not ToolStripButton are left untouched.
                System.Windows.Forms.ToolStripButton b = toolStripPageControls.Items[i] as System.Windows.Forms.ToolStripButton;
                if (b != null)
                {
                    b.Tag = id;
                    // Only Switch buttons toggle Checked on click. The other types keep Checked as
                    // set from the status flags below.
                    b.CheckOnClick = button.ControlType == ToolStripButtonType.Switch;
                    b.Text = button.Description;

                    IExtendedToolStripButton extendedButton = button as IExtendedToolStripButton;
                    if (extendedButton != null)
                    {
                        b.Image = extendedButton.Image;
                    }
                    else
                    {
                        // Without an extended image, the button image is decoded from the base64
                        // SerializedImage. An image read from a stream needs that stream for its
                        // whole lifetime, so it is copied into a new Bitmap, which lets both the
                        // stream and the decoded image be disposed here.
                        using (MemoryStream imageMemoryStream = new MemoryStream(Convert.FromBase64String(button.SerializedImage)))
                        using (Image decodedImage = Image.FromStream(imageMemoryStream))
                        {
                            b.Image = new Bitmap(decodedImage);
                        }
                    }

                    ToolStripButtonState state = _statusProvider.ToolStripButtonStateById(id);
                    // The state is a flag set: each bit is tested separately, so a button can be
                    // enabled and checked, either one, or neither.
                    b.Enabled = (state & ToolStripButtonState.Enabled) == ToolStripButtonState.Enabled;
                    b.Checked = (state & ToolStripButtonState.Checked) == ToolStripButtonState.Checked;
                }
            }
        }

        /// <summary>
        /// False only during the Checked write in UpdateCyclicDynamicVariableReadingButton, and
        /// read by the click handler.
        /// </summary>
        private bool _handleCyclicDynamicVariableReadingCheckChangedEvent = true;

        /// <summary>
        /// Enables the button when cyclic reading is allowed and some page needs dynamic variable
        /// reading, and otherwise disables and unchecks it. While the button is allowed, it is
        /// refreshed only for the four listed kinds. For example, a
        /// StatusOfButtonEventMonitorEnabled event leaves both Enabled and Checked unchanged, even
        /// after a click has disabled the button.
        /// </summary>
        private void UpdateCyclicDynamicVariableReadingButton(StatusChangeKind kindOfChange)
        {
            if (_statusProvider == null)
            {
                return;
            }

            if (_statusProvider.ButtonCyclicReadingEnabled
                && _statusProvider.HasPageThatRequiresCyclicDynamicVariableReading)
            {
                bool relevantChangeOccurred = kindOfChange == StatusChangeKind.StatusOfColumnVisibility
                    || kindOfChange == StatusChangeKind.StatusOfButtonDeviceReplicationReadEnabled
                    || kindOfChange == StatusChangeKind.StatusOfButtonDeviceReplicationWriteEnabled
                    || kindOfChange == StatusChangeKind.StatusOfButtonCyclicReadingEnabled;
                if (!relevantChangeOccurred)
                {
                    return;
                }

                // Re-enables a button that the click handler disabled, which completes the click,
                // request, status update cycle.
                if (!toolStripButtonCyclicDynamicVariableRead.Enabled)
                {
                    toolStripButtonCyclicDynamicVariableRead.Enabled = true;
                }
                // The flag brackets the Checked write so that the click handler stands aside while
                // it is set. Checked is taken from whether the reading is actually running, not
                // from the user's last click.
                _handleCyclicDynamicVariableReadingCheckChangedEvent = false;
                toolStripButtonCyclicDynamicVariableRead.Checked = _statusProvider.DataSynchronizationRunning(
                    DataSynchronizationType.CyclicDynamicVariableReading);
                _handleCyclicDynamicVariableReadingCheckChangedEvent = true;
            }
            else
            {
                // Only acts when the button is enabled, so repeated status changes while it is
                // disabled do not write Checked again.
                if (toolStripButtonCyclicDynamicVariableRead.Enabled)
                {
                    toolStripButtonCyclicDynamicVariableRead.Enabled = false;
                    toolStripButtonCyclicDynamicVariableRead.Checked = false;
                }
            }
        }

        private bool _handleCyclicProcessDataReadingCheckChangedEvent = true;

        /// <summary>
        /// Mirrors UpdateCyclicDynamicVariableReadingButton for process data reading. It uses its
        /// own flag and HasPageThatRequiresCyclicProcessDataReading, with the same four relevant
        /// kinds.
        /// </summary>
        private void UpdateCyclicProcessDataReadingButton(StatusChangeKind kindOfChange)
        {
            if (_statusProvider == null)
            {
                return;
            }

            if (_statusProvider.ButtonCyclicReadingEnabled
                && _statusProvider.HasPageThatRequiresCyclicProcessDataReading)
            {
                bool relevantChangeOccurred = kindOfChange == StatusChangeKind.StatusOfColumnVisibility
                    || kindOfChange == StatusChangeKind.StatusOfButtonDeviceReplicationReadEnabled
                    || kindOfChange == StatusChangeKind.StatusOfButtonDeviceReplicationWriteEnabled
                    || kindOfChange == StatusChangeKind.StatusOfButtonCyclicReadingEnabled;
                if (!relevantChangeOccurred)
                {
                    return;
                }

                if (!toolStripButtonCyclicProcessDataRead.Enabled)
                {
                    toolStripButtonCyclicProcessDataRead.Enabled = true;
                }
                // Keeps OnClickToolStripButtonCyclicProcessDataRead from acting while Checked is
                // being written from DataSynchronizationRunning.
                _handleCyclicProcessDataReadingCheckChangedEvent = false;
                toolStripButtonCyclicProcessDataRead.Checked = _statusProvider.DataSynchronizationRunning(
                    DataSynchronizationType.CyclicProcessDataReading);
                _handleCyclicProcessDataReadingCheckChangedEvent = true;
            }
            else
            {
                if (toolStripButtonCyclicProcessDataRead.Enabled)
                {
                    toolStripButtonCyclicProcessDataRead.Enabled = false;
                    toolStripButtonCyclicProcessDataRead.Checked = false;
                }
            }
        }

        #endregion

        #region pragmas

        /// <summary>
        /// Disposing the container also disposes every runtime page button registered in
        /// AddNewToolStripButtons.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Component Designer generated code

        /// <summary>
        /// The main strip docks to fill the space, and the page strip docks to the right next to
        /// it.
        /// </summary>
        private ToolStripWithClickThroughBehavior toolStrip;
        private FocusToolStripButton toolStripButtonToggleNavigationArea;
        private ToolStripSeparator toolStripSeparator1;
        private FocusToolStripButton toolStripButtonLoad;
        private FocusToolStripButton toolStripButtonSave;
        private ToolStripSeparator toolStripSeparator3;
        private FocusToolStripButton toolStripButtonUpload;
        private FocusToolStripButton toolStripButtonDownload;
        private ToolStripSeparator toolStripSeparator4;
        private FocusToolStripButton toolStripButtonToggleIdentificationArea;
        /// <summary>
        /// Holds only the runtime buttons from AddNewToolStripButtons; the designer adds no items
        /// to it.
        /// </summary>
        private ToolStrip toolStripPageControls;
        private ToolStripSeparator toolStripSeparator5;
        private FocusToolStripButton toolStripButtonImport;
        private FocusToolStripButton toolStripButtonExport;
        private FocusToolStripButton toolStripButtonCyclicDynamicVariableRead;
        private FocusToolStripButton toolStripButtonCyclicProcessDataRead;
        private FocusToolStripButton toolStripButtonDownloadUnequal;
        private ToolStripSeparator toolStripSeparator2;
        private FocusToolStripButton toolStripButtonDeviceReplicationValueLoadRequest;
        private FocusToolStripButton toolStripButtonToggleDeviceValueColumn;
        private FocusToolStripButton toolStripButtonToggleMinMaxColumn;
        private ToolStripSeparator toolStripSeparator6;
        private FocusToolStripButton toolStripButtonStartStopEventMonitor;
        private FocusToolStripButton toolStripButtonClearEventHistory;
        private FocusToolStripButton toolStripButtonSaveEventHistory;

        /// <summary>
        /// The order of items on the main strip defines the groups that AdjustSeparators checks.
        /// Those groups are: the navigation, identification and min-max toggles; load and save;
        /// import and export; upload and download; the two cyclic reading buttons; replication
        /// load, download unequal and the device value column; and the three event monitor buttons.
        /// The navigation, identification, min-max, device value column and event monitor buttons
        /// use CheckOnClick, while the cyclic reading buttons do not. The device value column
        /// reacts to CheckedChanged, the event monitor button reacts to CheckStateChanged, and the
        /// other buttons react to Click.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ToolbarControl));
            this.toolStrip = new DradeNia.DDInterpreter.StandardUserInterfaces.ToolStripWithClickThroughBehavior();
            this.toolStripButtonToggleNavigationArea = new DradeNia.DDInterpreter.StandardUserInterfaces.FocusToolStripButton();
            this.toolStripButtonToggleIdentificationArea = new DradeNia.DDInterpreter.StandardUserInterfaces.FocusToolStripButton();
            this.toolStripButtonToggleMinMaxColumn = new DradeNia.DDInterpreter.StandardUserInterfaces.FocusToolStripButton();
            this.toolStripSeparator1 = new ToolStripSeparator();
            this.toolStripButtonLoad = new DradeNia.DDInterpreter.StandardUserInterfaces.FocusToolStripButton();
            this.toolStripButtonSave = new DradeNia.DDInterpreter.StandardUserInterfaces.FocusToolStripButton();
            this.toolStripSeparator3 = new ToolStripSeparator();
            this.toolStripButtonImport = new DradeNia.DDInterpreter.StandardUserInterfaces.FocusToolStripButton();
            this.toolStripButtonExport = new DradeNia.DDInterpreter.StandardUserInterfaces.FocusToolStripButton();
            this.toolStripSeparator5 = new ToolStripSeparator();
            this.toolStripButtonUpload = new DradeNia.DDInterpreter.StandardUserInterfaces.FocusToolStripButton();
            this.toolStripButtonDownload = new DradeNia.DDInterpreter.StandardUserInterfaces.FocusToolStripButton();
            this.toolStripSeparator2 = new ToolStripSeparator();
            this.toolStripButtonCyclicDynamicVariableRead = new DradeNia.DDInterpreter.StandardUserInterfaces.FocusToolStripButton();
            this.toolStripButtonCyclicProcessDataRead = new DradeNia.DDInterpreter.StandardUserInterfaces.FocusToolStripButton();
            this.toolStripSeparator4 = new ToolStripSeparator();
            this.toolStripButtonDeviceReplicationValueLoadRequest = new DradeNia.DDInterpreter.StandardUserInterfaces.FocusToolStripButton();
            this.toolStripButtonDownloadUnequal = new DradeNia.DDInterpreter.StandardUserInterfaces.FocusToolStripButton();
            this.toolStripButtonToggleDeviceValueColumn = new DradeNia.DDInterpreter.StandardUserInterfaces.FocusToolStripButton();
            this.toolStripSeparator6 = new ToolStripSeparator();
            this.toolStripButtonStartStopEventMonitor = new DradeNia.DDInterpreter.StandardUserInterfaces.FocusToolStripButton();
            this.toolStripButtonClearEventHistory = new DradeNia.DDInterpreter.StandardUserInterfaces.FocusToolStripButton();
            this.toolStripButtonSaveEventHistory = new DradeNia.DDInterpreter.StandardUserInterfaces.FocusToolStripButton();
            this.toolStripPageControls = new ToolStrip();
            this.toolStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStrip
            // 
            this.toolStrip.CanOverflow = false;
            this.toolStrip.Dock = DockStyle.Fill;
            this.toolStrip.ImageScalingSize = new System.Drawing.Size(18, 18);
            this.toolStrip.Items.AddRange(new ToolStripItem[] {
            this.toolStripButtonToggleNavigationArea,
            this.toolStripButtonToggleIdentificationArea,
            this.toolStripButtonToggleMinMaxColumn,
            this.toolStripSeparator1,
            this.toolStripButtonLoad,
            this.toolStripButtonSave,
            this.toolStripSeparator3,
            this.toolStripButtonImport,
            this.toolStripButtonExport,
            this.toolStripSeparator5,
            this.toolStripButtonUpload,
            this.toolStripButtonDownload,
            this.toolStripSeparator2,
            this.toolStripButtonCyclicDynamicVariableRead,
            this.toolStripButtonCyclicProcessDataRead,
            this.toolStripSeparator4,
            this.toolStripButtonDeviceReplicationValueLoadRequest,
            this.toolStripButtonDownloadUnequal,
            this.toolStripButtonToggleDeviceValueColumn,
            this.toolStripSeparator6,
            this.toolStripButtonStartStopEventMonitor,
            this.toolStripButtonClearEventHistory,
            this.toolStripButtonSaveEventHistory});
            this.toolStrip.LayoutStyle = ToolStripLayoutStyle.HorizontalStackWithOverflow;
            this.toolStrip.Location = new System.Drawing.Point(0, 0);
            this.toolStrip.Name = "toolStrip";
            this.toolStrip.Size = new System.Drawing.Size(724, 27);
            this.toolStrip.TabIndex = 0;
            this.toolStrip.Text = "toolStrip1";
            this.toolStrip.SizeChanged += new System.EventHandler(this.OnSizeChangedToolStrip);
            // 
            // toolStripButtonToggleNavigationArea
            // 
            this.toolStripButtonToggleNavigationArea.AutoSize = false;
            this.toolStripButtonToggleNavigationArea.CheckOnClick = true;
            this.toolStripButtonToggleNavigationArea.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.toolStripButtonToggleNavigationArea.Image = global::DradeNia.DDInterpreter.StandardUserInterfaces.Properties.Resources.Toolbar_NavigationArea_Visible2_16;
            this.toolStripButtonToggleNavigationArea.ImageScaling = ToolStripItemImageScaling.None;
            this.toolStripButtonToggleNavigationArea.Margin = new Padding(3, 2, 3, 2);
            this.toolStripButtonToggleNavigationArea.Name = "toolStripButtonToggleNavigationArea";
            this.toolStripButtonToggleNavigationArea.Padding = new Padding(2);
            this.toolStripButtonToggleNavigationArea.Size = new System.Drawing.Size(23, 23);
            this.toolStripButtonToggleNavigationArea.Text = "toolStripButtonToggleNavigationArea";
            this.toolStripButtonToggleNavigationArea.Click += new System.EventHandler(this.OnClickToolStripButtonToggleNavigationArea);
            // 
            // toolStripButtonToggleIdentificationArea
            // 
            this.toolStripButtonToggleIdentificationArea.AutoSize = false;
            this.toolStripButtonToggleIdentificationArea.CheckOnClick = true;
            this.toolStripButtonToggleIdentificationArea.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.toolStripButtonToggleIdentificationArea.Image = global::DradeNia.DDInterpreter.StandardUserInterfaces.Properties.Resources.Toolbar_IdentificationArea_Visible16;
            this.toolStripButtonToggleIdentificationArea.ImageScaling = ToolStripItemImageScaling.None;
            this.toolStripButtonToggleIdentificationArea.Margin = new Padding(3, 2, 3, 2);
            this.toolStripButtonToggleIdentificationArea.Name = "toolStripButtonToggleIdentificationArea";
            this.toolStripButtonToggleIdentificationArea.Padding = new Padding(2);
            this.toolStripButtonToggleIdentificationArea.Size = new System.Drawing.Size(23, 23);
            this.toolStripButtonToggleIdentificationArea.Text = "toolStripButtonToggleIdentificationArea";
            this.toolStripButtonToggleIdentificationArea.Click += new System.EventHandler(this.OnClickToolStripButtonToggleIdentificationArea);
            // 
            // toolStripButtonToggleMinMaxColumn
            // 
            this.toolStripButtonToggleMinMaxColumn.AutoSize = false;
            this.toolStripButtonToggleMinMaxColumn.CheckOnClick = true;
            this.toolStripButtonToggleMinMaxColumn.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.toolStripButtonToggleMinMaxColumn.Image = global::DradeNia.DDInterpreter.StandardUserInterfaces.Properties.Resources.Toolbar_ShowMinMax;
            this.toolStripButtonToggleMinMaxColumn.ImageScaling = ToolStripItemImageScaling.None;
            this.toolStripButtonToggleMinMaxColumn.Margin = new Padding(3, 2, 3, 2);
            this.toolStripButtonToggleMinMaxColumn.Name = "toolStripButtonToggleMinMaxColumn";
            this.toolStripButtonToggleMinMaxColumn.Padding = new Padding(2);
            this.toolStripButtonToggleMinMaxColumn.Size = new System.Drawing.Size(23, 23);
            this.toolStripButtonToggleMinMaxColumn.Text = "toolStripButtonToggleMinMaxColumn";
            this.toolStripButtonToggleMinMaxColumn.Click += new System.EventHandler(this.OnClickToolStripButtonToggleMinMaxColumn);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 27);
            // 
            // toolStripButtonLoad
            // 
            this.toolStripButtonLoad.AutoSize = false;
            this.toolStripButtonLoad.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.toolStripButtonLoad.Image = global::DradeNia.DDInterpreter.StandardUserInterfaces.Properties.Resources.Toolbar_Load16;
            this.toolStripButtonLoad.ImageScaling = ToolStripItemImageScaling.None;
            this.toolStripButtonLoad.Margin = new Padding(3, 2, 3, 2);
            this.toolStripButtonLoad.Name = "toolStripButtonLoad";
            this.toolStripButtonLoad.Padding = new Padding(2);
            this.toolStripButtonLoad.Size = new System.Drawing.Size(23, 23);
            this.toolStripButtonLoad.Text = "toolStripButtonLoad";
            this.toolStripButtonLoad.Click += new System.EventHandler(this.OnClickToolStripButtonLoad);
            // 
            // toolStripButtonSave
            // 
            this.toolStripButtonSave.AutoSize = false;
            this.toolStripButtonSave.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.toolStripButtonSave.Image = global::DradeNia.DDInterpreter.StandardUserInterfaces.Properties.Resources.Toolbar_Save16;
            this.toolStripButtonSave.ImageScaling = ToolStripItemImageScaling.None;
            this.toolStripButtonSave.Margin = new Padding(3, 2, 3, 2);
            this.toolStripButtonSave.Name = "toolStripButtonSave";
            this.toolStripButtonSave.Padding = new Padding(2);
            this.toolStripButtonSave.Size = new System.Drawing.Size(23, 23);
            this.toolStripButtonSave.Text = "toolStripButtonSave";
            this.toolStripButtonSave.Click += new System.EventHandler(this.OnClickToolStripButtonSave);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(6, 27);
            // 
            // toolStripButtonImport
            // 
            this.toolStripButtonImport.AutoSize = false;
            this.toolStripButtonImport.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.toolStripButtonImport.Image = global::DradeNia.DDInterpreter.StandardUserInterfaces.Properties.Resources.Toolbar_Load16;
            this.toolStripButtonImport.ImageScaling = ToolStripItemImageScaling.None;
            this.toolStripButtonImport.Margin = new Padding(3, 2, 3, 2);
            this.toolStripButtonImport.Name = "toolStripButtonImport";
            this.toolStripButtonImport.Padding = new Padding(2);
            this.toolStripButtonImport.Size = new System.Drawing.Size(23, 23);
            this.toolStripButtonImport.Text = "toolStripButtonImport";
            this.toolStripButtonImport.Click += new System.EventHandler(this.OnClickToolStripButtonImport);
            // 
            // toolStripButtonExport
            // 
            this.toolStripButtonExport.AutoSize = false;
            this.toolStripButtonExport.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.toolStripButtonExport.Image = global::DradeNia.DDInterpreter.StandardUserInterfaces.Properties.Resources.Toolbar_Save16;
            this.toolStripButtonExport.ImageScaling = ToolStripItemImageScaling.None;
            this.toolStripButtonExport.Margin = new Padding(3, 2, 3, 2);
            this.toolStripButtonExport.Name = "toolStripButtonExport";
            this.toolStripButtonExport.Padding = new Padding(2);
            this.toolStripButtonExport.Size = new System.Drawing.Size(23, 23);
            this.toolStripButtonExport.Text = "toolStripButtonExport";
            this.toolStripButtonExport.Click += new System.EventHandler(this.OnClickToolStripButtonExport);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            this.toolStripSeparator5.Size = new System.Drawing.Size(6, 27);
            // 
            // toolStripButtonUpload
            // 
            this.toolStripButtonUpload.AutoSize = false;
            this.toolStripButtonUpload.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.toolStripButtonUpload.Image = global::DradeNia.DDInterpreter.StandardUserInterfaces.Properties.Resources.Toolbar_Upload16;
            this.toolStripButtonUpload.ImageScaling = ToolStripItemImageScaling.None;
            this.toolStripButtonUpload.Margin = new Padding(3, 2, 3, 2);
            this.toolStripButtonUpload.Name = "toolStripButtonUpload";
            this.toolStripButtonUpload.Padding = new Padding(2);
            this.toolStripButtonUpload.Size = new System.Drawing.Size(23, 23);
            this.toolStripButtonUpload.Text = "toolStripButtonUpload";
            this.toolStripButtonUpload.Click += new System.EventHandler(this.OnClickToolStripButtonUpload);
            // 
            // toolStripButtonDownload
            // 
            this.toolStripButtonDownload.AutoSize = false;            
            this.toolStripButtonDownload.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.toolStripButtonDownload.Image = global::DradeNia.DDInterpreter.StandardUserInterfaces.Properties.Resources.Toolbar_Download16;
            this.toolStripButtonDownload.ImageScaling = ToolStripItemImageScaling.None;
            this.toolStripButtonDownload.Margin = new Padding(3, 2, 3, 2);
            this.toolStripButtonDownload.Name = "toolStripButtonDownload";
            this.toolStripButtonDownload.Padding = new Padding(2);
            this.toolStripButtonDownload.Size = new System.Drawing.Size(23, 23);
            this.toolStripButtonDownload.Text = "toolStripButtonDownload";
            this.toolStripButtonDownload.Click += new System.EventHandler(this.OnClickToolStripButtonDownload);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 27);
            // 
            // toolStripButtonCyclicDynamicVariableRead
            // 
            this.toolStripButtonCyclicDynamicVariableRead.AutoSize = false;            
            this.toolStripButtonCyclicDynamicVariableRead.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.toolStripButtonCyclicDynamicVariableRead.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonCyclicDynamicVariableRead.Image")));
            this.toolStripButtonCyclicDynamicVariableRead.ImageScaling = ToolStripItemImageScaling.None;
            this.toolStripButtonCyclicDynamicVariableRead.Margin = new Padding(3, 2, 3, 2);
            this.toolStripButtonCyclicDynamicVariableRead.Name = "toolStripButtonCyclicDynamicVariableRead";
            this.toolStripButtonCyclicDynamicVariableRead.Padding = new Padding(2);
            this.toolStripButtonCyclicDynamicVariableRead.Size = new System.Drawing.Size(23, 23);
            this.toolStripButtonCyclicDynamicVariableRead.Text = "toolStripButtonCyclicDynamicVariableRead";
            this.toolStripButtonCyclicDynamicVariableRead.Click += new System.EventHandler(this.OnClickToolStripButtonCyclicDynamicVariableRead);
            // 
            // toolStripButtonCyclicProcessDataRead
            // 
            this.toolStripButtonCyclicProcessDataRead.AutoSize = false;            
            this.toolStripButtonCyclicProcessDataRead.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.toolStripButtonCyclicProcessDataRead.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonCyclicProcessDataRead.Image")));
            this.toolStripButtonCyclicProcessDataRead.ImageScaling = ToolStripItemImageScaling.None;
            this.toolStripButtonCyclicProcessDataRead.Margin = new Padding(3, 2, 3, 2);
            this.toolStripButtonCyclicProcessDataRead.Name = "toolStripButtonCyclicProcessDataRead";
            this.toolStripButtonCyclicProcessDataRead.Padding = new Padding(2);
            this.toolStripButtonCyclicProcessDataRead.Size = new System.Drawing.Size(23, 23);
            this.toolStripButtonCyclicProcessDataRead.Text = "toolStripButtonCyclicProcessDataRead";
            this.toolStripButtonCyclicProcessDataRead.Click += new System.EventHandler(this.OnClickToolStripButtonCyclicProcessDataRead);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(6, 27);
            // 
            // toolStripButtonDeviceReplicationValueLoadRequest
            // 
            this.toolStripButtonDeviceReplicationValueLoadRequest.AutoSize = false;
            this.toolStripButtonDeviceReplicationValueLoadRequest.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.toolStripButtonDeviceReplicationValueLoadRequest.Image = global::DradeNia.DDInterpreter.StandardUserInterfaces.Properties.Resources.Toolbar_UploadReplicationValue16;
            this.toolStripButtonDeviceReplicationValueLoadRequest.ImageScaling = ToolStripItemImageScaling.None;
            this.toolStripButtonDeviceReplicationValueLoadRequest.Margin = new Padding(3, 2, 3, 2);
            this.toolStripButtonDeviceReplicationValueLoadRequest.Name = "toolStripButtonDeviceReplicationValueLoadRequest";
            this.toolStripButtonDeviceReplicationValueLoadRequest.Padding = new Padding(2);
            this.toolStripButtonDeviceReplicationValueLoadRequest.Size = new System.Drawing.Size(23, 23);
            this.toolStripButtonDeviceReplicationValueLoadRequest.Text = "toolStripButtonDeviceReplicationValueLoadRequest";
            this.toolStripButtonDeviceReplicationValueLoadRequest.Click += new System.EventHandler(this.OnClickToolStripButtonDeviceReplicationLoadRequest);
            // 
            // toolStripButtonDownloadUnequal
            // 
            this.toolStripButtonDownloadUnequal.AutoSize = false;            
            this.toolStripButtonDownloadUnequal.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.toolStripButtonDownloadUnequal.Image = global::DradeNia.DDInterpreter.StandardUserInterfaces.Properties.Resources.Toolbar_DownloadUnequal16;
            this.toolStripButtonDownloadUnequal.ImageScaling = ToolStripItemImageScaling.None;
            this.toolStripButtonDownloadUnequal.Margin = new Padding(3, 2, 3, 2);
            this.toolStripButtonDownloadUnequal.Name = "toolStripButtonDownloadUnequal";
            this.toolStripButtonDownloadUnequal.Padding = new Padding(2);
            this.toolStripButtonDownloadUnequal.Size = new System.Drawing.Size(23, 23);
            this.toolStripButtonDownloadUnequal.Text = "toolStripButtonDownloadUnequal";
            this.toolStripButtonDownloadUnequal.Click += new System.EventHandler(this.OnClickToolStripButtonDownloadUnequal);
            // 
            // toolStripButtonToggleDeviceValueColumn
            // 
            this.toolStripButtonToggleDeviceValueColumn.AutoSize = false;
            this.toolStripButtonToggleDeviceValueColumn.CheckOnClick = true;
            this.toolStripButtonToggleDeviceValueColumn.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.toolStripButtonToggleDeviceValueColumn.Image = global::DradeNia.DDInterpreter.StandardUserInterfaces.Properties.Resources.Toolbar_ShowCompareColumn3;
            this.toolStripButtonToggleDeviceValueColumn.ImageScaling = ToolStripItemImageScaling.None;
            this.toolStripButtonToggleDeviceValueColumn.Margin = new Padding(3, 2, 3, 2);
            this.toolStripButtonToggleDeviceValueColumn.Name = "toolStripButtonToggleDeviceValueColumn";
            this.toolStripButtonToggleDeviceValueColumn.Padding = new Padding(2);
            this.toolStripButtonToggleDeviceValueColumn.Size = new System.Drawing.Size(23, 23);
            this.toolStripButtonToggleDeviceValueColumn.Text = "toolStripButtonToggleDeviceValueColumn";
            this.toolStripButtonToggleDeviceValueColumn.CheckedChanged += new System.EventHandler(this.OnCheckChangedToolStripButtonToggleDeviceValueColumn);
            // 
            // toolStripSeparator6
            // 
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            this.toolStripSeparator6.Size = new System.Drawing.Size(6, 27);
            // 
            // toolStripButtonStartStopEventMonitor
            // 
            this.toolStripButtonStartStopEventMonitor.CheckOnClick = true;
            this.toolStripButtonStartStopEventMonitor.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.toolStripButtonStartStopEventMonitor.Image = global::DradeNia.DDInterpreter.StandardUserInterfaces.Properties.Resources.EventMonitor_Run;
            this.toolStripButtonStartStopEventMonitor.ImageScaling = ToolStripItemImageScaling.None;
            this.toolStripButtonStartStopEventMonitor.Margin = new Padding(3, 2, 3, 2);
            this.toolStripButtonStartStopEventMonitor.Name = "toolStripButtonStartStopEventMonitor";
            this.toolStripButtonStartStopEventMonitor.Padding = new Padding(2);
            this.toolStripButtonStartStopEventMonitor.Size = new System.Drawing.Size(24, 23);
            this.toolStripButtonStartStopEventMonitor.Text = "toolStripButtonStartStopEventMonitor";
            this.toolStripButtonStartStopEventMonitor.CheckStateChanged += new System.EventHandler(this.OnCheckStateChangedToolStripButtonEnableEventMonitoring);
            // 
            // toolStripButtonClearEventHistory
            // 
            this.toolStripButtonClearEventHistory.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.toolStripButtonClearEventHistory.Image = global::DradeNia.DDInterpreter.StandardUserInterfaces.Properties.Resources.EventPage_ClearEventHostory2;
            this.toolStripButtonClearEventHistory.ImageScaling = ToolStripItemImageScaling.None;
            this.toolStripButtonClearEventHistory.Margin = new Padding(3, 2, 3, 2);
            this.toolStripButtonClearEventHistory.Name = "toolStripButtonClearEventHistory";
            this.toolStripButtonClearEventHistory.Padding = new Padding(2);
            this.toolStripButtonClearEventHistory.Size = new System.Drawing.Size(24, 23);
            this.toolStripButtonClearEventHistory.Text = "toolStripButtonClearEventHistory";
            this.toolStripButtonClearEventHistory.Click += new System.EventHandler(this.OnClickToolStripButtonClearEventHistory);
            // 
            // toolStripButtonSaveEventHistory
            // 
            this.toolStripButtonSaveEventHistory.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.toolStripButtonSaveEventHistory.Image = global::DradeNia.DDInterpreter.StandardUserInterfaces.Properties.Resources.EventPage_SaveEventHostory;
            this.toolStripButtonSaveEventHistory.ImageScaling = ToolStripItemImageScaling.None;
            this.toolStripButtonSaveEventHistory.Margin = new Padding(3, 2, 3, 2);
            this.toolStripButtonSaveEventHistory.Name = "toolStripButtonSaveEventHistory";
            this.toolStripButtonSaveEventHistory.Padding = new Padding(2);
            this.toolStripButtonSaveEventHistory.Size = new System.Drawing.Size(24, 23);
            this.toolStripButtonSaveEventHistory.Text = "toolStripButtonSaveEventHistory";
            this.toolStripButtonSaveEventHistory.Click += new System.EventHandler(this.OnClickToolStripButtonSaveEventHistory);
            // 
            // toolStripPageControls
            // 
            this.toolStripPageControls.Dock = DockStyle.Right;
            this.toolStripPageControls.ImageScalingSize = new System.Drawing.Size(18, 18);
            this.toolStripPageControls.LayoutStyle = ToolStripLayoutStyle.HorizontalStackWithOverflow;
            this.toolStripPageControls.Location = new System.Drawing.Point(724, 0);
            this.toolStripPageControls.Name = "toolStripPageControls";
            this.toolStripPageControls.RightToLeft = RightToLeft.No;
            this.toolStripPageControls.Size = new System.Drawing.Size(43, 27);
            this.toolStripPageControls.TabIndex = 1;
            this.toolStripPageControls.Text = "toolStrip1";
            // 
            // ToolbarControl
            // 
            this.Controls.Add(this.toolStrip);
            this.Controls.Add(this.toolStripPageControls);
            this.Name = "ToolbarControl";
            this.Size = new System.Drawing.Size(767, 27);
            this.SizeChanged += new System.EventHandler(this.OnSizeChangedToolbarControl);
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }        

        #endregion Component Designer generated code
    }
}
