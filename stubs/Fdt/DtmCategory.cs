// Stand-in for the FDT .NET common components: the DTM category and physical layer that the
// persistence parts (043-045) store and convert.
namespace Fdt.Dtm
{
    public enum DtmCategory
    {
        Device,
        Module,
        Block,
        Communication,
        Gateway,
    }
}

namespace Fdt
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>A physical layer of a bus protocol, identified by its id.</summary>
    [DataContract]
    public partial class PhysicalLayer : FdtDatatype<PhysicalLayer>
    {
        public PhysicalLayer(Guid physicalLayerId, string name)
        {
            PhysicalLayerId = physicalLayerId;
            Name = name;
        }

        [DataMember]
        public Guid PhysicalLayerId { get; set; }

        [DataMember]
        public string Name { get; set; }

        public static PhysicalLayer CreateUnknownPhysicalLayer() => new PhysicalLayer(Guid.Empty, string.Empty);
    }
}
