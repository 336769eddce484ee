namespace OEMFDTContainer.Runtime
{
    #region Using Directives

    using System;

    using FdtExtensionMethods;
    using Fdt;
    using Fdt.Communication;

    #endregion

    /// <summary>
    /// This interface was added for internal reasons and not specified by the FDT standard.
    /// Only to Deliver the Fdt.FdtList<Fdt.Dtm.DeviceScanInfo> instead of DeviceScanInfo[] in scanfinished argument
    /// This should remain internal and be considered as internal/temporary.
    /// </summary>
    public interface IScanResultFdt3 : IScanResult
    {
        /// <summary>
        /// The full scan result as an FdtList, in place of the DeviceScanInfo array of the base.
        /// </summary>
        FdtList<Fdt.Dtm.DeviceScanInfo> ScanInfos { get; }
        /// <summary>
        /// Holds the exception when the scan failed. When that happens, treat ScanInfos as not
        /// holding a complete result.
        /// </summary>
        Exception FailedReason { get; }
    }
}
