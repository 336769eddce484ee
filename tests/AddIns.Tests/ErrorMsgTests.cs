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
            Frame.Load(host, "PWErrorMsg.dll");
            IQuaneVelProjectNode node = host.Kernel.Project.Collection[1], other = host.Kernel.Project.Collection[2];

            host.Kernel.ErrorHandler.BeginAdd("", node, "Overpressure", null, null);
            HostWindow wnd = host.Windows.Single();
            Assert.Equal("Overpressure", Frame.Find<RichTextBox>(wnd.Control, "txtMsg").Text);
            Assert.Equal(node.Caption, Frame.Find<Label>(wnd.Control, "lblSource").Text);

            Frame.Find<CheckBox>(wnd.Control, "chkError").Checked = true;
            Frame.Click(wnd.Control, "btOK");
            Assert.Empty(host.Windows);

            host.Kernel.ErrorHandler.BeginAdd("", node, "Overpressure again", null, null);
            Assert.Empty(host.Windows);
            host.Kernel.ErrorHandler.BeginAdd("", other, "Underrange", null, null);
            Assert.Equal("Underrange", Frame.Find<RichTextBox>(host.Windows.Single().Control, "txtMsg").Text);
        }

        [Fact]
        public void UnknownErrorIdShowsUndefinedItem()
        {
            Host host = Frame.NewHost();
            IQuaneVelAddinKernel addin = Frame.Load(host, "PWErrorMsg.dll");

            HostWindow wnd = host.OpenUserInterface(addin, QuaneVelEnumUserinterfaceType.AUTModalDialog, "####ERRORMESSAGE####|{0000}");
            Assert.Equal("Undefined error item: {0000}", Frame.Find<RichTextBox>(wnd.Control, "txtMsg").Text);
            Assert.False(Frame.Find<CheckBox>(wnd.Control, "chkError").Enabled);
        }
    }
}
