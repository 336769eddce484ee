using System;
using System.Runtime.Serialization;

namespace DradeNia.DDInterpreter
{
    /// <summary>
    /// Root exception of all exceptions thrown by the communication module.
    /// </summary>
    [Serializable]
    public abstract class CommunicationException : InterpreterException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CommunicationException"/> class.
        /// </summary>
        protected CommunicationException()
            : base()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CommunicationException"/> class.
        /// </summary>
        /// <param name="message">The error message that explains the reason for the exception.</param>
        protected CommunicationException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CommunicationException"/> class.
        /// </summary>
        /// <param name="message">The error message that explains the reason for the exception.</param>
        /// <param name="innerException">The inner exception.</param>
        protected CommunicationException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CommunicationException"/> class.
        /// </summary>
        /// <param name="info">The info.</param>
        /// <param name="context">The context.</param>
        protected CommunicationException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }

    /// <summary>
    /// Exception that is thrown when the device returns a communication error.
    /// </summary>
    [Serializable]
    public class CommunicationErrorException : CommunicationException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CommunicationErrorException"/> class.
        /// </summary>
        public CommunicationErrorException()
            : base()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CommunicationErrorException"/> class.
        /// </summary>
        /// <param name="message">The error message that explains the reason for the exception.</param>
        public CommunicationErrorException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CommunicationErrorException"/> class.
        /// </summary>
        /// <param name="message">The error message that explains the reason for the exception.</param>
        /// <param name="innerException">The inner exception.</param>
        public CommunicationErrorException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CommunicationErrorException"/> class.
        /// </summary>
        /// <param name="info">The info.</param>
        /// <param name="context">The context.</param>
        protected CommunicationErrorException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }

    /// <summary>
    /// This exception is thrown if a service is refused by the SLAVE.
    /// </summary>
    [Serializable]
    public class CommunicationRequestRefusedException : CommunicationException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CommunicationRequestRefusedException"/> class.
        /// </summary>
        public CommunicationRequestRefusedException()
            : base()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CommunicationRequestRefusedException"/> class.
        /// </summary>
        /// <param name="message">The error message that explains the reason for the exception.</param>
        public CommunicationRequestRefusedException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CommunicationRequestRefusedException"/> class.
        /// </summary>
        /// <param name="message">The error message that explains the reason for the exception.</param>
        /// <param name="innerException">The inner exception.</param>
        public CommunicationRequestRefusedException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CommunicationRequestRefusedException"/> class.
        /// </summary>
        /// <param name="info">The info.</param>
        /// <param name="context">The context.</param>
        protected CommunicationRequestRefusedException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }

    /// <summary>
    /// Exception that is thrown when the requested service ran into a timeout.
    /// </summary>
    [Serializable]
    public sealed class CommunicationRequestTimedOutException : CommunicationException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CommunicationRequestTimedOutException"/> class.
        /// </summary>
        public CommunicationRequestTimedOutException()
            : base()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CommunicationRequestTimedOutException"/> class.
        /// </summary>
        /// <param name="message">The error message that explains the reason for the exception.</param>
        public CommunicationRequestTimedOutException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CommunicationRequestTimedOutException"/> class.
        /// </summary>
        /// <param name="message">The error message that explains the reason for the exception.</param>
        /// <param name="innerException">The inner exception.</param>
        public CommunicationRequestTimedOutException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CommunicationRequestTimedOutException"/> class.
        /// </summary>
        /// <param name="info">The info.</param>
        /// <param name="context">The context.</param>
        private CommunicationRequestTimedOutException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {

        }
    }

    /// <summary>
    /// Exception signals that the current service should be aborted.
    /// </summary>
    [Serializable]
    public sealed class CommunicationAbortException : CommunicationException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CommunicationAbortException"/> class.
        /// </summary>
        public CommunicationAbortException()
            : base()
        {

        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CommunicationAbortException"/> class.
        /// </summary>
        /// <param name="message">The error message that explains the reason for the exception.</param>
        public CommunicationAbortException(string message)
            : base(message)
        {

        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CommunicationAbortException"/> class.
        /// </summary>
        /// <param name="message">The error message that explains the reason for the exception.</param>
        /// <param name="innerException">The inner exception.</param>
        public CommunicationAbortException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CommunicationAbortException"/> class.
        /// </summary>
        /// <param name="info">The info.</param>
        /// <param name="context">The context.</param>
        private CommunicationAbortException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }

    /// <summary>
    /// This exception is thrown if a service is requested with a reference that has
    /// been created inside a previous session which has been closed in the meantime.
    /// </summary>
    [Serializable]
    public sealed class InvalidCommunicationReferenceException : CommunicationException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="InvalidCommunicationReferenceException"/> class.
        /// </summary>
        public InvalidCommunicationReferenceException()
            : base()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InvalidCommunicationReferenceException"/> class.
        /// </summary>
        /// <param name="message">The error message that explains the reason for the exception.</param>
        public InvalidCommunicationReferenceException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InvalidCommunicationReferenceException"/> class.
        /// </summary>
        /// <param name="message">The error message that explains the reason for the exception.</param>
        /// <param name="innerException">The inner exception.</param>
        public InvalidCommunicationReferenceException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InvalidCommunicationReferenceException"/> class.
        /// </summary>
        /// <param name="info">The info.</param>
        /// <param name="context">The context.</param>
        private InvalidCommunicationReferenceException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
