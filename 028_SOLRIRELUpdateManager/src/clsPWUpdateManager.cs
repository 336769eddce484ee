/*
 * Keeps the list of available updates, first from a cached server file read at startup and later
 * from an update server, and exposes it both as update-info items and as device catalogue nodes.
 * Each public Begin method wraps its arguments in an async-result parameter and queues a private
 * Action method through AsyncResultFactory, and the matching End method collects that result.
 * SetServer is where new server data replaces the current data: it reconciles cached download
 * files, rebuilds both lists under m_LockObject and raises UpdateInfoChanged. Download control
 * goes through one clsDownloader per local file id, while install and node creation share
 * m_ActionLockObject.
 */
using System;
using PWID.Exceptions;
using PWID.Interfaces;
using PWID.Intern.Interfaces;
using PWID.Enumerations;
using IxmeLix5;
using PWID.EventArgs;
using SOLRIREL.UpdateManager.Classes;
using SOLRIREL.UpdateManager.Serializer.Classes.Data.DataFile;
using System.Threading;
using System.Linq;
using SOLRIREL.UpdateManager.Serializer.Classes.Data.DataItem;
using PWID;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using PWID.Types;
using SOLRIREL.UpdateManager.Serializer;
using System.Collections.ObjectModel;
using SOLRIREL.UpdateManager.Serializer.Classes.General;

namespace SOLRIREL.UpdateManager
{
    /// <summary>
    /// Acts as the update manager and also as the catalogue provider: UpdateCatalogue returns this
    /// same object, and the catalogue nodes it lists are built from the same server data as the
    /// update-info items.
    /// </summary>
    public class clsPWUpdateManager : clsPWBase, IQuaneVelCatalogue, IQuaneVelNodePersistentData, IQuaneVelDeviceInt, IQuaneVelDescriptor, IQuaneVelUpdateManager
    {
        /// <summary>
        /// Milliseconds that Monitor.TryEnter waits for m_ActionLockObject, so a second install or
        /// node creation gives up after one second instead of queueing behind the first.
        /// </summary>
        const int CLOCKTIMEOUT = 1000;

        /// <summary>
        /// Guards m_Server, m_UpdateInfoList, m_CatalogueItemList and the StateProgressChanged
        /// subscriber list, so readers never see the lists halfway through a rebuild in SetServer.
        /// </summary>
        object m_LockObject = new object();
        /// <summary>
        /// Kernel handed in by the constructor; Dispose sets it back to null, and the refresh and
        /// node-creation paths dereference it for their user-interface calls.
        /// </summary>
        IQuaneVelKernel m_SOLRIREL = null;        

        /// <summary>
        /// Current server data; null until the cached file or a refresh has been applied through
        /// SetServer.
        /// </summary>
        clsDataFileServer m_Server = null;
        /// <summary>
        /// Held for the whole of an install, so a second install or a node creation that arrives
        /// meanwhile fails with QuaneVelExceptionFunctionAlreadyRunning.
        /// </summary>
        object m_ActionLockObject = new object();
        /// <summary>
        /// Label of the action that last took m_ActionLockObject; only used to build the "currently
        /// active" message for a rejected caller.
        /// </summary>
        string m_LockedAction = "";
        List<clsUpdateInfoItem> m_UpdateInfoList = new List<clsUpdateInfoItem>();
        List<IQuaneVelCatalogueNode> m_CatalogueItemList = new List<IQuaneVelCatalogueNode>();
        string m_LocalCachePath = "";
        EventHandler<QuaneVelEventBaseArgs> m_StateProgressChanged;
        EventHandler<QuaneVelEventProjectNodeArgs> m_CreatedNodeEvent;

        /// <summary>
        /// One downloader per LocalFileId, shared by start/resume, pause and discard, so every call
        /// for the same file reaches the same clsDownloader; the dictionary itself is the lock
        /// object.
        /// </summary>
        Dictionary<string, clsDownloader> m_DownloaderList = new Dictionary<string, clsDownloader>();

        /// <summary>
        /// Certificate passed to FactoryLoadFromServer; stays null when the embedded resource is
        /// missing or cannot be read.
        /// </summary>
        IxmeLix5.clsCertificate m_Certificate = null;
        /// <summary>
        /// Records why m_Certificate could not be built, so the constructor does not throw for a
        /// certificate problem.
        /// </summary>
        Exception m_CertificateException = null;
        /// <summary>
        /// Default catalogue address, replaced in the constructor when the
        /// UpdateManagerServerAddress registry value is set.
        /// </summary>
        string m_ServerAddress = "https://updates.example/dictionary/catalog.pwupd";


        /// <summary>
        /// Runs once, before the first instance is created, and registers this type with PWDebug
        /// under the name "UpdateManager".
        /// </summary>
        static clsPWUpdateManager()
        {
            PWDebug.AddDescriptorType(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType, "UpdateManager");
        }
        

