namespace OEMFDTContainer.Runtime
{
    using System;

    using FdtExtensionMethods;
    using Fdt;
    using Fdt.Communication;
    using Fdt.Deployment;

    /// <summary>
    /// Factory for FDT 3 runtime helpers. The frame exposes it as RuntimeFactoryFdt3.
    /// </summary>
    public interface IRuntimeFactoryFdt3
    {
        /// <summary>
        /// Creates a type info provider for a given fdt3 type info.
        /// </summary>
        /// <param name="fdt3TypeInfo">The Fdt3 type info.</param>
        /// <param name="oldProvider">An optional old provider.</param>
        /// <returns>A TypeInfo provider with the extended fdt3 interface.</returns>
        ITypeInfoProviderFdt3 CreateTypeInfoProvider(Fdt.Dtm.TypeInfo fdt3TypeInfo, ITypeInfoProviderFdt3 oldProvider = null);

        /// <summary>
        /// Creates an object that is able to read assemblies of installed protocol DTMs.
        /// </summary>
        IProtocolManifestReaderFdt3 CreateProtocolManifestReader(IRuntimeFrame runtimeFrame);

        /// <summary>
        /// Creates a setup manifest reader, which is able to read setup manifests from files.
        /// </summary>
        /// <param name="folderPath">Path to the folder containing the setup package.</param>
        ISetupManifestReaderFdt3 CreateSetupManifestReader(String folderPath);
    }
}
