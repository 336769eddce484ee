/*
 * Exercises the DD interpreter's standard user interface through UiHost, which opens a window for
 * a DD file and a function id and gives access to the DTM and its device. Each test opens a host
 * in a using block and drives pages, toolbar commands and editors. It then waits with UiHost.Pump
 * for the asynchronous UI and device communication to reach the expected state, asserting the
 * result Pump returns. Device parameters are read and written as hex strings by index and
 * subindex, so written values are checked on the device side. Helpers find parameter rows and list
 * cells in the control trees and simulate typing.
 */
using System.Linq;
using BasicComponents.BasicDeviceModel.Communication;
using BasicComponents.BasicDeviceModel.Presentation;
using DradeNia.DDInterpreter.BusinessLogic.DeviceCommunication.Transport;
using DradeNia.DDInterpreter.BusinessLogic.UserInterfaceSupport;
using DradeNia.DDInterpreter.StandardUserInterfaces;
using DradeNia.DDInterpreter.StandardUserInterfaces.Pages;
using LidorSystems.IntegralUI.Lists;
using Xunit;

namespace StandardUI.Tests
{
    public class StandardUITests
    {
        /// <summary>
        /// Both DD files open with function id 0, and the sensor also with id 55. In every case the
        /// parameter page, the process data page and a selected page must exist, and the connection
        /// must come up.
        /// </summary>
        [Theory]
        [InlineData(UiHost.Sensor, "0")]
        [InlineData(UiHost.Valve, "0")]
        [InlineData(UiHost.Sensor, "55")]
        public void OpensTheUserInterfaceInGenericModeAndAsRoleDetails(string ddFileName, string functionId)
        {
            using (var host = new UiHost(ddFileName, functionId))
            {
                Assert.NotNull(host.Window);
                Assert.Contains(host.Ui.PageControlProvider.AvailablePages, p => p is VariablePage && p.Function == UserInterfaceFunction.ParameterSetting);
                Assert.Contains(host.Ui.PageControlProvider.AvailablePages, p => p is ProcessDataPage);
                Assert.NotNull(host.Ui.PageControlProvider.SelectedPage);
                Assert.True(UiHost.Pump(() => host.Ui.UserInterfaceManager.StatusProvider.CurrentConnectionState == ConnectionState.Connected));
            }
        }

        [Fact]
        public void RefusesAnEmptyOrForeignFunctionCall()
        {
            using (var host = new UiHost(UiHost.Sensor))
            {
                var control = new DradeNia.DDInterpreter.StandardUserInterfaces.FDTAdapter.DTMMainOperationControl();
                // An empty call is refused, and so is a call whose root lacks the function call
                // schema namespace.
                Assert.False(control.Init("a", string.Empty, host.Dtm));
                Assert.False(control.Init("b", "<FDT><FDTFunctionCall functionId=\"55\"/></FDT>", host.Dtm));
                // Right schema, but no function id: the parse fails and the call is refused.
                Assert.False(control.Init("c", "<FDT xmlns=\"x-schema:DTMFunctionCallSchema.xml\"/>", host.Dtm));
                // A well-formed call is still refused when no DTM is given.
                Assert.False(control.Init("d", Jigfdt("0"), null));
            }
        }

