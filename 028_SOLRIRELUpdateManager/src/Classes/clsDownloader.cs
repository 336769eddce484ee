/*
 * Downloads one update package on a background thread and keeps its progress in a cache record.
 * StartResumeDownload saves the record as DOWNLOADING and starts the worker. Pause, discard and
 * dispose all stop the worker and wait for it to end. The worker asks for a byte range from the
 * recorded size, appends when the server answers with partial content, and saves the final state.
 * Record reads and writes go through one lock shared by all downloaders. Every state change is
 * reported to the manager.
 */
using System;
using System.IO;
using System.Net;
using System.Threading;
using IxmeLix5;
using PWID.Enumerations;
using SOLRIREL.UpdateManager.Serializer;
using SOLRIREL.UpdateManager.Serializer.Classes.Data.DataFile;
using SOLRIREL.UpdateManager.Serializer.Classes.Data.DataItem;

namespace SOLRIREL.UpdateManager.Classes
{
    /// <summary>
    /// Downloads the package of one update into the local cache, as "&lt;LocalFileId&gt;&lt;extension&gt;",
    /// on a worker thread. A pause keeps the part already on disk, and the next start asks the
    /// server for the rest only. The state is kept in "&lt;LocalFileId&gt;.pwupd" beside it.
    /// </summary>
    public class clsDownloader : IDisposable
    {
        private const int CBUFFERSIZE = 64 * 1024;

        /// <summary>Guards the cache records, which the download thread writes while others read them.</summary>
        private static readonly object s_FileLock = new object();

        private readonly clsUpdateInfoItem m_Item;
        /// <summary>
        /// Guards m_Thread and the start/stop handoff, so two starts cannot launch two workers.
        /// </summary>
        private readonly object m_LockObject = new object();
        private Thread m_Thread;
        /// <summary>
        /// Volatile because the worker reads it between reads without taking a lock.
        /// </summary>
        private volatile bool m_StopRequested;

        public clsDownloader(clsUpdateInfoItem item)
        {
            m_Item = item;
        }

        /// <summary>Reads the cache record of an item, or makes a new one.</summary>
        internal static clsDataItemLocalInstallItem LoadLocalInstallItem(clsUpdateInfoItem item)
        {
            // For id "abc", the record is "abc" plus the data file extension, in the cache folder.
            string id = item.DownloadItem.LocalFileId;
            string file = Path.Combine(Statics.LocalCachePath, id + clsDataFileBase.CFILEEXTENSION);
            lock (s_FileLock)
            {
                // A missing file, a file that fails to load, or a file with no record item all
                // lead to a fresh record. That fresh record is not saved here.
                if (File.Exists(file))
                {
                    try
                    {
                        var localfile = clsDataFileBase.FactoryLoadFromFile<clsDataFileLocalInstallItem>(file);
                        var local = localfile.GetItem<clsDataItemLocalInstallItem>(false);
                        if (local != null)
                        {
                            return local;
                        }
                    }
                    catch (Exception ex)
                    {
                        PWDebug.ShowException(ex);
                    }
                }
            }

            return new clsDataItemLocalInstallItem { Id = id, Caption = item.Name };
        }

        public void StartResumeDownload()
        {
            lock (m_LockObject)
            {
                // A start while the worker is running does nothing.
                if (m_Thread != null && m_Thread.IsAlive)
                {
                    return;
                }

                var local = LoadLocalInstallItem(m_Item);
                // A finished download is neither restarted nor reported again.
                if (local.State == QuaneVelEnumUpdateInfoDownloadState.DOWNLOADED)
                {
                    return;
                }

                string address = m_Item.DownloadItem.InstallItem.Install.File.Address;
                // The file name is fixed once and kept for resumes. Its extension comes from the
                // URL path, so a path ending in "/files/setup.zip" gives "<id>.zip", with any
                // query ignored.
                if (string.IsNullOrEmpty(local.LocalFile))
                {
                    local.SetLocalFile(m_Item.DownloadItem.LocalFileId + Path.GetExtension(new Uri(address).AbsolutePath));
                }

                // The state is saved before the thread starts, so readers see DOWNLOADING at once.
                // The stop flag is reset because the last stop left it set.
                local.SetState(QuaneVelEnumUpdateInfoDownloadState.DOWNLOADING);
                Save(local);
                m_StopRequested = false;
                m_Thread = new Thread(() => Download(local, address)) { IsBackground = true, Name = "Download " + m_Item.Name };
                m_Thread.Start();
            }

            // Reported outside the lock, so a manager handler cannot block other starts or stops.
            m_Item.Manager.TriggerStateProgressChange(m_Item);
        }

