/*
 * Drives the configurator's main window, its finder window and three dialogs through WinForms in
 * the test process, reaching private controls and fields by reflection. The main-window test first
 * installs one IODD through the command line and checks the device grid. It then adds a second
 * IODD through the finder against the fixture's server. Finally it checks that an empty download
 * leaves the add button disabled. WaitFor pumps the message loop, so asynchronous loads and UI
 * callbacks can finish while the test thread waits on them.
 */
using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using DradeNia.DDFinderClient;
using DradeNia.GenericDeviceDTM.Configurator;
using DradeNia.GenericDeviceDTM.Configurator.Properties;
using DradeNia.GenericDeviceDTM.Configurator.UserInteraction;
using Xunit;

namespace Configurator.Tests
{
    /// <summary>
    /// The configurator window (013) and its IODDfinder window; needs DISPLAY (an Xvfb server).
    /// The run is marked silent so no message box waits for a click.
    /// </summary>
    [Collection("Configurator")]
    public class WindowTests : IClassFixture<ConfiguratorFixture>
    {
        private readonly ConfiguratorFixture _fixture;

        public WindowTests(ConfiguratorFixture fixture)
        {
            _fixture = fixture;
        }

        /// <summary>
        /// Reads a private instance field by its exact name. GetField returns null for an unknown
        /// name, so a renamed field surfaces as a NullReferenceException here rather than a clear
        /// assertion.
        /// </summary>
        private static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        /// <summary>
        /// Polls the condition every 20 ms for up to 30 seconds. Application.DoEvents runs between
        /// polls so work posted to the UI thread can proceed. Otherwise a condition set by a UI
        /// callback could not change while this thread waits.
        /// </summary>
        private static void WaitFor(Func<bool> condition)
        {
            DateTime deadline = DateTime.Now.AddSeconds(30);
            while (!condition())
            {
                Assert.True(DateTime.Now < deadline, "timed out");
                Application.DoEvents();
                Thread.Sleep(20);
            }
        }

