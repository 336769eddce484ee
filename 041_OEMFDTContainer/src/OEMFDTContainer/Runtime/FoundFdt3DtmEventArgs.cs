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
    public sealed class FoundFdt3DtmEventArgs : FoundDtmEventArgs
    {
        /// <summary>
        /// The base is always tagged FdtVersion3, so handlers can branch on the version before they
        /// cast.
        /// </summary>
        public FoundFdt3DtmEventArgs(DtmManifest dtmManifest)
            :base(FdtConstants.FdtVersion3)
        {
            // The manifest is stored as given and is not null-checked.
            DtmManifest = dtmManifest;
        }
        /// <summary>
        /// The DTM manifest of the found DTM.
        /// </summary>
        public DtmManifest DtmManifest { get; private set; }
    }
}
