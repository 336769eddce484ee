// Stand-in for the DevExpress WinForms grid: GridControl, GridView and GridColumn built on a
// virtual-mode DataGridView with a find panel. The view shows the rows of the data source (an
// IList) that the find text and ActiveFilterCriteria let through, sorted by SortInfo; a row
// handle is a row's position among these shown rows (GetRowHandle maps a data source index).
// Unbound columns get and set their values through CustomUnboundColumnData; cells can be drawn
// by CustomDrawCell.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using Microsoft.Win32;

namespace DevExpress.XtraGrid.Columns
{
    /// <summary>
    /// Builds a DevExpress-style grid on a virtual-mode DataGridView. The view keeps a list of
    /// data-source indexes that pass the filter predicate and the find text, then sorts that list.
    /// When the DataGridView asks for a cell, the view maps the grid row through that list and
    /// raises CustomUnboundColumnData for the value. Columns reach the DataGridView only in
    /// GridControl.EndInit, so the view and its columns must be set up before that call.
    /// </summary>
    public enum FixedStyle { None = 0, Left = 1, Right = 2 }

    public class OptionsColumn
    {
        internal Action Changed;
        private bool m_AllowSize = true, m_ShowCaption = true, m_AllowEdit = true, m_ReadOnly;
        public bool AllowEdit { get { return m_AllowEdit; } set { m_AllowEdit = value; Changed?.Invoke(); } }
        public bool ReadOnly { get { return m_ReadOnly; } set { m_ReadOnly = value; Changed?.Invoke(); } }
        public bool AllowSize { get { return m_AllowSize; } set { m_AllowSize = value; Changed?.Invoke(); } }
        public bool ShowCaption { get { return m_ShowCaption; } set { m_ShowCaption = value; Changed?.Invoke(); } }
        /// <summary>
        /// Apply reads none of the options from here down, so unlike in DevExpress they don't limit
        /// focus, moving, sorting or resizing.
        /// </summary>
        public bool AllowFocus { get; set; } = true;
        public bool AllowMove { get; set; } = true;
        public bool AllowShowHide { get; set; } = true;
        public bool AllowIncrementalSearch { get; set; } = true;
        public bool FixedWidth { get; set; }
        public bool ShowInCustomizationForm { get; set; } = true;
        public DefaultBoolean AllowSort { get; set; } = DefaultBoolean.Default;
    }

    public class GridColumn
    {
        private string m_Caption = "";
        private bool m_Visible;
        private int m_Width = 75;
        internal DataGridViewColumn GridViewColumn;
        internal Views.Grid.GridView View;

        public GridColumn()
        {
            OptionsColumn = new OptionsColumn { Changed = Apply };
        }

        public string Name { get; set; }
        public string FieldName { get; set; }
        public string Caption { get { return m_Caption; } set { m_Caption = value ?? ""; Apply(); } }
        public bool Visible { get { return m_Visible; } set { m_Visible = value; Apply(); } }
        public int VisibleIndex { get; set; } = -1;
        public int Width { get { return GridViewColumn != null ? GridViewColumn.Width : m_Width; } set { m_Width = value; if (GridViewColumn != null) GridViewColumn.Width = value; } }
        public FixedStyle Fixed { get; set; }
        public ColumnSortMode SortMode { get; set; }
        public UnboundColumnType UnboundType { get; set; }
        public RepositoryItem ColumnEdit { get; set; }
        public OptionsColumn OptionsColumn { get; private set; }
        public AppearanceObject AppearanceCell { get; } = new AppearanceObject();
        public int AbsoluteIndex { get { return View == null ? -1 : View.Columns.IndexOf(this); } }

        internal void Apply()
        {
            var c = GridViewColumn;
            if (c == null) return;
            c.HeaderText = OptionsColumn.ShowCaption ? m_Caption : "";
            c.Visible = m_Visible;
            c.ReadOnly = OptionsColumn.ReadOnly || !OptionsColumn.AllowEdit;
            c.Resizable = OptionsColumn.AllowSize ? DataGridViewTriState.True : DataGridViewTriState.False;
            // Only Left pins a column, and DataGridView also freezes every column shown before it.
            // Right gets no pinning here, unlike DevExpress, which keeps such columns at the right
            // edge.
            c.Frozen = Fixed == FixedStyle.Left;
        }
    }

