namespace Fdt.ClrExtension.Common.Messages
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Basic class of .Net DTM proxy SDK message.
    /// </summary>
    [DataContract]
    public abstract class TransporterMessage
    {
        /// <summary>
        /// ID of message
        /// </summary>
        [DataMember]
        public long MessageId { get; set; }
    }
}
