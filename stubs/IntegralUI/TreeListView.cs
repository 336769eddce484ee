// Stand-in for LidorSystems.IntegralUI (the outside tree list view product used by 015): the tree
// list view control, drawn on a plain WinForms panel. Written from 015's calls only.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using LidorSystems.IntegralUI.Lists.Collections;
using LidorSystems.IntegralUI.Style;

namespace LidorSystems.IntegralUI.Lists
{
    /// <summary>
    /// A tree with columns: each node is a row, its sub-items are the cells. Rows are drawn on
    /// <see cref="ContentPanel"/>, which also holds the controls of Control-type cells.
    /// </summary>
    public class TreeListView : Control, ISupportInitialize
    {
        internal const int DefaultRowHeight = 22;
        private const int LevelIndent = 16;
        private static readonly Regex ImageTag = new Regex("<img index='(-?\\d+)'>", RegexOptions.IgnoreCase);
        private static readonly Regex Tag = new Regex("<[^>]*>");

        protected Point scrollPos;
        protected VScrollBar vScroll;
        protected HScrollBar hScroll;
        private readonly ContentArea _content;
        private readonly List<TreeListViewNode> _shown = new List<TreeListViewNode>();
        private readonly HashSet<Control> _hosted = new HashSet<Control>();
        private int _suspendUpdate;
        private int _suspendPaint;
        private TreeListViewNode _focusedNode;
        private Point _mouse = new Point(-1, -1);
        private TreeListViewColumn _resizing;
        private int _resizeStartX;
        private int _resizeStartWidth;

        public TreeListView()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
            Nodes = new TreeListViewNodeCollection(this);
            Columns = new TreeListViewColumnCollection(this);
            FlatNodes = new FlatNodeLookup(this);
            FormatStyle = new ControlFormatStyle();
            Header = true;
            NodeSpacing = 1;
            ShowStateImages = true;
            ImageIndex = -1;
            SelectedImageIndex = -1;
            BackColor = SystemColors.Window;
            vScroll = new VScrollBar { Dock = DockStyle.Right, Visible = false };
            hScroll = new HScrollBar { Dock = DockStyle.Bottom, Visible = false };
            vScroll.ValueChanged += (s, e) => { scrollPos.Y = vScroll.Value; ScrollChanged(); };
            hScroll.ValueChanged += (s, e) => { scrollPos.X = hScroll.Value; ScrollChanged(); };
            _content = new ContentArea(this);
            Controls.Add(_content);
            Controls.Add(vScroll);
            Controls.Add(hScroll);
        }

        /// <summary>Registers a licence key. The stand-in holds no licence, so nothing is granted.</summary>
        public static bool License(string key)
        {
            return false;
        }

        public event EventHandler<ObjectEventArgs> AfterExpand;
        public event EventHandler<ObjectEventArgs> AfterCollapse;
        public event EventHandler<ObjectEventArgs> ColumnResized;
        public event EventHandler<ObjectClickEventArgs> ColumnClick;
        public event EventHandler ScrollPosChanged;

        public TreeListViewNodeCollection Nodes { get; private set; }
        public TreeListViewColumnCollection Columns { get; private set; }
        /// <summary>All nodes at every level, looked up by key.</summary>
        public FlatNodeLookup FlatNodes { get; private set; }
        public ControlFormatStyle FormatStyle { get; private set; }
        /// <summary>The panel that shows the rows and holds the cells' controls.</summary>
        public Panel ContentPanel { get { return _content; } }
        public TreeListViewColumn ExpandingColumn { get; set; }
        public WatermarkImage WatermarkImage { get; set; }
        /// <summary>
        /// VisualStyle, UseTheme and UseThemeForSubItems are only stored in this stub, which always
        /// paints in system colours. IntegralUI changes how it draws the control from these
        /// settings.
        /// </summary>
        public VisualStyle VisualStyle { get; set; }
        public ScrollMode ScrollMode { get; set; }
        public bool UseTheme { get; set; }
        public bool UseThemeForSubItems { get; set; }
        /// <summary>
        /// ShowToolTips is only stored in this stub, which shows no tool tips. IntegralUI shows
        /// tool tips when this is set.
        /// </summary>
        public bool ShowToolTips { get; set; }
        public bool ShowStateImages { get; set; }
        public bool PreserveVisibility { get; set; }
        /// <summary>
        /// Footer is only stored in this stub, and FooterText is never drawn. IntegralUI shows a
        /// footer row when this is set.
        /// </summary>
        public bool Footer { get; set; }
        public bool Header { get; set; }
        public int NodeSpacing { get; set; }
        public int ImageIndex { get; set; }
        public int SelectedImageIndex { get; set; }
        public ImageList ImageList { get; set; }
        public ImageList StateImageList { get; set; }
        public SortOrder Sorting { get; set; }
        protected bool DesignOnly { get { return DesignMode; } }

