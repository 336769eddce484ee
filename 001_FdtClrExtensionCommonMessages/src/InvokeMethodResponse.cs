namespace Fdt.ClrExtension.Common.Messages
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Transport response which contains the information of method invoke.
    /// </summary>
    [DataContract]
    public sealed class InvokeMethodResponse : TransporterResponse, IBinaryProvider
    {
        /// <summary>
        /// Invoke result
        /// </summary>
        [DataMember]
        public InvokeResult InvokeResult { get; set; }

        /// <summary>
        /// Provide ability to save binary data.
        /// </summary>
        void IBinaryProvider.SaveBinary(IBinaryManager manager)
        {
            if (InvokeResult != null)
            {
                ((IBinaryProvider)InvokeResult).SaveBinary(manager);
            }
        }

        /// <summary>
        /// Provide ability to load binary data.
        /// </summary>
        void IBinaryProvider.LoadBinary(IBinaryManager manager)
        {
            if (InvokeResult != null)
            {
                ((IBinaryProvider)InvokeResult).LoadBinary(manager);
            }
        }
    }
}
