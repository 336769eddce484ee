namespace Fdt.ClrExtension.Common.Messages
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Runtime.Serialization;

    /// <summary>
    /// Transport request which contains the information of method invoke.
    /// </summary>
    [DataContract]
    public sealed class InvokeMethodRequest : TransporterRequest, IBinaryProvider
    {
        /// <summary>
        /// Initialize InvokeMethodRequest
        /// </summary>
        /// <param name="target">target object reference</param>
        /// <param name="method">method reference</param>
        /// <param name="parameterCarriers">parameter carriers</param>
        public InvokeMethodRequest(ObjectReference target, MethodReference method, IEnumerable<ParameterCarrier> parameterCarriers)
        {
            Target = target;
            Method = method;
            ParameterCarriers = (parameterCarriers != null) ? new List<ParameterCarrier>(parameterCarriers).AsReadOnly() : null;
            IgnoreResponse = CanIgnoreResponse();
        }
        
        /// <summary>
        /// Target object reference
        /// </summary>
        [DataMember]
        public ObjectReference Target { get; private set; }

        /// <summary>
        /// Method reference
        /// </summary>
        [DataMember]
        public MethodReference Method { get; private set; }

        /// <summary>
        /// Parameter carriers
        /// </summary>
        [DataMember]
        public ReadOnlyCollection<ParameterCarrier> ParameterCarriers { get; private set; }

        /// <summary>
        /// Provide ability to save binary data.
        /// </summary>
        void IBinaryProvider.SaveBinary(IBinaryManager manager)
        {
            if (ParameterCarriers != null)
            {
                foreach (var carrier in ParameterCarriers)
                {
                    if (carrier != null)
                    {
                        ((IBinaryProvider)carrier).SaveBinary(manager);
                    }
                }
            }
        }

        /// <summary>
        /// Provide ability to load binary data.
        /// </summary>
        void IBinaryProvider.LoadBinary(IBinaryManager manager)
        {
            if (ParameterCarriers != null)
            {
                foreach (var carrier in ParameterCarriers)
                {
                    if (carrier != null)
                    {
                        ((IBinaryProvider)carrier).LoadBinary(manager);
                    }
                }
            }
        }

        /// <summary>
        /// Build an communication response if this request is one-way otherwise throw an exception.
        /// </summary>
        public override TransporterResponse BuildDefaultResponse()
        {
            if (IgnoreResponse)
            {
                return new InvokeMethodResponse { MessageId = this.MessageId, InvokeResult = new InvokeResult() };
            }
            throw new InvalidOperationException("InvokeMethodRequest does NOT support Ignore Response for " + Method.Name);
        }

        /// <summary>
        /// Check whether this request can ignore response.
        /// </summary>
        private bool CanIgnoreResponse()
        {
            if (this.Method.MethodType == MethodType.AsyncProgress || this.Method.Name == "TraceEvent")
            {
                return true;
            }
            return false;
        }
    }
}
