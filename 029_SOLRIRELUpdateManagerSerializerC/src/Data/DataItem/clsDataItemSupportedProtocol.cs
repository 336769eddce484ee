/*
 * Marks a protocol that the catalogue node supports. It is the same as clsDataItemProtocol but is
 * written as SUPPORTEDPROTOCOL, so the two protocol lists stay apart among one catalogue node's
 * children.
 */
using System.Xml.Serialization;
using PWID.Classes;

namespace SOLRIREL.UpdateManager.Serializer.Classes.Data.DataItem
{
    [XmlRoot(ElementName = CELEMENT_NAME)]
    public class clsDataItemSupportedProtocol : clsDataItemProtocol
    {
        #region Private Fields
        public const string CELEMENT_NAME = "SUPPORTEDPROTOCOL";
        #endregion Private Fields

        #region Protected Methods

        public clsDataItemSupportedProtocol()
            : base()
        {
        }

        public clsDataItemSupportedProtocol(QuaneVelProtocol prot)
            : base(prot)
        {
        }
        #endregion Protected Methods
    }
}
