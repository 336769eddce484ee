/*
 * Checks the project store that FdtDeviceObject exposes as DbAdapter, whose contents live in a
 * PersistentDataItem tree passed in through SetPersistentData. Opening a second device on the same
 * tree shows what the first one saved. Records must be locked before each save, and locks nest per
 * process. Tables, the DTM catalogue with its icons, and the upgrade of a tree without an adapter
 * version marker are checked in turn. Each test instance works in its own temporary folder, which
 * is deleted on Dispose.
 */
using System;
using System.Collections.ObjectModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using FrameHost;
using OEMFDTContainer.Runtime;
using OEMFDTContainer.Runtime.Callbacks;
using PWDO_FDT.DbAdapter.Exceptions;
using Xunit;

namespace DbAdapter.Tests
{
    /// <summary>The runtime's project store (012) as the frame's FDT device object binds it to the project tree.</summary>
    public class ProjectStoreTests : IDisposable
    {
        /// <summary>
        /// A GUID-named folder per test instance keeps the catalog file of other runs apart.
        /// </summary>
        private readonly string m_Dir = Path.Combine(Path.GetTempPath(), "dbadapter-" + Guid.NewGuid().ToString("N"));
        private readonly Host m_Host;
        private readonly UserInformation m_User = new UserInformation();

        public ProjectStoreTests()
        {
            Directory.CreateDirectory(m_Dir);
            m_Host = new Host(m_Dir) { ShowWindows = false };
        }

        public void Dispose()
        {
            Directory.Delete(m_Dir, true);
        }

        /// <summary>
        /// Each call builds a new device object on the given tree. Two calls on one tree therefore
        /// act as closing and reopening the project.
        /// </summary>
        private FdtDeviceObject Open(PersistentDataItem tree)
        {
            var device = new FdtDeviceObject(m_Host, new PersistenceRuntimeFrame(TextWriter.Null), Path.Combine(m_Dir, "Catalog", "DtmCatalog.xml"));
            device.SetPersistentData(tree);
            return device;
        }

        /// <summary>
        /// Locks the record and returns it, so calls can be chained. The test fails if Lock returns
        /// false.
        /// </summary>
        private T Locked<T>(T record) where T : IDBRecord2
        {
            UserInformation lockedBy;
            Assert.True(record.Lock(m_User, out lockedBy));
            return record;
        }

        [Fact]
        public void ProjectSavedInTheTreeIsLoadedByTheNextAdapter()
        {
            var tree = new PersistentDataItem("PWDO_FDT");
            Guid format = Guid.NewGuid();
            // The first device is disposed before the second opens. The second therefore reads
            // only what the first left in the tree and folder, not its live objects.
            using (var device = Open(tree))
            {
                IDBAdapter2 store = device.DbAdapter;
                IProjectRecord2 project = Locked(store.CreateNewProjectRecord("P", m_User));
                project.SaveEngineeringData(new byte[] { 1, 2 });
                project.SaveCustomAttributes("<A/>");
                IDTMRecord2 dtm = Locked(project.DTMTable.Add("D1"));
                dtm.SaveEngineeringData(new byte[] { 3 });
                dtm.SaveCustomAttributes("<D/>");
                // The instance data set is locked before its FormatId is set. The record added to
                // it is then written while that lock is held.
                Locked(dtm.InstanceData).FormatId = format;
                IDTMInstanceDataRecord record = dtm.InstanceData.AddRecord("K");
                record.WriteData(new byte[] { 4 });
                record.Descriptor = "desc";
                Locked(project.TopologyTable.Add("N1")).SaveEngineeringData(new byte[] { 5 });
            }

            using (var device = Open(tree))
            {
                UserInformation[] others;
                // Loading is done with read-only access and without taking a lock. The others
                // array receives users reported for the project.
                IProjectRecord2 project = device.DbAdapter.GetProjectRecord("P", m_User, DataAccessModeEnum.ReadOnly, out others);
                Assert.Equal(new byte[] { 1, 2 }, project.LoadEngineeringData());
                Assert.Equal("<A/>", project.LoadCustomAttributes());
                IDTMRecord2 dtm = project.DTMTable["D1"];
                Assert.Equal(1, project.DTMTable.Count());
                Assert.Equal(new byte[] { 3 }, dtm.LoadEngineeringData());
                Assert.Equal("<D/>", dtm.LoadCustomAttributes());
                Assert.Equal(format, dtm.InstanceData.FormatId);
                Assert.Equal(new byte[] { 4 }, dtm.InstanceData["K"].ReadData());
                Assert.Equal("desc", dtm.InstanceData["K"].Descriptor);
                Assert.Equal(new byte[] { 5 }, project.TopologyTable["N1"].LoadEngineeringData());
                // Saving has marked the tree with adapter version "1".
                Assert.Equal("1", tree.GetItem("DBADAPTERVERSION").Value);
            }
        }

