/*
 * Runs the FDI add-in inside a FrameHost Host with windows hidden. Each test gets its own
 * temporary folder as current directory: the constructor creates it, and Dispose, which xUnit
 * calls after each test, restores the old directory and deletes the folder. InstallTool copies the
 * tool's files into a relative folder below it. The tests check that the menu entry appears only
 * once the tool is present, that packages are added, listed and removed, and that each listed
 * package is found at its own index.
 */
using System;
using System.IO;
using System.Linq;
using FrameHost;
using PWFDIAddin;
using PWID.Enumerations;
using Xunit;

namespace FdiAddin.Tests
{
    public class FdiAddinTests : IDisposable
    {
        private readonly string m_Folder = Path.Combine(Path.GetTempPath(), "FdiAddinTests-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Kept to restore the process-wide current directory after the test.
        /// </summary>
        private readonly string m_Previous = Environment.CurrentDirectory;

        public FdiAddinTests()
        {
            // Under mono the add-in's common program files folder is empty, so it finds the tool
            // under the current folder.
            Directory.CreateDirectory(m_Folder);
            Environment.CurrentDirectory = m_Folder;
        }

        public void Dispose()
        {
            Environment.CurrentDirectory = m_Previous;
            // Recursive, so the copied tool files and package files go with the folder.
            Directory.Delete(m_Folder, true);
        }

        private static void InstallTool()
        {
            // A relative path, resolved against the current directory set in the constructor.
            string tool = Path.Combine("FDT", "DTMs", "ZenbeFen", "iDTM-FDI QuaneVel");
            Directory.CreateDirectory(tool);
            foreach (string file in new[] { "idtm.exe", "Newtonsoft.Json.dll" })
                File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, file), Path.Combine(tool, file));
        }

        [Fact]
        public void MenuAppearsWithToolAndPackagesAreAddedListedAndRemoved()
        {
            var host = new Host(AppDomain.CurrentDomain.BaseDirectory) { ShowWindows = false };
            var addin = (clsPWFDIAddin)host.LoadAddin(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "PWFDIAddin.dll"));
            // Before the tool is installed the catalogue menu has no entries.
            Assert.Empty(host.GetMenu(addin, QuaneVelEnumMenuTyp.FDIDeviceCatalogue));

            InstallTool();
            Assert.Equal("Manage Package(s)", host.GetMenu(addin, QuaneVelEnumMenuTyp.FDIDeviceCatalogue).Single().Caption);

            File.WriteAllText("Sensor.fdix", "package");
            Assert.Single(addin.FdiPackage_Add(Path.GetFullPath("Sensor.fdix")).added);
            // A missing file is reported in the failed list with this error text instead of
            // throwing.
            Assert.Equal("Package file not found.", addin.FdiPackage_Add(Path.GetFullPath("Missing.fdix")).failed.Single().error);

            using (var packages = new FDIPackages(addin))
            {
                FDIPackage package = packages.PackageList.Single();
                Assert.Equal("Sensor", package.DeviceTypeName);
                Assert.Equal("1 Packages available.", packages.AdditionalInfo);

                package.IsChecked = true;
                packages.CommandRemovePackage.Execute(null);
                Assert.Empty(packages.PackageList);

                packages.CommandCloseUI.Execute(null);
                // Closing is expected to record a message naming the tool folder with backslash
                // separators.
                Assert.Contains(host.Messages, m => m.Contains(@"ZenbeFen\iDTM-FDI QuaneVel"));
            }
        }

        [Fact]
        public void EachListedPackageIsFoundAtItsOwnRow()
        {
            var host = new Host(AppDomain.CurrentDomain.BaseDirectory) { ShowWindows = false };
            var addin = (clsPWFDIAddin)host.LoadAddin(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "PWFDIAddin.dll"));
            InstallTool();
            foreach (string name in new[] { "Sensor.fdix", "Valve.fdix" })
            {
                File.WriteAllText(name, "package");
                addin.FdiPackage_Add(Path.GetFullPath(name));
            }

            using (var packages = new FDIPackages(addin))
            {
                // Both package files hold the same text, so IndexOf on the second row must still
                // return 1 and not match the first.
                Assert.Equal(1, packages.PackageList.IndexOf(packages.PackageList[1]));
            }
        }
    }
}
