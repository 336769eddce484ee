using System;
using System.Runtime.Serialization;

namespace DradeNia.DDInterpreter
{
    /// <summary>
    /// This exception is thrown if services are requested on the CommunicationManager
    /// in a inappropriate manner.
    /// </summary>
    [Serializable]
    public sealed class CommunicationManagerException : InterpreterException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CommunicationManagerException"/> class.
        /// </summary>
        public CommunicationManagerException()
            : base()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CommunicationManagerException"/> class.
        /// </summary>
        /// <param name="message">The error message that explains the reason for the exception.</param>
        public CommunicationManagerException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CommunicationManagerException"/> class.
        /// </summary>
        /// <param name="message">The error message that explains the reason for the exception.</param>
        /// <param name="innerException">The inner exception.</param>
        public CommunicationManagerException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CommunicationManagerException"/> class.
        /// </summary>
        /// <param name="info">The info.</param>
        /// <param name="context">The context.</param>
        private CommunicationManagerException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {

        }
    }
}
