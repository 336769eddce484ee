/*
 * Shows and changes which QuaneVel version the Windows shell uses to open one file extension, by
 * reading and writing keys under HKEY_CLASSES_ROOT. UpdateExtension reads the current open command
 * and checks the matching radio button, while m_ChangeBlocked stops that change from being written
 * back. rdAssign_CheckedChanged turns a choice made by the user into registry writes or a
 * deletion. Through UpdateEnableState, PWApp and the results of clsQuaneVelInfo decide which
 * version buttons can be picked. The command that is written and the command that is recognized
 * both start with the quoted executable path.
 */
#region Using Directives

using System;
using System.Windows.Forms;
using Microsoft.Win32;
using NorlaZo.Classes;

#endregion

namespace NorlaZo.Controls
{
    /// <summary>
    /// Names the version a row belongs to, which limits the version buttons that the row enables.
    /// </summary>
    public enum enumPWApp
    {
        PW4 = 0,
        PW5,
        PW6
    }

    public partial class ctrlFileAssignment : UserControl
    {
        private enumPWExtension m_PWExtension;
        /// <summary>
        /// Set while UpdateExtension changes the buttons, so that rdAssign_CheckedChanged skips its
        /// registry writes.
        /// </summary>
        private bool m_ChangeBlocked = false;
        private enumPWApp m_PWApp = enumPWApp.PW4;

        public ctrlFileAssignment()
        {
            InitializeComponent();
            UpdateEnableState();
            UpdateExtension();
            // The handlers are attached after the first UpdateExtension, so checking buttons
            // during construction writes nothing.
            rdAssingNothing.CheckedChanged += new EventHandler(rdAssign_CheckedChanged);
            rdAssignPW4.CheckedChanged += new EventHandler(rdAssign_CheckedChanged);
            rdAssignPW5.CheckedChanged += new EventHandler(rdAssign_CheckedChanged);
            rdAssignPW6.CheckedChanged += new EventHandler(rdAssign_CheckedChanged);
        }

        private void UpdateEnableState()
        {
            // Each row offers its own version and the next higher one, and only if that version is
            // installed. For example, PWApp PW5 with all versions installed enables PW5 and PW6
            // but not PW4. The not-assigned button is never disabled.
            rdAssignPW4.Enabled = ((m_PWApp == enumPWApp.PW4) && (clsQuaneVelInfo.PW4Installed));
            rdAssignPW5.Enabled = ((m_PWApp == enumPWApp.PW4) && (clsQuaneVelInfo.PW5Installed) ||
                                   (m_PWApp == enumPWApp.PW5) && (clsQuaneVelInfo.PW5Installed));
            rdAssignPW6.Enabled = ((m_PWApp == enumPWApp.PW5) && (clsQuaneVelInfo.PW6Installed) ||
                                   (m_PWApp == enumPWApp.PW6) && (clsQuaneVelInfo.PW6Installed));
        }
        private void UpdateExtension()
        {
            m_ChangeBlocked = true;
            lblExtension.Text = m_PWExtension.ToString();
            // Reads the default value of <ext>\shell\open<ext>\command; for PW5 this is the key
            // PW5\shell\openPW5\command. A missing key gives the empty default.
            string cmd = Classes.General.clsRegistry.GetValue(Registry.ClassesRoot, m_PWExtension.ToString() + "\\shell\\open" + m_PWExtension.ToString(), "command", "", "");
            // The method starts from not assigned, so a command that points to any other program
            // leaves that button checked.
            rdAssingNothing.Checked = true;
            if (cmd != "")
            {
                // The Installed check also means the executable path is non-empty; an empty path
                // would make the bare quote match any quoted command. Versions are tested in the
                // order 4, 5, 6, and the first match wins.
                if ((clsQuaneVelInfo.PW4Installed) && (cmd.StartsWith("\"" + clsQuaneVelInfo.PW4Executable, StringComparison.InvariantCultureIgnoreCase)))
                {
                    rdAssignPW4.Checked = true;
                }
                else if ((clsQuaneVelInfo.PW5Installed) && (cmd.StartsWith("\"" + clsQuaneVelInfo.PW5Executable, StringComparison.InvariantCultureIgnoreCase)))
                {
                    rdAssignPW5.Checked = true;
                }
                else if ((clsQuaneVelInfo.PW6Installed) && (cmd.StartsWith("\"" + clsQuaneVelInfo.PW6Executable, StringComparison.InvariantCultureIgnoreCase)))
                {
                    rdAssignPW6.Checked = true;
                }
            }
            m_ChangeBlocked = false;
        }

