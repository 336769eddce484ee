namespace OEMFDTContainer.Runtime
{
    using System.Collections.ObjectModel;
    using System.Reflection;
    using Fdt.Dtm;
    using System;

    /// <summary>
    /// InterfaceDefinition internal to RuntimeFactory to read assembly of an installed protocol DTM
    /// </summary> 
    public interface IProtocolManifestReaderFdt3
    {
        /// <summary>
        /// Loads the assembly of the installed protocol DTM that is identified by protocolId.
        /// </summary>
        Assembly LoadProtocolAssembly(Guid protocolId);
        /// <summary>
        /// Lists the protocol-specific attribute types that the given assembly defines. The result
        /// is read-only.
        /// </summary>
        ReadOnlyCollection<Type> GetProtocolSpecificAttributeTypes(Assembly protocolAssembly);
    }
}