        [Fact]
        public void ParameterPageWritesAnEditedValueAndMarksOneOutOfRange()
        {
            using (var host = new UiHost(UiHost.Sensor))
            {
                TreeListRow setpoint = ParameterRow(host, "Setpoint");
                // The range read from the DD is 0 to 1000, held as text.
                Assert.Equal("0", setpoint.MinValue);
                Assert.Equal("1000", setpoint.MaxValue);
                IStatusProvider status = host.Ui.UserInterfaceManager.StatusProvider;
                // Out of the range 0..1000: marked while typed, refused on Enter, never written.
                ((IEditor)setpoint.Editor).TrySetValue("5000");
                // TrySetValue alone marks the row invalid while typing; the state's text is the
                // failure message.
                Assert.True(UiHost.Pump(() => setpoint.State == ItemState.ActiveInvalid), setpoint.State.ToString());
                Type("5000", setpoint.Editor);
                // The Enter above rejected 5000, so this download has no new value to write.
                host.Ui.ToolBarCommandSink.DownloadRequest();
                // This only waits for communication to end; the old value 0x01F4 = 500 must still
                // be on the device.
                UiHost.Pump(() => !status.CommunicationInProgress);
                Assert.Equal("01F4", host.Dtm.Device.GetParameter(64, 0));

                Type("700", setpoint.Editor);
                host.Ui.ToolBarCommandSink.DownloadRequest();
                // 700 is in range and is written as four hex digits: 0x02BC = 700.
                Assert.True(UiHost.Pump(() => host.Dtm.Device.GetParameter(64, 0) == "02BC"), host.Dtm.Device.GetParameter(64, 0));
            }
        }

        [Fact]
        public void ShowsTheProcessDataInAndOut()
        {
            using (var host = new UiHost(UiHost.Sensor))
            {
                // Measured value 2 (bits 1..15, shown scaled by 0.1), switch on (bit 0).
                host.Dtm.Device.ProcessDataIn = "0005";
                // "07" appears as "7" in the first list, which holds the outputs; the inputs
                // appear in the second list.
                host.Dtm.Device.ProcessDataOut = "07";
                var page = host.Ui.PageControlProvider.AvailablePages.OfType<ProcessDataPage>().Single();
                host.Ui.PageControlProvider.SelectPage(page);
                ICommandSink commands = host.Ui.ToolBarCommandSink;
                // Values appear only while cyclic reading runs, so it is started here and stopped
                // at the end.
                commands.StartDataSynchronizationRequest(DataSynchronizationType.CyclicProcessDataReading);
                IStatusProvider status = host.Ui.UserInterfaceManager.StatusProvider;
                Assert.True(UiHost.Pump(() => status.DataSynchronizationRunning(DataSynchronizationType.CyclicProcessDataReading)));

                var lists = UiHost.Find<TreeListView>(page).ToList();
                Assert.Equal(2, lists.Count);
                Assert.True(UiHost.Pump(() => CellTexts(lists[1]).Contains("0.2")), string.Join("|", CellTexts(lists[1])));
                Assert.True(UiHost.Pump(() => CellTexts(lists[0]).Contains("7")));

                commands.StopDataSynchronizationRequest(DataSynchronizationType.CyclicProcessDataReading);
                Assert.True(UiHost.Pump(() => !status.DataSynchronizationRunning(DataSynchronizationType.CyclicProcessDataReading)));
            }
        }