        [Fact]
        public void MainWindowListsIoddsAndAddsOneFromTheFinder()
        {
            // Starting from an empty IODD folder means the grid later holds exactly the one valve
            // added next.
            if (Directory.Exists(_fixture.IoddFolder))
                Directory.Delete(_fixture.IoddFolder, true);
            // Exit code 0 from the command-line run means the valve zip was installed.
            Assert.Equal(0, CommandLineTests.Run("-ADDZIP", "-SILENT", Path.Combine(_fixture.Finder.ZipFolder, "EHR-TestValve-20190301-IODD1.0.1.zip")));
            CommandLine.InitializeGlobalProperties(new[] { "-SILENT" });
            using (var form = new MainForm())
            {
                form.Show();
                var grid = (DataGridView)form.Controls.Find("dGViewDevices", true).Single();
                WaitFor(() => grid.DataSource != null);
                Assert.Same(Program.Presenter.Devices, grid.DataSource);
                // The VARIANTS column holds the device entry later handed to the product pop-up.
                // It stays hidden, and the first column keeps display index 0.
                Assert.False(grid.Columns["VARIANTS"].Visible);
                Assert.Equal(0, grid.Columns[0].DisplayIndex);
                DataRow valve = Program.Presenter.Devices.Rows.Cast<DataRow>().Single();
                Assert.Equal("815", valve["Device ID"]);
                Assert.Equal("TV-1", valve["Product ID"]);
                // The CRC cell holds a bitmap. Comparing the pixel at (8,8) with the check icon
                // shows that the stamp was judged valid.
                Assert.Equal(Resources.check.ToBitmap().GetPixel(8, 8), ((Bitmap)valve["CRC Stamp Valid"]).GetPixel(8, 8));
                Assert.IsType<DataGridViewImageCell>(grid.Rows[0].Cells["CRC Stamp Valid"]);
                using (var popUp = new ProductPopUp((DradeNia.DDInterpreter.BusinessLogic.DDManagement.IDeviceEntry)valve["VARIANTS"], new ToolStripDropDown()))
                {
                    Assert.Equal("TV-1", Field<DataTable>(popUp, "_dataTable").Rows[0]["Product ID"]);
                }

                ((Button)form.Controls.Find("btnAddFromIoddFinder", true).Single()).PerformClick();
                var finder = Field<Form>(form, "_ioddFinderClientForm");
                var treeBuilder = Field<TreeBuilder>(form, "_treeBuilder");
                Field<TextBox>(finder, "_deviceFilter").Text = "4711";
                Field<Button>(finder, "_btnDownload").PerformClick();
                // Filter 4711 matches two IODDs on the server. The tree counts both once the
                // download has completed.
                WaitFor(() => treeBuilder.Root.NumberOfIodds == 2);

                var tree = (TreeView)finder.Controls.Find("_treeDeviceVariants", true).Single();
                // Picks the node labelled V1.1 at any depth, found through Flatten.
                tree.SelectedNode = Flatten(tree.Nodes).First(node => ((TreeItem)node.Tag).Text == "V1.1");
                Field<Button>(finder, "_btnAdd").PerformClick();
                string installed = Path.Combine(_fixture.IoddFolder, "888", "4711-IODD1.1", "EHR-TestSensor-20210601-IODD1.1.xml");
                WaitFor(() => File.Exists(installed));
                WaitFor(() => Program.Presenter.Devices.Rows.Count == 2);

                // A download that finds nothing leaves nothing to add, also once an add finishes.
                var addButton = Field<Button>(finder, "_btnAdd");
                Assert.True(addButton.Enabled);
                Field<TextBox>(finder, "_deviceFilter").Text = "999";
                Field<Button>(finder, "_btnDownload").PerformClick();
                // The download button is enabled again when a download ends, which marks the empty
                // result as in place.
                WaitFor(() => Field<Button>(finder, "_btnDownload").Enabled);
                Assert.Equal(0, treeBuilder.Root.NumberOfIodds);
                ((IoddFinderClientForm)finder).OnAddFinished();
                Assert.False(addButton.Enabled);

                // Clears the device filter that the text box set, so the tree builder is left
                // without it.
                treeBuilder.SetFilter(TreeLevel.Values.Device, null);
                form.Close();
            }
        }

        [Fact]
        public void SettingsAboutAndErrorDialogsOpen()
        {
            // The dialog's label shows the topmost exception's message, which quotes the missing
            // setting name.
            using (var dialog = new ExceptionDialog())
            {
                dialog.SetException(new DradeNia.GenericDeviceDTM.Configurator.Utilities.SettingNotFoundException("No.Such"));
                Assert.Contains("'No.Such'", Field<Label>(dialog, "_lblTopmostException").Text);
            }
            CommandLine.InitializeGlobalProperties(new[] { "-SILENT" });
            using (var settings = new SettingsForm())
            {
                settings.Init();
                var numbers = Field<System.Collections.Generic.Dictionary<string, TextBox>>(settings, "_numbers");
                // Numeric settings are kept as text boxes keyed by setting name. The reconnect
                // interval shows 10.
                Assert.Equal("10", numbers["ConnectionController.ReconnectInterval"].Text);
            }
            using (var about = new AboutDialog())
            using (var page = new InfoPage())
            {
                page.Init();
                // The about dialog is initialised with an InfoPage whose first control carries the
                // product title.
                about.Init(page);
                Assert.Contains("IODD DTM Configurator", page.Controls[0].Text);
            }
        }

        /// <summary>
        /// Lists every node in pre-order, each node before its children, by recursing into each
        /// child collection.
        /// </summary>
        private static System.Collections.Generic.IEnumerable<TreeNode> Flatten(TreeNodeCollection nodes)
        {
            return nodes.Cast<TreeNode>().SelectMany(node => new[] { node }.Concat(Flatten(node.Nodes)));
        }
    }
}
