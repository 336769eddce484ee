/*
 * Binds a combo box to one presenter value, offering the presenter's allowed discrete values as
 * items while still accepting free text. Init fills the items, renders the display value and hooks
 * the control events, and Terminate unhooks them. While focused the control shows the engineering
 * value, otherwise the display value, switching on Enter and Leave. Typed text or a picked item
 * goes to Presenter.TrySetValue on each change and is committed with SetValue on Return or Leave.
 * The _initialized flag also acts as a guard: code that rewrites Text or DisplayMember clears it,
 * so the resulting events do not write back to the presenter.
 */
using System;
using System.Globalization;
using System.Windows.Forms;
using BasicComponents.BasicDeviceModel.Parameter;
using BasicComponents.BasicDeviceModel.Presentation;
using DradeNia.DDInterpreter.BusinessLogic.UserInterfaceSupport;

namespace DradeNia.DDInterpreter.StandardUserInterfaces.Pages
{
    internal class SelectionOrTextEditor : ExtendedComboBox, IEditor, IPresenterAccessor
    {
        private const string DisplayValueString = "DisplayValue";
        private const string EngineeringValueString = "EngineeringValue";
        /// <summary>
        /// Win32 message numbers for WM_SIZE and WM_LBUTTONUP, which WndProc handles specially.
        /// </summary>
        private const int WmSize = 5;
        private const int WmLButtonUp = 514;
        /// <summary>
        /// Set by the private RefreshState while a matching data sync runs; while true, the
        /// IEditor.Readonly setter ignores requests to make the control editable.
        /// </summary>
        private bool _forceReadOnlyState;
        private readonly string _id;
        /// <summary>
        /// True between Init and Terminate, but briefly false while this class itself rewrites
        /// Text, SelectedIndex or DisplayMember, so handlers and WndProc can tell user input from
        /// programmatic updates.
        /// </summary>
        private bool _initialized;
        private bool _isCyclicReadRecommended;
        private bool _isProcessDataPresenter;
        private EditorSupporter _supporter;
        /// <summary>
        /// Records a user change since the last Leave; OnLeave commits only when it is set and
        /// clears it afterwards.
        /// </summary>
        private bool _textChanged;

        /// <summary>
        /// Raised on every text or selection change before the _initialized check, so it also fires
        /// during programmatic updates; the sender passed is the editor id string, not the control.
        /// </summary>
        public event EventHandler EditorTextChanged;

        bool IEditor.Enabled
        {
            get { return Enabled; }
            set { Enabled = value; }
        }

        void IEditor.Init(IUserInterfaceInfrastructure infrastructure, IPrimitiveItemPresenter presenter)
        {
            _supporter = new EditorSupporter(this, infrastructure, presenter);

            // Items must be filled before RefreshContent below, because FindDiscreteValue searches
            // them to pick the shown text.
            foreach (IDiscreteValue discreteValue in presenter.AllowedDiscreteValuesUntyped)
            {
                Items.Add(new DiscreteValueComWrapper(discreteValue));
            }

            _supporter.AdaptToAccessRights();
            RefreshContent(Display.DisplayValue);
            _supporter.RefreshState(presenter.State);

            var node = presenter as IParameterAccessor;
            _isCyclicReadRecommended = false;
            if (node != null && node.Parameter.IsCyclicReadRecommended)
            {
                _isCyclicReadRecommended = true;
            }

            // Only an additional-info string exactly equal to "True" (case-sensitive) marks a
            // process-data presenter; this chooses which sync the private RefreshState watches.
            _isProcessDataPresenter =
                presenter.GetAdditionalInfo(GetAdditionalInfoId.IsProcessDataPresenter.ToString())
                    .Equals(true.ToString(CultureInfo.InvariantCulture));

            // Handlers are attached only after the first render, and _initialized is set last, so
            // setup never writes back to the presenter.
            TextChanged += OnTextChanged;
            SelectedIndexChanged += OnSelectedIndexChanged;
            DropDown += OnDropDown;
            DropDownClosed += OnDropDownClosed;
            Enter += OnEnter;
            Leave += OnLeave;
            KeyDown += OnKeyDown;
            Click += OnClick;
            _initialized = true;
        }

        bool IEditor.Readonly
        {
            get { return ReadOnly; }
            // A pending forced state wins over the caller, e.g. setting false while a sync runs
            // still leaves ReadOnly true.
            set { ReadOnly = _forceReadOnlyState ? true : value; }
        }

        void IEditor.RefreshContent()
        {
            // Unknown lets RefreshContent pick the form from focus: engineering value while
            // focused, display value otherwise.
            RefreshContent(Display.Unknown);
        }

        void IEditor.RefreshState(ItemState newState)
        {
            // Passes the state straight to the supporter; the cyclic-read lock in the private
            // RefreshState is applied only through IPresenterAccessor.RefreshState.
            _supporter.RefreshState(newState);
        }