        public TreeListViewNode FocusedNode
        {
            get { return _focusedNode; }
            set { _focusedNode = value; EnsureVisible(value); _content.Invalidate(); }
        }

        internal int RowHeight { get { return Math.Max(DefaultRowHeight, Font.Height + 8); } }
        internal int HeaderHeight { get { return Header ? Font.Height + 8 : 0; } }

        internal int ColumnsWidth
        {
            get
            {
                int width = 0;
                foreach (TreeListViewColumn column in Columns) if (column.Visible) width += column.Width;
                return width;
            }
        }

        public void BeginInit() { }
        public void EndInit() { }

        public void SuspendUpdate() { _suspendUpdate++; }
        /// <summary>
        /// This stub ignores the invalidate argument, so both overloads only count nesting.
        /// ResumeUpdate always lays out and repaints once the count reaches zero, whereas
        /// IntegralUI honours the argument.
        /// </summary>
        public void SuspendUpdate(bool invalidate) { SuspendUpdate(); }
        public void ResumeUpdate() { ResumeUpdate(true); }
        public void ResumeUpdate(bool invalidate)
        {
            if (_suspendUpdate > 0) _suspendUpdate--;
            if (_suspendUpdate == 0) ContentChanged();
        }
        public void SuspendPaint() { _suspendPaint++; }
        public void ResumePaint()
        {
            if (_suspendPaint > 0) _suspendPaint--;
            if (_suspendPaint == 0) Invalidate(true);
        }

        public Point GetScrollPos() { return scrollPos; }

        /// <summary>The rows' area in client coordinates.</summary>
        public Rectangle GetClientArea()
        {
            return new Rectangle(0, HeaderHeight, _content.Width, _content.Height);
        }

        public TreeListViewNode GetHoverNode() { return NodeAt(_mouse.Y); }

        public TreeListViewSubItem GetHoverSubItem()
        {
            var node = GetHoverNode();
            if (node == null) return null;
            int index = ColumnAt(_mouse.X);
            return index >= 0 && index < node.SubItems.Count ? node.SubItems[index] : null;
        }

        /// <summary>Sorts the root nodes by their sort tags in the order of <see cref="Sorting"/>.</summary>
        public void Sort()
        {
            if (Sorting == SortOrder.None) return;
            var nodes = new List<TreeListViewNode>(Nodes);
            nodes.Sort((a, b) => string.CompareOrdinal(Convert.ToString(a.SortTag ?? a.Text), Convert.ToString(b.SortTag ?? b.Text)));
            if (Sorting == SortOrder.Descending) nodes.Reverse();
            SuspendUpdate();
            for (int i = 0; i < nodes.Count; i++)
            {
                if (Nodes.IndexOf(nodes[i]) != i)
                {
                    Nodes.Remove(nodes[i]);
                    Nodes.Insert(i, nodes[i]);
                }
            }
            ResumeUpdate();
        }

