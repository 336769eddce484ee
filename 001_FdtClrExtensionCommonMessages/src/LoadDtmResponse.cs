namespace Fdt.ClrExtension.Common.Messages
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Message which results in loading a Dtm object
    /// </summary>
    [DataContract]
    public class LoadDtmResponse : TransporterResponse
    {
        /// <summary>
        /// Object Reference of loaded DTM module object. This may be null when any error occurs.
        /// </summary>
        [DataMember]
        public ObjectReference DtmReference { get; set; }

        /// <summary>
        /// Resolved DTM path.
        /// </summary>
        [DataMember]
        public string ResolvedDtmRootPath { get; set; }
    }
}
