using System;
using System.Runtime.Serialization;

namespace Fdt.ClrExtension.Exceptions
{
    /// <summary>
    /// Exception thrown for errors related to the CLR Extension.
    /// </summary>
    [Serializable]
    public class ClrExtensionException : FdtException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ClrExtensionException"/> class.
        /// </summary>
        public ClrExtensionException()
            : base()
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="ClrExtensionException"/> class with a specified error message.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        public ClrExtensionException(string message)
            : base(message)
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="ClrExtensionException"/> class with a specified
        /// error message and a reference to the inner exception that is the cause of this exception.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        /// <param name="innerException">The exception that is the cause of the current exception, or <see langword="null"/> if no inner exception is specified.</param>
        public ClrExtensionException(string message, Exception innerException)
            : base(message, innerException)
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="ClrExtensionException"/> class with serialized data.
        /// </summary>
        /// <param name="info">The <see cref="SerializationInfo"/> that holds the serialized object data about the exception being thrown.</param>
        /// <param name="context">The <see cref="StreamingContext"/> that contains contextual information about the source or destination.</param>
        protected ClrExtensionException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        { }
    }
}
