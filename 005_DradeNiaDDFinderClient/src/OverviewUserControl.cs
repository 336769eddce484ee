using System;
using System.Windows.Forms;

namespace DradeNia.DDFinderClient
{
  /// <summary>
  /// User control for DDFinderClient' overview control.
  /// </summary>
  /// <remarks>
  /// The idea of the view actor is to forward every action to the view handler.
  /// This ensures, that the view handler has the final, authoritative word.
  /// This allows for optional testing e.g. without any ui.
  /// </remarks>
  public partial class OverviewUserControl : UserControl
  {
    #region Private Fields

    private IImageProvider _imageProvider;
    private IViewHandler _viewHandler;

    #endregion
    #region Constructors

    /// <summary>
    /// Constructor
    /// </summary>
    public OverviewUserControl()
    {
      // InitializeComponent must run first because it creates the label and check box. The
      // designer texts are then replaced with the localized captions.
      this.InitializeComponent();
      _lblTreeCaption.Text = ClientResources.TreeCaption;
      _checkBoxShowAsIoddList.Text = ClientResources.ShowAsIoddList;
    }
    #endregion
    #region Public Methods

    /// <summary>
    /// Method for initializing this ui element.
    /// The image provider is used to obtain the standard icons for the TreeView.
    /// The view handler is used for event callbacks.
    /// </summary>
    /// <param name="imageProvider"></param>
    /// <param name="viewHandler"></param>
    public void Initialize(IImageProvider imageProvider, IViewHandler viewHandler)
    {
      // Initialize must be called before CreateVisibleTree, which reads _imageProvider. Until then
      // the callbacks ignore events, because _viewHandler is null.
      if (imageProvider == null)
      {
        throw new ArgumentNullException("imageProvider");
      }
      if (viewHandler == null)
      {
        throw new ArgumentNullException("viewHandler");
      }
      _imageProvider = imageProvider;
      _viewHandler = viewHandler;
      _treeDeviceVariants.ImageList = imageProvider.IconImageList;
      // Setting Checked raises CheckedChanged, which writes the value back to the handler. That is
      // why _viewHandler is assigned first. The designer keeps the box disabled until here, so it
      // cannot be toggled before a handler exists.
      _checkBoxShowAsIoddList.Checked = _viewHandler.UseIoddListMode;
      _checkBoxShowAsIoddList.Enabled = true;
    }

    /// <summary>
    /// The currently selected item (may be null).
    /// </summary>
    public TreeItem SelectedItem
    {
      get 
      {
        // Returns null when nothing is selected or the node's Tag is not a TreeItem.
        TreeNode selectedNode = _treeDeviceVariants.SelectedNode;
        if (selectedNode != null)
        {
          return selectedNode.Tag as TreeItem;
        }
        return null; 
      }
    }

    /// <summary>
    /// Method for creating the visible tree from en TreeItem structure.
    /// The root item must be provided.
    /// </summary>
    /// <param name="rootItem"></param>
    public void CreateVisibleTree(TreeItem rootItem)
    {
      // Clearing first makes repeated calls replace the tree instead of appending to it. rootItem
      // must not be null, because NumberOfIodds is read below.
      _treeDeviceVariants.Nodes.Clear();
      TreeNode rootNode = CreateVisibleTreeRecursive(rootItem, null);
      _treeDeviceVariants.Nodes.Add(rootNode);
      // Large results open only the first level to keep the tree short. For example, 11 IODDs
      // expand just the root, while 10 expand everything.
      if (rootItem.NumberOfIodds > 10)
      {
        rootNode.Expand();
      }
      else
      {
        rootNode.ExpandAll();
      }
    }
    #endregion
    #region Private Methods

    /// <summary>
    /// Recursive creation of the visible tree from the TreeItem structs.
    /// </summary>
    /// <param name="item"></param>
    /// <param name="parentNode"></param>
    /// <returns></returns>
    private TreeNode CreateVisibleTreeRecursive(TreeItem item, TreeNode parentNode)
    {
      // A hidden item drops its whole subtree, because its children are never visited.
      if (item.IsHidden)
      {
        return null;
      }
      TreeNode node = new TreeNode(item.Text);
      node.Tag = item;
      node.ImageKey = _imageProvider.GetImageKey(item.Level.Value);
      // The same key is used for the selected state, so the icon does not change on selection.
      node.SelectedImageKey = node.ImageKey;
      // Children are attached to their parent here. The root has no parent and is returned for the
      // caller to add.
      if (parentNode != null)
      {
        parentNode.Nodes.Add(node);
      }
      foreach (TreeItem child in item.Children)
      {
        CreateVisibleTreeRecursive(child, node);
      }
      return node;
    }

    #endregion
    #region Callback Methods

    /// <summary>
    /// Callback to handle a new selection
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void OnAfterSelectTreeDeviceVariants(object sender, TreeViewEventArgs e)
    {
      if (_viewHandler == null)
      {
        return;
      }
      TreeNode node = e.Node;
      TreeItem item = node.Tag as TreeItem;
      if (item != null)
      {
        _viewHandler.OnSelectionChanged(item);
        // Levels with DoAutoExpand open on selection. The double-click handler covers only the
        // other levels, so a node is not expanded twice.
        if (item.Level.DoAutoExpand)
        {
          node.ExpandAll();
        }
      }
    }

    /// <summary>
    /// Callback to handle a double click
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void OnDoubleClickTreeDeviceVariants(object sender, EventArgs e)
    {
      TreeNode node = _treeDeviceVariants.SelectedNode;
      // The null-conditional guards a double-click when no node is selected.
      TreeItem item = node?.Tag as TreeItem;
      if ((item != null)  &&
          (item.Level.DoAutoExpand == false))
      {
        node.ExpandAll();
      }
    }

    /// <summary>
    /// Callback to handle changes of the "Show as IODD list" check box.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void OnCheckChangedCheckBoxShowAsIoddList(object sender, EventArgs e)
    {
      if (_viewHandler == null)
      {
        return;
      }
      // The new mode is only forwarded. The handler decides what the view shows.
      _viewHandler.UseIoddListMode = _checkBoxShowAsIoddList.Checked;
    }

    /// <summary>
    /// Callback to implement Alt-click behavior.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void OnClickTreeDeviceVariants(object sender, EventArgs e)
    {
      if (_viewHandler == null)
      {
        return;
      }
      // Only a plain Alt press matches. Alt together with Ctrl or Shift does not trigger it.
      if (ModifierKeys == Keys.Alt)
      {
        _viewHandler.OnDisplayModeChanged();
      }
    }

    #endregion
  }
}
