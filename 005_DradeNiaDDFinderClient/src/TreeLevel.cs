using DradeNia.DDFinderClient.Properties;
using System;
using System.Text.RegularExpressions;

namespace DradeNia.DDFinderClient
{
    /// <summary>
    /// This class represents a level in the tree.
    /// It is implemented as a singleton to make sure that actually there is just one instance for each level.
    /// The reason for this "singleton approach" is that we have states (e.g. Filter) that must be held until the user changes the filter.
    /// </summary>
    /// <remarks>
    /// Reading of a singleton from multiple threads is thread-safe.
    /// </remarks>
    public class TreeLevel
    {
        public enum Values
        {
            /// <summary>
            /// The order and numbering define the tree depth. ToNumber, ChildLevel, the Instances
            /// array size and the Show* comparisons all depend on consecutive values starting at 0.
            /// </summary>
            Root = 0, Vendor, Device, DradeNiaVersion, FileVersion, Product
        }

        /// <summary>
        /// This is an internally used constant for a proprietary encoding, do not use this for any other purpose.
        /// </summary>
        private const string DeviceNamePlaceholder = "$_$PLACEHOLDER$_$";

        // As long as the number of tree levels remains limited, a simple array as data structure is appropriate here.
        private static readonly TreeLevel[] Instances = new TreeLevel[GetNumberOfLevels()];

        private string _filter;
        private Regex _filterRegex;

        /// <summary>
        /// Returns the singleton instance for the given level.
        /// </summary>
        public static TreeLevel GetInstance(Values value)
        {
            // Instances are created lazily on first request and cached per level, so every caller
            // of a level sees the same filter state. The check-then-assign is not atomic, so two
            // threads that hit an empty slot at once can each create an instance and the later one
            // wins.
            return Instances[ToNumber(value)] ?? (Instances[ToNumber(value)] = new TreeLevel(value));
        }

        /// <summary>
        /// This flag determines if the levels of the tree provide all information that is needed to distinguish uniquely between IODDs.
        /// </summary>
        public bool IdentifiesUniqueIodd
        {
            get { return Value == Values.FileVersion; }
        }

        /// <summary>
        /// This flag determines if the levels of the tree provide all information that is needed to distinguish uniquely between products.
        /// </summary>
        public bool IdentifiesUniqueProduct
        {
            get { return Value == Values.Product; }
        }

        /// <summary>
        /// This flag determines if on the current level there is more information than the just the curent value.
        /// This means that the item text will show additional data and that the short info button gets enabled.
        /// </summary>
        public bool ShowNumberOfIodds
        {
            // True for Root, Vendor, Device and DradeNiaVersion, the levels that group several
            // files.
            get { return (int)Value < (int)Values.FileVersion; }
        }

        /// <summary>
        /// This flag determines if descriptive details about the vendor are to be displayed.
        /// </summary>
        public bool ShowVendorDetails
        {
            get { return (int)Value >= (int)Values.Vendor; }
        }

        /// <summary>
        /// This flag determines if descriptive details about the device are to be displayed.
        /// </summary>
        public bool ShowDeviceDetails
        {
            get { return (int)Value >= (int)Values.Device; }
        }

        /// <summary>
        /// This flag determines if descriptive details about the IO-Link version are to be displayed.
        /// </summary>
        public bool ShowDradeNiaVersionDetails
        {
            get { return (int)Value >= (int)Values.DradeNiaVersion; }
        }

        /// <summary>
        /// This flag determines if descriptive details about the file version are to be displayed.
        /// </summary>
        public bool ShowFileVersionDetails
        {
            get { return (int)Value >= (int)Values.FileVersion; }
        }

        /// <summary>
        /// This flag determines if descriptive details about the product are to be displayed.
        /// </summary>
        public bool ShowProductDetails
        {
            // This uses the FileVersion threshold, so product details appear from the file version
            // level downward, not only at the product level.
            get { return (int)Value >= (int)Values.FileVersion; }
        }

        /// <summary>
        /// This flag determines if other details are to be displayed.
        /// </summary>
        public bool ShowOtherDetails
        {
            get { return Value == Values.FileVersion; }
        }

        /// <summary>
        /// This flag determines if the item should initially be expanded.
        /// </summary>
        public bool DoAutoExpand
        {
            get { return (int)Value >= (int)Values.Device; }
        }

        /// <summary>
        /// Returns the level as numeric value and with this the position in the nested tree.
        /// Zero is the root level, with each increment the tree is one level deeper.
        /// </summary>
        public Values Value { get; }

