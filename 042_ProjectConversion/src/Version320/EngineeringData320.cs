// The 3.2.0 engineering-data format, read when old projects are converted: data-contract JSON
// in the shape of the current format (Version400), read with static Deserialize methods.
namespace OEMFDTContainer.Runtime.Persistence.Version320
{
    using System.Collections.Generic;
    using System.Drawing;
    using System.Linq;
    using System.Runtime.Serialization;
    using Fdt;
    using OEMFDTContainer.Runtime.Persistence.Utilities;
    using OEMFDTContainer.Runtime.Persistence.Version320.TypeInfoProviders;

    /// <summary>
    /// The same values as the 3.1.0 enum.
    /// </summary>
    public enum TopologyNodeType
    {
        Channel = 1,
        Device = 2,
    }

    /// <summary>
    /// The DataMember names are the stored keys. Properties can be renamed, but changing a Name
    /// stops old data from being read.
    /// </summary>
    [DataContract]
    public sealed class DtmEngineeringData
    {
        [DataMember(Name = "di")]
        public string DtmId { get; private set; }

        [DataMember(Name = "pt")]
        public string XmlParameterTag { get; private set; }

        /// <summary>
        /// Addresses are stored as plain records and turned into BusAddress objects only on access.
        /// </summary>
        [DataMember(Name = "ba1")]
        private List<BusAddressData> _busAddressesFdt1 = new List<BusAddressData>();

        [DataMember(Name = "dti")]
        public TypeInfoProvider DeviceTypeInfo { get; private set; }

        /// <summary>
        /// Builds a new BusAddress array on every read, copying each record's XML, address string
        /// and active flag.
        /// </summary>
        public BusAddress[] BusAddressesFdt1 => _busAddressesFdt1.Select(a => new BusAddress(a.BusInformationXml, a.BusAddressString) { IsActiveBusAddress = a.IsActiveBusAddress }).ToArray();

        public static DtmEngineeringData Deserialize(byte[] data) => SimpleSerializer.Deserialize<DtmEngineeringData>(data);

        [DataContract]
        private sealed class BusAddressData
        {
            [DataMember(Name = "x")]
            public string BusInformationXml { get; set; }

            [DataMember(Name = "s")]
            public string BusAddressString { get; set; }

            [DataMember(Name = "b")]
            public bool IsActiveBusAddress { get; set; }
        }
    }

    [DataContract]
    public sealed class TopologyNodeEngineeringData
    {
        [DataMember(Name = "tnt")]
        public TopologyNodeType Type { get; private set; }

        [DataMember(Name = "ni")]
        public string NodeId { get; private set; }

        [DataMember(Name = "cc")]
        public string ChannelCaption { get; private set; }

        [DataMember(Name = "sp")]
        public BusCategory[] SupportedProtocols { get; private set; }

        [DataMember(Name = "cis")]
        public List<string> ChannelIDs { get; private set; }

        [DataMember(Name = "cns")]
        public List<string> ChildNodes { get; private set; }

        [DataMember(Name = "pns")]
        public List<string> ParentNodes { get; private set; }

        public static TopologyNodeEngineeringData Deserialize(byte[] data) => SimpleSerializer.Deserialize<TopologyNodeEngineeringData>(data);
    }

    [DataContract]
    public sealed class ProjectEngineeringData
    {
        [DataMember(Name = "di")]
        private List<DeviceIconData> _deviceIconsData = new List<DeviceIconData>();

        [DataMember(Name = "rn")]
        public List<string> RootNodes { get; private set; }

        /// <summary>
        /// Keys the icons by each record's Key. ToDictionary throws if two records share a key.
        /// </summary>
        public Dictionary<string, Icon> CloneDeviceIcons() => _deviceIconsData.ToDictionary(d => d.Key, d => d.IconData.Icon);

        public static ProjectEngineeringData Deserialize(byte[] data) => SimpleSerializer.Deserialize<ProjectEngineeringData>(data);

        [DataContract]
        private sealed class DeviceIconData
        {
            [DataMember(Name = "i")]
            public IconData IconData { get; set; }

            [DataMember(Name = "k")]
            public string Key { get; set; }
        }
    }
}

namespace OEMFDTContainer.Runtime.Persistence.Version320.TypeInfoProviders
{
    using System.Runtime.Serialization;
    using Fdt.Dtm;

    /// <summary>Stored type information of an FDT 1.2 or FDT 2 DTM.</summary>
    [DataContract]
    [KnownType(typeof(Fdt12xTypeInfoProvider))]
    [KnownType(typeof(Fdt2TypeInfoProvider))]
    public abstract class TypeInfoProvider
    {
        [DataMember(Name = "t")]
        public DtmCategory DTMType { get; private set; }

        /// <summary>
        /// Holds the four version parts. The SupportedFDTVersion getter reads indices 0 to 3, so a
        /// shorter or missing array throws there.
        /// </summary>
        [DataMember(Name = "v")]
        private int[] _fdtVersion;

        /// <summary>
        /// Creates a new FDTVersion on every read from the stored parts.
        /// </summary>
        public FDTVersion SupportedFDTVersion => new FDTVersion(_fdtVersion[0], _fdtVersion[1], _fdtVersion[2], _fdtVersion[3]);
    }

    [DataContract]
    public sealed class Fdt12xTypeInfoProvider : TypeInfoProvider
    {
        [DataMember(Name = "p")]
        public string DtmProgId { get; private set; }

        [DataMember(Name = "x")]
        public string XmlDeviceTypeInfo { get; private set; }
    }

    [DataContract]
    public sealed class Fdt2TypeInfoProvider : TypeInfoProvider
    {
        [DataMember(Name = "ti")]
        public TypeInfo Fdt2TypeInfo { get; private set; }
    }
}
