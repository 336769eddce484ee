// Stand-in for the FDT 2.x .NET common components: the DTM parameter data types, network data
// and channel information that the interop contracts and utilities (035, 036, 032) pass around.
using System;
using System.Runtime.Serialization;

namespace Fdt.Dtm
{
    /// <summary>The device type a DTM instance handles.</summary>
    [DataContract]
    public partial class DeviceTypeInfo : FdtDatatype<DeviceTypeInfo>
    {
        [DataMember]
        public string DeviceTypeId { get; set; }

        [DataMember]
        public string Manufacturer { get; set; }

        [DataMember]
        public string SoftwareRevision { get; set; }

        [DataMember]
        public string HardwareRevision { get; set; }
    }

    /// <summary>What the DTM changed in its data set, and when.</summary>
    [DataContract]
    public partial class ModificationInDtm : FdtDatatype<ModificationInDtm>
    {
        [DataMember]
        public bool Modified { get; set; }

        [DataMember]
        public DateTime LastModification { get; set; }
    }

    /// <summary>Whether the data in the device differ from the DTM's data set.</summary>
    public enum ModificationInDevice
    {
        NotModified,
        Modified,
        Unknown,
    }
}

namespace Fdt.Dtm.Channels
{
    /// <summary>A communication channel of a DTM and the protocols it offers.</summary>
    [DataContract]
    public partial class CommunicationChannelInfo : FdtDatatype<CommunicationChannelInfo>
    {
        [DataMember]
        public string Id { get; set; }

        [DataMember]
        public FdtList<BusProtocol> SupportedProtocols { get; set; }
    }
}

namespace Fdt.Dtm.Network
{
    [KnownType(typeof(NetworkData))]
    [KnownType(typeof(NetworkDataGroup))]
    public partial class NetworkDataItem
    {
    }

    /// <summary>One network setting of a DTM (for example a bus address or a baud rate).</summary>
    [DataContract]
    public partial class NetworkData : NetworkDataItem
    {
        [DataMember]
        public string Id { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Value { get; set; }

        [DataMember]
        public bool ReadOnly { get; set; }
    }

    /// <summary>A named group of network settings, nested to any depth.</summary>
    [DataContract]
    public partial class NetworkDataGroup : NetworkDataItem
    {
        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public FdtList<NetworkDataItem> NetworkDataItems { get; set; }
    }

    /// <summary>The network settings of a DTM.</summary>
    [DataContract]
    public partial class NetworkDataInfo : FdtDatatype<NetworkDataInfo>
    {
        [DataMember]
        public FdtList<NetworkDataItem> NetworkDataItems { get; set; }
    }
}

namespace Fdt.Dtm
{
    public partial class DeviceTypeInfo
    {
        [DataMember]
        public FdtList<BusProtocol> RequiredProtocols { get; set; }

        [DataMember]
        public FdtList<BusProtocol> SupportedProtocols { get; set; }
    }
}

namespace Fdt.Frame.ImportExport
{
    public partial class Fdt2DtmNode : DtmNode
    {
    }

    public partial class Fdt3DtmNode : DtmNode
    {
    }
}

namespace Fdt.Transformers
{
    /// <summary>Reads a DTM's device type information from its XML.</summary>
    public partial class DtmTypeTransformer
    {
        public Fdt.Dtm.DeviceTypeInfo CreateDeviceTypeInfo(string deviceTypeInfoXml)
        {
            try
            {
                using (var reader = System.Xml.XmlReader.Create(new System.IO.StringReader(deviceTypeInfoXml)))
                {
                    return (Fdt.Dtm.DeviceTypeInfo)new DataContractSerializer(typeof(Fdt.Dtm.DeviceTypeInfo)).ReadObject(reader);
                }
            }
            catch (Exception e) when (e is System.Xml.XmlException || e is SerializationException)
            {
                throw new FdtXmlTransformationException("The device type information is not valid.", e);
            }
        }
    }
}
