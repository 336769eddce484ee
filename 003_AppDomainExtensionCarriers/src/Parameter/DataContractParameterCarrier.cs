/*
 * Carries one DataContract object as XML text, together with the known types used to write it. It
 * crosses serialization as a string and is read back as ConcreteType.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;
using OEMFDTContainer.Runtime.Utilities;

namespace AppDomainExtension.Carriers.Parameter
{
    [Serializable]
    internal class DataContractParameterCarrier<T> : ParameterCarrier<T>
    {
        private readonly Type[] _knownTypes;

        private readonly string _xml;

        internal DataContractParameterCarrier (T obj) : base (obj)
        {
            IKnownTypesAnalyzer analyzer = UtilitiesFactory.CreateKnownTypesAnalyzer (false);

            // The analyzer is asked twice. A null result leaves _knownTypes null, and Get uses
            // that to pick the overload without known types.
            if (analyzer.GetKnownTypes (obj) == null)
            {
                _xml = DataContractHelper.Serialize (obj);
            }
            else
            {
                _knownTypes = analyzer.GetKnownTypes (obj).ToArray ();
                _xml = DataContractHelper.Serialize (obj, _knownTypes);
            }
        }

        /// <summary>
        /// A null _knownTypes is stored and restored as null, so Get makes the same choice after a
        /// round trip.
        /// </summary>
        protected DataContractParameterCarrier (SerializationInfo info, StreamingContext context) : base (info, context)
        {
            _xml = (string) info.GetValue (nameof (_xml), typeof (string));
            _knownTypes = (Type[]) info.GetValue (nameof (_knownTypes), typeof (Type[]));
        }

        public override void GetObjectData (SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData (info, context);
            info.AddValue (nameof (_xml), _xml);
            info.AddValue (nameof (_knownTypes), _knownTypes);
        }

        /// <summary>
        /// Reads as object against ConcreteType and then casts, so T may be a base type or
        /// interface of the stored object.
        /// </summary>
        public override T Get ()
        {
            return _knownTypes == null
                           ? (T) DataContractHelper.Deserialize<object> (ConcreteType, _xml)
                           : (T) DataContractHelper.Deserialize<object> (ConcreteType, _knownTypes, _xml);
        }
    }
}
