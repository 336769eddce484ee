using System;
using System.Windows.Forms;
using DradeNia.DDInterpreter;

namespace DradeNia.GenericDeviceDTM.Configurator.Utilities
{
    /// <summary>
    /// A simple implementation of the IMessageService interface. This service simply opens messages in a popup, regardless of the running context (i.e. DTM or stand-alone)
    /// </summary>
    public sealed class MessageService : IMessageService, IDisposable
    {
        /// <summary>
        /// Each row maps a button set and a requested default result to the button position Windows
        /// Forms expects, for example YesNoCancel with No gives Button2; a combination not listed
        /// falls back to Button1.
        /// </summary>
        private static readonly MessageBoxDefaultResultMapEntry[] MessageBoxDefaultResultMap =
        {
                new MessageBoxDefaultResultMapEntry {
                    FormsButtons = MessageBoxButtons.AbortRetryIgnore,
                    DefaultResult = MessageBoxDefaultResult.Abort,
                    ResultingFormsDefaultButton = MessageBoxDefaultButton.Button1
                },
                new MessageBoxDefaultResultMapEntry {
                    FormsButtons = MessageBoxButtons.AbortRetryIgnore,
                    DefaultResult = MessageBoxDefaultResult.Retry,
                    ResultingFormsDefaultButton = MessageBoxDefaultButton.Button2
                },
                new MessageBoxDefaultResultMapEntry {
                    FormsButtons = MessageBoxButtons.AbortRetryIgnore,
                    DefaultResult = MessageBoxDefaultResult.Ignore,
                    ResultingFormsDefaultButton = MessageBoxDefaultButton.Button3
                },
                new MessageBoxDefaultResultMapEntry {
                    FormsButtons = MessageBoxButtons.OK,
                    DefaultResult = MessageBoxDefaultResult.OK,
                    ResultingFormsDefaultButton = MessageBoxDefaultButton.Button1
                },
                new MessageBoxDefaultResultMapEntry {
                    FormsButtons = MessageBoxButtons.OKCancel,
                    DefaultResult = MessageBoxDefaultResult.OK,
                    ResultingFormsDefaultButton = MessageBoxDefaultButton.Button1
                },
                new MessageBoxDefaultResultMapEntry {
                    FormsButtons = MessageBoxButtons.OKCancel,
                    DefaultResult = MessageBoxDefaultResult.Cancel,
                    ResultingFormsDefaultButton = MessageBoxDefaultButton.Button2
                },
                new MessageBoxDefaultResultMapEntry {
                    FormsButtons = MessageBoxButtons.RetryCancel,
                    DefaultResult = MessageBoxDefaultResult.Retry,
                    ResultingFormsDefaultButton = MessageBoxDefaultButton.Button1
                },
                new MessageBoxDefaultResultMapEntry {
                    FormsButtons = MessageBoxButtons.RetryCancel,
                    DefaultResult = MessageBoxDefaultResult.Cancel,
                    ResultingFormsDefaultButton = MessageBoxDefaultButton.Button2
                },
                new MessageBoxDefaultResultMapEntry {
                    FormsButtons = MessageBoxButtons.YesNo,
                    DefaultResult = MessageBoxDefaultResult.Yes,
                    ResultingFormsDefaultButton = MessageBoxDefaultButton.Button1
                },
                new MessageBoxDefaultResultMapEntry {
                    FormsButtons = MessageBoxButtons.YesNo,
                    DefaultResult = MessageBoxDefaultResult.No,
                    ResultingFormsDefaultButton = MessageBoxDefaultButton.Button2
                },
                new MessageBoxDefaultResultMapEntry {
                    FormsButtons = MessageBoxButtons.YesNoCancel,
                    DefaultResult = MessageBoxDefaultResult.Yes,
                    ResultingFormsDefaultButton = MessageBoxDefaultButton.Button1
                },
                new MessageBoxDefaultResultMapEntry {
                    FormsButtons = MessageBoxButtons.YesNoCancel,
                    DefaultResult = MessageBoxDefaultResult.No,
                    ResultingFormsDefaultButton = MessageBoxDefaultButton.Button2
                },
                new MessageBoxDefaultResultMapEntry {
                    FormsButtons = MessageBoxButtons.YesNoCancel,
                    DefaultResult = MessageBoxDefaultResult.Cancel,
                    ResultingFormsDefaultButton = MessageBoxDefaultButton.Button3
                }
            };

