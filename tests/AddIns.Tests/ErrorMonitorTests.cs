/*
 * One fact drives the error monitor window from start to end. Two errors are added through the
 * kernel's ErrorHandler; the test then checks the count label, acknowledging, the list order,
 * saving to a text file and browsing in the properties dialog. Finally, clearing must empty both
 * the window's list and the kernel's error collection.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using FrameHost;
using PWID.Interfaces;
using Xunit;

namespace AddIns.Tests
{
    /// <summary>Part 016: the error monitor window opened from the add-in's View menu.</summary>
    public class ErrorMonitorTests
    {
        [Fact]
        public void ErrorsAreCountedListedSavedBrowsedAndCleared()
        {
            Host host = Frame.NewHost();
            IQuaneVelAddinKernel addin = Frame.Load(host, "PWErrorMonitor.dll");
            HostWindow wnd = Frame.OpenView(host, addin);
            Control ctrl = wnd.Control;
            var list = Frame.Find<ListView>(ctrl, "lsvData");

            // The Begin calls are never ended, yet the label is read right after them, so the view
            // must already show both errors when BeginAdd returns.
            host.Kernel.ErrorHandler.BeginAdd("", host.Kernel.Project.Collection[1], "first", null, null);
            host.Kernel.ErrorHandler.BeginAdd("", host.Kernel.Project.Collection[2], "second", null, null);
            Assert.Equal("2 Gerätefehler", Frame.Find<Label>(ctrl, "lblError").Text);
            Assert.True(Frame.Find<Button>(ctrl, "btAcknowledge").Enabled);

            Frame.Click(ctrl, "btAcknowledge");
            Assert.Equal("", Frame.Find<Label>(ctrl, "lblError").Text);
            // Acknowledging clears the label but keeps the items, newest first: "second" is
            // numbered 0002 and its text is in column 3.
            Assert.Equal(new[] { "second", "first" }, list.Items.Cast<ListViewItem>().Select(i => i.SubItems[3].Text));
            Assert.Equal("0002", list.Items[0].Text);

            string file = Path.GetTempFileName();
            // SaveList writes one line per item in list order, with the number first, then
            // tab-separated columns, and the text last.
            Frame.Call(ctrl, "SaveList", file);
            string[] lines = File.ReadAllLines(file);
            File.Delete(file);
            Assert.Equal(2, lines.Length);
            Assert.StartsWith("0002\t", lines[0]);
            Assert.EndsWith("\tfirst", lines[1]);

            Assert.NotEqual(IntPtr.Zero, list.Handle); // mono selects in a list with a handle only
            list.Items[0].Selected = true;
            Type dialog = typeof(PWErrorMonitor.clsAddin).Assembly.GetType("PWErrorMonitor.frmErrorProperties");
            // The dialog type is looked up by name and built through reflection, with the list and
            // the add-in's MainLanguage as constructor arguments.
            using (var details = (Form)Activator.CreateInstance(dialog, list, ((PWErrorMonitor.clsAddin)addin).MainLanguage))
            {
                // The dialog is never shown, so OnLoad is called directly; it fills in the
                // selected item 0, "second".
                Frame.Call(details, "OnLoad", EventArgs.Empty);
                Assert.Equal("second", Frame.Find<TextBox>(details, "txtDescription").Text);
                // Browsing goes from 0002 to 0001. A second Next still shows "first", so it does
                // not wrap around, and Prev returns to 0002.
                Frame.Click(details, "btNext");
                Assert.Equal("0001", Frame.Find<TextBox>(details, "txtNumber").Text);
                Frame.Click(details, "btNext");
                Assert.Equal("first", Frame.Find<TextBox>(details, "txtDescription").Text);
                Frame.Click(details, "btPrev");
                Assert.Equal("0002", Frame.Find<TextBox>(details, "txtNumber").Text);
            }

            // Clear must empty both the list view and the kernel's error collection.
            Frame.Click(ctrl, "btClear");
            Assert.Empty(list.Items);
            Assert.Empty(host.Kernel.ErrorHandler.Collection);
        }
    }
}
