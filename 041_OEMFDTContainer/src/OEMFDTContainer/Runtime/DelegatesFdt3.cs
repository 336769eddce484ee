namespace OEMFDTContainer.Runtime
{
    #region using

    using System;

    using Fdt;
    using Fdt.Dtm.DataAccess;
    using Fdt.Dtm.Functions;

    #endregion

    /// <summary>
    /// Called when reading the DTM device data has finished.
    /// </summary>
    public delegate void ReadDtmDeviceDataFdt3FinishedHandler(string dtmId, AsyncOperationResult<FdtList<ResponseInfo>> result);

    /// <summary>
    /// Called when reading the DTM device data list has finished.
    /// </summary>
    public delegate void ReadDtmDeviceDataListFdt3FinishedHandler(string dtmId, AsyncOperationResult<DataInfo> result);

    /// <summary>
    /// Raised when a static function has finished execution.
    /// </summary>
    public delegate void StaticFunctionFinishedEventHandlerFdt3(object sender, Guid staticFunctionTag, int functionId, AsyncOperationResult<FunctionResult> result);

    /// <summary>
    /// Raised when a static function has new progress information.
    /// </summary>
    public delegate void StaticFunctionProgressEventHandlerFdt3(object sender, Guid staticFunctionTag, ProgressInfo progressInfo);

    /// <summary>
    /// Called when writing the DTM device data has finished.
    /// </summary>
    public delegate void WriteDtmDeviceDataFdt3FinishedHandler(string dtmId, AsyncOperationResult<FdtList<ResponseInfo>> result);
}
