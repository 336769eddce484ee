/*
 * Hosts the six areas of the standard interface in one docked control and wires them to a session.
 * Init connects through the plug-in service and builds an AreaConnector and a ToolBarCommandSink
 * that reference each other. It then initializes every area with them and runs the customizer.
 * Terminate undoes this, and it is also safe to reach again from Dispose. Session notifications
 * reach the areas through the connector on the UI thread. Page changes refresh the toolbar's
 * button provider and command sink, and the presence flags decide which areas ApplyLayout shows.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using DradeNia.DDInterpreter.BusinessLogic.UserInterfaceSupport;

namespace DradeNia.DDInterpreter.StandardUserInterfaces
{
    /// <summary>
    /// The standard user interface: identification area and toolbar on top, navigation area on the
    /// left, the application area with the pages, and action area and status bar at the bottom.
    /// A host creates it and calls Init, which connects it to a session through the plug-in service.
    /// </summary>
    public class MainOperationControl : UserControl, IUserInterface, ILayoutCustomization, INotification
    {
        private readonly IdentificationAreaControl _identificationArea = new IdentificationAreaControl { Dock = DockStyle.Top };
        private readonly ToolbarControl _toolBar = new ToolbarControl { Dock = DockStyle.Top };
        private readonly NavigationAreaControl _navigationArea = new NavigationAreaControl { Dock = DockStyle.Left };
        private readonly ApplicationAreaControl _applicationArea = new ApplicationAreaControl { Dock = DockStyle.Fill };
        private readonly ActionAreaControl _actionArea = new ActionAreaControl { Dock = DockStyle.Bottom };
        private readonly StatusBarControl _statusBar = new StatusBarControl { Dock = DockStyle.Bottom };
        /// <summary>
        /// Shared by all areas. Init receives it before the manager exists, and its StatusProvider
        /// is filled in once the session is connected.
        /// </summary>
        private readonly UserInterfaceInfrastructure _infrastructure = new UserInterfaceInfrastructure();
        private IUserInterfacePlugInService _plugInService;
        private IUserInterfaceManager _manager;
        private AreaConnector _connector;
        private ToolBarCommandSink _toolBarCommandSink;
        private ToolbarToolStripButtonProvider _buttonProvider;
        private string _id;
        /// <summary>
        /// True between BeginGeneralCustomization and EndDetailCustomization, while layout is
        /// suspended; ApplyLayout skips its own layout pass then.
        /// </summary>
        private bool _customizing;

        public MainOperationControl()
        {
            Name = "MainOperationControl";
            // Docking runs from the last-added control to the first, so the Fill area, added
            // first, takes what is left. Of the Top pair the identification area ends up
            // outermost, and of the Bottom pair the status bar does.
            Controls.Add(_applicationArea);
            Controls.Add(_navigationArea);
            Controls.Add(_toolBar);
            Controls.Add(_identificationArea);
            Controls.Add(_actionArea);
            Controls.Add(_statusBar);
            // All areas start present; a customizer can clear flags before ApplyLayout hides the
            // matching areas.
            IdentificationAreaPresent = ToolBarPresent = NavigationAreaPresent = ActionAreaPresent = StatusBarPresent = true;
        }

        /// <summary>The manager the session gave this user interface; null before Init and after Terminate.</summary>
        public IUserInterfaceManager UserInterfaceManager { get { return _manager; } }

        /// <summary>The pages and the selected page.</summary>
        public IPageControlProvider PageControlProvider { get { return _applicationArea; } }

        /// <summary>The toolbar's commands (upload, download, load, save, columns, areas, event monitor).</summary>
        public IToolBarCommandSink ToolBarCommandSink { get { return _toolBarCommandSink; } }

        /// <summary>Selects the first page of the function; false when there is none.</summary>
        public bool SelectPage(UserInterfaceFunction function)
        {
            return _navigationArea.SelectPage(function);
        }

        /// <summary>
        /// Connects to the session for the function and scope, builds the areas and shows the page
        /// of the function. The host window is asked to close when the user closes the interface.
        /// </summary>
        public void Init(IUserInterfacePlugInService plugInService, IMainOperationHostWindow hostWindow, string invokeId,
            UserInterfaceFunction function, UserInterfaceScope scope, bool forceSafeMode)
        {
            _plugInService = plugInService;
            _id = invokeId;
            // The areas marshal the session's notifications through this control, so it needs its handle now.
            if (!IsHandleCreated)
            {
                CreateHandle();
            }
            IUserInterfaceEnvironment environment = plugInService.UserInterfaceEnvironment;
            IInterpreterInfrastructure interpreter = environment.InterpreterInfrastructure;
            _infrastructure.Init(environment.LanguageService, interpreter.LoggingService, environment.Settings, invokeId, this,
                interpreter.MessageService, forceSafeMode);

            // The manager, and with it status and commands, exists only from this call on, so
            // everything below that reads status must follow it.
            _manager = plugInService.ConnectUserInterface(this, function, scope);
            _infrastructure.StatusProvider = _manager.StatusProvider;
            _buttonProvider = new ToolbarToolStripButtonProvider();
            // The button provider must reflect the current pages before the connector is built on
            // it. The toolbar sink needs the connector, so the connector receives the sink only
            // afterwards.
            _buttonProvider.Update(_applicationArea);
            _connector = new AreaConnector(this, _manager, hostWindow, _buttonProvider, _applicationArea);
            _toolBarCommandSink = new ToolBarCommandSink(interpreter.LoggingService, _connector, _manager.CommandSink, this);
            _toolBarCommandSink.Update(_applicationArea);
            _connector.ToolBarCommandSink = _toolBarCommandSink;

            // Areas are initialized only once connector and sink are complete; the connector
            // serves as status provider, info provider and command sink for several areas at once.
            _identificationArea.Init(_infrastructure, _connector, _connector);
            _toolBar.Init(_infrastructure, _connector, _toolBarCommandSink, _buttonProvider);
            _applicationArea.Init(_infrastructure, _connector, _connector, _connector);
            _navigationArea.Init(_applicationArea);
            _actionArea.Init(_infrastructure, _connector, _connector);
            _statusBar.Init(_infrastructure, _connector, _connector);
            // From here on, each page change refreshes the toolbar's providers and notifies every
            // area.
            _applicationArea.SelectedPageChanged += OnSelectedPageChanged;

            IUserInterfaceCustomizer customizer = new UserInterfaceCustomizer(_infrastructure, _manager);
            customizer.CustomizeAndRebuildUserInterface();
            // Set only after customization and rebuilding have finished.
            _manager.ManagedUserInterfaceInitialized = true;
            if (function != UserInterfaceFunction.MainOperation)
            {
                // A false result, for a function without a page, is ignored.
                SelectPage(function);
            }
        }

        /// <summary>Ends the areas and disconnects from the session.</summary>
        public void Terminate()
        {
            // The guard makes a second call, such as Dispose after an explicit Terminate, return
            // at once; it also covers disposal before Init.
            if (_manager == null)
            {
                return;
            }
            // Unhooked first, so ending the areas no longer runs OnSelectedPageChanged.
            _applicationArea.SelectedPageChanged -= OnSelectedPageChanged;
            _toolBar.Terminate();
            _statusBar.Terminate();
            _actionArea.Terminate();
            _identificationArea.Terminate();
            _navigationArea.Terminate();
            _applicationArea.Terminate();
            // The session is disconnected only after every area has ended, and the shared
            // infrastructure is ended after that.
            _plugInService.DisconnectUserInterface(this);
            _infrastructure.Terminate();
            _manager = null;
            _plugInService = null;
        }

        private void OnSelectedPageChanged(object sender, EventArgs e)
        {
            // Both providers are rebuilt from the newly selected page before the areas are told,
            // so toolbar state queries answer for the new page.
            _buttonProvider.Update(_applicationArea);
            _toolBarCommandSink.Update(_applicationArea);
            _connector.RaiseStatusChanged(StatusChangeKind.PageChanged, null);
        }

        #region IUserInterface

        public IExternalControl ExternalControl { get { return null; } }

        public string Id { get { return _id; } }

        public ILayoutCustomization LayoutCustomization { get { return this; } }

        public INotification Notification { get { return this; } }

        /// <summary>Builds the pages again and shows the present areas.</summary>
        public void Rebuild()
        {
            _applicationArea.Rebuild();
            _navigationArea.Rebuild();
            ApplyLayout();
        }

        public void Update(string dummy)
        {
            // Runs on the caller's thread, unlike OnStatusChanged; the text reaches the status bar
            // as details with kind Other.
            _connector.RaiseStatusChanged(StatusChangeKind.Other, dummy);
        }

        #endregion

        #region INotification

        public void OnNotify(string notificationCode, string details)
        {
            // Notifications are only logged, at informational level, with this type's full name as
            // source and the invoke id.
            _infrastructure.LoggingService.LogMessage(LoggingLevel.InformationalMessage, GetType().FullName, _id, notificationCode, details);
        }

        public void OnStatusChanged(StatusChangeKind kindOfChange, string details)
        {
            // The session may call from any thread; the connector is reached on the UI thread.
            OnUiThread(() => _connector.RaiseStatusChanged(kindOfChange, details));
        }

        public void OnIdentificationInfoChanged(string details)
        {
            OnUiThread(() => _connector.RaiseInfoChanged());
        }

        private void OnUiThread(MethodInvoker action)
        {
            // Notifications that arrive before Init has built the connector, or after disposal,
            // are dropped.
            if (_connector == null || IsDisposed)
            {
                return;
            }
            if (InvokeRequired)
            {
                // BeginInvoke queues the call and returns, so the notifying thread does not wait
                // for the areas. On the UI thread the action runs at once.
                BeginInvoke(action);
            }
            else
            {
                action();
            }
        }

        #endregion

        #region ILayoutCustomization

        public bool IdentificationAreaPresent { get; set; }
        public bool ToolBarPresent { get; set; }
        public bool NavigationAreaPresent { get; set; }
        public bool ActionAreaPresent { get; set; }
        public bool StatusBarPresent { get; set; }

        public IIdentificationAreaCustomization IdentificationAreaCustomization { get { return _identificationArea; } }
        public INavigationAreaCustomization NavigationAreaCustomization { get { return _navigationArea; } }
        public IToolBarCustomization ToolBarCustomization { get { return _toolBar; } }
        public IActionAreaCustomization ActionAreaCustomization { get { return _actionArea; } }
        public IStatusBarCustomization StatusBarCustomization { get { return _statusBar; } }

        /// <summary>
        /// Suspend and resume pair across the calls: BeginGeneral suspends layout, EndGeneral sets
        /// area visibility without a layout pass, BeginDetail does nothing, and EndDetail clears
        /// the flag and resumes layout with an immediate pass.
        /// </summary>
        public void BeginGeneralCustomization() { _customizing = true; SuspendLayout(); }
        public void EndGeneralCustomization() { ApplyLayout(); }
        public void BeginDetailCustomization() { }
        public void EndDetailCustomization() { _customizing = false; ResumeLayout(true); }

        private void ApplyLayout()
        {
            // Hiding a docked area lets the others, above all the Fill application area, take its
            // space.
            _identificationArea.Visible = IdentificationAreaPresent;
            _toolBar.Visible = ToolBarPresent;
            _navigationArea.Visible = NavigationAreaPresent;
            _actionArea.Visible = ActionAreaPresent;
            _statusBar.Visible = StatusBarPresent;
            if (!_customizing)
            {
                // Outside customization, layout is redone at once; during it, ResumeLayout(true)
                // in EndDetailCustomization does this.
                PerformLayout();
            }
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Terminate runs only on explicit disposal, where the areas and the plug-in
                // service can still be reached.
                Terminate();
            }
            base.Dispose(disposing);
        }
    }
}
