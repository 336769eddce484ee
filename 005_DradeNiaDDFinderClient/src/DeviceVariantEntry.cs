/*
 * Holds one device-variant record read from JSON through the DataContract member names, and
 * supplies the client's sort, equality and filter rules. TreeLevel drives the per-level checks:
 * CompareForAllLevels walks from TreeLevel.FirstLevel down each ChildLevel, while IsEqualOnLevel
 * and MatchesFilterOnLevel look at a single level. UploadDate arrives as a millisecond count in a
 * string and becomes a DateTime on first read, then is cached. Key caches the ToString text, so
 * both values freeze at first use. Duplicate removal and key sorting in DownloadManager rely on
 * Key.
 */
using System;
using System.Text.RegularExpressions;
using System.Runtime.Serialization;

namespace DradeNia.DDFinderClient
{
    /// <summary>
    /// With DataContract, only members marked DataMember are read or written, and the JSON field
    /// names come from each Name setting, not from the property names.
    /// </summary>
    [DataContract]
    public class DeviceVariantEntry
    {
        /// <summary>
        /// Cache for Key; null until Key is first read, then kept even if properties change
        /// afterward.
        /// </summary>
        private string _key;
        /// <summary>
        /// Cached result of UploadDateTime; it is meaningful only once _uploadDateTimeInitialized
        /// is true.
        /// </summary>
        private DateTime _uploaDateTime;
        /// <summary>
        /// Set only after UploadDate converts without error; if ulong.Parse throws, this stays
        /// false and the next read tries again.
        /// </summary>
        private bool _uploadDateTimeInitialized;

        [DataMember(Name = "hasMoreVersions")]
        public bool HasMoreVersions { get; set; }

        [DataMember(Name = "deviceId")]
        public uint DeviceId { get; set; }

        [DataMember(Name = "dradeNiaRev")]
        public string DradeNiaRev { get; set; }

        [DataMember(Name = "versionString")]
        public string VersionString { get; set; }

        [DataMember(Name = "ioddId")]
        public uint IoddId { get; set; }

        [DataMember(Name = "productId")]
        public string ProductId { get; set; }

        [DataMember(Name = "productVariantId")]
        public string ProductVariantId { get; set; }

        [DataMember(Name = "productName")]
        public string ProductName { get; set; }

        [DataMember(Name = "vendorName")]
        public string VendorName { get; set; }

        /// <summary>
        /// Text holding milliseconds counted from the epoch used in UploadDateTime; it must parse
        /// as an unsigned integer, or UploadDateTime, ToString and Key throw.
        /// </summary>
        [DataMember(Name = "uploadDate")]
        public string UploadDate { get; set; }

        [DataMember(Name = "vendorId")]
        public uint VendorId { get; set; }

        [DataMember(Name = "ioddStatus")]
        public string IoddStatus { get; set; }

        [DataMember(Name = "indicationOfSource")]
        public string IndicationOfSource { get; set; }


        /// <summary>
        /// Builds one column-aligned line of all thirteen fields: positive widths right-align,
        /// negative widths left-align, and longer values are not cut. The same text becomes Key, so
        /// changing this format changes what counts as a duplicate. UploadDateTime is rendered in
        /// the current culture's default format, so the text can differ between cultures.
        /// </summary>
        public override string ToString()
        {
            return string.Format("VendorId= {0,4}"
                               + "  DeviceId= {1,8}"
                               + "  ProductId= {2,-30}"
                               + "  DradeNiaRev= {3,3}"
                               + "  VersionString {4,-15}"
                               + "  IoddId= {5,7}"
                               + "  ProductVariantId= {6,7}"
                               + "  VendorName= {7,-36}"
                               + "  ProductName= {8,-50}"
                               + "  IoddStatus= {9}"
                               + "  UploadDate= {10}"
                               + "  HasMoreVersions= {11}"
                               + "  IndicationOfSource= {12}"
                               ,
                                 VendorId , DeviceId , ProductId , DradeNiaRev , VersionString , IoddId , ProductVariantId , VendorName , ProductName, IoddStatus, UploadDateTime, HasMoreVersions, IndicationOfSource);
        }

