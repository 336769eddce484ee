/*
 * Tests DownloadManager and TreeBuilder against the server from FinderServerFixture. The tests
 * cover paged and filtered listing, downloading and extracting IODD zip archives, the 404 case,
 * the async listing, and the tree's grouping and filters. The nested Environment is the
 * IEnvironment the client reads URLs, the API key header, folders and the archive naming pattern
 * from. It also collects logged errors so a test can check them. IoddsOf turns the variant list
 * into one IoddEntry per IODD, which the download calls take.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using DradeNia.DDFinderClient;
using Xunit;

namespace Configurator.Tests
{
    /// <summary>
    /// The IODDfinder client (005) against the IODDfinder stand-in.
    /// </summary>
    [Collection("Configurator")]
    public class FinderClientTests : IClassFixture<FinderServerFixture>
    {
        private readonly FinderServerFixture _server;
        /// <summary>
        /// Built anew for each test, so Errors holds only that test's entries.
        /// </summary>
        private readonly Environment _environment;

        public FinderClientTests(FinderServerFixture server)
        {
            _server = server;
            _environment = new Environment(server);
        }

        [Fact]
        public void ListsTheWholeCatalogueOverAllPages()
        {
            // The request counter is shared with the other tests of the fixture, so only the
            // difference is checked.
            int requestsBefore = _server.Server.RequestCount;
            var progress = new List<ProgressInfo>();

            // A null filter lists the whole catalogue; progress.Add collects every progress
            // report.
            List<DeviceVariantEntry> entries = new DownloadManager(_environment).DownloadIoddInfo(null, progress.Add);

            // 5 variants in 3 IODDs, 2 per page: 3 pages.
            Assert.Equal(5, entries.Count);
            // Five variants at two per page need three page requests.
            Assert.Equal(3, _server.Server.RequestCount - requestsBefore);
            Assert.Equal(new[] { "TS-100", "TS-200", "TV-1" }, entries.Select(e => e.ProductId).Distinct().OrderBy(p => p));
            Assert.Equal(new DateTime(2019, 3, 1), entries.Single(e => e.ProductId == "TV-1").UploadDateTime);
            // The callback is expected six times for this three-page list.
            Assert.Equal(6, progress.Count);
        }

        [Fact]
        public void FilteredListHoldsOnlyTheMatchingDevice()
        {
            // Only the two filter fields set here are sent.
            var filter = new DownloadIoddInfoFilter { VendorId = "888", ProductName = "Test Valve" };

            List<DeviceVariantEntry> entries = new DownloadManager(_environment).DownloadIoddInfo(filter, null);

            // The query names the set fields in order, and the space in the value is encoded as
            // %20.
            Assert.Equal("vendorId=888&productName=Test%20Valve", filter.GetFilterQuery());
            Assert.Equal("TV-1", Assert.Single(entries).ProductId);
        }

        [Fact]
        public void DownloadsOneIoddZipAndExtractsIt()
        {
            var manager = new DownloadManager(_environment);
            // V1.1 picks a single IODD out of the one-per-IODD list.
            IoddEntry entry = IoddsOf(manager.DownloadIoddInfo(null, null)).Single(e => e.VersionString == "V1.1");

            string zip = manager.DownloadSingleIoddZipArchive(entry);

            // The file name fills ZipArchiveNameFormatString: {0} vendor name, {1} vendor id 888,
            // {2} device id 4711, {3} 1.1, {4} V1.1.
            Assert.Equal("Embedded Hardware Robotics(888)-Device(4711)-DradeNiaRev1.1-V1.1.zip", Path.GetFileName(zip));
            // true has the archive deleted once it is extracted, as the next assertion checks.
            string folder = manager.ExtractFilesFromIoddZipArchive(zip, true);
            Assert.False(File.Exists(zip));
            Assert.True(File.Exists(Path.Combine(folder, "EHR-TestSensor-20210601-IODD1.1.xml")));
        }

        [Fact]
        public void DownloadsAndExtractsSeveralIodds()
        {
            var manager = new DownloadManager(_environment);
            List<IoddEntry> entries = IoddsOf(manager.DownloadIoddInfo(null, null));

            IList<string> folders = manager.DownloadAndExtractMultipleIoddZipArchives(entries);

            Assert.Equal(3, folders.Count);
            // Three folders hold four XML files, so one archive carries two.
            Assert.Equal(4, folders.Sum(folder => Directory.GetFiles(folder, "*.xml").Length));
        }

        [Fact]
        public void DownloadOfAnUnknownIoddThrowsWithoutRetry()
        {
            var manager = new DownloadManager(_environment);
            IoddEntry entry = IoddsOf(manager.DownloadIoddInfo(null, null)).First();
            // An id the server does not know, so the download gets a 404.
            entry.IoddId = 999;

            var exception = Assert.Throws<WebException>(() => manager.DownloadSingleIoddZipArchive(entry));

            Assert.Equal(HttpStatusCode.NotFound, ((HttpWebResponse)exception.Response).StatusCode);
            // The failure is logged through the environment as well as thrown.
            Assert.Contains(_environment.Errors, e => e.Contains("404"));
        }

        [Fact]
        public void AsyncListReportsTheResultToTheCallback()
        {
            var done = new System.Threading.ManualResetEventSlim();
            List<DeviceVariantEntry> result = null;
            // Starts non-null, so Assert.Null passes only if the callback ran and reported no
            // exception.
            Exception error = new Exception("not called");

            // Filters by device id 815; the last argument passes no state.
            new DownloadManager(_environment).DownloadIoddInfoAsync(new DownloadIoddInfoFilter { DeviceId = "815" }, (list, exception) =>
            {
                result = list;
                error = exception;
                done.Set();
            }, null);

            // The callback must arrive within thirty seconds.
            Assert.True(done.Wait(TimeSpan.FromSeconds(30)));
            Assert.Null(error);
            Assert.Single(result);
        }

        [Fact]
        public void TreeGroupsByVendorDeviceAndHidesWhatTheFiltersExclude()
        {
            var tree = new TreeBuilder(new DownloadManager(_environment).DownloadIoddInfo(null, null));
            // null clears the filter at that level.
            tree.SetFilter(TreeLevel.Values.DradeNiaVersion, null);
            tree.SetFilter(TreeLevel.Values.Device, null);
            TreeItem vendor = Assert.Single(tree.Root.Children);
            Assert.Equal(3, vendor.NumberOfIodds);
            // The device whose node has a single child shows both product names joined by " / ".
            Assert.Contains("Test Sensor 100 / Test Sensor 200", vendor.Children.First(device => device.Children.Count() == 1).Text);

            try
            {
                tree.SetFilter(TreeLevel.Values.Vendor, "^Emb");
                tree.SetFilter(TreeLevel.Values.Device, "815");

                vendor = Assert.Single(tree.Root.Children);
                Assert.Equal(1, vendor.NumberOfIodds);
                // Ordering by !hidden puts hidden devices first: one device is hidden by the 815
                // filter and one stays visible.
                Assert.Equal(new[] { true, false }, vendor.Children.Select(device => device.IsHidden).OrderBy(hidden => !hidden));
                // The filter built from the tree carries the device filter's value.
                Assert.Equal("815", tree.CreateDownloadIoddInfoFilter().DeviceId);
            }
            finally
            {
                // Filters are cleared again even when an assertion failed.
                tree.SetFilter(TreeLevel.Values.Vendor, null);
                tree.SetFilter(TreeLevel.Values.Device, null);
            }
        }

        /// <summary>
        /// One download entry per IODD, as the tree's IODD list mode gives them.
        /// </summary>
        internal static List<IoddEntry> IoddsOf(List<DeviceVariantEntry> entries)
        {
            // UseIoddListMode is set before Root is read, so the root's children are IODDs, each
            // holding its IoddEntry.
            return new TreeBuilder(entries) { UseIoddListMode = true }.Root.Children.Select(item => item.IoddEntry).ToList();
        }

        /// <summary>
        /// Serves the server fixture's URLs and per-thread folders to the client, and keeps the
        /// errors it logs.
        /// </summary>
        private sealed class Environment : IEnvironment
        {
            private readonly FinderServerFixture _server;

            public Environment(FinderServerFixture server)
            {
                _server = server;
            }

            public List<string> Errors { get; } = new List<string>();

            public bool LogDownloadedIoddInfo
            {
                get { return true; }
            }

            public ISynchronizeInvoke Synchronizer
            {
                get { return null; }
            }

            public void LogError(string message, string details = null)
            {
                // The lock stops two threads from adding to the list at the same time.
                lock (Errors)
                    Errors.Add(message + " " + details);
            }

            /// <summary>
            /// Messages are dropped; only errors are kept.
            /// </summary>
            public void LogMessage(string message, string details)
            {
            }

            public string DownloadIoddInfoUrlFormatString
            {
                get { return _server.ListUrl; }
            }

            public string DownloadFilteredIoddInfoUrlFormatString
            {
                get { return _server.FilteredListUrl; }
            }

            public string DownloadIoddZipArchiveUrlFormatString
            {
                get { return _server.ZipUrl; }
            }

            public Tuple<string, string> XapiKey
            {
                // The header name and value the client sends with its requests.
                get { return Tuple.Create("X-API-KEY", "YOUR-API-KEY"); }
            }

            public string ZipArchiveDownloadFolderPath
            {
                // The folder is named after the current thread's id, so downloads on different
                // threads use different folders.
                get { return Path.Combine(_server.Folder, "download-" + System.Threading.Thread.CurrentThread.ManagedThreadId); }
            }

            public string ZipArchiveNameFormatString
            {
                get { return "{0}({1})-Device({2})-DradeNiaRev{3}-{4}.zip"; }
            }

            public string ExtractBaseFolderPath
            {
                // Archives are extracted into the same folder they were downloaded to.
                get { return ZipArchiveDownloadFolderPath; }
            }
        }
    }
}