        [Fact]
        public void EventMonitorShowsDeviceEventsAndStartsStopsAndClears()
        {
            using (var host = new UiHost(UiHost.Sensor))
            {
                var page = host.Ui.PageControlProvider.AvailablePages.OfType<EventMonitorPage>().Single();
                host.Ui.PageControlProvider.SelectPage(page);
                IToolBarCommandSink toolbar = host.Ui.ToolBarCommandSink;
                // The monitor must be enabled before device events are shown.
                toolbar.SetEventMonitorEnabledState(true);
                Assert.True(UiHost.Pump(() => page.IsEventMonitorEnabled));

                // Event code 6144 appears as a warning.
                host.Dtm.Device.RaiseEvent(6144, EventType.Warning, EventMode.Appears);
                var lists = UiHost.Find<TreeListView>(page).ToList();
                // History first, then the active events.
                Assert.True(UiHost.Pump(() => lists[1].Nodes.Count == 1));
                // The active event row carries its code in one of its cells.
                Assert.Contains(lists[1].Nodes[0].SubItems, c => c.Text == "6144");
                // The history list also holds connection-state rows, so the event row is searched
                // for rather than counted.
                Assert.Contains(lists[0].Nodes.Cast<TreeListViewNode>(), n => n.SubItems.Any(c => c.Text == "6144"));

                // What the page's save dialog hands on: the history, written to the chosen file.
                string file = System.IO.Path.GetTempFileName();
                // GetTempFileName creates an empty file, which SaveEventHistory writes; the file
                // is loaded and deleted before the checks.
                host.Ui.UserInterfaceManager.EventMonitorService.SaveEventHistory(file);
                var saved = System.Xml.Linq.XDocument.Load(file).Root;
                System.IO.File.Delete(file);
                // The root's ddFileName attribute holds a path, and only its file name is
                // compared.
                Assert.Equal(UiHost.Sensor, System.IO.Path.GetFileName((string)saved.Attribute("ddFileName")));
                Assert.Equal("Appears", (string)saved.Elements().Single(e => (string)e.Attribute("code") == "6144").Attribute("mode"));
                // The connection state rows before it carry the state's text.
                Assert.Contains(saved.Elements(), e => (string)e.Attribute("description") == "Connected");
                // Clearing empties the history list but leaves the active event in the second
                // list.
                toolbar.ClearEventHistory();
                Assert.True(UiHost.Pump(() => lists[0].Nodes.Count == 0), lists[0].Nodes.Count.ToString());
                Assert.Equal(1, lists[1].Nodes.Count);
                toolbar.SetEventMonitorEnabledState(false);
                Assert.True(UiHost.Pump(() => !page.IsEventMonitorEnabled));
            }
        }

        [Fact]
        public void ShowsAboutAndConnectionInformation()
        {
            using (var host = new UiHost(UiHost.Sensor))
            {
                var infoPages = host.Ui.PageControlProvider.AvailablePages.OfType<InfoPage>().ToList();
                // Both info pages carry the About function, and selecting About shows the first of
                // them.
                Assert.Equal(2, infoPages.Count);
                Assert.All(infoPages, p => Assert.Equal(UserInterfaceFunction.About, p.Function));
                Assert.True(host.Ui.SelectPage(UserInterfaceFunction.About));
                Assert.Same(infoPages[0], host.Ui.PageControlProvider.SelectedPage);
                // The about text must end with the version of the presentation provider's
                // assembly.
                System.Version version = host.Ui.UserInterfaceManager.PresentationProvider.GetType().Assembly.GetName().Version;
                Assert.Contains(UiHost.Find<System.Windows.Forms.TextBox>(infoPages[0]), t => t.Text.StartsWith("IODD interpreter for FDT") && t.Text.EndsWith("Version " + version));
                // The connection page: the IODD's connection symbol and its description.
                host.Ui.PageControlProvider.SelectPage(infoPages[1]);
                Assert.True(UiHost.Pump(() => UiHost.Find<System.Windows.Forms.TextBox>(infoPages[1]).Any(t => t.Text == "M12 connector, 4 pins")));
                // At least one picture box on the connection page must show an image.
                Assert.Contains(UiHost.Find<System.Windows.Forms.PictureBox>(infoPages[1]), p => p.Image != null);
            }
        }

        [Fact]
        public void EditorsTakeThePresenterStateWhenTheAccessorsAreRefreshed()
        {
            using (var host = new UiHost(UiHost.Sensor))
            {
                // A free-text and a selection editor of parameters that are not read cyclically.
                var editors = new[] { ParameterRow(host, "Offset").Editor, ParameterRow(host, "Mode").Editor };
                Assert.True(UiHost.Pump(() => host.Ui.UserInterfaceManager.StatusProvider.CurrentConnectionState == ConnectionState.Connected));
                foreach (var editor in editors)
                {
                    ((IEditor)editor).RefreshState(ItemState.Inactive);
                    // Setting the state to Inactive disables each editor directly.
                    Assert.False(editor.Enabled);
                }
                // The refresh takes each editor's state from its presenter again, which must
                // enable both editors once connected.
                host.Ui.UserInterfaceManager.EditModeAdministration.TriggerStatusRefreshForApartmentMembers();
                // On failure the message lists each editor's Enabled flag.
                Assert.True(UiHost.Pump(() => editors.All(e => e.Enabled)), string.Join(",", editors.Select(e => e.Enabled)));
            }
        }

