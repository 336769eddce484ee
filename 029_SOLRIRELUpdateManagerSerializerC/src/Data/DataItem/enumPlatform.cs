/*
 * Target platforms; X86 is the only member, so the default.
 */
using System.Xml.Serialization;

namespace SOLRIREL.UpdateManager.Serializer.Classes.Data.DataItem
{
    public enum enumPlatform
    {
        X86
    }
}
