namespace Fdt.ClrExtension.Common.Messages
{
    using System;
    using System.IO;
    using System.Runtime.Serialization;
    using System.Runtime.Serialization.Formatters.Binary;

    /// <summary>
    /// Exception information for transportation purpose
    /// </summary>
    [DataContract]
    public class ExceptionInfo
    {
        /// <summary>
        /// Serialize transport exception
        /// </summary>
        /// <param name="exception">exception</param>
        /// <returns>transport exception</returns>
        public static ExceptionInfo Create(Exception exception)
        {
            if(exception == null)
            {
                throw new ArgumentNullException("exception");
            }
            ExceptionInfo info = new ExceptionInfo
            {
                ExceptionType = exception.GetType().AssemblyQualifiedName,
                Message = exception.Message
            };
            // Assume exceptions can be serialized using binary formatter
            try 
            {
                IFormatter formatter = new BinaryFormatter();
                using (MemoryStream stream = new MemoryStream())
                {
                    formatter.Serialize(stream, exception);
                    info.SerializedException = stream.ToArray();
                }
            }
            // If there is inner exception, this may be failed. In this case, only use type and message information.
            catch (SerializationException)
            {
            }
            catch(TypeLoadException)
            {
            }
            return info;
        }

        /// <summary>
        /// Resolve exception
        /// </summary>
        /// <param name="exceptionInfo">transport exception</param>
        /// <returns>exception</returns>
        public static Exception Resolve(ExceptionInfo exceptionInfo)
        {
            if(exceptionInfo == null)
            {
                return null;
            }
            Exception exception = null;
            try
            {
                if (exceptionInfo.SerializedException != null)
                {
                    IFormatter formatter = new BinaryFormatter();
                    formatter.Binder = new ExceptionBinder();
                    using (MemoryStream stream = new MemoryStream(exceptionInfo.SerializedException, false))
                    {
                        exception = (Exception)formatter.Deserialize(stream);
                    }
                }
            }
            // If there is inner exception, this may be failed. 
            catch (SerializationException)
            {
            }
            return exception;
        }

        /// <summary>
        /// Type of transport exception
        /// </summary>
        [DataMember]
        public string ExceptionType { get; set; }

        /// <summary>
        /// Message of transport exception
        /// </summary>
        [DataMember]
        public string Message { get; set; }

        /// <summary>
        /// Serialized exception
        /// </summary>
        [DataMember]
        private byte[] SerializedException { get; set; }

        /// <summary>
        /// Restricts deserialized types to exceptions, their data dictionary and value types
        /// (e.g. enum values in the data); the types of their members pass this binder too
        /// </summary>
        private sealed class ExceptionBinder : SerializationBinder
        {
            public override Type BindToType(string assemblyName, string typeName)
            {
                Type type = null;
                try
                {
                    type = Type.GetType(typeName + ", " + assemblyName, false);
                }
                // An assembly found in another version than named cannot be loaded; its type is
                // refused like an unknown one.
                catch (FileLoadException)
                {
                }
                if (type != null && (typeof(Exception).IsAssignableFrom(type) || type.IsValueType
                    || type.FullName == "System.Collections.ListDictionaryInternal"
                    || type.FullName == "System.Collections.ListDictionaryInternal+DictionaryNode"))
                {
                    return type;
                }
                throw new SerializationException("Type is not allowed: " + typeName);
            }
        }
    }
}
