// Stand-in for the container engine (RuntimeFrame): the DTM catalogue's device identification
// entries and their attributes, the device matching contracts and the transformer registry
// that the interop manager (032) uses.
using System;
using System.Collections.Generic;
using Fdt.Deployment;
using Fdt.Dtm;

namespace OEMFDTContainer.Runtime
{
    /// <summary>The DTM catalogue of the project.</summary>
    public partial interface IDTMCatalog
    {
        /// <summary>The device identifications that a catalogue query selects.</summary>
        IDeviceIdentificationEntry[] DeviceIdentificationQuery(string query, string parameter);
    }

    public partial interface IDeviceIdentificationEntry
    {
        IdentAttribute ManufacturerId { get; }

        IdentAttribute DeviceTypeId { get; }

        IdentAttribute SoftwareRevision { get; }

        IdentAttribute HardwareRevision { get; }

        IdentAttribute SupportLevel { get; }

        bool SupportsFdt1Versions { get; }
    }

    /// <summary>An identification value; the catalogue's wildcard matches every value.</summary>
    public abstract partial class IdentAttribute
    {
        public const string Wildcard = "*";

        protected IdentAttribute(string name, string value)
        {
            Name = name;
            Value = value ?? string.Empty;
        }

        public string Name { get; }

        public string Value { get; }

        public virtual bool Match(IdentAttribute other)
        {
            return other != null &&
                   (Value == Wildcard || other.Value == Wildcard ||
                    string.Equals(Value.Trim(), other.Value.Trim(), StringComparison.OrdinalIgnoreCase));
        }
    }

    public partial class SimpleIdentAttribute : IdentAttribute
    {
        public SimpleIdentAttribute(string name, string value) : base(name, value)
        {
        }
    }

    public partial class MatchingDeviceResult
    {
        protected MatchingDeviceResult()
        {
        }

        protected MatchingDeviceResult(DeviceIdentMatchResult matchResult, DeviceScanInfo scanInfo)
        {
            MatchResult = matchResult;
            ScanInfo = scanInfo;
        }

        public DeviceIdentMatchResult MatchResult { get; protected set; }

        public DeviceScanInfo ScanInfo { get; protected set; }
    }

    /// <summary>A device type of an FDT 2 DTM that matched a scanned device.</summary>
    public partial class MatchingDeviceResultFdt2 : MatchingDeviceResult
    {
        public MatchingDeviceResultFdt2(DeviceIdentMatchResult matchResult, DeviceScanInfo scanInfo, DeviceIdentInfo identInfo, IDeviceIdentificationEntry deviceIdentificationEntry)
            : base(matchResult, scanInfo)
        {
            IdentInfo = identInfo;
            DeviceIdentificationEntry = deviceIdentificationEntry;
        }

        public DeviceIdentInfo IdentInfo { get; }

        public IDeviceIdentificationEntry DeviceIdentificationEntry { get; }
    }

    /// <summary>Matches scanned devices against the catalogue's device types.</summary>
    public partial interface IDeviceMatchingManager
    {
        List<MatchingDeviceResult> MatchDeviceScanInfoFdt2(DeviceScanInfo deviceScanInfo);

        List<MatchingDeviceResult> MatchDeviceScanInfoFdt3(DeviceScanInfo deviceScanInfo);
    }

    /// <summary>Resource texts of the engine.</summary>
    public static partial class RuntimeResource
    {
        /// <summary>Catalogue query of the device identifications of one protocol ({0}: protocol id).</summary>
        public const string RuntimeResource_DTMcatalogueSchema = "DeviceIdentification[Protocol='{0}']";
    }
}

namespace OEMFDTContainer.DtmRuntime
{
    public partial interface IDeviceIdentInfoManagerFdt2
    {
        List<OEMFDTContainer.Runtime.MatchingDeviceResult> MatchDeviceScanInfo(DeviceScanInfo deviceScanInfo);
    }
}

namespace OEMFDTContainer.DtmRuntime.Registration
{
    /// <summary>Reads the FDT 2 registry of installed transformers.</summary>
    public partial interface IFdtRegistryReaderFdt2
    {
        IEnumerable<Fdt.Transformers.TransformerManifest> GetTransformerManifests();
    }
}
