/*
 * Holds the identifying fields of one device description file plus the names of the files it
 * depends on.
 */
using System.Collections.Generic;

namespace DradeNia.GenericDeviceDTM.Configurator.BusinessLogic
{
    internal class DeviceFileInfo
    {
        public DeviceFileInfo()
        {
            // Starts empty so callers can add dependency names without a null check.
            this.Dependencies = new List<string>();
        }

        internal string DdVersion { get; set; }

        internal List<string> Dependencies { get; private set; }

        internal string DeviceId { get; set; }

        internal string VendorId { get; set; }

        internal string VendorName { get; set; }

        internal string FileVersion { get; set; }
    }
}
