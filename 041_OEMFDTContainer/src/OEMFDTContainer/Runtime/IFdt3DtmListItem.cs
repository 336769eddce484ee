namespace OEMFDTContainer.Runtime
{
    #region using


    using Fdt.Dtm;
    using Fdt.Dtm.Network;
    using Fdt;

    #endregion

    /// <summary>
    /// Represents an item of a DTM list.
    /// This interface was added for internal reasons and not specified by the FDT standard.
    /// This should remain internal and be considered as internal/temporary.
    /// </summary>
    public interface IFdt3DtmListItem : IDTMListItem
    {
        /// <summary>
        /// Collection of the configured network address information.
        /// </summary>
        AddressInfo[] AddressInfos { get; }

        ///
        /// For Proxy 3 Testenv-Code
        ///
        ITypeInfoProviderFdt3 TypeInfoProviderFdt3 { get; }

        /// <summary>
        /// Blocks until the DTM reaches its running state, and returns whether it did.
        /// </summary>
        bool WaitForRunningState();

        /// <summary>
        /// Opens a static function on this DTM for the given network data. The returned proxy is
        /// IDisposable and belongs to the caller.
        /// </summary>
        IStaticFunctionProxyFdt3 OpenStaticFunction(FdtList<NetworkDataItem> networkDataItems);

    }
}
