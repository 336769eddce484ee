/*
 * Describes the download-list file: its root element is PWUPDATEMANAGER in the
 * urn:pwupdatemanager-download-schema namespace, and the only child element it accepts is a
 * clsDataItemDownloadItem. The static table is built once and shared by every instance through the
 * base constructor.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using SOLRIREL.UpdateManager.Serializer.Classes.Data.DataItem;

namespace SOLRIREL.UpdateManager.Serializer.Classes.Data.DataFile
{
    [XmlRoot(ElementName = CELEMENT_NAME)]
    public class clsDataFileDownloadItem : clsDataFileBase
    {
        #region Private Fields
        private static Dictionary<string, clsSupportedType> m_SupportedTypeList;
        #endregion Private Fields

        #region Protected Methods

        static clsDataFileDownloadItem()
        {
            m_SupportedTypeList = new Dictionary<string, clsSupportedType>();
            m_SupportedTypeList.Add(clsDataItemDownloadItem.CELEMENT_NAME, new clsSupportedType(typeof(clsDataItemDownloadItem)));
        }

        public clsDataFileDownloadItem()
            : base(m_SupportedTypeList)
        {
        }
        #endregion Protected Methods

        #region Properties
        internal override string DefaultNamespace
        {
            get
            {
                return "urn:pwupdatemanager-download-schema";
            }
        }

        /// <summary>
        /// Schema file name for this file type; the base class returns null.
        /// </summary>
        internal override string XsdFile
        {
            get
            {
                return "QuaneVelUpdateManager_DownloadInfo.xsd";
            }
        }

        #endregion Properties
    }
}
