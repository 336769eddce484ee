/*
 * Base for values passed across a serialization boundary. It records the object's runtime type,
 * which subclasses write through GetObjectData and read back in their serialization constructors,
 * and Get rebuilds the value.
 */
using System;
using System.Runtime.Serialization;

namespace AppDomainExtension.Carriers.Parameter
{
    [Serializable]
    internal abstract class ParameterCarrier<T> : ISerializable
    {
        protected Type ConcreteType;

        protected ParameterCarrier (object obj) { ConcreteType = obj.GetType (); }

        protected ParameterCarrier (SerializationInfo info, StreamingContext context)
        {
            ConcreteType = (Type) info.GetValue (nameof (ConcreteType), typeof (Type));
        }

        public abstract T Get ();

        public virtual void GetObjectData (SerializationInfo info, StreamingContext context)
        {
            info.AddValue (nameof (ConcreteType), ConcreteType);
        }
    }
}
