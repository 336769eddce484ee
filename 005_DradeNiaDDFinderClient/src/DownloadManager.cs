/*
 * Fetches the device-variant list and single IODD ZIP archives over HTTP, saves archives to disk
 * and unpacks them into folders, taking URLs, paths, the API key, logging and thread marshaling
 * from the injected IEnvironment. Each network call builds a NetworkProxyHelper, sets it on
 * requests that already have a proxy, and repeats the request while the helper asks for a retry
 * after a WebException. The list download pages until the server flags the last page, then drops
 * entries with a repeated Key. Each Async method runs its blocking counterpart through
 * Func.BeginInvoke and passes the result or exception to a callback, marshaled through
 * Synchronizer when InvokeRequired is true.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Runtime.Serialization.Json;
using System.Windows.Forms;

namespace DradeNia.DDFinderClient
{
    public class DownloadManager
    {
        /// <summary>
        /// Source of every URL, folder, name format, key and log sink; the constructor makes sure
        /// it is not null.
        /// </summary>
        private readonly IEnvironment _environment;
        
        public DownloadManager(IEnvironment environment)
        {
            if (environment == null)
                throw new ArgumentNullException("environment");
            _environment = environment;
        }

        /// <summary>
        /// Requests pages 0, 1, 2 and so on from the list URL (the filtered one when a filter is
        /// given) until a response has last set, appending each page's entries in order. Failures
        /// other than retried WebExceptions go to the caller. When LogDownloadedIoddInfo is on, the
        /// list is sorted by Key before duplicates are removed, so the returned order depends on
        /// that flag.
        /// </summary>
        public List<DeviceVariantEntry> DownloadIoddInfo(DownloadIoddInfoFilter filter, Action<ProgressInfo> progressInfoCallback)
        {
            List<DeviceVariantEntry> deviceVariantEntriesAll = new List<DeviceVariantEntry>();
            uint pageNumber = 0;
            bool lastPage = false;
            var networkProxyHelper = new NetworkProxyHelper(_environment);

            // One helper, built around the system default proxy, serves every page and every retry
            // of this call.
            networkProxyHelper.Initialize(WebRequest.DefaultWebProxy);

            do
            {
                string downloadUrl = null;

                // build url string for download
                if (filter != null)
                {
                    // Format argument {0} is the page number and {1} the filter's query text.
                    downloadUrl = string.Format(_environment.DownloadFilteredIoddInfoUrlFormatString, pageNumber, filter.GetFilterQuery());
                }
                else
                {
                    downloadUrl = string.Format(_environment.DownloadIoddInfoUrlFormatString, pageNumber);
                }

                _environment.LogMessage("Download IODD list from IODDfinder.", downloadUrl);
                // The first argument rises by 3 per page (3 for page 0, 6 for page 1); the finally
                // block then sends 100 once the attempt ends, whether it succeeded or failed.
                ProgressHelper(progressInfoCallback, new ProgressInfo(((pageNumber + 1) * 3), true));

                DeviceVariantInfoResponse deviceVariantInfoResponse = null;
                try
                {
                    // WebRequest.Create gives an HttpWebRequest for http and https URLs; another
                    // scheme makes this cast throw InvalidCastException, which is not retried.
                    HttpWebRequest request = (HttpWebRequest)WebRequest.Create(downloadUrl);

                    // set proxy from helper (which is based on stored credentials)
                    if (request.Proxy != null)
                    {
                        // Only requests that already use a proxy get the helper; a direct
                        // connection stays direct.
                        request.Proxy = networkProxyHelper;
                    }

                    // GetResponse itself throws WebException for HTTP error statuses, so the check
                    // below catches the remaining non-200 codes.
                    using (var response = request.GetResponse() as HttpWebResponse)
                    {
                        if (response == null)
                        {
                            throw new WebException("Server error (No response).");
                        }
                        if (response.StatusCode != HttpStatusCode.OK)
                        {
                            throw new WebException(string.Format("Server error (HTTP {0}: {1}).", response.StatusCode, response.StatusDescription));
                        }
                        System.IO.Stream stream = response.GetResponseStream();
                        if (stream == null)
                        {
                            throw new WebException("Server error (No data in response).");
                        }

                        var serializer = new DataContractJsonSerializer(typeof(DeviceVariantInfoResponse));
                        // as yields null instead of throwing when the result is not the expected
                        // type; malformed JSON makes ReadObject throw a SerializationException,
                        // which is not a WebException and so is not retried.
                        deviceVariantInfoResponse = serializer.ReadObject(stream) as DeviceVariantInfoResponse;
                        if (deviceVariantInfoResponse == null)
                        {
                            throw new WebException("Server error (Invalid response. No JSON data).");
                        }
                    }
                }
                catch (WebException webException)
                {
                    _environment.LogError(webException.Message, webException.Status.ToString());
                    // continue in a do-while jumps to the loop test; lastPage is set only after a
                    // page succeeds, so it is still false and the same page number is requested
                    // again. Without a retry the exception is rethrown unchanged.
                    if (networkProxyHelper.Retry(webException))
                    {
                        continue; // retry: continue main-loop with the same page
                    }
                    throw;
                }
                finally
                {
                    ProgressHelper(progressInfoCallback, new ProgressInfo(100, false));
                }

                foreach (var deviceVariantEntry in deviceVariantInfoResponse.DeviceVariantEntries)
                {
                    deviceVariantEntriesAll.Add(deviceVariantEntry);
                }

                lastPage = deviceVariantInfoResponse.Last;
                pageNumber += 1;

            } while (lastPage == false);

            if (_environment.LogDownloadedIoddInfo)
            {
                // Sorting in place changes the order RemoveDuplicates walks, and therefore which
                // copy of a duplicate survives.
                deviceVariantEntriesAll.Sort(new Comparison<DeviceVariantEntry>(DeviceVariantEntry.CompareByKey));
                LogEntries(deviceVariantEntriesAll);
            }
            return RemoveDuplicates(deviceVariantEntriesAll);
        }

        /// <summary>
        /// Runs DownloadIoddInfo on a separate thread; the callback gets (list, null) on success or
        /// (null, exception) when EndInvoke rethrows the failure.
        /// </summary>
        public void DownloadIoddInfoAsync(DownloadIoddInfoFilter filter, Action<List<DeviceVariantEntry>, Exception> callback, Action<ProgressInfo> progressInfoCallback)
        {
            var downloadIoddInfoDelegate = new Func<DownloadIoddInfoFilter, Action<ProgressInfo>, List<DeviceVariantEntry>>(DownloadIoddInfo);
            downloadIoddInfoDelegate.BeginInvoke(filter, progressInfoCallback, ar =>
            {
                Exception exception = null;
                List<DeviceVariantEntry> resultList = null;
                try
                {
                    resultList = downloadIoddInfoDelegate.EndInvoke(ar);
                }
                catch (Exception ex)
                {
                    exception = ex;
                }
                // With a Synchronizer that needs marshaling, the callback is queued to that thread
                // and anything it throws there is not caught here. Otherwise it runs on the worker
                // thread, and whatever it throws is logged and swallowed, an
                // InvalidOperationException with a hint to provide a synchronization context.
                if (_environment.Synchronizer != null && _environment.Synchronizer.InvokeRequired)
                {
                    _environment.Synchronizer.BeginInvoke(callback, new object[] { resultList, exception });
                }
                else
                {
                    try
                    {
                        callback(resultList, exception);
                    }
                    catch (InvalidOperationException invalidOperationException)
                    {
                        _environment.LogError(invalidOperationException.Message, "Please provide a synchronization context in the Environment of the DownloadManager!");
                    }
                    catch (Exception exceptionInCallback)
                    {
                        _environment.LogError(exceptionInCallback.Message);
                    }
                }
            }, null);
        }

        /// <summary>
        /// Downloads one archive addressed by VendorId and IoddId, sends the API key header, and
        /// writes it into ZipArchiveDownloadFolderPath under a name built from the escaped vendor
        /// name, ids, revision and version. It loops until the file is written or a WebException is
        /// not retried, then returns the full path.
        /// </summary>
        public string DownloadSingleIoddZipArchive(IoddEntry ioddEntry)
        {
            if (ioddEntry == null)
                throw new ArgumentNullException("ioddEntry");

            // build url string for download
            string downloadUrl = string.Format(_environment.DownloadIoddZipArchiveUrlFormatString, ioddEntry.VendorId, ioddEntry.IoddId);
            _environment.LogMessage("Download IODD from IODDfinder.", downloadUrl);
            string fileName;
            var networkProxyHelper = new NetworkProxyHelper(_environment);
            networkProxyHelper.Initialize(WebRequest.DefaultWebProxy);
            while (true)
            {
                try
                {
                    HttpWebRequest request = (HttpWebRequest)WebRequest.Create(downloadUrl);
                    //set api-key in header
                    Tuple<string, string> apiKey = _environment.XapiKey;
                    // Item1 is the header name and Item2 its value; each attempt builds a new
                    // request, so the header is added again on every retry.
                    request.Headers.Add(apiKey.Item1, apiKey.Item2);
                    // set proxy from helper (which is based on stored credentials)
                    if (request.Proxy != null)
                    {
                        request.Proxy = networkProxyHelper;
                    }
                    using (var response = request.GetResponse() as HttpWebResponse)
                    {
                        if (response == null)
                        {
                            throw new WebException("Server error (No response).");
                        }
                        if (response.StatusCode != HttpStatusCode.OK)
                        {
                            throw new WebException(string.Format("Server error (HTTP {0}: {1}).", response.StatusCode, response.StatusDescription));
                        }
                        System.IO.Stream stream = response.GetResponseStream();
                        if (stream == null)
                        {
                            throw new WebException("Server error (No data in response).");
                        }

                        // File errors here are logged and rethrown; only a WebException reaches
                        // the retry logic below, so a disk failure ends the call.
                        try
                        {
                            string zipArchiveDownloadFolderPath = _environment.ZipArchiveDownloadFolderPath;
                            if (!Directory.Exists(zipArchiveDownloadFolderPath))
                            {
                                // CreateDirectory also creates any missing parent folders.
                                Directory.CreateDirectory(zipArchiveDownloadFolderPath);
                            }

                            string vendorNameEscaped = EscapeFileNameChars(ioddEntry.VendorName);
                            string dradeNiaRevEscaped = EscapeFileNameChars(ioddEntry.DradeNiaRev);
                            string versionStringEscaped = EscapeFileNameChars(ioddEntry.VersionString);

                            // Format arguments: {0} escaped vendor name, {1} VendorId, {2}
                            // DeviceId, {3} escaped revision, {4} escaped version string; the two
                            // ids are numbers and need no escaping.
                            string downloadFileName = string.Format(_environment.ZipArchiveNameFormatString, vendorNameEscaped, ioddEntry.VendorId, ioddEntry.DeviceId, dradeNiaRevEscaped, versionStringEscaped);
                            fileName = Path.Combine(zipArchiveDownloadFolderPath, downloadFileName);
                            // File.Create replaces any existing file of that name, so downloading
                            // the same entry again overwrites the earlier copy.
                            using (var zipFileStream = File.Create(fileName))
                            {
                                int readByte;
                                do
                                {
                                    // Copies one byte at a time until ReadByte returns -1 at the
                                    // end of the stream.
                                    readByte = stream.ReadByte();
                                    if (readByte != -1)
                                        zipFileStream.WriteByte((byte)readByte);
                                }
                                while (readByte != -1);
                                zipFileStream.Close();
                            }
                        }
                        catch (Exception exception)
                        {
                            _environment.LogError(exception.Message);
                            throw;
                        }
                    }
                    // Reached only after the file is fully written, so fileName is set whenever
                    // the loop is left normally.
                    break; // leave loop
                }
                catch (WebException webException)
                {
                    _environment.LogError(webException.Message, webException.Status.ToString());
                    if (networkProxyHelper.Retry(webException))
                    {
                        continue;
                    }
                    throw;
                }
            }

            _environment.LogMessage("Saved downloaded ZIP archive file:", fileName);
            return fileName;
        }

        /// <summary>
        /// Same callback pattern as DownloadIoddInfoAsync, but null arguments are rejected on the
        /// calling thread before any work starts.
        /// </summary>
        public void DownloadSingleIoddZipArchiveAsync(IoddEntry ioddEntry, Action<string, Exception> callback)
        {
            if (ioddEntry == null)
                throw new ArgumentNullException("ioddEntry");
            if (callback == null)
                throw new ArgumentNullException("callback");

            var downloadIoddZipArchiveDelegate = new Func<IoddEntry, String>(DownloadSingleIoddZipArchive);
            downloadIoddZipArchiveDelegate.BeginInvoke(ioddEntry, ar =>
            {
                Exception exception = null;
                string fileResult = null;
                try
                {
                    fileResult = downloadIoddZipArchiveDelegate.EndInvoke(ar);
                }
                catch (Exception ex)
                {
                    exception = ex;
                }
                if (_environment.Synchronizer != null && _environment.Synchronizer.InvokeRequired)
                {
                    _environment.Synchronizer.BeginInvoke(callback, new object[] { fileResult, exception });
                }
                else
                {
                    try
                    {
                        callback(fileResult, exception);
                    }
                    catch (InvalidOperationException invalidOperationException)
                    {
                        _environment.LogError(invalidOperationException.Message, "Please provide a synchronisation context in the Environment of the DownloadManager");
                    }
                    catch (Exception exceptionInCallback)
                    {
                        _environment.LogError(exceptionInCallback.Message);
                    }
                }
            }, null);
        }

        /// <summary>
        /// Downloads and extracts each entry in turn, deleting each archive once it is unpacked,
        /// and returns the extraction folders in input order. The first exception stops the batch,
        /// and folders already extracted stay on disk; a null entry makes
        /// DownloadSingleIoddZipArchive throw ArgumentNullException.
        /// </summary>
        public IList<string> DownloadAndExtractMultipleIoddZipArchives(IList<IoddEntry> ioddEntries)
        {
            if (ioddEntries == null)
                throw new ArgumentNullException("ioddEntries");

            const bool deleteZipArchive = true; 
            var extractDirectoryList = new List<string>();
            foreach (var ioddEntry in ioddEntries)
            {
                var zipArchiveFilePath = DownloadSingleIoddZipArchive(ioddEntry);
                // An empty path skips extraction, and no folder is added for that entry.
                if (string.IsNullOrEmpty(zipArchiveFilePath) == false)
                {
                    string devicefilePath = ExtractFilesFromIoddZipArchive(zipArchiveFilePath, deleteZipArchive);
                    extractDirectoryList.Add(devicefilePath);
                }
            }
            return extractDirectoryList;
        }

        /// <summary>
        /// Runs the batch on a separate thread; the callback gets the folder list or the first
        /// exception, delivered the same way as in the other Async methods.
        /// </summary>
        public void DownloadAndExtractMultipleIoddZipArchivesAsync(IList<IoddEntry> ioddEntries, Action<IList<string>, Exception> callback)
        {
            if (ioddEntries == null)
                throw new ArgumentNullException("ioddEntries");
            if (callback == null)
                throw new ArgumentNullException("callback");

            var downloadAndExtractMultipleIoddZipArchivesDelegate = new Func<IList<IoddEntry>, IList<string>>(DownloadAndExtractMultipleIoddZipArchives);
            downloadAndExtractMultipleIoddZipArchivesDelegate.BeginInvoke(ioddEntries, ar =>
            {
                Exception exception = null;
                IList<string> fileResult = null;
                try
                {
                    fileResult = downloadAndExtractMultipleIoddZipArchivesDelegate.EndInvoke(ar);
                }
                catch (Exception ex)
                {
                    exception = ex;
                }
                if (_environment.Synchronizer != null && _environment.Synchronizer.InvokeRequired)
                {
                    _environment.Synchronizer.BeginInvoke(callback, new object[] { fileResult, exception });
                }
                else
                {
                    try
                    {
                        callback(fileResult, exception);
                    }
                    catch (InvalidOperationException invalidOperationException)
                    {
                        _environment.LogError(invalidOperationException.Message, "Please provide a synchronisation context in the Environment of the DownloadManager");
                    }
                    catch (Exception exceptionInCallback)
                    {
                        _environment.LogError(exceptionInCallback.Message);
                    }
                }
            }, null);
        }

        /// <summary>
        /// Unpacks an archive into a folder under ExtractBaseFolderPath named after the archive
        /// file without its extension, and returns that folder path. Any failure is logged as a
        /// message with the archive path and then rethrown.
        /// </summary>
        public string ExtractFilesFromIoddZipArchive(string zipArchiveFilePath, bool deleteZipArchiveFileAfterExtract)
        {
            // An empty string also throws ArgumentNullException, not ArgumentException.
            if (string.IsNullOrEmpty(zipArchiveFilePath))
                throw new ArgumentNullException("zipArchiveFilePath");
           
            try
            {
                if (!File.Exists(zipArchiveFilePath))
                {
                    throw new System.IO.FileNotFoundException(zipArchiveFilePath);
                }

                _environment.LogMessage("Extracting files from IODD ZIP archive.", zipArchiveFilePath);
                
                // create extraction base folder
                string extractBaseFolderPath = _environment.ExtractBaseFolderPath;
                if (!Directory.Exists(extractBaseFolderPath))
                {
                    Directory.CreateDirectory(extractBaseFolderPath);
                }

                // Example: an archive named Vendor_310.zip unpacks into a Vendor_310 folder under
                // ExtractBaseFolderPath.
                string fileName = Path.GetFileNameWithoutExtension(zipArchiveFilePath);
                string folderName = Path.Combine(extractBaseFolderPath, fileName);
                
                // Prepare folder for extracting:Need to remove devices folder if it's already there
                if (Directory.Exists(folderName))
                {
                    // The recursive delete clears any earlier extraction of the same archive, so
                    // old and new files never mix; it throws if a file inside is locked.
                    Directory.Delete(folderName, true);
                }
                Directory.CreateDirectory(folderName);
                
                // extract files from zip
                ZipUtils.ZipExtractor.ExtractAllFilesFromZipArchive(zipArchiveFilePath, folderName);

                _environment.LogMessage("Extracted files from IODD ZIP archive to folder.", folderName);

                // delete zip archive after extraction
                if (deleteZipArchiveFileAfterExtract)
                {
                    // The archive is deleted only after extraction succeeds; if extraction throws,
                    // it stays on disk.
                    File.Delete(zipArchiveFilePath);
                }
                return folderName;
            }
            catch (Exception exception)
            {
                _environment.LogMessage(exception.Message, zipArchiveFilePath);
                throw;
            }
        }

        /// <summary>
        /// Arguments are checked on the caller's thread; the callback then gets the folder path or
        /// the exception.
        /// </summary>
        public void ExtractFilesFromIoddZipArchiveAsync(string zipArchiveFilePath, bool deleteZipArchiveFileAfterExtract, Action<string, Exception> callback)
        {
            if (string.IsNullOrEmpty(zipArchiveFilePath))
                throw new ArgumentNullException("zipArchiveFilePath");
            if (callback == null)
                throw new ArgumentNullException("callback");

            var extractFilesFromIoddZipArchiveDelegate = new Func<string, bool, String>(ExtractFilesFromIoddZipArchive);
            extractFilesFromIoddZipArchiveDelegate.BeginInvoke(zipArchiveFilePath, deleteZipArchiveFileAfterExtract, ar =>
            {
                Exception exception = null;
                string fileResult = null;
                try
                {
                    fileResult = extractFilesFromIoddZipArchiveDelegate.EndInvoke(ar);
                }
                catch (Exception ex)
                {
                    exception = ex;
                }
                if (_environment.Synchronizer != null && _environment.Synchronizer.InvokeRequired)
                {
                    _environment.Synchronizer.BeginInvoke(callback, new object[] { fileResult, exception });
                }
                else
                {
                    try
                    {
                        callback(fileResult, exception);
                    }
                    catch (InvalidOperationException invalidOperationException)
                    {
                        _environment.LogError(invalidOperationException.Message, "Please provide a synchronisation context in the Environment of the DownloadManager");
                    }
                    catch (Exception exceptionInCallback)
                    {
                        _environment.LogError(exceptionInCallback.Message);
                    }
                }
            }, null);
        }

        /// <summary>
        /// Writes the list through XmlToolkit; LoadIoddInfoFromOfflineFile reads the same list type
        /// back from such a file.
        /// </summary>
        public void SaveIoddInfoToOfflineFile(List<DeviceVariantEntry> deviceVariantEntries, string filePath)
        {
            XmlToolkit.SerializeObjectToFile(deviceVariantEntries, filePath);
        }

        public List<DeviceVariantEntry> LoadIoddInfoFromOfflineFile(string filePath)
        {
            return XmlToolkit.DeserializeObjectFromFile<List<DeviceVariantEntry>>(filePath);
        }
        
        public IEnvironment Environment
        {
            get
            {
                return _environment;
            }
        }

        #region Helper Methods

        /// <summary>
        /// Makes a value usable inside a file name: each character listed by
        /// Path.GetInvalidFileNameChars becomes '_', so "a/b" becomes "a_b", and a value of exactly
        /// "." or ".." becomes "_" or "__" so it cannot name the current or parent folder. Null is
        /// returned as is, and string.Format then renders it as empty.
        /// </summary>
        private static string EscapeFileNameChars(string value)
        {
            if (value == null)
                return null;
            foreach (var invalidChar in Path.GetInvalidFileNameChars())
            {
                value = value.Replace(invalidChar, '_');
            }
            if (value == "." || value == "..")
            {
                value = value.Replace('.', '_');
            }
            return value;
        }

        /// <summary>
        /// Keeps the first entry for each Key and drops later ones, preserving order. The
        /// Dictionary uses the default case-sensitive comparer, so Keys that differ only in letter
        /// case both stay, even though CompareByKey ranks them equal.
        /// </summary>
        private List<DeviceVariantEntry> RemoveDuplicates(ICollection<DeviceVariantEntry> originalList)
        {
            string log = String.Format("Original list has {0} entries. Checking for duplicates. ", originalList.Count);
            _environment.LogMessage(log,null);

            int duplicateCount = 0;
            Dictionary<string, DeviceVariantEntry> entryMap = new Dictionary<string, DeviceVariantEntry>();
            List<DeviceVariantEntry> resultList = new List<DeviceVariantEntry>();

            foreach (DeviceVariantEntry entry in originalList)
            {
                string key = entry.Key;
                if (!entryMap.ContainsKey(key))
                {
                    entryMap.Add(key, entry);
                    resultList.Add(entry);
                }
                else
                {
                    duplicateCount++;
                    log = String.Format("Ignoring duplicate: {0}", entry);
                    _environment.LogMessage(log, null);
                }
            }

            log = String.Format("Finished checking for duplicate entries. Ignored {0} entries.", duplicateCount);
            _environment.LogMessage(log, null);

            return resultList;
        }

        /// <summary>
        /// Writes a count line, then one line per entry numbered from 1 in a four-wide column.
        /// </summary>
        private void LogEntries(ICollection<DeviceVariantEntry> entries)
        {
            string log; 
            log = String.Format("Logging all entries. List has {0} entries.", entries.Count);
            _environment.LogMessage(log, null);
            
            int entryNumber = 0;
            foreach (DeviceVariantEntry entry in entries)
            {
                entryNumber++;
                log = String.Format("#{0,4}   {1}", entryNumber, entry);
                _environment.LogMessage(log,null);
            }
        }

        /// <summary>
        /// Does nothing without a callback; otherwise it marshals through Synchronizer when needed,
        /// or calls the callback directly and logs and swallows what it throws, so a failing
        /// progress handler does not stop a download.
        /// </summary>
        private void ProgressHelper(Action<ProgressInfo> progressInfoCallback, ProgressInfo progress)
        {
            if (progressInfoCallback == null)
                return;
            if ((_environment.Synchronizer != null) && (_environment.Synchronizer.InvokeRequired))
            {
                _environment.Synchronizer.BeginInvoke(progressInfoCallback, new object[] { progress });
            }
            else
            {
                try
                {

                    progressInfoCallback(progress);
                }
                catch (InvalidOperationException invalidOperationException)
                {
                    _environment.LogError(invalidOperationException.Message, "Please provide a synchronization context in the Environment of the DownloadManager!");
                }
                catch (Exception exceptionInCallback)
                {
                    _environment.LogError(exceptionInCallback.Message);
                }
            }
        }

        #endregion Helper Methods
    }
}
