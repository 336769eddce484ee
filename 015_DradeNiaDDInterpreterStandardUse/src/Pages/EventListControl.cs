/*
 * Shows device event entries and connection-state entries as rows in an IntegralUI TreeListView
 * with eight fixed columns: timestamp, instance, code, a hidden icon shim, mode, name, a second
 * hidden shim, and description. Init must run before any other member, because it stores the
 * infrastructure and image list and builds the columns that AddRow, RemoveRow and the
 * column-visibility properties index by position. Each AddRow overload builds one node whose
 * sub-items line up with that column order, then re-sorts the whole list. Errors in adding,
 * removing and clearing go to the infrastructure's logging service instead of being thrown.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using DradeNia.DDInterpreter.BusinessLogic.DeviceCommunication;
using DradeNia.DDInterpreter.BusinessLogic.DeviceCommunication.Transport;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Presentation;
using EventMode = DradeNia.DDInterpreter.BusinessLogic.DeviceCommunication.Transport.EventMode;
using EventType = DradeNia.DDInterpreter.BusinessLogic.DeviceCommunication.Transport.EventType;
using LidorSystems.IntegralUI;
using LidorSystems.IntegralUI.Lists;
using LidorSystems.IntegralUI.Style;

namespace DradeNia.DDInterpreter.StandardUserInterfaces.Pages
{
  internal class EventListControl : System.Windows.Forms.UserControl
  {
    /// <summary>
    /// Supplies the logging and language services; set by Init and cleared by Terminate, so the
    /// catch blocks depend on Init having run.
    /// </summary>
    private IUserInterfaceInfrastructure _infrastructure;
    /// <summary>
    /// Source of every image index written into rows and of the image list attached to the tree
    /// list.
    /// </summary>
    private EventMonitorEntryImageList _stateImageList;    
    /// <summary>
    /// Both visibility flags start false, so InitializeInnerControl creates the instance and mode
    /// columns hidden unless the flags were changed first.
    /// </summary>
    private bool _showInstanceColumn;
    private bool _showModeColumn; 
    private System.ComponentModel.IContainer components;
    private TreeListView innerTreeList;

    /// <summary>
    /// Creates the Event List Control
    /// </summary>
    internal EventListControl()
    {
      // Called before InitializeComponent constructs the inner TreeListView.
      TreeListView.License("<INTEGRALUI-LICENSE-KEY>");
      InitializeComponent();
    }

    /// <summary>
    /// Initialize the Event List Control
    /// </summary>
    /// <param name="infrastructure"></param>
    /// <param name="stateImageList"></param>
    internal void Init(IUserInterfaceInfrastructure infrastructure, EventMonitorEntryImageList stateImageList)
    {
      _infrastructure = infrastructure;
      _stateImageList = stateImageList;

      // Must follow the two assignments, because column captions come from _infrastructure and the
      // tree list's image lists come from _stateImageList.
      InitializeInnerControl();
    }

    /// <summary>
    /// Terminate the Event List Control
    /// </summary>
    internal void Terminate()
    {
      // Rows are cleared before the columns are removed, and the references are dropped last
      // because Clear may still need the logging service.
      Clear();
      TerminateInnerControl();

      _stateImageList = null;
      _infrastructure = null;
    }

    /// <summary>
    /// Adds an event entry into the list.
    /// </summary>
    /// <param name="entry">The event entry to add.</param>
    internal void AddRow(IEventMonitorEventEntry entry)
    {
      try
      {
        // The node's Key is the entry id, which is what lets RemoveRow find the row later with
        // Nodes[entryId].
        var node = new TreeListViewNode
          {
            Text = entry.Timestamp,
            SortTag = entry.FullTimestamp + entry.Id,
            Key = entry.Id
          };
        // One sub-item is added per column, in the order the columns are created in
        // InitializeInnerControl, so sub-item n is shown in column n.
        var tmp = new TreeListViewSubItem
          {
            Text = entry.Timestamp,
            SortTag = entry.FullTimestamp + entry.Id
          };
        node.SubItems.Add(tmp);
        // Every SortTag ends with FullTimestamp + Id, so rows with equal column text are ordered
        // by time and then by id.
        tmp = new TreeListViewSubItem
          {
            Text = entry.EventInstanceTxt,
            SortTag = entry.EventInstanceTxt + entry.FullTimestamp + entry.Id
          };
        node.SubItems.Add(tmp);
        tmp = new TreeListViewSubItem
          {
            Text = entry.EventCode.ToString(CultureInfo.InvariantCulture)
          };
        // The tag is built after the initializer because it reuses the invariant-culture code
        // text; for code 5 it is "5" followed by the full timestamp and id.
        tmp.SortTag = tmp.Text + entry.FullTimestamp + entry.Id;
        node.SubItems.Add(tmp);
        // Empty filler for the hidden shim column at index 3, so the mode sub-item lands in column
        // 4.
        tmp = new TreeListViewSubItem
          {
            ImageIndex = -1
          };
        node.SubItems.Add(tmp);        

        tmp = new TreeListViewSubItem();
        // The mode text is prefixed with an img tag holding the index of the mode's icon in the
        // state image list.
        var imageIndex = _stateImageList.GetImageIndex(entry.EventMode);        
        tmp.Content = "<div>" + "<img index='" + imageIndex.ToString(CultureInfo.InvariantCulture) + "'></img> " + entry.EventModeTxt + "</div>";
        tmp.SortTag = entry.EventModeTxt + entry.FullTimestamp + entry.Id;
        node.SubItems.Add(tmp);
        tmp = new TreeListViewSubItem
          {
              Text = entry.Name,
              SortTag = entry.Name + entry.FullTimestamp + entry.Id
          };
        node.SubItems.Add(tmp);
        tmp = new TreeListViewSubItem();
        // Worked out here but only used by the description sub-item below; the sub-item just after
        // it fills the hidden second shim column.
        var descriptionState = GetDescriptionIconIndex(entry);
        tmp.ImageIndex = -1;
        node.SubItems.Add(tmp);
        tmp = new TreeListViewSubItem();
        // If GetDescriptionIconIndex found no matching mode or type, the img tag gets index -1.
        tmp.Content = "<div>" + "<img index='" +  descriptionState.ToString(CultureInfo.InvariantCulture) + "'></img>" + entry.DescriptionTxt + "</div>";
        tmp.SortTag = entry.DescriptionTxt + entry.FullTimestamp + entry.Id;
        node.SubItems.Add(tmp);
        // The whole list is re-sorted after every add; callers adding many rows can bracket them
        // with Suspend and Resume.
        innerTreeList.Nodes.Add(node);
        innerTreeList.Sort();
      }
      catch (Exception ex)
      {
        // Failures are logged under this class's full name and not rethrown, so a bad entry leaves
        // the list without that row.
        _infrastructure.LoggingService.LogException(ex, GetType().FullName);
      }
    }

    /// <summary>
    /// Adds an event entry into the list.
    /// </summary>
    /// <param name="entry">The connection event entry.</param>
    internal void AddRow(IEventMonitorConnectionStateEntry entry)
    {
      try
      {
        // Connection-state rows use the same Key and timestamp scheme as event rows, so RemoveRow
        // handles both.
        var node = new TreeListViewNode
          {
            Text = entry.Timestamp,
            SortTag = entry.FullTimestamp + entry.Id,
            Key = entry.Id
          };

        var tmp = new TreeListViewSubItem
          {
            Text = entry.Timestamp,
            SortTag = entry.FullTimestamp + entry.Id
          };
        node.SubItems.Add(tmp);

        // No instance text; the "AAAA" prefix gives these rows their own sort group when sorting
        // by instance.
        tmp = new TreeListViewSubItem
          {
            Text = string.Empty, 
            SortTag = "AAAA" +  "ConnectionInstance" + entry.FullTimestamp + entry.Id
          };
        node.SubItems.Add(tmp);
        // No event code; "0" stands in as the code prefix so these rows still get a sort tag when
        // sorting by code.
        tmp = new TreeListViewSubItem
          {
            Text = string.Empty, 
            SortTag = "0" + entry.FullTimestamp + entry.Id
          };
        node.SubItems.Add(tmp);
        tmp = new TreeListViewSubItem
          {
            ImageIndex = -1
          };
        node.SubItems.Add(tmp);

        // Fills the mode column with empty content while keeping a prefixed sort tag like the
        // instance column.
        tmp = new TreeListViewSubItem();
        // We don't have a mode column, so we'll just enter a dummy
        tmp.Content = string.Empty;
        tmp.SortTag = "AAAA" + "DummyMode" + entry.FullTimestamp + entry.Id;
        node.SubItems.Add(tmp);
        tmp = new TreeListViewSubItem
          {
            Text = entry.Name, 
            SortTag = entry.Name  + entry.FullTimestamp + entry.Id
          };
        node.SubItems.Add(tmp);
        tmp = new TreeListViewSubItem();
        // The icon comes from the connection state rather than from an event mode or type.
        var imageIndex = _stateImageList.GetImageIndex(entry.ConnectionState);
        tmp.ImageIndex = -1;
        node.SubItems.Add(tmp);
        tmp = new TreeListViewSubItem();
        // Unlike the mode column, the description column for these rows carries the
        // connection-state icon.
        tmp.Content  = "<div>" + "<img index='"+ imageIndex.ToString(CultureInfo.InvariantCulture) + "'></img>" + entry.DescriptionTxt +  "</div>";
        tmp.SortTag = entry.DescriptionTxt + entry.FullTimestamp + entry.Id;
        node.SubItems.Add(tmp);
        innerTreeList.Nodes.Add(node);
        innerTreeList.Sort();
      }
      catch (Exception ex)
      {
        _infrastructure.LoggingService.LogException(ex, GetType().FullName);
      }
    }

    /// <summary>
    /// Gets or sets a value indicating whether [show instance column].
    /// </summary>
    /// <value><c>true</c> if [show instance column]; otherwise, <c>false</c>.</value>
    internal bool ShowInstanceColumn
    {
      get
      {
        return _showInstanceColumn;
      }

      set
      {
        // The field is stored before the column is changed; Columns[1] is the instance column, so
        // this needs InitializeInnerControl to have built the columns.
        _showInstanceColumn = value;
        innerTreeList.SuspendUpdate();
        // turn the instance column on and off
        innerTreeList.Columns[1].Visible = _showInstanceColumn;              
        innerTreeList.ResumeUpdate();
      }
    }

    /// <summary>
    /// Gets or sets a value indicating whether [show mode column].
    /// </summary>
    /// <value><c>true</c> if [show mode column]; otherwise, <c>false</c>.</value>
    internal bool ShowModeColumn
    {
      get
      {
        return _showModeColumn;
      }

      set
      {
        _showModeColumn = value;
        // Columns[4] is the mode column; the hidden shim at index 3 sits before it.
        innerTreeList.SuspendUpdate();
        // turn the grid column on and off
        innerTreeList.Columns[4].Visible = _showModeColumn;
        innerTreeList.ResumeUpdate();
      }
    }

    /// <summary>
    /// Removes the specified row from the list.
    /// </summary>
    /// <param name="entryId">The entry id.</param>
    internal void RemoveRow(string entryId)
    {
      try
      {
        // Looks the node up by the Key set in AddRow; any exception during lookup or removal is
        // logged rather than rethrown.
        var node = innerTreeList.Nodes[entryId];
        node.SubItems.Clear();
        innerTreeList.Nodes.Remove(node);
      }
      catch (Exception ex)
      {
        _infrastructure.LoggingService.LogException(ex, GetType().FullName);
      }
    }

    /// <summary>
    /// Suspends the controls UI updates.
    /// </summary>
    internal void Suspend()
    {
      // Suspend and Resume are meant to be called in pairs around batches of adds or removals to
      // delay repainting.
      innerTreeList.SuspendUpdate();
    }

    /// <summary>
    /// Resumes the controls UI updates.
    /// </summary>
    internal void Resume()
    {
      innerTreeList.ResumeUpdate();
    }

    /// <summary>
    /// Clears all rows.
    /// </summary>
    internal void ClearAllRows()
    {
      // Unlike Clear, which Terminate calls directly, this wraps the clear in a suspend/resume
      // pair.
      innerTreeList.SuspendUpdate();
      Clear();
      innerTreeList.ResumeUpdate();
    }

    private void Clear()
    {
      try
      {
        // Only rows are removed; columns and their widths stay.
        innerTreeList.Nodes.Clear();
      }
      catch (Exception ex)
      {
        _infrastructure.LoggingService.LogException(ex, GetType().FullName);
      }
    }

    /// <summary>
    /// Returns -1 unless a case below matches, so other modes and event types get no description
    /// icon.
    /// </summary>
    private int GetDescriptionIconIndex(IEventMonitorEventEntry entry)
    {
      var result = -1;
      // SingleShot and Repeat choose the icon from the event type, while Disappears uses one icon
      // whatever the type.
      switch (entry.EventMode)
      {
        case EventMode.SingleShot :
        case EventMode.Repeat :
          switch (entry.EventType)
          {
            case EventType.Error :
              result = _stateImageList.GetImageIndex(EventsState.Error);
              break;

            case EventType.Warning:
              result = _stateImageList.GetImageIndex(EventsState.Warning);
              break;

            case EventType.Notification:
              result = _stateImageList.GetImageIndex(EventsState.Notification);
              break;
          }
          break;

        case EventMode.Disappears:
          result = _stateImageList.GetImageIndex(EventsState.Disappears);
          break;
      }
      return result;
    }

    /// <summary>
    /// Toggles the sort order when a column header is clicked.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>    
    private void OnColumnClickInnerTreeList(object sender, ObjectClickEventArgs e)
    {
      // Only the direction changes, ascending and descending in turn; the list starts descending
      // from InitializeInnerControl.
      switch (innerTreeList.Sorting)
      {
        case System.Windows.Forms.SortOrder.Ascending:
          innerTreeList.Sorting = System.Windows.Forms.SortOrder.Descending;
          break;
        case System.Windows.Forms.SortOrder.Descending:
          innerTreeList.Sorting = System.Windows.Forms.SortOrder.Ascending;
          break;
        // Any other state, such as no sorting, switches to descending.
        default:
          innerTreeList.Sorting = System.Windows.Forms.SortOrder.Descending;
          break;
      }
    }

    /// <summary>
    /// Handles the size of the changed inner list.
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
    [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0#", Justification = "Event handler")]
    private void OnSizeChangedInnerTreeList(object sender, EventArgs e)
    {
      // if there are no columns we don't care to do anything
      if (innerTreeList.Columns.Count == 0)
      {
        return;
      }

      // determine the actual width the columns need
      var actualWidth = 0;
      // Sums the widths of all columns, hidden ones included.
      foreach (var coll in ((System.Collections.CollectionBase) innerTreeList.Columns))
      {
        var column = coll as TreeListViewColumn;
        if (column != null)
         {
          actualWidth += column.Width;
         }
       }

      // pad the last column
      if (actualWidth != 0 && actualWidth < innerTreeList.Width)
      {
        // Widens the last column, the description column, by the leftover space: with the initial
        // widths summing to 1210 and a control 1400 wide, it grows from 600 to 790. It is never
        // narrowed when the control shrinks.
        var column = innerTreeList.Columns[innerTreeList.Columns.Count -1];
        column.Width = column.Width + (innerTreeList.Width - actualWidth);
      }
    }

    #region inner control stuff

    /// <summary>
    /// Rebuilds the control from nothing, clearing rows and columns first, so a repeated Init does
    /// not add a second set of columns.
    /// </summary>
    private void InitializeInnerControl()
    {
      innerTreeList.SuspendUpdate();
      
      innerTreeList.Nodes.Clear();
      innerTreeList.Columns.Clear();

      // Both image lists point at the same underlying list that GetImageIndex indexes, so the
      // numbers in the img tags match it.
      innerTreeList.StateImageList = _stateImageList.UnderlyingSmallImageList;
      innerTreeList.ImageList = _stateImageList.UnderlyingSmallImageList;
      innerTreeList.ImageIndex = -1;
      innerTreeList.SelectedImageIndex = -1;

      innerTreeList.ShowToolTips = false;
      
      innerTreeList.UseTheme = true;
      innerTreeList.UseThemeForSubItems = false;
      innerTreeList.VisualStyle = VisualStyle.Office2007;
      innerTreeList.Footer = false;
      innerTreeList.PreserveVisibility = true;
      innerTreeList.FormatStyle.BorderCornerShape.TopLeft = CornerShape.Round;
      innerTreeList.FormatStyle.BorderCornerShape.TopRight = CornerShape.Round;
      innerTreeList.FormatStyle.BorderCornerShape.BottomLeft = CornerShape.Round;
      innerTreeList.FormatStyle.BorderCornerShape.BottomRight = CornerShape.Round;

      innerTreeList.ScrollMode = ScrollMode.Normal;

      // set up the header mouse click handlers
      innerTreeList.ColumnClick += OnColumnClickInnerTreeList;
      // The click handler is attached here, so calling Init more than once would attach it again.
      innerTreeList.Sorting = System.Windows.Forms.SortOrder.Descending;

      var timestampColumn = new TreeListViewColumn
        {
          ContentType = ColumnContentType.Text,
          HeaderText = _infrastructure.LanguageService.GetText(GetType().FullName + ".ColumnTimestampCaption"),
          FooterText = string.Empty,
          Width = 125,
        };
      innerTreeList.Columns.Add(timestampColumn);

      // Visibility comes from the current flag value; column headers are looked up by this class's
      // full name plus a caption suffix.
      var instanceColumn = new TreeListViewColumn
        {
          ContentType = ColumnContentType.Text,
          HeaderText = _infrastructure.LanguageService.GetText(GetType().FullName + ".ColumnInstanceCaption"),
          FooterText = string.Empty,
          Width = 100,
          Visible = ShowInstanceColumn
        };
      innerTreeList.Columns.Add(instanceColumn);

      var codeColumn = new TreeListViewColumn
        {
          ContentType = ColumnContentType.Text,
          HeaderText = _infrastructure.LanguageService.GetText(GetType().FullName + ".ColumnCodeCaption"),
          FooterText = string.Empty,
          Width = 50,
      };
      innerTreeList.Columns.Add(codeColumn);

      // A hidden spacer at index 3 that keeps the mode column at index 4; it is forced invisible
      // after being added, whatever ShowModeColumn is.
      var shimColumn = new TreeListViewColumn
      {
        ContentType = ColumnContentType.Icon,
        HeaderText = string.Empty,
        FooterText = string.Empty,
        Width = 30,
        Visible = ShowModeColumn
      };
      innerTreeList.Columns.Add(shimColumn);
      shimColumn.Visible = false;


      var modeColumn = new TreeListViewColumn
        {
          ContentType = ColumnContentType.RichText,
          HeaderText = _infrastructure.LanguageService.GetText(GetType().FullName + ".ColumnModeCaption"),
          FooterText = string.Empty,
          Width = 100,
          Visible = ShowModeColumn
      };
      innerTreeList.Columns.Add(modeColumn);  
        
      var nameColumn = new TreeListViewColumn
        {
          ContentType = ColumnContentType.Text,
          HeaderText = _infrastructure.LanguageService.GetText(GetType().FullName + ".ColumnNameCaption"),
          FooterText = string.Empty,
          Width = 175
        };
      innerTreeList.Columns.Add(nameColumn);

      // A second hidden spacer at index 6, so the description column ends up last at index 7,
      // where the resize handler pads it.
      var shimColumn2 = new TreeListViewColumn
      {
        ContentType = ColumnContentType.Icon,
        HeaderText = string.Empty,
        FooterText = string.Empty,
        Width = 30
      };
      innerTreeList.Columns.Add(shimColumn2);
      shimColumn2.Visible = false;


      // At 600 pixels the description column is the widest, and as the last column it also takes
      // any spare width on resize.
      var descriptionColumn = new TreeListViewColumn
        {
          ContentType = ColumnContentType.RichText,
          HeaderText = _infrastructure.LanguageService.GetText(GetType().FullName + ".ColumnDescriptionCaption"),
          FooterText = string.Empty,
          Width = 600
        };
      innerTreeList.Columns.Add(descriptionColumn);

      innerTreeList.ResumeUpdate();
    }

    /// <summary>
    /// Reverses InitializeInnerControl so that no columns are left behind for a later Init.
    /// </summary>
    private void TerminateInnerControl()
    {
      innerTreeList.SuspendUpdate();
      innerTreeList.Nodes.Clear();
      innerTreeList.Columns.Clear();
      innerTreeList.ResumeUpdate();
    }

    #endregion

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
      // Only the components container is disposed here; the inner tree list is a child control and
      // is disposed through the base class.
      if (disposing && components != null)
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Creates the inner tree list docked to fill the whole control and hooks its SizeChanged
    /// event; BeginInit and EndInit bracket the property setup.
    /// </summary>
    private void InitializeComponent()
    {
      components = new System.ComponentModel.Container();
      var watermarkImage = new WatermarkImage();
      innerTreeList = new TreeListView();
      ((System.ComponentModel.ISupportInitialize) innerTreeList).BeginInit();
      SuspendLayout();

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
      innerTreeList.SizeChanged += OnSizeChangedInnerTreeList;
      innerTreeList.WatermarkImage = watermarkImage;

      AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      Controls.Add(innerTreeList);
      Name = "TreeListControl";
      Size = new System.Drawing.Size(181, 197);
      ((System.ComponentModel.ISupportInitialize) innerTreeList).EndInit();
      ResumeLayout(false);
    }
  }
}
