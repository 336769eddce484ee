namespace Fdt.ClrExtension.Common.Messages
{
    using System.Runtime.Serialization;

    /// <summary>
    /// This message is only for internal usage
    /// </summary>
    [DataContract]
    public class LoadDtmInfoBuilderResponse : TransporterResponse
    {
        /// <summary>
        /// Object Reference of loaded DtmInfo builder. This may be null when any error occurs.
        /// </summary>
        [DataMember]
        public ObjectReference DtmInfoReference { get; set; }

        /// <summary>
        /// Resolved DTM path.
        /// </summary>
        [DataMember]
        public string ResolvedDtmRootPath { get; set; }
    }
}
