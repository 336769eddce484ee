/*
 * Inherits the server file's root element and supported item types through the parameterless base
 * constructor. It replaces the inherited default namespace and XSD file name with
 * fragment-specific values.
 */
using System.Xml.Serialization;

namespace SOLRIREL.UpdateManager.Serializer.Classes.Data.DataFile
{
    [System.Xml.Serialization.XmlRoot(ElementName = "PWUPDATEMANAGER")]
    public class clsDataFileServerFragment : clsDataFileServer
    {
        #region PROPERTIES
        /// <summary>
        /// These are internal, so only code in this assembly reads them.
        /// </summary>
        internal override string DefaultNamespace
        {
            get
            {
                return "urn:pwupdatemanager-server-fragment-schema";
            }
        }
        internal override string XsdFile
        {
            get
            {
                return "QuaneVelUpdateManager_ServerFragmentInfo.xsd";
            }
        }
        #endregion

        #region METHODS
        /// <summary>
        /// Standard c'tor
        /// </summary>
        public clsDataFileServerFragment()
        {

        }
        #endregion
    }
}