    public class GridColumnSortInfo
    {
        public GridColumnSortInfo(GridColumn column, ColumnSortOrder order) { Column = column; SortOrder = order; }
        public GridColumn Column { get; private set; }
        public ColumnSortOrder SortOrder { get; private set; }
    }

    public class GridColumnSortInfoCollection : Collection<GridColumnSortInfo>
    {
        public void AddRange(GridColumnSortInfo[] infos) { foreach (var i in infos) Add(i); }
    }

    public class GridColumnCollection : Collection<GridColumn>
    {
        private readonly Views.Grid.GridView m_View;
        internal GridColumnCollection(Views.Grid.GridView view) { m_View = view; }
        public void AddRange(GridColumn[] columns) { foreach (var c in columns) Add(c); }
        protected override void InsertItem(int index, GridColumn item) { item.View = m_View; base.InsertItem(index, item); }
    }
}

namespace DevExpress.XtraGrid.Views.Grid
{
    using DevExpress.XtraGrid.Columns;

    public class GridView : BaseView
    {
        public const int InvalidRowHandle = int.MinValue;

        private IList m_List;
        private List<int> m_Rows = new List<int>();
        private string m_FindText = "";
        private bool m_Refreshing;
        private GridControl m_Grid;

        public GridView()
        {
            Columns = new GridColumnCollection(this);
            OptionsFind.Changed = () => { if (m_Grid != null) m_Grid.ShowFindPanel(OptionsFind.AlwaysVisible); };
        }

        public event RowCellCustomDrawEventHandler CustomDrawCell;
        public event CustomColumnDataEventHandler CustomUnboundColumnData;
        public event EventHandler DoubleClick;
        public event FocusedRowChangedEventHandler FocusedRowChanged;
        public event MouseEventHandler MouseDown;
        public event MouseEventHandler MouseMove;
        public event EventHandler RowCountChanged;

        public GridColumnCollection Columns { get; private set; }
        public GridColumnSortInfoCollection SortInfo { get; } = new GridColumnSortInfoCollection();
        public ViewAppearances Appearance { get; } = new ViewAppearances();
        public ColumnViewOptionsFind OptionsFind { get; } = new ColumnViewOptionsFind();
        public OptionsCustomizationClass OptionsCustomization { get; } = new OptionsCustomizationClass();
        public OptionsDetailClass OptionsDetail { get; } = new OptionsDetailClass();
        public OptionsLayoutClass OptionsLayout { get; } = new OptionsLayoutClass();
        public OptionsNavigationClass OptionsNavigation { get; } = new OptionsNavigationClass();
        public OptionsViewClass OptionsView { get; } = new OptionsViewClass();
        public int RowHeight { get; set; } = 20;

        /// <summary>Extra filter: a Predicate&lt;object&gt; over the row objects, or null.</summary>
        public object ActiveFilterCriteria { get; set; }

        public GridControl GridControl
        {
            get { return m_Grid; }
            set { m_Grid = value; if (value != null) value.MainView = this; }
        }

        /// <summary>Number of rows shown (after the filters).</summary>
        public int RowCount { get { return m_Rows.Count; } }

        public int FocusedRowHandle
        {
            get
            {
                var dgv = m_Grid == null ? null : m_Grid.Grid;
                int r = dgv == null || dgv.CurrentCell == null ? -1 : dgv.CurrentCell.RowIndex;
                return r >= 0 && r < m_Rows.Count ? r : InvalidRowHandle;
            }
            set
            {
                var dgv = m_Grid == null ? null : m_Grid.Grid;
                if (value < 0 || value >= m_Rows.Count || dgv == null) return;
                var col = dgv.Columns.Cast<DataGridViewColumn>().FirstOrDefault(c => c.Visible);
                if (col != null) dgv.CurrentCell = dgv.Rows[value].Cells[col.Index];
            }
        }

        /// <summary>A row handle is the row's position among the shown rows.</summary>
        public object GetRow(int rowhandle)
        {
            return ListRow(ListIndexOf(rowhandle));
        }

        /// <summary>The handle of the data source's row, or InvalidRowHandle when it is not shown.</summary>
        public int GetRowHandle(int listindex)
        {
            int r = m_Rows.IndexOf(listindex);
            return r >= 0 ? r : InvalidRowHandle;
        }

        public GridHitInfo CalcHitInfo(Point pt)
        {
            var hit = m_Grid.Grid.HitTest(pt.X, pt.Y);
            bool inrow = hit.Type == DataGridViewHitTestType.Cell && hit.RowIndex >= 0 && hit.RowIndex < m_Rows.Count;
            return new GridHitInfo(inrow ? hit.RowIndex : InvalidRowHandle, inrow);
        }

