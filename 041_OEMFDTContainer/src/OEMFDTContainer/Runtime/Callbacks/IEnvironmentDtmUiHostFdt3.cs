namespace OEMFDTContainer.Runtime.Callbacks
{
    #region using

    using System;

    using Fdt.Deployment;
    using OEMFDTContainer.Runtime.Callbacks;

    #endregion

    /// <summary>
    /// This interface was added for internal reasons and not specified by the FDT standard.
    /// This should remain internal and be considered as internal/temporary.  
    /// </summary>
    public interface IEnvironmentDtmUiHostFdt3
    {
        /// <summary>
        /// Adds the web UI.
        /// </summary>
        /// <param name="webUiPackagePath">The DTM SetupPackage path.</param>
        /// <param name="startPage">The start page.</param>
        /// <param name="dtmSystemTag">The DTM system tag.</param>
        /// <param name="dtmTypeId">The DTM type identifier.</param>
        /// <returns>IDtmWebUiHost interface
        /// <seealso cref="IDtmWebUiHost" />
        /// </returns>
        IDtmWebUiHost AddWebUi(string webUiPackagePath, string startPage, string dtmSystemTag, Guid dtmTypeId);
    }
}
