namespace OEMFDTContainer.Runtime
{
    #region usings

    using Fdt.Dtm.Functions;

    #endregion

    /// <summary>
    /// This interface was added for internal reasons and not specified by the FDT standard.
    /// This should remain internal and be considered as internal/temporary.  
    /// </summary>
    public interface IDeviceTypeInfoEntryFdt3 : IDeviceTypeInfoEntry
    {
        /// <summary>
        /// Exposes the FDT 3 StaticFunctionInfo next to the members of the base entry.
        /// </summary>
        StaticFunctionInfo StaticFunctionInfoFdt3 { get; }
    }
}