        /// <summary>Shows only the rows one of whose visible columns contains the text (case-insensitive).</summary>
        public void ApplyFindFilter(string text)
        {
            m_FindText = text ?? "";
            if (m_Grid != null && m_Grid.FindBox.Text != m_FindText) m_Grid.FindBox.Text = m_FindText;
            RefreshData();
        }

        /// <summary>Commits the value of the cell being edited.</summary>
        public void PostEditor()
        {
            if (m_Grid != null && m_Grid.Grid.IsCurrentCellDirty) m_Grid.Grid.CommitEdit(DataGridViewDataErrorContexts.Commit);
        }

        public void SaveLayoutToRegistry(string path)
        {
            // Stores only each column's width, Visible flag and VisibleIndex, as values named
            // after the column's Name. DevExpress writes its own layout format, which also keeps
            // sorting and filtering.
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(KeyPath(path)))
            {
                foreach (GridColumn c in Columns)
                {
                    key.SetValue(c.Name + ".Width", c.Width);
                    key.SetValue(c.Name + ".Visible", c.Visible ? 1 : 0);
                    key.SetValue(c.Name + ".VisibleIndex", c.VisibleIndex);
                }
            }
        }

        public void RestoreLayoutFromRegistry(string path)
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(KeyPath(path)))
            {
                if (key == null) return;
                foreach (GridColumn c in Columns)
                {
                    c.Width = Convert.ToInt32(key.GetValue(c.Name + ".Width", c.Width));
                    c.Visible = Convert.ToInt32(key.GetValue(c.Name + ".Visible", c.Visible ? 1 : 0)) != 0;
                    c.VisibleIndex = Convert.ToInt32(key.GetValue(c.Name + ".VisibleIndex", c.VisibleIndex));
                }
            }
            if (m_Grid != null) m_Grid.OrderColumns();
        }

        private static string KeyPath(string path)
        {
            const string hkcu = "HKEY_CURRENT_USER\\";
            return path.StartsWith(hkcu, StringComparison.OrdinalIgnoreCase) ? path.Substring(hkcu.Length) : path;
        }

        internal void SetDataSource(object source)
        {
            // A source that isn't an IList, such as a DataTable, leaves the view with no rows.
            // DevExpress also binds IListSource sources like DataTable.
            m_List = source as IList;
            RefreshData();
        }

        /// <summary>Builds the shown rows again from the data source and tells the grid.</summary>
        internal void RefreshData()
        {
            if (m_Refreshing) return;
            m_Refreshing = true;
            try
            {
                int oldcount = m_Rows.Count;
                int focused = ListIndexOf(FocusedRowHandle);
                var rows = new List<int>();
                // Only a Predicate<object> filters. Any other value, including the
                // CriteriaOperator that DevExpress uses for this property, is ignored and every
                // row passes.
                var filter = ActiveFilterCriteria as Predicate<object>;
                for (int i = 0; m_List != null && i < m_List.Count; i++)
                {
                    if (filter != null && !filter(m_List[i])) continue;
                    if (m_FindText.Length > 0 && !Columns.Any(c => c.Visible && c.ColumnEdit == null &&
                        DisplayText(c, i).IndexOf(m_FindText, StringComparison.CurrentCultureIgnoreCase) >= 0)) continue;
                    rows.Add(i);
                }
                foreach (var s in SortInfo.Reverse().Where(s => s.SortOrder != ColumnSortOrder.None))
                {
                    int sign = s.SortOrder == ColumnSortOrder.Descending ? -1 : 1;
                    // Rows compare by the text of their values, ignoring case, so 10 sorts before
                    // 9. DevExpress by default compares the values themselves.
                    rows = rows.OrderBy(i => DisplayText(s.Column, i), StringComparer.CurrentCultureIgnoreCase).ToList();
                    if (sign < 0) rows.Reverse();
                }
                m_Rows = rows;
                if (m_Grid != null) m_Grid.ShowRows(m_Rows.Count);
                if (m_Rows.Contains(focused)) FocusedRowHandle = m_Rows.IndexOf(focused);
                if (oldcount != m_Rows.Count) RowCountChanged?.Invoke(this, EventArgs.Empty);
            }
            finally
            {
                m_Refreshing = false;
            }
            if (m_Grid != null) m_Grid.Grid.Invalidate();
        }

        /// <summary>
        /// Every column, bound or unbound, gets its value only from CustomUnboundColumnData, and
        /// FieldName is never read. DevExpress reads bound columns from the data source and raises
        /// this event only for unbound ones.
        /// </summary>
        internal object GetValue(GridColumn column, int listindex)
        {
            var e = new CustomColumnDataEventArgs(column, listindex, ListRow(listindex), null, true);
            CustomUnboundColumnData?.Invoke(this, e);
            return e.Value;
        }

        internal void SetValue(GridColumn column, int listindex, object value)
        {
            CustomUnboundColumnData?.Invoke(this, new CustomColumnDataEventArgs(column, listindex, ListRow(listindex), value, false));
        }

        private string DisplayText(GridColumn column, int listindex)
        {
            return Convert.ToString(GetValue(column, listindex)) ?? "";
        }

        private object ListRow(int listindex) { return m_List != null && listindex >= 0 && listindex < m_List.Count ? m_List[listindex] : null; }
        internal int ListIndexOf(int gridrow) { return gridrow >= 0 && gridrow < m_Rows.Count ? m_Rows[gridrow] : -1; }
        internal int RowHandleOf(int gridrow) { return gridrow >= 0 && gridrow < m_Rows.Count ? gridrow : InvalidRowHandle; }
        internal void RaiseDraw(RowCellCustomDrawEventArgs e) { CustomDrawCell?.Invoke(this, e); }
        internal void RaiseFocusedRowChanged(int prev, int now) { FocusedRowChanged?.Invoke(this, new FocusedRowChangedEventArgs(prev, now)); }
        internal void RaiseDoubleClick(EventArgs e) { DoubleClick?.Invoke(this, e); }
        internal void RaiseMouseDown(MouseEventArgs e) { MouseDown?.Invoke(this, e); }
        internal void RaiseMouseMove(MouseEventArgs e) { MouseMove?.Invoke(this, e); }
    }
}

