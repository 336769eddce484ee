namespace Fdt.ClrExtension.Common.Messages
{
    using System.Runtime.Serialization;

    /// <summary>
    /// This message is only for internal usage
    /// </summary>
    [DataContract]
    public class LoadDtmInfoBuilderRequest : TransporterRequest
    {
        /// <summary>
        /// Information to load DTM object.
        /// </summary>
        [DataMember]
        public DtmObjectLoadingInfo LoadingInfo { get; set; }
    }
}
