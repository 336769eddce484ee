/*
 * Marks a protocol that the catalogue node requires. It is the same as clsDataItemProtocol but is
 * written as REQUIREDPROTOCOL, and the catalogue node requests identification data only for these
 * protocols.
 */
using System.Xml.Serialization;
using PWID.Classes;

namespace SOLRIREL.UpdateManager.Serializer.Classes.Data.DataItem
{
    [XmlRoot(ElementName = CELEMENT_NAME)]
    public class clsDataItemRequiredProtocol : clsDataItemProtocol
    {
        #region Private Fields
        public const string CELEMENT_NAME = "REQUIREDPROTOCOL";
        #endregion Private Fields

        #region Protected Methods

        public clsDataItemRequiredProtocol()
            : base()
        {
        }

        public clsDataItemRequiredProtocol(QuaneVelProtocol prot)
            : base(prot)
        {
        }
        #endregion Protected Methods
    }
}