        private bool _disposed;

        /// <summary>
        /// At most one progress dialog exists at a time; it is created on the first show call and
        /// cleared when closed.
        /// </summary>
        private UserInteraction.ProgressDialog _progressDialog;

        /// <summary>
        /// Releases all resources used by this service.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Gets a value indicating whether the service can open a private dialog box, which contains a cancel button (or 'Stop' message behavior, method prolongation).
        /// </summary>
        public bool CanOpenPrivateDialog
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Opens a progress message box. This function can be used to open or close such a message (e.g. to keep the user interaction alive during a long-time blocking operation).
        /// </summary>
        /// <param name="title">The title of the progress message box (can be empty - i.e. use application title instead).</param>
        /// <param name="message">The message text - please note that this must be a generic string (not considering any later use case or code call).</param>
        /// <param name="percent">The percent value <b>after</b> showing the progress message box.</param>
        /// <param name="show">Indicates whether the message must be shown (<b>true</b>) or closed (<b>false</b>).</param>
        internal delegate void ProgressMessageDelegate(string title, string message, uint percent, bool show);

        /// <summary>
        /// Opens a progress message box. This function can be used to open or close such a message (e.g. to keep the user interaction alive during a long-time blocking operation).
        /// </summary>
        /// <param name="title">The title of the progress message box (can be empty - i.e. use application title instead).</param>
        /// <param name="message">The message text - please note that this must be a generic string (not considering any later use case or code call).</param>
        /// <param name="percent">The percent value <b>after</b> showing the progress message box.</param>
        /// <param name="show">Indicates whether the message must be shown (<b>true</b>) or closed (<b>false</b>).</param>
        public void ProgressMessage(string title, string message, uint percent, bool show)
        {
            // This assumes at least one open form; with no open form the indexer throws. The first
            // open form is treated as the main form.
            var mainForm = Application.OpenForms[0];

            var messageService = mainForm as IMessageService;
            // If the main form implements the message service itself, the request is delegated to
            // it and this instance keeps no dialog of its own.
            if (messageService != null)
            {
                messageService.ProgressMessage(title, message, percent, show);
                return;
            }

            // Calls from a worker thread are re-queued onto the UI thread; BeginInvoke returns at
            // once, so the caller does not wait for the dialog to update.
            if (mainForm.InvokeRequired)
            {
                // refer to e.g. http://www.codeproject.com/Articles/37642/Avoiding-InvokeRequired 
                // and http://stackoverflow.com/questions/785002/eliminating-redundant-invokerequired-checks 
                mainForm.BeginInvoke(new ProgressMessageDelegate(ProgressMessage), new object[] { title, message, percent, show });
                return;
            }

            // An empty title falls back to the main form caption, as the parameter description
            // allows.
            if (string.IsNullOrEmpty(title))
            {
                title = mainForm.Text;
            }

            if (show)
            {
                if (_progressDialog == null)
                {
                    _progressDialog = new UserInteraction.ProgressDialog();
                    _progressDialog.Show();
                }

                _progressDialog.Text = title;
                // The percent is appended after a space, for example "Loading 40%" for the message
                // "Loading" and percent 40.
                var progressMessage = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0} {1}%", message, percent);
                _progressDialog.SetProgress(progressMessage);
                // DoEvents lets the dialog repaint while the UI thread is blocked in the long
                // operation.
                Application.DoEvents();
                return;
            }

            // Closing when no dialog is open does nothing, so repeated close requests are
            // harmless.
            if (_progressDialog != null)
            {
                _progressDialog.Close();
                _progressDialog = null;
            }

