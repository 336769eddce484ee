/*
 * Three xUnit facts each build their own host with Frame.NewHost(), load an add-in assembly into
 * it and drive it only through the kernel interfaces and the action classes. The first checks what
 * the add-in reports to the frame, using Begin/End call pairs, and its about box. The second runs
 * a series of actions on nodes of the host's project and checks both the state each action reaches
 * and its effect on the kernel or UI kernel. The third checks that actions which cannot succeed
 * end in DONEERROR and keep their exception.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using FrameHost;
using PWBaseAddin.ActionClasses;
using PWBaseAddin.BaseClasses;
using PWID.Enumerations;
using PWID.Exceptions;
using PWID.Interfaces;
using Xunit;

namespace AddIns.Tests
{
    /// <summary>Part 022 through the add-ins derived from it (016's, 030's) on the frame host stand-in.</summary>
    public class BaseAddinTests
    {
        [Fact]
        public void AddinAnswersTheFrameAndShowsItsAboutBox()
        {
            Host host = Frame.NewHost();
            IQuaneVelAddinKernel addin = Frame.Load(host, "PWErrorMonitor.dll");

            // The kernel object is cast to IQuaneVelDescriptor, so the loaded add-in has to
            // implement both interfaces for this to pass.
            Assert.Equal("{78C576A9-7A11-4661-AD43-7D11BFF41E0B}", ((IQuaneVelDescriptor)addin).Id);
            Assert.Equal(QuaneVelEnumAddinTyp.ATBase, addin.AddinTyp);
            // Each Begin call's result is handed straight to its End call; Language is then
            // expected to read back the 1031 that was set.
            Assert.True(addin.EndSetLanguage(addin.BeginSetLanguage(1031, null, null)));
            Assert.Equal(1031, addin.Language);
            Assert.Empty(host.GetMenu(addin, QuaneVelEnumMenuTyp.MTFile));
            // The terminate pair with an empty string is expected to give false.
            Assert.False(addin.EndTerminateApplication(addin.BeginTerminateApplication("", null, null)));

            // The about box's text boxes are compared with the assembly of
            // PWErrorMonitor.clsAddin, so the PWErrorMonitor.dll that Frame.Load loads must be the
            // same assembly file the test references.
            HostWindow about = host.OpenUserInterface(addin, QuaneVelEnumUserinterfaceType.ADDINABOUT, "");
            Assert.Equal(typeof(PWErrorMonitor.clsAddin).Assembly.GetName().Version.ToString(), Frame.Find<TextBox>(about.Control, "txtVersion").Text);
            Assert.Equal(typeof(PWErrorMonitor.clsAddin).Assembly.Location, Frame.Find<TextBox>(about.Control, "txtPath").Text);

            // Unload is the last step and is expected to give true.
            Assert.True(addin.EndUnload(addin.BeginUnload(null, null)));
        }

        [Fact]
        public void ActionsChangeTheKernelAndReportTheirStates()
        {
            Host host = Frame.NewHost();
            // The cast to clsPWBaseAddin is needed because every action constructor below takes
            // the base add-in class.
            var addin = (clsPWBaseAddin)Frame.Load(host, "PWErrorMonitor.dll");
            // ToList takes a copy of the node references, so removing a node later does not shift
            // the indexes 1 to 3 used below.
            var nodes = host.Kernel.Project.Collection.Cast<ProjectNode>().ToList();

            var states = new List<enumActionState>();
            var upload = new clsActionUploadNodeWithConnect(addin, nodes[1]);
            upload.StateChanged += (s, st) => states.Add(st);
            // The handler records every state change; a successful start gives exactly ACTIVE
            // followed by DONESUCCESS, and the node is OFFLINE again afterwards.
            Assert.True(upload.StartAction());
            Assert.Equal(new[] { enumActionState.ACTIVE, enumActionState.DONESUCCESS }, states.ToArray());
            Assert.Equal(QuaneVelEnumNodeOnlineState.OFFLINE, nodes[1].OnlineState);
            // A second StartAction on the same action object gives false.
            Assert.False(upload.StartAction());

            var copy = new clsActionCopyToClipboard(addin, nodes[2]);
            copy.StartAction();
            Assert.Equal(nodes[2].Caption, copy.NewClipboardNode.Caption);

            // Node 3 is made degraded first, so that disconnecting it has a visible effect to
            // check.
            nodes[3].OnlineState = QuaneVelEnumNodeOnlineState.ONLINE_COMM_DEGRADED;
            var disconnect = new clsActionDisconnectNodes(addin, nodes[3].Id);
            disconnect.StartAction();
            Assert.Equal(enumActionState.DONESUCCESS, disconnect.State);
            Assert.Equal(QuaneVelEnumNodeOnlineState.OFFLINE, nodes[3].OnlineState);

            // the frame makes and opens projects for the load and new project actions
            var newproject = new clsActionNewProject(addin);
            newproject.StartAction();
            Assert.Equal(enumActionState.DONESUCCESS, newproject.State);
            // GetTempFileName creates the file, so the path exists. It is deleted before the
            // asserts, which expect the load to have finished when StartAction returns and the
            // project name to equal that path.
            string file = Path.GetTempFileName();
            var load = new clsActionLoadProject(addin, file);
            load.StartAction();
            File.Delete(file);
            Assert.Equal(enumActionState.DONESUCCESS, load.State);
            Assert.Equal(file, host.Kernel.Action.ProjectName);

            var remove = new clsActionRemoveDevices(addin, nodes[3].Id);
            remove.StartAction();
            Assert.Equal(enumActionState.DONESUCCESS, remove.State);
            // GetProjectNode giving null shows that the node left the project.
            Assert.Null(host.Kernel.Project.GetProjectNode(nodes[3].Id));

            HostWindow about = host.OpenUserInterface(addin, QuaneVelEnumUserinterfaceType.ADDINABOUT, "");
            // The window is found by its Id before the close action runs and is expected to be
            // gone afterwards.
            var close = new clsActionCloseUI(addin, about, false);
            close.StartAction();
            Assert.Equal(enumActionState.DONESUCCESS, close.State);
            Assert.Null(host.UIKernel.GetWindow(about.Id));
        }

        [Fact]
        public void FailingActionsEndInErrorWithTheirException()
        {
            Host host = Frame.NewHost();
            // The same action classes are used here with the diagnosis state view add-in, which
            // shows they rely only on the base class.
            var addin = (clsPWBaseAddin)Frame.Load(host, "PWDiagnosisStateView.dll");

            // The path does not exist. StartAction's return value is ignored, and the outcome is
            // read from State and Exception instead.
            var load = new clsActionLoadProject(addin, "/no/such/project.pw5");
            load.StartAction();
            Assert.Equal(enumActionState.DONEERROR, load.State);
            Assert.IsType<QuaneVelExceptionUserMessage>(load.Exception);

            // uploading an offline node that cannot be connected: the connect step fails
            var gone = host.Kernel.Project.Collection[1];
            // Node 1 is removed from the project first, and the upload action is then given that
            // removed node.
            host.Kernel.Project.EndRemoveProjectNode(host.Kernel.Project.BeginRemoveProjectNode("", gone.Id, null, null));
            var upload = new clsActionUploadNodeWithConnect(addin, gone);
            upload.StartAction();
            Assert.Equal(enumActionState.DONEERROR, upload.State);

            // With no ids given, the exception message is compared with the exact text.
            var nothing = new clsActionDisconnectNodes(addin);
            nothing.StartAction();
            Assert.Equal("No device list defined", nothing.Exception.Message);
        }
    }
}
