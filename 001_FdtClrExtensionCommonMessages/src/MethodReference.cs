namespace Fdt.ClrExtension.Common.Messages
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Globalization;
    using System.Runtime.Serialization;

    /// <summary>
    /// Meta data of method
    /// </summary>
    [DataContract]
    public class MethodReference
    {
        /// <summary>
        /// Create an method reference.
        /// </summary>
        /// <param name="methodType">type of method</param>
        public MethodReference(MethodType methodType) : this(methodType, null, null, null)
        {
        }

       /// <summary>
        /// Create an method reference.
       /// </summary>
       /// <param name="methodType">type of method</param>
       /// <param name="name">name of method</param>
        public MethodReference(MethodType methodType, string name) : this(methodType, name, null, null)
        {
        }

        /// <summary>
        /// Create an method reference.
        /// </summary>
        /// <param name="methodType">type of method</param>
        /// <param name="name">name of method</param>
        /// <param name="parameterTypes">parameter types' name</param>
        public MethodReference(MethodType methodType, string name, IEnumerable<string> parameterTypes) : this(methodType, name, parameterTypes, null)
        {
        }

        /// <summary>
        /// Create an method reference.
        /// </summary>
        /// <param name="methodType">type of method</param>
        /// <param name="name">name of method</param>
        /// <param name="parameterTypes">parameter type's public key (full name)</param>
        /// <param name="interfaceName">interface name of method</param>
        public MethodReference(MethodType methodType, string name, IEnumerable<string> parameterTypes, string interfaceName)
        {
            MethodType = methodType;
            Name = name;
            ParameterTypes = (parameterTypes != null) ? new List<string>(parameterTypes).AsReadOnly() : null;
            Interface = interfaceName;
        }

        /// <summary>
        /// Method name.
        /// </summary>
        [DataMember]
        public string Name { get; private set; }

        /// <summary>
        /// Parameter types' public key.
        /// </summary>
        [DataMember]
        public ReadOnlyCollection<string> ParameterTypes { get; private set; }

        /// <summary>
        /// Method type.
        /// </summary>
        [DataMember]
        public MethodType MethodType { get; private set; }

        /// <summary>
        /// Interface name
        /// </summary>
        [DataMember]
        public string Interface { get; private set; }

        /// <summary>
        /// Callback's async result reference (only valid under callback).
        /// </summary>
        [DataMember]
        public Guid AsyncResultReference { get; set; }

        /// <summary>
        /// Temporary object reference (only valid for progress).
        /// </summary>
        [DataMember]
        public ObjectReference ReverseObjectReference { get; set; }

        /// <summary>
        /// Text formatting for log
        /// </summary>
        public override string ToString()
        {
            string name = Name ?? string.Empty;
            return String.Format(CultureInfo.InvariantCulture, "{0} [{1}]",  MethodType, name);
        }
    }
}