namespace DevExpress.XtraGrid
{
    using DevExpress.XtraGrid.Columns;
    using DevExpress.XtraGrid.Views.Grid;

    public class ViewCollection : Collection<BaseView>
    {
        public void AddRange(BaseView[] views) { foreach (var v in views) Add(v); }
    }

    /// <summary>The grid control: a find panel over a virtual-mode DataGridView that shows its MainView.</summary>
    public class GridControl : DevExpress.XtraEditors.Container.EditorContainer, System.ComponentModel.ISupportInitialize
    {
        private GridView m_View;
        private object m_DataSource;
        private int m_Focused = GridView.InvalidRowHandle;
        internal readonly DataGridView Grid;
        internal readonly TextBox FindBox;
        private readonly Panel m_FindPanel;

        public GridControl()
        {
            Grid = new DataGridView
            {
                Dock = DockStyle.Fill, VirtualMode = true, AllowUserToAddRows = false, AllowUserToDeleteRows = false,
                AllowUserToOrderColumns = false, RowHeadersVisible = false, SelectionMode = DataGridViewSelectionMode.FullRowSelect,
                MultiSelect = false, AutoGenerateColumns = false
            };
            FindBox = new TextBox { Dock = DockStyle.Fill };
            m_FindPanel = new Panel { Dock = DockStyle.Top, Height = FindBox.PreferredHeight + 6, Padding = new Padding(3) };
            m_FindPanel.Controls.Add(FindBox);
            Controls.Add(Grid);
            Controls.Add(m_FindPanel);
            FindBox.TextChanged += (s, e) => { if (m_View != null) m_View.ApplyFindFilter(FindBox.Text); };
            Grid.CellValueNeeded += (s, e) => e.Value = m_View.GetValue(m_View.Columns[e.ColumnIndex], m_View.ListIndexOf(e.RowIndex));
            Grid.CellValuePushed += (s, e) => { m_View.SetValue(m_View.Columns[e.ColumnIndex], m_View.ListIndexOf(e.RowIndex), e.Value); Grid.InvalidateRow(e.RowIndex); };
            Grid.CurrentCellDirtyStateChanged += (s, e) =>
            {
                var edit = Grid.CurrentCell == null ? null : m_View.Columns[Grid.CurrentCell.ColumnIndex].ColumnEdit;
                if (edit != null && Grid.IsCurrentCellDirty) edit.RaiseEditValueChanged(this);
            };
            Grid.CurrentCellChanged += (s, e) =>
            {
                int now = m_View.FocusedRowHandle;
                if (now == m_Focused) return;
                int prev = m_Focused;
                m_Focused = now;
                m_View.RaiseFocusedRowChanged(prev, now);
            };
            Grid.CellPainting += Grid_CellPainting;
            Grid.MouseDown += (s, e) => m_View?.RaiseMouseDown(e);
            Grid.MouseMove += (s, e) => m_View?.RaiseMouseMove(e);
            Grid.DoubleClick += (s, e) => m_View?.RaiseDoubleClick(e);
        }