        /// <summary>
        /// Converts UploadDate on first read and caches it; the result has
        /// DateTimeKind.Unspecified, so no time-zone shift is applied.
        /// </summary>
        public DateTime UploadDateTime
        {
            get
            {
                if (!_uploadDateTimeInitialized)
                {
                    // Starts from the epoch; the parsed count is split into whole days, hours,
                    // leftover seconds and milliseconds, and each part is added in turn.
                    _uploaDateTime = new DateTime(1970, 01, 01, 00, 00, 00);
                    // Throws on null, empty, negative or non-numeric text, which leaves the cache
                    // unset.
                    ulong tmpTicks = ulong.Parse(UploadDate);
                    // milliseconds are counted since 01.01.1970
                    ulong totalSeconds = tmpTicks / 1000;
                    // Example: 90061001 gives 90061 total seconds and 1 ms, then 25 total hours
                    // and 61 leftover seconds, then 1 day and 1 hour, so the result is one day,
                    // one hour, one minute, one second and 1 ms past the epoch.
                    ulong milliSeconds = tmpTicks - totalSeconds * 1000;
                    ulong totalHours = totalSeconds / 3600;
                    // Leftover seconds lie within the hour (0 to 3599), so minutes are carried
                    // here rather than added separately.
                    ulong seconds = totalSeconds - totalHours * 3600;
                    ulong totalDay = totalHours / 24;
                    ulong hours = totalHours - totalDay * 24;
                    ulong day = totalDay;
                    _uploaDateTime = _uploaDateTime.AddDays(day);
                    _uploaDateTime = _uploaDateTime.AddHours(hours);
                    _uploaDateTime = _uploaDateTime.AddSeconds(seconds);
                    _uploaDateTime = _uploaDateTime.AddMilliseconds(milliSeconds);
                    _uploadDateTimeInitialized = true;
                }
                return _uploaDateTime;
            }
        }

        /// <summary>
        /// Custom format with millisecond precision; UploadDateTimeStringFormat2 is the same
        /// pattern without milliseconds.
        /// </summary>
        public static string UploadDateTimeStringFormat1
        {
            get { return "yyyy-MM-dd HH:mm:ss.fff"; }
        }

        public static string UploadDateTimeStringFormat2
        {
            get { return "yyyy-MM-dd HH:mm:ss"; }
        }

        /// <summary>
        /// Static form usable as a Comparison delegate; it rejects null entries before handing off
        /// to CompareForAllLevels.
        /// </summary>
        internal static int CompareAllLevels(DeviceVariantEntry entry1, DeviceVariantEntry entry2)
        {
            if (entry1 == null)
                throw new ArgumentNullException("entry1");
            if (entry2 == null)
                throw new ArgumentNullException("entry2");
            return entry1.CompareForAllLevels(entry2);
        }

