using System;
using System.Runtime.Serialization;

namespace DradeNia.DDInterpreter
{
    /// <summary>
    /// The <see cref="SessionException">SessionException</see> will be thrown
    /// if the Interpreter is not able to open a session because of a wrong input (DD).
    /// </summary>
    [Serializable]
    public sealed class SessionException : InterpreterException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SessionException"/> class.
        /// </summary>
        public SessionException()
            : base()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SessionException"/> class.
        /// </summary>
        /// <param name="message">The error message that explains the reason for the exception.</param>
        public SessionException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SessionException"/> class.
        /// </summary>
        /// <param name="message">The error message that explains the reason for the exception.</param>
        /// <param name="exception">The exception.</param>
        public SessionException(string message, Exception exception)
            : base(message, exception)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SessionException"/> class.
        /// </summary>
        /// <param name="info">The info.</param>
        /// <param name="context">The context.</param>
        private SessionException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
