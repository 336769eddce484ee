/*
 * Names one catalogue node by its DTM and device name; GetLocalVersionInfo in
 * clsDataItemVersionInfoVersion matches these against a node's DTMId and Name.
 */
using System.Xml.Serialization;

namespace SOLRIREL.UpdateManager.Serializer.Classes.Data.DataItem
{
    [XmlRoot(ElementName = CELEMENT_NAME)]
    public class clsDataItemCatalogueEntry : clsDataItemBase
    {
        #region Private Fields
        public const string CELEMENT_NAME = "CATALOGUEENTRY";
        #endregion Private Fields

        #region Protected Methods

        /// <summary>
        /// Both start empty, so a new entry writes empty attributes rather than leaving them out.
        /// </summary>
        public clsDataItemCatalogueEntry()
        {
            DTM = "";
            DeviceName = "";
        }
        #endregion Protected Methods

        #region XML Properties
        [XmlAttribute]
        public string DTM { get; set; }

        [XmlAttribute]
        public string DeviceName { get; set; }

        #endregion XML Properties
    }
}