        void IEditor.Terminate()
        {
            // Clearing _initialized first makes any event still raised return before reaching the
            // cleared supporter.
            _initialized = false;
            _supporter = null;

            TextChanged -= OnTextChanged;
            SelectedIndexChanged -= OnSelectedIndexChanged;
            DropDown -= OnDropDown;
            DropDownClosed -= OnDropDownClosed;
            Enter -= OnEnter;
            Leave -= OnLeave;
            KeyDown -= OnKeyDown;
            Click -= OnClick;
        }
        /// <summary>
        /// Disabled or hidden controls ignore the request; focusing first lets the Enter handler
        /// load the engineering value, then assigning Text raises TextChanged, which forwards the
        /// text through HandleOnTextChanged.
        /// </summary>
        public void TrySetValue(string value)
        {
            if (Enabled && Visible)
            {
                Focus();
                Text = value;
            }
        }


        string IPresenterAccessor.AccessControlToken
        {
            get { return _supporter.AccessControlToken; }
        }

        EditorType IPresenterAccessor.EditorType
        {
            get { return EditorType.SelectionOrTextEditor; }
        }

        void IPresenterAccessor.RefreshState()
        {
            RefreshState(_supporter.Presenter.State);
        }

        bool IPresenterAccessor.SafeMode
        {
            get { return _supporter.SafeMode; }
            set { _supporter.SafeMode = value; }
        }

        internal SelectionOrTextEditor(string id)
        {
            _id = id;
        }

        /// <summary>
        /// Single path by which user edits reach the presenter; marking the text as changed makes a
        /// later Leave commit it with SetValue.
        /// </summary>
        internal virtual void HandleOnTextChanged(string newText)
        {
            _textChanged = true;
            _supporter.Presenter.TrySetValue(newText);
        }

        /// <summary>
        /// Rewrites Text from the presenter value: a matching discrete item supplies its text
        /// through GetItemText under the chosen DisplayMember, otherwise the presenter's
        /// DisplayValue or raw Value is used. Example: Unknown on a focused control with no
        /// matching item shows Presenter.Value.
        /// </summary>
        internal void RefreshContent(Display display)
        {
            var discreteValue = FindDiscreteValue(_supporter.Presenter.Value);

            switch (display)
            {
                case Display.DisplayValue:
                    DisplayMember = DisplayValueString;
                    // goto case shares the rendering below; display keeps its original value,
                    // which picks the text form there.
                    goto case Display.Unknown;
                case Display.EngineeringValue:
                    DisplayMember = EngineeringValueString;
                    goto case Display.Unknown;
                case Display.Unknown:
                    // Clearing _initialized stops TextChanged and SelectedIndexChanged from
                    // writing back while the control is rewritten; it is restored only if it was
                    // set, so a call during Init stays uninitialized.
                    var oldInitialized = _initialized;
                    if (oldInitialized)
                    {
                        _initialized = false;
                    }
                    // Dropping the selection first lets Text hold free text that need not match
                    // any item.
                    SelectedIndex = -1;

                    string text;
                    if (display == Display.DisplayValue)
                    {
                        text = (discreteValue != null) ? GetItemText(discreteValue) : _supporter.Presenter.DisplayValue;
                    }
                    else if (display == Display.EngineeringValue)
                    {
                        text = (discreteValue != null) ? GetItemText(discreteValue) : _supporter.Presenter.Value;
                    }
                    else
                    {
                        if (!ContainsFocus)
                        {
                            DisplayMember = DisplayValueString;
                            text = (discreteValue != null) ? GetItemText(discreteValue) : _supporter.Presenter.DisplayValue;
                        }
                        else
                        {
                            DisplayMember = EngineeringValueString;
                            text = (discreteValue != null) ? GetItemText(discreteValue) : _supporter.Presenter.Value;
                        }
                    }

                    // The text was already taken from GetItemText with the chosen DisplayMember
                    // before it is cleared here.
                    DisplayMember = null;
                    Text = text;
                    if (oldInitialized)
                    {
                        _initialized = true;
                    }
                    break;
                default:
                    // Any Display value other than the three handled above is rejected.
                    throw new ArgumentOutOfRangeException("display");
            }
        }

        protected override void WndProc(ref Message m)
        {
            // Before Init and after Terminate, every message goes straight to the base, because
            // the handling below needs the supporter.
            if (!_initialized)
            {
                base.WndProc(ref m);
                return;
            }

            switch (m.Msg)
            {
                case WmSize:
                    base.WndProc(ref m);
                    SelectionLength = 0;        // Here the base flashes the selection, this workaround avoids the flashing.
                    break;
                // After the base finishes the click, a second message is passed through the base
                // to select the value portion of Text reported by the supporter, its length given
                // as a 16-bit count.
                case WmLButtonUp:

                    base.WndProc(ref m);

                    var m2 = MakeSelectValuePortionMessage((ushort)_supporter.TryGetValuePortion(Text).Length);
                    base.WndProc(ref m2);
                    break;

                default:
                    base.WndProc(ref m);
                    break;
            }
        }

