// Stand-in for LidorSystems.IntegralUI (the outside tree list view product used by 015): nodes,
// sub-items, columns and their collections. Written from 015's calls only.
using System.Collections;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Windows.Forms;
using LidorSystems.IntegralUI.Lists.Collections;
using LidorSystems.IntegralUI.Lists.Style;

namespace LidorSystems.IntegralUI.Lists
{
    /// <summary>One row of the tree; its sub-items are its cells, by column index.</summary>
    public class TreeListViewNode
    {
        private bool _visible = true;
        private bool _expanded;
        private string _text;
        internal TreeListView Owner;
        internal int Top = -1;
        internal int Level;

        public TreeListViewNode()
        {
            Enabled = true;
            StyleFromParent = true;
            StateImageIndex = -1;
            Nodes = new TreeListViewNodeCollection(this);
            SubItems = new TreeListViewSubItemCollection(this);
        }

        public string Text { get { return _text; } set { _text = value; Changed(); } }
        public object Tag { get; set; }
        public string Key { get; set; }
        public string SortTag { get; set; }
        public int StateImageIndex { get; set; }
        public bool StyleFromParent { get; set; }
        public bool Enabled { get; set; }
        public ContextMenuStrip ContextMenu { get; set; }
        public ListItemFormatStyle FormatStyle { get; set; }
        public TreeListViewNodeCollection Nodes { get; private set; }
        public TreeListViewSubItemCollection SubItems { get; private set; }
        public TreeListViewNode Parent { get; internal set; }

        public bool Visible { get { return _visible; } set { _visible = value; Changed(); } }
        public bool IsExpanded { get { return _expanded; } }

        /// <summary>The tree list view the node is shown in, or null while it is not added.</summary>
        public TreeListView TreeListView { get { return Parent != null ? Parent.TreeListView : Owner; } }

        /// <summary>The siblings' collection that holds the node.</summary>
        internal Collection<TreeListViewNode> Siblings
        {
            get { return Parent != null ? Parent.Nodes : (Owner != null ? Owner.Nodes : null); }
        }

        public TreeListViewNode PrevNode
        {
            get
            {
                var siblings = Siblings;
                int index = siblings == null ? -1 : siblings.IndexOf(this);
                return index > 0 ? siblings[index - 1] : null;
            }
        }

        /// <summary>Row rectangle in content coordinates (before scrolling).</summary>
        public Rectangle Bounds
        {
            get
            {
                var view = TreeListView;
                int height = view != null ? view.RowHeight : TreeListView.DefaultRowHeight;
                return new Rectangle(0, Top < 0 ? 0 : Top, view != null ? view.ColumnsWidth : 0, height);
            }
        }

        /// <summary>The expand button's rectangle; empty when the node has no child to show.</summary>
        public RectangleF ExpandButtonRect
        {
            get
            {
                var view = TreeListView;
                if (view == null || Top < 0 || !HasVisibleChildren) return RectangleF.Empty;
                return new RectangleF(view.Indent(this) - 14, Top + (view.RowHeight - 9) / 2, 9, 9);
            }
        }

        /// <summary>The state image's rectangle; empty when the node is not shown.</summary>
        public RectangleF StateImageRect
        {
            get
            {
                var view = TreeListView;
                if (view == null || Top < 0) return RectangleF.Empty;
                return new RectangleF(view.Indent(this), Top + (view.RowHeight - 16) / 2, 16, 16);
            }
        }

        internal bool HasVisibleChildren
        {
            get
            {
                foreach (TreeListViewNode node in Nodes) if (node.Visible) return true;
                return false;
            }
        }

        public void Expand()
        {
            if (_expanded) return;
            _expanded = true;
            Changed();
            var view = TreeListView;
            if (view != null) view.RaiseAfterExpand(this);
        }

        public void Collapse()
        {
            if (!_expanded) return;
            _expanded = false;
            Changed();
            var view = TreeListView;
            if (view != null) view.RaiseAfterCollapse(this);
        }

        /// <summary>Collapses the node and every descendant.</summary>
        public void CollapseAll()
        {
            foreach (TreeListViewNode node in Nodes) node.CollapseAll();
            Collapse();
        }

        internal void Changed()
        {
            var view = TreeListView;
            if (view != null) view.ContentChanged();
        }
    }

    /// <summary>One cell of a node: text, rich text, an image or hosted controls.</summary>
    public class TreeListViewSubItem
    {
        private string _text;
        private string _content;
        internal TreeListViewNode Node;

        public TreeListViewSubItem()
        {
            StyleFromParent = true;
            ImageIndex = -1;
            NormalStyle = new ListItemFormatStyle();
            SelectedStyle = new ListItemFormatStyle();
            HoverStyle = new ListItemFormatStyle();
            Controls = new ArrayList();
        }

        public string Text { get { return _text; } set { _text = value; if (Node != null) Node.Changed(); } }
        /// <summary>Rich text: a small markup of div and img index='n' tags around the text.</summary>
        public string Content { get { return _content; } set { _content = value; if (Node != null) Node.Changed(); } }
        public object SortTag { get; set; }
        public int ImageIndex { get; set; }
        public Image ControlImage { get; set; }
        public string TagString { get; set; }
        public bool StyleFromParent { get; set; }
        public ContextMenuStrip ContextMenu { get; set; }
        public ListItemFormatStyle NormalStyle { get; private set; }
        public ListItemFormatStyle SelectedStyle { get; private set; }
        public ListItemFormatStyle HoverStyle { get; private set; }
        /// <summary>Controls shown in the cell (a Control-type column).</summary>
        public ArrayList Controls { get; private set; }