        internal static void ResetFilters()
        {
            var currentLevel = FirstLevel;
            // The do-while relies on FirstLevel never being null. It walks Root through Product,
            // because ChildLevel returns null only after the Product level.
            do
            {
                currentLevel.Filter = null;
                currentLevel = currentLevel.ChildLevel;
            }
            while (currentLevel != null);
        }

        /// <summary>
        /// This methods checks if the given preprocessed IODD entry matches the filters on all levelsand returns its result.
        /// </summary>
        /// <returns>
        /// This method returns false on the first level on which a mismatch is found (early break).
        /// The following levels are no longer checked and not considered for the result.
        /// </returns>
        internal static bool AllFiltersMatch(DeviceVariantEntry entry)
        {
            var currentLevel = FirstLevel;
            do
            {
                // Levels are checked from the root downward, and the loop stops at the first
                // mismatch.
                if (!entry.MatchesFilterOnLevel(currentLevel))
                    return false;

                currentLevel = currentLevel.ChildLevel;
            }
            while (currentLevel != null);

            return true;
        }

        /// <summary>
        /// This functions creates a filter for downloading IODD information from DDFinder.
        /// </summary>
        /// <remarks>
        /// Note that the filters for the upload date are not considered here.
        /// </remarks>
        internal static DownloadIoddInfoFilter CreateDownloadIoddInfoFilter()
        {
            var filter = new DownloadIoddInfoFilter();

            // A purely numeric vendor filter is sent as an ID, and any other text as a name. For
            // example, "310" becomes VendorId "310", and "Acme" becomes VendorName. Null or empty
            // also fails parsing, so it goes into VendorName.
            if (uint.TryParse(GetInstance(Values.Vendor).Filter, out var vendorId))
                filter.VendorId = vendorId.ToString();
            else
                filter.VendorName = GetInstance(Values.Vendor).Filter;

            // The same rule applies to devices: unsigned digits become DeviceId, and anything else
            // is sent as ProductName.
            if (uint.TryParse(GetInstance(Values.Device).Filter, out var deviceId))
                filter.DeviceId = deviceId.ToString();
            else
                filter.ProductName = GetInstance(Values.Device).Filter;

            // The product and revision filters are passed through unchanged, including null and
            // regex patterns starting with "^".
            filter.ProductId = GetInstance(Values.Product).Filter;
            filter.DradeNiaRev = GetInstance(Values.DradeNiaVersion).Filter;
            return filter;
        }

        internal static TreeLevel FirstLevel
        {
            get { return GetInstance(Values.Root); }
        }

        /// <summary>
        /// This property provides access to the tree level one level deeper (or null if there is no child).
        /// </summary>
        internal TreeLevel ChildLevel
        {
            // The next level is the next enum value. This relies on Values being numbered 0..n
            // without gaps, in tree order.
            get { return IsLastLevel ? null : GetInstance((Values)(ToNumber(Value) + 1)); }
        }

        internal bool HasFilter
        {
            get { return !string.IsNullOrEmpty(Filter); }
        }

        internal string Filter
        {
            get
            {
                return _filter;
            }
            set
            {
                _filter = value;

                // Try to interpret the filter string as regular expression.
                if (_filter != null && _filter.StartsWith("^"))
                {
                    try
                    {
                        _filterRegex = new Regex(_filter);
                    }
                    catch (ArgumentException)
                    {
                        // An invalid pattern does not throw out of the setter. The raw text is
                        // still stored in Filter, and FilterRegex becomes null, so the level falls
                        // back to text matching.
                        _filterRegex = null;
                    }
                }
                else
                {
                    // Clears any regex left over from a previous pattern filter, so a plain text
                    // or null filter never keeps matching against an old pattern.
                    _filterRegex = null;
                }
            }
        }

        internal Regex FilterRegex
        {
            get { return _filterRegex; }
        }

        /// <summary>
        /// This flag determines if this is the deepest level and mark the tree items of this level
        /// as leaves.
        /// </summary>
        internal bool IsLastLevel
        {
            get { return Value == Values.Product; }
        }

        internal bool IsLevelHidden
        {
            // No Values member is greater than Product, so this is false for every defined level.
            get { return (int)Value > (int)Values.Product; }
        }

