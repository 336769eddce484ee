using System.Collections.Generic;

namespace DradeNia.DDFinderClient
{
    /// <summary>
    /// One node of the catalogue tree built by the TreeBuilder; it keeps the catalogue entries
    /// that fall under it.
    /// </summary>
    public class TreeItem
    {
        internal TreeItem(TreeLevel level, string text)
        {
            Level = level;
            Text = text;
            Entries = new List<DeviceVariantEntry>();
            ChildItems = new List<TreeItem>();
        }

        public TreeLevel Level { get; }

        public string Text { get; internal set; }

        /// <summary>
        /// True when no entry below this item passes the filters of all levels.
        /// </summary>
        public bool IsHidden { get; internal set; }

        public IEnumerable<TreeItem> Children
        {
            get { return ChildItems; }
        }

        /// <summary>
        /// Number of distinct IODDs below this item that pass the filters.
        /// </summary>
        public int NumberOfIodds { get; internal set; }

        /// <summary>
        /// The downloadable IODD of this item, or null on levels that do not name exactly one
        /// IODD.
        /// </summary>
        public IoddEntry IoddEntry
        {
            get
            {
                if ((Level.IdentifiesUniqueIodd || Level.IdentifiesUniqueProduct) && Entries.Count > 0)
                    return new IoddEntry(Entries[0]);
                return null;
            }
        }

        internal List<DeviceVariantEntry> Entries { get; }

        internal List<TreeItem> ChildItems { get; }

        public override string ToString()
        {
            return Text;
        }
    }
}
