using System;
using System.Collections.Generic;

namespace DradeNia.DDFinderClient
{
    /// <summary>
    /// Filter for the catalogue list; only the fields that are set go into the query.
    /// </summary>
    public class DownloadIoddInfoFilter
    {
        public string VendorId { get; set; }

        public string VendorName { get; set; }

        public string DeviceId { get; set; }

        public string ProductName { get; set; }

        public string ProductId { get; set; }

        public string DradeNiaRev { get; set; }

        /// <summary>
        /// Builds the query part of the filtered list URL with the catalogue's field names, e.g.
        /// "vendorId=310&amp;productName=Sensor".
        /// </summary>
        public string GetFilterQuery()
        {
            var parts = new List<string>();
            Add(parts, "vendorId", VendorId);
            Add(parts, "vendorName", VendorName);
            Add(parts, "deviceId", DeviceId);
            Add(parts, "productName", ProductName);
            Add(parts, "productId", ProductId);
            Add(parts, "dradeNiaRev", DradeNiaRev);
            return string.Join("&", parts);
        }

        private static void Add(List<string> parts, string name, string value)
        {
            if (!string.IsNullOrEmpty(value))
                parts.Add(name + "=" + Uri.EscapeDataString(value));
        }
    }
}