            // Processing messages here lets the closed dialog disappear from the screen before the
            // blocking work continues.
            Application.DoEvents();
        }

        /// <summary>
        /// Opens a message box and returns the user decision.
        /// </summary>
        /// <param name="type">The type of the message box.</param>
        /// <param name="title">The title of the message box (can be empty - then the application title is used instead).</param>
        /// <param name="message">The message text - please note that this must be a generic string (not considering any later use case or code call).</param>
        /// <returns>The user decision (refer to <see cref="MessageBoxResult">MessageBoxResult</see> enumeration).</returns>
        public MessageBoxResult ShowMessageBox(MessageBoxType type, string title, string message)
        {
            IWin32Window progressDialog = null;
            // A visible progress dialog becomes the owner, so the message box appears in front of
            // it rather than behind it.
            if ((_progressDialog != null) && _progressDialog.Visible)
            {
                progressDialog = _progressDialog;
            }

            var forms = Application.OpenForms;
            // The title is only replaced when it is empty and a form exists to take it from;
            // otherwise it is passed on unchanged.
            if ((forms.Count > 0) && string.IsNullOrEmpty(title))
            {
                title = forms[0].Text;
            }

            var formsIcon = AdaptMessageBoxType(type);
            // This variant always shows a single OK button, whatever the caller would prefer.
            var result = MessageBox.Show(progressDialog, message, title, MessageBoxButtons.OK, formsIcon);
            var interactionResult = AdaptMessageBoxResult(result);
            return interactionResult;
        }

        /// <summary>
        /// Opens a message box with extended options (button set and not necessarily the default result) and returns the user decision.
        /// </summary>
        /// <param name="type">The type of the message box.</param>
        /// <param name="title">The title of the message box (can be empty - then the application title is used instead).</param>
        /// <param name="message">The message text - please note that this must be a generic string (not considering any later use case or code call).</param>
        /// <param name="button">The button set (depend on its value, a message box contains different buttons this service interpreter is interested in).</param>
        /// <param name="defaultResult">The predefined default result which the message box already receive after its opening (i.e. user can only decide if his mouse or keyboard is in use again).</param>
        /// <returns>The user decision (refer to <see cref="MessageBoxResult">MessageBoxResult</see> enumeration).</returns>
        /// <remarks>Please see also <see cref="ShowMessageBox"/> for a simplified method to use, if either extended options do not matter or a simple <see cref="MessageBoxButton.OK">OK</see> button is sufficient.</remarks>
        public MessageBoxResult ShowMessageBoxEx(MessageBoxType type, string title, string message, MessageBoxButton button, MessageBoxDefaultResult defaultResult)
        {
            IWin32Window progressDialog = null;
            if ((_progressDialog != null) && _progressDialog.Visible)
            {
                progressDialog = _progressDialog;
            }

            var forms = Application.OpenForms;
            if ((forms.Count > 0) && string.IsNullOrEmpty(title))
            {
                title = forms[0].Text;
            }

            var formsIcon = AdaptMessageBoxType(type);
            var formsButtons = AdaptMessageBoxButtons(button);
            // The default button depends on the Windows Forms button set, so the buttons must be
            // mapped before the default result.
            var formsDefaultButton = AdaptMessageBoxDefaultResult(defaultResult, formsButtons);
            var result = MessageBox.Show(progressDialog, message, title, formsButtons, formsIcon, formsDefaultButton);
            var interactionResult = AdaptMessageBoxResult(result);
            return interactionResult;
        }