        private string DisplayMember
        {
            get { return base.DisplayMember; }
            // Changing DisplayMember can make the combo box raise text or selection events;
            // _initialized is cleared around the change so they are not sent to the presenter, and
            // is left alone when already false.
            set
            {
                if (_initialized)
                {
                    _initialized = false;
                    base.DisplayMember = value;
                    _initialized = true;
                }
                else
                {
                    base.DisplayMember = value;
                }
            }
        }

        /// <summary>
        /// Returns the first item that is an IDiscreteValue whose EngineeringValue equals value by
        /// ordinal comparison, or null when none match or the list is empty.
        /// </summary>
        private IDiscreteValue FindDiscreteValue(string value)
        {
            foreach (var item in Items)
            {
                var discreteValue = item as IDiscreteValue;
                if (discreteValue != null && discreteValue.EngineeringValue == value)
                {
                    return discreteValue;
                }
            }
            return null;
        }

        private void OnClick(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// The open list shows display values; on close the member switches back to engineering
        /// values to match the focused text.
        /// </summary>
        private void OnDropDown(object sender, EventArgs e)
        {
            DisplayMember = DisplayValueString;
        }

        private void OnDropDownClosed(object sender, EventArgs e)
        {
            DisplayMember = EngineeringValueString;
        }

        private void OnEnter(object sender, EventArgs e)
        {
            if(!_initialized) return;

            RefreshContent(Display.EngineeringValue);
        }

        private void OnKeyDown(object sender, KeyEventArgs e)
        {
            if(!_initialized) return;

            try
            {
                // Return and Escape are handled only while the list is closed, so inside the open
                // list they keep their combo box behaviour.
                if (!DroppedDown)
                {
                    if (e.KeyData == Keys.Return)
                    {
                        e.SuppressKeyPress = true;                                  // to avoid the beep
                        e.Handled = true;                                           // to disable passing to parent controls
                        _supporter.Presenter.SetValue(Text);
                    }
                    if (e.KeyData == Keys.Escape)
                    {
                        e.SuppressKeyPress = true;                                  // to avoid the beep
                        e.Handled = true;                                           // to disable passing to parent controls
                        // Escape reloads Text from the presenter's engineering value.
                        RefreshContent(Display.EngineeringValue);
                    }
                }
            }
            catch (Exception exception)
            {
                _supporter.Infrastructure.LoggingService.LogException(exception, GetType().FullName);
            }
        }

        private void OnLeave(object sender, EventArgs e)
        {
            if(!_initialized) return;

            // Without a user edit, the control only switches back to the display value.
            if (!_textChanged)
            {
                RefreshContent(Display.DisplayValue);
                return;
            }

            try
            {
                _supporter.Presenter.SetValue(Text);
                RefreshContent(Display.DisplayValue);
            }
            catch (Exception exception)
            {
                _supporter.Infrastructure.LoggingService.LogException(exception, GetType().FullName);
            }
            // Runs even when SetValue throws, so a failed commit is logged and not retried on the
            // next Leave.
            _textChanged = false;
        }

        private void OnSelectedIndexChanged(object sender, EventArgs e)
        {
            if (EditorTextChanged != null)
            {
                EditorTextChanged.Invoke(_id, EventArgs.Empty);
            }

            if (!_initialized) return;

            try
            {
                // The selected item is taken as a discrete value, and its engineering value is
                // sent on rather than its shown text; failures are logged, not thrown.
                var discreteValue = (IDiscreteValue) SelectedItem;
                HandleOnTextChanged(discreteValue.EngineeringValue);
            }
            catch (Exception exception)
            {
                _supporter.Infrastructure.LoggingService.LogException(exception, GetType().FullName);
            }
        }

        private void OnTextChanged(object sender, EventArgs e)
        {
            if (EditorTextChanged != null)
            {
                EditorTextChanged.Invoke(_id, EventArgs.Empty);
            }
            if (!_initialized) return;

            try
            {
                HandleOnTextChanged(Text);
            }
            catch (Exception exception)
            {
                _supporter.Infrastructure.LoggingService.LogException(exception, GetType().FullName);
            }
        }

        /// <summary>
        /// Only parameters marked for cyclic read that have some access get locked during a sync.
        /// Process-data presenters watch the process-data sync, others the value sync. Every
        /// editor then takes the new state.
        /// </summary>
        private void RefreshState(ItemState newState)
        {
            if (_isCyclicReadRecommended && _supporter.Presenter.AccessRights != ItemAccessRights.NoAccess)
            {
                var dataSynchronizationType = (_isProcessDataPresenter)
                    ? DataSynchronizationType.ProcessData
                    : DataSynchronizationType.Value;

                var readDataSyncRunning = _supporter.Infrastructure.StatusProvider.DataSynchronizationRunning(dataSynchronizationType);

                // When the condition above fails, the flag keeps its previous value.
                _forceReadOnlyState = readDataSyncRunning;
            }
            _supporter.RefreshState(newState);
        }
    }
}
