namespace OEMFDTContainer.Runtime
{
    #region Using Directives


    using Fdt;
    using Fdt.Communication;
    using Fdt.Deployment;
    using Fdt.Dtm;

    #endregion

    /// <summary>
    /// Represents a result of a DeviceTypeMatchingQuery for FDT 3.
    /// </summary>
    public sealed class MatchingDeviceResultFdt3 : MatchingDeviceResult
    {
        /// <summary>
        /// Every value is fixed at construction, because the setters are private. The match result,
        /// the scanned device and the matching type ident are all supplied together by the caller.
        /// </summary>
        public MatchingDeviceResultFdt3(DeviceIdentMatchResult matchResult, DeviceScanInfo scanInfo, DeviceIdentInfo identInfo, IDeviceIdentificationEntry deviceIdentificationEntry)
        {
            MatchResult = matchResult;
            ScanInfo = scanInfo;
            IdentInfo = identInfo;
            // This stores additional type information next to IdentInfo. It is not null-checked.
            DeviceIdentificationEntry = deviceIdentificationEntry;
        }
        /// <summary>
        /// Gets the match result.
        /// </summary>
        public DeviceIdentMatchResult MatchResult { get; private set; }
        /// <summary>
        /// Gets the scanned device info.
        /// </summary>
        public DeviceScanInfo ScanInfo { get; private set; }
        /// <summary>
        /// Gets the identification info of the device type that matches the device information.
        /// </summary>
        public DeviceIdentInfo IdentInfo { get; private set; }
        /// <summary>
        /// Additional Information of the device type that matches the device information
        /// </summary>
        public IDeviceIdentificationEntry DeviceIdentificationEntry { get; private set; }


    }
}
