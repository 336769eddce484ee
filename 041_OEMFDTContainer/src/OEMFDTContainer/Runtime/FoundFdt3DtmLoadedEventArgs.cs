namespace OEMFDTContainer.Runtime
{
    #region Using Directives

    using System;

    using Fdt;
    using Fdt.Communication;
    using Fdt.Deployment;
    using Fdt.Dtm;

    #endregion

    /// <summary>
    /// EventArgs for FDT 3 specific DTM found event of an OEMFDTContainer.
    /// </summary>
    public sealed class FoundFdt3DtmLoadedEventArgs : FoundDtmLoadedEventArgs
    {
        /// <summary>
        /// The base is always tagged FdtVersion3. In addition to the manifest, this carries the
        /// info builder of the loaded DTM.
        /// </summary>
        public FoundFdt3DtmLoadedEventArgs(DtmManifest dtmManifest, IDtmInfoBuilder2 dtmInfoBuilder)
            : base(FdtConstants.FdtVersion3)
        {
            DtmManifest = dtmManifest;
            // The builder is stored as given, with no null check.
            DtmInfoBuilder = dtmInfoBuilder;
        }
        /// <summary>
        /// The DTM manifest of the found DTM.
        /// </summary>
        public DtmManifest DtmManifest { get; private set; }

        /// <summary>
        /// The dtmInfoBuilder of the found DTM.
        /// </summary>
        public IDtmInfoBuilder2 DtmInfoBuilder { get; private set; }
    
    }
}
