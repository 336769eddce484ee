/*
 * Carries the six fields an archive download needs, copied from a DeviceVariantEntry; only code in
 * this assembly can create one, and IoddId is the only field that can change afterward.
 */
using System;

namespace DradeNia.DDFinderClient
{
    public class IoddEntry
    {
        internal IoddEntry(DeviceVariantEntry entry)
        {
            if (entry == null)
                throw new ArgumentNullException("entry");
            VendorName = entry.VendorName;
            VendorId = entry.VendorId;
            DeviceId = entry.DeviceId;
            DradeNiaRev = entry.DradeNiaRev;
            VersionString = entry.VersionString;
            IoddId = entry.IoddId;
        }
        public string VendorName { get; }

        public uint VendorId { get; }

        public uint DeviceId { get; }
        
        public string DradeNiaRev { get; }

        public string VersionString { get; }

        public uint IoddId { get; set; }

        public override string ToString()
        {
            // Uses the same column widths as the matching fields in DeviceVariantEntry.ToString,
            // so log lines from both align.
            return string.Format("VendorId= {0,4}  DeviceId= {1,8}  DradeNiaRev= {2,3}  VersionString {3,-15}  IoddId= {4,7}  VendorName= {5,-36}",
                                 VendorId , DeviceId , DradeNiaRev , VersionString , IoddId , VendorName);
        }
    }
}
