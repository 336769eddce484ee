namespace Fdt.ClrExtension.Common.Messages
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Message which is send for loading Dtm object
    /// </summary>
    [DataContract]
    public class LoadDtmRequest : TransporterRequest
    {
        /// <summary>
        /// Information to load module.
        /// </summary>
        [DataMember]
        public DtmObjectLoadingInfo LoadingInfo { get; set; }

        /// <summary>
        /// Current culture of producer thread
        /// </summary>
        [DataMember]
        public string UiCulture { get; set; }
    }
}
