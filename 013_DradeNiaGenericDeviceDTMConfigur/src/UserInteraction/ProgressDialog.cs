using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace DradeNia.GenericDeviceDTM.Configurator.UserInteraction
{
    /// <summary>
    /// Small window that shows the progress of a long add or delete operation.
    /// </summary>
    internal class ProgressDialog : Form
    {
        private readonly Label _lblProgress;

        public ProgressDialog()
        {
            _lblProgress = new Label { Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter };
            Controls.Add(_lblProgress);
            Text = Properties.Resources.IODDDTMConfigurator;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            ControlBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(360, 70);
        }

        internal void SetProgress(string progressMessage)
        {
            _lblProgress.Text = progressMessage;
            _lblProgress.Refresh();
        }

        /// <summary>
        /// Shows the dialog with "message percent%" or hides it; an empty title keeps the
        /// application title.
        /// </summary>
        internal void ProgressMessage(string title, string message, uint percent, bool show)
        {
            if (!show)
            {
                Hide();
                return;
            }
            if (!string.IsNullOrEmpty(title))
            {
                Text = title;
            }
            SetProgress(string.Format(CultureInfo.InvariantCulture, "{0} {1}%", message, percent));
            if (!Visible)
            {
                Show();
            }
            Application.DoEvents();
        }
    }
}
