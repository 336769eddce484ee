// Stand-in for the DevExpress WinForms grid: small data types, options and event arguments,
// with the members the catalogue list control (part 002) uses.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.Utils
{
    public enum DefaultBoolean { True = 0, False = 1, Default = 2 }

    public class AppearanceOptions
    {
        public bool UseBackColor { get; set; }
        public bool UseForeColor { get; set; }
        public bool UseFont { get; set; }
    }

    public class AppearanceObject
    {
        public AppearanceOptions Options { get; } = new AppearanceOptions();
        public Color BackColor { get; set; } = Color.Empty;
        public Color ForeColor { get; set; } = SystemColors.ControlText;
        public Font Font { get; set; }

        public Brush GetForeBrush(GraphicsCache cache)
        {
            return cache.GetSolidBrush(ForeColor);
        }
    }

    /// <summary>Drawing helpers bound to one Graphics: brushes made once per colour and disposed with the cache.</summary>
    public class GraphicsCache : IDisposable
    {
        private readonly System.Collections.Generic.Dictionary<Color, SolidBrush> m_Brushes = new System.Collections.Generic.Dictionary<Color, SolidBrush>();

        public GraphicsCache(Graphics graphics) { Graphics = graphics; }
        public Graphics Graphics { get; private set; }

        public Brush GetSolidBrush(Color color)
        {
            SolidBrush brush;
            if (!m_Brushes.TryGetValue(color, out brush)) m_Brushes[color] = brush = new SolidBrush(color);
            return brush;
        }

        public void Dispose()
        {
            foreach (var b in m_Brushes.Values) b.Dispose();
            m_Brushes.Clear();
        }
    }
}

namespace DevExpress.Data
{
    public enum ColumnSortOrder { None = 0, Ascending = 1, Descending = 2 }
    public enum UnboundColumnType { Bound = 0, Integer = 1, Decimal = 2, DateTime = 3, String = 4, Boolean = 5, Object = 6 }
}

namespace DevExpress.LookAndFeel
{
    public class UserLookAndFeel
    {
        public string SkinName { get; set; } = "";
        public bool UseDefaultLookAndFeel { get; set; } = true;
    }
}

namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItem : System.ComponentModel.Component, System.ComponentModel.ISupportInitialize
    {
        public string Name { get; set; }
        public bool AutoHeight { get; set; } = true;
        public event EventHandler EditValueChanged;
        internal void RaiseEditValueChanged(object sender) { EditValueChanged?.Invoke(sender, EventArgs.Empty); }
        /// <summary>
        /// BeginInit and EndInit are empty in this stub, whereas in DevExpress they hold back the
        /// repository item's updates during initialization and apply them when it ends.
        /// </summary>
        public void BeginInit() { }
        public void EndInit() { }
    }

    /// <summary>A check box editor: columns using it show a check box cell.</summary>
    public class RepositoryItemCheckEdit : RepositoryItem { }

    public class RepositoryItemCollection : System.Collections.ObjectModel.Collection<RepositoryItem>
    {
        public void AddRange(RepositoryItem[] items) { foreach (var i in items) Add(i); }
    }
}

namespace DevExpress.XtraEditors.Container
{
    /// <summary>A control that holds the editors its cells use.</summary>
    public class EditorContainer : UserControl
    {
        public DevExpress.XtraEditors.Repository.RepositoryItemCollection RepositoryItems { get; } = new DevExpress.XtraEditors.Repository.RepositoryItemCollection();
    }
}

namespace DevExpress.XtraGrid
{
    public enum ColumnSortMode { Default = 0, Value = 1, DisplayText = 2 }
}

namespace DevExpress.XtraGrid.Views.Base
{
    using DevExpress.Utils;
    using DevExpress.XtraGrid.Columns;

    public class RowCellCustomDrawEventArgs : EventArgs
    {
        public RowCellCustomDrawEventArgs(GraphicsCache cache, Rectangle bounds, AppearanceObject appearance, int rowhandle, GridColumn column)
        {
            Cache = cache; Bounds = bounds; Appearance = appearance; RowHandle = rowhandle; Column = column;
        }
        public GraphicsCache Cache { get; private set; }
        public Graphics Graphics { get { return Cache.Graphics; } }
        public Rectangle Bounds { get; private set; }
        public AppearanceObject Appearance { get; private set; }
        public int RowHandle { get; private set; }
        public GridColumn Column { get; private set; }
        public bool Handled { get; set; }
    }
    public delegate void RowCellCustomDrawEventHandler(object sender, RowCellCustomDrawEventArgs e);

    public class CustomColumnDataEventArgs : EventArgs
    {
        public CustomColumnDataEventArgs(GridColumn column, int listindex, object row, object value, bool isget)
        {
            Column = column; ListSourceRowIndex = listindex; Row = row; Value = value; IsGetData = isget;
        }
        public GridColumn Column { get; private set; }
        public int ListSourceRowIndex { get; private set; }
        public object Row { get; private set; }
        public object Value { get; set; }
        public bool IsGetData { get; private set; }
        public bool IsSetData { get { return !IsGetData; } }
    }
    public delegate void CustomColumnDataEventHandler(object sender, CustomColumnDataEventArgs e);

    public class FocusedRowChangedEventArgs : EventArgs
    {
        public FocusedRowChangedEventArgs(int prev, int focused) { PrevFocusedRowHandle = prev; FocusedRowHandle = focused; }
        public int PrevFocusedRowHandle { get; private set; }
        public int FocusedRowHandle { get; private set; }
    }
    public delegate void FocusedRowChangedEventHandler(object sender, FocusedRowChangedEventArgs e);

    /// <summary>Base of the views a grid control shows.</summary>
    public abstract class BaseView : System.ComponentModel.Component, System.ComponentModel.ISupportInitialize
    {
        public string Name { get; set; }
        /// <summary>
        /// Both methods are empty in this stub, whereas in DevExpress a view's BeginInit and
        /// EndInit defer its updates until initialization ends.
        /// </summary>
        public virtual void BeginInit() { }
        public virtual void EndInit() { }
    }

    public class ColumnViewOptionsFind
    {
        internal Action Changed;
        private bool m_AlwaysVisible;
        public bool AllowFindPanel { get; set; } = true;
        public bool AlwaysVisible { get { return m_AlwaysVisible; } set { m_AlwaysVisible = value; Changed?.Invoke(); } }
        public bool ShowCloseButton { get; set; } = true;
    }
    public class OptionsCustomizationClass { public bool AllowGroup { get; set; } = true; }
    public class OptionsDetailClass { public bool EnableMasterViewMode { get; set; } = true; }
    public class OptionsLayoutClass { public bool StoreDataSettings { get; set; } = true; }
    public class OptionsNavigationClass { public bool UseTabKey { get; set; } = true; }
    public class OptionsViewClass
    {
        public bool ColumnAutoWidth { get; set; } = true;
        public bool ShowGroupPanel { get; set; } = true;
        public bool ShowIndicator { get; set; } = true;
    }
    public class ViewAppearances
    {
        public AppearanceObject Empty { get; } = new AppearanceObject();
        public AppearanceObject EvenRow { get; } = new AppearanceObject();
        public AppearanceObject OddRow { get; } = new AppearanceObject();
    }
}

namespace DevExpress.XtraGrid.Views.Grid.ViewInfo
{
    public class GridHitInfo
    {
        public GridHitInfo(int rowhandle, bool indatarow) { RowHandle = rowhandle; InDataRow = indatarow; }
        public int RowHandle { get; private set; }
        public bool InDataRow { get; private set; }
    }
}