        private static MessageBoxButtons AdaptMessageBoxButtons(MessageBoxButton button)
        {
            // A button value not handled below yields a plain OK button.
            MessageBoxButtons formsButtons = MessageBoxButtons.OK;
            switch (button)
            {
                case MessageBoxButton.AbortRetryIgnore:
                    formsButtons = MessageBoxButtons.AbortRetryIgnore;
                    break;

                case MessageBoxButton.OK:
                    formsButtons = MessageBoxButtons.OK;
                    break;

                case MessageBoxButton.OKCancel:
                    formsButtons = MessageBoxButtons.OKCancel;
                    break;

                case MessageBoxButton.RetryCancel:
                    formsButtons = MessageBoxButtons.RetryCancel;
                    break;

                case MessageBoxButton.YesNo:
                    formsButtons = MessageBoxButtons.YesNo;
                    break;

                case MessageBoxButton.YesNoCancel:
                    formsButtons = MessageBoxButtons.YesNoCancel;
                    break;
            }

            return formsButtons;
        }

        private static MessageBoxDefaultButton AdaptMessageBoxDefaultResult(MessageBoxDefaultResult defaultResult, MessageBoxButtons formsButtons)
        {
            // the Microsoft.NET framework uses a more technical semantic for the default button of a message box, we need to adapt this
            MessageBoxDefaultButton formsDefaultButton = MessageBoxDefaultButton.Button1;

            // The whole table is scanned and the last matching row wins; since each pair appears
            // only once, at most one row matches.
            for (int index = 0; index < MessageBoxDefaultResultMap.Length; index++)
            {
                var row = MessageBoxDefaultResultMap[index];
                if ((row.FormsButtons == formsButtons) && (row.DefaultResult == defaultResult))
                {
                    formsDefaultButton = row.ResultingFormsDefaultButton;
                }
            }

            return formsDefaultButton;
        }

        private static MessageBoxResult AdaptMessageBoxResult(DialogResult result)
        {
            // Any dialog result not listed, such as one outside this set, is reported as None.
            MessageBoxResult interactionResult = MessageBoxResult.None;
            switch (result)
            {
                case DialogResult.Abort:
                    interactionResult = MessageBoxResult.Abort;
                    break;

                case DialogResult.Cancel:
                    interactionResult = MessageBoxResult.Cancel;
                    break;

                case DialogResult.Ignore:
                    interactionResult = MessageBoxResult.Ignore;
                    break;

                case DialogResult.No:
                    interactionResult = MessageBoxResult.No;
                    break;

                case DialogResult.None:
                    interactionResult = MessageBoxResult.None;
                    break;

                case DialogResult.OK:
                    interactionResult = MessageBoxResult.OK;
                    break;

                case DialogResult.Retry:
                    interactionResult = MessageBoxResult.Retry;
                    break;

                case DialogResult.Yes:
                    interactionResult = MessageBoxResult.Yes;
                    break;
            }

            return interactionResult;
        }

        private static MessageBoxIcon AdaptMessageBoxType(MessageBoxType type)
        {
            MessageBoxIcon formsIcon = MessageBoxIcon.None;
            switch (type)
            {
                case MessageBoxType.Exclamation:
                    formsIcon = MessageBoxIcon.Exclamation;
                    break;

                // The information type maps to the Asterisk icon, which Windows Forms uses for
                // information.
                case MessageBoxType.Information:
                    formsIcon = MessageBoxIcon.Asterisk;
                    break;

                case MessageBoxType.None:
                    formsIcon = MessageBoxIcon.None;
                    break;

                case MessageBoxType.Question:
                    formsIcon = MessageBoxIcon.Question;
                    break;

                // The stop type maps to the Hand icon.
                case MessageBoxType.Stop:
                    formsIcon = MessageBoxIcon.Hand;
                    break;
            }

            return formsIcon;
        }

        private void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                // Only the progress dialog is released; the flag is set afterwards so repeated
                // Dispose calls do nothing.
                if (disposing && (_progressDialog != null))
                {
                    _progressDialog.Dispose();
                }
            }

            _disposed = true;
        }

        private struct MessageBoxDefaultResultMapEntry
        {
            internal MessageBoxDefaultResult DefaultResult;

            internal MessageBoxButtons FormsButtons;

            internal MessageBoxDefaultButton ResultingFormsDefaultButton;
        }
    }
}
