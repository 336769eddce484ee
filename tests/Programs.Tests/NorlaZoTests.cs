/*
 * Drives the file-association form. With a 6.0 installation registered under HKLM, checking its
 * radio button writes the TP6 class and its open command into HKCR, and checking the "nothing"
 * button removes the class again. The test writes to the real machine registry, so it needs rights
 * to HKLM and HKCR.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Win32;
using NorlaZo.Controls;
using Xunit;

namespace Programs.Tests
{
    public class NorlaZoTests
    {
        private static RadioButton Radio(Control row, string name) =>
            (RadioButton)row.Controls.Find(name, true).Single();

        [Fact]
        public void ClickWritesAssignmentAndNotAssignedDeletesIt()
        {
            // QuaneVel 6.0 set up in the registry, with its program file under SETUPPATH.
            string setupPath = Path.Combine(Path.GetTempPath(), "NorlaZoTest6");
            Directory.CreateDirectory(setupPath);
            // The program file only needs to exist; with it in place the test expects rdAssignPW6
            // enabled and rdAssignPW4 disabled.
            File.WriteAllText(Path.Combine(setupPath, "QuaneVelFrameWpf.exe"), "");
            using (var key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\QUANEVEL\QuaneVel 6.0"))
            {
                key.SetValue("SETUPPATH", setupPath);
                key.SetValue("SETUPVERSION", "6.0.0.26");
            }
            // Starts without a TP6 class; false means no error is raised when the key is absent.
            Registry.ClassesRoot.DeleteSubKeyTree("TP6", false);

            using (var form = new NorlaZo.Forms.frmMain())
            {
                // The form is shown so that its controls are created and read their current state.
                form.Show();
                var row = form.Controls.Find("ctrlFileAssignTP6", true).OfType<ctrlFileAssignment>().Single();
                Assert.True(Radio(row, "rdAssingNothing").Checked);
                Assert.True(Radio(row, "rdAssignPW6").Enabled);
                Assert.False(Radio(row, "rdAssignPW4").Enabled);

                // Setting Checked works like a click and writes the association at once, so the
                // registry can be read straight away.
                Radio(row, "rdAssignPW6").Checked = true;
                using (var cmd = Registry.ClassesRoot.OpenSubKey(@"TP6\shell\openTP6\command"))
                {
                    string exe = Path.Combine(setupPath, "QuaneVelFrameWpf.exe");
                    // The command is the quoted program path followed by /TEMPLATE= and the quoted
                    // "%1" placeholder for the opened file.
                    Assert.Equal("\"" + exe + "\" /TEMPLATE=\"%1\"", (string)cmd.GetValue(""));
                }
                Assert.Equal("QuaneVel template file", (string)Registry.ClassesRoot.OpenSubKey("TP6").GetValue(""));

                // Choosing nothing deletes the whole TP6 key, not just its command.
                Radio(row, "rdAssingNothing").Checked = true;
                Assert.Null(Registry.ClassesRoot.OpenSubKey("TP6"));
            }
        }
    }
}
