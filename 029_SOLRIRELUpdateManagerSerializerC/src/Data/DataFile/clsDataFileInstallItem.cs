/*
 * Describes the install file: the shared root element in the urn:pwupdatemanager-install-schema
 * namespace, accepting clsDataItemInstallItem children. InstallItem caches the first such child.
 * The ResetData and OnItemDeleted overrides clear that cache, so it does not keep pointing at an
 * item that was reset or removed.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using SOLRIREL.UpdateManager.Serializer.Classes.Data.DataItem;

namespace SOLRIREL.UpdateManager.Serializer.Classes.Data.DataFile
{
    [XmlRoot(ElementName = CELEMENT_NAME)]
    public class clsDataFileInstallItem : clsDataFileBase
    {
        #region Private Fields
        private static Dictionary<string, clsSupportedType> m_SupportedTypeList;
        /// <summary>
        /// Cache for InstallItem; null means the child has not been looked up yet or the cache was
        /// cleared.
        /// </summary>
        private clsDataItemInstallItem m_InstallItem;
        #endregion Private Fields

        #region Protected Methods

        static clsDataFileInstallItem()
        {
            m_SupportedTypeList = new Dictionary<string, clsSupportedType>();
            m_SupportedTypeList.Add(clsDataItemInstallItem.CELEMENT_NAME, new clsSupportedType(typeof(clsDataItemInstallItem)));
        }

        public clsDataFileInstallItem()
            : base(m_SupportedTypeList)
        {
        }
        #endregion Protected Methods

        #region Properties

        internal override string DefaultNamespace
        {
            get
            {
                return "urn:pwupdatemanager-install-schema";
            }
        }

        internal override string XsdFile
        {
            get
            {
                return "QuaneVelUpdateManager_InstallInfo.xsd";
            }
        }

        protected override void ResetData()
        {
            base.ResetData();
            lock (LockObject)
            {
                m_InstallItem = null;
            }
        }

        /// <summary>
        /// Clears the cache only when the deleted item is the cached one; other deletions leave it
        /// alone.
        /// </summary>
        protected override void OnItemDeleted(clsDataItemBase item)
        {
            base.OnItemDeleted(item);
            lock (LockObject)
            {
                if (item == m_InstallItem)
                {
                    m_InstallItem = null;
                }
            }
        }

        [XmlIgnore]
        public clsDataItemInstallItem InstallItem
        {
            // Looks the child up on first use, under LockObject. A null result is not cached, so
            // later reads search again until such a child exists.
            get
            {
                lock (LockObject)
                {
                    if (m_InstallItem == null)
                    {
                        m_InstallItem = GetItem<clsDataItemInstallItem>();
                    }
                }

                return m_InstallItem;
            }
        }
        #endregion Properties
    }
}
