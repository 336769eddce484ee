/*
 * Runs the configurator's command line the way Program runs it, then checks the return value and
 * the files left behind. -set must leave the DTM settings file; -ADD, -ADDZIP, -ADDALL, -ADDFIN
 * and -DELETE must leave the IODD folders. ConfiguratorFixture points every folder and finder URL
 * into its temp folder, and the constructor empties the IODD folder before each test. Run resets
 * Program.ReturnValue, then lets CommandLine read the global options before it runs the command.
 * The shared collection keeps these tests from running at the same time as the other Configurator
 * tests that use Program.Settings.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using DradeNia.GenericDeviceDTM.Configurator;
using DradeNia.GenericDeviceDTM.Configurator.UserInteraction;
using Xunit;

namespace Configurator.Tests
{
    /// <summary>
    /// The configurator's command line (013), run as Main runs it; -SILENT keeps every dialog
    /// closed. WinForms parts need DISPLAY (an Xvfb server).
    /// </summary>
    [Collection("Configurator")]
    public class CommandLineTests : IClassFixture<ConfiguratorFixture>
    {
        private readonly ConfiguratorFixture _fixture;

        public CommandLineTests(ConfiguratorFixture fixture)
        {
            _fixture = fixture;
            // xUnit creates a new instance for each test, so every test starts with no IODDs
            // installed.
            if (Directory.Exists(fixture.IoddFolder))
                Directory.Delete(fixture.IoddFolder, true);
        }

        internal static int Run(params string[] args)
        {
            // Reset so a -1 left by an earlier call is not read as this call's result.
            Program.ReturnValue = 0;
            // Global options such as -SILENT are read before RunCommand, which then runs the
            // command with no parent window.
            CommandLine.InitializeGlobalProperties(args);
            CommandLine.RunCommand(null, args);
            return Program.ReturnValue;
        }

        private string Installed(string vendorId, string deviceFolder)
        {
            // Installed IODDs live in vendor id / device folder, e.g. 888/4711-IODD1.1.
            string folder = Path.Combine(_fixture.IoddFolder, vendorId, deviceFolder);
            // Returns null for a missing folder, else the file names sorted ordinally and joined
            // by commas. The '-' of "-de.xml" (0x2D) sorts before the '.' of ".xml" (0x2E), so the
            // language file comes first.
            return Directory.Exists(folder) ? string.Join(",", Directory.GetFiles(folder).Select(Path.GetFileName).OrderBy(f => f, StringComparer.Ordinal)) : null;
        }

        private string Copy(params string[] dataFiles)
        {
            // A new folder per call, so inputs of different tests never mix.
            string folder = Path.Combine(_fixture.Folder, "in-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            foreach (string file in dataFiles)
                File.Copy(Path.Combine(FinderServerFixture.DataFolder, file), Path.Combine(folder, file));
            return folder;
        }

        [Fact]
        public void SetWritesTheGivenDtmSettings()
        {
            // The fixture set this path into its temp folder.
            string file = Program.Settings.DTMConfigSettingsFile;

            // Two key=value pairs after the -set command.
            Assert.Equal(0, Run("-set", "-SILENT", "CommunicationManager.VariablesSynchronizationInterval=700", "TreeListRow.ForceTextEditorForReadonlyVariables=true"));

            // ToDictionary throws on a repeated key, so the file must hold each key once.
            var values = XDocument.Load(file).Descendants("add").ToDictionary(e => (string)e.Attribute("key"), e => (string)e.Attribute("value"));
            Assert.Equal("700", values["CommunicationManager.VariablesSynchronizationInterval"]);
            Assert.Equal("true", values["TreeListRow.ForceTextEditorForReadonlyVariables"]);
            // A setting not named on the command line is still present in the file, here with 10.
            Assert.Equal("10", values["ConnectionController.ReconnectInterval"]);
        }

        /// <summary>
        /// Each row must end with -1: an unknown setting, a setting without '=', -HVO with -SET,
        /// '888' with no device id, a device that is not installed, two commands at once, two
        /// folders for -ADDALL, an unknown finder filter, and no command at all.
        /// </summary>
        [Theory]
        [InlineData("-SET", "-SILENT", "NoSuch.Setting=1")]
        [InlineData("-SET", "-SILENT", "ConnectionController.ReconnectInterval")]
        [InlineData("-SET", "-SILENT", "-HVO", "ConnectionController.ReconnectInterval=5")]
        [InlineData("-DELETE", "-SILENT", "888")]
        [InlineData("-DELETE", "-SILENT", "888,4711")]
        [InlineData("-ADD", "-DELETE", "-SILENT", "888,4711")]
        [InlineData("-ADDALL", "-SILENT", "a", "b")]
        [InlineData("-ADDFIN", "-SILENT", "color=blue")]
        [InlineData("-SILENT")]
        public void WrongCallEndsWithMinusOne(params string[] args)
        {
            Assert.Equal(-1, Run(args));
        }

        [Fact]
        public void HelpPrintsTheSyntax()
        {
            var output = new StringWriter();
            // Console output is redirected to capture the help text and put back in finally, even
            // if Run throws.
            TextWriter console = Console.Out;
            Console.SetOut(output);
            try
            {
                Assert.Equal(0, Run("-HELP"));
            }
            finally
            {
                Console.SetOut(console);
            }
            Assert.Contains("-ADDFIN", output.ToString());
        }

        [Fact]
        public void AddInstallsIoddsWithTheirLanguageFiles()
        {
            // A sensor IODD with its German language file, and a valve IODD, from the same vendor.
            string folder = Copy("EHR-TestSensor-20200101-IODD1.1.xml", "EHR-TestSensor-20200101-IODD1.1-de.xml", "EHR-TestValve-20190301-IODD1.0.1.xml");

            Assert.Equal(0, Run("-ADD", "-SILENT", folder));

            // The language file is installed next to its IODD in the device's folder.
            Assert.Equal("EHR-TestSensor-20200101-IODD1.1-de.xml,EHR-TestSensor-20200101-IODD1.1.xml", Installed("888", "4711-IODD1.1"));
            Assert.Equal("EHR-TestValve-20190301-IODD1.0.1.xml", Installed("888", "815-IODD1.0.1"));
        }

        [Fact]
        public void DeleteRemovesTheInstalledDevice()
        {
            // The valve is installed first so that the delete has something to remove.
            Assert.Equal(0, Run("-ADDZIP", "-SILENT", Path.Combine(_fixture.Finder.ZipFolder, "EHR-TestValve-20190301-IODD1.0.1.zip")));

            Assert.Equal(0, Run("-DELETE", "-SILENT", "888,815"));

            // Deleting the vendor's only device removes the vendor folder too.
            Assert.False(Directory.Exists(Path.Combine(_fixture.IoddFolder, "888")));
        }

        [Fact]
        public void HigherVersionOnlyKeepsTheNewerIodd()
        {
            string zips = _fixture.Finder.ZipFolder;

            // With -HVO, the newer IODD goes in, and the older one is then refused with -1 while
            // the newer file stays.
            Assert.Equal(0, Run("-ADDZIP", "-SILENT", "-HVO", Path.Combine(zips, "EHR-TestSensor-20210601-IODD1.1.zip")));
            Assert.Equal(-1, Run("-ADDZIP", "-SILENT", "-HVO", Path.Combine(zips, "EHR-TestSensor-20200101-IODD1.1.zip")));
            Assert.Equal("EHR-TestSensor-20210601-IODD1.1.xml", Installed("888", "4711-IODD1.1"));

            // Without -HVO the older IODD is installed, and the folder then holds only its files.
            Assert.Equal(0, Run("-ADDZIP", "-SILENT", Path.Combine(zips, "EHR-TestSensor-20200101-IODD1.1.zip")));
            Assert.Equal("EHR-TestSensor-20200101-IODD1.1-de.xml,EHR-TestSensor-20200101-IODD1.1.xml", Installed("888", "4711-IODD1.1"));
            // The source zip is left where it was.
            Assert.True(File.Exists(Path.Combine(zips, "EHR-TestSensor-20200101-IODD1.1.zip")));
        }

        [Fact]
        public void AddAllTakesTheFolderAndItsZipArchives()
        {
            string folder = Copy("EHR-TestValve-20190301-IODD1.0.1.xml");
            // The zip is copied in under another name; -ADDALL must still take it from the folder.
            File.Copy(Path.Combine(_fixture.Finder.ZipFolder, "EHR-TestSensor-20210601-IODD1.1.zip"), Path.Combine(folder, "sensor.zip"));

            Assert.Equal(0, Run("-ADDALL", "-SILENT", folder));

            Assert.NotNull(Installed("888", "815-IODD1.0.1"));
            Assert.Equal("EHR-TestSensor-20210601-IODD1.1.xml", Installed("888", "4711-IODD1.1"));
        }

        [Fact]
        public void AddFromFinderDownloadsAndInstallsTheFoundIodds()
        {
            // Each name=value argument becomes a finder filter.
            Assert.Equal(0, Run("-ADDFIN", "-SILENT", "vendorId=888", "productName=Test Valve"));

            Assert.Equal("EHR-TestValve-20190301-IODD1.0.1.xml", Installed("888", "815-IODD1.0.1"));
            // The sensor does not match the filter, so it is not installed.
            Assert.Null(Installed("888", "4711-IODD1.1"));
        }
    }
}