        public int Index { get { return Node == null ? -1 : Node.SubItems.IndexOf(this); } }

        /// <summary>Cell rectangle in content coordinates (before scrolling).</summary>
        public Rectangle Bounds
        {
            get
            {
                var view = Node == null ? null : Node.TreeListView;
                if (view == null) return Rectangle.Empty;
                var row = Node.Bounds;
                Rectangle cell = view.ColumnSpan(Index);
                return new Rectangle(cell.X, row.Y, cell.Width, row.Height);
            }
        }
    }

    /// <summary>One column: header text, width and what its cells hold.</summary>
    public class TreeListViewColumn
    {
        private int _width = 100;
        private bool _visible = true;
        internal TreeListView Owner;

        public TreeListViewColumn()
        {
            StyleFromParent = true;
            FormatStyle = new ListItemFormatStyle();
        }

        public ColumnContentType ContentType { get; set; }
        public string HeaderText { get; set; }
        public string FooterText { get; set; }
        public bool StyleFromParent { get; set; }
        public ListItemFormatStyle FormatStyle { get; private set; }
        /// <summary>
        /// This stub stores the visibility but never reads it, so a cell's control is shown
        /// whenever its row and column are shown. IntegralUI uses this setting to show the control
        /// only on mouse-over or when selected.
        /// </summary>
        public ContentControlVisibility ContentControlVisibility { get; set; }

        public int Width
        {
            get { return _width; }
            set
            {
                _width = value;
                if (Owner != null) Owner.RaiseColumnResized(this);
            }
        }

        public bool Visible
        {
            get { return _visible; }
            set { _visible = value; if (Owner != null) Owner.ContentChanged(); }
        }

        /// <summary>Header rectangle of the column.</summary>
        public RectangleF HeaderRect
        {
            get
            {
                if (Owner == null) return RectangleF.Empty;
                Rectangle span = Owner.ColumnSpan(Owner.Columns.IndexOf(this));
                return new RectangleF(span.X, 0, span.Width, Owner.HeaderHeight);
            }
        }
    }
}

namespace LidorSystems.IntegralUI.Lists.Collections
{
    /// <summary>Child nodes of a node or the root nodes of a view.</summary>
    public class TreeListViewNodeCollection : Collection<TreeListViewNode>
    {
        private readonly TreeListViewNode _parent;
        private readonly TreeListView _view;

        internal TreeListViewNodeCollection(TreeListViewNode parent) { _parent = parent; }
        internal TreeListViewNodeCollection(TreeListView view) { _view = view; }

        /// <summary>The node with the given key, or null.</summary>
        public TreeListViewNode this[string key]
        {
            get
            {
                foreach (TreeListViewNode node in this) if (node.Key == key) return node;
                return null;
            }
        }

        protected override void InsertItem(int index, TreeListViewNode item)
        {
            item.Parent = _parent;
            item.Owner = _view;
            base.InsertItem(index, item);
            item.Changed();
        }

        protected override void SetItem(int index, TreeListViewNode item)
        {
            Detach(this[index]);
            item.Parent = _parent;
            item.Owner = _view;
            base.SetItem(index, item);
            item.Changed();
        }

        protected override void RemoveItem(int index)
        {
            var node = this[index];
            base.RemoveItem(index);
            Detach(node);
        }

        protected override void ClearItems()
        {
            var nodes = new TreeListViewNode[Count];
            CopyTo(nodes, 0);
            base.ClearItems();
            foreach (var node in nodes) Detach(node);
        }

        private void Detach(TreeListViewNode node)
        {
            var view = node.TreeListView;
            node.Parent = null;
            node.Owner = null;
            if (view != null) view.ContentChanged();
        }
    }

    /// <summary>The cells of a node.</summary>
    public class TreeListViewSubItemCollection : Collection<TreeListViewSubItem>
    {
        private readonly TreeListViewNode _node;

        internal TreeListViewSubItemCollection(TreeListViewNode node) { _node = node; }

        protected override void InsertItem(int index, TreeListViewSubItem item)
        {
            item.Node = _node;
            base.InsertItem(index, item);
            _node.Changed();
        }

        protected override void ClearItems()
        {
            foreach (var item in this) item.Node = null;
            base.ClearItems();
            _node.Changed();
        }
    }

    /// <summary>The columns of a view, in display order.</summary>
    public class TreeListViewColumnCollection : CollectionBase
    {
        private readonly TreeListView _view;

        internal TreeListViewColumnCollection(TreeListView view) { _view = view; }

        public TreeListViewColumn this[int index] { get { return (TreeListViewColumn)List[index]; } }

        public int Add(TreeListViewColumn column) { return List.Add(column); }

        public int IndexOf(TreeListViewColumn column) { return List.IndexOf(column); }

        protected override void OnInsertComplete(int index, object value)
        {
            ((TreeListViewColumn)value).Owner = _view;
            _view.ContentChanged();
        }

        protected override void OnClearComplete() { _view.ContentChanged(); }
    }
}
