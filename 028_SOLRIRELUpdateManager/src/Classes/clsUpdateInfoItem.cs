using System;
using IxmeLix5;
using PWID.Enumerations;
using PWID.Interfaces;
using SOLRIREL.UpdateManager.Serializer.Classes.Data.DataItem;

namespace SOLRIREL.UpdateManager.Classes
{
    /// <summary>
    /// One offered update: a download item of the server list, with its install state (from the
    /// registry check of its install item) and its download state (from the local cache).
    /// </summary>
    public class clsUpdateInfoItem : clsPWBase, IQuaneVelUpdateInfo
    {
        private readonly clsPWUpdateManager m_Manager;

        /// <summary>
        /// A download item that has no local file id yet gets one here, before the manager saves
        /// the list, so that its cached files keep their name across refreshes.
        /// </summary>
        public clsUpdateInfoItem(clsPWUpdateManager manager, clsDataItemDownloadItem downloaditem)
        {
            m_Manager = manager;
            DownloadItem = downloaditem;
            if (string.IsNullOrEmpty(downloaditem.LocalFileId))
            {
                downloaditem.LocalFileId = clsGuid.GetGuid(true);
            }
        }

        internal clsPWUpdateManager Manager
        {
            get { return m_Manager; }
        }

        public clsDataItemDownloadItem DownloadItem { get; private set; }

        public QuaneVelEnumUpdateInfoType UpdateInfoType
        {
            get { return DownloadItem.InstallItem.Component.Type; }
        }

        public string TypeId
        {
            get { return DownloadItem.InstallItem.Component.Id; }
        }

        public string Name
        {
            get { return string.IsNullOrEmpty(DownloadItem.Caption) ? DownloadItem.InstallItem.Caption : DownloadItem.Caption; }
        }

        public QuaneVelEnumUpdateInfoInstallState InstallState
        {
            get { return clsDataItemUpdateCheck.GetInstallState(DownloadItem.InstallItem.UpdateCheck); }
        }

        public string LocalVersion
        {
            get { return clsDataItemVersion.GetLocalVersionInfo(m_Manager.SOLRIREL, DownloadItem.InstallItem.Version); }
        }

        /// <summary>The local cache record of this item's package download.</summary>
        internal clsDataItemLocalInstallItem LocalInstallItem
        {
            get { return clsDownloader.LoadLocalInstallItem(this); }
        }

        public QuaneVelEnumUpdateInfoDownloadState DownloadState
        {
            get { return LocalInstallItem.State; }
        }

        public float DownloadProgress
        {
            get { return LocalInstallItem.Progress; }
        }
    }
}
