namespace Fdt.ClrExtension.Common.Messages
{
    using System.Runtime.Serialization;

    /// <summary>
    /// This message is only for internal usage.
    /// </summary>
    [DataContract]
    public class LoadStaticFunctionResponse : TransporterResponse
    {
        /// <summary>
        /// Object Reference of loaded static function. This may be null when any error occurs.
        /// </summary>
        [DataMember]
        public ObjectReference StaticFunctionReference { get; set; }

        /// <summary>
        /// Resolved DTM path.
        /// </summary>
        [DataMember]
        public string ResolvedDtmRootPath { get; set; }
    }
}
