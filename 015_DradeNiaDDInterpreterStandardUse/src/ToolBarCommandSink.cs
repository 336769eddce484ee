/*
 * Routes toolbar commands in the standard user interface. Members whose body is a single call on
 * the wrapped ICommandSink pass the request on unchanged. Event history and column visibility
 * commands are applied to the pages of the control provider given to Update, and Update must run
 * before any of them. Column and area visibility changes are announced through the optional
 * extended status provider.
 */
using System.IO;
using DradeNia.DDInterpreter.BusinessLogic.UserInterfaceSupport;

namespace DradeNia.DDInterpreter.StandardUserInterfaces
{
    /// <summary>
    /// Explicitly implemented members can be reached only through their interface type, so code
    /// holding a ToolBarCommandSink reference sees only the public ones.
    /// </summary>
    internal class ToolBarCommandSink : IToolBarCommandSink, ICommandSink
    {
        /// <summary>
        /// Receives every pass-through call; this class adds no checks before forwarding.
        /// </summary>
        private readonly ICommandSink _commandSink;
        /// <summary>
        /// Stays null until Update runs. The page methods dereference it with !, so calling them
        /// earlier throws NullReferenceException.
        /// </summary>
        private IPageControlProvider? _controlProvider;
        /// <summary>
        /// These two flags record the last value passed to the matching Set…Visibility method; they
        /// are never read back from the pages.
        /// </summary>
        private bool _isDataCompareColumnVisible;
        private bool _isMinMaxColumnVisible;
        private readonly ILayoutCustomization _layoutCustomization;
        private readonly ILoggingService _loggingService;
        /// <summary>
        /// May be null. The column setters check for null, while the show and hide area methods
        /// dereference it directly and so require a provider.
        /// </summary>
        private readonly IToolBarExtendedStatusProvider? _toolBarExtendedStatusProvider;

        public ToolBarCommandSink(ILoggingService loggingService, IToolBarExtendedStatusProvider? toolBarExtendedStatusProvider, ICommandSink commandSink, ILayoutCustomization layoutCustomization)
        {
            _loggingService = loggingService;
            _toolBarExtendedStatusProvider = toolBarExtendedStatusProvider;
            _commandSink = commandSink;
            _layoutCustomization = layoutCustomization;
        }

        /// <summary>
        /// The private setter stores the value and raises a status change even when the value is
        /// unchanged. Example: two calls with true raise two events.
        /// </summary>
        internal bool IsDataCompareColumnVisible
        {
            get { return _isDataCompareColumnVisible; }
            private set
            {
                _isDataCompareColumnVisible = value;
                if (_toolBarExtendedStatusProvider != null)
                {
                    _toolBarExtendedStatusProvider.InvokeStatusChanged(this, new ToolBarStatusChangedEventArgs(StatusChangeKind.ChannelTypeChanged));
                }
            }
        }

        public bool IsMinMaxColumnVisible
        {
            get { return _isMinMaxColumnVisible; }
            private set
            {
                _isMinMaxColumnVisible = value;
                if (_toolBarExtendedStatusProvider != null)
                {
                    _toolBarExtendedStatusProvider.InvokeStatusChanged(this, new ToolBarStatusChangedEventArgs(StatusChangeKind.ChannelTypeChanged));
                }
            }
        }

        /// <summary>
        /// Replaces the provider outright, with no event. Later commands act on the new provider's
        /// pages.
        /// </summary>
        public void Update(IPageControlProvider controlProvider)
        {
            _controlProvider = controlProvider;
        }

        public void CancelCurrentCommunicationTask()
        {
            _commandSink.CancelCurrentCommunicationTask();
        }

        /// <summary>
        /// Clears history only on pages that are IEventMonitorPage and ignores all others; if there
        /// are no such pages, nothing happens.
        /// </summary>
        public void ClearEventHistory()
        {
            foreach (IPage page in _controlProvider!.AvailablePages)
            {
                if (page is IEventMonitorPage eventMonitorPage)
                {
                    eventMonitorPage.ClearEventHistory();
                }
            }
        }

        void ICommandSink.DeviceReplicationLoadRequest()
        {
            _commandSink.DeviceReplicationLoadRequest();
        }

        void ICommandSink.DownloadDifferencesRequest()
        {
            _commandSink.DownloadDifferencesRequest();
        }

        void ICommandSink.DownloadRequest()
        {
            _commandSink.DownloadRequest();
        }

        /// <summary>
        /// Only the selected page receives the command. If that page is not an IExtendedPage, the
        /// command is dropped and an InvalidDataException is logged, not thrown, under this type's
        /// full name.
        /// </summary>
        void IToolBarCommandSink.ExecuteToolStripButtonCommand(int id, ToolStripButtonCommand command)
        {
            if (_controlProvider!.SelectedPage is IExtendedPage extendedPage)
            {
                extendedPage.HandleToolStripButtonCommand(id, command);
            }
            else
            {
                _loggingService.LogException(new InvalidDataException("This Page does not support commands"), GetType().FullName!);
            }
        }

