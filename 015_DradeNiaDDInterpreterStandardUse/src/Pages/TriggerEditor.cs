/*
 * Implements a button editor that sends a fixed engineering value through the presenter each time
 * it is clicked, but only after it has been initialized. Init creates an EditorSupporter, applies
 * access rights, and loads the caption from the presenter's display value. It also takes the value
 * to send from the presenter's string help text, then hooks Click. Terminate drops the supporter,
 * so later clicks do nothing. Shown state depends on the connection state.
 */
using System;
using System.Windows.Forms;

using BasicComponents.BasicDeviceModel.Communication;
using BasicComponents.BasicDeviceModel.Presentation;
using DradeNia.DDInterpreter.BusinessLogic.UserInterfaceSupport;

namespace DradeNia.DDInterpreter.StandardUserInterfaces.Pages
{
    #region Enumerations

    internal enum Display
    {
        Unknown,
        DisplayValue,
        EngineeringValue
    }

    #endregion

    internal class TriggerEditor : System.Windows.Forms.Button, IEditor, IPresenterAccessor
    {
        #region Variables

        /// <summary>
        /// Set last in Init and cleared in Terminate, so OnClick returns early before Init and
        /// after Terminate, when there is no supporter to use.
        /// </summary>
        private bool _initialized;
        /// <summary>
        /// Value sent on click; it comes from the presenter's string-value help text, not from the
        /// button caption.
        /// </summary>
        private string _engineeringValue;
        private EditorSupporter _supporter;

        #endregion

        #region Constructor

        internal TriggerEditor(string id) : base()
        {
        }

        #endregion

        #region Private methods

        private void OnClick(object sender, EventArgs e)
        {
            if (!_initialized)
                return;

            // TrySetValue runs before SetValue with the same value, and an exception from either
            // is logged under this type's full name instead of leaving the click handler.
            try
            {
                _supporter.Presenter.TrySetValue(_engineeringValue);

                _supporter.Presenter.SetValue(_engineeringValue);
            }
            catch (Exception ex)
            {
                _supporter.Infrastructure.LoggingService.LogException(ex, this.GetType().FullName);
            }
        }

        private void RefreshContent()
        {
            this.Text = _supporter.Presenter.DisplayValue;
            _engineeringValue = _supporter.Presenter.GetHelpText(HelpScope.StringValue);
        }

        private void RefreshState(ItemState newState)
        {
            // Only the Online connection state passes the real item state through; any other state
            // shows the item as unreachable.
            if (_supporter.Infrastructure.StatusProvider.CurrentConnectionState == ConnectionState.Online)
            {
                _supporter.RefreshState(newState);
                return;
            }

            _supporter.RefreshState(ItemState.VariableUnreachable);
        }

        #endregion

        #region IEditor implementation

        public event System.EventHandler EditorTextChanged;

        void IEditor.Init(IUserInterfaceInfrastructure infrastructure, IPrimitiveItemPresenter presenter)
        {
            _supporter = new EditorSupporter(this, infrastructure, presenter);

            _supporter.AdaptToAccessRights();

            RefreshContent();
            RefreshState(presenter.State);

            // Click is hooked only after content and state are loaded, so the value to send is
            // already set when a click can arrive.
            this.Click += new EventHandler(OnClick);

            _initialized = true;
        }

        void IEditor.Terminate()
        {
            _initialized = false;
            _supporter = null;
        }

        void IEditor.RefreshContent()
        {
            RefreshContent();
        }

        void IEditor.RefreshState(ItemState newState)
        {
            RefreshState(newState);
        }

        bool IEditor.Enabled
        {
            get { return base.Enabled; }
            set { base.Enabled = value; }
        }

        bool IEditor.Readonly
        {
            get { return !base.Enabled; }
            // Readonly is the inverse of Enabled, so setting Readonly true disables the button and
            // the two always read opposite.
            set { base.Enabled = !value; }
        }

        public void TrySetValue(string value)
        {
            //after all the same what we've set via SetValue and shall be shown
            //no extra handling here
        }

        #endregion

        #region IPresenterAccessor Members

        EditorType IPresenterAccessor.EditorType
        {
            get { return EditorType.Trigger; }
        }

        bool IPresenterAccessor.SafeMode
        {
            get
            {
                return _supporter.SafeMode;
            }
            set
            {
                _supporter.SafeMode = value;
            }
        }

        string IPresenterAccessor.AccessControlToken
        {
            get { return _supporter.AccessControlToken; }
        }

        void IPresenterAccessor.RefreshState()
        {
            // Re-reads the state from the presenter and applies the same connection rule as the
            // IEditor path.
            RefreshState(_supporter.Presenter.State);
        }
        #endregion
    }
}
