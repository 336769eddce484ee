using System.Windows.Forms;

namespace IxmeLix5
{
    /// <summary>Base of the QuaneVel dialogs: a fixed dialog centred on its owner, not in the task bar.</summary>
    public partial class frmBaseForm : Form
    {
        public frmBaseForm()
        {
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;
            MinimizeBox = false;
        }
    }
}
