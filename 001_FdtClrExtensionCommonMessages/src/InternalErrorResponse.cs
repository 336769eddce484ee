namespace Fdt.ClrExtension.Common.Messages
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// This message is responsed when there is any internal exception in surrogate.
    /// </summary>
    [DataContract]
    public class InternalErrorResponse : TransporterResponse
    {
        /// <summary>
        /// Initialize error response
        /// </summary>
        public InternalErrorResponse(Exception exception)
        {
            ExceptionInfo = ExceptionInfo.Create(exception);
        }

        [DataMember]
        public ExceptionInfo ExceptionInfo { get; set; }
    }
}
