/*
 * Describes one DTM, with its catalogue nodes as children and its identity and version as plain
 * attributes.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.ComponentModel;

namespace SOLRIREL.UpdateManager.Serializer.Classes.Data.DataItem
{
    [XmlRoot(ElementName = CELEMENT_NAME)]
    public class clsDataItemDtm : clsDataItemBase
    {
        #region Private Fields
        public const string CELEMENT_NAME = "DTM";
        private static Dictionary<string, clsSupportedType> m_SupportedTypeList;
        #endregion Private Fields

        #region Protected Methods

        static clsDataItemDtm()
        {
            m_SupportedTypeList = new Dictionary<string, clsSupportedType>();
            m_SupportedTypeList.Add(clsDataItemCatalogueNode.CELEMENT_NAME, new clsSupportedType(typeof(clsDataItemCatalogueNode)));
        }

        public clsDataItemDtm()
            : base(m_SupportedTypeList)
        {
        }
        #endregion Protected Methods

        #region XML Properties
        [XmlAttribute]
        [DefaultValue("")]
        public string DTMId { get; set; }

        /// <summary>
        /// Computed from VersionDateString on every read and never serialized. The raw text is what
        /// gets stored, so it is written back exactly as read, whether or not it parses.
        /// </summary>
        [XmlIgnore]
        public DateTime? VersionDate
        {
            get
            {
                return ParseDate(VersionDateString, null);
            }
        }

        [XmlAttribute(AttributeName = "VersionDate")]
        public string VersionDateString { get; set; }

        /// <summary>
        /// DefaultValue(null) means a null Vendor or Version is simply left out.
        /// </summary>
        [XmlAttribute]
        [DefaultValue(null)]
        public string Vendor { get; set; }

        [XmlAttribute]
        [DefaultValue(null)]
        public string Version { get; set; }
        #endregion XML Properties
    }
}
