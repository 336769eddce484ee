namespace OEMFDTContainer.Runtime.Callbacks
{
    #region Using Directives

    using System;

    #endregion

    /// <summary>
    /// This interface was added for internal reasons and not specified by the FDT standard.
    /// This should remain internal and be considered as internal/temporary.  
    /// </summary>
    public interface IDtmWebUiHostFactory
    {
         /// <summary>
        /// Loads the DTM web UI.
        /// </summary>
        /// <param name="webUiPackagePath">The web UI package path.</param>
        /// <param name="startPage">The start page.</param>
        /// <param name="dtmSystemTag">The DTM system tag.</param>
        /// <param name="dtmTypeId">The DTM type identifier.</param>
        /// <returns>Loaded web host</returns>
        IDtmWebUiHost LoadDtmWebUi(string webUiPackagePath, string startPage, string dtmSystemTag, Guid dtmTypeId);
    }
}
