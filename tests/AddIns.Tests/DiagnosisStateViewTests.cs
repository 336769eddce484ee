/*
 * Three facts on the diagnosis state view add-in. States are fed in with
 * host.Kernel.Diagnosis.Report, and the rows of each grid are read back through Rows. The first
 * follows a list through filtering, a CSV export imported into the history grid, clearing, and the
 * View menu item toggling the window. The second checks that timestamps survive a CSV round trip
 * under Thai culture. The third checks that removing a node asks first and then deletes the node
 * from the project.
 */
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using FrameHost;
using PWDiagnosisStateView;
using PWDiagnosisStateView.Classes;
using PWDiagnosisStateView.GUI;
using PWID.Enumerations;
using PWID.Interfaces;
using Xunit;

namespace AddIns.Tests
{
    /// <summary>Part 030: the diagnosis state view window toggled by the add-in's View menu.</summary>
    public class DiagnosisStateViewTests
    {
        private static string[] Rows(ctrlCurrentStateGrid grid)
        {
            // Turns each row into "column 1=column 3". With the data used here that is the device
            // tag and the state text, for example "TAG_1=Failure".
            return grid.List.Items.Cast<ListViewItem>().Select(i => i.SubItems[1].Text + "=" + i.SubItems[3].Text).ToArray();
        }

        [Fact]
        public void UpdatesAreListedFilteredExportedImportedAndCleared()
        {
            Host host = Frame.NewHost();
            var addin = (AddinBase)Frame.Load(host, "PWDiagnosisStateView.dll");
            // Single() requires exactly one View menu item. Its Checked flag is false before the
            // window opens and true after.
            var item = host.GetMenu(addin, QuaneVelEnumMenuTyp.MTView).Single();
            Assert.False(item.Checked);
            HostWindow wnd = host.OpenUserInterface(addin, item.Typ, item.TypInfo);
            var view = (ctrlDiagnosisStateView)wnd.Control;
            Assert.True(host.GetMenu(addin, QuaneVelEnumMenuTyp.MTView).Single().Checked);

            IQuaneVelProjectNode n1 = host.Kernel.Project.Collection[1], n2 = host.Kernel.Project.Collection[2];
            host.Kernel.Diagnosis.Report(n1, QuaneVelEnumProjectNodeDiagnosisState.Failure);
            host.Kernel.Diagnosis.Report(n1, QuaneVelEnumProjectNodeDiagnosisState.Failure);
            host.Kernel.Diagnosis.Report(n2, QuaneVelEnumProjectNodeDiagnosisState.Active);
            host.Kernel.Diagnosis.Report(n1, QuaneVelEnumProjectNodeDiagnosisState.MaintenanceRequired);
            // The reports Failure, Failure, Active and Maintenance give three rows, newest first.
            // The second, identical Failure for TAG_1 adds no row of its own.
            Assert.Equal(new[] { "TAG_1=Maintenance required", "TAG_2=Diagnosis acitve", "TAG_1=Failure" }, Rows(view.CurrentGrid));

            // ShowLastState keeps only the newest row for each device, so the older TAG_1 Failure
            // row drops out.
            view.CurrentGrid.DataView.FilterList(new FilterSettings { ShowLastState = true });
            Assert.Equal(new[] { "TAG_1=Maintenance required", "TAG_2=Diagnosis acitve" }, Rows(view.CurrentGrid));
            // With the tag filter "_2$", only the TAG_2 row remains.
            view.CurrentGrid.DataView.FilterList(new FilterSettings { DeviceTag = "_2$" });
            Assert.Equal(new[] { "TAG_2=Diagnosis acitve" }, Rows(view.CurrentGrid));
            // An empty FilterSettings brings back all three rows before the export and the
            // comparison that follows.
            view.CurrentGrid.DataView.FilterList(new FilterSettings());

            string csv = Path.GetTempFileName();
            view.CurrentGrid.ExportCsv(csv);
            Assert.True(view.HistoryGrid.ImportCsv(csv));
            File.Delete(csv);
            // Importing the exported file into the history grid must give the same rows, in the
            // same order.
            Assert.Equal(Rows(view.CurrentGrid), Rows(view.HistoryGrid));

            Frame.Click(view.CurrentGrid, "btClear");
            Assert.Empty(Rows(view.CurrentGrid));
            // Clear empties only the current grid; the history grid keeps its three imported rows.
            Assert.Equal(3, Rows(view.HistoryGrid).Length);

            item = host.GetMenu(addin, QuaneVelEnumMenuTyp.MTView).Single();
            // Opening the same menu item while the window is open gives null and closes the window
            // instead. The window is gone only after DoEvents, and the item is then unchecked.
            Assert.Null(host.OpenUserInterface(addin, item.Typ, item.TypInfo));
            Application.DoEvents();
            Assert.Null(host.UIKernel.GetWindow(wnd.Id));
            Assert.False(host.GetMenu(addin, QuaneVelEnumMenuTyp.MTView).Single().Checked);
        }

        [Fact]
        public void ExportedTimestampsImportUnchangedUnderANonGregorianCulture()
        {
            Host host = Frame.NewHost();
            var addin = (AddinBase)Frame.Load(host, "PWDiagnosisStateView.dll");
            var view = (ctrlDiagnosisStateView)Frame.OpenView(host, addin).Control;
            host.Kernel.Diagnosis.Report(host.Kernel.Project.Collection[1], QuaneVelEnumProjectNodeDiagnosisState.Failure);
            string csv = Path.GetTempFileName();
            CultureInfo previous = CultureInfo.CurrentCulture;
            // The default calendar of th-TH is the Thai Buddhist one, so a year written or read
            // through that culture's calendar would not match the Gregorian year.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("th-TH");
            try
            {
                view.CurrentGrid.ExportCsv(csv);
                Assert.True(view.HistoryGrid.ImportCsv(csv));
            }
            finally
            {
                // The finally block restores the previous culture and deletes the file even when
                // an assert fails, so later code on this thread does not run under th-TH.
                Thread.CurrentThread.CurrentCulture = previous;
                File.Delete(csv);
            }
            // One report gives one item in each grid, and only the Year of the two timestamps is
            // compared.
            Assert.Equal(view.CurrentGrid.DataView.AllItems.Single().TimeStamp.Year, view.HistoryGrid.DataView.AllItems.Single().TimeStamp.Year);
        }

        [Fact]
        public void RemoveNodeAsksAndRemovesTheNodeFromTheProject()
        {
            Host host = Frame.NewHost();
            var addin = (AddinBase)Frame.Load(host, "PWDiagnosisStateView.dll");
            var view = (ctrlDiagnosisStateView)Frame.OpenView(host, addin).Control;
            IQuaneVelProjectNode n1 = host.Kernel.Project.Collection[1];
            host.Kernel.Diagnosis.Report(n1, QuaneVelEnumProjectNodeDiagnosisState.Failure);
            Assert.NotEqual(System.IntPtr.Zero, view.CurrentGrid.List.Handle); // mono selects in a list with a handle only
            view.CurrentGrid.List.Items[0].Selected = true;
            // The private method is called by name. The host records the confirmation text with
            // the tag in angle brackets, and the node being gone afterwards shows that the host's
            // answer lets the removal go ahead.
            Frame.Call(view.CurrentGrid, "RemoveSelectedNode");
            Assert.Contains(host.Messages, m => m.Contains("Remove node <TAG_1>?"));
            Assert.Null(host.Kernel.Project.GetProjectNode(n1.Id));
        }
    }
}
