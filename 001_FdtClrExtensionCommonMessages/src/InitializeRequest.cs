namespace Fdt.ClrExtension.Common.Messages
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Initialize surrogate request to initialize surrogate with packed configuration data as input parameter
    /// </summary>
    [DataContract]
    public class InitializeRequest : TransporterRequest
    {
        /// <summary>
        /// SurrogateConfiguration object
        /// </summary>
        [DataMember]
        public SurrogateConfiguration SurrogateConfiguration{ get; set; }
    }
}