        /// <summary>
        /// Loads the embedded certificate, derives the cache paths from the kernel's system
        /// information, queues the read of the cached server file and applies the registry
        /// settings. The kernel must be non-null, since its UserInterface is dereferenced straight
        /// away.
        /// </summary>
        public clsPWUpdateManager( IQuaneVelKernel solrirel)
        {
            try
            {
                string cert = "";

                // GetManifestResourceStream returns null when the resource is not embedded, which
                // is why the stream is checked before a reader is built on it.
                using (Stream cs = Assembly.GetExecutingAssembly().GetManifestResourceStream("SOLRIREL.UpdateManager.Resources.quanevel.crt"))
                {
                    if(cs != null)
                    {                        
                        using (var reader = new StreamReader(cs))
                        {
                            cert = reader.ReadToEnd();
                        }
                    }
                }

                // An empty resource is treated like a missing one, with a recorded exception and
                // no certificate.
                if (!String.IsNullOrEmpty(cert))
                {
                    m_Certificate = new clsCertificate(cert);
                } else
                {
                    m_CertificateException = new Exception("QuaneVel certificate not found.");
                }
                
            } catch(Exception ex)
            {
                // Any failure while reading or parsing the certificate is stored here instead of
                // propagating, so construction carries on with m_Certificate left null.
                m_CertificateException = ex;
            }


            m_SOLRIREL = solrirel;

            // The cache folder is "UpdateManager" under the common application settings path; the
            // cached server file and the downloaded files live there.
            m_LocalCachePath = Path.Combine( m_SOLRIREL.UserInterface.SystemInformation.CommonAppSettingsPath, "UpdateManager");

            // Statics is static, so these paths are shared process-wide and the last instance
            // constructed sets them.
            Statics.LocalCachePath = m_LocalCachePath;
            Statics.XsdPath = System.IO.Path.Combine(m_SOLRIREL.UserInterface.SystemInformation.Path,"XmlSchemas");



            //Read local file
            AsyncResultFactory.StartAction(new WaitCallback(ActionReadAvailableUpdates));

            // The cache read queued above runs on a worker and may finish before or after the
            // registry settings are applied. The HTTP log writer comes from registry value
            // UpdateManagerHttpLog, with an empty string as the default.
            clsHttpHelper.SetLogWriter(clsRegistry.GetRegValue(m_SOLRIREL.UserInterface.SystemInformation.KeySettings, "", "", "UpdateManagerHttpLog", "").ToString());
            // The update server address can be set the same way (value UpdateManagerServerAddress).
            m_ServerAddress = clsRegistry.GetRegValue(m_SOLRIREL.UserInterface.SystemInformation.KeySettings, "", "", "UpdateManagerServerAddress", m_ServerAddress).ToString();

        }
        

        /// <summary>
        /// Takes the downloader lock so no start, pause or discard can add a downloader while they
        /// are being disposed and the dictionary is cleared.
        /// </summary>
        protected override bool Dispose(bool disposing)
        {
            lock(m_DownloaderList)
            {
                // Clearing the kernel here means later refresh or node-creation work on this
                // instance no longer reaches the user interface through it.
                m_SOLRIREL = null;
                foreach(var ele in m_DownloaderList)
                {
                    ele.Value.Dispose();
                }
                m_DownloaderList.Clear();
            }

            return base.Dispose(disposing);
        }

        /// <summary>
        /// Worker for the startup read: when quanevel.pwupd exists in the cache folder it is parsed
        /// and applied, otherwise both lists stay empty until a refresh. Errors are only shown
        /// through PWDebug, never passed on.
        /// </summary>
        void ActionReadAvailableUpdates(object state)
        {
            try
            {
                PWDebug.TraceIn();
                //Retrieve local file
                string localfile = System.IO.Path.Combine(m_LocalCachePath, "quanevel.pwupd");
                if (File.Exists(localfile))
                {
                    clsDataFileServer server = clsDataFileBase.FactoryLoadFromFile<clsDataFileServer>(localfile);
                    // saveflag stays false, so the file that was just read is not written back.
                    this.SetServer(server);
                }

                PWDebug.TraceOut();
            }
            catch (Exception ex)
            {
                PWDebug.ShowException(ex);
            }
        }

        /// <summary>
        /// Writes the current server data under the same lock that SetServer uses, so it never
        /// saves data that is halfway replaced; it does nothing before data has been loaded.
        /// </summary>
        internal void SaveServerFile()
        {
            lock (m_LockObject)
            {
                if (m_Server != null)
                {
                    m_Server.SaveDataToFile(true, null);
                }
            }
        }

        /// <summary>
        /// Replaces the current server data with new data. When data already exists, the cached
        /// download files are first reconciled against it, so files still in use keep their ids and
        /// the rest are deleted. Then the update-info and catalogue lists are rebuilt from the new
        /// data, the data is optionally saved, and UpdateInfoChanged is raised.
        /// </summary>
        void SetServer(clsDataFileServer server, bool saveflag = false)
        {
            lock (m_LockObject)
            {
                //Remove stale local files
                if (m_Server != null)
                {
                    // Reconciliation needs existing data to compare with; on the first load
                    // nothing in the cache is deleted.
                    var newdownloaditems = server.GetItems<clsDataItemServer>();
                    var olddownloaditems = m_Server.GetItems<clsDataItemServer>();
                    List<string> fileidstodelete = new List<string>();
                    // In this pair of loops, olditem walks the entries of the incoming data and
                    // newitem walks the entries of the current m_Server; matching is by server
                    // entry Id.
                    foreach(var olditem in newdownloaditems)
                    {
                        foreach(var newitem in olddownloaditems)
                        {
                            if (olditem.Id == newitem.Id)
                            {
                                // If the incoming entry's local state has a non-empty LastError,
                                // every download file of the matching current entry is marked for
                                // deletion.
                                if (olditem.GetItem<clsDataItemLocalState>(true).LastError != "") //Error case, simply discard local files
                                {
                                    foreach (var item in newitem.GetItems<clsDataItemDownloadItem>())
                                    {
                                        fileidstodelete.Add(item.LocalFileId);
                                    }
                                } else
                                {
                                    // Otherwise each current download item is looked up by Id in
                                    // the incoming entry's list.
                                    var localitemlist = olditem.GetItems<clsDataItemDownloadItem>();
                                    foreach (var remoteitem in newitem.GetItems<clsDataItemDownloadItem>())
                                    {
                                        bool matchfileflag = false;
                                        foreach (var localitem in localitemlist)
                                        {
                                            if (localitem.Id == remoteitem.Id)
                                            {
                                                // A match copies the current LocalFileId onto the
                                                // incoming item, so a file already downloaded stays
                                                // attached to the new data instead of being fetched
                                                // again.
                                                localitem.LocalFileId = remoteitem.LocalFileId;
                                                matchfileflag = true;
                                                break;
                                            }
                                        }
                                        // A current download item that the incoming data no longer
                                        // lists loses its file; for example, if current items A
                                        // and B meet incoming A and C, A keeps its file id and B's
                                        // files are deleted.
                                        if (!matchfileflag)
                                        {
                                            fileidstodelete.Add(remoteitem.LocalFileId);
                                        }
                                    }
                                }
                                
                            }
                        }
                    }

                    // Deletes every cached file whose name starts with the id followed by a dot;
                    // failures are swallowed so one locked file does not stop the rest of the
                    // update.
                    foreach (var fileid in fileidstodelete)
                    {
                        foreach(var file in Directory.EnumerateFiles(m_LocalCachePath, fileid + ".*"))
                        {
                            try
                            {
                                File.Delete(file);
                            } catch //eat all
                            {

                            }
                        }
                    }
                }
                

                // Download items of all server entries are collected into one flat list before the
                // old lists are cleared.
                var types = server.GetItems<clsDataItemServer>();


                List<clsDataItemDownloadItem> fitems = new List<clsDataItemDownloadItem>();
                foreach (var ele in types)
                {
                    fitems.AddRange(ele.GetItems<clsDataItemDownloadItem>());
                }

                // From here on m_Server is the new data, and the two lists are emptied and rebuilt
                // from it while the lock is still held.
                m_Server = server;
                
                m_UpdateInfoList.Clear();
                m_CatalogueItemList.Clear();
                
                foreach (var fitem in fitems)
                {
                    // Each download item becomes exactly one clsUpdateInfoItem, whatever its
                    // component type.
                    clsUpdateInfoItem item = new clsUpdateInfoItem(this, fitem);
                    m_UpdateInfoList.Add(item);

                    var comp = fitem.InstallItem.Component;                                        
                    // Only Device components give catalogue entries: one clsCatalogueItem for each
                    // catalogue node of each DTM, linked to the update-info item that installs it.
                    if(comp.Type == QuaneVelEnumUpdateInfoType.Device)
                    {
                        var dtms = comp.GetItems<clsDataItemDtm>();
                        foreach (var dtm in dtms)
                        {
                            var nodes = dtm.GetItems<clsDataItemCatalogueNode>();
                            foreach (var node in nodes)
                            {
                                IQuaneVelCatalogueNode node1 = new clsCatalogueItem(item, dtm, node);
                                m_CatalogueItemList.Add(node1);
                            }
                        }
                    }
                    //Build catalogue
                }

                // Only a refresh passes true, so downloaded data is written to the cache file
                // while the startup read is not rewritten.
                if (saveflag)
                {
                    m_Server.SaveDataToFile(true,null);
                }

            }

            // Raised after the lock is released, so handlers can read Collection or GetUpdateInfo
            // without blocking; the delegate is copied first so an unsubscribe between the check
            // and the call does no harm.
            var evt = UpdateInfoChanged;
            if (evt != null)
            {
                evt(this, new QuaneVelEventBaseArgs());
            }
        }


