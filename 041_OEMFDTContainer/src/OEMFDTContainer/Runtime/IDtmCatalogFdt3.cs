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
    /// This interface was added for internal reasons and not specified by the FDT standard.
    /// Only to Deliver the IDtmCatalogFdt3 instead of IDtmCatalog in container.LoadDtmCatalog(DeviceTypeStatus deviceStatus)
    /// This should remain internal and be considered as internal/temporary.   
    /// </summary>
    public interface IDtmCatalogFdt3
    {
        /// <summary>
        /// Load is expected to come before the queries below, which read the catalog content.
        /// </summary>
        void Load();       

        IDeviceTypeInfoEntry DeviceTypeQuery(DeviceIdentInfo deviceIdentInfo);

        /// <summary>
        /// Returns the ident infos of one device type that apply to the requested protocol.
        /// </summary>
        DeviceIdentInfo[] DeviceIdentInfoByProtocolQuery(Guid deviceId, BusProtocol requiredProtocol);

        /// <summary>
        /// Returns every device type whose identification matches the given scan info. The result
        /// array holds one entry per match.
        /// </summary>
        MatchingDeviceResult[] DeviceTypesMatchingDeviceScanInfoQuery(DeviceScanInfo deviceScanInfo);
    }
}
