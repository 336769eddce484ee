/*
 * Describes the local install file, which accepts only clsDataItemLocalInstallItem children under
 * the shared PWUPDATEMANAGER root. It overrides neither DefaultNamespace nor XsdFile, so it loads
 * and saves without a namespace and keeps the base's null schema name.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using SOLRIREL.UpdateManager.Serializer.Classes.Data.DataItem;

namespace SOLRIREL.UpdateManager.Serializer.Classes.Data.DataFile
{
    [XmlRoot(ElementName = CELEMENT_NAME)]
    public class clsDataFileLocalInstallItem : clsDataFileBase
    {
        #region Private Fields
        private static Dictionary<string, clsSupportedType> m_SupportedTypeList;
        #endregion Private Fields

        #region Protected Methods

        static clsDataFileLocalInstallItem()
        {
            m_SupportedTypeList = new Dictionary<string, clsSupportedType>();
            m_SupportedTypeList.Add(clsDataItemLocalInstallItem.CELEMENT_NAME, new clsSupportedType(typeof(clsDataItemLocalInstallItem)));
        }

        public clsDataFileLocalInstallItem()
            : base(m_SupportedTypeList)
        {
        }
        #endregion Protected Methods
    }
}
