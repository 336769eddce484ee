using System;
using System.Runtime.Serialization;
using System.Security;
using System.Security.Permissions;
using System.Text;

namespace DradeNia.DDInterpreter
{
    /// <summary>
    /// If a failure occurs during the creation of an Instantiator (like OFO, OJO etc.)
    /// the <see cref="InstantiatorException">InstantiatorException</see> will be thrown.
    /// </summary>
    [Serializable]
    public sealed class InstantiatorException : InterpreterException
    {
        /// <summary>
        /// Null unless an originator object was given; Message then falls back to the base message.
        /// </summary>
        private readonly string _message;

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="InstantiatorException"/> class.
        /// </summary>
        public InstantiatorException()
            : base()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InstantiatorException"/> class.
        /// </summary>
        /// <param name="originatorObject">The originator object.</param>
        public InstantiatorException(object originatorObject)
            : base()
        {
            // With a null originator no detail text is built, so Message stays the default base
            // message.
            if (originatorObject != null)
            {
                StringBuilder stringBuilder = new StringBuilder(base.Message);
                stringBuilder.Append("\n");
                stringBuilder.Append(originatorObject.GetType().FullName);
                stringBuilder.Append("\n");
                // Lists every public property as "Name   value", one per line, so the message
                // grows with the size of the originator type.
                foreach (System.Reflection.PropertyInfo propertyInfo in originatorObject.GetType().GetProperties())
                {
                    stringBuilder.Append(propertyInfo.Name);
                    stringBuilder.Append("   ");
                    // A property getter may throw; the failure is replaced by a marker text so
                    // that building the exception itself never fails here.
                    try
                    {
                        stringBuilder.Append(propertyInfo.GetValue(originatorObject, null));
                    }
                    catch (Exception)
                    {
                        stringBuilder.Append("Not available.");
                    }
                    stringBuilder.Append("\n");
                }

                _message = stringBuilder.ToString();
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InstantiatorException"/> class.
        /// </summary>
        /// <param name="originatorObject">The originator object.</param>
        /// <param name="innerException">The inner exception.</param>
        public InstantiatorException(object originatorObject, Exception innerException)
            : base(string.Empty, innerException)
        {
            if (originatorObject != null)
            {
                // base.Message is the empty string passed to the base constructor, so the text
                // starts with a newline before the type name.
                StringBuilder stringBuilder = new StringBuilder(base.Message);
                stringBuilder.Append("\n");
                stringBuilder.Append(originatorObject.GetType().FullName);
                stringBuilder.Append("\n");
                foreach (System.Reflection.PropertyInfo propertyInfo in originatorObject.GetType().GetProperties())
                {
                    stringBuilder.Append(propertyInfo.Name);
                    stringBuilder.Append("   ");
                    // As in the constructor without an inner exception, a throwing getter is
                    // replaced by a marker text.
                    try
                    {
                        stringBuilder.Append(propertyInfo.GetValue(originatorObject, null));
                    }
                    catch (Exception)
                    {
                        stringBuilder.Append("Not available.");
                    }
                    stringBuilder.Append("\n");
                }

                _message = stringBuilder.ToString();
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InstantiatorException"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
        public InstantiatorException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InstantiatorException"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="exception">The exception.</param>
        public InstantiatorException(string message, Exception exception)
            : base(message, exception)
        {
        }

        #endregion Constructors

        #region ISerializable Members

        /// <summary>
        /// When overridden in a derived class, sets the <see cref="T:System.Runtime.Serialization.SerializationInfo"/> with information about the exception.
        /// </summary>
        /// <param name="info">The <see cref="T:System.Runtime.Serialization.SerializationInfo"/> that holds the serialized object data about the exception being thrown.</param>
        /// <param name="context">The <see cref="T:System.Runtime.Serialization.StreamingContext"/> that contains contextual information about the source or destination.</param>
        [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.SerializationFormatter)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            if (info == null)
            {
                throw new ArgumentNullException("info");
            }
            base.GetObjectData(info, context);
            // Stored under its own key, apart from the "Message" entry the base Exception writes
            // into the same SerializationInfo.
            info.AddValue("InstantiatorMessage", _message);
        }

        /// <summary>
        /// Gets a message that describes the current exception.
        /// </summary>
        public override string Message
        {
            get
            {
                // Detail text built from the originator wins; otherwise the plain base message is
                // returned.
                return _message ?? base.Message;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InstantiatorException"/> class with serialized
        /// data.
        /// </summary>
        /// <param name="info">The object that holds the serialized object data.</param>
        /// <param name="context">The contextual information about the source or destination.</param>
        private InstantiatorException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            _message = info.GetString("InstantiatorMessage");
        }

        #endregion ISerializable Members
    }
}
