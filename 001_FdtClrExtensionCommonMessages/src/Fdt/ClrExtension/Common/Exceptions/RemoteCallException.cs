namespace Fdt.ClrExtension.Common.Exceptions
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// Remote call exception when there is no more remote resource for this invocation
    /// </summary>
    [Serializable]	
    public class RemoteCallException : Exception
    {
        /// <summary>
        /// Constructor for remote call exception exception
        /// </summary>
        public RemoteCallException()
        {
        }

        /// <summary>
        /// Constructor for remote call exception exception
        /// </summary>
        public RemoteCallException(string message) : base(message)
        {
        }

        /// <summary>
        /// Constructor for remote call exception exception
        /// </summary>
        public RemoteCallException(string message, Exception inner) : base(message, inner)
        {
        }

        /// <summary>
        /// Constructor for remote call exception exception
        /// </summary>
        protected RemoteCallException(SerializationInfo info, StreamingContext context): base(info, context)
        {
        }
    }
}
