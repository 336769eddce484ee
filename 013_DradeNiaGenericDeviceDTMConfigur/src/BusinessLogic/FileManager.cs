/*
 * Manages the folder tree under the common application data folder where device description files
 * are stored, laid out as vendorId, then deviceId-IODDversion. It finds XML and zip files under a
 * directory, pairs a description file with the language files named after it, checks dependency
 * files, and deletes device folders and empty vendor folders. A missing dependency or device
 * folder sets Program.ReturnValue to -1, and deletions and missing files are logged through
 * Program.LoggingService.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Windows.Forms;

namespace DradeNia.GenericDeviceDTM.Configurator.BusinessLogic
{
    internal static class FileManager
    {
        /// <summary>
        /// Stops at the first dependency not found in directoryName and returns false; null names
        /// are skipped, and an empty list returns true.
        /// </summary>
        internal static bool AllDependencyFilesExist(IWin32Window parentWindow, string directoryName, DeviceFileInfo device)
        {
            foreach (var file in device.Dependencies)
            {
                if ((file != null) && (System.IO.File.Exists(Path.Combine(directoryName, file)) == false))
                {
                    if (!UserInteraction.CommandLine.SilentMode)
                    {
                        MessageBox.Show(
                            parentWindow,
                            string.Format(CultureInfo.CurrentCulture, Configurator.Properties.Resources.ResourceFileMissingMessage, file),
                            Configurator.Properties.Resources.IODDDTMConfigurator,
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    Configurator.Program.LoggingService.LogMessage(
                        DDInterpreter.LoggingLevel.Error,
                        "DTMConfigurator",
                        string.Empty,
                        string.Format(CultureInfo.InvariantCulture, "File not found {0}", file),
                        string.Empty);
                    // Sets the program-wide return value to -1 in addition to returning false.
                    Configurator.Program.ReturnValue = -1;

                    return false;
                }
            }

            return true;
        }

        internal static bool DeleteDeviceDirectory(string vendorId, string deviceId, string ioddVersion)
        {
            // Passes false so that looking up the folder never creates it.
            var deviceFolderPath = GetIoDdFolderPath(vendorId, deviceId, ioddVersion, false);
            if (System.IO.Directory.Exists(deviceFolderPath))
            {
                DeleteDirectoryWithProtectedContent(new DirectoryInfo(deviceFolderPath));
                Configurator.Program.LoggingService.LogMessage(
                    DDInterpreter.LoggingLevel.InformationalMessage,
                    "DTMConfigurator",
                    string.Empty,
                    string.Format(CultureInfo.InvariantCulture, "Directory deleted {0}", deviceFolderPath),
                    string.Empty);
                return true;
            }

            // A missing device folder counts as failure: ReturnValue becomes -1 and nothing is
            // logged.
            Configurator.Program.ReturnValue = -1;
            return false;
        }
        
        /// <summary>
        /// Deletes depth first: each entry's attributes are reset to Normal so read-only files and
        /// folders can be removed, and all children go before the parent, because Delete on a
        /// DirectoryInfo without the recursive flag needs an empty directory.
        /// </summary>
        internal static void DeleteDirectoryWithProtectedContent(FileSystemInfo fileSystemInfo)
        {
            // the following 2 lines enable the path deletion, even if write-protected files are in it
            fileSystemInfo.Attributes = FileAttributes.Normal;
            var directoryInfo = fileSystemInfo as DirectoryInfo; // is null if fileSystemInfo is for a file
            if (directoryInfo != null)
            {
                foreach (FileSystemInfo childInfo in directoryInfo.GetFileSystemInfos())
                {
                    DeleteDirectoryWithProtectedContent(childInfo);
                }
            }

            fileSystemInfo.Delete(); // now, delete selected path (file/directory)
        }
        
        internal static void DeleteEmptyFolder(string vendorId)
        {
            var folderPath = Path.Combine(IoDdFolderBasePath, vendorId);
            // Only an existing vendor folder with no files or subfolders left is removed, so other
            // devices of the same vendor are kept.
            if (System.IO.Directory.Exists(folderPath) && (System.IO.Directory.GetFileSystemEntries(folderPath).Length == 0))
            {
                System.IO.Directory.Delete(folderPath);
                Configurator.Program.LoggingService.LogMessage(
                    DDInterpreter.LoggingLevel.InformationalMessage,
                    "DTMConfigurator",
                    string.Empty,
                    string.Format(CultureInfo.InvariantCulture, "Directory deleted {0}", folderPath),
                    string.Empty);
            }
        }

        /// <summary>
        /// Returns .xml files in the folder of ddFileName whose name without extension is that name
        /// plus a hyphen and two characters. Example: for Dev-IODD1.1.xml, Dev-IODD1.1-de.xml
        /// matches (11 + 3 = 14 characters), while Dev-IODD1.1-de-x.xml does not.
        /// </summary>
        internal static List<string> FetchLanguageFiles(string ddFileName)
        {
            var languageFiles = new List<string>();

            var ddFileNameWithoutExtension = Path.GetFileNameWithoutExtension(ddFileName);
            var directoryName = Path.GetDirectoryName(ddFileName);
            if (directoryName != null)
            {
                foreach (var file in System.IO.Directory.GetFiles(directoryName))
                {
                    // The extension test is case-insensitive through upper-casing, so .xml and
                    // .XML both pass.
                    var extension = Path.GetExtension(file);
                    if ((extension != null) && 
                        (extension.ToUpper(CultureInfo.CurrentCulture) == ".XML") && 
                        (file != ddFileName))
                    {
                        var fileInQuestionWithoutExtention = Path.GetFileNameWithoutExtension(file);

                        if (ddFileNameWithoutExtension != null && 
                            ((fileInQuestionWithoutExtention != null) 
                                && (fileInQuestionWithoutExtention.StartsWith(ddFileNameWithoutExtension + "-", StringComparison.OrdinalIgnoreCase))
                                && fileInQuestionWithoutExtention.Length == ddFileNameWithoutExtension.Length + 3))
                        {
                            languageFiles.Add(file);
                        }
                    }
                }
            }

            return languageFiles;
        }
        
        /// <summary>
        /// Builds IoDdFolderBasePath\vendorId\deviceId-IODDioddVersion; for example vendor "310",
        /// device "42" and version "1.1" give ...\310\42-IODD1.1. The folder is created only when
        /// createFolderIfNotExists is true, and the path is returned either way.
        /// </summary>
        internal static string GetIoDdFolderPath(string vendorId, string deviceId, string ioddVersion, bool createFolderIfNotExists)
        {
            var vendorFolderPath = Path.Combine(IoDdFolderBasePath, vendorId);
            var fileName = deviceId + "-IODD" + ioddVersion;
            var deviceIoddFolderPath = Path.Combine(vendorFolderPath, fileName);
            var deviceIoddFolderInfo = new DirectoryInfo(deviceIoddFolderPath);
            if (!deviceIoddFolderInfo.Exists && createFolderIfNotExists)
            {
                deviceIoddFolderInfo.Create();
            }

            return deviceIoddFolderPath;
        }

        /// <summary>
        /// Searches all subfolders for *.xml and returns full paths; a missing directory throws
        /// DirectoryNotFoundException instead of giving an empty list.
        /// </summary>
        internal static List<string> GetIoddFileNamesFromDirectory(DirectoryInfo directoryToScan)
        {
            var result = new List<string>();

            if (!directoryToScan.Exists)
            {
                throw new DirectoryNotFoundException();
            }

            var deviceFiles = directoryToScan.GetFiles("*.xml", SearchOption.AllDirectories);
            if (deviceFiles.Length > 0)
            {
                foreach (var file in deviceFiles)
                {
                    result.Add(file.FullName);
                }
            }

            return result;
        }

        /// <summary>
        /// Same as the XML scan, but for *.zip files.
        /// </summary>
        internal static List<string> GetZipFileNamesFromDirectory(DirectoryInfo directoryToScan)
        {
            var result = new List<string>();

            if (!directoryToScan.Exists)
            {
                throw new DirectoryNotFoundException();
            }

            var deviceFiles = directoryToScan.GetFiles("*.zip", SearchOption.AllDirectories);
            if (deviceFiles.Length > 0)
            {
                foreach (var file in deviceFiles)
                {
                    result.Add(file.FullName);
                }
            }

            return result;
        }

        /// <summary>
        /// Recomputed on each access from the common application data folder and the DDFolderPath
        /// setting.
        /// </summary>
        internal static string IoDdFolderBasePath
        {
            get
            {
                return Path.Combine(System.Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                    Configurator.Program.Settings.DDFolderPath);
            }
        }
        
        /// <summary>
        /// For each language file, adds the description file it belongs to unless that name is
        /// already in ddFiles, so a description file with several languages appears once.
        /// </summary>
        internal static void UpdateDdFileList(ref List<string> ddFiles, List<string> languageFiles)
        {
            foreach (var file in languageFiles)
            {
                var targetFile = GetDDFileNameFromLanguageFileName(file);
                if (!ddFiles.Contains(targetFile))
                {
                    ddFiles.Add(targetFile);
                }
            }
        }

        /// <summary>
        /// Reverses the FetchLanguageFiles naming by removing the three characters before the
        /// four-character extension. Example: the last seven characters of Dev-IODD1.1-de.xml are
        /// "-de.xml", so removing three there gives Dev-IODD1.1.xml; null is returned when that
        /// file does not exist.
        /// </summary>
        private static string GetDDFileNameFromLanguageFileName(string languageFile)
        {
            var ddFile = languageFile.Remove(languageFile.Length - 7, 3);
            if (System.IO.File.Exists(ddFile))
            {
                return ddFile;
            }

            return null;
        }
    }
}