        /// <summary>
        /// Raises StateProgressChanged with the update-info item as sender rather than the manager,
        /// so handlers can tell which item changed from the sender.
        /// </summary>
        internal void TriggerStateProgressChange(clsUpdateInfoItem item)
        {
            var evt = m_StateProgressChanged;
            if (evt != null)
            {
                evt.Invoke(item, new QuaneVelEventBaseArgs());
            }
        }

        public string LocalCachePath
        {
            get
            {
                return m_LocalCachePath;
            }
        }

        /// <summary>
        /// Gives helper classes access to the kernel; returns null after Dispose.
        /// </summary>
        internal IQuaneVelKernel SOLRIREL
        {
            get
            {
                return m_SOLRIREL;
            }
        }


        /// <summary>
        /// Returns a snapshot: the list is copied under the lock, so later rebuilds in SetServer do
        /// not change a collection a caller already holds.
        /// </summary>
        ReadOnlyCollection<IQuaneVelUpdateInfo> IQuaneVelUpdateManager.Collection
        {
            get
            {

                lock (m_LockObject)
                {
                    return new ReadOnlyCollection<IQuaneVelUpdateInfo>(m_UpdateInfoList.ToArray().Cast<PWID.Interfaces.IQuaneVelUpdateInfo>().ToList());
                }
            }
        }

        /// <summary>
        /// Worker for BeginDiscardPackageDownload. A downloader is created if none exists for the
        /// file yet, so a discard also works for a file that was not started in this session. The
        /// async result gets true, or the exception when the item is not a clsUpdateInfoItem or a
        /// step fails.
        /// </summary>
        void ActionDiscardDownload(object state)
        {
            try
            {
                PWDebug.TraceIn();
                // The state must be the ActionParameterResult1 built by
                // BeginDiscardPackageDownload; a different object fails the cast and is only
                // logged by the outer catch, so the async result is never completed.
                var arg = (ActionParameterResult1<IQuaneVelUpdateInfo>)state;
                var result = (AsyncResult<bool>)arg.AsyncResult;
                Exception ex = null;
                IQuaneVelUpdateInfo package = arg.Result1;

                bool ret = false;

                try
                {
                    clsUpdateInfoItem item = package as clsUpdateInfoItem;

                    if (item == null)
                    {
                        throw new Exception("ActionStartResumeDownload invalid IQuaneVelUpdateInfo package.");
                    }

                    // The cache folder is created first because the downloader works with files in
                    // it.
                    if (!Directory.Exists(this.m_LocalCachePath))
                    {
                        Directory.CreateDirectory(this.m_LocalCachePath);
                    }


                    clsDownloader download = null;
                    lock (m_DownloaderList)
                    {
                        if (m_DownloaderList.ContainsKey(item.DownloadItem.LocalFileId))
                        {
                            download = m_DownloaderList[item.DownloadItem.LocalFileId];
                        } else
                        {
                            download = new clsDownloader(item);
                            m_DownloaderList.Add(item.DownloadItem.LocalFileId, download);
                        }
                    }

                    if (download != null)
                    {
                        download.DiscardDownload();
                    }

                    ret = true;
                }
                catch (Exception ex1)
                {
                    ex = ex1;
                }
                // The exception is shown through PWDebug and also stored in the async result, so
                // the caller of EndDiscardPackageDownload gets it as well.
                if (ex != null)
                {
                    PWDebug.ShowException(ex);
                    result.SetAsCompleted(ex, false);
                }
                else
                {
                    result.SetAsCompleted(ret, false);
                }



                PWDebug.TraceOut();
            }
            catch (Exception ex)
            {
                PWDebug.ShowException(ex);
            }
        }

