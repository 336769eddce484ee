/*
 * Carries a serializable value by storing the object itself and handing it to SerializationInfo.
 * Get returns it cast to T.
 */
using System;
using System.Runtime.Serialization;

namespace AppDomainExtension.Carriers.Parameter
{
    [Serializable]
    internal class SerializableParameterCarrier<T> : ParameterCarrier<T>
    {
        private readonly object _serializableObject;

        internal SerializableParameterCarrier (T obj) : base (obj) { _serializableObject = obj; }

        protected SerializableParameterCarrier (SerializationInfo info, StreamingContext context) :
            base (info, context)
        {
            // The base constructor restores ConcreteType first, and it is used here as the
            // expected type of the stored value.
            _serializableObject = info.GetValue (nameof (_serializableObject), ConcreteType);
        }

        public override void GetObjectData (SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData (info, context);
            info.AddValue (nameof (_serializableObject), _serializableObject);
        }

        public override T Get () { return (T) _serializableObject; }
    }
}
