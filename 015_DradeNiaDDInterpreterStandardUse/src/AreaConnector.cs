/*
 * Acts as the one object handed to every area of MainOperationControl as its status provider, info
 * provider, command sink and presentation provider. Every value is read fresh from the user
 * interface manager's StatusProvider and PresentationProvider rather than cached. Toolbar button
 * states are derived from those values, the layout and the selected page. Commands go to the
 * manager's CommandSink, and a close request goes to the host window. MainOperationControl calls
 * RaiseStatusChanged and RaiseInfoChanged, which fan each change out to the subscribers of every
 * area's own event.
 */
using System;
using System.IO;
using BasicComponents.BasicDeviceModel.Communication;
using BasicComponents.BasicDeviceModel.Presentation;
using DradeNia.DDInterpreter.BusinessLogic;
using DradeNia.DDInterpreter.BusinessLogic.DeviceCommunication;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Presentation;
using DradeNia.DDInterpreter.BusinessLogic.UserInterfaceSupport;

namespace DradeNia.DDInterpreter.StandardUserInterfaces
{
    /// <summary>
    /// Joins the areas of <see cref="MainOperationControl"/> to the session's user interface
    /// manager: the areas' status providers read the session's status provider, their command
    /// sinks forward to the session's command sink or to the host window, and every status change
    /// the session reports is passed on to all areas.
    /// </summary>
    internal class AreaConnector : IToolBarExtendedStatusProvider, IStatusBarExtendedStatusProvider, IActionAreaExtendedStatusProvider,
        IApplicationAreaStatusProvider, IIdentificationAreaInfoProvider, IApplicationAreaCommandSink, IActionAreaCommandSink,
        IIdentificationAreaCommandSink, IStatusBarCommandSink, IPresentationProvider
    {
        /// <summary>
        /// All five are fixed at construction; _manager supplies status, presentation and commands
        /// for the connector's whole lifetime.
        /// </summary>
        private readonly ILayoutCustomization _layout;
        private readonly IUserInterfaceManager _manager;
        private readonly IMainOperationHostWindow _hostWindow;
        private readonly ToolbarToolStripButtonProvider _buttonProvider;
        private readonly IPageControlProvider _pageControlProvider;
        /// <summary>
        /// One delegate per area interface. Each interface declares a StatusChanged event with a
        /// different argument type, so the events are implemented explicitly and their subscribers
        /// are kept apart here.
        /// </summary>
        private EventHandler<ToolBarStatusChangedEventArgs> _toolBarStatusChanged;
        private EventHandler<StatusBarStatusChangedEventArgs> _statusBarStatusChanged;
        private EventHandler<ActionAreaStatusChangedEventArgs> _actionAreaStatusChanged;
        private EventHandler<ApplicationAreaStatusChangedEventArgs> _applicationAreaStatusChanged;

        internal AreaConnector(ILayoutCustomization layout, IUserInterfaceManager manager, IMainOperationHostWindow hostWindow,
            ToolbarToolStripButtonProvider buttonProvider, IPageControlProvider pageControlProvider)
        {
            _pageControlProvider = pageControlProvider;
            _layout = layout;
            _manager = manager;
            _hostWindow = hostWindow;
            _buttonProvider = buttonProvider;
        }

        /// <summary>
        /// Set by MainOperationControl.Init right after the toolbar sink is built, because that
        /// sink is constructed with this connector. While it is null, the two column-visibility
        /// properties report false.
        /// </summary>
        internal ToolBarCommandSink ToolBarCommandSink { get; set; }

        /// <summary>
        /// Read through the manager on every access rather than stored.
        /// </summary>
        private IStatusProvider Status { get { return _manager.StatusProvider; } }

        /// <summary>
        /// Connected and Idle are the two conditions that most toolbar buttons below combine.
        /// </summary>
        private bool Connected { get { return Status.CurrentConnectionState == ConnectionState.Connected; } }

        private bool Idle { get { return !Status.CommunicationInProgress; } }

        /// <summary>Passes a status change of the session on to every area.</summary>
        internal void RaiseStatusChanged(StatusChangeKind kindOfChange, string details)
        {
            // The toolbar is reached through InvokeStatusChanged, which other code can also call.
            // The action area's arguments carry neither kind nor details, and only the status
            // bar's carry the details text. Each event fires only when it has subscribers.
            InvokeStatusChanged(this, new ToolBarStatusChangedEventArgs(kindOfChange));
            _statusBarStatusChanged?.Invoke(this, new StatusBarStatusChangedEventArgs(kindOfChange, details));
            _actionAreaStatusChanged?.Invoke(this, new ActionAreaStatusChangedEventArgs());
            _applicationAreaStatusChanged?.Invoke(this, new ApplicationAreaStatusChangedEventArgs(kindOfChange));
        }

        internal void RaiseInfoChanged()
        {
            // Carries no data; subscribers read the new texts and images back through InfoTxt and
            // the two image path properties.
            InfoChanged?.Invoke(this, new IdentificationAreaInfoChangedEventArgs());
        }

        #region Status shared by the areas

        public ConnectionState CurrentConnectionState { get { return Status.CurrentConnectionState; } }
        public bool CommunicationInProgress { get { return Status.CommunicationInProgress; } }
        public UserInterfaceScope CurrentScope { get { return Status.CurrentScope; } }
        public DataSourceAndTarget CurrentDataSourceAndTarget { get { return Status.CurrentDataSourceAndTarget; } }
        public SummarizedItemState CurrentSummarizedItemState { get { return Status.CurrentSummarizedItemState; } }
        public ProcessDataState CurrentProcessDataState { get { return Status.CurrentProcessDataState; } }
        public EventsState CurrentEventsState { get { return Status.CurrentEventsState; } }
        public IEventMonitorService EventMonitorService { get { return _manager.EventMonitorService; } }
        /// <summary>
        /// Closing is offered at all times; whether it has any effect depends on Close finding a
        /// host window.
        /// </summary>
        public bool CloseEnabled { get { return true; } }

        event EventHandler<StatusBarStatusChangedEventArgs> IStatusBarExtendedStatusProvider.StatusChanged
        {
            add { _statusBarStatusChanged += value; }
            remove { _statusBarStatusChanged -= value; }
        }

        event EventHandler<ActionAreaStatusChangedEventArgs> IActionAreaExtendedStatusProvider.StatusChanged
        {
            add { _actionAreaStatusChanged += value; }
            remove { _actionAreaStatusChanged -= value; }
        }

        event EventHandler<ApplicationAreaStatusChangedEventArgs> IApplicationAreaStatusProvider.StatusChanged
        {
            add { _applicationAreaStatusChanged += value; }
            remove { _applicationAreaStatusChanged -= value; }
        }

        #endregion

        #region IToolBarExtendedStatusProvider

        event EventHandler<ToolBarStatusChangedEventArgs> IToolBarExtendedStatusProvider.StatusChanged
        {
            add { _toolBarStatusChanged += value; }
            remove { _toolBarStatusChanged -= value; }
        }

        public void InvokeStatusChanged(object sender, ToolBarStatusChangedEventArgs eventArgs)
        {
            _toolBarStatusChanged?.Invoke(sender, eventArgs);
        }

        /// <summary>
        /// Upload needs a connection and no communication in progress. Download also needs no
        /// writable value in an invalid state, and download-unequal further needs a value that
        /// differs from the device. For example, connected and idle with one invalid writable value
        /// gives upload on and both downloads off.
        /// </summary>
        public bool ButtonUploadEnabled { get { return Connected && Idle; } }
        public bool ButtonDownloadEnabled { get { return Connected && Idle && !Status.HasWritableValuesWithInvalidState; } }
        public bool ButtonDownloadUnequalEnabled { get { return ButtonDownloadEnabled && Status.HasValuesDifferentFromDevice; } }
        /// <summary>
        /// Replication load and the device value column depend on stored replication values, not on
        /// the connection. Load, save, import and export need only that no communication is
        /// running.
        /// </summary>
        public bool ButtonReplicationLoadEnabled { get { return Idle && Status.DeviceReplicationValuesAvailable; } }
        public bool ButtonDeviceValueColumnEnabled { get { return Status.DeviceReplicationValuesAvailable; } }
        public bool ButtonCyclicReadingEnabled { get { return Connected; } }
        public bool ButtonLoadEnabled { get { return Idle; } }
        public bool ButtonSaveEnabled { get { return Idle; } }
        public bool ButtonImportEnabled { get { return Idle; } }
        public bool ButtonExportEnabled { get { return Idle; } }
        public bool ButtonMinMaxColumnEnabled { get { return true; } }
        /// <summary>
        /// The three event-monitor buttons are enabled exactly when the session offers an event
        /// monitor service.
        /// </summary>
        public bool ButtonStartStopEventMonitorEnabled { get { return EventMonitorService != null; } }
        public bool ButtonClearEventHistoryEnabled { get { return EventMonitorService != null; } }
        public bool ButtonSaveEventHistoryEnabled { get { return EventMonitorService != null; } }
        public bool ButtonToggleIdentificationAreaEnabled { get { return _layout.IdentificationAreaPresent; } }
        public bool ButtonToggleNavigationAreaEnabled { get { return _layout.NavigationAreaPresent; } }
        public bool HasPageThatRequiresCyclicDynamicVariableReading { get { return _buttonProvider.IsCyclicDynamicVariableReadingRequired; } }
        public bool HasPageThatRequiresCyclicProcessDataReading { get { return _buttonProvider.IsCyclicProcessDataReadingRequired; } }
        /// <summary>
        /// An area counts as visible only when the layout includes it and its customization object
        /// reports it visible.
        /// </summary>
        public bool IdentificationAreaVisible { get { return _layout.IdentificationAreaPresent && _layout.IdentificationAreaCustomization.Visible; } }
        public bool NavigationAreaVisible { get { return _layout.NavigationAreaPresent && _layout.NavigationAreaCustomization.Visible; } }
        public bool IsDataCompareColumnVisible { get { return ToolBarCommandSink != null && ToolBarCommandSink.IsDataCompareColumnVisible; } }
        public bool IsMinMaxColumnVisible { get { return ToolBarCommandSink != null && ToolBarCommandSink.IsMinMaxColumnVisible; } }
        /// <summary>
        /// True only while the manager's current function is DataSetComparison.
        /// </summary>
        public bool IsDataComparisonActivated { get { return _manager.UserInterfaceFunction == UserInterfaceFunction.DataSetComparison; } }
        public bool IsEventMonitorEnabled { get { return EventMonitorService != null && EventMonitorService.Enabled; } }

        public bool DataSynchronizationRunning(DataSynchronizationType dataSynchronizationType)
        {
            return Status.DataSynchronizationRunning(dataSynchronizationType);
        }

        public ToolStripButtonState ToolStripButtonStateById(int toolStripButtonStateId)
        {
            // The state comes from the selected page; no selection, or a page that is not an
            // IExtendedPage, gives Invalid.
            var page = _pageControlProvider.SelectedPage as IExtendedPage;
            return page == null ? ToolStripButtonState.Invalid : page.ToolStripButtonStateById(toolStripButtonStateId);
        }

        #endregion

        #region IPresentationProvider

        // The session's menus; the event menu only while the session offers an event monitor,
        // since the event page works on that service.
        private IPresentationProvider Presentation { get { return _manager.PresentationProvider; } }
        public IDeviceIdentificationInfo DeviceIdentificationInfo { get { return Presentation.DeviceIdentificationInfo; } }
        public IMenu IdentificationMenu { get { return Presentation.IdentificationMenu; } }
        public IMenu ParameterMenu { get { return Presentation.ParameterMenu; } }
        public IMenu ObservationMenu { get { return Presentation.ObservationMenu; } }
        public IMenu DiagnosisMenu { get { return Presentation.DiagnosisMenu; } }
        public IProcessDataMenu ProcessDataMenu { get { return Presentation.ProcessDataMenu; } }
        public IProcessDataInfoMenu ProcessDataInfoMenu { get { return Presentation.ProcessDataInfoMenu; } }
        public IEventMenu EventMenu { get { return EventMonitorService == null ? null : Presentation.EventMenu; } }
        public IAboutInfoMenu AboutInfoMenu { get { return Presentation.AboutInfoMenu; } }

        #endregion

        #region IIdentificationAreaInfoProvider

        public event EventHandler<IdentificationAreaInfoChangedEventArgs> InfoChanged;

        private IDeviceIdentificationInfo Identification { get { return Presentation.DeviceIdentificationInfo; } }

        public string DeviceImageFilePath
        {
            get
            {
                // Null when there is no identification info or no selected variant; otherwise the
                // variant's symbol file is resolved by FilePath.
                var variant = Identification == null ? null : Identification.SelectedDeviceVariant;
                return variant == null ? null : FilePath(variant.DeviceSymbolFileName);
            }
        }

        public string VendorImageFilePath { get { return Identification == null ? null : FilePath(Identification.VendorLogoFileName); } }

        /// <summary>The texts by <see cref="IdentificationAreaInformationTextType"/>.</summary>
        public string[] InfoTxt
        {
            get
            {
                var info = Identification;
                // One slot per member of IdentificationAreaInformationTextType, indexed by each
                // member's numeric value, so those values must run from 0 to count minus one.
                // Slots not set below stay null, and all of them do when there is no
                // identification info.
                var texts = new string[Enum.GetValues(typeof(IdentificationAreaInformationTextType)).Length];
                if (info == null)
                {
                    return texts;
                }
                var variant = info.SelectedDeviceVariant;
                texts[(int)IdentificationAreaInformationTextType.Line1VendorName] = info.VendorName;
                texts[(int)IdentificationAreaInformationTextType.Line2ProdIdText] = variant == null ? null : variant.ProductId;
                texts[(int)IdentificationAreaInformationTextType.Line3ProdNameTxt] = variant == null ? info.DeviceNameTxt : variant.ProductNameTxt;
                texts[(int)IdentificationAreaInformationTextType.VendorDescription] = info.VendorTextTxt;
                return texts;
            }
        }

        private string FilePath(string fileName)
        {
            if (string.IsNullOrEmpty(fileName))
            {
                return null;
            }
            // A null parent folder is treated as empty, which leaves the name relative to the
            // current directory. For example, folder C:\DD and logo.png give C:\DD\logo.png, which
            // is returned only if that file exists, else null.
            var path = Path.Combine(Identification.DDFileParentFolderPath ?? string.Empty, fileName);
            return File.Exists(path) ? path : null;
        }

        #endregion

        #region Command sinks

        public void StartDataSynchronizationRequest(DataSynchronizationType dataSynchronizationType)
        {
            // The forwarding methods add nothing; the manager's command sink does the work.
            _manager.CommandSink.StartDataSynchronizationRequest(dataSynchronizationType);
        }

        public void StopDataSynchronizationRequest(DataSynchronizationType dataSynchronizationType)
        {
            _manager.CommandSink.StopDataSynchronizationRequest(dataSynchronizationType);
        }

        public void EventMonitorEnabledStateChanged()
        {
            // Only the toolbar is told, with kind EventMonitor, so its event-monitor buttons
            // refresh; the other areas get no notice.
            InvokeStatusChanged(this, new ToolBarStatusChangedEventArgs(StatusChangeKind.EventMonitor));
        }

        public void CancelCurrentCommunicationTask()
        {
            _manager.CommandSink.CancelCurrentCommunicationTask();
        }

        public void Close()
        {
            // Without a host window a close request does nothing.
            if (_hostWindow != null)
            {
                _hostWindow.CloseRequest();
            }
        }

        /// <summary>No operation ids are defined for the standard interface; the request is ignored.</summary>
        public void Execute(string operationId)
        {
        }

        #endregion
    }
}
