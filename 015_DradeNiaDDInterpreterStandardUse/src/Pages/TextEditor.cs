/*
 * Binds a text box to one presenter value, showing the display value while unfocused and the
 * engineering value while focused. Init renders the content, reads the cyclic-read and
 * process-data flags and hooks the text, focus and key events. Each text change is passed to
 * Presenter.TrySetValue, Return or leaving the box commits it with SetValue, and Escape reloads
 * the engineering value. As in the combo-box editor, _initialized is cleared during programmatic
 * Text updates so they are not sent back to the presenter.
 */
using System;
using System.Globalization;
using System.Windows.Forms;
using BasicComponents.BasicDeviceModel.Parameter;
using BasicComponents.BasicDeviceModel.Presentation;
using DradeNia.DDInterpreter.BusinessLogic.UserInterfaceSupport;

namespace DradeNia.DDInterpreter.StandardUserInterfaces.Pages
{
    internal class TextEditor : TextBox, IEditor, IPresenterAccessor
    {
        /// <summary>
        /// Set while a matching data sync runs; makes the IEditor.Readonly setter keep the box
        /// read-only whatever value is requested.
        /// </summary>
        private bool _forceReadonlyState;
        private readonly string _id;
        /// <summary>
        /// True after Init; cleared by Terminate and briefly by RefreshContent, so handlers skip
        /// presenter writes caused by this class.
        /// </summary>
        private bool _initialized;
        private bool _isCyclicReadRecommended;
        private bool _isProcessDataPresenter;
        private EditorSupporter _supporter;
        private bool _textChanged;

        /// <summary>
        /// Raised on each text change, programmatic ones included, with the editor id string as
        /// sender.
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

            _supporter.AdaptToAccessRights();
            RefreshContent(Display.DisplayValue);
            _supporter.RefreshState(presenter.State);

            var node = presenter as IParameterAccessor;
            _isCyclicReadRecommended = false;
            if (node != null && node.Parameter.IsCyclicReadRecommended)
            {
                _isCyclicReadRecommended = true;
            }

            // Only the exact string "True" marks a process-data presenter, which decides the sync
            // RefreshState watches.
            _isProcessDataPresenter =
                presenter.GetAdditionalInfo(GetAdditionalInfoId.IsProcessDataPresenter.ToString())
                    .Equals(true.ToString(CultureInfo.InvariantCulture));

            // Handlers are hooked after the first render and _initialized is set last, so setup
            // sends nothing to the presenter.
            TextChanged += OnTextChanged;
            Leave += OnLeave;
            Enter += OnEnter;
            KeyDown += OnKeyDown;
            _initialized = true;
        }

        bool IEditor.Readonly
        {
            get { return ReadOnly; }
            set { ReadOnly = _forceReadonlyState ? true : value; }
        }

        void IEditor.RefreshContent()
        {
            RefreshContent(Display.Unknown);
        }

        void IEditor.RefreshState(ItemState newState)
        {
            _supporter.RefreshState(newState);
        }

        void IEditor.Terminate()
        {
            // Handlers check _initialized first, so after this they return before reaching the
            // cleared supporter, though EditorTextChanged still fires.
            _initialized = false;
            _supporter = null;
        }

        public void TrySetValue(string value)
        {
            // Unlike the combo editor this also refuses read-only boxes; Focus lets OnEnter load
            // the engineering value before the new text is written and forwarded by OnTextChanged.
            if (!ReadOnly && Enabled && Visible)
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
            get { return EditorType.TextEditor; }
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

        internal TextEditor(string id)
        {
            _id = id;
        }

        protected override void WndProc(ref Message m)
        {
            // Shows the whole value when first selecting the control.
            if (m.Msg == 513 /* Decimal value for WM_LBUTTONDOWN. Don't find any consistent reference in dot net. */ && !ContainsFocus)
            {
                // The click is not passed to the base, so no caret is placed; focusing runs
                // OnEnter, which loads the engineering value, and its value portion is then
                // selected. Clicks once focused reach the base normally.
                Focus();
                SelectValuePortion();
            }
            else
            {
                base.WndProc(ref m);
            }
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
                    RefreshContent(Display.EngineeringValue);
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

            // Unedited text just returns to display form; edited text is committed, and the flag
            // is cleared even if SetValue throws.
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
            _textChanged = false;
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
                // Marks the edit so Leave commits it, then offers the text to the presenter.
                _textChanged = true;
                _supporter.Presenter.TrySetValue(Text);
            }
            catch (Exception exception)
            {
                _supporter.Infrastructure.LoggingService.LogException(exception, GetType().FullName);
            }
        }

        /// <summary>
        /// Loads Text with DisplayValue, Value, or for Unknown the form matching focus;
        /// _initialized is cleared meanwhile so the resulting TextChanged is not sent back, and
        /// restored only if it was set.
        /// </summary>
        private void RefreshContent(Display display)
        {
            var oldInitialized = _initialized;
            if (oldInitialized)
            {
                _initialized = false;
            }
            if (display == Display.DisplayValue)
            {
                Text = _supporter.Presenter.DisplayValue;
            }
            else if (display == Display.EngineeringValue)
            {
                Text = _supporter.Presenter.Value;
            }
            else
            {
                Text = (ContainsFocus) ? _supporter.Presenter.Value : _supporter.Presenter.DisplayValue;
            }
            if (oldInitialized)
            {
                _initialized = true;
            }
        }

        /// <summary>
        /// Cyclic-read parameters become read-only while their kind of data sync runs. Parameters
        /// with no access are not locked. Every editor then takes the new state.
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
                _forceReadonlyState = readDataSyncRunning;
            }
            _supporter.RefreshState(newState);
        }

        /// <summary>
        /// Selects from position 0 the part of Text the supporter reports as the value portion; an
        /// empty portion leaves only the caret at the start.
        /// </summary>
        private void SelectValuePortion()
        {
            var valuePortion = _supporter.TryGetValuePortion(Text);
            SelectionStart = 0;
            SelectionLength = valuePortion.Length;
        }
    }
}