        /// <summary>The column's cell span in content coordinates; hidden columns are empty.</summary>
        internal Rectangle ColumnSpan(int index)
        {
            int x = 0;
            for (int i = 0; i < Columns.Count; i++)
            {
                var column = Columns[i];
                if (!column.Visible) { if (i == index) return new Rectangle(x, 0, 0, 0); continue; }
                if (i == index) return new Rectangle(x, 0, column.Width, RowHeight);
                x += column.Width;
            }
            return Rectangle.Empty;
        }

        /// <summary>Left edge of the node's text in the expanding column.</summary>
        internal int Indent(TreeListViewNode node)
        {
            int column = ExpandingColumn != null ? Columns.IndexOf(ExpandingColumn) : 0;
            return ColumnSpan(Math.Max(column, 0)).X + 4 + (node.Level + 1) * LevelIndent;
        }

        internal void RaiseAfterExpand(TreeListViewNode node)
        {
            var handler = AfterExpand;
            if (handler != null) handler(this, new ObjectEventArgs(node));
        }

        internal void RaiseAfterCollapse(TreeListViewNode node)
        {
            var handler = AfterCollapse;
            if (handler != null) handler(this, new ObjectEventArgs(node));
        }

        internal void RaiseColumnResized(TreeListViewColumn column)
        {
            ContentChanged();
            var handler = ColumnResized;
            if (handler != null) handler(this, new ObjectEventArgs(column));
        }

