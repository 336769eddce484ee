/*
 * Converts objects to and from byte arrays with DataContractSerializer over an in-memory stream.
 * Serialize builds the serializer from the object's runtime type, optionally with extra known
 * types, and returns the written bytes. The Deserialize overloads read bytes back using either T
 * or an explicit root type with optional known types, and cast the result to T.
 */
using System;
using System.IO;
using System.Runtime.Serialization;

namespace AppDomainExtension.Utility
{
    internal class BinaryDataContractHelper
    {
        public static byte[] Serialize (object obj)
        {
            // obj must not be null, because GetType is called on it to pick the root contract.
            DataContractSerializer serializer = new DataContractSerializer (obj.GetType ());
            using (MemoryStream memoryStream = new MemoryStream ())
            {
                serializer.WriteObject (memoryStream, obj);
                return memoryStream.ToArray ();
            }
        }
        /// <summary>
        /// knownTypes lets the serializer accept members whose runtime type differs from their
        /// declared type, and reading needs the same list.
        /// </summary>
        public static byte[] Serialize (object obj, Type[] knownTypes)
        {
            DataContractSerializer serializer = new DataContractSerializer (obj.GetType (), knownTypes);
            using (MemoryStream memoryStream = new MemoryStream ())
            {
                serializer.WriteObject (memoryStream, obj);
                return memoryStream.ToArray ();
            }
        }
        public static T Deserialize<T> (byte[] data)
            where T : class
        {
            Type type = typeof (T);
            T result;
            using (MemoryStream memoryStream = new MemoryStream (data))
            {
                DataContractSerializer serializer = new DataContractSerializer (type);
                result = (T) serializer.ReadObject (memoryStream);
            }
            return result;
        }
        /// <summary>
        /// The explicit type, not T, decides the contract that is read. T only types the result, so
        /// callers can pass object when the real type is known only at run time.
        /// </summary>
        public static T Deserialize<T> (Type type, byte[] data)
            where T : class
        {
            T result;
            using (MemoryStream memoryStream = new MemoryStream (data))
            {
                DataContractSerializer serializer = new DataContractSerializer (type);
                result = (T) serializer.ReadObject (memoryStream);
            }
            return result;
        }
        public static T Deserialize<T> (Type type,
                                        Type[] knownTypes,
                                        byte[] data)
            where T : class
        {
            T result;
            using (MemoryStream memoryStream = new MemoryStream (data))
            {
                DataContractSerializer serializer = new DataContractSerializer (type, knownTypes);
                result = (T) serializer.ReadObject (memoryStream);
            }
            return result;
        }
    }
}
