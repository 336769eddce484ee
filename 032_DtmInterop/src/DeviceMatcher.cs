/*
 * Matches a scanned device description against device identification data for two FDT generations.
 * Each interface method asks a version-specific identification manager, resolved from the IoC
 * container, for matches. The FDT3 path also adds ranked hits from the DTM catalog injected at
 * construction. Both paths log how many results there are, and if the list is empty they add a
 * single NoMatch entry, so callers always receive at least one element.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

using OEMFDTContainer.DtmInterop;
using OEMFDTContainer.DtmRuntime;
using OEMFDTContainer.Runtime;
using Fdt.Dtm;
using MatchingDeviceResult = OEMFDTContainer.Runtime.MatchingDeviceResult;


internal sealed class DeviceMatcher : RuntimeAspectBase, IDeviceMatchingManager
{
    private readonly IDTMCatalog m_dtmCatalog;

    public DeviceMatcher(IBaseAspects core, IDTMCatalog dtmCatalog)
         : base(core)
    {
        m_dtmCatalog = dtmCatalog;
    }

    List<MatchingDeviceResult> IDeviceMatchingManager.MatchDeviceScanInfoFdt2(DeviceScanInfo deviceScanInfo)
    {
        // A null answer from the manager is replaced by an empty list, so the later Count check
        // and Add cannot meet null.
        List<MatchingDeviceResult> result = IocContainer.Resolve<IDeviceIdentInfoManagerFdt2>().MatchDeviceScanInfo(deviceScanInfo) ?? new List<MatchingDeviceResult>();

        if (result.Count == 0)
        {
            Log(LogEventTypeEnum.ControllerMessage, LocalizedMessages.GetMessage11());

            // Placeholder result that carries the scan info with a NoMatch level and null for the
            // last two arguments.
            result.Add(new MatchingDeviceResultFdt2(new DeviceIdentMatchResult(MatchLevel.NoMatch), deviceScanInfo, null, null));
        }
        else
        {
            string s = string.Format(CultureInfo.InvariantCulture, LocalizedMessages.GetMessage10(), result.Count);
            Log(LogEventTypeEnum.ControllerMessage, s);
        }

        return result;
    }

    List<MatchingDeviceResult> IDeviceMatchingManager.MatchDeviceScanInfoFdt3(DeviceScanInfo deviceScanInfo)
    {
        List<MatchingDeviceResult> result = IocContainer.Resolve<IDeviceIdentInfoManagerFdt3>().MatchDeviceScanInfo(deviceScanInfo) ?? new List<MatchingDeviceResult>();

        // Runs before the empty check, so catalog hits are appended after the manager's results,
        // count toward the logged total and prevent the NoMatch placeholder.
        _tryToFindLatestDeviceInFileRepository(deviceScanInfo, result);

        if (result.Count == 0)
        {
            Log(LogEventTypeEnum.ControllerMessage, LocalizedMessages.GetMessage11());

            result.Add(new MatchingDeviceResultFdt3(new DeviceIdentMatchResult(MatchLevel.NoMatch), deviceScanInfo, null, null));
        }
        else
        {
            string s = string.Format(CultureInfo.InvariantCulture, LocalizedMessages.GetMessage10(), result.Count);
            Log(LogEventTypeEnum.ControllerMessage, s);
        }

        return result;
    }
    private void _tryToFindLatestDeviceInFileRepository(DeviceScanInfo deviceScanInfo, List<MatchingDeviceResult> result)
    {
        // Scan values that are null become wildcard attributes through _createIdentAttribute.
        IdentAttribute manufacturerId = _createIdentAttribute(deviceScanInfo.ManufacturerId);
        IdentAttribute deviceTypeId = _createIdentAttribute(deviceScanInfo.DeviceTypeId);
        IdentAttribute softwareRevision = _createIdentAttribute(deviceScanInfo.SoftwareRevision);
        IdentAttribute hardwareRevision = _createIdentAttribute(deviceScanInfo.HardwareRevision);
        // Rank starts at 2 and drops by one for each revision that matches, so lower is better.
        // For example, a matching software revision with a non-matching hardware revision gives
        // rank 1.
        const int maxRank = 2;

        // The scan's protocol id is formatted into the resource text to build the catalog query.
        string queryScriptText = string.Format(CultureInfo.InvariantCulture, RuntimeResource.RuntimeResource_DTMcatalogueSchema, deviceScanInfo.ProtocolId);

        IDeviceIdentificationEntry[] deviceIdentificationEntries = m_dtmCatalog.DeviceIdentificationQuery(
            queryScriptText, string.Empty);

        List<IdentCandidate> deviceScanInfoSortedList = new List<IdentCandidate>();

        foreach (IDeviceIdentificationEntry deviceIdentificationEntry in deviceIdentificationEntries)
        {
            // Only entries reporting FDT1 version support are considered; all others are skipped.
            if (deviceIdentificationEntry.SupportsFdt1Versions)
            {
                IdentAttribute foundManufacturerId = deviceIdentificationEntry.ManufacturerId;
                IdentAttribute foundDeviceTypeId = deviceIdentificationEntry.DeviceTypeId;
                IdentAttribute foundSoftwareRevision = deviceIdentificationEntry.SoftwareRevision;
                IdentAttribute foundHardwareRevision = deviceIdentificationEntry.HardwareRevision;
                IdentAttribute foundSupportLevel = deviceIdentificationEntry.SupportLevel;

                // Manufacturer and device type must both match for an entry to be kept; the
                // revisions only affect its rank.
                if (foundManufacturerId.Match(manufacturerId))
                {
                    if (foundDeviceTypeId.Match(deviceTypeId))
                    {
                        int rank = maxRank;

                        if (foundSoftwareRevision.Match(softwareRevision))
                        {
                            rank--;
                        }

                        if (foundHardwareRevision.Match(hardwareRevision))
                        {
                            rank--;
                        }

                        // The level comes only from the support-level text, compared
                        // case-insensitively against a constant: equal gives FullMatch, anything
                        // else gives PartialMatch. It is independent of the rank.
                        DeviceIdentMatchResult matchResult =
                            (foundSupportLevel.Value.Equals(Fdt.Added.Text1.intactremark, StringComparison.InvariantCultureIgnoreCase)) ?
                            new DeviceIdentMatchResult(MatchLevel.FullMatch) : new DeviceIdentMatchResult(MatchLevel.PartialMatch);

                        IdentCandidate rankedIdentificationEntry =
                            new IdentCandidate(rank, matchResult, deviceIdentificationEntry);

                        deviceScanInfoSortedList.Add(rankedIdentificationEntry);
                    }
                }
            }
        }

        // Sorting uses IdentCandidate.CompareTo, so it orders by ascending rank and entries
        // matching both revisions come first. List.Sort is not stable, so entries with equal rank
        // have no guaranteed order.
        deviceScanInfoSortedList.Sort();

        foreach (IdentCandidate rankedIdentificationEntry in deviceScanInfoSortedList)
        {
            result.Add(new MatchingDeviceResultFdt3(rankedIdentificationEntry.GetMatchResult(), deviceScanInfo, null, rankedIdentificationEntry.GetEntry()));
        }
    }

    /// <summary>
    /// A null scan value yields an empty name with the wildcard value; otherwise the
    /// protocol-specific name and value are copied into a new attribute.
    /// </summary>
    private static SimpleIdentAttribute _createIdentAttribute(DeviceScanValue scanValueText)
    {
        SimpleIdentAttribute result;

        if (scanValueText != null)
        {
            result = new SimpleIdentAttribute(scanValueText.ProtocolSpecificName, scanValueText.Value);
        }
        else
        {
            result = new SimpleIdentAttribute(string.Empty, Fdt.Added.Text1.WildCard);
        }

        return result;
    }

    /// <summary>
    /// Pairs a catalog entry with its match result and rank so the candidates can be sorted by rank
    /// alone.
    /// </summary>
    private sealed class IdentCandidate : IComparable
    {
        private int m_rank;
        private DeviceIdentMatchResult m_matchResult;
        private IDeviceIdentificationEntry m_identificationEntry;

        public IdentCandidate(int rank, DeviceIdentMatchResult matchResult, IDeviceIdentificationEntry identificationEntry)
        {
            Rank = rank;
            SetMatchResult(matchResult);
            SetEntry(identificationEntry);
        }

        private int Rank
        {
            get { return m_rank; }
            set { m_rank = value; }
        }

        public DeviceIdentMatchResult GetMatchResult()
        {
            return m_matchResult;
        }

        private void SetMatchResult(DeviceIdentMatchResult matchResult)
        {
            m_matchResult = matchResult;
        }

        public IDeviceIdentificationEntry GetEntry()
        {
            return m_identificationEntry;
        }

        private void SetEntry(IDeviceIdentificationEntry identificationEntry)
        {
            m_identificationEntry = identificationEntry;
        }

        /// <summary>
        /// Returns this rank minus the other's rank. Ranks 1 and 2 give -1, so rank 1 sorts first.
        /// A null or non-IdentCandidate argument is treated as rank 0. Ranks stay between 0 and 2,
        /// so the subtraction cannot overflow.
        /// </summary>
        public int CompareTo(object obj)
        {
            int result = 0;

            IdentCandidate other = obj as IdentCandidate;
            if (other != null)
            {
                result = other.Rank;
            }

            return Rank - result;
        }
    }
}