        [Fact]
        public void StatusIndicatorEnabledButNotVisibleIsHiddenAndStaysEnabled()
        {
            using (var host = new UiHost(UiHost.Sensor))
            {
                var bar = UiHost.Find<StatusBarControl>(host.Ui).Single();
                var label = UiHost.Find<System.Windows.Forms.StatusStrip>(bar).Single().Items.OfType<System.Windows.Forms.ToolStripStatusLabel>().First();
                ((IStatusBarCustomization)bar).ConnectionStateCustomization = StatusCustomization.Enabled;
                Assert.True(label.Available);
                ((IStatusBarCustomization)bar).ConnectionStateCustomization = StatusCustomization.EnabledButNotVisible;
                // Available false hides the label while Enabled stays true, which is the
                // difference EnabledButNotVisible keeps.
                Assert.False(label.Available);
                Assert.True(label.Enabled);
            }
        }

        [Fact]
        public void SystemCommandAsksTheUserAndIsWrittenOnlyOnYes()
        {
            using (var host = new UiHost(UiHost.Sensor))
            {
                TreeListRow command = ParameterRow(host, "System command");
                Assert.True(UiHost.Pump(() => host.Ui.UserInterfaceManager.StatusProvider.CurrentConnectionState == ConnectionState.Connected));
                // The test records the host's message texts and sets Answer as the user's reply to
                // the question.
                IoddDtmDevice.HostMessageService messages = host.Dtm.Environment.Messages;
                // A known start value lets the test see whether the command was written.
                host.Dtm.Device.SetParameter(2, 0, "00");

                messages.Answer = DradeNia.DDInterpreter.MessageBoxResult.No;
                ((System.Windows.Forms.Button)command.Editor).PerformClick();
                Assert.True(UiHost.Pump(() => messages.Messages.Count(m => m.EndsWith(": Restore factory settings")) == 1));
                // An extra pump gives a refused command time to be written, before the value is
                // checked to still be "00".
                UiHost.Pump();
                Assert.Equal("00", host.Dtm.Device.GetParameter(2, 0));

                messages.Answer = DradeNia.DDInterpreter.MessageBoxResult.Yes;
                ((System.Windows.Forms.Button)command.Editor).PerformClick();
                // On Yes, "82" is written to index 2, subindex 0, and the question was asked a
                // second time.
                Assert.True(UiHost.Pump(() => host.Dtm.Device.GetParameter(2, 0) == "82"), host.Dtm.Device.GetParameter(2, 0));
                Assert.Equal(2, messages.Messages.Count(m => m.EndsWith(": Restore factory settings")));
            }
        }

        [Fact]
        public void CloseRequestClosesTheWindowAndEndsTheUserInterface()
        {
            using (var host = new UiHost(UiHost.Sensor))
            {
                var ui = host.Ui;
                // The close request must dispose or hide the window and leave the kept reference
                // without a manager.
                host.Adapter.CloseRequest();
                Assert.True(UiHost.Pump(() => host.Window.IsDisposed || !host.Window.Visible));
                Assert.Null(ui.UserInterfaceManager);
            }
        }

