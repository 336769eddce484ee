namespace Fdt.ClrExtension.Common.Messages
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Change current culture request
    /// </summary>
    [DataContract]
    public class ChangeCultureRequest : TransporterRequest
    {
        /// <summary>
        /// Target culture name
        /// </summary>
        [DataMember]
        public string CultureName { get; set; }
    }
}
