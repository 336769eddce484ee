/*
 * Pairs a DTM package manifest with its device identification manifest; both values are set only
 * by the constructor and then read through two properties.
 */
using Fdt.Deployment;

namespace OEMFDTContainer.Runtime
{
    public class DtmSetupInfoFdt3
    {
        /// <summary>
        /// Arguments are stored unchecked, so a null passed here is returned as null by the
        /// matching property.
        /// </summary>
        public DtmSetupInfoFdt3(DtmPackageManifest setupManifest, DtmDeviceIdentManifest deviceIdentManifest)
        {
            DtmPackageManifest = setupManifest;
            DeviceIdentManifest = deviceIdentManifest;
        }
        public DtmPackageManifest DtmPackageManifest { get; private set; }
        public DtmDeviceIdentManifest DeviceIdentManifest { get; private set; }
    }
}
