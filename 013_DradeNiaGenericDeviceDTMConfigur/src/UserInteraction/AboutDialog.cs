/*
 * Builds a fixed-size about window whose only control of its own is a close button docked at the
 * bottom. Init then lets a prepared InfoPage fill the space that is left.
 */
using System.Drawing;
using System.Windows.Forms;
using DradeNia.GenericDeviceDTM.Configurator.Properties;

namespace DradeNia.GenericDeviceDTM.Configurator.UserInteraction
{
    /// <summary>
    /// Shows an InfoPage with a close button.
    /// </summary>
    internal class AboutDialog : Form
    {
        public AboutDialog()
        {
            Text = Resources.IODDDTMConfiguratorAbout;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = false;
            ClientSize = new Size(420, 260);
            var close = new Button { Text = Resources.Close, DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
            Controls.Add(close);
            // The one button answers both Enter and Escape, and its OK result closes the dialog
            // when it is shown modally.
            AcceptButton = CancelButton = close;
        }

        internal void Init(InfoPage infoPage)
        {
            infoPage.Dock = DockStyle.Fill;
            Controls.Add(infoPage);
            // Brought to the front so the fill-docked page is laid out last and takes only the
            // space the bottom-docked button leaves free.
            infoPage.BringToFront();
        }
    }
}
