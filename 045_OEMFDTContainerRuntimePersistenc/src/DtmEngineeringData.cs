/*
 * Keeps the engineering data of one DTM in a form that the data contract serializer can store. It
 * covers the DTM id, the parameter tag, bus addresses for FDT1, FDT2 and FDT3, the current and
 * original device type information, a child tag map, the active protocols and the FDT1 bus
 * information nodes. Most setters compare the incoming value with the stored state and raise
 * DataChanged only when something really differs. Serialize first runs PreSerialize, which turns
 * the FDT2 and FDT3 address lists and the type providers into string fields, and then serializes
 * the whole object. Deserialize reverses this, and PostDeserialize rebuilds those lists and
 * providers through the IoC container.
 */
namespace OEMFDTContainer.Runtime.Persistence.Version400
{
    using Fdt;
    using Fdt.Dtm;
    using Fdt.Dtm.Network;
    using OEMFDTContainer.DtmRuntime;
    using OEMFDTContainer.DtmRuntime.Data;
    using OEMFDTContainer.Runtime.Persistence.Utilities;
    using OEMFDTContainer.Runtime.Persistence.Version400.Internal;
    using OEMFDTContainer.Runtime.Utilities;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.Serialization;

    /// <summary>
    /// Holds EngineeringData of DtmRuntime.
    /// </summary>
    /// <remarks>
    /// This class can be extended, if it is required to move data from DtmRuntime to DLLContainer. It must be ensured
    /// that the save and load mechanism shipped in the DLLContainer ignore the new data.
    /// </remarks>
    [DataContract]
    public sealed partial class DtmEngineeringData
    {
        #region Fields

        /// <summary>
        /// The Name values are the keys written to the persisted data, so changing one stops
        /// existing data from loading into that field, while renaming the C# field has no such
        /// effect.
        /// </summary>
        [DataMember(Name = "di")]
        private string _dtmId;

        [DataMember(Name = "pt")]
        private string _xmlParameterTag;

        /// <summary>
        /// FDT1 addresses are held as plain BusAddressData records, and BusAddress instances are
        /// built from them only when read.
        /// </summary>
        [DataMember(Name = "ba1")]
        private List<BusAddressData> _busAddressesFdt1;

        /// <summary>
        /// Base64 text of the serialized FDT2 address list, written by SerializeBusAddressFdt2 just
        /// before serialization; it holds an empty string when the list is empty.
        /// </summary>
        [DataMember(Name = "ba2")]
        private string _busAddressesFdt2Data;

        [DataMember(Name = "ba3")]
        private string _busAddressesFdt3Data;

        /// <summary>
        /// The current device type information; _originalDeviceTypeInfo below keeps the provider
        /// that was in place before the first change, and each getter falls back to the other when
        /// its own provider is null.
        /// </summary>
        [DataMember(Name = "dti")]
        private TypeInfoData _deviceTypeInfo;

        [DataMember(Name = "odti")]
        private TypeInfoData _originalDeviceTypeInfo;

        /// <summary>
        /// Flat list of alternating key and value, so index 0 is the first key, index 1 its value,
        /// index 2 the next key, and so on; the ChildTagMap setter keeps the count even.
        /// </summary>
        [DataMember(Name = "ctm")]
        private List<Guid> _childTagMap;

        [DataMember(Name = "ap")]
        private List<BusProtocol> _activeProtocols;

        [DataMember(Name = "bixn")]
        private List<string> _fdt1BusInformationXmlNodes;

        /// <summary>
        /// Each FDT generation has its own analyzer, and both are created with the same argument;
        /// they supply the known types passed to the serializer for the address lists.
        /// </summary>
        private static readonly IKnownTypesAnalyzer KnownTypesAnalyzerFdt2
            = UtilitiesFactory.CreateKnownTypesAnalyzer(false);

        private static readonly IKnownTypesAnalyzer KnownTypesAnalyzerFdt3
            = UtilitiesFactory.CreateKnownTypesAnalyzer(false);

        #endregion

        #region Events

        /// <summary>
        /// Occurs when data is changed.
        /// </summary>
        public event DataChangedEventHandler DataChanged;

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the id to identify one of multiple instances of the same DTM.
        /// </summary>
        public string DtmId
            {
            get => _dtmId;
            set
                {
                // String equality compares content, so assigning an equal string raises no event.
                if (_dtmId == value)
                    {
                    return;
                    }

                _dtmId = value;
                OnDataChanged("DtmId property changed");
                }
            }

