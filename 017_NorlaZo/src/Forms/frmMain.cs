/*
 * Main window with one ctrlFileAssignment row for each QuaneVel file type. The constructor
 * collects four of these rows into m_FileAssignList. For each version that clsQuaneVelInfo reports
 * as not installed, it greys out that version's column header and appends "(not installed)" on a
 * new line.
 */
using System.Collections.Generic;

namespace NorlaZo.Forms
{
    public partial class frmMain : System.Windows.Forms.Form
    {
        private List<Controls.ctrlFileAssignment> m_FileAssignList;

        public frmMain()
        {
            InitializeComponent();
            m_FileAssignList = new List<Controls.ctrlFileAssignment>();
            m_FileAssignList.Add(ctrlFileAssignTPW);
            m_FileAssignList.Add(ctrlFileAssignPW4);
            m_FileAssignList.Add(ctrlFileAssignTP5);
            m_FileAssignList.Add(ctrlFileAssignPW5);

            if (!Classes.clsQuaneVelInfo.PW4Installed)
            {
                lblPW4.Enabled = false;
                lblPW4.Text += "\n(not installed)";
            }
            if (!Classes.clsQuaneVelInfo.PW5Installed)
            {
                lblPW5.Enabled = false;
                lblPW5.Text += "\n(not installed)";
            }
            if (!Classes.clsQuaneVelInfo.PW6Installed)
            {
                lblPW6.Enabled = false;
                lblPW6.Text += "\n(not installed)";
            }
        }
    }
}
