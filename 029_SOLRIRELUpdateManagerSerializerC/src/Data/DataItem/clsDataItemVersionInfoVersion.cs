/*
 * Tells how to find the locally installed version of something. CheckType selects either a
 * registry key child or a catalogue entry child, and GetLocalVersionInfo reads the version through
 * the chosen one. The two children are looked up lazily and cached under LockObject. OnItemDeleted
 * and ResetData clear the caches, so they do not outlive the items.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using System.ComponentModel;

namespace SOLRIREL.UpdateManager.Serializer.Classes.Data.DataItem
{
    [XmlRoot(ElementName = CELEMENT_NAME)]
    public class clsDataItemVersionInfoVersion : clsDataItemBase
    {
        #region Private Fields
        public const string CELEMENT_NAME = "VERSIONINFO_VERSION";
        private static Dictionary<string, clsSupportedType> m_SupportedTypeList;
        private clsDataItemRegKey m_RegKey;
        private clsDataItemCatalogueEntry m_CatalogueEntry;
        #endregion Private Fields

        #region Public Methods

        /// <summary>
        /// Returns the empty string for NONE or when no catalogue node matches. For CATALOGUEENTRY
        /// the first node whose DTMId equals the entry's DTM and whose Name equals its DeviceName
        /// wins; for example, DTM=A and DeviceName=B read the first node with DTMId A and Name B. A
        /// clsDataItemVersionInfoDate instance gets that node's DTMVersionDate instead of
        /// DTMVersion.
        /// </summary>
        public static string GetLocalVersionInfo(PWID.Interfaces.IQuaneVelKernel kernel, clsDataItemVersionInfoVersion versioninfo)
        {
            string localversion = "";
            switch (versioninfo.CheckType)
            {
                case enumCheckType.REGKEY:
                    // REGKEY needs a registry key child; its value is read through
                    // clsDataItemRegKey.TryReadRegistryItem and converted to text.
                    localversion = clsDataItemRegKey.TryReadRegistryItem(versioninfo.RegKey, "").ToString();
                    break;

                case enumCheckType.CATALOGUEENTRY:
                    // CATALOGUEENTRY needs a catalogue entry child, because CatalogueEntry is null
                    // without one.
                    string dtm = versioninfo.CatalogueEntry.DTM;
                    string devicename = versioninfo.CatalogueEntry.DeviceName;
                    foreach (PWID.Interfaces.IQuaneVelCatalogueNode node in kernel.Catalogue.Collection)
                    {
                        if (node.DTMId == dtm && node.Name == devicename)
                        {
                            if (versioninfo is clsDataItemVersionInfoDate)
                            {
                                localversion = node.DTMVersionDate;
                            }
                            else
                            {
                                localversion = node.DTMVersion;
                            }

                            break;
                        }
                    }

                    break;
            }
            return localversion;
        }

        #endregion Public Methods

        #region Protected Methods

        static clsDataItemVersionInfoVersion()
        {
            m_SupportedTypeList = new Dictionary<string, clsSupportedType>();
            m_SupportedTypeList.Add(clsDataItemRegKey.CELEMENT_NAME, new clsSupportedType(typeof(clsDataItemRegKey)));
            m_SupportedTypeList.Add(clsDataItemCatalogueEntry.CELEMENT_NAME, new clsSupportedType(typeof(clsDataItemCatalogueEntry)));
        }

        public clsDataItemVersionInfoVersion()
            : base(m_SupportedTypeList)
        {
        }

        #endregion Protected Methods

        #region XML Properties

        /// <summary>
        /// NONE is the default and is left out of the XML.
        /// </summary>
        [XmlAttribute]
        [DefaultValue(enumCheckType.NONE)]
        public enumCheckType CheckType { get; set; }

        #endregion XML Properties

        #region Public Properties

        [XmlIgnore]
        public clsDataItemCatalogueEntry CatalogueEntry
        {
            // Both children use the same lazy pattern: the first read fetches the child under
            // LockObject and keeps it. A missing child is not cached, so the lookup repeats on
            // later reads.
            get
            {
                lock (LockObject)
                {
                    if (m_CatalogueEntry == null)
                    {
                        m_CatalogueEntry = GetItem<clsDataItemCatalogueEntry>();
                    }
                }

                return m_CatalogueEntry;
            }
        }

        [XmlIgnore]
        public clsDataItemRegKey RegKey
        {
            get
            {
                lock (LockObject)
                {
                    if (m_RegKey == null)
                    {
                        m_RegKey = GetItem<clsDataItemRegKey>();
                    }
                }

                return m_RegKey;
            }
        }

        #endregion Public Properties

        #region Protected Methods

        /// <summary>
        /// Clears only the cache that holds the deleted item.
        /// </summary>
        protected override void OnItemDeleted(clsDataItemBase item)
        {
            base.OnItemDeleted(item);
            lock (LockObject)
            {
                if (item == m_RegKey)
                {
                    m_RegKey = null;
                }
                else if (item == m_CatalogueEntry)
                {
                    m_CatalogueEntry = null;
                }
            }
        }

        protected override void ResetData()
        {
            base.ResetData();
            lock (LockObject)
            {
                m_RegKey = null;
                m_CatalogueEntry = null;
            }
        }
        #endregion Protected Methods
    }
}
