/*
 * Drives the error message add-in through a Host made by Frame. The first test queues three errors
 * on the kernel's error handler while a timer acts as the user on each message window. It records
 * each shown text, ticks "ignore" and presses OK, so the recorded list shows which errors reached
 * a window. The second test opens the window directly with an error id that has no item behind it.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using FrameHost;
using PWID.Enumerations;
using PWID.Interfaces;
using Xunit;

namespace AddIns.Tests
{
    /// <summary>Part 010: the error message window the add-in opens for the frame's errors.</summary>
    public class ErrorMsgTests
    {
        [Fact]
        public void ErrorOpensItsMessageAndAnIgnoredSourceOpensNoMore()
        {
            Host host = Frame.NewHost();
            // The windows must be shown here; the timer below skips any window that is not
            // Visible.
            host.ShowWindows = true; // the message window is modal, as in the frame
            Frame.Load(host, "PWErrorMsg.dll");
            // node and other are two different error sources, so the ignore choice can be seen to
            // act per source.
            IQuaneVelProjectNode node = host.Kernel.Project.Collection[1], other = host.Kernel.Project.Collection[2];

            var shown = new List<string>();
            // A WinForms timer raises Tick on the thread that started it, and only while that
            // thread pumps messages, as it does while a modal window is open.
            using (var user = new Timer { Interval = 50 })
            {
                // while a message window is open, the user reads it, ticks "ignore" and presses OK
                user.Tick += (s, e) =>
                {
                    HostWindow wnd = host.Windows.SingleOrDefault();
                    // Ticks between windows find no window or a hidden one and do nothing.
                    if (wnd == null || !wnd.Visible) return;
                    shown.Add(Frame.Find<Label>(wnd.Control, "lblSource").Text + ": " + Frame.Find<RichTextBox>(wnd.Control, "txtMsg").Text);
                    // Ticking chkError before OK is what keeps later errors from the same source
                    // from opening a window.
                    Frame.Find<CheckBox>(wnd.Control, "chkError").Checked = true;
                    Frame.Find<Button>(wnd.Control, "btOK").PerformClick();
                };
                user.Start();
                host.Kernel.ErrorHandler.BeginAdd("", node, "Overpressure", null, null);
                // This error comes from node, already ignored, so no entry is expected for it; the
                // next error comes from other and is shown.
                host.Kernel.ErrorHandler.BeginAdd("", node, "Overpressure again", null, null);
                host.Kernel.ErrorHandler.BeginAdd("", other, "Underrange", null, null);
            }
            // Each entry is the source label, ": " and the message, in the order the windows
            // appeared.
            Assert.Equal(new[] { node.Caption + ": Overpressure", other.Caption + ": Underrange" }, shown);
            Assert.Empty(host.Windows);
        }

        [Fact]
        public void UnknownErrorIdShowsUndefinedItem()
        {
            Host host = Frame.NewHost();
            IQuaneVelAddinKernel addin = Frame.Load(host, "PWErrorMsg.dll");

            // The info string joins a marker and an error id with '|'.
            HostWindow wnd = host.OpenUserInterface(addin, QuaneVelEnumUserinterfaceType.AUTModalDialog, "####ERRORMESSAGE####|{0000}");
            Assert.Equal("Undefined error item: {0000}", Frame.Find<RichTextBox>(wnd.Control, "txtMsg").Text);
            // For an unknown id the ignore box is expected to be disabled.
            Assert.False(Frame.Find<CheckBox>(wnd.Control, "chkError").Enabled);
        }
    }
}
