namespace Fdt.ClrExtension.Common.Messages
{
    using System.Runtime.Serialization;

    /// <summary>
    /// This message is only for internal usage
    /// </summary>
    [DataContract]
    public class DisposeRequest : TransporterRequest
    {
        /// <summary>
        /// Reference to object which should be disposed
        /// </summary>
        [DataMember]
        public ObjectReference Target { get; set; }
    }
}