        /// <summary>
        /// Device names are localized and may therefore contain certain characters.
        /// The translation process cannot remove this, but the additional information provided in the "variants" can be used for this purpose.
        /// This flag determines if we need to do this.
        /// </summary>
        internal bool NeedsDeviceNameFromVariants
        {
            get { return Value == Values.Device; }
        }

        /// <summary>
        /// This method creates the text of the tree item for the given IODD entry on this level.
        /// The given information is cleaned and condensed to the necessary information.
        /// </summary>
        /// <example>
        /// Devices are identified by vendor ID and device ID and every unique combination of these IDs should result in a separate tree item.
        /// Therefore this is used as key.
        /// The text for this tree item can include the both of these IDs, the name of the vendor and the name of the device as additional information.
        /// There might be too many devices in the list to display all of these, therefore the text must be clipped somehow.
        /// This is solved by making the name of the device optional.
        /// It is first omitted when the tree data set is loaded, so that all of the unique device items are loaded.
        /// After the hierarchy of the tree was built, the displayed device names are extracted from the tree items below and then set to the
        /// device tree items dynamically.
        /// </example>
        internal string CreateItemTextForLevel(DeviceVariantEntry entry)
        {
            switch (Value)
            {
                case Values.Vendor:
                    return $"{entry.VendorName}      ({ClientResources.VendorId} {entry.VendorId})";

                // The device names are translated and may contain characters which cannot be removed by the key cleaning nor hashed.
                // This is the reason why we take different approach to combine the device name by using the device-specifig additional information of all variants.
                // For this we first need to determine the complete list of unique devices without using the device name.
                // Afterwards we build the tree and calculate the combined name representing the different products.
                // For this combined name we have a placeholder, which is replace by the new device text "on-the-fly".
                case Values.Device:
                    // The device name is left as a placeholder here, so that devices are keyed
                    // only by vendor and device ID. ResolveDeviceNamePlaceholder swaps in the
                    // combined name after the tree is built.
                    return $"{DeviceNamePlaceholder}      ({ClientResources.DeviceId} {entry.DeviceId})";

                case Values.DradeNiaVersion:
                    return $"{ClientResources.DradeNiaRevision} {entry.DradeNiaRev}";

                case Values.FileVersion:
                    return $"{entry.VersionString}";

                case Values.Product:
                    return $"{entry.ProductName}      ({ClientResources.ProductId} {entry.ProductId})";

                default:
                    // Root has no item text of its own, so asking for it throws.
                    throw new ArgumentOutOfRangeException(Value.ToString());
            }
        }

        /// <summary>
        /// This variant of the function above with a variable device text is used to create the text for the device item.
        /// </summary>
        internal string CreateItemTextForLevel(string deviceNameText, DeviceVariantEntry entry)
        {
            switch (Value)
            {
                case Values.FileVersion:
                    // Builds a single-line summary from vendor, the supplied device text, revision
                    // and file version, each separated by two spaces.
                    return
                        $"{entry.VendorName}  " +
                        deviceNameText + "  " +
                        $"{ClientResources.DradeNiaRevision} {entry.DradeNiaRev}  " +
                        $"{entry.VersionString}";

                default:
                    throw new ArgumentOutOfRangeException(Value.ToString());
            }
        }

        /// <summary>
        /// This method resolves the given text and puts the new given text in place of the placeholder.
        /// </summary>
        /// <remarks>
        /// This is only meant to work together with the overload above.
        /// </remarks>
        internal string ResolveDeviceNamePlaceholder(string textWithPlaceholder, string deviceNameReplaceText)
        {
            switch (Value)
            {
                case Values.Device:
                    // The text must come from the Device case above; otherwise the placeholder is
                    // absent and the text is returned unchanged.
                    return textWithPlaceholder.Replace(DeviceNamePlaceholder, deviceNameReplaceText);

                default:
                    throw new ArgumentOutOfRangeException(Value.ToString());
            }
        }

        /// <summary>
        /// The constructor which actually should be kept private or protected to make sure that only the singletons are instanciated.
        /// </summary>
        private TreeLevel(Values value)
        {
            Value = value;
        }

        /// <summary>
        /// Returns the numeric value of the given tree level.
        /// By doing this centrally, it is easier to find all the occurences and to understand what is done.
        /// </summary>
        private static int ToNumber(Values level) { return (int)level; }

        /// <summary>
        /// Returns the number of different tree levels including the root level.
        /// </summary>
        private static int GetNumberOfLevels() { return Enum.GetValues(typeof(Values)).Length; }
    }
}
