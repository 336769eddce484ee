namespace Fdt.ClrExtension.Common.Messages
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Runtime.Serialization;

    /// <summary>
    /// Invoke result
    /// </summary>
    [DataContract]
    public sealed class InvokeResult : IBinaryProvider
    {
        /// <summary>
        /// Default constructor
        /// </summary>
        public InvokeResult()
        {
        }

        /// <summary>
        /// Initialize InvokeResult
        /// </summary>
        /// <param name="returnValue">return value</param>
        /// <param name="byRefParameters">by reference parameters</param>
        public InvokeResult(ParameterCarrier returnValue, IEnumerable<ParameterCarrier> byRefParameters)
        {
            ReturnValue = returnValue;
            ByRefParameters = (byRefParameters != null) ? new List<ParameterCarrier>(byRefParameters).AsReadOnly() : null;
        }

        /// <summary>
        /// Initialize InvokeResult
        /// </summary>
        /// <param name="exceptionInfo">exception info</param>
        public InvokeResult(ExceptionInfo exceptionInfo)
        {
            Exception = exceptionInfo;
        }
        
        /// <summary>
        /// Return value
        /// </summary>
        [DataMember]
        public ParameterCarrier ReturnValue { get; private set; }

        /// <summary>
        /// By reference parameters
        /// </summary>
        [DataMember]
        public ReadOnlyCollection<ParameterCarrier> ByRefParameters { get; private set; }

        /// <summary>
        /// Exception info
        /// </summary>
        [DataMember]
        public ExceptionInfo Exception { get; private set; }

        /// <summary>
        /// Provide ability to save binary data.
        /// </summary>
        void IBinaryProvider.SaveBinary(IBinaryManager manager)
        {
            if (ReturnValue != null)
            {
                ((IBinaryProvider)ReturnValue).SaveBinary(manager);
            }
            if (ByRefParameters != null)
            {
                foreach (var carrier in ByRefParameters)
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
            if (ReturnValue != null)
            {
                ((IBinaryProvider)ReturnValue).LoadBinary(manager);
            }
            if (ByRefParameters != null)
            {
                foreach (var carrier in ByRefParameters)
                {
                    if (carrier != null)
                    {
                        ((IBinaryProvider)carrier).LoadBinary(manager);
                    }
                }
            }
        }
    }
}
