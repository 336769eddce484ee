namespace Fdt.ClrExtension.Common.Messages
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Request to release remote reference
    /// </summary>
    [DataContract]
    public class ReleaseRequest : TransporterRequest
    {
        /// <summary>
        /// Dispose target object reference
        /// </summary>
        [DataMember]
        public ObjectReference Target { get; set; }

        /// <summary>
        /// Dispose target object reference count
        /// </summary>
        [DataMember]
        public int ReferenceCount { get; set; }
    }

}
