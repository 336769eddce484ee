/*
 * A list view in details mode with full-row selection that re-sorts when a column header is
 * clicked. Each click computes the column and order, then assigns a new comparer to
 * ListViewItemSorter, which makes the control sort with it.
 */
using System;
using System.Collections;
using System.Windows.Forms;

namespace IxmeLix5
{
    /// <summary>A details list view that sorts by the clicked column (a second click reverses the order).</summary>
    public partial class ctrlListView : ListView
    {
        private int m_SortColumn = -1;
        private SortOrder m_Order = SortOrder.None;

        public ctrlListView()
        {
            View = View.Details;
            FullRowSelect = true;
        }

        protected override void OnColumnClick(ColumnClickEventArgs e)
        {
            // Example: the first click on column 2 gives Ascending, a second click on column 2
            // gives Descending, and a third gives Ascending again. A click on another column
            // always starts Ascending.
            m_Order = (e.Column == m_SortColumn && m_Order == SortOrder.Ascending) ? SortOrder.Descending : SortOrder.Ascending;
            m_SortColumn = e.Column;
            ListViewItemSorter = new ColumnComparer(m_SortColumn, m_Order);
            base.OnColumnClick(e);
        }

        private sealed class ColumnComparer : IComparer
        {
            private readonly int m_Column;
            private readonly int m_Sign;

            public ColumnComparer(int column, SortOrder order)
            {
                m_Column = column;
                m_Sign = order == SortOrder.Descending ? -1 : 1;
            }

            public int Compare(object x, object y)
            {
                // Texts are compared case-insensitively in the current culture, so numbers sort as
                // text: "10" comes before "9".
                return m_Sign * string.Compare(Text((ListViewItem)x), Text((ListViewItem)y), StringComparison.CurrentCultureIgnoreCase);
            }

            private string Text(ListViewItem item)
            {
                // An item with fewer sub-items than the column index counts as "", so it sorts
                // first in ascending order.
                return m_Column < item.SubItems.Count ? item.SubItems[m_Column].Text : "";
            }
        }
    }
}
