namespace OEMFDTContainer.Runtime
{
    #region using
    using Fdt.Deployment;
    #endregion

    /// <summary>
    /// This interface was added for internal reasons and not specified by the FDT standard.
    /// Interim solution for version 3 container. 
    /// Will be removed in a further version.
    /// </summary>
    public interface IUiManifestEntryFdt3
    {
        /// <summary>
        /// Reference to the DTM Web UI Manifest
        /// </summary>
        DtmWebUiManifest DtmWebUiManifest { get; }
    }
}
