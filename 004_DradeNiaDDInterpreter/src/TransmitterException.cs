using System;
using System.Runtime.Serialization;
using System.Security;
using System.Security.Permissions;
using System.Text;

namespace DradeNia.DDInterpreter
{
    /// <summary>
    /// Exception type covering all communication errors relevant for the
    /// DeviceCommunicator.
    /// </summary>
    [Serializable]
    public sealed class EnhancedTransmitterException : TransmitterException
    {
        /// <summary>
        /// Private because the class is sealed; used only by deserialization.
        /// </summary>
        private EnhancedTransmitterException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            ErrorCode = info.GetByte("EnhancedTransmitterException.ErrorCode");
            AdditionalCode = info.GetByte("EnhancedTransmitterException.AdditionalCode");
            ErrorTypeInfoDescription = info.GetString("EnhancedTransmitterException.ErrorTypeInfoDescription");
            ErrorTypeInfoName = info.GetString("EnhancedTransmitterException.ErrorTypeInfoName");
        }

        /// <summary>
        /// Initializes a new instance of the
        /// <see cref="EnhancedTransmitterException"/> class.
        /// </summary>
        /// <param name="metaData">
        /// The object with the communication meta data. Required to be able to
        /// distinguish between checksum error in command header / in response header.
        /// </param>
        /// <param name="message">The message.</param>
        /// <param name="errorCode">The error code.</param>
        /// <param name="additionalCode">The additional code.</param>
        public EnhancedTransmitterException(object metaData, string message, byte errorCode, byte additionalCode) : base(metaData, message)
        {
            // The codes are kept as given; the message itself comes from the base constructor,
            // with metadata detail if metaData is not null.
            ErrorCode = errorCode;
            AdditionalCode = additionalCode;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="EnhancedTransmitterException"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="innerException">The inner exception.</param>
        public EnhancedTransmitterException(string message, Exception innerException) : base(message, innerException) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="EnhancedTransmitterException"/> class.
        /// </summary>
        /// <param name="message">The error message that explains the reason for the exception.</param>
        public EnhancedTransmitterException(string message) : base(message) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="EnhancedTransmitterException"/> class.
        /// </summary>
        public EnhancedTransmitterException() { }

        /// <summary>
        /// Gets or sets the additional code.
        /// </summary>
        /// <value>The additional code.</value>
        public byte AdditionalCode { get; set; }

        /// <summary>
        /// Gets or sets the error code.
        /// </summary>
        /// <value>The error code.</value>
        public byte ErrorCode { get; set; }

        /// <summary>
        /// Gets or sets the error type info description.
        /// </summary>
        /// <value>The error type info description.</value>
        public string ErrorTypeInfoDescription { get; set; }

        /// <summary>
        /// Gets or sets the name of the error type info.
        /// </summary>
        /// <value>The name of the error type info.</value>
        public string ErrorTypeInfoName { get; set; }


        /// <summary>
        /// When overridden in a derived class, sets the
        /// <see cref="T:System.Runtime.Serialization.SerializationInfo"></see>
        /// with information about the exception.
        /// </summary>
        /// <param name="info">
        /// The <see cref="T:System.Runtime.Serialization.SerializationInfo"></see>
        /// that holds the serialized object data about the exception being thrown.
        /// </param>
        /// <param name="context">
        /// The <see cref="T:System.Runtime.Serialization.StreamingContext"></see> that
        /// contains contextual information about the source or destination.
        /// </param>
        /// <exception cref="T:System.ArgumentNullException">
        /// <paramref name="info"></paramref> is a null reference (Nothing in Visual Basic).
        /// </exception>
        [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.SerializationFormatter)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // ErrorCode, AdditionalCode and the ErrorTypeInfo texts are added after the base data.
            base.GetObjectData(info, context);
            info.AddValue("EnhancedTransmitterException.ErrorCode", ErrorCode);
            info.AddValue("EnhancedTransmitterException.AdditionalCode", AdditionalCode);
            info.AddValue("EnhancedTransmitterException.ErrorTypeInfoDescription", ErrorTypeInfoDescription);
            info.AddValue("EnhancedTransmitterException.ErrorTypeInfoName", ErrorTypeInfoName);
        }
    }

    /// <summary>
    /// Exception type covering all communication errors relevant for the
    /// DeviceCommunicator.
    /// </summary>
    [Serializable]
    public class TransmitterException : InterpreterException
    {
        /// <summary>
        /// Null unless metadata was given; Message then returns the plain base message.
        /// </summary>
        private readonly string _message;

        /// <summary>
        /// Initializes a new instance of the <see cref="TransmitterException"/> class.
        /// </summary>
        public TransmitterException()
            : base()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TransmitterException"/> class.
        /// </summary>
        /// <param name="message">The error message that explains the reason for the exception.</param>
        public TransmitterException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TransmitterException"/> class.
        /// </summary>
        /// <param name="message">The error message that explains the reason for the exception.</param>
        /// <param name="innerException">The inner exception.</param>
        public TransmitterException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TransmitterException"/> class.
        /// </summary>
        /// <param name="metaData">The object with the communication meta data.</param>
        /// <param name="message">The message.</param>
        public TransmitterException(object metaData, string message) : base(message)
        {
            if (metaData != null)
            {
                // Communication data is not part of this overload, so only the metadata properties
                // are listed.
                _message = BuildMessage(metaData, null);
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TransmitterException"/> class.
        /// </summary>
        /// <param name="metaData">The object with the communication meta data.</param>
        /// <param name="message">The message.</param>
        /// <param name="innerException">The inner exception.</param>
        public TransmitterException(object metaData, string message, Exception innerException)
            : base(message, innerException)
        {
            if (metaData != null)
            {
                _message = BuildMessage(metaData, null);
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TransmitterException"/> class.
        /// </summary>
        /// <param name="metaData">The object with the communication meta data.</param>
        /// <param name="communicationData">The array with the command or response.</param>
        /// <param name="message">The message.</param>
        /// <param name="innerException">The inner exception.</param>
        public TransmitterException(object metaData, object communicationData, string message, Exception innerException)
            : base(message, innerException)
        {
            if (metaData != null)
            {
                // communicationData is appended only when metaData is not null; with null metadata
                // both are dropped from the message.
                _message = BuildMessage(metaData, communicationData);
            }
        }

        /// <summary>
        /// When overridden in a derived class, sets the <see cref="T:System.Runtime.Serialization.SerializationInfo"/> with information about the exception.
        /// </summary>
        /// <param name="info">The <see cref="T:System.Runtime.Serialization.SerializationInfo"/> that holds the serialized object data about the exception being thrown.</param>
        /// <param name="context">The <see cref="T:System.Runtime.Serialization.StreamingContext"/> that contains contextual information about the source or destination.</param>
        /// <exception cref="T:System.ArgumentNullException">
        /// <paramref name="info"/> is a null reference (Nothing in Visual Basic).
        /// </exception>
        [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.SerializationFormatter)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            if (info == null)
            {
                throw new ArgumentNullException("info");
            }
            base.GetObjectData(info, context);
            // Kept under its own key, apart from the base "Message"; the stored value may be null.
            info.AddValue("TransmitterException.Message", _message);
        }

        /// <summary>
        /// Determines whether the exception instance or any inner exception has a
        /// CommunicationAbortException as inner exception.
        /// </summary>
        /// <param name="exception">The exception which should be tested.</param>
        /// <returns>
        /// 	<c>true</c> if the exception has a communication aborted exception; otherwise, <c>false</c>.
        /// </returns>
        public bool HasCommunicationAbortExceptionAsInnerException(Exception exception)
        {
            // Walks the InnerException chain recursively; only inner exceptions are tested, never
            // the passed exception itself.
            if (exception == null)
            {
                throw new ArgumentNullException("exception");
            }

            if (exception.InnerException == null)
            {
                return false;
            }

            if (exception.InnerException is CommunicationAbortException)
            {
                return true;
            }

            // Recursion depth equals the length of the inner chain; the chain ends at the first
            // null InnerException.
            return HasCommunicationAbortExceptionAsInnerException(exception.InnerException);
        }

        /// <summary>
        /// Gets a message that describes the current exception.
        /// </summary>
        public override string Message
        {
            get
            {
                // Metadata detail text wins over the plain message when it was built.
                return _message ?? base.Message;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TransmitterException"/> class
        /// from a stream.
        /// </summary>
        /// <param name="info">The info.</param>
        /// <param name="context">The context.</param>
        protected TransmitterException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            _message = info.GetString("TransmitterException.Message");
        }

        /// <summary>
        /// Builds the Transmitter specific message.
        /// </summary>
        /// <param name="metaData">The meta data.</param>
        /// <param name="communicationData">The communication data.</param>
        /// <returns>the built message</returns>
        private string BuildMessage(object metaData, object communicationData)
        {
            // Starts from base.Message, which at this point is the message given to the
            // constructor.
            StringBuilder stringBuilder = new StringBuilder(base.Message);
            stringBuilder.Append(Environment.NewLine);
            stringBuilder.Append(metaData.GetType().Name);
            foreach (System.Reflection.PropertyInfo propertyInfo in metaData.GetType().GetProperties())
            {
                string propertyName = propertyInfo.Name;
                // Only this fixed set of property names is printed; other metadata properties are
                // skipped, and a name that is missing just produces no line.
                if (propertyName == "Id" || propertyName == "Index" || propertyName == "SubIndex" ||
                    propertyName == "Datatype" || propertyName == "BitOffset" || propertyName == "BitLength" || propertyName == "SubIndexAccessSupported")
                {
                    stringBuilder.Append(Environment.NewLine);
                    stringBuilder.Append(propertyInfo.Name);
                    stringBuilder.Append(":  ");
                    // A throwing getter is not caught, so it escapes from the exception
                    // constructor.
                    stringBuilder.Append(propertyInfo.GetValue(metaData, null));
                }
            }
            if (communicationData != null)
            {
                stringBuilder.Append(Environment.NewLine);
                stringBuilder.Append("CommunicationData");
                stringBuilder.Append(":  ");
                // Appended through ToString; an array prints its type name, not its contents.
                stringBuilder.Append(communicationData);
            }

            return stringBuilder.ToString();
        }
    }
}