        public DevExpress.LookAndFeel.UserLookAndFeel LookAndFeel { get; } = new DevExpress.LookAndFeel.UserLookAndFeel();
        public ViewCollection ViewCollection { get; } = new ViewCollection();

        public GridView MainView
        {
            get { return m_View; }
            set
            {
                if (m_View == value) return;
                m_View = value;
                if (value != null) value.GridControl = this;
            }
        }

        public object DataSource
        {
            get { return m_DataSource; }
            set { m_DataSource = value; if (m_View != null) m_View.SetDataSource(value); }
        }

        public void RefreshDataSource()
        {
            if (m_View != null) m_View.RefreshData();
        }

        public void BeginInit() { }

        /// <summary>Creates the grid's columns from the view's columns.</summary>
        public void EndInit()
        {
            if (m_View == null) return;
            Grid.Columns.Clear();
            Grid.RowTemplate.Height = m_View.RowHeight;
            Grid.ColumnHeadersDefaultCellStyle.WrapMode = DataGridViewTriState.False;
            foreach (GridColumn c in m_View.Columns)
            {
                // Only a check editor changes the cell type, and any other ColumnEdit gives a
                // plain text cell. DevExpress shows and edits the cell with the assigned
                // repository item.
                DataGridViewColumn col = c.ColumnEdit is DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit
                    ? new DataGridViewCheckBoxColumn() : new DataGridViewTextBoxColumn();
                col.Name = c.Name;
                col.SortMode = DataGridViewColumnSortMode.NotSortable;
                col.Width = c.Width;
                Grid.Columns.Add(col);
                c.GridViewColumn = col;
            }
            OrderColumns();
            ShowFindPanel(m_View.OptionsFind.AlwaysVisible);
            m_View.SetDataSource(m_DataSource);
        }

        internal void ShowFindPanel(bool visible) { m_FindPanel.Visible = visible; }

        internal void ShowRows(int count)
        {
            if (Grid.RowCount != count) Grid.RowCount = count;
        }

        /// <summary>Left-fixed columns first, then the others by VisibleIndex.</summary>
        internal void OrderColumns()
        {
            // A negative VisibleIndex only moves a column to the end, and whether it shows depends
            // on Visible alone. In DevExpress, a VisibleIndex of -1 hides the column.
            var order = m_View.Columns.OrderBy(c => c.Fixed == FixedStyle.Left ? 0 : 1)
                .ThenBy(c => c.Fixed == FixedStyle.Left ? c.AbsoluteIndex : (c.VisibleIndex < 0 ? int.MaxValue : c.VisibleIndex)).ToList();
            for (int i = 0; i < order.Count; i++)
            {
                order[i].GridViewColumn.DisplayIndex = i;
                order[i].Apply();
            }
        }

        private void Grid_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            if (m_View == null || e.RowIndex < 0 || e.ColumnIndex < 0) return;
            GridColumn column = m_View.Columns[e.ColumnIndex];
            bool selected = (e.State & DataGridViewElementStates.Selected) != 0;
            Color fore = selected ? e.CellStyle.SelectionForeColor : e.CellStyle.ForeColor;
            if (fore.IsEmpty || fore.A == 0) fore = selected ? SystemColors.HighlightText : SystemColors.ControlText;
            var appearance = new AppearanceObject { Font = column.AppearanceCell.Font ?? e.CellStyle.Font ?? Grid.Font, ForeColor = fore };
            using (var cache = new GraphicsCache(e.Graphics))
            {
                var args = new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventArgs(cache, e.CellBounds, appearance, m_View.RowHandleOf(e.RowIndex), column);
                using (var back = new SolidBrush(selected ? e.CellStyle.SelectionBackColor : e.CellStyle.BackColor))
                {
                    e.Graphics.FillRectangle(back, e.CellBounds);
                }
                m_View.RaiseDraw(args);
                if (args.Handled) e.Handled = true;
            }
        }
    }
}
