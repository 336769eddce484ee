namespace Fdt.ClrExtension.Common.Messages
{
    using System.Runtime.Serialization;

    /// <summary>
    /// KeyValuePair carrier
    /// </summary>
    [DataContract]
    public sealed class KeyValuePairCarrier : IBinaryProvider
    {
        /// <summary>
        /// KeyValuePair type
        /// </summary>
        [DataMember]
        public string KeyValuePairType { get; set; }
 
        /// <summary>
        /// Key
        /// </summary>
        [DataMember]
        public ParameterCarrier Key { get; set; }

        /// <summary>
        /// Value
        /// </summary>
        [DataMember]
        public ParameterCarrier Value { get; set; }

        /// <summary>
        /// Provide ability to save binary data.
        /// </summary>
        void IBinaryProvider.SaveBinary(IBinaryManager manager)
        {
            if (this.Key != null)
            {
                ((IBinaryProvider)this.Key).SaveBinary(manager);
            }
            if (this.Value != null)
            {
                ((IBinaryProvider)this.Value).SaveBinary(manager);
            }
        }

        /// <summary>
        /// Provide ability to load binary data.
        /// </summary>
        void IBinaryProvider.LoadBinary(IBinaryManager manager)
        {
            if (this.Key != null)
            {
                ((IBinaryProvider)this.Key).LoadBinary(manager);
            }
            if (this.Value != null)
            {
                ((IBinaryProvider)this.Value).LoadBinary(manager);
            }
        }
    }
}
