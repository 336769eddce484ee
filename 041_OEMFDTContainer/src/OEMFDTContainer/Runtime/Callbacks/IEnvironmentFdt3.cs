namespace OEMFDTContainer.Runtime.Callbacks
{
    using Fdt;
    using Fdt.Communication;
    using Fdt.Deployment;

    /// <summary>
    /// This interface was added for internal reasons and not specified by the FDT standard.
    /// Interim solution for version 3 container. 
    /// Will be removed in a further version.
    /// <seealso cref="Fdt3.EnvironmentFdt3"/>
    /// <seealso cref="DtmEnvironment"/>
    /// </summary>    
    public interface IEnvironmentFdt3
    {

        /// <summary>
        /// Reference to the CommChannelsFdt3
        /// </summary>
        IEnvironmentCommChannelsFdt3 EnvironmentCommChannelsFdt3 { get; }

        /// <summary>
        /// Reference to the CustomBusAddressProviderFdt3
        /// </summary>
        ICustomBusAddressProviderFdt3 CustomBusAddressProviderFdt3 { get; }

    }
}
