// Stand-in for the FDT .NET common components: the scanned device identification, the match
// levels and the transformer manifest that the interop manager (032) reads.
using System;
using System.Runtime.Serialization;
using Fdt.Deployment;

namespace Fdt.Dtm
{
    public enum MatchLevel
    {
        NoMatch,
        PartialMatch,
        FullMatch,
    }

    /// <summary>One identification value of a scanned device, with its protocol-specific name.</summary>
    [DataContract]
    public partial class DeviceScanValue : FdtDatatype<DeviceScanValue>
    {
        public DeviceScanValue(string protocolSpecificName, string value)
        {
            ProtocolSpecificName = protocolSpecificName;
            Value = value;
        }

        [DataMember]
        public string ProtocolSpecificName { get; set; }

        [DataMember]
        public string Value { get; set; }
    }

    public partial class DeviceScanInfo
    {
        [DataMember]
        public Guid ProtocolId { get; set; }

        [DataMember]
        public DeviceScanValue ManufacturerId { get; set; }

        [DataMember]
        public DeviceScanValue DeviceTypeId { get; set; }

        [DataMember]
        public DeviceScanValue SoftwareRevision { get; set; }

        [DataMember]
        public DeviceScanValue HardwareRevision { get; set; }
    }

    public partial class DeviceIdentMatchResult
    {
        public DeviceIdentMatchResult(MatchLevel matchLevel)
        {
            MatchLevel = matchLevel;
        }

        [DataMember]
        public MatchLevel MatchLevel { get; set; }
    }
}

namespace Fdt.Transformers
{
    /// <summary>Names the transformer assembly of a protocol.</summary>
    [DataContract]
    public partial class TransformerManifest : FdtDatatype<TransformerManifest>
    {
        [DataMember]
        public Guid ProtocolId { get; set; }

        [DataMember]
        public AssemblyInfo AssemblyInfo { get; set; }
    }
}
