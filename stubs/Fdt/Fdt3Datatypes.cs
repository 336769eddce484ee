// Stand-in for the FDT 3.0 .NET common components: the dataset formats of a DTM type and the
// FDT 1.2 DTMs an FDT 3 DTM can replace, as the FDT 3 from FDT 1 interop (034) reads them.
using System.Runtime.Serialization;

namespace Fdt.Dtm
{
    /// <summary>Names the format of a DTM's data set.</summary>
    [DataContract]
    public partial class DatasetFormat : FdtDatatype<DatasetFormat>
    {
        [DataMember]
        public string Id { get; set; }
    }

    /// <summary>The data set format a DTM type writes and the ones it can read.</summary>
    [DataContract]
    public partial class DatasetFormats : FdtDatatype<DatasetFormats>
    {
        [DataMember]
        public DatasetFormat Used { get; set; }

        [DataMember]
        public FdtList<DatasetFormat> ReadSupported { get; set; }
    }

    /// <summary>The ProgId of an FDT 1.2 DTM.</summary>
    [DataContract]
    public partial class ProgId : FdtDatatype<ProgId>
    {
        [DataMember]
        public string Id { get; set; }
    }

    public partial class TypeInfo
    {
        [DataMember]
        public DatasetFormats DatasetFormats { get; set; }
    }

    public partial class DtmInfo
    {
        /// <summary>The FDT 1.2 DTMs whose instances this DTM can replace.</summary>
        [DataMember]
        public FdtList<ProgId> ProgIdsOfSupportedFdt1Dtms { get; set; }
    }
}
