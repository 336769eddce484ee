namespace Fdt.ClrExtension.Common.Messages
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Runtime.Serialization;
 
    /// <summary>
    /// Reference of remote object.
    /// </summary>
    [DataContract]
    public class ObjectReference
    {
        private Guid _id;
 
        /// <summary>
        /// Create an object reference
        /// </summary>
        /// <param name="interfaceType">implemented interface of object reference</param>
        public ObjectReference([SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Validation implemented with ArgumentNullException.")] Type interfaceType)
        {
            if (interfaceType == null)
            {
                throw new ArgumentNullException("interfaceType");
            }
            Id = Guid.NewGuid();
            ImplementedInterface = interfaceType.AssemblyQualifiedName;
        }

        /// <summary>
        /// Create an object reference
        /// </summary>
        /// <param name="id">object reference id guid</param>
        /// <param name="implementedInterface">implemented interface</param>
        public ObjectReference(Guid id, string implementedInterface)
        {
            Id = id;
            ImplementedInterface = implementedInterface;
        }

        /// <summary>
        /// Reference ID of object reference
        /// </summary>
        [DataMember]
        public Guid Id
        {
            get { return _id; }
            private set { _id = value; }
        }

        /// <summary>
        /// Implemented interface
        /// </summary>
        [DataMember]
        public string ImplementedInterface { get; private set; }

        /// <summary>
        /// Text formatting for log
        /// </summary>
        public override string ToString()
        {
            return String.Format(CultureInfo.InvariantCulture, "ObjectReference[{0},{1}]", Id, ImplementedInterface);
        }

        /// <summary>
        /// Object reference equals check
        /// </summary>
        /// <param name="obj">Object reference which need be compared</param>
        public override bool Equals([SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Validation implemented with ArgumentNullException.")] object obj)
        {
            return Equals(obj as ObjectReference);
        }

        /// <summary>
        /// Get hash code by object reference
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                return (this._id.GetHashCode() * 397) ^
                        (ImplementedInterface != null ? ImplementedInterface.GetHashCode() : 0);
            }
        }

        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// <param name="other">The object to compare with the current object.</param>
        /// </summary>
        protected bool Equals(ObjectReference other)
        {
            if (other == null)
            {
                return false;
            }
            return this._id.Equals(other._id) && string.Equals(ImplementedInterface, other.ImplementedInterface);
        }
    }
}
