/*
 * Builds a temporary folder of IODD zip archives from the test data and runs an IoddFinderServer
 * over it on a loopback port. It also exposes URL templates for the list, filtered list and zip
 * download endpoints. The constructor does all setup in a fixed order: create the folders, write
 * the zips, pick a port, then start the server. Dispose stops the server and then deletes the
 * whole temporary tree.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Sockets;
using IoddFinder;

namespace Configurator.Tests
{
    /// <summary>
    /// Zips each test IODD (with its language files) into a folder and serves it with the
    /// IODDfinder stand-in on a free port of 127.0.0.1, two list rows per page.
    /// </summary>
    public sealed class FinderServerFixture : IDisposable
    {
        public FinderServerFixture()
        {
            Folder = Path.Combine(Path.GetTempPath(), "IoddFinderTest-" + Guid.NewGuid().ToString("N"));
            ZipFolder = Path.Combine(Folder, "zips");
            Directory.CreateDirectory(ZipFolder);
            foreach (string iodd in Directory.GetFiles(DataFolder, "*.xml"))
            {
                string name = Path.GetFileNameWithoutExtension(iodd);
                // Files whose names end in "-de" get no zip of their own. The prefix glob below
                // still packs them into the zip of their base IODD.
                if (name.EndsWith("-de", StringComparison.Ordinal))
                    continue;
                using (ZipArchive zip = ZipFile.Open(Path.Combine(ZipFolder, name + ".zip"), ZipArchiveMode.Create))
                {
                    // The prefix match takes the IODD itself plus every file whose name starts
                    // with it. For name "A" that is "A.xml" and "A-de.xml".
                    foreach (string file in Directory.GetFiles(DataFolder, name + "*.xml"))
                        zip.CreateEntryFromFile(file, Path.GetFileName(file));
                }
            }
            // Binding port 0 lets the OS choose a free port. The listener is stopped at once so
            // the server can bind that port itself.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            BaseUrl = "http://127.0.0.1:" + port + "/";
            Server = new IoddFinderServer(ZipFolder, BaseUrl, 2);
            Server.Start();
        }

        public static string DataFolder
        {
            get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data"); }
        }

        public string Folder { get; }

        public string ZipFolder { get; }

        public string BaseUrl { get; }

        public IoddFinderServer Server { get; }

        /// <summary>
        /// {0} takes the page number for string.Format. The filtered form appends a raw query
        /// fragment as {1}.
        /// </summary>
        public string ListUrl
        {
            get { return BaseUrl + "api/drivers?page={0}"; }
        }

        public string FilteredListUrl
        {
            get { return BaseUrl + "api/drivers?page={0}&{1}"; }
        }

        public string ZipUrl
        {
            // {0} and {1} fill the vendor and IODD path segments of the zip to fetch.
            get { return BaseUrl + "api/vendors/{0}/iodds/{1}/files/zip"; }
        }

        public void Dispose()
        {
            Server.Dispose();
            Directory.Delete(Folder, true);
        }
    }
}
