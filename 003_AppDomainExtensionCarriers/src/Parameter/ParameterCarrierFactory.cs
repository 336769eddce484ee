/*
 * Chooses a carrier for a value from its runtime type, and returns null for null input.
 */
using System;
using System.Reflection;
using System.Runtime.Serialization;

namespace AppDomainExtension.Carriers.Parameter
{
    internal class ParameterCarrierFactory
    {
        public static ParameterCarrier<T> Create<T> (T obj)
        {
            if (obj == null)
            {
                return null;
            }

            Type objType = obj.GetType ();

            // Checks run in order. Non-generic serializable types are carried as they are, then
            // DataContract types as XML, then generic serializable types whose type arguments are
            // all serializable, then FdtList<> as per-element XML. Anything else is rejected.
            if (objType.IsSerializable && !objType.IsGenericType)
            {
                return new SerializableParameterCarrier<T> (obj);
            }

            if (Attribute.IsDefined (objType, typeof (DataContractAttribute)))
            {
                return new DataContractParameterCarrier<T> (obj);
            }

            // Example: List<int> passes, while a serializable generic with a non-serializable
            // argument throws here instead of reaching the FdtList check.
            if (objType.IsSerializable && objType.IsGenericType)
            {
                if (RecursiveIsSerializable (objType))
                {
                    return new SerializableParameterCarrier<T> (obj);
                }

                throw new ArgumentException ("Type of obj is not supported.", nameof (obj));
            }

            if (objType.IsGenericType && objType.GetGenericTypeDefinition () == typeof (Fdt.FdtList<>))
            {
                return new FdtListDataContractParameterCarrier<T> (obj);
            }

            throw new ArgumentException ("Type of obj is not supported.", nameof (obj));
        }

        /// <summary>
        /// Nested generic arguments are checked too, so Dictionary&lt;string, List&lt;X&gt;&gt;
        /// depends on X. Only leaf types are tested for IsSerializable.
        /// </summary>
        private static bool RecursiveIsSerializable (Type type)
        {
            if (!type.IsGenericType)
            {
                return type.IsSerializable;
            }

            var isSerializable = false;

            foreach (Type genericArgument in type.GetGenericArguments ())
            {
                isSerializable = RecursiveIsSerializable (genericArgument);
                if (!isSerializable)
                {
                    break;
                }
            }

            return isSerializable;
        }
    }
}