        /// <summary>
        /// Gets or sets the value of the <see cref="DtmParameterNodeTag"/>.
        /// </summary>
        public string XmlParameterTag
            {
            get => _xmlParameterTag;
            set
                {
                if (_xmlParameterTag == value)
                    {
                    return;
                    }

                _xmlParameterTag = value;
                OnDataChanged("XmlParameterTag property changed");
                }
            }

        /// <summary>
        /// Gets or sets the <see cref="BusAddress"/> information.
        /// </summary>
        public BusAddress[] BusAddressesFdt1
            {
            // Every read builds new BusAddress objects, so changing the returned array or its
            // items leaves the stored records untouched.
            get
                => _busAddressesFdt1.Select(a => a.BusAddress).ToArray();
            set
                {
                // Despite its name, dataChanged ends up true when the new addresses match the
                // stored ones, and a true value then ends the setter without an event.
                var dataChanged = false;
                if (value is not null)
                    {
                    // Addresses are compared by position on active flag, address string and bus
                    // information XML; for example, with two stored and two new entries where only
                    // the second string differs, the loop stops at index 1 with false and the list
                    // is replaced.
                    dataChanged = _busAddressesFdt1.Count == value.Count();

                    if (dataChanged)
                        {
                        for (var i = 0; i < _busAddressesFdt1.Count; i++)
                            {
                            var busAddress = value.ElementAt(i);
                            var busAddressData = _busAddressesFdt1[i];

                            dataChanged = busAddress.IsActiveBusAddress.Equals(busAddressData.IsActiveBusAddress)
                                          && busAddress.BusAddressString.Equals(busAddressData.BusAddressString)
                                          && busAddress.BusInformationXml.Equals(busAddressData.BusInformationXml);
                            if (!dataChanged)
                                break;
                            }
                        }
                    }

                // A null value leaves the flag false, so the list is replaced by an empty one and
                // DataChanged is still raised.
                if (dataChanged)
                    {
                    return;
                    }

                // A new list is assigned rather than the old one cleared.
                _busAddressesFdt1 = new List<BusAddressData>();
                var busAddresses = value?.Select(a => new BusAddressData(a));
                if (busAddresses is not null)
                    {
                    _busAddressesFdt1.AddRange(busAddresses);
                    }

                OnDataChanged("BusAddressesFdt1 property changed");
                }
            }

        /// <summary>
        /// Gets the <see cref="Fdt2.Fdt.Dtm.Network.AddressInfo"/> data of the DTM.
        /// </summary>
        public ITrackingChangeList<AddressInfo> BusAddressesFdt2
            {
            get => _busAddressesFdt2;
            }

        /// <summary>
        /// Gets the <see cref="Fdt3.Dtm.Network.AddressInfo"/> data of the DTM.
        /// </summary>
        public ITrackingChangeList<AddressInfo> BusAddressesFdt3
            {
            get => _busAddressesFdt3;
            }

        /// <summary>
        /// Gets the DTM category.
        /// </summary>
        public DtmCategory DtmCategory
            {
            // DtmCategory and FdtVersion read only the current type information, with no fallback
            // to the original.
            get => _deviceTypeInfo.DtmCategory;
            }

        /// <summary>
        /// Gets the FDT version.
        /// </summary>
        public FDTVersion FdtVersion
            {
            get => _deviceTypeInfo.FdtVersion;
            }

        /// <summary>
        /// Gets or sets the type information of the device connected to the DTM.
        /// </summary>
        public ITypeInfoProvider DeviceTypeInfo
            {
            // Falls back to the original provider when no current provider is set.
            get => _deviceTypeInfo.Provider ?? _originalDeviceTypeInfo.Provider;
            set
                {
                var originalProvider = _deviceTypeInfo.Provider;
                // Equal here means CompareTo returns zero; if the providers match but hold a
                // different DtmRef object, the new provider is stored silently with no event.
                if (Equals(originalProvider, value))
                    {
                    if (IsDtmRefDifferent(originalProvider, value))
                        {
                        _deviceTypeInfo.Provider = value;
                        }

                    return;
                    }

                // The original is captured only once, on the first real change. For example, with
                // current A and original null, setting B gives original A and current B; setting C
                // afterwards keeps original A.
                if (_originalDeviceTypeInfo.Provider is null)
                    {
                    _originalDeviceTypeInfo.Provider = _deviceTypeInfo.Provider;
                    }

                _deviceTypeInfo.Provider = value;

                OnDataChanged("DeviceTypeInfo property changed");
                }
            }

