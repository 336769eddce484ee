using System;
using System.Runtime.Serialization;

namespace DradeNia.DDInterpreter
{
    /// <summary>
    /// The <see cref="EnumOutOfRangeException">EnumOutOfRangeException</see> will be thrown
    /// if the device returns an enumeration key which is not found in the environment.
    /// </summary>
    [Serializable]
    public sealed class EnumOutOfRangeException : InterpreterException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="EnumOutOfRangeException"/> class.
        /// </summary>
        public EnumOutOfRangeException()
            : base()
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="EnumOutOfRangeException"/> class.
        /// </summary>
        /// <param name="message">The error message that explains the reason for the exception.</param>
        /// <param name="innerException">The inner exception.</param>
        public EnumOutOfRangeException(string message, Exception innerException)
            : base(message, innerException)
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="EnumOutOfRangeException"/> class.
        /// </summary>
        /// <param name="message">The error message that explains the reason for the exception.</param>
        public EnumOutOfRangeException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="EnumOutOfRangeException"/> class.
        /// </summary>
        /// <param name="enumType">Type of the enum.</param>
        /// <param name="value">The value.</param>
        public EnumOutOfRangeException(Type enumType, String value)
            : base(string.Format("Enum: {0}   Unknown value: {1}", enumType, value)) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="EnumOutOfRangeException"/> class.
        /// </summary>
        /// <param name="info">The info.</param>
        /// <param name="context">The context.</param>
        private EnumOutOfRangeException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        { }
    }
}
