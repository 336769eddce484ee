namespace OEMFDTContainer.Runtime.Persistence.Version400
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using Fdt.Dtm.Network;
    using OEMFDTContainer.Runtime.Persistence.Utilities;
    using OEMFDTContainer.Runtime.Persistence.Version400.Internal;

    /// <summary>
    /// The FDT 2 and FDT 3 address lists of <see cref="DtmEngineeringData"/>, the set-up of all
    /// lists (constructor and data-contract load) and the restore of the address lists.
    /// </summary>
    public sealed partial class DtmEngineeringData
    {
        private TrackingChangeList<AddressInfo> _busAddressesFdt2;

        private TrackingChangeList<AddressInfo> _busAddressesFdt3;

        public DtmEngineeringData()
        {
            Initialize();
            _deviceTypeInfo = new TypeInfoData();
            _originalDeviceTypeInfo = new TypeInfoData();
        }

        /// <summary>
        /// Data-contract loading skips the constructor: the lists and the address lists exist
        /// before the stored members are set, so members missing from older data stay empty.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }

        private void Initialize()
        {
            _busAddressesFdt1 = new List<BusAddressData>();
            _childTagMap = new List<Guid>();
            _activeProtocols = new List<Fdt.BusProtocol>();
            _fdt1BusInformationXmlNodes = new List<string>();

            _busAddressesFdt2 = new TrackingChangeList<AddressInfo>();
            _busAddressesFdt2.Changed += HandleBusAddressesFdt2Changed;
            _busAddressesFdt3 = new TrackingChangeList<AddressInfo>();
            _busAddressesFdt3.Changed += HandleBusAddressesFdt3Changed;
        }

        private void DeserializeBusAddressFdt2()
        {
            _busAddressesFdt2.ReplaceItems(DeserializeBusAddresses(_busAddressesFdt2Data));
        }

        private void DeserializeBusAddressFdt3(IBaseAspects baseAspects)
        {
            _busAddressesFdt3.ReplaceItems(DeserializeBusAddresses(_busAddressesFdt3Data));
        }

        /// <summary>
        /// An empty string stands for an empty list (see SerializeBusAddressFdt2); the stored
        /// known types are resolved and checked against the whitelist by the serializer.
        /// </summary>
        private static IEnumerable<AddressInfo> DeserializeBusAddresses(string data)
        {
            if (string.IsNullOrEmpty(data))
            {
                return null;
            }

            return new StandardSerializer(null).Deserialize<TrackingChangeList<AddressInfo>>(Convert.FromBase64String(data), null);
        }
    }
}
