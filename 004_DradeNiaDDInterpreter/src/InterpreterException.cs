using System;
using System.Runtime.Serialization;

namespace DradeNia.DDInterpreter
{
    /// <summary>
    /// The <see cref="InterpreterException">InterpreterException</see> will be thrown
    /// if the Interpreter of DD can not solve an exception.
    /// </summary>
    [Serializable]
    public class InterpreterException : Exception
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="InterpreterException"/> class.
        /// </summary>
        public InterpreterException()
            : base()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InterpreterException"/> class
        /// with a specified error message.
        /// </summary>
        /// <param name="message">The error message that explains the reason for the exception.</param>
        public InterpreterException(string message)
            : base(message)
        {
        }

        /// <summary>Initializes a new instance of the <see cref="InterpreterException" /> class with a specified error message and a
        /// reference to the inner exception that is the cause of this exception.</summary>
        /// <param name="message">The error message that explains the reason for the exception. </param>
        /// <param name="innerException">The exception that is the cause of the current exception, or a null reference (Nothing in Visual
        /// Basic) if no inner exception is specified. </param>
        /// <remarks>An exception that is thrown as a direct result of a previous exception should include a reference to the previous exception
        /// in the <see cref="InterpreterException.InnerException" /> property the <see cref="InnerException" /> property returns the same value that is passed into
        /// the constructor, or a null reference (Nothing in Visual Basic) if the <see cref="InnerException" /> property does not supply
        /// the inner exception value to the constructor.</remarks>
        public InterpreterException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InterpreterException"/> class with serialized
        /// data.
        /// </summary>
        /// <remarks>This constructor is called during de-serialization to reconstitute the exception
        /// object transmitted over a stream.</remarks>
        /// <param name="info">The object that holds the serialized object data. </param>
        /// <param name="context">The contextual information about the source or destination. </param>
        /// <exception cref="T:System.ArgumentNullException">
        /// <paramref name="info"/> is a null reference (Nothing in Visual Basic).
        /// </exception>
        /// <exception cref="T:System.Runtime.Serialization.SerializationException">
        /// The class name is a null reference (Nothing in Visual Basic) or HResult is zero (0).
        /// </exception>
        protected InterpreterException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        #endregion Constructors
    }
}
