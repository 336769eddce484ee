namespace OEMFDTContainer.Runtime
{
    #region Using Directives


    using Fdt;
    using Fdt.Communication;
    using Fdt.Deployment;
    using Fdt.Dtm;

    #endregion

    /// <summary>
    /// This interface was added for internal reasons and not specified by the FDT standard.
    /// Only to Deliver the Fdt.Communication.ICommunicationChannel instead of ICommChannelProxy
    /// This should remain internal and be considered as internal/temporary.
    /// Interim solution for version 3 container. 
    /// Will be removed in a further version.
    /// </summary>
    public interface IFdt3CommChannelProxy : ICommChannelProxy
    {
        
        /// <summary>
        ///Reference to the comminication channel object
        /// </summary>
        ICommunicationChannel FDTChannel { get; }

        /// <summary>
        /// Begins the scanning process on the communication channel.
        /// </summary>
        /// <param name="scanRequest">The scan request content.</param>
        /// <param name="progressCallback">
        /// A delegate to handle the partial scan results.
        /// This delegate is called when partial results are available.
        /// </param>
        /// <param name="finishedCallback">A delegate to handle the result.</param>
        void Scan(ScanRequest scanRequest, DTMScanResultHandler progressCallback, DTMScanResultHandler finishedCallback);
    }
}
