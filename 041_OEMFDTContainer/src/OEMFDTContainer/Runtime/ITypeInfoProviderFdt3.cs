namespace OEMFDTContainer.Runtime
{
    #region Usings 
    using System;
    using Fdt.Dtm;
    using Fdt.Dtm.Functions;
    using Fdt.Deployment;
    using System.Collections.ObjectModel;
    #endregion

    /// <summary>
    /// This interface was added for internal reasons and not specified by the FDT standard.
    /// This should remain internal and be considered as internal/temporary.   
    /// </summary>
    public interface ITypeInfoProviderFdt3 : ITypeInfoProvider
    {
        /// <summary>
        /// Extends the base provider with FDT 3 type data: the raw TypeInfo, the DTM class
        /// reference and the type id.
        /// </summary>
        TypeInfo Fdt3TypeInfo { get; }
        DynamicClassReference DtmRef { get; }

        Guid DtmTypeId { get; }

        /// <summary>
        /// The init data and root path belong to the DTM type, not to an instance.
        /// </summary>
        string DtmInitData { get; }

        string DtmRootPath { get; }

        /// <summary>
        /// Lists the web UI manifests of this type, one per web UI. The collection is read-only.
        /// </summary>
        ReadOnlyCollection<DtmWebUiManifest> DtmWebUiManifests { get; }

        StaticFunctionInfo StaticFunctionInfo { get; }
    }
}