        /// <summary>Lays the rows out again after a change, unless updates are suspended.</summary>
        internal void ContentChanged()
        {
            if (_suspendUpdate > 0) return;
            LayoutRows();
            Invalidate();
            _content.Invalidate();
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);
            if (_content == null) return;
            int header = HeaderHeight;
            int width = ClientSize.Width - (vScroll.Visible ? vScroll.Width : 0);
            int height = ClientSize.Height - header - (hScroll.Visible ? hScroll.Height : 0);
            _content.SetBounds(0, header, Math.Max(width, 0), Math.Max(height, 0));
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            if (_content != null) ContentChanged();
        }

        /// <summary>Places every shown node, the scroll bars and the cells' controls.</summary>
        private void LayoutRows()
        {
            _shown.Clear();
            int top = HeaderHeight;
            Place(Nodes, 0, true, ref top);
            int contentHeight = top - HeaderHeight;
            int viewHeight = ClientSize.Height - HeaderHeight;
            vScroll.Visible = contentHeight > viewHeight && viewHeight > 0;
            hScroll.Visible = ColumnsWidth > ClientSize.Width && ClientSize.Width > 0;
            if (vScroll.Visible)
            {
                vScroll.Maximum = contentHeight;
                vScroll.LargeChange = Math.Max(viewHeight, 1);
                vScroll.SmallChange = RowHeight;
            }
            else if (scrollPos.Y != 0) { scrollPos.Y = 0; vScroll.Value = 0; }
            if (hScroll.Visible)
            {
                hScroll.Maximum = ColumnsWidth;
                hScroll.LargeChange = Math.Max(ClientSize.Width, 1);
            }
            else if (scrollPos.X != 0) { scrollPos.X = 0; hScroll.Value = 0; }
            PerformLayout();
            PlaceControls();
        }

        private void Place(IEnumerable<TreeListViewNode> nodes, int level, bool shown, ref int top)
        {
            foreach (var node in nodes)
            {
                node.Level = level;
                bool isShown = shown && node.Visible;
                node.Top = isShown ? top : -1;
                if (isShown)
                {
                    _shown.Add(node);
                    top += RowHeight + NodeSpacing;
                }
                Place(node.Nodes, level + 1, isShown && node.IsExpanded, ref top);
            }
        }

        /// <summary>Shows each cell control over its cell while its row and column are shown.</summary>
        private void PlaceControls()
        {
            var present = new HashSet<Control>();
            foreach (var node in _shown)
            {
                for (int i = 0; i < node.SubItems.Count && i < Columns.Count; i++)
                {
                    var subItem = node.SubItems[i];
                    if (subItem.Controls.Count == 0 || !Columns[i].Visible) continue;
                    var control = subItem.Controls[0] as Control;
                    if (control == null) continue;
                    var bounds = subItem.Bounds;
                    bounds.Offset(-scrollPos.X, -scrollPos.Y - HeaderHeight);
                    bounds.Inflate(-1, -1);
                    if (control.Parent != _content) _content.Controls.Add(control);
                    control.Bounds = bounds;
                    control.Visible = true;
                    present.Add(control);
                }
            }
            foreach (var control in new List<Control>(_hosted))
            {
                if (!present.Contains(control))
                {
                    control.Visible = false;
                    if (control.Parent == _content && !IsHosted(control)) _content.Controls.Remove(control);
                }
            }
            _hosted.Clear();
            _hosted.UnionWith(present);
        }

        private bool IsHosted(Control control)
        {
            foreach (var node in AllNodes(Nodes))
                foreach (var subItem in node.SubItems)
                    if (subItem.Controls.Contains(control)) return true;
            return false;
        }

        internal static IEnumerable<TreeListViewNode> AllNodes(IEnumerable<TreeListViewNode> nodes)
        {
            foreach (var node in nodes)
            {
                yield return node;
                foreach (var child in AllNodes(node.Nodes)) yield return child;
            }
        }

        private void ScrollChanged()
        {
            PlaceControls();
            Invalidate();
            _content.Invalidate();
            var handler = ScrollPosChanged;
            if (handler != null) handler(this, EventArgs.Empty);
        }

        private void EnsureVisible(TreeListViewNode node)
        {
            if (node == null || node.Top < 0 || !vScroll.Visible) return;
            int y = node.Top - HeaderHeight;
            if (y < scrollPos.Y) vScroll.Value = Math.Max(y, vScroll.Minimum);
            else if (y + RowHeight > scrollPos.Y + _content.Height)
                vScroll.Value = Math.Min(y + RowHeight - _content.Height, vScroll.Maximum);
        }

        private TreeListViewNode NodeAt(int clientY)
        {
            int y = clientY + scrollPos.Y;
            if (clientY < HeaderHeight) return null;
            foreach (var node in _shown)
                if (y >= node.Top && y < node.Top + RowHeight) return node;
            return null;
        }

        private int ColumnAt(int clientX)
        {
            int x = clientX + scrollPos.X;
            for (int i = 0; i < Columns.Count; i++)
            {
                var span = ColumnSpan(i);
                if (span.Width > 0 && x >= span.X && x < span.Right) return i;
            }
            return -1;
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if ((Focused || _content.Focused) && _focusedNode != null && (keyData == Keys.Down || keyData == Keys.Up))
            {
                int index = _shown.IndexOf(_focusedNode) + (keyData == Keys.Down ? 1 : -1);
                if (index >= 0 && index < _shown.Count) FocusedNode = _shown[index];
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (_suspendPaint > 0 || !Header) return;
            var g = e.Graphics;
            g.FillRectangle(SystemBrushes.Control, 0, 0, ClientSize.Width, HeaderHeight);
            for (int i = 0; i < Columns.Count; i++)
            {
                var column = Columns[i];
                if (!column.Visible) continue;
                var span = ColumnSpan(i);
                var rect = new Rectangle(span.X - scrollPos.X, 0, span.Width, HeaderHeight);
                g.DrawRectangle(SystemPens.ControlDark, rect.X, rect.Y, rect.Width - 1, rect.Height - 1);
                TextRenderer.DrawText(g, column.HeaderText ?? string.Empty, Font, Rectangle.Inflate(rect, -3, 0), SystemColors.ControlText,
                    TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.Left);
            }
        }

        /// <summary>Header: a click raises ColumnClick, dragging a column's right edge resizes it.</summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (e.Y >= HeaderHeight) return;
            for (int i = 0; i < Columns.Count; i++)
            {
                var span = ColumnSpan(i);
                if (span.Width > 0 && Math.Abs(e.X + scrollPos.X - span.Right) <= 3)
                {
                    _resizing = Columns[i];
                    _resizeStartX = e.X;
                    _resizeStartWidth = _resizing.Width;
                    return;
                }
            }
            int index = ColumnAt(e.X);
            var handler = ColumnClick;
            if (index >= 0 && handler != null) handler(this, new ObjectClickEventArgs(Columns[index], e.Button, e.Location));
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            _mouse = e.Location;
            if (_resizing != null && e.Button == MouseButtons.Left)
                _resizing.Width = Math.Max(10, _resizeStartWidth + e.X - _resizeStartX);
            base.OnMouseMove(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            _resizing = null;
            base.OnMouseUp(e);
        }

        /// <summary>Rows: the expand button toggles, a click focuses, a right click opens the cell's menu.</summary>
        private void ContentMouseDown(MouseEventArgs e)
        {
            var point = new Point(e.X, e.Y + HeaderHeight);
            var node = NodeAt(point.Y);
            if (node == null) return;
            var expand = node.ExpandButtonRect;
            var y = point.Y + scrollPos.Y;
            if (expand != RectangleF.Empty && e.X + scrollPos.X >= expand.X - 3 && e.X + scrollPos.X <= expand.Right + 3
                && y >= node.Top && y < node.Top + RowHeight)
            {
                if (node.IsExpanded) node.Collapse(); else node.Expand();
                return;
            }
            FocusedNode = node;
            _content.Focus();
            if (e.Button == MouseButtons.Right)
            {
                int index = ColumnAt(e.X);
                var menu = index >= 0 && index < node.SubItems.Count && node.SubItems[index].ContextMenu != null
                    ? node.SubItems[index].ContextMenu : node.ContextMenu;
                if (menu != null) menu.Show(_content, e.Location);
            }
        }

        private void PaintRows(Graphics g)
        {
            if (_suspendPaint > 0) return;
            if (WatermarkImage != null && WatermarkImage.Image != null) g.DrawImage(WatermarkImage.Image, 0, 0);
            int header = HeaderHeight;
            int expandingColumn = ExpandingColumn != null ? Math.Max(Columns.IndexOf(ExpandingColumn), 0) : 0;
            foreach (var node in _shown)
            {
                int top = node.Top - header - scrollPos.Y;
                if (top + RowHeight < 0 || top > _content.Height) continue;
                if (node == _focusedNode)
                    g.FillRectangle(SystemBrushes.GradientInactiveCaption, 0, top, Math.Max(ColumnsWidth - scrollPos.X, 0), RowHeight);
                for (int i = 0; i < Columns.Count; i++)
                {
                    var column = Columns[i];
                    if (!column.Visible) continue;
                    var span = ColumnSpan(i);
                    var cell = new Rectangle(span.X - scrollPos.X, top, span.Width, RowHeight);
                    g.DrawLine(SystemPens.ControlLight, cell.Left, cell.Bottom, cell.Right, cell.Bottom);
                    if (i == expandingColumn) cell = PaintTreePart(g, node, cell);
                    if (i < node.SubItems.Count) PaintCell(g, node, node.SubItems[i], cell);
                    else if (i == expandingColumn) PaintText(g, node.Text, NodeFont(node), SystemColors.WindowText, cell, -1);
                }
            }
        }

        private Rectangle PaintTreePart(Graphics g, TreeListViewNode node, Rectangle cell)
        {
            int left = Indent(node) - scrollPos.X;
            var expand = node.ExpandButtonRect;
            if (expand != RectangleF.Empty)
            {
                var box = new Rectangle((int)expand.X - scrollPos.X, cell.Y + (RowHeight - 9) / 2, 9, 9);
                g.DrawRectangle(SystemPens.ControlDark, box);
                g.DrawLine(SystemPens.ControlText, box.X + 2, box.Y + 4, box.X + 6, box.Y + 4);
                if (!node.IsExpanded) g.DrawLine(SystemPens.ControlText, box.X + 4, box.Y + 2, box.X + 4, box.Y + 6);
            }
            if (ShowStateImages && StateImageList != null && node.StateImageIndex >= 0 && node.StateImageIndex < StateImageList.Images.Count)
            {
                g.DrawImage(StateImageList.Images[node.StateImageIndex], left, cell.Y + (RowHeight - 16) / 2, 16, 16);
                left += 18;
            }
            return new Rectangle(left, cell.Y, Math.Max(cell.Right - left, 0), cell.Height);
        }

        private void PaintCell(Graphics g, TreeListViewNode node, TreeListViewSubItem subItem, Rectangle cell)
        {
            if (subItem.Controls.Count > 0) return;
            var color = !subItem.StyleFromParent && subItem.NormalStyle.TextColor != Color.Empty
                ? subItem.NormalStyle.TextColor : SystemColors.WindowText;
            string text = subItem.Text;
            int image = subItem.ImageIndex;
            if (subItem.Content != null)
            {
                var match = ImageTag.Match(subItem.Content);
                if (match.Success) image = int.Parse(match.Groups[1].Value);
                text = System.Net.WebUtility.HtmlDecode(Tag.Replace(subItem.Content, string.Empty));
            }
            PaintText(g, text, NodeFont(node), color, cell, image);
        }

        private void PaintText(Graphics g, string text, Font font, Color color, Rectangle cell, int image)
        {
            if (image >= 0 && ImageList != null && image < ImageList.Images.Count)
            {
                g.DrawImage(ImageList.Images[image], cell.X + 2, cell.Y + (RowHeight - 16) / 2, 16, 16);
                cell = new Rectangle(cell.X + 20, cell.Y, Math.Max(cell.Width - 20, 0), cell.Height);
            }
            TextRenderer.DrawText(g, text ?? string.Empty, font, Rectangle.Inflate(cell, -2, 0), color,
                TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.Left | TextFormatFlags.NoPrefix);
        }

        private Font NodeFont(TreeListViewNode node)
        {
            return !node.StyleFromParent && node.FormatStyle != null && node.FormatStyle.Font != null ? node.FormatStyle.Font : Font;
        }

        /// <summary>Looks nodes up by key at every level.</summary>
        public class FlatNodeLookup
        {
            private readonly TreeListView _view;
            internal FlatNodeLookup(TreeListView view) { _view = view; }

            public TreeListViewNode this[string key]
            {
                get
                {
                    foreach (var node in AllNodes(_view.Nodes)) if (node.Key == key) return node;
                    return null;
                }
            }
        }

        /// <summary>The rows' panel: draws the rows and passes the mouse to the view.</summary>
        private sealed class ContentArea : Panel
        {
            private readonly TreeListView _view;

            internal ContentArea(TreeListView view)
            {
                _view = view;
                SetStyle(ControlStyles.SupportsTransparentBackColor | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint | ControlStyles.Selectable, true);
            }

            protected override void OnPaintBackground(PaintEventArgs e)
            {
                e.Graphics.FillRectangle(SystemBrushes.Window, ClientRectangle);
            }

            protected override void OnPaint(PaintEventArgs e)
            {
                base.OnPaint(e);
                _view.PaintRows(e.Graphics);
            }

            protected override void OnMouseDown(MouseEventArgs e)
            {
                base.OnMouseDown(e);
                _view.ContentMouseDown(e);
            }

            protected override void OnMouseMove(MouseEventArgs e)
            {
                base.OnMouseMove(e);
                var args = new MouseEventArgs(e.Button, e.Clicks, e.X, e.Y + Top, e.Delta);
                _view.OnMouseMove(args);
            }

            protected override void OnMouseWheel(MouseEventArgs e)
            {
                base.OnMouseWheel(e);
                if (!_view.vScroll.Visible) return;
                int max = _view.vScroll.Maximum - _view.vScroll.LargeChange + 1;
                _view.vScroll.Value = Math.Max(0, Math.Min(max, _view.vScroll.Value - e.Delta / 120 * _view.RowHeight));
            }
        }
    }
}
