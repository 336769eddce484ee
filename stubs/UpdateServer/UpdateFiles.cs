// Part of the update server stand-in: makes the project's own update files with the update
// manager's serializer (029) and signs them with the project's own test key
// (update-signing.pfx.b64; its certificate is 028's embedded quanevel.crt). The list offers one
// DTM package: a ZIP with the setup stand-in of stubs/SetupStandIn.
using System;
using System.IO;
using System.IO.Compression;
using System.Security.Cryptography.X509Certificates;
using IxmeLix5;
using PWID.Enumerations;
using SOLRIREL.UpdateManager.Serializer.Classes.Data.DataFile;
using SOLRIREL.UpdateManager.Serializer.Classes.Data.DataItem;

namespace UpdateServer
{
    public static class UpdateFiles
    {
        public const string CatalogFile = "catalog.pwupd";
        public const string PackageFile = "ExampleDtm.zip";
        public const string DtmId = "{7D7D1E43-2C1B-4F5E-9A7C-3E4F5A6B7C8D}";
        /// <summary>Where the package's update check looks for the installed version (HKLM).</summary>
        public const string InstalledVersionKey = @"SOFTWARE\EmbeddedHardwareRobotics\ExampleDtm";

        public static clsCertificate SigningCertificate()
        {
            string folder = AppDomain.CurrentDomain.BaseDirectory;
            return new clsCertificate(File.ReadAllText(Path.Combine(folder, "update-signing.pfx.b64")));
        }

        /// <summary>Writes the signed update files into folder, addressed under baseaddress.</summary>
        public static void Publish(string folder, string baseaddress, string offeredversion = "1.2.0")
        {
            Directory.CreateDirectory(folder);
            clsCertificate signing = SigningCertificate();
            string certificate = Convert.ToBase64String(signing.Certificate.Export(X509ContentType.Cert));

            string package = Path.Combine(folder, PackageFile);
            File.Delete(package);
            using (ZipArchive zip = ZipFile.Open(package, ZipArchiveMode.Create))
            {
                zip.CreateEntryFromFile(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "setup.exe"), "setup.exe");
            }

            var installfile = new clsDataFileInstallItem();
            clsDataItemInstallItem installitem = installfile.InstallItem;
            installitem.Caption = "Example DTM " + offeredversion;
            installitem.Vendor = "EmbeddedHardwareRobotics";
            installitem.Install.InstallFileType = enumInstallFileType.ZIP;
            installitem.Install.Stub = "setup.exe";
            installitem.Install.CmdLine = "/S /VERSION=" + offeredversion;
            installitem.Install.File.Address = baseaddress + PackageFile;
            installitem.Version.Version = offeredversion;
            installitem.UpdateCheck.CheckType = enumCheckType.REGKEY;
            installitem.UpdateCheck.CheckRegKey.Key = @"HKEY_LOCAL_MACHINE\" + InstalledVersionKey;
            installitem.UpdateCheck.CheckRegKey.Item = "Version";
            installitem.UpdateCheck.CheckRegKey.CompareType = enumCompareType.VERSION;
            installitem.UpdateCheck.CheckRegKey.Value = offeredversion;
            installitem.Component.Type = QuaneVelEnumUpdateInfoType.Device;
            installitem.Component.Id = DtmId;
            var dtm = new clsDataItemDtm { DTMId = DtmId, Version = offeredversion, Vendor = "EmbeddedHardwareRobotics" };
            installitem.Component.AddItem(dtm);
            dtm.AddItem(new clsDataItemCatalogueNode { Id = "ExampleDevice", Name = "Example device", DTMId = DtmId, Description = "Example temperature transmitter", DeviceTypeId = "<DeviceType id=\"42\"/>" });
            installfile.SaveDataToFile(Path.Combine(folder, "install.pwupd"), true, signing);

            var downloadfile = new clsDataFileDownloadItem();
            var downloaditem = new clsDataItemDownloadItem { Id = "ExampleDtm", Caption = "Example DTM", Vendor = "EmbeddedHardwareRobotics" };
            downloaditem.File.Address = baseaddress + "install.pwupd";
            downloadfile.AddItem(downloaditem);
            downloadfile.SaveDataToFile(Path.Combine(folder, "downloads.pwupd"), true, signing);

            var catalog = new clsDataFileServer { RquiredQuaneVelVersion = "6.0" };
            var server = new clsDataItemServer { Id = "Local", Caption = "Local update server", Vendor = "EmbeddedHardwareRobotics", Certificate = certificate };
            server.File.Address = baseaddress + "downloads.pwupd";
            catalog.AddItem(server);
            catalog.SaveDataToFile(Path.Combine(folder, CatalogFile), true, signing);
        }
    }
}
