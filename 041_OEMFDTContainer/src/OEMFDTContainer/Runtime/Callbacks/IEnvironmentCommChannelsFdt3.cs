namespace OEMFDTContainer.Runtime.Callbacks
{
    #region Using Directives


    using Fdt;
    using Fdt.Communication;
    using Fdt.Deployment;

    #endregion
    /// <summary>
    /// This interface was added for internal reasons and not specified by the FDT standard.
    /// This should remain internal and be considered as internal/temporary.  
    /// </summary>
    public interface IEnvironmentCommChannelsFdt3 : IEnvironmentCommChannels
    {
        /// <summary>
        /// Gets the FDT3 reference of the communication channel.
        /// </summary>
        /// <param name="channelId">The id of the communication channel.</param>
        /// <returns>The ICommunicationChannel of the DTM.</returns>
        ICommunicationChannel GetChannelReference(string channelId);
    }

}