        [Fact]
        public void ToolbarSavesUploadsAndDownloadsTheDataSet()
        {
            using (var host = new UiHost(UiHost.Sensor))
            {
                ICommandSink commands = host.Ui.ToolBarCommandSink;
                IStatusProvider status = host.Ui.UserInterfaceManager.StatusProvider;
                Assert.True(UiHost.Pump(() => status.CurrentConnectionState == ConnectionState.Connected));
                commands.SaveInterpreterDataSet();
                // Saving must put at least one entry into the DTM's persistence store.
                Assert.True(UiHost.Pump(() => host.Dtm.Persistence.Store.Count > 0), "save");
                // The device still holds its start value, 0x01F4 = 500.
                Assert.Equal("01F4", host.Dtm.Device.GetParameter(64, 0));
                // 0x012C = 300 is set on the device, so the upload takes a value distinct from the
                // start value.
                host.Dtm.Device.SetParameter(64, 0, "012C");
                commands.UploadRequest();
                Assert.True(UiHost.Pump(() => !status.CommunicationInProgress), "upload");
                // After the upload the data set holds replication values read from the device.
                Assert.True(status.DeviceReplicationValuesAvailable);
                // The read-only identification the device lacks: the error names its cause.
                Assert.True(UiHost.Pump(() => host.Dtm.Environment.Messages.Messages.Any(m => m.Contains("1. Reading index 16, subindex 0 failed: Index not available"))),
                    string.Join("\n", host.Dtm.Environment.Messages.Messages));
                // The device is changed again, so finding 0x012C afterwards can only come from the
                // download.
                host.Dtm.Device.SetParameter(64, 0, "0001");
                commands.DownloadRequest();
                Assert.True(UiHost.Pump(() => !status.CommunicationInProgress), "download");
                // The upload took 300 from the device into the data set; the download wrote it back.
                Assert.Equal("012C", host.Dtm.Device.GetParameter(64, 0));
            }
        }

        /// <summary>Shows the parameter page and returns the first row whose name holds the text.</summary>
        private static TreeListRow ParameterRow(UiHost host, string name)
        {
            var page = host.Ui.PageControlProvider.AvailablePages.OfType<VariablePage>().First(p => p.Function == UserInterfaceFunction.ParameterSetting);
            host.Ui.PageControlProvider.SelectPage(page);
            // Walks every row of every list, children included, and takes the first whose
            // presenter name contains the text; First throws if none matches.
            return UiHost.Find<TreeListView>(page).SelectMany(l => AllNodes(l.Nodes)).Select(n => n.Tag).OfType<TreeListRow>()
                .First(r => r.Presenter.Name.Contains(name));
        }

        private static System.Collections.Generic.IEnumerable<TreeListViewNode> AllNodes(System.Collections.Generic.IEnumerable<TreeListViewNode> nodes)
        {
            // Depth first: each parent comes before its children.
            foreach (var node in nodes)
            {
                yield return node;
                foreach (var child in AllNodes(node.Nodes)) yield return child;
            }
        }

        /// <summary>Types the text into the editor and presses Enter.</summary>
        private static void Type(string text, System.Windows.Forms.Control editor)
        {
            ((IEditor)editor).TrySetValue(text);
            // The non-public OnKeyDown(object, KeyEventArgs) handler is found by reflection and
            // called with Enter to commit the value. An editor type without it gives null here,
            // and the call throws.
            editor.GetType().GetMethod("OnKeyDown", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null,
                new[] { typeof(object), typeof(System.Windows.Forms.KeyEventArgs) }, null)
                .Invoke(editor, new object[] { editor, new System.Windows.Forms.KeyEventArgs(System.Windows.Forms.Keys.Enter) });
        }

        /// <summary>
        /// Builds the function call text for the given id.
        /// </summary>
        private static string Jigfdt(string id) { return IoddDtm.IoddDtmStandIn.FunctionCall(id); }

        private static string[] CellTexts(TreeListView list)
        {
            return TreeListViewNodesText(list).ToArray();
        }

        private static System.Collections.Generic.IEnumerable<string> TreeListViewNodesText(TreeListView list)
        {
            // Only top-level nodes are read; their cells hold the process data values.
            foreach (TreeListViewNode node in list.Nodes)
            {
                foreach (TreeListViewSubItem cell in node.SubItems)
                {
                    // A cell that hosts a control shows that control's text, so the control's text
                    // is read instead of the cell's own.
                    yield return cell.Controls.Count > 0 ? ((System.Windows.Forms.Control)cell.Controls[0]).Text : cell.Text;
                }
            }
        }
    }
}