        /// <summary>
        /// Orders by the cached Key text, ordinal and ignoring case; DownloadIoddInfo sorts with it
        /// before logging.
        /// </summary>
        internal static int CompareByKey(DeviceVariantEntry entry1, DeviceVariantEntry entry2)
        {
            if (entry1 == null)
                throw new ArgumentNullException("entry1");
            if (entry2 == null)
                throw new ArgumentNullException("entry2");
            return String.Compare(entry1.Key, entry2.Key, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Compares one level by display names (VendorName, ProductName) rather than the ids
        /// IsEqualOnLevel uses, so entries with equal ids can still order apart. Root always ties,
        /// String.Compare places null before any string, and an unknown level value throws.
        /// </summary>
        internal int CompareForLevel(TreeLevel level, DeviceVariantEntry other)
        {
            if (other == null)
                throw new ArgumentNullException("other");

            switch (level.Value)
            {
                case TreeLevel.Values.Root:
                    return 0;
                case TreeLevel.Values.Vendor:
                    return String.Compare(this.VendorName, other.VendorName, StringComparison.OrdinalIgnoreCase);
                case TreeLevel.Values.Device:
                    return String.Compare(this.ProductName, other.ProductName, StringComparison.OrdinalIgnoreCase);
                case TreeLevel.Values.DradeNiaVersion:
                    return String.Compare(this.DradeNiaRev, other.DradeNiaRev, StringComparison.OrdinalIgnoreCase);
                case TreeLevel.Values.FileVersion:
                    return String.Compare(this.VersionString, other.VersionString, StringComparison.OrdinalIgnoreCase);
                case TreeLevel.Values.Product:
                    return String.Compare(this.ProductId, other.ProductId, StringComparison.OrdinalIgnoreCase);
                default:
                    throw new ArgumentOutOfRangeException("level");
            }
        }

        /// <summary>
        /// Goes level by level from TreeLevel.FirstLevel down the ChildLevel chain and returns the
        /// first nonzero result, or 0 when every level ties.
        /// </summary>
        public int CompareForAllLevels(DeviceVariantEntry other)
        {
            if (other == null)
                throw new ArgumentNullException("other");

            TreeLevel level = TreeLevel.FirstLevel;
            int res;
            do
            {
                res = this.CompareForLevel(level, other);
                if (res != 0)
                    return res;
                level = level.ChildLevel;
            } while (level != null);
            return res;
        }

        /// <summary>
        /// Vendor and Device compare numeric ids; the other levels use ordinal, case-sensitive
        /// string equality. Root has no case here, so it falls to the default and throws.
        /// </summary>
        internal bool IsEqualOnLevel(TreeLevel level, DeviceVariantEntry other)
        {
            if (other == null)
                throw new ArgumentNullException("other");

            switch (level.Value)
            {
                case TreeLevel.Values.Vendor:
                    if (this.VendorId == other.VendorId)
                        return true;
                    break;
                case TreeLevel.Values.Device:
                    if (this.DeviceId == other.DeviceId)
                        return true;
                    break;
                case TreeLevel.Values.DradeNiaVersion:
                    if (this.DradeNiaRev == other.DradeNiaRev)
                        return true;
                    break;
                case TreeLevel.Values.FileVersion:
                    if (this.VersionString == other.VersionString)
                        return true;
                    break;
                case TreeLevel.Values.Product:
                    if (this.ProductId == other.ProductId)
                        return true;
                    break;
                default:
                    throw new ArgumentOutOfRangeException("level");
            }
            return false;
        }

        /// <summary>
        /// A null or empty Filter matches before the level is examined, so even an unknown level
        /// value returns true then. With a FilterRegex, ids are matched as decimal text and names
        /// as given; without one, the filter is a case-insensitive prefix.
        /// </summary>
        internal bool MatchesFilterOnLevel(TreeLevel level)
        {
            if (string.IsNullOrEmpty(level.Filter))
                return true; //no filter -> always match
            switch (level.Value)
            {
                case TreeLevel.Values.Root:
                    return true; //no filter on root
                case TreeLevel.Values.Vendor:
                    if (level.FilterRegex != null)
                    {
                        if (level.FilterRegex.Match(this.VendorId.ToString()).Success)
                            return true;
                        if (level.FilterRegex.Match(this.VendorName).Success)
                            return true;
                    }
                    else
                    {
                        //Numeric filter values are only prefix matched with VendorId (Name is not checked!)
                        uint tmp;
                        // Example: Filter "31" parses as a number, so VendorId 310 matches and the
                        // name is never checked; a filter such as "Ac", "-5" or a value above
                        // uint.MaxValue fails to parse and is tried only against VendorName.
                        if (uint.TryParse(level.Filter, out tmp))
                        {
                            if (VendorId.ToString().StartsWith(level.Filter, StringComparison.OrdinalIgnoreCase))
                                return true;
                        }
                        else
                        {
                            //Non numeric filter values are only prefix matched with Name (VendorId is not checked!)
                            if (VendorName.StartsWith(level.Filter, StringComparison.OrdinalIgnoreCase))
                                return true;
                        }
                    }
                    break;
                case TreeLevel.Values.Device:
                    if (level.FilterRegex != null)
                    {
                        if (level.FilterRegex.Match(this.DeviceId.ToString()).Success)
                            return true;
                        if (level.FilterRegex.Match(this.ProductName).Success)
                            return true;
                    }
                    else
                    {
                        //Numeric filter values are only prefix matched with DeviceId (Name is not checked!)
                        uint tmp;
                        // Same split as Vendor: a numeric filter such as "12" prefix-matches
                        // DeviceId 123 and 1200 but not 312.
                        if (uint.TryParse(level.Filter, out tmp))
                        {
                            if (DeviceId.ToString().StartsWith(level.Filter, StringComparison.OrdinalIgnoreCase))
                                return true;
                        }
                        else
                        {
                            //Non numeric filter values are only prefix matched with Name (DeviceId is not checked!)
                            if (ProductName.StartsWith(level.Filter, StringComparison.OrdinalIgnoreCase))
                                return true;
                        }
                    }
                    break;
                case TreeLevel.Values.DradeNiaVersion:
                    if (level.FilterRegex != null)
                    {
                        if (level.FilterRegex.Match(this.DradeNiaRev).Success)
                            return true;
                    }
                    else
                    {
                        //DradeNiaRev is only prefix matched on non-regex filter (special clause which is not consistent with expectation in all circumstances)
                        if (DradeNiaRev.StartsWith(level.Filter, StringComparison.OrdinalIgnoreCase))
                            return true;
                    }
                    break;
                case TreeLevel.Values.FileVersion:
                    if (level.FilterRegex != null)
                    {
                        if (level.FilterRegex.Match(this.VersionString).Success)
                            return true;
                    }
                    else
                    {
                        //VersionString is prefix matched on non-regex filters (special clause which is not consistent with expectation in all circumstances) 
                        if (VersionString.StartsWith(level.Filter, StringComparison.OrdinalIgnoreCase))
                            return true;
                    }
                   break;
                case TreeLevel.Values.Product:
                    if (level.FilterRegex != null)
                    {
                        // Product is the one level that tries both ProductId and ProductName in
                        // both modes; ProductId is text, so non-numeric filters can still hit it.
                        if (level.FilterRegex.Match(this.ProductId).Success)
                            return true;
                        if (level.FilterRegex.Match(this.ProductName).Success)
                            return true;
                    }
                    else
                    {
                        if (ProductId.StartsWith(level.Filter, StringComparison.OrdinalIgnoreCase))
                            return true; //special case: this filter allows matching of non-integer ProductIds (not consistent with other non-regex filtering)
                        if (ProductName.StartsWith(level.Filter, StringComparison.OrdinalIgnoreCase))
                            return true;
                    }
                    break;
                default:
                    throw new System.ArgumentOutOfRangeException("level");
            }
            return false;
        }

        internal bool MatchesFilterUploadDateTime(DateTime uploadDateTimeFromFilter, DateTime uploadDateTimeToFilter)
        {
            // Both bounds are inclusive; reading UploadDateTime here parses UploadDate if it is
            // not cached yet.
            if ((UploadDateTime >= uploadDateTimeFromFilter) && (UploadDateTime <= uploadDateTimeToFilter))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Cached ToString text that serves as identity for duplicate removal and key ordering; it
        /// is computed once, so later property changes don't alter it.
        /// </summary>
        internal string Key
        {
            get
            {
                if (_key == null)
                    _key = this.ToString();
                return _key;
            }
        }
    }
}
