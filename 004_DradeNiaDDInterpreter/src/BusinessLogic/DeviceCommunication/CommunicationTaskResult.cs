using System;
using System.Runtime.InteropServices;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceCommunication
{
    /// <summary>
    /// Represents the communication task results.
    /// </summary>
    [ComVisible(true)]
    [Guid("6AAB103D-DFE0-4A24-9126-041B1B293E5F")]
    public enum CommunicationTaskResult
    {
        /// <summary>
        /// The communication task result failed.
        /// </summary>
        Failed = 0,

        /// <summary>
        /// The communication task result succeeded.
        /// </summary>
        Succeeded = 1,

        /// <summary>
        /// The communication task result canceled.
        /// </summary>
        Canceled = 2,
        // Other spellings of the members above.
        Aborted = Canceled,
        Cancelled = Canceled,
        Error = Failed,
        OKwithErrors = Failed,
        OK = Succeeded,
        Success = Succeeded,
        Successful = Succeeded
    }
}
