namespace OEMFDTContainer.Runtime.Callbacks
{
    #region Using Directives

    using System;

    using Fdt;
    using Fdt.Deployment;
    using Fdt.Dtm;
    using Fdt.Dtm.Network;

    #endregion

    /// <summary>
    /// Provides bus address instantiation for custom Busprotocol.
    /// This interface was added for internal reasons and not specified by the FDT standard.
    /// </summary>
    public interface  ICustomBusAddressProviderFdt3 : ICustomBusAddressProvider
    {
        /// <summary>
        /// Create the custom bus address.
        /// </summary>
        /// <param name="protocolId">The custom protocol id</param>
        /// <param name="deviceAddress">The DeviceAddress of the bus address.</param>
        /// <returns>The custom bus address with type ICustomBusAdress.</returns>
        ICustomBusAddress GetBusAddressForFdt3(Guid protocolId, DeviceAddress deviceAddress);
    }
}
