namespace Fdt.ClrExtension.Common.Messages
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.IO;
    using System.Linq;
    using System.Runtime.Serialization;
    using System.Text;
    using System.Xml;

    /// <summary>
    /// Carrier of cross-boundary method parameters.
    /// </summary>
    [DataContract]
    public sealed class ParameterCarrier : IBinaryProvider
    {
        private const int InvalidIndex = -1;
        private const int ObjectReferenceIndex = -2;

        private byte[] _binaryData;

        /// <summary>
        /// Create an ParameterCarrier object for object reference
        /// </summary>
        public ParameterCarrier(ObjectReference objectReference)
        {
            if (objectReference == null)
            {
                throw new ArgumentNullException("objectReference");
            }
            BinaryDataIndex = ObjectReferenceIndex;
            Serialize(objectReference);
        }

        /// <summary>
        /// Create an ParameterCarrier object
        /// </summary>
        private ParameterCarrier()
        {
            BinaryDataIndex = InvalidIndex;
        }

        /// <summary>
        /// Does this carrier transfer object reference
        /// </summary>
        public bool IsObjectReference
        {
            get { return (this.BinaryDataIndex == ObjectReferenceIndex); }
        }

        /// <summary>
        /// Picked parameter type
        /// </summary>
        [DataMember]
        private string ParameterType { get; set; }

        /// <summary>
        /// Picked parameter data
        /// </summary>
        [DataMember]
        private string ParameterData { get; set; }

        /// <summary>
        /// Extra binary data
        /// </summary>
        [DataMember]
        private int BinaryDataIndex { get; set; }

        /// <summary>
        /// Type names of known types
        /// </summary>
        [DataMember]
        private string[] KnownTypes { get; set; }

        /// <summary>
        /// Create a ParameterCarrier object for this given parameter
        /// </summary>
        /// <param name="parameter">target parameter</param>
        /// <returns>created parameter object</returns>
        public static ParameterCarrier Create(object parameter)
        {
            if (parameter == null)
            {
                return null;
            }
            ObjectReference objectReference = parameter as ObjectReference;
            if (objectReference != null)
            {
                return new ParameterCarrier(objectReference);
            }
            ParameterCarrier carrier = new ParameterCarrier();
            carrier.Serialize(parameter);
            return carrier;
        }

        /// <summary>
        /// Resolve a serialized parameter carrier to an object
        /// </summary>
        /// <param name="parameterCarrier">serialized object</param>
        /// <returns>resolved parameter</returns>
        public static object Resolve(ParameterCarrier parameterCarrier)
        {
            if (parameterCarrier == null)
            {
                return null;
            }
            if (parameterCarrier.IsObjectReference)
            {
                return parameterCarrier.ResolveObjectReference();
            }
            return parameterCarrier.Resolve();
        }

        /// <summary>
        /// Resolve this ParameterCarrier to a object reference
        /// </summary>
        /// <returns>resolved object reference</returns>
        /// <exception cref="InvalidOperationException">This carrier does not contain object reference.</exception>
        public ObjectReference ResolveObjectReference()
        {
            if (!IsObjectReference)
            {
                throw new InvalidOperationException("The parameter carrier does not contains object reference.");
            }
            return new ObjectReference(new Guid(this.ParameterData), this.ParameterType);
        }

        /// <summary>
        /// Determines whether the specified Object is equal to the current Object.
        /// </summary>
        public override bool Equals(object obj)
        {
            ParameterCarrier other = obj as ParameterCarrier;
            if (other == null)
            {
                return false;
            }
            return (this.ParameterType == other.ParameterType && this.ParameterData == other.ParameterData);
        }

        /// <summary>
        /// the hash function that is suitable for hashing algorithms and data structures such as a hash table.
        /// </summary>
        public override int GetHashCode()
        {
            return (this.ParameterType != null ? this.ParameterType.GetHashCode() : 0) ^
                   (this.ParameterData != null ? this.ParameterData.GetHashCode() : 0);
        }

        void IBinaryProvider.SaveBinary(IBinaryManager manager)
        {
            if (manager == null)
            {
                throw new ArgumentNullException("manager");
            }
            if (_binaryData != null)
            {
                BinaryDataIndex = manager.SaveBinary(_binaryData);
            }
        }

        void IBinaryProvider.LoadBinary(IBinaryManager manager)
        {
            if (manager == null)
            {
                throw new ArgumentNullException("manager");
            }
            if (BinaryDataIndex > InvalidIndex)
            {
                _binaryData = manager.LoadBinary(BinaryDataIndex);
            }
        }

        /// <summary>
        /// Serialize a given object
        /// </summary>
        private static string SerializeObject(object obj, IEnumerable<Type> knownTypes)
        {
            Type type = obj.GetType();
            DataContractSerializer dataContractSerializer = (knownTypes != null) ? new DataContractSerializer(type, knownTypes) : new DataContractSerializer(type);
            // Use UTF8 Encoding without BOM, otherwise error occurs during deserialization in NetDtm
            using (MemoryStream memoryStream = new MemoryStream())
            {
                dataContractSerializer.WriteObject(memoryStream, obj);
                return Encoding.UTF8.GetString(memoryStream.ToArray());
            }
        }

        /// <summary>
        /// resolve object from serialized data
        /// </summary>
        private static object ResolveObject(string data, Type type, ICollection<string> knownTypeNames)
        {
             DataContractSerializer dataContractSerializer;
            if (knownTypeNames != null && knownTypeNames.Count > 0)
            {
                var knownTypes = new List<Type>();
                foreach (string typeName in knownTypeNames)
                {
                    Type knownType = OEMFDTContainer.Runtime.Utilities.Fdt3.TypeParser.GetType(typeName);
                    if (knownType == null)
                    {
                        return null;
                    }
                    knownTypes.Add(knownType);
                }
                dataContractSerializer = new DataContractSerializer(type, knownTypes);
            }
            else
            {
                dataContractSerializer = new DataContractSerializer(type);
            }
            // UTF8 Encoding doesn't contains any BOM header, so text reader can receive it without any result in different result.
            // String string data content is longer than quotan thus the string content has been truncated.
            // The content can be send by letter by letter but this implementation choose to increase the quotan assuming the string is being sent far less and not be that large.
            using(MemoryStream stream = new MemoryStream(Encoding.UTF8.GetBytes(data)))
            using (XmlDictionaryReader reader = XmlDictionaryReader.CreateTextReader(stream, Encoding.UTF8, 
                new XmlDictionaryReaderQuotas { MaxStringContentLength = 32768 }, null))
            {
                return dataContractSerializer.ReadObject(reader);
            }
        }

        /// <summary>
        /// Serialize a object reference
        /// </summary>
        /// <param name="objectReference">object reference</param>
        private void Serialize(ObjectReference objectReference)
        {
            ParameterType = objectReference.ImplementedInterface;
            ParameterData = objectReference.Id.ToString();
        }

        /// <summary>
        /// Serialize a parameter.
        /// </summary>
        /// <param name="parameter">parameter</param>
        private void Serialize(object parameter)
        {
            Type type = parameter.GetType();
            // Set the parameter type
            ParameterType = type.AssemblyQualifiedName;
            // Special treatment for byte[]
            if (type == typeof(byte[]))
            {
                _binaryData = (byte[])parameter;
                return;
            }
            // Special treatment for string
            if (type == typeof(string))
            {
                ParameterData = (string)parameter;
                return;
            }
            // Get the binary data when the object implements IBinaryProvider
            IBinaryProvider binaryProvider = parameter as IBinaryProvider;
            if (binaryProvider != null)
            {
                BinaryManager manager = new BinaryManager();
                binaryProvider.SaveBinary(manager);
                _binaryData = manager.CombineBinaryData();
            }
            // Serialize parameter
            var knownTypes = OEMFDTContainer.Runtime.Utilities
                .UtilitiesFactory.CreateKnownTypesAnalyzer(false).GetKnownTypes<object>(parameter);
            ParameterData = SerializeObject(parameter, knownTypes);
            if (knownTypes != null)
            {
                KnownTypes = knownTypes.Select(t => t.AssemblyQualifiedName).ToArray();
            }
        }

        /// <summary>
        /// Resolve the carrier in order to get the contained data.
        /// </summary>
        private object Resolve()
        {
            object value;
            Type type = OEMFDTContainer.Runtime.Utilities.Fdt3.TypeParser.GetType(this.ParameterType);
            // Handle special case that data is byte[]
            if (type == typeof(byte[]))
            {
                value = _binaryData; 
            }
            else if (type == typeof(string))
            {
                value = ParameterData;
            }
            else
            {
                value = ResolveObject(ParameterData, type, KnownTypes);
                // Load binary data when resolved object implements IBinaryProvider
                IBinaryProvider binaryProvider = value as IBinaryProvider;
                if (binaryProvider != null)
                {
                    BinaryManager manager = new BinaryManager(_binaryData);
                    binaryProvider.LoadBinary(manager);
                }
            }
            return value;
        }
    }
}
