/*
 * Checks the update files that UpdateFiles.Publish writes: they must pass the XML schemas, load
 * into typed data objects, stay the same when saved and reloaded, keep elements the loader does
 * not model, and, when fetched from a server, pass the certificate check unless edited after
 * publishing. Each test instance owns a fresh temporary folder. The constructor sets the schema
 * path before any validation or load, and Dispose deletes the folder with everything in it.
 */
using System;
using System.IO;
using System.Linq;
using IxmeLix5;
using PWID.Enumerations;
using SOLRIREL.UpdateManager.Serializer;
using SOLRIREL.UpdateManager.Serializer.Classes.Data.DataFile;
using SOLRIREL.UpdateManager.Serializer.Classes.Data.DataItem;
using SOLRIREL.UpdateManager.Serializer.Classes.General;
using UpdateServer;
using Xunit;

namespace UpdateManager.Tests
{
    public class UpdateFileTests : IDisposable
    {
        /// <summary>
        /// The "N" format gives 32 hex digits with no hyphens, so each test instance gets a folder
        /// of its own.
        /// </summary>
        private readonly string m_Folder = Path.Combine(Path.GetTempPath(), "UpdateFileTests-" + Guid.NewGuid().ToString("N"));

        public UpdateFileTests()
        {
            // The schema path is a static setting, and the validation below reads it.
            Statics.XsdPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "XmlSchemas");
        }

        public void Dispose()
        {
            Directory.Delete(m_Folder, true);
        }

        [Fact]
        public void InstallFileWithComponentDtmAndCatalogueNodeReadsBackEqual()
        {
            // The address is only written into the published files; this test opens no connection
            // to it.
            UpdateFiles.Publish(m_Folder, "http://127.0.0.1:1/");
            string file = Path.Combine(m_Folder, "install.pwupd");

            // The validator returns the problems it found, so an empty result means the file
            // matches its schema.
            Assert.Empty(clsXsdValidate.FactoryValidateXmlFile<clsDataFileInstallItem>(file));
            var loaded = clsDataFileBase.FactoryLoadFromFile<clsDataFileInstallItem>(file);
            clsDataItemInstallItem item = loaded.InstallItem;
            // Joining the install type, stub and package address with '|' lets one assert check
            // all three; the address is the base passed to Publish plus the package name.
            Assert.Equal("ZIP|setup.exe|http://127.0.0.1:1/ExampleDtm.zip", item.Install.InstallFileType + "|" + item.Install.Stub + "|" + item.Install.File.Address);
            Assert.Equal(QuaneVelEnumUpdateInfoType.Device, item.Component.Type);
            var node = item.Component.GetItems<clsDataItemDtm>().Single().GetItems<clsDataItemCatalogueNode>().Single();
            Assert.Equal("Example device", node.Name);
            // Only the opening of the DeviceType fragment stored in DeviceTypeId is checked.
            Assert.StartsWith("<DeviceType id=\"42\"", node.DeviceTypeId);

            // Saved again and read back, the file stays the same.
            string again = Path.Combine(m_Folder, "again.pwupd"), third = Path.Combine(m_Folder, "third.pwupd");
            // The second and third saves are compared instead of the source and the first save, so
            // the check is that saving a reloaded file is stable.
            loaded.SaveDataToFile(again, true);
            clsDataFileBase.FactoryLoadFromFile<clsDataFileInstallItem>(again).SaveDataToFile(third, true);
            Assert.Equal(File.ReadAllText(again), File.ReadAllText(third));
            Assert.Contains("CmdLine=\"/S /VERSION=1.2.0\"", File.ReadAllText(third));
        }

        [Fact]
        public void UnknownElementsAreKeptWhenAFileIsSavedAgain()
        {
            // Nothing is published here, so the folder must be created before writing; Dispose
            // would otherwise find no folder to delete.
            Directory.CreateDirectory(m_Folder);
            string file = Path.Combine(m_Folder, "server.pwupd"), again = Path.Combine(m_Folder, "again.pwupd"), third = Path.Combine(m_Folder, "third.pwupd");
            File.WriteAllText(file, "<PWUPDATEMANAGER FileVersion=\"1\"><SERVER Id=\"Local\"><CERTIFICATE>QUJD</CERTIFICATE><TEXT>Local server</TEXT>" +
                "<MIRROR Address=\"http://127.0.0.1:2/\" /><FILE Address=\"http://127.0.0.1:1/downloads.pwupd\" /></SERVER><NOTE>kept</NOTE></PWUPDATEMANAGER>");

            clsDataFileBase.FactoryLoadFromFile<clsDataFileServer>(file).SaveDataToFile(again, true);
            clsDataFileBase.FactoryLoadFromFile<clsDataFileServer>(again).SaveDataToFile(third, true);

            string text = File.ReadAllText(third);
            Assert.Equal(File.ReadAllText(again), text);
            // Splitting on the element and skipping the first piece leaves one piece per
            // occurrence, e.g. "a<NOTE>kept</NOTE>b" gives ["a","b"], then ["b"], so Assert.Single
            // proves each element survived exactly once.
            foreach (string element in new[] { "<MIRROR Address=\"http://127.0.0.1:2/\" />", "<NOTE>kept</NOTE>", "<CERTIFICATE>QUJD</CERTIFICATE>", "Local server" })
                Assert.Single(text.Split(new[] { element }, StringSplitOptions.None).Skip(1));
        }

        [Fact]
        public void ServerFileFromServerIsVerifiedAndAChangedOneIsRefused()
        {
            using (var server = new UpdateFileServer(m_Folder, 18766))
            {
                UpdateFiles.Publish(m_Folder, server.BaseAddress);
                var certificate = new clsCertificate(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "quanevel.crt")));

                var catalog = clsDataFileBase.FactoryLoadFromServer<clsDataFileServer>(server.BaseAddress + UpdateFiles.CatalogFile, certificate);
                Assert.Equal("Local update server", catalog.GetItem<clsDataItemServer>().Caption);

                string file = Path.Combine(m_Folder, UpdateFiles.CatalogFile);
                // Changing the caption after publishing must make the certificate check fail, and
                // ThrowsAny accepts any exception type.
                File.WriteAllText(file, File.ReadAllText(file).Replace("Local update server", "Other update server"));
                Assert.ThrowsAny<Exception>(() => clsDataFileBase.FactoryLoadFromServer<clsDataFileServer>(server.BaseAddress + UpdateFiles.CatalogFile, certificate));
            }
        }
    }
}
