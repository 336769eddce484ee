/*
 * Installs an update package that is already downloaded. Start checks the cache record, decides
 * the program to run from the package type, runs it and blocks until it exits. A ZIP package is
 * unpacked into a new temporary folder, and Dispose removes that folder again. A non-zero exit
 * code becomes an exception, and the manager is told only after a successful setup.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using IxmeLix5;
using PWID.Enumerations;
using PWID.Exceptions;
using SOLRIREL.UpdateManager.Serializer.Classes.Data.DataItem;

namespace SOLRIREL.UpdateManager.Classes
{
    /// <summary>
    /// Installs a downloaded package as its install item says: a ZIP is unpacked into a
    /// temporary folder and its setup program (Stub) is run there; an EXE is run itself. Both get
    /// the install item's command line, and the installer waits for the end of the setup.
    /// </summary>
    public class clsInstaller : IDisposable
    {
        private readonly clsUpdateInfoItem m_Item;
        private string m_TempFolder;

        public clsInstaller(clsUpdateInfoItem item)
        {
            m_Item = item;
        }

        public void Start()
        {
            var local = clsDownloader.LoadLocalInstallItem(m_Item);
            // Both the DOWNLOADED state and the file on disk are required. A paused or deleted
            // download throws.
            if (local.State != QuaneVelEnumUpdateInfoDownloadState.DOWNLOADED || !File.Exists(local.LocalFileWithPath))
            {
                throw new QuaneVelException("Package <" + m_Item.Name + "> is not downloaded.");
            }

            clsDataItemInstall install = m_Item.DownloadItem.InstallItem.Install;
            string program;
            switch (install.InstallFileType)
            {
                case enumInstallFileType.ZIP:
                    // A new GUID-named folder for every run. The path is kept so Dispose can
                    // delete it.
                    m_TempFolder = Path.Combine(Path.GetTempPath(), clsGuid.GetGuid(true));
                    ZipFile.ExtractToDirectory(local.LocalFileWithPath, m_TempFolder);
                    // The stub path is taken relative to the unpacked folder.
                    program = Path.Combine(m_TempFolder, install.Stub);
                    break;
                case enumInstallFileType.EXE:
                    program = local.LocalFileWithPath;
                    break;
                default:
                    throw new QuaneVelException("Package <" + m_Item.Name + "> has no known install file type.");
            }

            PWDebug.ShowData(PWDebug.L0, "INSTALL <" + program + " " + install.CmdLine + ">");
            // A null command line becomes empty. The program runs without the shell, from its own
            // folder.
            var startinfo = new ProcessStartInfo(program, install.CmdLine ?? "")
            {
                UseShellExecute = false,
                WorkingDirectory = Path.GetDirectoryName(program),
            };
            using (Process process = Process.Start(startinfo))
            {
                // Blocks the calling thread for the whole setup.
                process.WaitForExit();
                if (process.ExitCode != 0)
                {
                    throw new QuaneVelException("Setup of <" + m_Item.Name + "> ended with exit code " + process.ExitCode + ".");
                }
            }

            // Reached only when the setup exits with code 0.
            m_Item.Manager.TriggerStateProgressChange(m_Item);
        }

        public void Dispose()
        {
            // Deletes the unpacked folder and all its contents. For an EXE package no folder was
            // made, so nothing is deleted.
            if (m_TempFolder != null && Directory.Exists(m_TempFolder))
            {
                Directory.Delete(m_TempFolder, true);
            }
        }
    }
}
