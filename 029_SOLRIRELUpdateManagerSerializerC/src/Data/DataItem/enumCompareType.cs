/*
 * Comparison kinds; NONE is value 0 and the default.
 */
using System.Xml.Serialization;

namespace SOLRIREL.UpdateManager.Serializer.Classes.Data.DataItem
{
    public enum enumCompareType
    {
        NONE,
        VERSION
    }
}
