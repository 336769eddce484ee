/*
 * XmlSerializer writes these as the text NO or YES.
 */
using System.Xml.Serialization;

namespace SOLRIREL.UpdateManager.Serializer.Classes.Data.DataItem
{
    public enum enumYesNo
    {
        NO,
        YES
    }
}