        void ICommandSink.ExportInterpreterDataSet()
        {
            _commandSink.ExportInterpreterDataSet();
        }

        /// <summary>
        /// Does nothing when the layout has no identification area; otherwise it hides the area and
        /// raises the same ChannelTypeChanged kind that every other change here uses.
        /// </summary>
        void IToolBarCommandSink.HideIdentificationArea()
        {
            if (_layoutCustomization.IdentificationAreaPresent)
            {
                _layoutCustomization.IdentificationAreaCustomization.Visible = false;

                _toolBarExtendedStatusProvider!.InvokeStatusChanged(this, new ToolBarStatusChangedEventArgs(StatusChangeKind.ChannelTypeChanged));
            }
        }

        void IToolBarCommandSink.HideNavigationArea()
        {
            if (_layoutCustomization.NavigationAreaPresent)
            {
                _layoutCustomization.NavigationAreaCustomization.Visible = false;

                _toolBarExtendedStatusProvider!.InvokeStatusChanged(this, new ToolBarStatusChangedEventArgs(StatusChangeKind.ChannelTypeChanged));
            }
        }

        void ICommandSink.ImportInterpreterDataSet()
        {
            _commandSink.ImportInterpreterDataSet();
        }

        void ICommandSink.LoadInterpreterDataSet()
        {
            _commandSink.LoadInterpreterDataSet();
        }

        public void SaveEventHistory()
        {
            foreach (IPage page in _controlProvider!.AvailablePages)
            {
                if (page is IEventMonitorPage eventMonitorPage)
                {
                    eventMonitorPage.SaveEventHistory();
                }
            }
        }

        void ICommandSink.SaveInterpreterDataSet()
        {
            _commandSink.SaveInterpreterDataSet();
        }

        /// <summary>
        /// Sends the setting to every IExtendedPage and then records it. If the page list is null,
        /// the loop is skipped, but the flag is still updated and the status change is still
        /// raised.
        /// </summary>
        void IToolBarCommandSink.SetDataCompareColumnVisibility(bool isVisible)
        {
            if (_controlProvider!.AvailablePages != null)
            {
                foreach (IPage page in _controlProvider.AvailablePages)
                {
                    if (page is IExtendedPage extendedPage)
                    {
                        extendedPage.SetDataCompareColumnVisibility(isVisible);
                    }
                }
            }

            IsDataCompareColumnVisible = isVisible;
        }

        /// <summary>
        /// Unlike the column setters, this keeps no flag and raises no status change.
        /// </summary>
        public void SetEventMonitorEnabledState(bool enabled)
        {
            foreach (IPage page in _controlProvider!.AvailablePages)
            {
                if (page is IEventMonitorPage eventMonitorPage)
                {
                    eventMonitorPage.IsEventMonitorEnabled = enabled;
                }
            }
        }

        /// <summary>
        /// Public, unlike the data compare setter, so it can also be called through a direct class
        /// reference; otherwise it follows the same steps.
        /// </summary>
        public void SetMinMaxColumnVisibility(bool isVisible)
        {
            if (_controlProvider!.AvailablePages != null)
            {
                foreach (IPage page in _controlProvider.AvailablePages)
                {
                    if (page is IExtendedPage extendedPage)
                    {
                        extendedPage.SetMinMaxColumnVisibility(isVisible);
                    }
                }
            }

            IsMinMaxColumnVisible = isVisible;
        }

        /// <summary>
        /// Mirrors HideIdentificationArea with Visible set to true; it is likewise skipped when the
        /// area is absent.
        /// </summary>
        void IToolBarCommandSink.ShowIdentificationArea()
        {
            if (_layoutCustomization.IdentificationAreaPresent)
            {
                _layoutCustomization.IdentificationAreaCustomization.Visible = true;

                _toolBarExtendedStatusProvider!.InvokeStatusChanged(this, new ToolBarStatusChangedEventArgs(StatusChangeKind.ChannelTypeChanged));
            }
        }

        void IToolBarCommandSink.ShowNavigationArea()
        {
            if (_layoutCustomization.NavigationAreaPresent)
            {
                _layoutCustomization.NavigationAreaCustomization.Visible = true;

                _toolBarExtendedStatusProvider!.InvokeStatusChanged(this, new ToolBarStatusChangedEventArgs(StatusChangeKind.ChannelTypeChanged));
            }
        }

        /// <summary>
        /// The synchronisation type is passed on unchanged; this class does not track which
        /// synchronisations are running.
        /// </summary>
        void ICommandSink.StartDataSynchronizationRequest(DataSynchronizationType dataSynchronizationType)
        {
            _commandSink.StartDataSynchronizationRequest(dataSynchronizationType);
        }

        void ICommandSink.StopDataSynchronizationRequest(DataSynchronizationType dataSynchronizationType)
        {
            _commandSink.StopDataSynchronizationRequest(dataSynchronizationType);
        }

        void ICommandSink.UploadRequest()
        {
            _commandSink.UploadRequest();
        }
    }
}
