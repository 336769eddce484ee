using System;
using System.Collections.Generic;
using System.Linq;

namespace DradeNia.DDFinderClient
{
    /// <summary>
    /// Builds the tree of TreeItems (vendor, device, revision, file version, product) from the
    /// downloaded catalogue entries and applies the filters held by the tree levels.
    /// </summary>
    public class TreeBuilder
    {
        private List<DeviceVariantEntry> _deviceVariantEntries;
        private bool _useIoddListMode;

        /// <summary>
        /// A null list starts with an empty tree.
        /// </summary>
        public TreeBuilder(List<DeviceVariantEntry> deviceVariantEntries)
        {
            SetDeviceVariantEntries(deviceVariantEntries);
        }

        /// <summary>
        /// Raised after the tree was rebuilt.
        /// </summary>
        public event EventHandler TreeChanged;

        public TreeItem Root { get; private set; }

        /// <summary>
        /// In IODD list mode the root holds one item per IODD instead of the vendor hierarchy.
        /// </summary>
        public bool UseIoddListMode
        {
            get { return _useIoddListMode; }
            set
            {
                _useIoddListMode = value;
                Build();
            }
        }

        public void SetDeviceVariantEntries(List<DeviceVariantEntry> deviceVariantEntries)
        {
            _deviceVariantEntries = deviceVariantEntries ?? new List<DeviceVariantEntry>();
            Build();
        }

        public string GetFilter(TreeLevel.Values level)
        {
            return TreeLevel.GetInstance(level).Filter;
        }

        /// <summary>
        /// Sets the filter of one level (a text starting with "^" is a regular expression) and
        /// rebuilds the tree.
        /// </summary>
        public void SetFilter(TreeLevel.Values level, string filter)
        {
            TreeLevel.GetInstance(level).Filter = string.IsNullOrEmpty(filter) ? null : filter;
            Build();
        }

        /// <summary>
        /// The filter for downloading a catalogue list that matches the current level filters.
        /// </summary>
        public DownloadIoddInfoFilter CreateDownloadIoddInfoFilter()
        {
            return TreeLevel.CreateDownloadIoddInfoFilter();
        }

        private void Build()
        {
            var entries = new List<DeviceVariantEntry>(_deviceVariantEntries);
            entries.Sort(DeviceVariantEntry.CompareAllLevels);

            var root = new TreeItem(TreeLevel.FirstLevel, ClientResources.RootNodeText);
            foreach (var entry in entries)
            {
                root.Entries.Add(entry);
                TreeItem parent = root;
                TreeLevel level = _useIoddListMode ? TreeLevel.GetInstance(TreeLevel.Values.FileVersion) : TreeLevel.FirstLevel.ChildLevel;
                for (; level != null; level = level.ChildLevel)
                {
                    // Siblings share all upper levels, so comparing this level's value is enough;
                    // in list mode an IODD is identified by its IODD ID.
                    TreeItem child = parent.ChildItems.Find(item => (_useIoddListMode && level.IdentifiesUniqueIodd)
                        ? item.Entries[0].IoddId == entry.IoddId
                        : item.Entries[0].IsEqualOnLevel(level, entry));
                    if (child == null)
                    {
                        child = new TreeItem(level, level.CreateItemTextForLevel(entry));
                        parent.ChildItems.Add(child);
                    }
                    child.Entries.Add(entry);
                    parent = child;
                }
            }
            Complete(root);
            Root = root;
            TreeChanged?.Invoke(this, EventArgs.Empty);
        }

        private void Complete(TreeItem item)
        {
            var matching = item.Entries.Where(TreeLevel.AllFiltersMatch).ToList();
            item.IsHidden = item.Level.IsLevelHidden || (item.Level.Value != TreeLevel.Values.Root && matching.Count == 0);
            item.NumberOfIodds = matching.Select(entry => entry.IoddId).Distinct().Count();

            string deviceNames = string.Join(" / ", item.Entries.Select(entry => entry.ProductName).Distinct());
            if (item.Level.NeedsDeviceNameFromVariants)
                item.Text = item.Level.ResolveDeviceNamePlaceholder(item.Text, deviceNames);
            else if (_useIoddListMode && item.Level.IdentifiesUniqueIodd)
                item.Text = item.Level.CreateItemTextForLevel(deviceNames, item.Entries[0]);
            if (item.Level.ShowNumberOfIodds)
                item.Text = $"{item.Text}      ({ClientResources.NumberOfIodds} {item.NumberOfIodds})";

            foreach (var child in item.ChildItems)
                Complete(child);
        }
    }
}
