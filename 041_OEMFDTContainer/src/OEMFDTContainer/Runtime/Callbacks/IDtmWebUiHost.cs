namespace OEMFDTContainer.Runtime.Callbacks
{
    #region Using Directives


    using Fdt.Fits;

  
    #endregion

    /// <summary>
    /// This interface was added for internal reasons and not specified by the FDT standard.
    /// This should remain internal and be considered as internal/temporary.  
    /// </summary>
    public interface IDtmWebUiHost
    {
        /// <summary>
        /// Gets the DtmWebUiFunction
        /// </summary>
        /// <value>
        /// DtmWebUiFunction
        /// </value>
        IDtmWebUiFunction DtmWebUiFunction { get; }

        /// <summary>
        /// Gets the DtmWebUiMessageEvents
        /// </summary>
        /// <value>
        /// DtmWebUiMessageEvents
        /// </value>
        IDtmWebUiMessageEvents DtmWebUiMessageEvents { get; }


    }

}
