namespace OEMFDTContainer.Runtime
{
    #region using


    using Fdt.Dtm;
    using Fdt.Deployment;
    #endregion

    /// <summary>
    /// This interface was added for internal reasons and not specified by the FDT standard.
    /// This should remain internal and be considered as internal/temporary.  
    /// </summary>
    public interface IDtmInfoEntryFdt3 : IDtmInfoEntry
    {
        /// <summary>
        /// FDT 3 views of the DTM entry: its info, and class references for the DTM and its info
        /// builder.
        /// </summary>
        DtmInfo DtmInfoFdt3 { get; }
        DynamicClassReference DtmRefFdt3 { get; }
        DynamicClassReference DtmInfoBuilderRefFdt3 { get; }

        /// <summary>
        /// One entry per web UI manifest that the DTM declares.
        /// </summary>
        IUiManifestEntryFdt3[] WebUiManifests { get; }
    }
}
