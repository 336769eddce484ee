/*
 * Holds a protocol's Id and Name as attributes, copied from a QuaneVelProtocol or filled by the
 * serializer. The required and supported variants inherit it and change only the element name.
 */
using System.Xml.Serialization;
using System.ComponentModel;
using PWID.Classes;

namespace SOLRIREL.UpdateManager.Serializer.Classes.Data.DataItem
{
    [XmlRoot(ElementName = CELEMENT_NAME)]
    public class clsDataItemProtocol : clsDataItemBase
    {
        #region Private Fields
        public const string CELEMENT_NAME = "PROTOCOL";
        #endregion Private Fields

        #region Protected Methods

        /// <summary>
        /// Parameterless constructor that the XmlSerializer needs.
        /// </summary>
        public clsDataItemProtocol()
        {
        }

        public clsDataItemProtocol(QuaneVelProtocol prot)
            : this()
        {
            Id = prot.Id;
            Name = prot.Name;
        }
        #endregion Protected Methods

        #region XML Properties
        [XmlAttribute]
        [DefaultValue("")]
        public string Id { get; set; }

        [XmlAttribute]
        [DefaultValue("")]
        public string Name { get; set; }
        #endregion XML Properties
    }
}