        /// <summary>
        /// Gets or sets the original type information of the device connected to the DTM.
        /// </summary>
        public ITypeInfoProvider OriginalDeviceTypeInfo
            {
            // Mirrors the DeviceTypeInfo getter: the current provider is used when no original is
            // set.
            get => _originalDeviceTypeInfo.Provider ?? _deviceTypeInfo.Provider;
            set
                {
                var originalProvider = _originalDeviceTypeInfo.Provider;
                // The same equal-but-different-DtmRef rule applies, and the current provider is
                // not touched here.
                if (Equals(originalProvider, value))
                    {
                    if (IsDtmRefDifferent(originalProvider, value))
                        {
                        _originalDeviceTypeInfo.Provider = value;
                        }

                    return;
                    }

                _originalDeviceTypeInfo.Provider = value;

                OnDataChanged("OriginalDeviceTypeInfo property changed");
                }
            }

        /// <summary>
        /// Gets or sets the child tag map.
        /// </summary>
        /// <remarks>
        /// A persistent tag map is required for aggregation hosts. Every child DTM can enter different
        /// aggregation hosts, therefore there is no central instance that holds the references between
        /// aggregation host tags and child tags.
        /// </remarks>
        public IEnumerable<KeyValuePair<Guid, Guid>> ChildTagMap
            {
            get
                {
                // Builds a fresh SortedList from the flat pairs, so the result is ordered by key;
                // SortedList.Add throws on a duplicate key.
                var newMap = new SortedList<Guid, Guid>();
                for (var i = 0; i < _childTagMap.Count; i += 2)
                    {
                    newMap.Add(_childTagMap[i], _childTagMap[i + 1]);
                    }

                return newMap;
                }
            set
                {
                // The old map is always dropped, null gives an empty map, and this setter does not
                // raise DataChanged.
                _childTagMap.Clear();
                if (value is not null)
                    {
                    foreach (var keyValuePair in value)
                        {
                        _childTagMap.Add(keyValuePair.Key);
                        _childTagMap.Add(keyValuePair.Value);
                        }
                    }
                }
            }

        /// <summary>
        /// Gets or sets the active protocols.
        /// </summary>
        public IReadOnlyCollection<BusProtocol> ActiveProtocols
            {
            // Returns a read-only copy, so callers cannot change the stored list through it.
            get => _activeProtocols.ToList().AsReadOnly();
            set
                {
                // Calling Count on value requires it to be non-null. Protocols are compared by
                // position on ProtocolId and ProtocolName, and a true flag means no change.
                var dataChanged = _activeProtocols.Count == value.Count();

                if (dataChanged)
                    {
                    for (var i = 0; i < _activeProtocols.Count; i++)
                        {
                        var protocol = value.ElementAt(i);
                        var protocolData = _activeProtocols[i];

                        dataChanged = protocol.ProtocolId.Equals(protocolData.ProtocolId)
                                      && protocol.ProtocolName.Equals(protocolData.ProtocolName);
                        if (!dataChanged)
                            break;
                        }
                    }

                if (dataChanged)
                    {
                    return;
                    }

                _activeProtocols.Clear();
                _activeProtocols.AddRange(value);

                OnDataChanged("ActiveProtocols property changed");
                }
            }