        [Fact]
        public void SavingWithoutLockIsRefusedAndLocksCountPerProcess()
        {
            using (var device = Open(new PersistentDataItem("PWDO_FDT")))
            {
                IProjectRecord2 project = device.DbAdapter.CreateNewProjectRecord("P", m_User);
                Assert.Throws<DataRecordNotLockedException>(() => project.SaveEngineeringData(new byte[] { 1 }));

                // Two nested locks need two unlocks. After the first Unlock the project is still
                // locked. After the second it is not, and saving is refused again.
                Locked(Locked(project));
                project.Unlock();
                Assert.True(project.IsLocked);
                project.Unlock();
                Assert.False(project.IsLocked);
                Assert.Throws<DataRecordNotLockedException>(() => project.SaveCustomAttributes("<A/>"));
            }
        }

        [Fact]
        public void TablesRefuseDuplicatesAndLockedRemovalAndReportMissingKeys()
        {
            using (var device = Open(new PersistentDataItem("PWDO_FDT")))
            {
                IProjectRecord2 project = Locked(device.DbAdapter.CreateNewProjectRecord("P", m_User));
                // The second Add with the same key throws. Removing the record is refused while
                // the record itself is locked and allowed once it is unlocked.
                IDTMRecord2 dtm = project.DTMTable.Add("D1");
                Assert.Throws<AddDTMRecordException>(() => project.DTMTable.Add("D1"));
                Locked(dtm);
                Assert.Throws<RemoveLockedRecordException>(() => project.DTMTable.RemoveDTM("D1"));
                dtm.Unlock();
                project.DTMTable.RemoveDTM("D1");
                Assert.Throws<KeyNotFoundException>(() => project.DTMTable["D1"]);
                // The exception name is fully qualified because using System also brings
                // System.IndexOutOfRangeException into scope. An index into the empty topology
                // table throws the store's own type.
                Assert.Throws<PWDO_FDT.DbAdapter.Exceptions.IndexOutOfRangeException>(() => project.TopologyTable[0]);
            }
        }

        [Fact]
        public void CatalogueAndItsIconsAreSavedAndLoaded()
        {
            using (var device = Open(new PersistentDataItem("PWDO_FDT")))
            {
                IDTMCatalogRecord2 catalogue = device.DbAdapter.GetDtmCatalogRecord();
                // One icon is built from a system icon and wrapped in the read-only collection
                // that SaveIcons takes.
                var icons = new ReadOnlyCollection<DTMCatalogIcon>(new[] { new DTMCatalogIcon(Guid.NewGuid(), "Dev", SystemIcons.Information) });
                // Both saves are refused while the catalogue is unlocked.
                Assert.Throws<DataRecordNotLockedException>(() => catalogue.Save("<C/>"));
                Assert.Throws<DataRecordNotLockedException>(() => catalogue.SaveIcons(icons));

                Locked(catalogue).Save("<C/>");
                catalogue.SaveIcons(icons);

                Assert.Equal("<C/>", catalogue.Load());
                DTMCatalogIcon loaded = Assert.Single(catalogue.LoadIcons());
                Assert.Equal(icons[0].TypeInfoId, loaded.TypeInfoId);
                Assert.Equal("Dev", loaded.Id);
                // The loaded icon is compared by size, not by reference.
                Assert.Equal(icons[0].Icon.Size, loaded.Icon.Size);
                catalogue.ClearAllIcons();
                Assert.Empty(catalogue.LoadIcons());
            }
        }

        [Fact]
        public void CatalogueIconWithoutImageLeavesTheOtherIconsLoadable()
        {
            using (var device = Open(new PersistentDataItem("PWDO_FDT")))
            {
                IDTMCatalogRecord2 catalogue = Locked(device.DbAdapter.GetDtmCatalogRecord());
                Guid type = Guid.NewGuid();
                // Both icons share one type id. The one with a null image is left out, while the
                // other still loads.
                catalogue.SaveIcons(new ReadOnlyCollection<DTMCatalogIcon>(new[] { new DTMCatalogIcon(type, "Missing", null), new DTMCatalogIcon(type, "Dev", SystemIcons.Information) }));
                Assert.Equal("Dev", Assert.Single(catalogue.LoadIcons()).Id);
            }
        }

        [Fact]
        public void TreeWithoutAdapterVersionIsUpgradedThroughTheHiddenConverter()
        {
            // Without engineering data nothing is converted and the marker stays "0".
            var empty = new PersistentDataItem("PWDO_FDT");
            // A tree holding only a topology table has no engineering data. Opening it still
            // writes the marker "0".
            empty.AddItem("TopologyTable");
            Open(empty).Dispose();
            Assert.Equal("0", empty.GetItem("DBADAPTERVERSION").Value);

            // With engineering data the conversion starts at 040's reflection factory, whose
            // assembly and type names are hidden strings: the path stops there.
            var old = new PersistentDataItem("PWDO_FDT");
            old.AddItem("ENGINEERINGDATA", new byte[] { 1 });
            // ThrowsAny accepts any IOException subtype. The marker is still "0" afterwards.
            Assert.ThrowsAny<IOException>(() => Open(old));
            Assert.Equal("0", old.GetItem("DBADAPTERVERSION").Value);
        }
    }
}