        /// <summary>
        /// Queues ActionDiscardDownload with a bool async result; EndDiscardPackageDownload
        /// collects that value.
        /// </summary>
        public IAsyncResult BeginDiscardPackageDownload(IQuaneVelUpdateInfo package, AsyncCallback callback, object state)
        {
            return AsyncResultFactory.StartAction(
                new ActionParameterResult1<IQuaneVelUpdateInfo>(
                new AsyncResult<bool>(callback, state)
                , "", package), this.ActionDiscardDownload);
        }

        public bool EndDiscardPackageDownload(IAsyncResult asyncResult)
        {
            return AsyncResultFactory.EndActionBool(asyncResult);
        }

        /// <summary>
        /// Looks up by descriptor: catalogue nodes are matched by their DTMId, other descriptors by
        /// their Id. The type stays None, so only update-info items whose UpdateInfoType is None
        /// can match here.
        /// </summary>
        IQuaneVelUpdateInfo IQuaneVelUpdateManager.GetUpdateInfo(IQuaneVelDescriptor sourceobject)
        {

            string id = sourceobject.Id;
            QuaneVelEnumUpdateInfoType type = QuaneVelEnumUpdateInfoType.None;
            if (sourceobject is IQuaneVelCatalogueNode)
            {
                id = (sourceobject as IQuaneVelCatalogueNode).DTMId;
            }

            return this.GetUpdateInfo(type, id);
        }