        /// <summary>
        /// Gets or sets the FDT1 bus information xml nodes.
        /// </summary>
        /// <remarks>
        /// The FDT1 bus information xml nodes are used by FDT1 DTMs.
        /// </remarks>
        public IEnumerable<string> Fdt1BusInformationXmlNodes
            {
            // Returns the stored list itself, not a copy.
            get => _fdt1BusInformationXmlNodes;
            set
                {
                // Unlike the other setters, this check ignores order: stored [a, b] against new
                // [b, a] has equal counts and each stored node is found, so nothing changes and no
                // event is raised.
                var dataChanged = _fdt1BusInformationXmlNodes.Count == value.Count();

                if (dataChanged)
                    {
                    foreach (var xmlNode in _fdt1BusInformationXmlNodes)
                        {
                        dataChanged = value.Contains(xmlNode);
                        if (!dataChanged)
                            break;
                        }
                    }

                if (dataChanged)
                    {
                    return;
                    }

                // Clearing and refilling keeps the same list instance, and value is enumerated
                // once more to fill it.
                _fdt1BusInformationXmlNodes.Clear();
                _fdt1BusInformationXmlNodes.AddRange(value);

                OnDataChanged("Fdt1BusInformationXmlNodes property changed");
                }
            }

        #endregion

        #region Methods

        /// <summary>
        /// Serialize.
        /// </summary>
        /// <returns>The serialized data.</returns>
        public byte[] Serialize()
        {
            // Must run before serializing so that the string fields reflect the current lists and
            // providers.
            PreSerialize();

            var serializer = new StandardSerializer(null);
            return serializer.Serialize(this, null);
        }

        /// <summary>
        /// Deserializes the project engineering data from the specified bytes.
        /// </summary>
        /// <param name="data">The data.</param>
        /// <param name="iocContainer">The <see cref="IIocContainer"/>.</param>
        /// <returns>The deserialized engineering data.</returns>
        public static DtmEngineeringData Deserialize(byte[] data, IIocContainer iocContainer)
        {
            // Only the container is checked, because PostDeserialize resolves services from it.
            if (iocContainer is null)
                {
                throw new ArgumentNullException(nameof(iocContainer));
                }

            var serializer = new StandardSerializer(null);
            var projectData = serializer.Deserialize<DtmEngineeringData>(data, null);

            // Until this runs, the FDT2 and FDT3 lists and the type providers do not reflect the
            // loaded data.
            projectData.PostDeserialize(iocContainer);

            return projectData;
        }

        private void PreSerialize()
        {
            // Each list gets its own known-types lookup.
            SerializeBusAddressFdt2();
            SerializeBusAddressFdt3();

            _deviceTypeInfo.PreSerialize();
            _originalDeviceTypeInfo.PreSerialize();
        }

        private void PostDeserialize(IIocContainer iocContainer)
        {
            DeserializeBusAddressFdt2();
            // Restoring FDT3 addresses needs IBaseAspects resolved from the container, and null
            // entries are removed only after both lists are rebuilt.
            DeserializeBusAddressFdt3(iocContainer.Resolve<IBaseAspects>());
            ClearInvalidFdt2BusAddresses();
            ClearInvalidFdt3BusAddresses();

            // Each type info restores its provider from its own stored data, so current and
            // original are rebuilt independently.
            _deviceTypeInfo.PostDeserialize(iocContainer);
            _originalDeviceTypeInfo.PostDeserialize(iocContainer);
        }

        private void SerializeBusAddressFdt2()
        {
            // An empty list is stored as an empty string instead of serialized bytes.
            if (_busAddressesFdt2.Count == 0)
                {
                _busAddressesFdt2Data = string.Empty;
                return;
                }

            var serializer = new StandardSerializer(null);
            // The known types are worked out from the list's contents and passed to the
            // serializer, and the bytes are Base64-encoded so they fit the string data member.
            var knowTypes = KnownTypesAnalyzerFdt2.GetKnownTypes<TrackingChangeList<AddressInfo>>(_busAddressesFdt2);
            _busAddressesFdt2Data = Convert.ToBase64String(serializer.Serialize(_busAddressesFdt2, knowTypes));
        }

        private void SerializeBusAddressFdt3()
        {
            if (_busAddressesFdt3.Count == 0)
                {
                _busAddressesFdt3Data = string.Empty;
                return;
                }

            var serializer = new StandardSerializer(null);

            var knowTypes = KnownTypesAnalyzerFdt3.GetKnownTypes<TrackingChangeList<AddressInfo>>(_busAddressesFdt3);
            _busAddressesFdt3Data = Convert.ToBase64String(serializer.Serialize(_busAddressesFdt3, knowTypes));
        }

