/*
 * Install package formats; an unset field reads as UNKNOWN.
 */
using System.Xml.Serialization;

namespace SOLRIREL.UpdateManager.Serializer.Classes.Data.DataItem
{
    public enum enumInstallFileType
    {
        UNKNOWN,
        ZIP,
        EXE
    }
}