        /// <summary>
        /// Linear search under the lock that returns the first item whose type and TypeId both
        /// match, or null when none does.
        /// </summary>
        public IQuaneVelUpdateInfo GetUpdateInfo(QuaneVelEnumUpdateInfoType infotype, string id)
        {
            IQuaneVelUpdateInfo ret = null;
            lock (m_LockObject)
            {
                foreach (var item in m_UpdateInfoList)
                {
                    if (item.UpdateInfoType == infotype && id == item.TypeId)
                    {
                        ret = item;
                        break;
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Worker for BeginInstall: runs a clsInstaller for the package while holding
        /// m_ActionLockObject, so one install runs at a time. A wrong package type, an install
        /// failure or a busy lock completes the async result with an exception; success completes
        /// it with null.
        /// </summary>
        void ActionInstall(object state)
        {
            try
            {
                PWDebug.TraceIn();
                var arg = (ActionParameterResult1<IQuaneVelUpdateInfo>)state;
                var result = (AsyncResultNoResult)arg.AsyncResult;
                Exception ex = null;
                clsUpdateInfoItem package = arg.Result1 as clsUpdateInfoItem;


                if (package == null)
                {
                    ex = new QuaneVelException("Invalid QuaneVelUpdateInfo object");
                }
                else
                {
                    // Waits at most CLOCKTIMEOUT for a running install or node creation to finish
                    // before giving up.
                    if (Monitor.TryEnter(m_ActionLockObject, CLOCKTIMEOUT))
                    {
                        m_LockedAction = "Install <" + package.Name + ">";

                        try
                        {
                            // The installer is disposed as soon as Start returns or throws.
                            using (clsInstaller installer = new clsInstaller(package))
                            {
                                installer.Start();
                            }
                        }
                        catch (Exception iex)
                        {
                            ex = iex;
                        }

                        // Installer exceptions are caught just above, so this Exit is reached on
                        // every path that took the lock.
                        Monitor.Exit(m_ActionLockObject);
                    }
                    else
                    {
                        // The message names whatever action last set m_LockedAction, for example
                        // "Install <name>".
                        ex = new QuaneVelExceptionFunctionAlreadyRunning("Function <" + m_LockedAction + "> currently active.");
                    }
                }
                if (ex != null)
                {
                    result.SetAsCompleted(ex, false);
                }
                else
                {
                    result.SetAsCompleted(null, false);
                }
                PWDebug.TraceOut();
            }
            catch (Exception ex)
            {
                PWDebug.ShowException(ex);
            }
        }

        /// <summary>
        /// Queues ActionInstall with a no-result async result; EndInstall only returns or rethrows.
        /// </summary>
        public IAsyncResult BeginInstall(IQuaneVelUpdateInfo package, AsyncCallback callback, object state)
        {
            var par = new ActionParameterResult1<IQuaneVelUpdateInfo>(
            new AsyncResultNoResult(callback, state), "", package);
            return AsyncResultFactory.StartAction(par, this.ActionInstall);
        }

        public void EndInstall(IAsyncResult asyncResult)
        {
            AsyncResultFactory.EndAction(asyncResult);
        }

        /// <summary>
        /// Last update time from the local state of the current server data; null before any data
        /// is loaded. Read without m_LockObject.
        /// </summary>
        public DateTime? LastUpdate
        {
            get
            {
                DateTime? ret = null;
                if (m_Server != null)
                {
                    var x = m_Server.GetItem<clsDataItemLocalState>( true);
                    if (x != null)
                    {
                        ret = x.LastUpdate;
                    }
                }

                return ret;
            }
        }

        /// <summary>
        /// Worker for BeginPauseDownload; like discard, it creates the file's downloader if none
        /// exists and completes with true or with the exception.
        /// </summary>
        void ActionPauseDownload(object state)
        {
            try
            {
                PWDebug.TraceIn();
                var arg = (ActionParameterResult1<IQuaneVelUpdateInfo>)state;
                var result = (AsyncResult<bool>)arg.AsyncResult;
                Exception ex = null;
                IQuaneVelUpdateInfo package = arg.Result1;

                bool ret = false;

                try
                {
                    clsUpdateInfoItem item = package as clsUpdateInfoItem;

                    if (item == null)
                    {
                        throw new Exception("ActionPauseDownload invalid IQuaneVelUpdateInfo package.");
                    }

                    clsDownloader download = null;
                    lock (m_DownloaderList)
                    {
                        if (m_DownloaderList.ContainsKey(item.DownloadItem.LocalFileId))
                        {
                            download = m_DownloaderList[item.DownloadItem.LocalFileId];
                        }
                        else
                        {
                            download = new clsDownloader(item);
                            m_DownloaderList.Add(item.DownloadItem.LocalFileId, download);
                        }

                        // Unlike start/resume and discard, pausing happens while the downloader
                        // lock is still held.
                        download.PauseDownload();
                    }
                    
                    ret = true;
                }
                catch (Exception ex1)
                {
                    ex = ex1;
                }
                if (ex != null)
                {
                    PWDebug.ShowException(ex);
                    result.SetAsCompleted(ex, false);
                }
                else
                {
                    result.SetAsCompleted(ret, false);
                }

                PWDebug.TraceOut();
            }
            catch (Exception ex)
            {
                PWDebug.ShowException(ex);
            }
        }

        /// <summary>
        /// Queues ActionPauseDownload with a bool async result.
        /// </summary>
        public IAsyncResult BeginPauseDownload(IQuaneVelUpdateInfo package, AsyncCallback callback, object state)
        {
            var par = new ActionParameterResult1<IQuaneVelUpdateInfo>(
            new AsyncResult<bool>(callback, state), "", package);
            return AsyncResultFactory.StartAction(par, this.ActionPauseDownload);
        }

        public bool EndPauseDownload(IAsyncResult asyncResult)
        {
            return AsyncResultFactory.EndActionBool(asyncResult);
        }

        /// <summary>
        /// Worker for BeginRefresh. When verbose, DoRefresh runs as the handler of a progress
        /// window and this call waits for the window to end; otherwise DoRefresh runs directly with
        /// no window. The async result completes with null or the exception.
        /// </summary>
        void ActionRefresh(object state)
        {
            try
            {
                PWDebug.TraceIn();
                var arg = (ActionParameterResult1<bool>)state;
                var result = (AsyncResult<bool>)arg.AsyncResult;
                Exception ex = null;

                bool verbose = arg.Result1;



                try
                {
                    if (verbose)
                    {
                        // The progress window calls DoRefresh with event arguments that carry the
                        // window, which lets DoRefresh report progress and check for cancellation.
                        var asyncresult = m_SOLRIREL.UserInterface.BeginShowProgressWindow(clsGuid.GetGuid(false), this, "Refresh Updatelist", new EventHandler<QuaneVelEventWindowArgs>(DoRefresh), null, null);
                        if (asyncresult != null)
                        {
                            m_SOLRIREL.UserInterface.EndShowProgressWindow(asyncresult);
                        }
                        else
                        {
                            ex = new Exception("Failed to show progress window");
                        }
                    } else
                    {
                        // With null arguments DoRefresh has no window: there are no progress steps
                        // or cancel checks, and errors go to PWDebug instead of a message box.
                        DoRefresh(this, null);
                    }
                    
                }
                catch (Exception ex1)
                {
                    ex = ex1;
                }
                if (ex != null)
                {
                    PWDebug.ShowException(ex);
                    result.SetAsCompleted(ex, false);
                }
                else
                {
                    result.SetAsCompleted(null, false);
                }

                PWDebug.TraceOut();
            }
            catch (Exception ex)
            {
                PWDebug.ShowException(ex);
            }
        }

        /// <summary>
        /// Downloads the catalogue file from m_ServerAddress, checks its file version, loads its
        /// sub-structures and the install data of each server entry, then applies it through
        /// SetServer with saving. Progress is reported in percent: 10 for the main file, 40 for the
        /// first sub-load and the last 50 split across server entries. User cancellation ends the
        /// work without a message; other errors become a message box when a window exists.
        /// </summary>
        void DoRefresh(object source, QuaneVelEventWindowArgs e)
        {
            Exception ex = null;
            IQuaneVelWindow1 w = null;
            try
            {
                // Running percentage passed to the window's BeginProgress calls.
                float progresscounter = 0;
                if (e != null)
                {
                    w = (IQuaneVelWindow1)e.Window;
                }

                if (!Directory.Exists(this.m_LocalCachePath))
                {
                    Directory.CreateDirectory(this.m_LocalCachePath);
                }


                clsDataFileServer server = null;
                string url = m_ServerAddress;


                //Download file from server
                if (w != null)
                {
                    // Cancellation is only checked at these progress points, so a cancel takes
                    // effect at the next step, not in the middle of a server read.
                    progresscounter += 10;
                    w.BeginProgress(progresscounter, "Load Information file from QuaneVel server", null, null);
                    if (w.ProgressCancellationToken.IsCancellationRequested)
                    {
                        ex = new QuaneVelExceptionUserCancel();
                    }
                }

                if (ex == null)
                {
                    try
                    {
                        // The certificate may be null when the embedded resource could not be
                        // loaded; it is passed on either way.
                        server = clsDataFileBase.FactoryLoadFromServer<clsDataFileServer>(url, m_Certificate);
                        // Cached under the name that ActionReadAvailableUpdates reads at start.
                        server.Filename = "quanevel.pwupd";
                        // An empty FileVersion or "1" is accepted; any other version is rejected,
                        // the data is dropped, and the message names the required version when the
                        // file gives one.
                        if (!String.IsNullOrEmpty(server.FileVersion) && server.FileVersion != "1")
                        {
                            string v = server.RquiredQuaneVelVersion;
                            if (String.IsNullOrEmpty(v))
                            {
                                v = " a new version";
                            } else
                            {
                                v = " version " + v;
                            }

                            ex = new Exception("Your version of QuaneVel is not compatible with the update manager serverfile. Please install" + v + " of QuaneVel.");
                            server = null;
                        }

                    }
                    catch (Exception ex1)
                    {
                        // Any load failure is rewritten into a message that names the URL and the
                        // original error text.
                        ex = new Exception("Failed to load: <" + url + "> Error: " + ex1.Message);
                    }
                }

                //Download file contents from server
                if (server != null)
                {
                    Exception iex = null;
                    try
                    {
                        // Fills the first sub-structure level and moves the window's progress from
                        // 10 across a span of 40.
                        clsDataFileBase.FactoryLoadSubStructureFromServer<clsDataItemServer, clsDataFileDownloadItem>(server, w, progresscounter, 40, true, null);
                        progresscounter += 40;


                        //Fetch download packages from server
                        var servers = server.GetItems<clsDataItemServer>();
                        foreach (var s in servers)
                        {
                            // Integer division spreads the last 50 percent: with 3 entries each
                            // adds 16, ending at 98. No entries means the loop body, and this
                            // division, never runs.
                            progresscounter += 50 / servers.Count;

                            // Only the host name of the entry's file address is shown in the
                            // progress text.
                            Uri u = new Uri(s.GetItem<global::SOLRIREL.UpdateManager.Serializer.Classes.Data.DataItem.clsDataItemFile>( true).Address);
                            string sname = u.Host;
                            string msgtext = "Read information from " + sname;


                            if (w != null)
                            {
                                w.BeginProgress(progresscounter, msgtext, null, null);

                                if (w.ProgressCancellationToken.IsCancellationRequested)
                                {
                                    ex = new QuaneVelExceptionUserCancel();
                                    break;
                                }
                            }                            

                            // Install data for each download item is loaded without a window, so
                            // these reads report no progress of their own.
                            clsDataFileBase.FactoryLoadSubStructureFromServer<clsDataItemDownloadItem, clsDataFileInstallItem>(s, null, 0, 100, true, null);
                        }
                    }
                    catch (QuaneVelExceptionUserCancel ex1)
                    {
                        PWDebug.ShowData(ex1);
                        ex = ex1;
                        
                    }
                    catch (Exception ex1)
                    {
                        // Other failures while loading sub-structures go into iex, not ex, so they
                        // are recorded in the data's local state instead of being shown to the
                        // user.
                        PWDebug.ShowData(ex1);
                        iex = ex1;
                    }

                    // iex is null after success or cancel, so only a real loading failure is
                    // passed to the local state here.
                    server.GetItem<clsDataItemLocalState>( true).SetException(iex);

                    // Saving with true writes the data to the cache file that the startup read
                    // loads next time.
                    SetServer(server,true);
                }
            }
            catch (Exception ex1)
            {
                PWDebug.ShowData(ex1);
                ex = ex1;
            }

            if (ex != null)
            {
                // A user cancel is never reported.
                if (!(ex is QuaneVelExceptionUserCancel))
                {
                    if (e != null)
                    {
                        // A message box is only possible when a window exists; without one the
                        // error goes to PWDebug.
                        IAsyncResult msgresult = m_SOLRIREL.UserInterface.BeginShowMessageBox(clsGuid.GetGuid(false), this, ex.Message, "Read Update information", QuaneVelEnumMessageTypes.OkIcnFalIcn, null, null);
                        if (msgresult != null)
                        {
                            m_SOLRIREL.UserInterface.EndShowMessageBox(msgresult);
                        }
                    } else
                    {
                        PWDebug.ShowException(ex);
                    }


                }
            }


            // The progress window is unloaded after the refresh, whether it succeeded, failed or
            // was cancelled.
            if (w != null)
            {
                w.BeginUnload(clsGuid.GetGuid(false), null, null);
            }
        }


        /// <summary>
        /// Queues ActionRefresh; verbose picks the progress-window path.
        /// </summary>
        public IAsyncResult BeginRefresh(bool verbose, AsyncCallback callback, object state)
        {
            var par = new ActionParameterResult1<bool>(
            new AsyncResult<bool>(callback, state), "", verbose);
            return AsyncResultFactory.StartAction(par, this.ActionRefresh);
        }

        public bool EndRefresh(IAsyncResult asyncResult)
        {
            return AsyncResultFactory.EndActionBool(asyncResult);
        }

        /// <summary>
        /// Worker for BeginStartResumeDownload: ensures the cache folder exists, gets or creates
        /// the file's downloader and starts or resumes it, completing with true or the exception.
        /// </summary>
        void ActionStartResumeDownload(object state)
        {
            try
            {
                PWDebug.TraceIn();
                var arg = (ActionParameterResult1<IQuaneVelUpdateInfo>)state;
                var result = (AsyncResult<bool>)arg.AsyncResult;
                Exception ex = null;
                IQuaneVelUpdateInfo package = arg.Result1;

                bool ret = false;

                try
                {
                    clsUpdateInfoItem item = package as clsUpdateInfoItem;

                    if(item == null)
                    {
                        throw new Exception("ActionStartResumeDownload invalid IQuaneVelUpdateInfo package.");
                    }

                    if (!Directory.Exists(this.m_LocalCachePath))
                    {
                        Directory.CreateDirectory(this.m_LocalCachePath);
                    }


                    clsDownloader download = null;
                    lock (m_DownloaderList)
                    {
                        if (m_DownloaderList.ContainsKey(item.DownloadItem.LocalFileId))
                        {
                            download = m_DownloaderList[item.DownloadItem.LocalFileId];
                        }
                        else
                        {
                            download = new clsDownloader(item);
                            m_DownloaderList.Add(item.DownloadItem.LocalFileId, download);
                        }
                    }
                    // Called after the downloader lock is released, so a long start does not block
                    // pause or discard for other files.
                    download.StartResumeDownload();
                    ret = true;
                }
                catch (Exception ex1)
                {
                    ex = ex1;
                }
                if (ex != null)
                {
                    PWDebug.ShowException(ex);
                    result.SetAsCompleted(ex, false);
                }
                else
                {
                    result.SetAsCompleted(ret, false);
                }
                PWDebug.TraceOut();
            }
            catch (Exception ex)
            {
                PWDebug.ShowException(ex);
            }
        }

        /// <summary>
        /// Queues ActionStartResumeDownload with a bool async result.
        /// </summary>
        public IAsyncResult BeginStartResumeDownload(IQuaneVelUpdateInfo package, AsyncCallback callback, object state)
        {
            var par = new ActionParameterResult1<IQuaneVelUpdateInfo>(
            new AsyncResult<bool>(callback, state), "", package);
            return AsyncResultFactory.StartAction(par, this.ActionStartResumeDownload);
        }

        public bool EndStartResumeDownload(IAsyncResult asyncResult)
        {
            return AsyncResultFactory.EndActionBool(asyncResult);
        }

        /// <summary>
        /// Subscriptions are changed under m_LockObject; the event is raised by
        /// TriggerStateProgressChange with the changed item as sender.
        /// </summary>
        event EventHandler<QuaneVelEventBaseArgs> IQuaneVelUpdateManager.StateProgressChanged
        {
            add
            {
                lock (m_LockObject)
                {
                    m_StateProgressChanged += value;
                }
            }
            remove
            {
                lock (m_LockObject)
                {
                    m_StateProgressChanged -= value;
                }
            }
        }

        /// <summary>
        /// The manager is its own catalogue; the catalogue Collection below reflects the same data
        /// as the update-info list.
        /// </summary>
        public IQuaneVelCatalogue UpdateCatalogue
        {
            get
            {
                return this;
            }
        }

        /// <summary>
        /// Raised after each SetServer, including the one from the startup cache read.
        /// </summary>
        public event EventHandler<QuaneVelEventBaseArgs> UpdateInfoChanged;

        ReadOnlyCollection<IQuaneVelCatalogueNode> IQuaneVelCatalogue.Collection
        {
            get
            {
                ReadOnlyCollection<IQuaneVelCatalogueNode> ret = null;
                lock (m_LockObject)
                {
                    // A copy of the list is wrapped, so a later SetServer does not change what
                    // callers hold.
                    ret = new ReadOnlyCollection<IQuaneVelCatalogueNode>(m_CatalogueItemList.ToList());
                }
                return ret;
            }
        }

        IAsyncResult IQuaneVelNodePersistentData.BeginGetPersistentData(string invokeid, IQuaneVelDescriptor Descriptor, AsyncCallback callback, object state)
        {
            throw new NotImplementedException();
        }

        string IQuaneVelNodePersistentData.EndGetPersistentData(IAsyncResult asyncResult)
        {
            throw new NotImplementedException();
        }

        event EventHandler<QuaneVelEventActionPersistentDataArgs> IQuaneVelNodePersistentData.GetPersistentDataEvent
        {
            add
            {
                throw new NotImplementedException();
            }
            remove
            {
                throw new NotImplementedException();
            }
        }

        IAsyncResult IQuaneVelNodePersistentData.BeginSetPersistentData(string invokeid, IQuaneVelDescriptor Descriptor, string data, AsyncCallback callback, object state)
        {
            throw new NotImplementedException();
        }

        bool IQuaneVelNodePersistentData.EndSetPersistentData(IAsyncResult asyncResult)
        {
            throw new NotImplementedException();
        }

        event EventHandler<QuaneVelEventActionBaseArgs> IQuaneVelNodePersistentData.SetPersistentDataEvent
        {
            add
            {
                throw new NotImplementedException();
            }
            remove
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Worker for the device-interface BeginCreateNode. The action lock is taken only to record
        /// the label and is released straight away. It then shows the update manager's selection
        /// window for the catalogue node. After the window closes a QuaneVelExceptionUserCancel is
        /// thrown, so the async result always completes with an exception and no node.
        /// </summary>
        void ActionCreateNode(object state)
        {
            try
            {
                PWDebug.TraceIn();
                var arg = (ActionParameterResult3<IQuaneVelProjectNode,IQuaneVelCatalogueNode,bool>)state;
                AsyncResult<IQuaneVelProjectNode> result = (AsyncResult<IQuaneVelProjectNode>)arg.AsyncResult;
                Exception ex = null;
                bool retflag = false;


                // A busy lock, for example from a running install, rejects the call with
                // QuaneVelExceptionFunctionAlreadyRunning after CLOCKTIMEOUT.
                if (Monitor.TryEnter(m_ActionLockObject, CLOCKTIMEOUT))
                {
                    m_LockedAction = "Create node";
                    // Releasing here means the selection window itself does not block installs.
                    Monitor.Exit(m_ActionLockObject);
                    try
                    {
                        // Modal, so this worker waits until the user closes the selection window.
                        AsyncActionHelper.ShowModalWindow(m_SOLRIREL.UserInterface, arg.Result2, QuaneVelEnumUserinterfaceType.UpdateManagerGuiSelect, "", null);
                        throw new QuaneVelExceptionUserCancel();
                    }
                    catch (Exception iex)
                    {
                        ex = iex;
                    }
                } else
                {
                    ex = new QuaneVelExceptionFunctionAlreadyRunning("Function <" + m_LockedAction + "> currently active.");
                }

                // retflag is never set to true, so the null completion below applies only when no
                // exception exists.
                if (ex != null)
                {
                    result.SetAsCompleted(ex, false);
                }
                else if(!retflag)
                {
                    result.SetAsCompleted(null, false);
                }
                PWDebug.TraceOut();
            }
            catch (Exception ex)
            {
                PWDebug.ShowException(ex);
            }
        }

        /// <summary>
        /// Packs parent, catalogue node and the flag into an ActionParameterResult3 and queues
        /// ActionCreateNode; only the catalogue node is used by the worker.
        /// </summary>
        IAsyncResult IQuaneVelDeviceInt.BeginCreateNode(IQuaneVelProjectNode parent, IQuaneVelCatalogueNode cataloguenode, bool triggersetdeviceaddress, AsyncCallback callback, object state)
        {
            var par = new ActionParameterResult3<IQuaneVelProjectNode, IQuaneVelCatalogueNode, bool>(
            new AsyncResult<IQuaneVelProjectNode>(callback, state), "", parent, cataloguenode, triggersetdeviceaddress);
            return AsyncResultFactory.StartAction(par, this.ActionCreateNode);
        }

        /// <summary>
        /// Collects the async result of ActionCreateNode.
        /// </summary>
        IQuaneVelProjectNode IQuaneVelDeviceInt.EndCreateNode(IAsyncResult asyncResult)
        {
            return AsyncResultFactory.EndAction<IQuaneVelProjectNode>(asyncResult);
        }

        /// <summary>
        /// Subscriptions lock on the instance itself, not on m_LockObject.
        /// </summary>
        event EventHandler<QuaneVelEventProjectNodeArgs> IQuaneVelDeviceInt.CreatedNodeEvent
        {
            add
            {
                lock (this)
                {
                    m_CreatedNodeEvent += value;
                }
            }
            remove
            {
                lock (this)
                {
                    m_CreatedNodeEvent -= value;
                }
            }
        }

        bool IQuaneVelDeviceInt.CatalogueUpdateRequired
        {
            get { throw new NotImplementedException(); }
        }

        IAsyncResult IQuaneVelDeviceInt.BeginCatalogueScanFinished(AsyncCallback callback, object state, bool success)
        {
            throw new NotImplementedException();
        }

        void IQuaneVelDeviceInt.EndCatalogueScanFinished(IAsyncResult asyncResult)
        {
            throw new NotImplementedException();
        }

        IAsyncResult IQuaneVelDeviceInt.BeginCreateCatalogueNodeFromBlob(string data, AsyncCallback callback, object state)
        {
            throw new NotImplementedException();
        }

        IQuaneVelCatalogueNode IQuaneVelDeviceInt.EndCreateCatalogueNodeFromBlob(IAsyncResult asyncResult)
        {
            throw new NotImplementedException();
        }

        IAsyncResult IQuaneVelDeviceInt.BeginCreateNodeFromBlob(IQuaneVelProjectNode parentnode, IQuaneVelPersistentDataItem data, AsyncCallback callback, object state)
        {
            throw new NotImplementedException();
        }

        IQuaneVelProjectNode IQuaneVelDeviceInt.EndCreateNodeFromBlob(IAsyncResult asyncResult)
        {
            throw new NotImplementedException();
        }

        IAsyncResult IQuaneVelDeviceInt.BeginCreateNodeFromClipboard(IQuaneVelProjectNode parentnode, IQuaneVelClipboardNode clipnode, bool rootnode, AsyncCallback callback, object state)
        {
            throw new NotImplementedException();
        }

        IQuaneVelProjectNode IQuaneVelDeviceInt.EndCreateNodeFromClipboard(IAsyncResult asyncResult)
        {
            throw new NotImplementedException();
        }


        IAsyncResult IQuaneVelDeviceInt.BeginCreatePersistentObjectFromPW4Data(IQuaneVelPersistentDataItem dataitem, string id, string parentid, string parentdtmid, string parentchannelname, ReadOnlyCollection<string> childrendtmids, string data, AsyncCallback callback, object state)
        {
            throw new NotImplementedException();
        }

        bool IQuaneVelDeviceInt.EndCreatePersistentObjectFromPW4Data(IAsyncResult asyncResult)
        {
            throw new NotImplementedException();
        }

        event EventHandler<QuaneVelEventProjectNodeArgs> IQuaneVelDeviceInt.DeletedNodeEvent
        {
            add
            {
                throw new NotImplementedException();
            }
            remove
            {
                throw new NotImplementedException();
            }
        }

        IAsyncResult IQuaneVelDeviceInt.BeginDeleteNode(IQuaneVelProjectNode node, bool deletepermanent, AsyncCallback callback, object state)
        {
            throw new NotImplementedException();
        }

        bool IQuaneVelDeviceInt.EndDeleteNode(IAsyncResult asyncResult)
        {
            throw new NotImplementedException();
        }

        IAsyncResult IQuaneVelDeviceInt.BeginDestroyProject(bool force, AsyncCallback callback, object state)
        {
            throw new NotImplementedException();
        }

        bool IQuaneVelDeviceInt.EndDestroyProject(IAsyncResult asyncResult)
        {
            throw new NotImplementedException();
        }

        IAsyncResult IQuaneVelDeviceInt.BeginExchangeProjectNode(IQuaneVelProjectNode prjnod, IQuaneVelCatalogueNode cataloguenod, AsyncCallback callback, object state)
        {
            throw new NotImplementedException();
        }

        IQuaneVelProjectNode IQuaneVelDeviceInt.EndExchangeProjectNode(IAsyncResult asyncResult)
        {
            throw new NotImplementedException();
        }

        IAsyncResult IQuaneVelDeviceInt.BeginGetCatalogueNodes(CancellationToken canceltoken, AsyncCallback callback, object state)
        {
            throw new NotImplementedException();
        }

        ReadOnlyCollection<IQuaneVelCatalogueNode> IQuaneVelDeviceInt.EndGetCatalogueNodes(IAsyncResult asyncResult)
        {
            throw new NotImplementedException();
        }

        IAsyncResult IQuaneVelDeviceInt.BeginInitialise(IQuaneVelKernel kernel, AsyncCallback callback, object state)
        {
            throw new NotImplementedException();
        }

        bool IQuaneVelDeviceInt.EndInitialise(IAsyncResult asyncResult)
        {
            throw new NotImplementedException();
        }

        int IQuaneVelDeviceInt.Language
        {
            get { throw new NotImplementedException(); }
        }

        IAsyncResult IQuaneVelDeviceInt.BeginMoveNode(IQuaneVelProjectNode node, IQuaneVelProjectNode newparentnode, AsyncCallback callback, object state)
        {
            throw new NotImplementedException();
        }

        bool IQuaneVelDeviceInt.EndMoveNode(IAsyncResult asyncResult)
        {
            throw new NotImplementedException();
        }

        event EventHandler<QuaneVelEventActionMoveProjectNodeArgs> IQuaneVelDeviceInt.MovedNodeEvent
        {
            add { throw new NotImplementedException(); }
            remove { throw new NotImplementedException(); }
        }

        IAsyncResult IQuaneVelDeviceInt.BeginRegisterType(Type type, AsyncCallback callback, object state)
        {
            throw new NotImplementedException();
        }

        bool IQuaneVelDeviceInt.EndRegisterType(IAsyncResult asyncResult)
        {
            throw new NotImplementedException();
        }

        IAsyncResult IQuaneVelDeviceInt.BeginSetLanguage(int languageid, AsyncCallback callback, object state)
        {
            throw new NotImplementedException();
        }

        bool IQuaneVelDeviceInt.EndSetLanguage(IAsyncResult asyncResult)
        {
            throw new NotImplementedException();
        }

        IAsyncResult IQuaneVelDeviceInt.BeginTerminate(AsyncCallback callback, object state)
        {
            throw new NotImplementedException();
        }

        void IQuaneVelDeviceInt.EndTerminate(IAsyncResult asyncResult)
        {
            throw new NotImplementedException();
        }

    }

}
