/*
 * Backs the main window and the command line with one DataTable of installed IODDs and the
 * operations that change the IODD folder. The constructor builds the table's columns and fills
 * them through UpdateCatalogue, which reads the folder via a catalogue service. Every add and
 * delete ends with UpdateCatalogue, so the table follows the disk. Files, folders, ZIP archives
 * and IODDfinder downloads all pass through AddFiles and AddFile, which read an IODD's identity,
 * check its referenced files, settle an existing install and copy everything into the target
 * folder. CommandLineMode decides whether questions are asked, and SilentMode decides whether
 * progress and errors are shown.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DradeNia.DDFinderClient;
using DradeNia.DDInterpreter;
using DradeNia.DDInterpreter.BusinessLogic.DDManagement;
using DradeNia.GenericDeviceDTM.Configurator.BusinessLogic;
using DradeNia.GenericDeviceDTM.Configurator.Properties;
using IODD101 = DradeNia.DDInterpreter.BusinessLogic.DDManagement.XSDObjectModel_IODD_1_0_1;
using IODD11 = DradeNia.DDInterpreter.BusinessLogic.DDManagement.XSDObjectModel_IODD_1_1;

namespace DradeNia.GenericDeviceDTM.Configurator.UserInteraction
{
    /// <summary>
    /// Runs the configurator's commands for the main window and the command line: keeps the table
    /// of installed IODDs, adds IODD files (from files, folders, ZIP archives or the IODDfinder)
    /// to the IODD folder and deletes them again.
    /// </summary>
    internal sealed class Presenter : IDisposable
    {
        /// <summary>
        /// Name of the hidden column that stores each row's IDeviceEntry object; RunCommandDelete
        /// reads the entry back from it.
        /// </summary>
        private const string VariantsColumn = "VARIANTS";
        /// <summary>
        /// The check box column's header is a single space; the code reaches this column as index
        /// 0.
        /// </summary>
        private const string CheckColumn = " ";

        private readonly IWin32Window _parentWindow;
        private readonly IDeviceCatalogueService _catalogueService;

        internal Presenter(IWin32Window parentWindow)
        {
            _parentWindow = parentWindow;
            // The factory may return null. A window run then shows a warning, and the table stays
            // empty because UpdateCatalogue returns early.
            _catalogueService = DeviceCatalogueServiceFactory.Create(Program.LoggingService);
            if (_catalogueService == null && !CommandLine.CommandLineMode)
            {
                MessageBox.Show(parentWindow, Resources.CannotCreateCatalogue, Resources.IODDDTMConfigurator, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            Devices = new DataTable { Locale = CultureInfo.InvariantCulture };
            Devices.Columns.Add(CheckColumn, typeof(bool));
            // These string columns follow the check box in this order, and UpdateCatalogue's
            // Rows.Add passes its values by position, so both lists must change together.
            foreach (string column in new[] { Resources.Vendor, Resources.VendorID, Resources.Device, Resources.DeviceID, Resources.Variant, Resources.ProductId,
                                              Resources.DradeNiaRevision, Resources.FileName, Resources.FileVersion, Resources.ReleaseDate })
            {
                Devices.Columns.Add(column, typeof(string));
            }
            // Holds the check or warning icon built from IsStampValid.
            Devices.Columns.Add(Resources.CRCStampValid, typeof(Bitmap));
            Devices.Columns.Add(VariantsColumn, typeof(object));
            UpdateCatalogue();
        }

        /// <summary>
        /// One row per installed IODD; column 0 is the check box, the hidden VARIANTS column holds
        /// the IDeviceEntry.
        /// </summary>
        internal DataTable Devices { get; }

        internal int SelectedRowCount
        {
            // Casts column 0 of every row to bool; UpdateCatalogue writes false there and the
            // SelectEntry overloads write only bools.
            get { return Devices.Rows.Cast<DataRow>().Count(row => (bool)row[0]); }
        }

        /// <summary>
        /// True once an IODD was added or deleted in this run.
        /// </summary>
        internal bool AddOrDeleteSuccessfulExecuted { get; private set; }

        /// <summary>
        /// Checks every row of the device with the given IDs.
        /// </summary>
        internal void SelectEntry(string vendorId, string deviceId)
        {
            foreach (DataRow row in Devices.Rows)
            {
                // Only the arguments are trimmed, so " 888 " matches a row whose VendorID is
                // "888". Null IDs throw here, and several rows of the same device are all checked.
                if (((string)row[Resources.VendorID] == vendorId.Trim()) && ((string)row[Resources.DeviceID] == deviceId.Trim()))
                {
                    row[0] = true;
                }
            }
        }

        /// <summary>
        /// With a row the row's check box toggles; without one every row is set to the given state.
        /// </summary>
        internal void SelectEntry(DataRow entry, bool select)
        {
            if (entry != null)
            {
                // Toggles the check whatever select is, so select matters only when entry is null.
                entry[0] = !(bool)entry[0];
                return;
            }
            foreach (DataRow row in Devices.Rows)
            {
                row[0] = select;
            }
        }

        /// <summary>
        /// Reads the installed IODDs again into Devices.
        /// </summary>
        internal void UpdateCatalogue()
        {
            // The rows are cleared before anything else, so a missing catalogue service leaves an
            // empty table rather than the old rows.
            Devices.Rows.Clear();
            string folder = FileManager.IoDdFolderBasePath;
            if (!Directory.Exists(folder))
            {
                // The IODD folder is created on demand, so the catalogue and later copies always
                // have a folder to work in.
                Directory.CreateDirectory(folder);
            }
            if (_catalogueService == null)
            {
                return;
            }
            // The catalogue reads the IODD folder, the schema folder named in the settings and
            // resolved against the executable's folder, and the LCID of the current UI culture.
            IDeviceCatalogue catalogue = _catalogueService.CreateCatalogue(folder,
                Path.Combine(AppDomain.CurrentDomain.BaseDirectory, Program.Settings.DDSchemaFolderPath),
                (uint)CultureInfo.CurrentUICulture.LCID);
            foreach (IDeviceEntry device in catalogue.Devices)
            {
                // Values go in column order. Variant names and product IDs of all variants are
                // joined with ", ", so variants "A" and "B" give "A, B". The device entry itself
                // goes last, into the hidden column.
                Devices.Rows.Add(false, device.VendorName, device.VendorId.ToString(CultureInfo.InvariantCulture), device.DeviceEntryName(3),
                                 device.DeviceId.ToString(CultureInfo.InvariantCulture),
                                 string.Join(", ", device.DeviceVariants.Select(variant => variant.ProductNameTxt)),
                                 string.Join(", ", device.DeviceVariants.Select(variant => variant.ProductId)),
                                 DeviceModel.ConvertDradeNiaRevision(device.DradeNiaRevision), device.DDFileName,
                                 device.DocumentInfoVersion, device.DocumentInfoReleaseDate,
                                 (device.IsStampValid ? Resources.check : Resources.warning).ToBitmap(), device);
            }
        }

        /// <summary>
        /// Adds the given IODD files; language files are taken along with their IODD.
        /// </summary>
        internal void RunCommandAdd(string[] files)
        {
            // The result is ignored; failures have already been logged and shown by ShowError.
            AddFiles(files);
        }

        /// <summary>
        /// Adds every IODD below the folder; false when none could be added.
        /// </summary>
        internal bool RunCommandAddFromFolder(string folderPath)
        {
            // Returns false both when the folder holds no IODD and when none of its IODDs could be
            // added.
            return AddFiles(FileManager.GetIoddFileNamesFromDirectory(new DirectoryInfo(folderPath)));
        }

        /// <summary>
        /// Unpacks the archive and adds the IODDs in it; false when none could be added.
        /// </summary>
        internal bool RunCommandAddFromZipArchive(string zipArchiveFilePath, bool deleteZipArchive)
        {
            // Built with a null synchronizer, unlike CreateDownloadManager; deleteZipArchive is
            // passed on to the extraction.
            var downloadManager = new DownloadManager(new IoddFinderClientEnvironmentProvider(Program.LoggingService, null));
            string folder = downloadManager.ExtractFilesFromIoddZipArchive(zipArchiveFilePath, deleteZipArchive);
            try
            {
                // The finally deletes the extracted folder even when adding throws; successful
                // adds have copied their files out by then.
                return RunCommandAddFromFolder(folder);
            }
            finally
            {
                FileManager.DeleteDirectoryWithProtectedContent(new DirectoryInfo(folder));
            }
        }

        /// <summary>
        /// Deletes the IODDs of the checked rows after asking (the command line does not ask).
        /// </summary>
        internal void RunCommandDelete(int selectedRowCount)
        {
            // In command-line mode the deletion goes ahead without asking.
            if (!CommandLine.CommandLineMode &&
                MessageBox.Show(_parentWindow, string.Format(CultureInfo.CurrentCulture, Resources.DeleteFilesQuestion, selectedRowCount),
                                Resources.IODDDTMConfigurator, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
            {
                return;
            }
            int done = 0;
            // Checked rows are collected first. The percentage uses the caller's selectedRowCount,
            // which must equal the number of checked rows: with 4 checked it reports 25, 50, 75
            // and 100.
            foreach (DataRow row in Devices.Rows.Cast<DataRow>().Where(row => (bool)row[0]).ToList())
            {
                ShowProgress(Resources.DeleteProgressMessage, (uint)(++done * 100 / selectedRowCount));
                // The entry UpdateCatalogue stored in the hidden column.
                var device = (IDeviceEntry)row[VariantsColumn];
                string vendorId = device.VendorId.ToString(CultureInfo.InvariantCulture);
                // The device folder is identified by vendor ID, device ID and the IODD revision
                // read from the file name.
                if (FileManager.DeleteDeviceDirectory(vendorId, device.DeviceId.ToString(CultureInfo.InvariantCulture),
                                                      DeviceModel.GetDradeNiaRevisionFromFileName(device.DDFileName)))
                {
                    // DeleteEmptyFolder is called on the vendor folder only after one of its
                    // device folders was deleted.
                    FileManager.DeleteEmptyFolder(vendorId);
                    AddOrDeleteSuccessfulExecuted = true;
                }
                else
                {
                    // A failed delete is reported, and the loop goes on with the next checked row.
                    ShowError(string.Format(CultureInfo.CurrentCulture, Resources.DeleteFileFailedMessage, device.DDFileName));
                }
            }
            // A null message hides the progress dialog.
            ShowProgress(null, 0);
            // Rereading the catalogue drops the deleted rows and resets every check box to false.
            UpdateCatalogue();
        }

        internal void RunCommandGetIoddInfoFromIoddFinderAsync(DownloadIoddInfoFilter filter, Action<List<DeviceVariantEntry>, Exception> callback,
                                                              Action<ProgressInfo> progressInfoCallback, Control synchronizer)
        {
            // Returns at once; results and progress reach the caller through the callbacks, and
            // the synchronizer control is handed to the download manager's environment provider.
            CreateDownloadManager(synchronizer).DownloadIoddInfoAsync(filter, callback, progressInfoCallback);
        }

        internal void RunCommandDownloadIoddFromIoddFinderAsync(IoddEntry ioddEntry, Action<string, Exception> callback, Control synchronizer)
        {
            CreateDownloadManager(synchronizer).DownloadSingleIoddZipArchiveAsync(ioddEntry, callback);
        }

        /// <summary>
        /// Looks up the IODDfinder with the given filter (keys are the filter's field names, e.g.
        /// vendorId=888), downloads every IODD found and adds it.
        /// </summary>
        internal void RunCommandDownloadIoddsFromIoddFinder(List<KeyValuePair<string, string>> filterArguments, Control synchronizer)
        {
            // Each key must match a public property of DownloadIoddInfoFilter, ignoring case;
            // "VENDORID" sets a property named VendorId. An unknown key throws
            // BadArgumentException before anything is downloaded. SetValue passes the value as a
            // string, so the matched property must accept one.
            var filter = new DownloadIoddInfoFilter();
            foreach (KeyValuePair<string, string> argument in filterArguments)
            {
                var property = typeof(DownloadIoddInfoFilter).GetProperties()
                    .FirstOrDefault(p => string.Equals(p.Name, argument.Key, StringComparison.OrdinalIgnoreCase));
                if (property == null)
                {
                    throw new BadArgumentException();
                }
                property.SetValue(filter, argument.Value);
            }
            DownloadManager downloadManager = CreateDownloadManager(synchronizer);
            // Synchronous lookup with no progress callback.
            List<DeviceVariantEntry> entries = downloadManager.DownloadIoddInfo(filter, null);
            // The IODD list mode of the tree has one item per IODD, each naming one download.
            var ioddEntries = new TreeBuilder(entries) { UseIoddListMode = true }.Root.Children.Select(item => item.IoddEntry).ToList();
            bool added = false;
            // Each extracted folder is added and then deleted. The results are ORed, so one
            // successful add anywhere is enough.
            foreach (string folder in downloadManager.DownloadAndExtractMultipleIoddZipArchives(ioddEntries))
            {
                added |= RunCommandAddFromFolder(folder);
                FileManager.DeleteDirectoryWithProtectedContent(new DirectoryInfo(folder));
            }
            if (!added)
            {
                // An empty lookup or a run in which every add failed sets the return value to -1
                // and reports an error.
                Program.ReturnValue = -1;
                ShowError(Resources.NoFileToAddMessage);
            }
        }

        public void Dispose()
        {
            Devices.Dispose();
        }

        private DownloadManager CreateDownloadManager(Control synchronizer)
        {
            return new DownloadManager(new IoddFinderClientEnvironmentProvider(Program.LoggingService, synchronizer));
        }

        /// <summary>
        /// Adds each IODD of the list into its folder vendor\device-IODDrev below the IODD folder;
        /// returns true when at least one was added.
        /// </summary>
        private bool AddFiles(IEnumerable<string> files)
        {
            // Only names that pass ValidateFileName count as IODDs, and language files are picked
            // out separately. UpdateDdFileList gets both lists and may change ddFiles through ref,
            // so nulls are removed and duplicates collapsed afterwards, and the same path given
            // twice is added once.
            var ddFiles = files.Where(file => DeviceModel.ValidateFileName(Path.GetFileName(file))).ToList();
            FileManager.UpdateDdFileList(ref ddFiles, files.Where(file => DeviceModel.ValidateLanguageFileName(Path.GetFileName(file))).ToList());
            ddFiles = ddFiles.Where(file => file != null).Distinct().ToList();
            int done = 0;
            bool added = false;
            foreach (string file in ddFiles)
            {
                // With 3 files it reports 33, 66 and 100. An empty list skips the loop, so nothing
                // is divided by zero.
                ShowProgress(Resources.AddingProgressMessage, (uint)(++done * 100 / ddFiles.Count));
                added |= AddFile(file);
            }
            ShowProgress(null, 0);
            UpdateCatalogue();
            return added;
        }

        private bool AddFile(string ddFilePath)
        {
            // A file that cannot be parsed is reported and skipped.
            DeviceFileInfo info = ReadDeviceFileInfo(ddFilePath);
            if (info == null)
            {
                ShowError(string.Format(CultureInfo.CurrentCulture, Resources.AddingFileFailedMessage, ddFilePath));
                return false;
            }
            string sourceFolder = Path.GetDirectoryName(ddFilePath);
            // Stops when the logo, symbol or icon files the IODD names are missing from its own
            // folder.
            if (!FileManager.AllDependencyFilesExist(_parentWindow, sourceFolder, info))
            {
                return false;
            }
            // This path is used only to find an existing install; it is requested again with true
            // just before copying.
            string targetFolder = FileManager.GetIoDdFolderPath(info.VendorId, info.DeviceId, info.DdVersion, false);
            if (Directory.Exists(targetFolder))
            {
                // With AddWithHigherIoddVersionOnly, an install of equal or higher document
                // version is kept and the skip is only logged. This check comes before the
                // question, so no prompt is shown for such a file.
                if (CommandLine.AddWithHigherIoddVersionOnly && !IsHigherVersion(info, targetFolder))
                {
                    Program.LoggingService.LogMessage(LoggingLevel.InformationalMessage, "DTMConfigurator", string.Empty,
                        string.Format(CultureInfo.InvariantCulture, "Skipped {0}: not newer than the installed IODD", ddFilePath), string.Empty);
                    return false;
                }
                // A window run asks before replacing; the command line replaces without asking.
                if (!CommandLine.CommandLineMode &&
                    MessageBox.Show(_parentWindow, string.Format(CultureInfo.CurrentCulture, Resources.ReplaceDeviceFileQuestion, Path.GetFileName(ddFilePath)),
                                    Resources.IODDDTMConfigurator, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                {
                    return false;
                }
                // The whole old folder is removed, so no files of the replaced IODD remain beside
                // the new ones.
                FileManager.DeleteDirectoryWithProtectedContent(new DirectoryInfo(targetFolder));
            }
            try
            {
                targetFolder = FileManager.GetIoDdFolderPath(info.VendorId, info.DeviceId, info.DdVersion, true);
                // Copies the IODD, its language files and each non-null dependency, resolved
                // against the IODD's own folder. Overwrite is on, so a file named twice, such as
                // one icon shared by several variants, is copied again without error.
                foreach (string file in new[] { ddFilePath }.Concat(FileManager.FetchLanguageFiles(ddFilePath))
                                                            .Concat(info.Dependencies.Where(d => d != null).Select(d => Path.Combine(sourceFolder, d))))
                {
                    File.Copy(file, Path.Combine(targetFolder, Path.GetFileName(file)), true);
                }
            }
            catch (Exception exception)
            {
                // Files copied before the failure stay in the target folder; the return value
                // becomes -1.
                Program.ReturnValue = -1;
                ShowError(string.Format(CultureInfo.CurrentCulture, Resources.ErrorDuringFileCopyMessage, ddFilePath) + Environment.NewLine + exception.Message);
                return false;
            }
            Program.LoggingService.LogMessage(LoggingLevel.InformationalMessage, "DTMConfigurator", string.Empty,
                string.Format(CultureInfo.InvariantCulture, "IODD added {0}", ddFilePath), targetFolder);
            AddOrDeleteSuccessfulExecuted = true;
            return true;
        }

        /// <summary>
        /// Reads identity, version and referenced files of an IODD with the parser of the IODD
        /// version in its file name; null when it cannot be read.
        /// </summary>
        private static DeviceFileInfo ReadDeviceFileInfo(string ddFilePath)
        {
            var deviceModel = new DeviceModel();
            // Only a revision of exactly "1.0.1" uses the 1.0.1 object model; every other value,
            // including one that cannot be read, goes to the 1.1 parser.
            string ddVersion = DeviceModel.GetDradeNiaRevisionFromFileName(Path.GetFileName(ddFilePath));
            if (ddVersion == "1.0.1")
            {
                var device = deviceModel.ParseIodd101DeviceDescription(Program.LoggingService, ddFilePath);
                var identity = device?.ProfileBody?.DeviceIdentity;
                // Null when parsing fails or the identity or DocumentInfo is missing. Without a
                // variant collection the empty array leaves only the logo as a dependency; each
                // variant adds its symbol and icon names, which may be null and are filtered out
                // in AddFile.
                return identity == null || device.DocumentInfo == null ? null : CreateDeviceFileInfo(ddVersion, device.DocumentInfo.version,
                    identity.vendorId, identity.deviceId, identity.vendorName, identity.VendorLogo?.name,
                    (identity.DeviceVariantCollection?.DeviceVariant ?? new IODD101.DeviceVariantT[0]).SelectMany(variant => new[] { variant.deviceSymbol, variant.deviceIcon }));
            }
            else
            {
                // Same extraction as above, on the 1.1 object model.
                var device = deviceModel.ParseIodd11DeviceDescription(Program.LoggingService, ddFilePath);
                var identity = device?.ProfileBody?.DeviceIdentity;
                return identity == null || device.DocumentInfo == null ? null : CreateDeviceFileInfo(ddVersion, device.DocumentInfo.version,
                    identity.vendorId, identity.deviceId, identity.vendorName, identity.VendorLogo?.name,
                    (identity.DeviceVariantCollection?.DeviceVariant ?? new IODD11.DeviceVariantT[0]).SelectMany(variant => new[] { variant.deviceSymbol, variant.deviceIcon }));
            }
        }

        private static DeviceFileInfo CreateDeviceFileInfo(string ddVersion, string fileVersion, ushort vendorId, uint deviceId, string vendorName, string vendorLogo, IEnumerable<string> variantFiles)
        {
            // The numeric IDs become invariant strings, so vendorId 888 gives "888" whatever the
            // current culture.
            var info = new DeviceFileInfo
            {
                DdVersion = ddVersion,
                VendorId = vendorId.ToString(CultureInfo.InvariantCulture),
                DeviceId = deviceId.ToString(CultureInfo.InvariantCulture),
                VendorName = vendorName,
                FileVersion = fileVersion
            };
            // The logo comes first and may be null, like the variant files.
            info.Dependencies.Add(vendorLogo);
            info.Dependencies.AddRange(variantFiles);
            return info;
        }

        /// <summary>
        /// True when the IODD to add has a higher document version than the installed one.
        /// </summary>
        private static bool IsHigherVersion(DeviceFileInfo info, string installedFolder)
        {
            // Every valid IODD XML in the installed folder is compared, and any one with an equal
            // or higher version makes the result false. Unreadable installed files are ignored, so
            // a folder with no readable IODD gives true.
            foreach (string installed in Directory.GetFiles(installedFolder, "*.xml").Where(file => DeviceModel.ValidateFileName(Path.GetFileName(file))))
            {
                DeviceFileInfo installedInfo = ReadDeviceFileInfo(installed);
                if (installedInfo != null && CompareVersions(info.FileVersion, installedInfo.FileVersion) <= 0)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Compares versions such as "V1.02" part by part as numbers.
        /// </summary>
        private static int CompareVersions(string version1, string version2)
        {
            // A leading V or v is trimmed and the rest split at dots; parts that are not numbers
            // count as 0, and null becomes one part of 0. "V1.02" gives [1, 2].
            Func<string, int[]> parts = version => (version ?? string.Empty).TrimStart('V', 'v').Split('.')
                .Select(part => { int number; return int.TryParse(part, out number) ? number : 0; }).ToArray();
            int[] parts1 = parts(version1), parts2 = parts(version2);
            // The shorter list is padded with zeros: "V1.2" and "1.02.0" compare equal, and
            // "V1.10" is higher than "V1.9" because 10 beats 9.
            for (int index = 0; index < Math.Max(parts1.Length, parts2.Length); index++)
            {
                int difference = (index < parts1.Length ? parts1[index] : 0).CompareTo(index < parts2.Length ? parts2[index] : 0);
                if (difference != 0)
                {
                    return difference;
                }
            }
            return 0;
        }

        /// <summary>
        /// Shows the progress, or hides it when message is null; a silent run shows none.
        /// </summary>
        private void ShowProgress(string message, uint percent)
        {
            if (!CommandLine.SilentMode)
            {
                // The dialog is shown while a message is given and hidden for a null message.
                Program.ProgressDialog.ProgressMessage(Resources.IODDDTMConfigurator, message, percent, message != null);
            }
        }

        /// <summary>
        /// Logs the message and shows it unless the run is silent.
        /// </summary>
        private void ShowError(string message)
        {
            // Errors are logged even in a silent run; only the message box depends on SilentMode.
            Program.LoggingService.LogMessage(LoggingLevel.Error, "DTMConfigurator", string.Empty, message, string.Empty);
            if (!CommandLine.SilentMode)
            {
                MessageBox.Show(_parentWindow, message, Resources.IODDDTMConfigurator, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }
    }
}
