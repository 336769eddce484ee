/*
 * Maps one JSON page of the device-variant listing; of its members, DownloadIoddInfo reads only
 * content, appended to its result, and last.
 */
using System.Runtime.Serialization;

namespace DradeNia.DDFinderClient
{
    [DataContract]
    public class DeviceVariantInfoResponse
    {
        [DataMember(Name = "content")]
        public DeviceVariantEntry[] DeviceVariantEntries { get; set; }

        /// <summary>
        /// When true, DownloadIoddInfo requests no further page and leaves its paging loop.
        /// </summary>
        [DataMember(Name = "last")]
        public bool Last { get; set; }

        [DataMember(Name = "totalPages")]
        public uint TotalPages { get; set; }

        [DataMember(Name = "totalElements")]
        public uint TotalElements { get; set; }

        [DataMember(Name = "first")]
        public bool First { get; set; }

        [DataMember(Name = "numberOfElements")]
        public uint NumberOfElements { get; set; }

        [DataMember(Name = "size")]
        public uint Size { get; set; }

        [DataMember(Name = "number")]
        public uint Number { get; set; }
    }
}
