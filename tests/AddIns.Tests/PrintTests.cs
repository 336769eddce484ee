/*
 * Checks the print window's HTML for a single project node and for the whole project, and that an
 * option turned off in the settings form holds for the next print. Print builds ctrlPWPrint by
 * hand, takes it through its initialise and show pairs inside a HostWindow, and reads the last
 * HTML temp file the control listed. The options go into a GUID-named registry key below HKLM.
 * That is why the test first sets the shared clsShared statics to the host and deletes the key at
 * the end.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using FrameHost;
using IxmeLix5;
using Microsoft.Win32;
using PWID.Enumerations;
using PWID.Interfaces;
using QuaneVel.Print;
using Xunit;

namespace AddIns.Tests
{
    /// <summary>Part 023: the print window as the frame opens it for a project node or the project.</summary>
    public class PrintTests
    {
        /// <summary>Opens the print window for source and returns the HTML it hands to its browser.</summary>
        private static string Print(Host host, IQuaneVelDescriptor source)
        {
            // The control gets the source node, the window type and an empty info string.
            var ctrl = new ctrlPWPrint(source, QuaneVelEnumUserinterfaceType.AUTWindow, "");
            using (var wnd = new HostWindow(host, clsGuid.GetGuid(), ctrl))
            {
                // The initialise pair runs before the show pair, and EndInitialise must report
                // true.
                Assert.True(((IQuaneVelControl)ctrl).EndInitialise(((IQuaneVelControl)ctrl).BeginInitialise(wnd, source, QuaneVelEnumUserinterfaceType.AUTWindow, "", null, null)));
                ((IQuaneVelControl1)ctrl).EndShow(((IQuaneVelControl1)ctrl).BeginShow(null, null));
                // Pending window messages are processed before the temp file list is read.
                Application.DoEvents();
                // m_TempFileList is private, so reflection reads it. Taking the last .html entry
                // means a second print on the same control list returns its own file.
                var files = (List<string>)typeof(ctrlPWPrint).GetField("m_TempFileList", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(ctrl);
                return File.ReadAllText(files.Last(f => f.EndsWith(".html")));
            }
        }

        [Fact]
        public void PrintsANodesStreamAndTheProjectWithTheKeptOptions()
        {
            Host host = Frame.NewHost();
            // A new GUID key per run keeps print options saved by earlier runs out of this test.
            host.SystemInformation.LocalMachineRegistryPath = @"Software\AddInsTests\" + clsGuid.GetGuid(true);
            // The print code reads system information, language and kernel from these clsShared
            // statics, so they are set before any print.
            clsShared.QuaneVelSystemInformation = host.SystemInformation;
            clsShared.MainLanguage = new clsLanguage(host.SystemInformation, "PRINTLNG", "", "ENG", "English", 1033);
            clsShared.SOLRIREL = host.Kernel;
            try
            {
                IQuaneVelProjectNode node = host.Kernel.Project.Collection[1];
                // A single node prints its stream, including its TAG element.
                Assert.Contains("<TAG>TAG_1</TAG>", Print(host, node));

                // The UI kernel as source prints the whole project.
                string project = Print(host, host.UIKernel);
                Assert.Contains("Geräte Tag", project);
                Assert.Contains("TAG_3", project);

                // The settings form is reached through its type name in the print assembly.
                Type settingsform = typeof(ctrlPWPrint).Assembly.GetType("QuaneVel.Print.frmPrintSettings");
                using (var settings = (Form)Activator.CreateInstance(settingsform))
                {
                    // Calling OnLoad runs the form's load logic without showing it.
                    Frame.Call(settings, "OnLoad", EventArgs.Empty);
                    Frame.Find<CheckBox>(settings, "chkDeviceTag").Checked = false;
                    // OK stores the unticked option, and the next print of the project must leave
                    // out the device tag heading.
                    Frame.Click(settings, "btOK");
                }
                project = Print(host, host.UIKernel);
                Assert.DoesNotContain("Geräte Tag", project);
                // The node still appears in the project print with the option off.
                Assert.Contains(node.Caption, project);
            }
            finally
            {
                // false: a key that was never written is not an error.
                Registry.LocalMachine.DeleteSubKeyTree(host.SystemInformation.LocalMachineRegistryPath, false);
            }
        }
    }
}
