/*
 * Shows a hierarchy of item presenters as a multi-column tree list and keeps it in step with each
 * row's state, device value and help texts. Init stores the infrastructure, presenter group and
 * image list, then builds eight columns in a fixed order. Rebuild clears and refills the nodes
 * recursively, making one TreeListRow per presenter; each node is tagged with its row and keyed by
 * the row id, so event handlers can find it again through FlatNodes. Row state changes hide or
 * show subtrees, with a 250 ms timer batching redraws, and mouse moves drive editor tool tips at
 * once or help-text tool tips after a delay. Rearrange collapses groups so the expanded rows fit
 * the visible height, and Terminate and Dispose undo the event wiring and release the helpers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BasicComponents.BasicDeviceModel.Presentation;
using LidorSystems.IntegralUI;
using LidorSystems.IntegralUI.Lists;
using LidorSystems.IntegralUI.Lists.Collections;
using LidorSystems.IntegralUI.Lists.Style;
using LidorSystems.IntegralUI.Style;
using DradeNia.DDInterpreter;

namespace DradeNia.DDInterpreter.StandardUserInterfaces.Pages
{
    /// <summary>
    /// UserControl wrapping one TreeListViewBugFixed that fills it. Callers must call Init before
    /// Rebuild, Rearrange or any Show property, and Terminate before dropping it.
    /// </summary>
    internal class TreeListControl : UserControl
    {
        /// <summary>
        /// Objects created each time a row's detail popup opens. They pile up here and are disposed
        /// only when the control itself is disposed.
        /// </summary>
        private readonly List<IDisposable> _disposables = new List<IDisposable>();
        private bool _disposed;

        /// <summary>
        /// Chosen in Init. SuppressChildGroups makes FillRecursive skip every presenter that is
        /// itself a group, at any depth.
        /// </summary>
        private TreeListGroupNestingConfiguration _groupNestingConfiguration;

        /// <summary>
        /// Sub item whose help text is waiting for the delayed tool tip. It is reset to null when
        /// the mouse leaves it, so the timer tick then shows nothing.
        /// </summary>
        private TreeListViewSubItem _hoverSubItem;
        private IUserInterfaceInfrastructure _infrastructure;
        /// <summary>
        /// Stays false until the first Rearrange call, so every ComboBoxWorkaround call before that
        /// returns at once. Nothing sets it back to false.
        /// </summary>
        private bool _isComboBoxWorkaroundActive;
        private ItemStateImageList _itemStateImageList;
        private IItemPresenterGroup _presenterGroup;
        /// <summary>
        /// Flat list of every row Fill created, at any depth, so Clear can unhook and terminate
        /// them all without walking the tree.
        /// </summary>
        private IList<TreeListRow> _rows;
        private bool _showBitInfoColumns;
        /// <summary>
        /// InitializeInnerControl reads the show flags for the initial column visibility; of the
        /// four optional column sets, only the default column starts shown.
        /// </summary>
        private bool _showDefaultColumn = true;
        private bool _showMinMaxColumns;
        private bool _showReplicationValueColumn;
        private bool _supportEditing = true;
        private StateMapper _stateMapper;
        /// <summary>
        /// Milliseconds accumulated by the help tool tip timer since it was last reset; see
        /// OnTickTimerInnerControlToolTips.
        /// </summary>
        private int _timerInnerControlToolTipsTimerValue;
        private IContainer components;
        private TreeListViewBugFixed innerTreeList;
        private ToolTip toolTipInnerControl;
        private Timer timerInnerControlToolTips;
        /// <summary>
        /// Restarted on each row visibility change. It resumes the suspended tree update once 250
        /// ms pass without a further change.
        /// </summary>
        private Timer timerEventDecoupler;

        internal TreeListControl()
        {
            // The static License call runs before InitializeComponent constructs the inner tree
            // list.
            TreeListView.License("XXXX-XXXX-XXXX-XXXX-XXXX-XXXX-XXXX-XXXX");

            InitializeComponent();
        }

        /// <summary>
        /// Shortcut for the full Init with editing enabled, no state mapper and the default group
        /// nesting.
        /// </summary>
        internal void Init(IUserInterfaceInfrastructure infrastructure,
            IItemPresenterGroup presenterGroup, ItemStateImageList itemStateImageList)
        {
            Init(infrastructure, presenterGroup, itemStateImageList, true, null, 
                TreeListGroupNestingConfiguration.Default);
        }

        /// <summary>
        /// Every field must be set before InitializeInnerControl runs, because building the columns
        /// reads the image list, the language service and the show flags. Calling Init again
        /// rebuilds the columns and replaces _rows with an empty list.
        /// </summary>
        internal void Init(IUserInterfaceInfrastructure infrastructure,
            IItemPresenterGroup presenterGroup, ItemStateImageList itemStateImageList,
            bool supportEditing, StateMapper stateMapper, TreeListGroupNestingConfiguration groupNestingConfiguration)
        {
            _supportEditing = supportEditing;
            _stateMapper = stateMapper;
            _groupNestingConfiguration = groupNestingConfiguration;
            _infrastructure = infrastructure;
            _presenterGroup = presenterGroup;
            _itemStateImageList = itemStateImageList;
            _rows = new List<TreeListRow>();
            InitializeInnerControl();
        }

        /// <summary>
        /// Fits the tree to its current height, then switches on the combo box workaround and
        /// applies it once. Layout and painting are suspended while nodes collapse, so the list is
        /// not redrawn for each group.
        /// </summary>
        internal void Rearrange()
        {
            innerTreeList.SuspendLayout();
            innerTreeList.SuspendPaint();

            // All groups should be collapsed, until all sub ItemTreeListViewItems fit into the ItemTreeListView.
            CollapseNodesForBestFit(innerTreeList);

            innerTreeList.ResumeLayout();
            innerTreeList.ResumePaint();

            // The flag is set before the call, so this first call already applies the selection
            // fix.
            _isComboBoxWorkaroundActive = true;
            ComboBoxWorkaround();
        }

        // Clear all data, and fill it again.
        internal void Rebuild()
        {
            // Fill adds every node visible and expanded. Updates stay suspended across Clear and
            // Fill, so the list is not redrawn for each node.
            innerTreeList.SuspendUpdate(false);
            Clear();
            Fill();
            innerTreeList.ResumeUpdate(false);

            innerTreeList.SuspendUpdate(false);
            // This seems to be weird at first glance, but it works!
            // first, everything but the outer nodes is invisible, this updates the tree
            foreach (TreeListViewNode node in innerTreeList.Nodes)
            {
                // HideSubTree then ShowSubTree on each root leaves visible only nodes whose row
                // state is not NotEditable and whose ancestors are all visible. ShowSubTree alone
                // would stop at nodes that are already visible and never reach their children.
                HideSubTree(node);
                ShowSubTree(node);
            }
            innerTreeList.ResumeUpdate(false);
        }

        internal bool ShowBitInfoColumns
        {
            get { return _showBitInfoColumns; }

            set
            {
                _showBitInfoColumns = value;
                innerTreeList.SuspendUpdate();
                // Columns 6 and 7 hold bit offset and bit length. The indices rely on the column
                // order built in InitializeInnerControl, so this setter needs Init to have run.
                innerTreeList.Columns[6].Visible = _showBitInfoColumns;
                innerTreeList.Columns[7].Visible = _showBitInfoColumns;
                innerTreeList.ResumeUpdate();
            }
        }
        internal bool ShowDefaultColumn
        {
            get { return _showDefaultColumn; }

            set
            {
                _showDefaultColumn = value;
                innerTreeList.SuspendUpdate();
                // Column 3 is the default value, both in the column order and in the sub item
                // order that Fill uses.
                innerTreeList.Columns[3].Visible = _showDefaultColumn;
                innerTreeList.ResumeUpdate();
            }
        }

        internal bool ShowMinMaxColumns
        {
            get { return _showMinMaxColumns; }

            set
            {
                _showMinMaxColumns = value;
                innerTreeList.SuspendUpdate();
                // Columns 4 and 5 are minimum and maximum.
                innerTreeList.Columns[4].Visible = _showMinMaxColumns;
                innerTreeList.Columns[5].Visible = _showMinMaxColumns;
                innerTreeList.ResumeUpdate();
            }
        }

        internal bool ShowReplicationValueColumn
        {
            get { return _showReplicationValueColumn; }
            set
            {
                _showReplicationValueColumn = value;
                innerTreeList.SuspendUpdate();
                // Column 2 is the device replication value, which
                // OnItemDeviceReplicationValueChanged also updates live.
                innerTreeList.Columns[2].Visible = _showReplicationValueColumn;
                innerTreeList.ResumeUpdate();
            }
        }

        /// <summary>
        /// Clear needs _infrastructure for logging, so it runs before the references are dropped.
        /// After this, the handlers that log check _infrastructure for null.
        /// </summary>
        internal void Terminate()
        {
            Clear();
            TerminateInnerControl();
            _itemStateImageList = null;
            _presenterGroup = null;
            _infrastructure = null;
        }

        /// <summary>
        /// The _disposed flag makes a second call skip the component and popup disposal, while
        /// base.Dispose is still called each time. The timers and the tool tip were created with
        /// components as their container, so disposing it disposes them.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if(!_disposed)
            {
                if(disposing)
                {
                    if(components != null)
                    {
                        components.Dispose();
                    }

                    foreach (IDisposable disposable in _disposables)
                    {
                        disposable.Dispose();
                    }

                    _disposables.Clear();
                }

                _disposed = true;
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Called on every row state change. A node under a hidden ancestor is left alone, because
        /// ShowSubTree re-evaluates it whenever that ancestor is shown.
        /// </summary>
        private void AdjustSubtreeVisibility(TreeListViewNode node)
        {
            if (!IsParentTreeVisible(node))
            {
                return;
            }

            var row = (TreeListRow)node.Tag;

            bool nodeIsVisible = node.Visible;
            // True when the row's state allows display, meaning any state except NotEditable. A
            // mismatch with node.Visible means the subtree must change.
            bool rowVisibilityChanged = row.State != ItemState.NotEditable;

            if (nodeIsVisible != rowVisibilityChanged)
            {
                // make sure no events get fired to keyboard controls (combo boxes, etc.)
                if (!timerEventDecoupler.Enabled)
                {
                    // First change of a burst: start the timer and suspend updates once;
                    // OnTickTimerEventDecoupler resumes them.
                    timerEventDecoupler.Enabled = true;
                    innerTreeList.SuspendUpdate();
                }
                else
                {
                    // The timer is already running, and toggling Enabled restarts its 250 ms
                    // countdown. For example, three changes 100 ms apart resume updates 250 ms
                    // after the third, with one suspend and one resume in total.
                    timerEventDecoupler.Enabled = false;
                    timerEventDecoupler.Enabled = true;
                }

                if (rowVisibilityChanged)
                {
                    ShowSubTree(node);
                }
                else
                {
                    HideSubTree(node);
                }
            }
        }

        /// <summary>
        /// Unhooks every handler Fill attached to each row and its editor, and clears the editor
        /// Tag so OnMouseMoveEditorControl no longer finds a row. Exceptions are logged through
        /// _infrastructure, so Init must have run.
        /// </summary>
        private void Clear()
        {
            try
            {
                foreach (var row in _rows)
                {
                    var editor = row.Editor as IEditor;

                    if (editor != null)
                    {
                        editor.EditorTextChanged -= OnRowEditorTextChanged;

                        var editorControl = editor as Control;
                        if (editorControl != null)
                        {
                            editorControl.MouseMove -= OnMouseMoveEditorControl;
                            editorControl.Tag = null;
                        }
                    }

                    row.StateChanged -= OnRowStateChanged;
                    row.ItemDeviceReplicationValueChanged -= OnItemDeviceReplicationValueChanged;
                    row.Terminate();
                }

                // Rows are cleared before the nodes. The nodes' Tags still point to the old rows
                // until the node collection is cleared.
                _rows.Clear();
                innerTreeList.Nodes.Clear();
            }
            catch (Exception e)
            {
                _infrastructure.LoggingService.LogException(e, GetType().FullName);
            }
        }

        /// <summary>
        /// Computes how much height is left for non-root rows, then collapses each group that
        /// CollapseUntilMaxHeightFits returns. Example: a display height of 400 with a 20 pixel
        /// header leaves 400 − 20 − 21 = 359; three visible 20 pixel roots take 3 × 21 = 63,
        /// leaving 296.
        /// </summary>
        private void CollapseNodesForBestFit(TreeListView treeListView)
        {
            int remainingHeightForSubItems = treeListView.DisplayRectangle.Height;

            // If Header is displayed, subtract the height of the header
            int headerHeight = 0;
            if (treeListView.Header && treeListView.Columns.Count > 0)
            {
                headerHeight = (int)treeListView.Columns[0].HeaderRect.Height;
            }

            // Now subtract the height of the footer.
            headerHeight += 17 + 2 + 2; // 17: Footer, 2: Border at top, 2: Padding
            remainingHeightForSubItems -= headerHeight;

            // Subtract the height of each RootNode separately, because spacing can't be predicted.
            foreach (TreeListViewNode item in treeListView.Nodes)
            {
                // Each visible row costs its bounds height plus one pixel of spacing, the same
                // rule that is used for child rows.
                if (item.Visible)
                    remainingHeightForSubItems -= item.Bounds.Height + 1;
            }

            // Seek for the last level, on which all ItemTreeListViewItems fit, and collapse each group on this level.
            var collapsedNodes = CollapseUntilMaxHeightFits(treeListView.Nodes, ref remainingHeightForSubItems);

            foreach (TreeListViewNode item in collapsedNodes)
            {
                item.CollapseAll();
            }
        }

        // Recursive method, which collapses groups, until all nodes fit into list view
        // remainingHeightForSubItems gets decreased depending on subitems that fit into given space
        private IEnumerable<TreeListViewNode> CollapseUntilMaxHeightFits(TreeListViewNodeCollection treeListViewNodes,
            ref int remainingHeightForSubItems)
        {
            // Walks one level of groups while height remains. A group whose children fit, at each
            // child's height plus one, is charged and searched one level deeper; the first group
            // that does not fit sets the budget to -1 and is returned. Continuing with 296: a
            // group of five 20 pixel children costs 105 and leaves 191, then a group of ten costs
            // 210, does not fit and is collapsed.
            var collapsedNodes = new List<TreeListViewNode>();

            if (remainingHeightForSubItems > 0) // only collect groups that have to be collapsed
            {
                // Create sum of height of all sub ItemTreeListViewItems (independent of their level)
                foreach (TreeListViewNode item in treeListViewNodes)
                {
                    if (item.Nodes.Count > 0)
                    {
                        if (item.Visible)
                        {
                            int heightOfSubItemsInOneGroup = 0;
                            foreach (TreeListViewNode subItem in item.Nodes)
                            {
                                if (item.Visible)
                                    heightOfSubItemsInOneGroup += subItem.Bounds.Height + 1;
                            }

                            // A group whose children use up exactly the remaining height still
                            // fits and leaves 0, and the recursive call then collapses all of its
                            // subgroups.
                            if (remainingHeightForSubItems >= heightOfSubItemsInOneGroup)
                            {
                                remainingHeightForSubItems -= heightOfSubItemsInOneGroup;
                                var gen = CollapseUntilMaxHeightFits(item.Nodes, ref remainingHeightForSubItems);

                                collapsedNodes.AddRange(gen);
                            }
                            else
                            {
                                // With the budget at -1, every later visible group at this level
                                // fails the same test and is collapsed too.
                                remainingHeightForSubItems = -1;
                                collapsedNodes.Add(item);
                            }
                        }
                    }
                }
            }
            else
            {
                // No height left: every child that has children is collapsed, visible or not. This
                // also happens when a recursive call starts with exactly 0 remaining.
                foreach (TreeListViewNode item in treeListViewNodes)
                {
                    if (item.Nodes.Count > 0)
                    {
                        collapsedNodes.Add(item);
                    }
                }
            }

            return collapsedNodes;
        }

        /// <summary>
        /// Runs after expand, collapse, scroll, resize, column resize and the decoupler tick, but
        /// only once Rearrange has set the flag. Select(0, 0) leaves nothing selected in each combo
        /// box hosted in the content panel, and exceptions are ignored.
        /// </summary>
        private void ComboBoxWorkaround()
        {
            if (!_isComboBoxWorkaroundActive)
            {
                return;
            }

            try
            {
                foreach (var control in innerTreeList.ContentPanel.Controls)
                {
                    var comboBox = control as ComboBox;
                    if (comboBox != null)
                    {
                        // Unselect all text, to prevent structured representation of text
                        comboBox.Select(0, 0);
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// The bold style is built once, in 10 point bold from the inner list's font family, and
        /// every group and complex node shares it. A failure is logged and keeps whatever nodes
        /// were added so far.
        /// </summary>
        private void Fill()
        {
            try
            {
                var presenters = _presenterGroup.OrderedChildPresenterGroupsAndPresenters;
                var boldStyle = new ListItemFormatStyle
                {
                    Font = new Font(innerTreeList.Font.FontFamily, 10.0f, FontStyle.Bold)
                };

                FillRecursive(innerTreeList.Nodes, presenters, boldStyle);
            }
            catch (Exception e)
            {
                _infrastructure.LoggingService.LogException(e, GetType().FullName);
            }
        }

        /// <summary>
        /// Adds one node per presenter to nodeCollection, recursing into complex presenters and
        /// groups. Primitive and complex nodes get eight sub items that match the eight columns;
        /// nodes for presenters that are only groups get none.
        /// </summary>
        private void FillRecursive(TreeListViewNodeCollection nodeCollection, IItemPresenterCollection presenters,
            ListItemFormatStyle boldStyle)
        {
            foreach (IItemPresenter presenter in presenters)
            {
                var subPresenterGroup = presenter as IItemPresenterGroup;

                // With SuppressChildGroups, a group presenter is skipped entirely along with all
                // its descendants, and it gets no row.
                if (subPresenterGroup != null && _groupNestingConfiguration == TreeListGroupNestingConfiguration.SuppressChildGroups)
                    continue;

                // The row goes into _rows before Init and the event wiring, so Clear still reaches
                // it if a later step throws and Fill logs the exception.
                var row = new TreeListRow();
                _rows.Add(row);

                row.Init(_infrastructure, presenter, _supportEditing, _stateMapper);
                row.StateChanged += OnRowStateChanged;

                var editor = row.Editor as IEditor;
                if (editor != null)
                {
                    editor.EditorTextChanged += OnRowEditorTextChanged;

                    var editorControl = editor as Control;

                    if (editorControl != null)
                    {
                        editorControl.MouseMove += OnMouseMoveEditorControl;
                        // The Tag lets OnMouseMoveEditorControl find the row from the editor
                        // control alone.
                        editorControl.Tag = row;
                    }
                }

                // Key is the row id, which the state, replication value and editor text handlers
                // use to look the node up in FlatNodes. Tag carries the row for the mouse and menu
                // handlers.
                var node = new TreeListViewNode
                {
                    StyleFromParent = false, // Style of nodes/subitems is not inherited from TreeListView
                    Tag = row,
                    Text = row.Name,
                    Key = row.Id,
                    StateImageIndex = _itemStateImageList.GetImageIndex(row.State)
                };

                // One menu serves every sub item of this row. Its Tag is the node, so
                // OnOpeningRowContextMenu can reach the row.
                var rowContextMenu = new ContextMenuStrip { Tag = node };
                rowContextMenu.Opening += OnOpeningRowContextMenu;

                node.Visible = true; // otherwise no row will be visible

                // Primitive rows fill the sub items in column order: 0 name, 1 editor control, 2
                // device replication value, 3 default, 4 minimum, 5 maximum, 6 bit offset, 7 bit
                // length.
                if (presenter is IPrimitiveItemPresenter)
                {
                    row.ItemDeviceReplicationValueChanged += OnItemDeviceReplicationValueChanged;

                    var subItem = new TreeListViewSubItem
                    {
                        Text = row.Name,
                        ContextMenu = rowContextMenu
                    };

                    node.SubItems.Add(subItem);

                    var accessor = row.Editor as IPresenterAccessor;

                    // In safe mode the name is shown in the system gray text color in the normal,
                    // selected and hover states.
                    if (accessor != null && accessor.SafeMode)
                    {
                        subItem.StyleFromParent = false;
                        subItem.NormalStyle.TextColor = SystemColors.GrayText;
                        subItem.SelectedStyle.TextColor = SystemColors.GrayText;
                        subItem.HoverStyle.TextColor = SystemColors.GrayText;
                    }

                    subItem = new TreeListViewSubItem
                    {
                        ContextMenu = rowContextMenu
                    };

                    if (row.Editor != null)
                    {
                        // The editor is hosted in the value column as a control. A row without an
                        // editor leaves this sub item empty.
                        subItem.Controls.Add(row.Editor);
                    }

                    node.SubItems.Add(subItem);

                    ContextMenuStrip deviceReplicationValueContextMenu;
                    // Column 2 gets its own menu with a single localized entry, which copies the
                    // device replication value into the editor.
                    deviceReplicationValueContextMenu = new ContextMenuStrip { Tag = node };
                    deviceReplicationValueContextMenu.Items.Add(_infrastructure.LanguageService.GetText(GetType().FullName + ".ContextStrip_UseDeviceValue"));
                    deviceReplicationValueContextMenu.ItemClicked += OnItemClickedDeviceReplicationValueContextStrip;

                    subItem = new TreeListViewSubItem
                    {
                        Text = row.DeviceReplicationValue,
                        ContextMenu = deviceReplicationValueContextMenu
                    };

                    node.SubItems.Add(subItem);

                    subItem = new TreeListViewSubItem
                    {
                        Text = row.DefaultValue,
                        ContextMenu = rowContextMenu
                    };
                    node.SubItems.Add(subItem);

                    subItem = new TreeListViewSubItem
                    {
                        Text = row.MinValue,
                        ContextMenu = rowContextMenu
                    };
                    node.SubItems.Add(subItem);

                    subItem = new TreeListViewSubItem
                    {
                        Text = row.MaxValue,
                        ContextMenu = rowContextMenu
                    };
                    node.SubItems.Add(subItem);

                    subItem = new TreeListViewSubItem
                    {
                        Text = row.BitOffsetValue,
                        ContextMenu = rowContextMenu
                    };
                    node.SubItems.Add(subItem);

                    subItem = new TreeListViewSubItem
                    {
                        Text = row.BitLengthValue,
                        ContextMenu = rowContextMenu
                    };
                    node.SubItems.Add(subItem);
                }

                var complexItemPresenter = presenter as IComplexItemPresenter;

                // Complex nodes show only the name, bit offset and bit length, and the five empty
                // sub items keep those last two in columns 6 and 7. These nodes are bold and carry
                // the row menu on the node itself.
                if (complexItemPresenter != null)
                {
                    node.ContextMenu = rowContextMenu;
                    node.StyleFromParent = false;
                    node.FormatStyle = boldStyle;

                    var subItem = new TreeListViewSubItem
                    {
                        Text = row.Name
                    };
                    node.SubItems.Add(subItem);
                    subItem = new TreeListViewSubItem();
                    node.SubItems.Add(subItem);
                    subItem = new TreeListViewSubItem();
                    node.SubItems.Add(subItem);
                    subItem = new TreeListViewSubItem();
                    node.SubItems.Add(subItem);
                    subItem = new TreeListViewSubItem();
                    node.SubItems.Add(subItem);
                    subItem = new TreeListViewSubItem();
                    node.SubItems.Add(subItem);
                    subItem = new TreeListViewSubItem
                    {
                        Text = row.BitOffsetValue
                    };
                    node.SubItems.Add(subItem);
                    subItem = new TreeListViewSubItem
                    {
                        Text = row.BitLengthValue
                    };
                    node.SubItems.Add(subItem);

                    FillRecursive(node.Nodes, complexItemPresenter.SubPresenters, boldStyle);
                }

                // Group nodes are bold and list their own ordered child groups and presenters
                // beneath them.
                if (subPresenterGroup != null)
                {
                    node.StyleFromParent = false;
                    node.FormatStyle = boldStyle;

                    FillRecursive(node.Nodes, subPresenterGroup.OrderedChildPresenterGroupsAndPresenters, boldStyle);
                }

                // Each node is expanded, and it is added only after its children are filled, so a
                // subtree joins the tree complete.
                node.Expand();

                nodeCollection.Add(node);
            }
        }

        /// <summary>
        /// Children are hidden before their parent. A node that is already hidden is skipped along
        /// with its whole subtree.
        /// </summary>
        private void HideSubTree(TreeListViewNode node)
        {
            if (node.Visible)
            {
                foreach (TreeListViewNode subNode in node.Nodes)
                {
                    HideSubTree(subNode);
                }

                node.Visible = false;
            }
        }

        /// <summary>
        /// Builds the eight columns in the fixed order that the Show properties, Fill and the mouse
        /// handlers index by number. The name column is the expanding column. The value column
        /// hosts controls shown on mouse over or selection, and it is visible only when editing is
        /// supported.
        /// </summary>
        private void InitializeInnerControl()
        {
            innerTreeList.SuspendUpdate();

            innerTreeList.Nodes.Clear();
            innerTreeList.Columns.Clear();

            // The state images and the node images both use the same small image list. Node images
            // are switched off with index -1, so only the state images show.
            innerTreeList.StateImageList = _itemStateImageList.UnderlyingSmallImageList;
            innerTreeList.ImageList = _itemStateImageList.UnderlyingSmallImageList;

            innerTreeList.ShowStateImages = true;
            innerTreeList.ImageIndex = -1; // -1 indicates no image
            innerTreeList.SelectedImageIndex = -1; // -1 indicates no image
            innerTreeList.ShowToolTips = false;

            innerTreeList.UseTheme = true;
            innerTreeList.UseThemeForSubItems = false;
            innerTreeList.VisualStyle = VisualStyle.XP;
            innerTreeList.Footer = false;
            innerTreeList.PreserveVisibility = true;

            // no edges with rounded corners
            innerTreeList.FormatStyle.BorderCornerShape.TopLeft = CornerShape.Square;
            innerTreeList.FormatStyle.BorderCornerShape.TopRight = CornerShape.Square;
            innerTreeList.FormatStyle.BorderCornerShape.BottomLeft = CornerShape.Square;
            innerTreeList.FormatStyle.BorderCornerShape.BottomRight = CornerShape.Square;

            innerTreeList.ScrollMode = ScrollMode.OnItemBounds;

            var treeListViewNameColumn = new TreeListViewColumn
            {
                ContentType = ColumnContentType.Text,
                HeaderText = _infrastructure.LanguageService.GetText(GetType().FullName + ".ColumnNameCaption"),
                FooterText = string.Empty,
                Width = 250
            };
            innerTreeList.Columns.Add(treeListViewNameColumn);
            innerTreeList.ExpandingColumn = treeListViewNameColumn;

            var treeListViewValueColumn = new TreeListViewColumn
            {
                ContentType = ColumnContentType.Control,
                StyleFromParent = false,
                FormatStyle = { ContentAlign = HorizontalAlignment.Left },
                ContentControlVisibility =
                    ContentControlVisibility.Mouseover | ContentControlVisibility.Selected,
                HeaderText = _infrastructure.LanguageService.GetText(GetType().FullName + ".ColumnValueCaption"),
                FooterText = string.Empty,
                Width = 200
            };
            innerTreeList.Columns.Add(treeListViewValueColumn);
            treeListViewValueColumn.Visible = _supportEditing;

            var treeListViewReplicationValueColumn = new TreeListViewColumn
            {
                ContentType = ColumnContentType.Text,
                HeaderText = _infrastructure.LanguageService.GetText(GetType().FullName + ".ColumnReplicationValueCaption"),
                FooterText = string.Empty,
                Width = 150,
                Visible = _showReplicationValueColumn
            };
            innerTreeList.Columns.Add(treeListViewReplicationValueColumn);

            var treeListViewDefaultValueColumn = new TreeListViewColumn
            {
                ContentType = ColumnContentType.Text,
                HeaderText = _infrastructure.LanguageService.GetText(GetType().FullName + ".ColumnDefaultCaption"),
                FooterText = string.Empty,
                Width = 150,
                Visible = _showDefaultColumn
            };
            innerTreeList.Columns.Add(treeListViewDefaultValueColumn);

            var treeListViewMinValueColumn = new TreeListViewColumn
            {
                ContentType = ColumnContentType.Text,
                HeaderText = _infrastructure.LanguageService.GetText(GetType().FullName + ".ColumnMinimumCaption"),
                FooterText = string.Empty,
                Width = 150,
                Visible = _showMinMaxColumns
            };
            innerTreeList.Columns.Add(treeListViewMinValueColumn);

            var treeListViewMaxValueColumn = new TreeListViewColumn
            {
                ContentType = ColumnContentType.Text,
                HeaderText = _infrastructure.LanguageService.GetText(GetType().FullName + ".ColumnMaximumCaption"),
                FooterText = string.Empty,
                Width = 150,
                Visible = _showMinMaxColumns
            };
            innerTreeList.Columns.Add(treeListViewMaxValueColumn);

            var treeListViewBitOffsetValueColumn = new TreeListViewColumn
            {
                ContentType = ColumnContentType.Text,
                HeaderText = _infrastructure.LanguageService.GetText(GetType().FullName + ".ColumnBitOffsetCaption"),
                FooterText = string.Empty,
                Width = 150,
                Visible = _showBitInfoColumns
            };
            innerTreeList.Columns.Add(treeListViewBitOffsetValueColumn);

            var treeListViewBitLengthValueColumn = new TreeListViewColumn
            {
                ContentType = ColumnContentType.Text,
                HeaderText = _infrastructure.LanguageService.GetText(GetType().FullName + ".ColumnBitLengthCaption"),
                FooterText = string.Empty,
                Width = 150,
                Visible = _showBitInfoColumns
            };
            innerTreeList.Columns.Add(treeListViewBitLengthValueColumn);

            // These are the handlers that TerminateInnerControl removes again.
            innerTreeList.MouseMove += OnMouseMoveInnerTreeList;
            innerTreeList.ColumnResized += OnColumnResizedInnerTreeList;
            innerTreeList.SizeChanged += OnSizeChangedInnerTreeList;
            innerTreeList.ScrollPosChanged += OnScrollPositionChangedInnerTreeList;
            innerTreeList.ScrollPosChanged += OnScrollPositionChangedInnerTreeList;
            innerTreeList.AfterCollapse += OnAfterCollapseInnerTreeList;
            innerTreeList.AfterExpand += OnAfterExpandInnerTreeList;

            innerTreeList.ResumeUpdate();
        }

        /// <summary>
        /// True when every ancestor up to the root is visible. A root node has no parent and counts
        /// as visible.
        /// </summary>
        private bool IsParentTreeVisible(TreeListViewNode node)
        {
            return node.Parent == null || (node.Parent.Visible && IsParentTreeVisible(node.Parent));
        }

        private void OnAfterCollapseInnerTreeList(object sender, ObjectEventArgs e)
        {
            ComboBoxWorkaround();
        }

        /// <summary>
        /// Numbers the hosted controls 0, 1, 2 and so on in content panel order, so tabbing follows
        /// the list after a group is expanded.
        /// </summary>
        private void OnAfterExpandInnerTreeList(object sender, ObjectEventArgs e)
        {
            int tabIndex = 0;
            foreach (Control control in innerTreeList.ContentPanel.Controls)
            {
                control.TabIndex = tabIndex;
                tabIndex++;
            }
            ComboBoxWorkaround();
        }

        private void OnColumnResizedInnerTreeList(object sender, ObjectEventArgs e)
        {
            ComboBoxWorkaround();
        }

        /// <summary>
        /// The menu Tag leads to the node, and the node Tag leads to the row. A missing editor or a
        /// null replication value does nothing, and any exception is ignored.
        /// </summary>
        private void OnItemClickedDeviceReplicationValueContextStrip(object sender, ToolStripItemClickedEventArgs e)
        {
            try
            {
                var menu = (ContextMenuStrip)sender;
                var node = (TreeListViewNode)menu.Tag;
                var row = (TreeListRow)node.Tag;
                var editor = row.Editor as IEditor;
                var value = row.DeviceReplicationValue;

                if (editor != null && value != null)
                {
                    editor.TrySetValue(value);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Only primitive rows are subscribed, so their node has sub item 2. A row whose node is
        /// not found in FlatNodes is ignored.
        /// </summary>
        private void OnItemDeviceReplicationValueChanged(TreeListRow row, string details)
        {
            if (row != null)
            {
                var node = innerTreeList.FlatNodes[row.Id];

                if (node == null)
                {
                    return;
                }

                node.SubItems[2].Text = row.DeviceReplicationValue;
            }
        }

        /// <summary>
        /// Puts the value help text on the editor itself and hides any pending delayed help tool
        /// tip, so the two never show together.
        /// </summary>
        private void OnMouseMoveEditorControl(object sender, MouseEventArgs e)
        {
            var control = sender as Control;

            if (control != null)
            {
                var row = control.Tag as TreeListRow;

                if (row != null)
                {
                    if (timerInnerControlToolTips.Enabled)
                    {
                        timerInnerControlToolTips.Enabled = false;
                        timerInnerControlToolTips.Stop();
                        toolTipInnerControl.Hide(innerTreeList);
                    }

                    SetEditorToolTip(row, control);
                }
            }
        }

        /// <summary>
        /// Index 1 is the editor column, and its tool tip is attached to the hosted control
        /// straight away. Other columns start the delayed tool tip only when the pointer enters a
        /// different sub item. Help texts exist for columns 0, 3, 4 and 5; the other columns store
        /// null.
        /// </summary>
        private void OnMouseMoveInnerTreeList(object sender, MouseEventArgs e)
        {
            try
            {
                var hoverNode = innerTreeList.GetHoverNode();
                var hoverSubItem = innerTreeList.GetHoverSubItem();

                if (hoverNode != null && hoverSubItem != null)
                {
                    int hoverSubItemIndex = hoverSubItem.Index;

                    if (hoverSubItemIndex == 1)
                    {
                        if (timerInnerControlToolTips.Enabled)
                        {
                            timerInnerControlToolTips.Enabled = false;
                            timerInnerControlToolTips.Stop();
                            toolTipInnerControl.Hide(innerTreeList);
                        }

                        // Controls[0] is the row editor that Fill added to this sub item.
                        var control = hoverSubItem.Controls[0] as Control;
                        var row = (TreeListRow)hoverNode.Tag;
                        SetEditorToolTip(row, control);
                    }
                    else
                    {
                        // Bounds are in content coordinates, so the scroll offset is subtracted
                        // before comparing them with the mouse position. For example, bounds at Y
                        // 500 scrolled by 300 become Y 200.
                        var mousePosition = new Point(e.X, e.Y);
                        var subItemRectangle = hoverSubItem.Bounds;

                        var scrollPosition = innerTreeList.GetScrollPos();
                        subItemRectangle.X -= scrollPosition.X;
                        subItemRectangle.Y -= scrollPosition.Y;

                        if (subItemRectangle.Contains(mousePosition))
                        {
                            // Comparing with _hoverSubItem keeps repeated moves inside one sub
                            // item from restarting the timer.
                            if (hoverSubItem != _hoverSubItem)
                            {
                                var row = (TreeListRow)hoverNode.Tag;
                                string helpText = null;

                                switch (hoverSubItemIndex)
                                {
                                    case 0:
                                        helpText = row.NameHelptext;
                                        break;
                                    case 3:
                                        helpText = row.DefaultValueHelptext;
                                        break;
                                    case 4:
                                        helpText = row.MinValueHelptext;
                                        break;
                                    case 5:
                                        helpText = row.MaxValueHelptext;
                                        break;
                                }

                                _hoverSubItem = hoverSubItem;

                                // The help text rides on TagString, so the timer tick can show it
                                // without looking the row up again.
                                _hoverSubItem.TagString = helpText;

                                timerInnerControlToolTips.Start();
                                timerInnerControlToolTips.Enabled = true;
                            }
                        }
                        else
                        {
                            _hoverSubItem = null;
                        }
                    }
                }
                else if (timerInnerControlToolTips.Enabled)
                {
                    // The pointer is over no sub item, so the pending tool tip is cancelled and a
                    // shown one is hidden.
                    timerInnerControlToolTips.Enabled = false;
                    timerInnerControlToolTips.Stop();
                    toolTipInnerControl.Hide(innerTreeList);
                }
            }
            catch (Exception ex)
            {
                if (_infrastructure != null)
                {
                    _infrastructure.LoggingService.LogException(ex, GetType().FullName);
                }
            }
        }

        /// <summary>
        /// The row menu itself never opens, because Cancel is set first. For non-group rows a
        /// detail popup is shown beside the node instead; group rows get no popup.
        /// </summary>
        private void OnOpeningRowContextMenu(object sender, CancelEventArgs e)
        {
            try
            {
                e.Cancel = true;

                var node = (TreeListViewNode)((ContextMenuStrip)sender).Tag;
                var row = (TreeListRow)node.Tag;

                var presenter = row.Presenter;

                if (presenter is IItemPresenterGroup)
                {
                    return;
                }

                var toolStripDropDown = new ToolStripDropDown {Margin = Padding.Empty, Padding = Padding.Empty};
                // The dropdown, popup and host stay in _disposables until the control is disposed.
                _disposables.Add(toolStripDropDown);

                var detailPopup = new TreeListViewRowDetailPopup(presenter, _infrastructure.LanguageService, toolStripDropDown) {Text = presenter.Name};
                _disposables.Add(detailPopup);

                var host = new ToolStripControlHost(detailPopup) {Margin = Padding.Empty, Padding = Padding.Empty};
                _disposables.Add(host);

                toolStripDropDown.Items.Add(host);

                // The popup anchors to the expand button, or to the state image when the expand
                // button rectangle sits at the origin.
                PointF p = node.ExpandButtonRect.Location;
                float width = node.ExpandButtonRect.Width;

                if (node.ExpandButtonRect.Location == new PointF(0, 0))
                {
                    p = node.StateImageRect.Location;
                    width = node.StateImageRect.Width;
                }

                // Showing the dropdown once at 0,0 with a 1×1 maximum size, then closing it, lets
                // the popup work out its height. A maximum size of 0×0 then removes the limit
                // again.
                toolStripDropDown.MaximumSize = new Size(1, 1);
                toolStripDropDown.PerformLayout();
                // I need to do that to obtain the correct height
                toolStripDropDown.Show(0, 0);
                toolStripDropDown.Refresh();
                toolStripDropDown.Close();
                toolStripDropDown.MaximumSize = new Size(0, 0);

                float y;
                // Rows in the lower half open the popup above them, other rows below. Example:
                // list height 400, anchor Y 300 and popup height 120 give y = 300 − 120 − 6 = 174;
                // anchor Y 100 with row height 20 gives 121.
                if (p.Y > node.TreeListView.Height / 2.0)
                {
                    y = p.Y - detailPopup.Height - 6;
                }
                else
                {
                    y = p.Y + node.Bounds.Height + 1;
                }

                toolStripDropDown.PerformLayout();

                // X is 5 pixels right of the anchor's right edge.
                toolStripDropDown.Show(node.TreeListView, new Point((int)(p.X + width + 5), (int)y));
            }
            catch (Exception ex)
            {
                // A failure is logged and also shown in an error message box with a localized
                // title.
                var locationName = GetType().FullName;
                _infrastructure.LoggingService.LogException(ex, locationName);

                string title = _infrastructure.LanguageService.GetText(locationName + ".ErrorTitle");
                _infrastructure.MessageService.ShowMessageBox(MessageBoxType.Error, title, ex.Message);
            }
        }

        /// <summary>
        /// The sender is used as the node key, which is the row id. A matching node's editor sub
        /// item loses its control image, and a failed lookup is ignored.
        /// </summary>
        private void OnRowEditorTextChanged(object sender, EventArgs eventArgs)
        {
            var id = sender as string;

            if (sender != null)
            {
                try
                {
                    var node = innerTreeList.FlatNodes[id];

                    if (node.SubItems.Count > 1)
                    {
                        node.SubItems[1].ControlImage = null;
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Reacts only when a TreeListRow sends ItemStateChangedEventArgs. The subtree visibility
        /// is adjusted first, then the state image changes and the list is redrawn only when the
        /// image index differs.
        /// </summary>
        private void OnRowStateChanged(object sender, EventArgs eventArgs)
        {
            var editableItemRow = sender as TreeListRow;

            var stateChangedEventArgs = eventArgs as ItemStateChangedEventArgs;
            if (stateChangedEventArgs != null && editableItemRow != null)
            {
                var node = innerTreeList.FlatNodes[editableItemRow.Id];

                if (node == null)
                {
                    return;
                }

                AdjustSubtreeVisibility(node);

                int oldNodeStateimageIndex = node.StateImageIndex;
                int nodeStateImageIndex = _itemStateImageList.GetImageIndex(stateChangedEventArgs.NewState);

                if (oldNodeStateimageIndex != nodeStateImageIndex)
                {
                    node.StateImageIndex = nodeStateImageIndex;
                    innerTreeList.Invalidate();
                }
            }
        }

        private void OnScrollPositionChangedInnerTreeList(object sender, EventArgs e)
        {
            ComboBoxWorkaround();
        }

        private void OnSizeChangedInnerTreeList(object sender, EventArgs e)
        {
            ComboBoxWorkaround();
        }

        /// <summary>
        /// Ends a burst started in AdjustSubtreeVisibility: it stops the timer, resumes the one
        /// suspended update and reapplies the combo box selection fix.
        /// </summary>
        private void OnTickTimerEventDecoupler(object sender, EventArgs e)
        {
            try
            {
                timerEventDecoupler.Enabled = false;
                innerTreeList.ResumeUpdate();
                ComboBoxWorkaround();
            }
            catch (Exception ex)
            {
                if (_infrastructure != null)
                {
                    _infrastructure.LoggingService.LogException(ex, GetType().FullName);
                }
            }
        }

        /// <summary>
        /// Each tick adds the timer interval until 1000 ms are reached; with the default 100 ms
        /// interval, the tool tip shows on the eleventh tick. It shows for 5000 ms, and only if the
        /// pointer is still inside the hovered sub item after the scroll correction.
        /// </summary>
        private void OnTickTimerInnerControlToolTips(object sender, EventArgs e)
        {
            try
            {
                if (_timerInnerControlToolTipsTimerValue < 1000)
                {
                    _timerInnerControlToolTipsTimerValue += timerInnerControlToolTips.Interval;
                }
                else
                {
                    timerInnerControlToolTips.Enabled = false;
                    timerInnerControlToolTips.Stop();

                    // Resetting here makes the next hover wait the full delay again.
                    _timerInnerControlToolTipsTimerValue = 0;

                    if (_hoverSubItem != null)
                    {
                        // The live cursor position is used here, not the position from the last
                        // mouse move.
                        var mousePosition = innerTreeList.PointToClient(Control.MousePosition);
                        var subItemRectangle = _hoverSubItem.Bounds;

                        var scrollPosition = innerTreeList.GetScrollPos();
                        subItemRectangle.X -= scrollPosition.X;
                        subItemRectangle.Y -= scrollPosition.Y;

                        if (subItemRectangle.Contains(mousePosition))
                        {
                            toolTipInnerControl.Show(_hoverSubItem.TagString,
                                innerTreeList, mousePosition, 5000);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                if (_infrastructure != null)
                {
                    _infrastructure.LoggingService.LogException(ex, GetType().FullName);
                }
            }
        }

        /// <summary>
        /// SetToolTip is called only when the text differs from the current one, so repeated mouse
        /// moves do not reset it.
        /// </summary>
        private void SetEditorToolTip(TreeListRow row, Control ctrl)
        {
            string valueHelpText = row.ValueHelptext;

            if (ctrl != null && valueHelpText != toolTipInnerControl.GetToolTip(ctrl))
            {
                toolTipInnerControl.SetToolTip(ctrl, valueHelpText);
            }
        }

        /// <summary>
        /// Shows a hidden node whose row state is not NotEditable, then tries each of its children.
        /// A NotEditable node keeps its whole subtree hidden, and a node under a hidden parent is
        /// left as it is.
        /// </summary>
        private void ShowSubTree(TreeListViewNode node)
        {
            if (node.Parent != null && !node.Parent.Visible)
            {
                return;
            }

            bool display = ((TreeListRow)node.Tag).State != ItemState.NotEditable;

            if (!node.Visible && display)
            {
                node.Visible = true;
                foreach (TreeListViewNode subNode in node.Nodes)
                {
                    ShowSubTree(subNode);
                }
            }
        }

        /// <summary>
        /// Undoes the event wiring from InitializeInnerControl and empties the list inside one
        /// suspended update.
        /// </summary>
        private void TerminateInnerControl()
        {
            innerTreeList.SuspendUpdate();

            innerTreeList.MouseMove -= OnMouseMoveInnerTreeList;
            innerTreeList.ColumnResized -= OnColumnResizedInnerTreeList;
            innerTreeList.SizeChanged -= OnSizeChangedInnerTreeList;
            innerTreeList.ScrollPosChanged -= OnScrollPositionChangedInnerTreeList;
            innerTreeList.AfterCollapse -= OnAfterCollapseInnerTreeList;
            innerTreeList.AfterExpand -= OnAfterExpandInnerTreeList;

            // Clear order is important here, otherwise exception will be raised in TreeListViewBugFixed.
            innerTreeList.Nodes.Clear();
            innerTreeList.Columns.Clear();

            innerTreeList.ResumeUpdate();
        }

        /// <summary>
        /// Creates the inner list docked to fill this control, plus the tool tip and both timers
        /// owned by components. Only the decoupler interval is set, to 250 ms, so the tool tip
        /// timer keeps its default interval.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            var watermarkImage = new LidorSystems.IntegralUI.Style.WatermarkImage();
            innerTreeList = new TreeListViewBugFixed();
            toolTipInnerControl = new System.Windows.Forms.ToolTip(components);
            timerInnerControlToolTips = new System.Windows.Forms.Timer(components);
            timerEventDecoupler = new System.Windows.Forms.Timer(components);
            ((System.ComponentModel.ISupportInitialize)(innerTreeList)).BeginInit();
            SuspendLayout();
            // 
            // innerTreeList.ContentPanel
            // 
            innerTreeList.ContentPanel.BackColor = System.Drawing.Color.Transparent;
            innerTreeList.ContentPanel.Location = new System.Drawing.Point(3, 3);
            innerTreeList.ContentPanel.Name = "";
            innerTreeList.ContentPanel.Size = new System.Drawing.Size(175, 191);
            innerTreeList.ContentPanel.TabIndex = 3;
            innerTreeList.ContentPanel.TabStop = false;
            innerTreeList.Cursor = System.Windows.Forms.Cursors.Default;
            innerTreeList.Dock = System.Windows.Forms.DockStyle.Fill;
            innerTreeList.Location = new System.Drawing.Point(0, 0);
            innerTreeList.Name = "innerTreeList";
            innerTreeList.Size = new System.Drawing.Size(181, 197);
            innerTreeList.TabIndex = 0;
            innerTreeList.Text = "treeListView1";
            innerTreeList.WatermarkImage = watermarkImage;
            // 
            // timerInnerControlToolTips
            // 
            timerInnerControlToolTips.Tick += OnTickTimerInnerControlToolTips;
            // 
            // timerEventDecoupler
            // 
            timerEventDecoupler.Interval = 250;
            timerEventDecoupler.Tick += OnTickTimerEventDecoupler;
            //
            // TreeListControl
            //
            AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(innerTreeList);
            Name = "TreeListControl";
            Size = new System.Drawing.Size(181, 197);
            ((System.ComponentModel.ISupportInitialize)(innerTreeList)).EndInit();
            ResumeLayout(false);            
        }
    }
}
