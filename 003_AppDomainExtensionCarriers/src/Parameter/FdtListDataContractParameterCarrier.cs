/*
 * Stores a list as one DataContract XML string per element, each paired with the element's runtime
 * type. The factory picks this carrier for FdtList<> values that are neither serializable nor
 * DataContract types. GetObjectData and the serialization constructor move the three collections.
 * Get builds a fresh instance of ConcreteType and adds each element back in the original order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using OEMFDTContainer.Runtime.Utilities;

namespace AppDomainExtension.Carriers.Parameter
{
    [Serializable]
    internal class FdtListDataContractParameterCarrier<T> : ParameterCarrier<T>
    {
        /// <summary>
        /// Runtime type of each element, index-aligned with _serializableObject. Get walks both
        /// with the same counter.
        /// </summary>
        private readonly List<Type> _concreteDataContractTypes;

        /// <summary>
        /// Only element types for which the analyzer returned a list get an entry, and repeated
        /// types accumulate their lists through AddRange.
        /// </summary>
        private readonly Dictionary<Type, List<Type>> _knownTypes;

        private readonly List<string> _serializableObject;

        internal FdtListDataContractParameterCarrier (T obj) : base (obj)
        {
            _serializableObject = new List<string> ();
            _concreteDataContractTypes = new List<Type> ();
            _knownTypes = new Dictionary<Type, List<Type>> ();

            // Each element must be non-null, because GetType is called on it. An empty list yields
            // three empty collections.
            foreach (var item in (IList) obj)
            {
                Type itemType = item.GetType ();
                _concreteDataContractTypes.Add (itemType);
                IReadOnlyCollection<Type> knownTypes =
                    UtilitiesFactory.CreateKnownTypesAnalyzer (false).GetKnownTypes (item);

                string thisSerializedDataContract;
                if (knownTypes == null)
                {
                    thisSerializedDataContract = DataContractHelper.Serialize (item);
                }
                else
                {
                    // Example: an item of type X with known types [Y, Z] is written with [Y, Z],
                    // and _knownTypes[X] becomes [Y, Z]. A second X item with [Y] then makes it
                    // [Y, Z, Y].
                    Type[] knownTypesArray = knownTypes.ToArray ();

                    if (_knownTypes.ContainsKey (itemType))
                    {
                        _knownTypes[itemType].AddRange (knownTypesArray);
                    }
                    else
                    {
                        _knownTypes.Add (itemType, new List<Type> (knownTypesArray));
                    }

                    thisSerializedDataContract = DataContractHelper.Serialize (item, knownTypesArray);
                }

                _serializableObject.Add (thisSerializedDataContract);
            }
        }

        protected FdtListDataContractParameterCarrier (SerializationInfo info, StreamingContext context) :
            base (info, context)
        {
            _serializableObject = (List<string>) info.GetValue (nameof (_serializableObject), typeof (List<string>));
            _concreteDataContractTypes =
                (List<Type>) info.GetValue (nameof (_concreteDataContractTypes), typeof (List<Type>));
            _knownTypes =
                (Dictionary<Type, List<Type>>) info.GetValue (nameof (_knownTypes), typeof (Dictionary<Type, List<Type>>));
        }

        public override void GetObjectData (SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData (info, context);
            info.AddValue (nameof (_serializableObject), _serializableObject);
            info.AddValue (nameof (_concreteDataContractTypes), _concreteDataContractTypes);
            info.AddValue (nameof (_knownTypes), _knownTypes);
        }

        public override T Get ()
        {
            // ConcreteType must have a public parameterless constructor and implement IList,
            // because items are added to it rather than assigned by index.
            var objects = (IList) Activator.CreateInstance (ConcreteType);

            var i = 0;

            foreach (string data in _serializableObject)
            {
                Type itemType = _concreteDataContractTypes[i];
                // Items whose type has no entry are read with their recorded type alone.
                if (_knownTypes.TryGetValue (itemType, out List<Type> knownTypes))
                {
                    objects.Add (DataContractHelper.Deserialize<object> (_concreteDataContractTypes[i],
                                                                         knownTypes.ToArray (),
                                                                         data));
                }
                else
                {
                    objects.Add (DataContractHelper.Deserialize<object> (_concreteDataContractTypes[i], data));
                }

                i++;
            }

            return (T) objects;
        }
    }
}
