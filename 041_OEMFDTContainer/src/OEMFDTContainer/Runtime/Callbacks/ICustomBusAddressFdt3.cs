namespace OEMFDTContainer.Runtime.Callbacks
{
    #region using AF

    using Fdt.Dtm.Network;
    
    #endregion

    /// <summary>
    /// This interface was added for internal reasons and not specified by the FDT standard.
    /// This should remain internal and be considered as internal/temporary.   
    /// </summary>
    public interface ICustomBusAddressFdt3
    {
        /// <summary>
        /// Returns the device address. It might return null, if the slave address wasn't changed.
        /// </summary>
        /// <returns>The currently configured device address of the bus address.</returns>
        DeviceAddress GetFdt3DeviceAddress();
    }
}
