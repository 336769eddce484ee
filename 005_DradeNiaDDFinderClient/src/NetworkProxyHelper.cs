/*
 * Wraps an IWebProxy so that a download run can recover from HTTP 407 proxy responses. Initialize
 * sets the proxy and resets the attempt count for a run. Retry inspects each failed request's
 * WebException and escalates from the process's default credentials to credentials typed into a
 * small modal dialog, writing them onto the wrapped proxy through Credentials. Until Initialize
 * gets a proxy, requests go direct: GetProxy returns the destination and IsBypassed reports true.
 */
using System;
using System.Net;
using System.Windows.Forms;
using DradeNia.DDFinderClient.Properties;

namespace DradeNia.DDFinderClient
{
    /// <summary>
    /// Wraps the system proxy for one download run. When the proxy asks for authentication
    /// (HTTP 407), the first retry uses the default credentials, the next one asks the user.
    /// </summary>
    internal class NetworkProxyHelper : IWebProxy
    {
        /// <summary>
        /// Used only to log the user name that a dialog retry runs with.
        /// </summary>
        private readonly IEnvironment _environment;
        private IWebProxy _proxy;
        /// <summary>
        /// Counts 407 responses since the last Initialize: 1 means default credentials were tried,
        /// 2 and 3 each open the dialog, and from 4 on Retry gives up.
        /// </summary>
        private int _authenticationAttempts;

        internal NetworkProxyHelper(IEnvironment environment)
        {
            if (environment == null)
                throw new ArgumentNullException("environment");
            _environment = environment;
        }

        internal void Initialize(IWebProxy proxy)
        {
            _proxy = proxy;
            // Resetting here gives each run the full sequence of attempts again, even when the
            // same proxy object is passed.
            _authenticationAttempts = 0;
        }

        /// <summary>
        /// Returns true when the request should be sent again with new proxy credentials.
        /// </summary>
        internal bool Retry(WebException webException)
        {
            var response = webException?.Response as HttpWebResponse;
            // Other failures, or having no proxy, are not treated as proxy authentication and get
            // no retry.
            if (_proxy == null || response == null || response.StatusCode != HttpStatusCode.ProxyAuthenticationRequired)
                return false;

            _authenticationAttempts++;
            if (_authenticationAttempts == 1)
            {
                // The first try needs no user input: the credentials of the current process are
                // put on the proxy.
                Credentials = CredentialCache.DefaultCredentials;
                return true;
            }
            if (_authenticationAttempts > 3)
                return false;

            // A null result means the user cancelled, which ends the retries; empty fields still
            // yield a credential and a retry.
            NetworkCredential credential = ProxyCredentialsDialog.Ask();
            if (credential == null)
                return false;
            // Only the user name goes to the log, as details; the password is not passed.
            _environment.LogMessage("Retry with proxy credentials entered by the user.", credential.UserName);
            Credentials = credential;
            return true;
        }

        /// <summary>
        /// Reads and writes go straight to the wrapped proxy object, so credentials set by Retry
        /// stay on it after the run; without a proxy, reads give null and writes are dropped.
        /// </summary>
        public ICredentials Credentials
        {
            get { return _proxy?.Credentials; }
            set
            {
                if (_proxy != null)
                    _proxy.Credentials = value;
            }
        }

        public Uri GetProxy(Uri destination)
        {
            return _proxy == null ? destination : _proxy.GetProxy(destination);
        }

        public bool IsBypassed(Uri host)
        {
            return _proxy == null || _proxy.IsBypassed(host);
        }

        /// <summary>
        /// Asks for the proxy user name and password.
        /// </summary>
        private sealed class ProxyCredentialsDialog : Form
        {
            private readonly TextBox _userName = new TextBox { Left = 110, Top = 40, Width = 180 };
            private readonly TextBox _password = new TextBox { Left = 110, Top = 70, Width = 180, UseSystemPasswordChar = true };

            private ProxyCredentialsDialog()
            {
                Text = Resources.ProxyCredentialsDlgCaption;
                FormBorderStyle = FormBorderStyle.FixedDialog;
                StartPosition = FormStartPosition.CenterParent;
                MinimizeBox = MaximizeBox = false;
                ClientSize = new System.Drawing.Size(310, 140);
                var ok = new Button { Text = Resources.ProxyCredentialsDlgOk, Left = 130, Top = 105, DialogResult = DialogResult.OK };
                var cancel = new Button { Text = Resources.ProxyCredentialsDlgCancel, Left = 215, Top = 105, DialogResult = DialogResult.Cancel };
                Controls.AddRange(new Control[]
                {
                    new Label { Text = Resources.ProxyCredentialsDlgTitle, Left = 10, Top = 12, Width = 290 },
                    new Label { Text = Resources.ProxyCredentialsDlgUserName, Left = 10, Top = 43, Width = 95 },
                    new Label { Text = Resources.ProxyCredentialsDlgPassword, Left = 10, Top = 73, Width = 95 },
                    _userName, _password, ok, cancel
                });
                // Enter and Escape trigger the OK and Cancel buttons, whose DialogResult values
                // close the dialog.
                AcceptButton = ok;
                CancelButton = cancel;
            }

            internal static NetworkCredential Ask()
            {
                // The dialog is disposed on leaving the block, so both text fields are read inside
                // it.
                using (var dialog = new ProxyCredentialsDialog())
                {
                    if (dialog.ShowDialog() != DialogResult.OK)
                        return null;
                    return new NetworkCredential(dialog._userName.Text, dialog._password.Text);
                }
            }
        }
    }
}
