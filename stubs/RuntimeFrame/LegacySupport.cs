// Stand-in for the container engine (RuntimeFrame): the helpers that the 2.x persistence
// reader (043) uses - well-known names, bus protocol names and its read exception.
using System;

/// <summary>Names the runtime uses for its own assemblies and for the FDT 1.2 XML schema.</summary>
public static partial class Global
{
    /// <summary>Prefix of the runtime's assembly and namespace names.</summary>
    public const string FdtContainerNamespace_RuntimeFrame = "RuntimeFrame";

    /// <summary>XML namespace of the FDT 1.2 data type schema.</summary>
    public const string XmlNamespace_Fdt = "x-schema:FDTDataTypesSchema.xml";
}

namespace OEMFDTContainer.Runtime.Tools
{
    /// <summary>Readable names of bus protocols, by protocol id.</summary>
    public static partial class HumanReadableNameResolver
    {
        /// <summary>
        /// The known name of the protocol, or the id itself: this stand-in knows no protocol
        /// names, so callers fall back to the names stored with the data.
        /// </summary>
        public static string GetWellKnownNameForBusCategory(string busCategoryId) => busCategoryId;
    }
}

namespace OEMFDTContainer.Runtime.Exceptions
{
    [Serializable]
    public partial class DBAdapterRecordReadException : Exception
    {
        public DBAdapterRecordReadException(object source, string message)
            : base(message)
        {
        }
    }
}
