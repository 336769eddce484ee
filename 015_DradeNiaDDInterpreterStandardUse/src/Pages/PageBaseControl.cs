/*
 * Base user control for the interpreter pages: it holds the services a page receives in Init and
 * implements the page interfaces for them. Init stores the infrastructure, presenter group, status
 * provider and command sink, and chooses a notification listener: a COM proxy in the FDT scenario,
 * the page itself otherwise. It registers that listener with the presenter group, and Terminate
 * unregisters the same object and clears the references. Presenter state changes are moved to the
 * synchronizer's thread and raised again as StateChanged. Toolbar buttons registered by id report
 * their changes through one page-level event.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using BasicComponents.BasicDeviceModel.Presentation;
using DradeNia.DDInterpreter.BusinessLogic.UserInterfaceSupport;

namespace DradeNia.DDInterpreter.StandardUserInterfaces.Pages
{
    internal abstract class PageBaseControl : UserControl, IExtendedPage, IPage, IPresenterNotificationListener
    {
        private UserInterfaceFunction _function;
        /// <summary>
        /// Kept so Terminate unregisters exactly the object Init registered, which is the proxy
        /// rather than this page in the FDT scenario.
        /// </summary>
        private IPresenterNotificationListener _presenterNotificationListener;

        /// <summary>
        /// Matches OnItemStateChanged so the method can queue itself again on the synchronizer's
        /// thread.
        /// </summary>
        private delegate void OnItemStateChangedDelegate(ItemState newState, string details);

        private EventHandler _toolStripButtonStateChanged;
        /// <summary>
        /// Holds all currently available ToolStripButton-Instances on a Page. The <b>Key</b> is the ID. 
        /// </summary>
        private Dictionary<int, IExtendedToolStripButton> _toolStripButtons;

        protected IApplicationAreaCommandSink CommandSink { get; private set; }

        /// <summary>
        /// Null before Init and after Terminate; OnItemStateChanged checks for this.
        /// </summary>
        protected IUserInterfaceInfrastructure Infrastructure { get; private set; }

        protected IItemPresenterGroup PresenterGroup { get; private set; }

        protected IApplicationAreaStatusProvider StatusProvider { get; private set; }

        #region IPage Members

        public virtual string CaptionTxt
        {
            get
            {
                // The key is the base type of the runtime type plus a suffix for the function. For
                // example, a class deriving directly from PageBaseControl with Function Parameter
                // looks up
                // DradeNia.DDInterpreter.StandardUserInterfaces.Pages.PageBaseControl.ParameterMenuPageCaption.
                // A function not listed here leaves the bare type name as the key.
                string page = GetType().BaseType.FullName;

                switch (_function)
                {
                    case UserInterfaceFunction.Identification:
                        page += ".IdentificationMenuPageCaption";
                        break;
                    case UserInterfaceFunction.Parameter:
                        page += ".ParameterMenuPageCaption";
                        break;
                    case UserInterfaceFunction.Observation:
                        page += ".ObservationMenuPageCaption";
                        break;
                    case UserInterfaceFunction.Diagnosis:
                        page += ".DiagnosisMenuPageCaption";
                        break;
                    case UserInterfaceFunction.ProcessData:
                        page += ".ProcessDataMenuPageCaption";
                        break;
                    case UserInterfaceFunction.ProcessDataInfo:
                        page += ".ProcessDataInfoMenuPageCaption";
                        break;
                    case UserInterfaceFunction.Events:
                        page += ".EventsMenuPageCaption";
                        break;
                    case UserInterfaceFunction.About:
                        page += ".InfoMenuPageCaption";
                        break;
                }

                return Infrastructure.LanguageService.GetText(page);
            }
        }

        public UserInterfaceFunction Function
        {
            get { return _function; }
        }

        public virtual void HandleToolStripButtonCommand(int id, ToolStripButtonCommand command)
        {
        }

        public string Id
        {
            // Always the empty string, since _id is readonly and is only set where it is declared.
            get { return _id; }
        }

        public virtual void Rebuild()
        {
        }

        public virtual bool RequiresCyclicDynamicVariableReading { get; protected set; }

        public virtual bool RequiresCyclicProcessDataReading { get; protected set; }

        public virtual void SetDataCompareColumnVisibility(bool isVisible)
        {
        }

        public virtual void SetMinMaxColumnVisibility(bool isVisible)
        {
        }

        public virtual ItemState State
        {
            get
            {
                // Without a presenter group the page reports Valid; a group that is not also an
                // IItemPresenter gives NotAvailable; otherwise the group's own state is passed
                // through.
                if (PresenterGroup != null)
                {
                    var iModelGroup = PresenterGroup as IItemPresenter;
                    if (iModelGroup != null)
                    {
                        return iModelGroup.State;
                    }
                    else
                    {
                        return ItemState.NotAvailable;
                    }
                }
                else
                {
                    return ItemState.Valid;
                }
            }
        }

        public event EventHandler StateChanged;

        #endregion

        #region IExtendedPage Members

        /// <summary>
        /// These explicit members use the dictionary created in Init, so they must not be called
        /// before Init.
        /// </summary>
        IToolStripButton IExtendedPage.ToolStripButtonById(int id)
        {
            if (!_toolStripButtons.ContainsKey(id))
                return null;

            return _toolStripButtons[id];
        }

        System.Collections.Generic.IList<int> IExtendedPage.ToolStripButtonIds
        {
            // Returns a copy of the keys, so callers can change the list without touching the
            // dictionary.
            get { return new System.Collections.Generic.List<int>(_toolStripButtons.Keys); }
        }

        ToolStripButtonState IExtendedPage.ToolStripButtonStateById(int id)
        {
            if (_toolStripButtons.ContainsKey(id))
            {
                return _toolStripButtons[id].State;
            }
            // An unknown id gives Invalid instead of throwing.
            return ToolStripButtonState.Invalid;
        }

        event System.EventHandler IExtendedPage.ToolStripButtonStateChanged
        {
            add { _toolStripButtonStateChanged += value; }
            remove { _toolStripButtonStateChanged -= value; }
        }

        #endregion

        #region IPresenterNotificationListener Members

        public void OnItemDeviceReplicationValueChanged(string details) 
        {
        }

        public virtual void OnItemStateChanged(ItemState newState, string details)
        {
            try
            {
                // Returns silently before Init or after Terminate.
                if (Infrastructure == null)
                {
                    return;
                }

                // When called from another thread, the method queues itself on the synchronizer
                // with the same arguments and returns. StateChanged is therefore only raised where
                // InvokeRequired is false.
                if (Infrastructure.Synchronizer.InvokeRequired)
                {
                    Infrastructure.Synchronizer.BeginInvoke(
                        new OnItemStateChangedDelegate(OnItemStateChanged), new object[] {newState, details});
                    return;
                }

                if (StateChanged != null)
                {
                    var args = new ItemStateChangedEventArgs(newState);
                    StateChanged(this, args);
                }
            }
            catch (Exception exception)
            {
                // Handler exceptions are logged, not propagated; once Infrastructure is null they
                // are dropped without logging.
                if (Infrastructure != null)
                {
                    Infrastructure.LoggingService.LogException(exception, GetType().FullName);
                }
            }
        }

        public virtual void OnItemValueChanged(string details) 
        {
        }

        public virtual void OnNotify(string notificationCode, string details)
        {
        }

        #endregion

        /// <summary>
        /// Called once, asynchronously, after the page first gets a parent.
        /// </summary>
        protected abstract void HandleFirstTimeAddedToApplicationArea();

        protected PageBaseControl()
        {
        }
        
        /// <summary>
        /// Must run before members that use the services or the button dictionary; the dictionary
        /// is created anew here, so each call starts with no registered buttons.
        /// </summary>
        internal virtual void Init(IUserInterfaceInfrastructure infrastructure, IItemPresenterGroup presenterGroup,
                                   IApplicationAreaStatusProvider statusProvider, IApplicationAreaCommandSink commandSink,
                                   UserInterfaceFunction function, ItemStateImageList itemStateImageList)
        {
            Infrastructure = infrastructure;
            PresenterGroup = presenterGroup;
            StatusProvider = statusProvider;
            CommandSink = commandSink;
            _function = function;

            _toolStripButtons = new Dictionary<int, IExtendedToolStripButton>();

            Dock = DockStyle.Fill; // Control fills all space left.

            // Both flags start false; a derived page that needs cyclic reading sets them after
            // calling this base method.
            RequiresCyclicProcessDataReading = false;
            RequiresCyclicDynamicVariableReading = false;

            if (PresenterGroup != null)
            {
                // In the FDT scenario, notifications go through a PresenterNotificationComProxy
                // initialised with this page; otherwise the page listens directly.
                if (Infrastructure.Settings.InterpreterScenario == InterpreterScenario.Fdt)
                {
                    var notificationComProxy = new PresenterNotificationComProxy();
                    notificationComProxy.Init(this);
                    _presenterNotificationListener = notificationComProxy;
                }
                else
                {
                    _presenterNotificationListener = this;
                }

                var itemPresenter = PresenterGroup as IItemPresenter;
                if (itemPresenter != null)
                {
                    itemPresenter.RegisterPresenterNotificationListener(_presenterNotificationListener);
                }
            }

            // Connect the page events.
            ParentChanged += PageBaseControl_ParentChanged;
        }

        /// <summary>
        /// Unlike the explicit IExtendedPage lookup, this returns the extended button type; an
        /// unknown id gives null.
        /// </summary>
        protected IExtendedToolStripButton GetToolStripButtonById(int id)
        {
            if (_toolStripButtons.ContainsKey(id))
            {
                return _toolStripButtons[id];
            }
            return null;
        }

        internal virtual void Terminate()
        {
            // Disconnect the basic model events.
            if (PresenterGroup != null)
            {
                var itemPresenter = PresenterGroup as IItemPresenter;
                if (itemPresenter != null)
                {
                    itemPresenter.UnregisterPresenterNotificationListener(_presenterNotificationListener);
                }
            }

            // Clearing Infrastructure makes later OnItemStateChanged calls return early, and
            // clearing StatusProvider lets InfoPage's status handler ignore late events.
            PresenterGroup = null;
            Infrastructure = null;
            StatusProvider = null;
            CommandSink = null;
        }

        /// <summary>
        ///     Registers a <see cref="IToolStripButton" />-Instance on the Page.
        /// </summary>
        protected bool RegisterToolStripButton(int id, IExtendedToolStripButton button)
        {
            // Rejects both a reused id and the same button under a second id. For example,
            // registering button B as 1 and then as 2 returns false the second time and keeps only
            // id 1.
            if (!_toolStripButtons.ContainsKey(id) && !_toolStripButtons.ContainsValue(button))
            {
                _toolStripButtons.Add(id, button);
                button.StateChanged += OnStateChangedExtendedToolStripInputControl;
                return true;
            }

            return false;
        }

        /// <summary>
        ///     Removes a <see cref="IToolStripButton" />-Instance from the Page.
        /// </summary>
        protected void RemoveToolStripButton(int id)
        {
            if (_toolStripButtons.ContainsKey(id))
            {
                // Unhooked before removal, so the removed button no longer raises the page event.
                _toolStripButtons[id].StateChanged -= OnStateChangedExtendedToolStripInputControl;
                _toolStripButtons.Remove(id);
            }
        }

        private void OnStateChangedExtendedToolStripInputControl(object sender, EventArgs e)
        {
            if (_toolStripButtonStateChanged != null)
            {
                // All buttons share this one forwarding: the sender is the page, not the button,
                // and the arguments carry no id.
                _toolStripButtonStateChanged(this, new EventArgs());
            }
        }

        private readonly string _id = string.Empty;

        private void PageBaseControl_ParentChanged(object sender, EventArgs e)
        {
            // Only handle the parent changed message once.
            ParentChanged -= PageBaseControl_ParentChanged;

            // BeginInvoke posts the call to the control's message queue, so the derived handler
            // runs after the current parent change has finished rather than inside it.
            BeginInvoke(new MethodInvoker(HandleFirstTimeAddedToApplicationArea));
        }
    }
}
