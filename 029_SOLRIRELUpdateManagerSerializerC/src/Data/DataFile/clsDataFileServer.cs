/*
 * Describes the server update-manager XML file, whose root element is PWUPDATEMANAGER. The static
 * constructor fills one shared table that maps the keys LOCALSTATE and SERVER to their item
 * classes. Every instance passes that same table to the base constructor.
 */
using SOLRIREL.UpdateManager.Serializer.Classes.Data.DataItem;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace SOLRIREL.UpdateManager.Serializer.Classes.Data.DataFile
{
    [System.Xml.Serialization.XmlRoot(ElementName = "PWUPDATEMANAGER")]
    public class clsDataFileServer : clsDataFileBase
    {
        #region STATIC
        /// <summary>
        /// The supported Type list
        /// </summary>
        private static Dictionary<string, clsSupportedType> m_SupportedTypeList = new Dictionary<string, clsSupportedType>();

        /// <summary>
        /// Static Constructor
        /// </summary>
        static clsDataFileServer()
        {
            // Dictionary.Add throws on a duplicate key. That would fail the type initializer and
            // leave the class unusable.
            m_SupportedTypeList.Add("LOCALSTATE", new clsSupportedType(typeof(clsDataItemLocalState)));
            m_SupportedTypeList.Add("SERVER", new clsSupportedType(typeof(clsDataItemServer)));
        }
        #endregion

        #region PROPERTIES
        /// <summary>
        /// Serialized as an attribute of the root element, under the property name exactly as
        /// spelled.
        /// </summary>
        [XmlAttribute]
        public string RquiredQuaneVelVersion { get; set; }
        #endregion

        #region METHODS
        /// <summary>
        /// Standard c'tor
        /// </summary>
        public clsDataFileServer() : base(m_SupportedTypeList)
        {
            
        }
        #endregion
    }
}
