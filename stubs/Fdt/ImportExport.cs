// Stand-in for the FDT 3 common components' topology import/export data types
// (Fdt.Frame.ImportExport): plain data holders with the members the export converter (026) fills.
using System;

namespace Fdt.Frame.ImportExport
{
    public partial class TopologyImportExport
    {
        public SourceInfo SourceInfo { get; set; }
        public FdtList<DtmNode> DtmNodes { get; set; }
    }

    public partial class SourceInfo
    {
        public string Id { get; set; }
        public string Label { get; set; }
    }

    public abstract partial class DtmNode
    {
        public string DtmSystemGuiLabel { get; set; }
        public Guid DtmSystemTag { get; set; }
        public FdtList<CommunicationChannelNode> ChannelNodes { get; set; }
    }

    public partial class Fdt1DtmNode : DtmNode
    {
        public string DtmInfoXml { get; set; }
        public string Dataset { get; set; }
    }

    public partial class CommunicationChannelNode
    {
        public string Id { get; set; }
        public string Label { get; set; }
        public string Descriptor { get; set; }
        public FdtList<DtmNode> ChildDtmNodes { get; set; }
    }
}
