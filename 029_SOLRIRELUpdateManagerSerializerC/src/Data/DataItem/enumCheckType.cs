/*
 * Check kinds for an item; unset fields default to NONE.
 */
using System.Xml.Serialization;

namespace SOLRIREL.UpdateManager.Serializer.Classes.Data.DataItem
{
    public enum enumCheckType
    {
        NONE,
        REGKEY,
        CATALOGUEENTRY
    }
}