        public void PauseDownload()
        {
            // Waits for the worker to end first. A stopped worker leaves the state at DOWNLOADING,
            // and only that state is turned into PAUSED. DOWNLOADED and an error-set PAUSED stay
            // unchanged.
            StopThread();
            var local = LoadLocalInstallItem(m_Item);
            if (local.State == QuaneVelEnumUpdateInfoDownloadState.DOWNLOADING)
            {
                local.SetState(QuaneVelEnumUpdateInfoDownloadState.PAUSED);
                Save(local);
            }

            m_Item.Manager.TriggerStateProgressChange(m_Item);
        }

        /// <summary>Stops the download and removes everything of it from the cache.</summary>
        public void DiscardDownload()
        {
            StopThread();
            lock (s_FileLock)
            {
                // The pattern "<id>.*" matches both the package file and its record.
                foreach (var file in Directory.EnumerateFiles(Statics.LocalCachePath, m_Item.DownloadItem.LocalFileId + ".*"))
                {
                    File.Delete(file);
                }
            }

            m_Item.Manager.TriggerStateProgressChange(m_Item);
        }

        /// <summary>Blocks until a running download has finished.</summary>
        public void WaitForCompletion()
        {
            Thread thread = m_Thread;
            if (thread != null)
            {
                thread.Join();
            }
        }

        public void Dispose()
        {
            StopThread();
        }

        private static void Save(clsDataItemLocalInstallItem local)
        {
            lock (s_FileLock)
            {
                local.SaveChanges();
            }
        }

        private void StopThread()
        {
            Thread thread;
            lock (m_LockObject)
            {
                thread = m_Thread;
                // The flag is only checked between reads, so the join below waits until the
                // current read returns. Joining outside the lock keeps m_LockObject free
                // meanwhile.
                m_StopRequested = true;
            }

            if (thread != null)
            {
                thread.Join();
            }
        }

        private void Download(clsDataItemLocalInstallItem local, string address)
        {
            try
            {
                // Resumes from the size recorded for the earlier run. Zero means a fresh request
                // without a Range header.
                long offset = local.DonwloadSize;
                var request = (HttpWebRequest)WebRequest.Create(address);
                if (offset > 0)
                {
                    // Asks for the bytes from the offset to the end of the file.
                    request.AddRange(offset);
                }

                using (var response = (HttpWebResponse)request.GetResponse())
                {
                    // A server that ignores the range sends the whole file again.
                    bool append = offset > 0 && response.StatusCode == HttpStatusCode.PartialContent;
                    // With offset 1,000,000 and a partial response of 4,000,000 bytes, the total
                    // is 5,000,000. A full 200 answer gives the content length alone and recreates
                    // the file. An unknown length (-1) records 0.
                    long total = response.ContentLength < 0 ? 0 : response.ContentLength + (append ? offset : 0);
                    local.LocalFileSize = total;
                    Save(local);
                    using (Stream input = response.GetResponseStream())
                    using (var output = new FileStream(local.LocalFileWithPath, append ? FileMode.Append : FileMode.Create, FileAccess.Write))
                    {
                        byte[] buffer = new byte[CBUFFERSIZE];
                        int read;
                        // A stop keeps the part already written on disk, so the next start can
                        // resume from it.
                        while (!m_StopRequested && (read = input.Read(buffer, 0, buffer.Length)) > 0)
                        {
                            output.Write(buffer, 0, read);
                            // Progress is read from the size of the file on disk.
                            output.Flush();
                            m_Item.Manager.TriggerStateProgressChange(m_Item);
                        }
                    }
                }

                // DOWNLOADED is set only when the stream ended without a stop request.
                if (!m_StopRequested)
                {
                    local.SetState(QuaneVelEnumUpdateInfoDownloadState.DOWNLOADED);
                }
            }
            catch (Exception ex)
            {
                // Closes the server's error response so its connection is freed.
                if ((ex is WebException) && (((WebException)ex).Response != null)) ((WebException)ex).Response.Close();
                PWDebug.ShowException(ex);
                // A failure leaves the download paused with its message, so the next start tries
                // again.
                local.SetState(QuaneVelEnumUpdateInfoDownloadState.PAUSED, false);
                local.Error = ex.Message;
            }

            try
            {
                // In a separate try, so a failed save is only reported and does not escape the
                // worker thread.
                Save(local);
                m_Item.Manager.TriggerStateProgressChange(m_Item);
            }
            catch (Exception ex)
            {
                PWDebug.ShowException(ex);
            }
        }
    }
}