        #region overridden properties

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            lblCaption.Text = this.Text;
        }

        #endregion

        #region overridden properties

        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Visible)]
        public override String Text
        {
            get
            {
                return base.Text;
            }
            set
            {
                base.Text = value;
            }
        }

        #endregion

        #region public properties

        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Visible)]
        [System.ComponentModel.DefaultValue(enumPWExtension.PW4)]
        public enumPWExtension Extension
        {
            get
            {
                return m_PWExtension;
            }
            set
            {
                // UpdateExtension runs only on a real change, because the constructor has already
                // run it for the initial value.
                if (m_PWExtension != value)
                {
                    m_PWExtension = value;
                    UpdateExtension();
                }
            }
        }

        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Visible)]
        [System.ComponentModel.DefaultValue(enumPWApp.PW4)]
        public enumPWApp PWApp
        {
            get
            {
                return m_PWApp;
            }
            set
            {
                if (m_PWApp != value)
                {
                    m_PWApp = value;
                    UpdateEnableState();
                }
            }
        }

        #endregion

        #region GUI Events

        private void rdAssign_CheckedChanged(object sender, EventArgs e)
        {
            if (!m_ChangeBlocked)
            {
                // Not assigned deletes the whole HKCR\<ext> tree, including the class name and
                // shell verb that the other branch writes.
                if (rdAssingNothing.Checked)
                {
                    Classes.General.clsRegistry.DeleteKey(Registry.ClassesRoot, m_PWExtension.ToString(), "");
                }
                else
                {
                    string pw_cmd = "";
                    string pw_class = "";
                    if (rdAssignPW4.Checked)
                    {
                        pw_cmd = "\"" + clsQuaneVelInfo.PW4Executable + "\" ";
                    }
                    else if (rdAssignPW5.Checked)
                    {
                        pw_cmd = "\"" + clsQuaneVelInfo.PW5Executable + "\" ";
                    }
                    else
                    {
                        // Reached when neither PW4 nor PW5 is checked, so the PW6 path is used.
                        pw_cmd = "\"" + clsQuaneVelInfo.PW6Executable + "\" ";
                    }
                    // Template extensions TPW, TP5 and TP6 get /TEMPLATE= before the file
                    // argument. For example, TP6 with C:\QV6\QuaneVelFrameWpf.exe gives
                    // "C:\QV6\QuaneVelFrameWpf.exe" /TEMPLATE="%1", and the shell replaces %1 with
                    // the file path.
                    switch (m_PWExtension)
                    {
                        case enumPWExtension.TPW:
                        case enumPWExtension.TP5:
                        case enumPWExtension.TP6:
                            pw_cmd += "/TEMPLATE=";
                            pw_class = "QuaneVel template file";
                            break;
                        default:
                            pw_class = "QuaneVel project file";
                            break;
                    }
                    pw_cmd += "\"%1\"";
                    // Writes the class name as the default value of the extension key, then the
                    // verb name, then its command. SetValue creates any missing keys along the
                    // way.
                    Classes.General.clsRegistry.SetValue(Registry.ClassesRoot, m_PWExtension.ToString(), "", "", pw_class);
                    Classes.General.clsRegistry.SetValue(Registry.ClassesRoot, m_PWExtension.ToString() + "\\shell\\open" + m_PWExtension.ToString(), "", "", "open");
                    Classes.General.clsRegistry.SetValue(Registry.ClassesRoot, m_PWExtension.ToString() + "\\shell\\open" + m_PWExtension.ToString(), "command", "", pw_cmd);
                }
            }
        }

        #endregion
    }
}
