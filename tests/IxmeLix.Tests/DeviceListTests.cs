/*
 * Tests the catalogue device list control on a form. One test fills it from the FrameHost
 * catalogue and drives selection, double-click, the check column and the find filter while
 * counting the events raised. The other saves the column layout to the registry and restores it.
 * Controls inside the list are found with a recursive Find, and CreateControl is called first so
 * that the control handles exist.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using IxmeLix.Catalogue.Classes;
using IxmeLix.Catalogue.Controls;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace IxmeLix.Tests
{
    public class DeviceListTests
    {
        /// <summary>
        /// Depth-first search: each child is checked, then its descendants, before the next
        /// sibling; returns null when no control of type T exists.
        /// </summary>
        private static T Find<T>(Control parent) where T : Control
        {
            foreach (Control c in parent.Controls)
            {
                var hit = c as T ?? Find<T>(c);
                if (hit != null) return hit;
            }
            return null;
        }

        [Fact]
        public void DeviceList_ShowsHostCatalogue_SelectsChecksFiltersAndCounts()
        {
            var host = new FrameHost.Host(AppDomain.CurrentDomain.BaseDirectory) { ShowWindows = false };
            // Each catalogue node is wrapped in a clsCatalogueItem; the assertions below expect
            // three.
            var items = host.Kernel.Catalogue.Collection.Select(n => new clsCatalogueItem(n)).ToList();
            using (var form = new Form())
            {
                var list = new ctrlDeviceList { Dock = DockStyle.Fill };
                form.Controls.Add(list);
                form.CreateControl();
                // The handlers are attached before SetMode and SetDeviceList, so the events raised
                // while loading are counted too.
                int selected = 0, dbl = 0, checkedchanged = 0, countchanged = 0;
                list.ItemSelected += (s, e) => selected++;
                list.ItemDblClicked += (s, e) => dbl++;
                list.ItemCheckedChanged += (s, e) => checkedchanged++;
                list.ItemCountChanged += (s, e) => countchanged++;

                list.SetMode(enumCtrlMode.CatalogueAdmin, true);
                list.SetDeviceList(items);
                // Loading the list selects an item, so ItemSelected has fired at least once.
                Assert.True(selected > 0);
                Assert.Equal(3, list.ItemCount);
                Assert.Equal(3, list.AllItemCount);

                list.SelectedItem = items[2].Node;
                Assert.Same(items[2].Node, list.SelectedItem);
                Assert.Same(items[2], list.SelectedCatalogueItem);

                var grid = Find<DataGridView>(list);
                // OnDoubleClick is protected, so reflection is used to raise the grid's
                // DoubleClick without mouse input.
                typeof(Control).GetMethod("OnDoubleClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(grid, new object[] { EventArgs.Empty });
                Assert.Equal(1, dbl);
                // Selecting item 2 again puts the grid's current cell on its row before the check
                // cell is edited.
                list.SelectedItem = items[2].Node;

                // the check column (first, shown in admin mode) marks the focused device
                Assert.True(grid.Columns[0].Visible);
                grid.Rows[grid.CurrentCell.RowIndex].Cells[0].Value = true;
                Assert.True(items[2].Checked);
                // Setting the cell through the grid updates the item's Checked and raises
                // ItemCheckedChanged exactly once.
                Assert.Equal(1, checkedchanged);

                // the protocols column shows the device's protocols; the find panel filters on it
                Find<TextBox>(list).Text = "io-link";
                Assert.Equal(1, list.ItemCount);
                Assert.Equal("Level Sensor", list.SelectedItem.Name);
                list.ResetFilter();
                Assert.Equal(3, list.ItemCount);
                // By the end, ItemCountChanged has fired three times.
                Assert.Equal(3, countchanged);
            }
        }

        [Fact]
        public void DeviceList_LayoutIsSavedToAndRestoredFromRegistry()
        {
            const string path = @"Software\IxmeLixTests\DeviceListLayout";
            using (var form = new Form())
            {
                var list = new ctrlDeviceList();
                form.Controls.Add(list);
                form.CreateControl();
                list.SetMode(enumCtrlMode.Catalogue, false);
                var grid = Find<DataGridView>(list);
                // The width is saved as 140, changed to 40, then restored, showing that
                // RestoreLayout applies the saved width instead of keeping the current one.
                grid.Columns["gridColVendor"].Width = 140;
                list.SaveLayout(path);
                grid.Columns["gridColVendor"].Width = 40;
                list.RestoreLayout(path);
                Assert.Equal(140, grid.Columns["gridColVendor"].Width);
                // In Catalogue mode the check column stays hidden after the restore.
                Assert.False(grid.Columns["gridColChecked"].Visible);
            }
        }
    }
}