        private void ClearInvalidFdt2BusAddresses()
            {
            // Iterating backwards keeps unvisited indices stable: with [x, null, y], index 2 is
            // kept, index 1 is removed, and index 0 is then still x.
            for (var i = _busAddressesFdt2.Count - 1; i >= 0; i--)
                {
                if (_busAddressesFdt2[i] is null)
                    {
                    _busAddressesFdt2.RemoveAt(i);
                    }
                }
            }

        private void ClearInvalidFdt3BusAddresses()
        {
            // Same backward removal of null entries as for FDT2.
            for (var i = _busAddressesFdt3.Count - 1; i >= 0; i--)
                { 
                if (_busAddressesFdt3[i] is null)
                    {
                    _busAddressesFdt3.RemoveAt(i);
                    }
                }
        }

        /// <summary>
        /// This overload is picked for these typed arguments instead of object.Equals: two nulls
        /// are equal, one null is unequal, and otherwise the result follows CompareTo.
        /// </summary>
        private static bool Equals(ITypeInfoProvider a, ITypeInfoProvider b)
            {
            if (a is null && b is null)
                {
                return true;
                }

            if (a is null
                || b is null)
                {
                return false;
                }

            return a.CompareTo(b) == 0;
            }

        /// <summary>
        /// Returns true only when both providers are of the same FDT2 or FDT3 interface and their
        /// DtmRef objects are different instances; mixed or other provider types give false.
        /// </summary>
        private static bool IsDtmRefDifferent(ITypeInfoProvider typeInfoProviderA, ITypeInfoProvider typeInfoProviderB)
        {
            if (typeInfoProviderA is ITypeInfoProviderFdt2 providerFdt2A
                && typeInfoProviderB is ITypeInfoProviderFdt2 providerFdt2B
                && !ReferenceEquals(providerFdt2A.DtmRef, providerFdt2B.DtmRef))
                {
                return true;
                }

            return typeInfoProviderA is ITypeInfoProviderFdt3 providerFdt3A
                   && typeInfoProviderB is ITypeInfoProviderFdt3 providerFdt3B
                   && !ReferenceEquals(providerFdt3A.DtmRef, providerFdt3B.DtmRef);
        }

        #endregion

        #region Event handling

        /// <summary>
        /// Raises the <see cref="DataChanged"/> event.
        /// </summary>
        /// <param name="parameter">An object that represents the reason for this event.</param>
        private void OnDataChanged(string parameter)
        {
            // Raising the event with no subscribers does nothing.
            DataChanged?.Invoke(this, parameter);
        }

        /// <summary>
        /// Forwards a change of the FDT2 address list as DataChanged with a fixed reason text.
        /// </summary>
        private void HandleBusAddressesFdt2Changed()
        {
            OnDataChanged("BusAddressesFdt2 changed");
        }

        /// <summary>
        /// Forwards a change of the FDT3 address list as DataChanged with a fixed reason text.
        /// </summary>
        private void HandleBusAddressesFdt3Changed()
        {
            OnDataChanged("BusAddressesFdt3 changed");
        }

        #endregion

        #region Classes

        /// <summary>
        /// A serializable BusAddressData class
        /// </summary>
        [DataContract]
        private class BusAddressData
            {
            #region Constructors

            /// <summary>
            /// Initializes a new instance of the <see cref="BusAddressData"/> class.
            /// </summary>
            public BusAddressData()
                {
                }

            /// <summary>
            /// Initializes a new instance of the <see cref="BusAddressData"/> class.
            /// </summary>
            /// <param name="address">The <see cref="BusAddress"/> to retrieve data from.</param>
            public BusAddressData(BusAddress address)
                {
                // Copies the three values, so the record does not keep the source BusAddress.
                BusInformationXml = address.BusInformationXml;
                BusAddressString = address.BusAddressString;
                IsActiveBusAddress = address.IsActiveBusAddress;
                }

            #endregion

            #region Properties

            [DataMember(Name = "x")]
            public string BusInformationXml { get; set; }

            [DataMember(Name = "s")]
            public string BusAddressString { get; set; }

            [DataMember(Name = "b")]
            public bool IsActiveBusAddress { get; set; }

            public BusAddress BusAddress
                {
                // Each read creates a new BusAddress from the stored strings and copies over the
                // active flag.
                get => new BusAddress(BusInformationXml, BusAddressString)
                            {
                                IsActiveBusAddress = IsActiveBusAddress
                            };
                }

            #endregion

            }

        #endregion

        }
    }
