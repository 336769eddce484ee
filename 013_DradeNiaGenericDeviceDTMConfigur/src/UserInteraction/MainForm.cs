/*
 * Shows the device catalogue held by Program.Presenter in a grid and forwards the window's button
 * commands (add files, a folder, a zip archive or an IODD finder entry; delete; refresh; settings)
 * to that presenter. The constructor restores the stored window state, and Shown starts a one-shot
 * timer whose tick creates the presenter and binds its Devices table, so Program.Presenter is only
 * usable from then on. Column 0 of each data row holds a bool check state; UpdateSelection mirrors
 * it into grid row selection and the Delete button, and UpdateSelectCheckboxState mirrors it into
 * the select-all box. The IODD finder window is created on demand, fed through callbacks
 * marshalled to the UI thread, and torn down by IoddFinderViewCleanupHelper.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using DradeNia.DDInterpreter;
using DradeNia.DDInterpreter.BusinessLogic.DDManagement;
using DradeNia.DDFinderClient;
using DradeNia.GenericDeviceDTM.Configurator.Properties;
using Settings = DradeNia.GenericDeviceDTM.Configurator.Properties.Settings;

namespace DradeNia.GenericDeviceDTM.Configurator.UserInteraction
{
  public partial class MainForm : Form
  {
    /// <summary>
    /// Row index from the last CellMouseMove, -1 over the header row; the product popup highlights
    /// this row.
    /// </summary>
    private int _dataGridViewRowIndexBelowCursor;
    /// <summary>
    /// Entry read from the hidden VARIANTS cell of the row under the pointer; null when the pointer
    /// is outside a data cell, which makes the context menu do nothing.
    /// </summary>
    private IDeviceEntry _deviceEntryBelowMouseCursor;
    /// <summary>
    /// Non-null only while the finder window is open; the async callbacks report to it through
    /// null-conditional calls, so they do nothing once cleanup has cleared it.
    /// </summary>
    private IoddFinderClientForm _ioddFinderClientForm;
    /// <summary>
    /// Tree shared with the finder window; DownloadIoddInfoCallback fills it with downloaded device
    /// variant entries.
    /// </summary>
    private TreeBuilder _treeBuilder;

#region --- Constructor -------------------------------------------------------

    /// <summary>
    /// Restores window geometry from settings; the grid gets its data later, from the startup timer
    /// tick.
    /// </summary>
    internal MainForm()
    {
      // ReSharper disable All
      // ReSharper disable once RedundantNameQualifier
      this.InitializeComponent();

      // Headers cannot be resized by the user and their style wraps text, so the doubled height
      // leaves room for a second header line.
      dGViewDevices.ColumnHeadersHeight = dGViewDevices.ColumnHeadersHeight * 2;

      // Set Form size and position
      if (Program.Settings.MainWindowState != FormWindowState.Minimized)
      {
        // A stored Minimized state is ignored, so the form then opens with its designer defaults
        // instead of starting minimized.
        StartPosition = FormStartPosition.Manual;
        WindowState = Program.Settings.MainWindowState;

        // Location and size apply only to a normal window; for a maximized one only the state is
        // restored.
        if (Program.Settings.MainWindowState == FormWindowState.Normal)
        {
          Location = Program.Settings.MainWindowLocation;
          Size = Program.Settings.MainWindowSize;
        }
      }
    }

#endregion

#region --- private methods ---------------------------------------------------

    /// <summary>
    /// Does nothing when no row is checked; the count of checked rows goes to the presenter.
    /// </summary>
    private void ButtonDeleteClickHandler(object sender, EventArgs e)
    {
      if (Program.Presenter.SelectedRowCount <= 0)
      {
        return;
      }

      try
      {
        Program.Presenter.RunCommandDelete(Program.Presenter.SelectedRowCount);
        // Clearing the box fires CheckBoxSelectAllCheckedChangedHandler only if it was checked
        // before.
        chkSelectAll.Checked = false;
      }
      catch (Exception)
      {
        // Failures are only logged and recorded in the program return value; the user sees no
        // message.
        Program.ReturnValue = -1;
        Program.LoggingService.LogMessage(LoggingLevel.EXCEPTION, "DTMConfigurator",
                                          string.Empty, string.Format(CultureInfo.InvariantCulture,
                                                                      "Error deleting devices "),
                                          string.Empty);
      }
    }

    /// <summary>
    /// Reloads the catalogue while keeping the horizontal scroll position, which a rebind would
    /// otherwise reset.
    /// </summary>
    private void ButtonRefreshClickHandler(object sender, EventArgs e)
    {
      try
      {
        // Get Horizontal Scroll Position before refreshing data
        int horizontalScrollbarPosition = 0;

        // Scans the grid's child controls for its horizontal scroll bar; a bar at 0 is skipped, so
        // the position stays 0. Example: scrolled to 120, the offset is set back to 120 after the
        // reload.
        for (int loop = 0; loop < dGViewDevices.Controls.Count; loop++)
        {
          Control control = dGViewDevices.Controls[loop];
          if (control.GetType() != typeof(HScrollBar))
          {
            continue;
          }

          var scrollBar = control as HScrollBar;
          if ((scrollBar != null) && (scrollBar.Value <= 0))
          {
            continue;
          }

          if (scrollBar != null)
          {
            horizontalScrollbarPosition = scrollBar.Value;
          }
        }

        Cursor.Current = Cursors.WaitCursor;
        Program.Presenter.UpdateCatalogue();

        // Restore Horizontal Scroll Position
        dGViewDevices.HorizontalScrollingOffset = horizontalScrollbarPosition;

        Cursor.Current = Cursors.Default;
        // The reload can change the rows and their check states, so the select-all box is
        // recomputed.
        UpdateSelectCheckboxState();
      }
      catch (Exception)
      {
        Program.ReturnValue = -1;
        Program.LoggingService.LogMessage(LoggingLevel.EXCEPTION, "DTMConfigurator",
                                          string.Empty, string.Format(CultureInfo.InvariantCulture,
                                                                      "Error refreshing device catalog"),
                                          string.Empty);
      }
    }

    /// <summary>
    /// Modal settings dialog, disposed when closed; errors are shown only outside silent mode.
    /// </summary>
    private void ButtonSettingsClickHandler(object sender, EventArgs e)
    {
      try
      {
        // ReSharper disable once UseObjectOrCollectionInitializer
        using (var frm = new SettingsForm())
        {
          frm.Init();
          frm.ShowDialog();
        }
      }
      catch (Exception eX)
      {
        if (!CommandLine.SilentMode)
        {
          Program.ExceptionHandler.HandleException(eX, eX.Source);
        }
      }
    }

    private void CheckBoxSelectAllCheckedChangedHandler(object sender, EventArgs e)
    {
      // Passes no row, only the box's new state; this fires on every change of Checked, including
      // the ones made in code by the delete and select-state methods.
      Program.Presenter.SelectEntry(null, chkSelectAll.Checked);
    }

    private void DataGridViewDevicesCellContentClickHandler(object sender, DataGridViewCellEventArgs e)
    {
      // Acts only on clicks in column 0, the check box column, of a data row (RowIndex -1 is the
      // header); clicks in other columns change nothing.
      if (((e.ColumnIndex == 0) & (e.RowIndex >= 0)) &&
          (dGViewDevices.Rows[e.RowIndex].DataBoundItem is DataRowView))
      {
        DataRow selectedItem = (dGViewDevices.Rows[e.RowIndex].DataBoundItem as DataRowView).Row;
        Program.Presenter.SelectEntry(selectedItem, false);
        // One row's check changed, so select-all may now need to become checked or unchecked.
        UpdateSelectCheckboxState();
      }
    }

    /// <summary>
    /// Runs on every repaint: reapplies grid selection from the check column without touching the
    /// Delete button.
    /// </summary>
    private void DgViewDevicesPaintHandler(object sender, PaintEventArgs e)
    {
      UpdateSelection(false);

      if (dGViewDevices.Columns.Count > 0)
      {
        // AutoSizeColumnsMode AllCells can widen the check box column, so its width is pinned back
        // to 30 here.
        dGViewDevices.Columns[0].Width = 30;
      }
    }

    /// <summary>
    /// User clicks change grid selection directly; this forces selection back to the checked rows
    /// and recomputes whether Delete is enabled.
    /// </summary>
    private void DgViewDevicesSelectionChangedHandler(object sender, EventArgs e)
    {
      UpdateSelection(true);
    }

    /// <summary>
    /// Same scroll bar scan as the refresh handler, so a sort keeps the user's horizontal position.
    /// </summary>
    private void DgViewDevicesSortedEventHandler(object sender, EventArgs e)
    {
      // Get Horizontal Scroll Position before refreshing data
      int horizontalScrollbarPosition = 0;

      for (int loop = 0; loop < dGViewDevices.Controls.Count; loop++)
      {
        Control control = dGViewDevices.Controls[loop];
        if (control.GetType() != typeof(HScrollBar))
        {
          continue;
        }

        var scrollBar = control as HScrollBar;
        if ((scrollBar != null) && (scrollBar.Value <= 0))
        {
          continue;
        }

        if (scrollBar != null)
        {
          horizontalScrollbarPosition = scrollBar.Value;
        }
      }

      dGViewDevices.HorizontalScrollingOffset = horizontalScrollbarPosition;
    }

    private void MainFormFormClosedEventHandler(object sender, FormClosedEventArgs e)
    {
      // The presenter is null when the form closes before the startup timer has fired.
      if (Program.Presenter != null)
      {
        Program.Presenter.Dispose();
      }
    }

    private void MainFormLoadEventHandler(object sender, EventArgs e)
    {
      lblTitel.Text = Resources.InstalledIODDs;
    }

    private void MainFormShownEventHandler(object sender, EventArgs e)
    {
      // Loading is deferred to the timer tick so the window is painted first; the tick comes after
      // the timer's interval.
      tmrStartup.Enabled = true;
    }

    /// <summary>
    /// Multi-select dialog using the XML filter; every chosen path goes to the presenter in one
    /// call, and Cancel adds nothing.
    /// </summary>
    private void OnButtonAddFileClick(object sender, EventArgs e)
    {
      string filter = Resources.XmlFilter;

      using (var openXmlFileDialog =
        // ReSharper disable once RedundantNameQualifier
        new OpenFileDialog())
      {
        openXmlFileDialog.Multiselect = true;
        openXmlFileDialog.Filter = filter;

        if (openXmlFileDialog.ShowDialog(this.Parent) == DialogResult.OK)
        {
          Program.Presenter.RunCommandAdd(openXmlFileDialog.FileNames);
        }
      }
    }

    /// <summary>
    /// The chosen folder path is handed to the presenter as is; Cancel adds nothing.
    /// </summary>
    private void OnButtonAddFromDirectoryClick(object sender, EventArgs e)
    {
      using (FolderBrowserDialog folderBrowserDialog = new FolderBrowserDialog())
      {
        folderBrowserDialog.Description = Resources.AddCollectionFromFolderHint;
        folderBrowserDialog.ShowNewFolderButton = false;
        if (folderBrowserDialog.ShowDialog(this.Parent) == DialogResult.OK)
        {
          Program.Presenter.RunCommandAddFromFolder(folderBrowserDialog.SelectedPath);
        }
      }
    }

    /// <summary>
    /// Single-file dialog; passes false as the second argument, where the finder download path
    /// passes true.
    /// </summary>
    private void OnButtonAddFromZipArchiveClick(object sender, EventArgs e)
    {
      using (var openZipFileDialog = new OpenFileDialog())
      {
        openZipFileDialog.Multiselect = false;
        openZipFileDialog.Filter = Resources.ZipFilter;

        if (openZipFileDialog.ShowDialog(this.Parent) == DialogResult.OK)
        {
          Program.Presenter.RunCommandAddFromZipArchive(openZipFileDialog.FileName, false);
        }
      }
    }

    /// <summary>
    /// Disabling the button keeps at most one finder window open; IoddFinderViewCleanupHelper
    /// enables it again. The window is shown modeless and receives three callbacks: download info,
    /// add entry and cleanup.
    /// </summary>
    private void OnButtonAddFromIoddFinderClick(object sender, EventArgs e)
    {
      try
      {
        btnAddFromIoddFinder.Enabled = false;
        this._treeBuilder = new TreeBuilder(null);
        this._ioddFinderClientForm =
          new IoddFinderClientForm(IoddFinderClientFormDownloadIoddInfoHelper,
                                   IoddFinderViewAddIoddHelper, IoddFinderViewCleanupHelper);
        this._ioddFinderClientForm.SetTreeBuilder(this._treeBuilder);
        this._ioddFinderClientForm.Initialize();
        this._ioddFinderClientForm.Show();
      }
      catch (Exception eX)
      {
        if (!CommandLine.SilentMode)
        {
          Program.ExceptionHandler.HandleException(eX, eX.Source);
        }
      }
    }

    /// <summary>
    /// Can be called off the UI thread: it then re-posts itself to the UI thread with BeginInvoke
    /// and returns at once.
    /// </summary>
    private void DownloadIoddInfoCallback(List<DeviceVariantEntry> deviceVariantEntries,
                                          Exception exceptionDuringAsyncOperation)
    {
      if (this.InvokeRequired)
      {
        this.BeginInvoke(new Action<List<DeviceVariantEntry>, Exception>(this.DownloadIoddInfoCallback),
                         new object[] { deviceVariantEntries, exceptionDuringAsyncOperation });
        return;
      }

      try
      {
        if (exceptionDuringAsyncOperation != null)
        {
          // Rethrowing the async exception routes it into the same catch as local errors, so it is
          // reported the same way.
          throw exceptionDuringAsyncOperation;
        }

        // Null-conditional because the finder window may have been closed, and the fields cleared,
        // before the result arrived.
        this._treeBuilder?.SetDeviceVariantEntries(deviceVariantEntries);
      }
      catch (Exception eX)
      {
        if (!CommandLine.SilentMode)
        {
          Program.ExceptionHandler.HandleException(eX, eX.Source);
        }
      }
      finally
      {
        // In finally, so the finder window learns the download ended on success and on failure.
        this._ioddFinderClientForm?.OnDownloadIoddInfoFinished();
      }
    }

    /// <summary>
    /// Called by the finder window with the user's filter; results arrive in
    /// DownloadIoddInfoCallback and progress goes to the window's UpdateProgress.
    /// </summary>
    private void IoddFinderClientFormDownloadIoddInfoHelper(DownloadIoddInfoFilter filter)
    {
      try
      {
        Program.Presenter.RunCommandGetIoddInfoFromIoddFinderAsync(filter, this.DownloadIoddInfoCallback,
                                                                   this._ioddFinderClientForm.UpdateProgress, this);
      }
      catch (Exception eX)
      {
        if (!CommandLine.SilentMode)
        {
          Program.ExceptionHandler.HandleException(eX, eX.Source);
        }
      }
    }

    /// <summary>
    /// Called by the finder window for a chosen entry; the downloaded zip path arrives in
    /// DownloadIoddZipArchiveCallback.
    /// </summary>
    private void IoddFinderViewAddIoddHelper(IoddEntry entry)
    {
      try
      {
        Program.Presenter.RunCommandDownloadIoddFromIoddFinderAsync(entry, this.DownloadIoddZipArchiveCallback,
                                                                    this);
      }
      catch (Exception eX)
      {
        if (!CommandLine.SilentMode)
        {
          Program.ExceptionHandler.HandleException(eX, eX.Source);
        }
      }
    }

    /// <summary>
    /// Marshals to the UI thread like DownloadIoddInfoCallback; a null path adds nothing.
    /// </summary>
    private void DownloadIoddZipArchiveCallback(string zipArchiveFilePath, Exception exceptionDuringAsyncOperation)
    {
      if (this.InvokeRequired)
      {
        this.BeginInvoke(new Action<string, Exception>(this.DownloadIoddZipArchiveCallback),
                         new object[] { zipArchiveFilePath, exceptionDuringAsyncOperation });
        return;
      }

      try
      {
        if (exceptionDuringAsyncOperation != null)
        {
          throw exceptionDuringAsyncOperation;
        }

        if (zipArchiveFilePath != null)
        {
          Program.Presenter.RunCommandAddFromZipArchive(zipArchiveFilePath, true);
        }
      }
      catch (Exception eX)
      {
        if (!CommandLine.SilentMode)
        {
          Program.ExceptionHandler.HandleException(eX, eX.Source);
        }
      }

      // Outside the try, yet reached on success and after a reported error, because the catch
      // swallows the exception.
      this._ioddFinderClientForm?.OnAddFinished();
    }

    /// <summary>
    /// Called by the finder window and from OnMainFormFormClosing; the null check makes a second
    /// call a no-op.
    /// </summary>
    private void IoddFinderViewCleanupHelper()
    {
      try
      {
        if (this._ioddFinderClientForm == null)
        {
          return;
        }

        this._ioddFinderClientForm.Dispose();
        // Clearing both fields turns late async callbacks into no-ops through their
        // null-conditional calls.
        this._ioddFinderClientForm = null;
        this._treeBuilder = null;
        btnAddFromIoddFinder.Enabled = true;
      }
      catch (Exception eX)
      {
        if (!CommandLine.SilentMode)
        {
          Program.ExceptionHandler.HandleException(eX, eX.Source);
        }
      }
    }

    /// <summary>
    /// btnClose is also the CancelButton, so Escape closes the form through this handler as well.
    /// </summary>
    private void OnButtonCloseClick(object sender, EventArgs e)
    {
      this.Close();
    }

    /// <summary>
    /// The InfoPage is initialized and placed in the dialog; both are disposed once the modal
    /// dialog closes.
    /// </summary>
    private void OnClickButtonAbout(object sender, EventArgs e)
    {
      // ReSharper disable once UseObjectOrCollectionInitializer
      using (AboutDialog dlg = new AboutDialog())
      {
        // ReSharper disable once UseObjectOrCollectionInitializer
        using (var frm = new InfoPage())
        {
          frm.Init();
          dlg.Init(frm);
          dlg.ShowDialog(this.Parent);
        }
      }
    }

    private void OnDataGridViewDevicesCellMouseLeave(object sender, DataGridViewCellEventArgs e)
    {
      // Leaving a cell clears the entry, so a right-click there opens no popup.
      this._deviceEntryBelowMouseCursor = null;
    }

    private void OnDataGridViewDevicesCellMouseMove(object sender, DataGridViewCellMouseEventArgs args)
    {
      // RowIndex is -1 over the header row, which gives no entry.
      this._dataGridViewRowIndexBelowCursor = args.RowIndex;

      if (this._dataGridViewRowIndexBelowCursor != -1)
      {
        // The cast via as yields null when the cell holds no IDeviceEntry.
        this._deviceEntryBelowMouseCursor = dGViewDevices.Rows[this._dataGridViewRowIndexBelowCursor].Cells["VARIANTS"].Value as IDeviceEntry;
      }
      else
      {
        this._deviceEntryBelowMouseCursor = null;
      }
    }

    /// <summary>
    /// Runs on each rebinding: applies each known column's visibility and display position from
    /// settings, looked up by its resource-defined header name. The string indexer yields null for
    /// a missing column, so absent columns are skipped.
    /// </summary>
    private void OnDataGridViewDevicesDataSourceChanged(object sender, EventArgs e)
    {
      DataGridViewColumnCollection dataGridViewColumnCollection = dGViewDevices.Columns;
      if (dataGridViewColumnCollection.Count > 0)
      {
        DataGridViewColumn checkBoxColumn = dataGridViewColumnCollection[0]; // check box column
        if (checkBoxColumn != null)
        {
          checkBoxColumn.MinimumWidth = 30;
          checkBoxColumn.Width = 30;
        }

        DataGridViewColumn dataGridViewColumn = dataGridViewColumnCollection[Resources.Vendor];
        if (dataGridViewColumn != null)
        {
          dataGridViewColumn.Visible = Program.Settings.VendorColumn.IsVisible;
          dataGridViewColumn.DisplayIndex = Program.Settings.VendorColumn.DisplayIndex;
          // Text columns are left-aligned; ids, revisions, versions, dates and the CRC flag are
          // centered.
          dataGridViewColumn.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
        }

        dataGridViewColumn = dataGridViewColumnCollection[Resources.VendorID];
        if (dataGridViewColumn != null)
        {
          dataGridViewColumn.Visible = Program.Settings.VendorIdColumn.IsVisible;
          dataGridViewColumn.DisplayIndex = Program.Settings.VendorIdColumn.DisplayIndex;
          dataGridViewColumn.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
        }

        dataGridViewColumn = dataGridViewColumnCollection[Resources.Device];
        if (dataGridViewColumn != null)
        {
          dataGridViewColumn.Visible = Program.Settings.DeviceColumn.IsVisible;
          dataGridViewColumn.DisplayIndex = Program.Settings.DeviceColumn.DisplayIndex;
          dataGridViewColumn.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
        }

        dataGridViewColumn = dataGridViewColumnCollection[Resources.DeviceID];
        if (dataGridViewColumn != null)
        {
          dataGridViewColumn.Visible = Program.Settings.DeviceIdColumn.IsVisible;
          dataGridViewColumn.DisplayIndex = Program.Settings.DeviceIdColumn.DisplayIndex;
          dataGridViewColumn.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
        }

        dataGridViewColumn = dataGridViewColumnCollection[Resources.Variant];
        if (dataGridViewColumn != null)
        {
          dataGridViewColumn.Visible = Program.Settings.ProductColumn.IsVisible;
          dataGridViewColumn.DisplayIndex = Program.Settings.ProductColumn.DisplayIndex;
          dataGridViewColumn.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
        }

        dataGridViewColumn = dataGridViewColumnCollection[Resources.ProductId];
        if (dataGridViewColumn != null)
        {
          dataGridViewColumn.Visible = Program.Settings.ProductIdColumn.IsVisible;
          dataGridViewColumn.DisplayIndex = Program.Settings.ProductIdColumn.DisplayIndex;
          dataGridViewColumn.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
        }

        dataGridViewColumn = dataGridViewColumnCollection[Resources.DradeNiaRevision];
        if (dataGridViewColumn != null)
        {
          dataGridViewColumn.Visible = Program.Settings.DradeNiaRevisionColumn.IsVisible;
          dataGridViewColumn.DisplayIndex = Program.Settings.DradeNiaRevisionColumn.DisplayIndex;
          dataGridViewColumn.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
        }

        dataGridViewColumn = dataGridViewColumnCollection[Resources.FileName];
        if (dataGridViewColumn != null)
        {
          dataGridViewColumn.Visible = Program.Settings.FileNameColumn.IsVisible;
          dataGridViewColumn.DisplayIndex = Program.Settings.FileNameColumn.DisplayIndex;
          dataGridViewColumn.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
        }

        dataGridViewColumn = dataGridViewColumnCollection[Resources.FileVersion];
        if (dataGridViewColumn != null)
        {
          dataGridViewColumn.Visible = Program.Settings.FileVersionColumn.IsVisible;
          dataGridViewColumn.DisplayIndex = Program.Settings.FileVersionColumn.DisplayIndex;
          dataGridViewColumn.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
        }

        dataGridViewColumn = dataGridViewColumnCollection[Resources.ReleaseDate];
        if (dataGridViewColumn != null)
        {
          dataGridViewColumn.Visible = Program.Settings.ReleaseDateColumn.IsVisible;
          dataGridViewColumn.DisplayIndex = Program.Settings.ReleaseDateColumn.DisplayIndex;
          dataGridViewColumn.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
        }

        dataGridViewColumn = dataGridViewColumnCollection[Resources.CRCStampValid];
        if (dataGridViewColumn != null)
        {
          dataGridViewColumn.Visible = Program.Settings.CRCStampValidColumn.IsVisible;
          dataGridViewColumn.DisplayIndex = Program.Settings.CRCStampValidColumn.DisplayIndex;
          dataGridViewColumn.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
        }

        dataGridViewColumn = dataGridViewColumnCollection["VARIANTS"];
        if (dataGridViewColumn != null)
        {
          // VARIANTS holds the entry object that mouse tracking reads, not display data, so it
          // stays hidden.
          dataGridViewColumn.Visible = false;
        }

        if (checkBoxColumn != null)
        {
          // Done last because setting other DisplayIndex values shifts the rest; if Vendor took
          // index 0, the check box column was pushed to 1 and is moved back here.
          checkBoxColumn.DisplayIndex = 0;
        }
      }
    }

    /// <summary>
    /// Closes the finder window first, so no late callback reaches a closing form.
    /// </summary>
    private void OnMainFormFormClosing(object sender, FormClosingEventArgs e)
    {
      this.IoddFinderViewCleanupHelper();
      // The note appears only outside silent mode, with warnings enabled, and after an add or
      // delete succeeded this session.
      if (!CommandLine.SilentMode && Program.Settings.ShowFdtFrameApplicationRelatedWarnings &&
          Program.Presenter.AddOrDeleteSuccessfulExecuted)
      {
        MessageBox.Show(this, Resources.PerformFdtCatalogueUpdateMessage, Resources.IODDDTMConfigurator,
                        MessageBoxButtons.OK, MessageBoxIcon.Information);
      }

      // Save position of the form if not Minimized
      if (WindowState != FormWindowState.Minimized)
      {
        Settings settings = Program.Settings;
        settings.MainWindowLocation = Location;
        settings.MainWindowSize = Size;
        settings.MainWindowState = WindowState;
        // Maximized bounds are saved too, but the constructor restores location and size only for
        // Normal.
        settings.Save();
      }
    }

    private void OnProductContextMenuStripOpening(object sender, CancelEventArgs args)
    {
      // The designer's strip never opens; a hand-built dropdown with a ProductPopUp is shown
      // instead, and only over an entry.
      args.Cancel = true;   // cancel the default opening event
      if (this._deviceEntryBelowMouseCursor == null)
      {
        return;
      }

      Color previousBackColor = Color.Empty;
      Color previousForeColor = Color.Empty;
      Color previousSelectionBackColor = Color.Empty;
      Color previousSelectionForeColor = Color.Empty;
      bool previousColorsFound = false;
      int currentRow = _dataGridViewRowIndexBelowCursor;
      // The row under the pointer is recolored with HotTrack while the popup is open; its previous
      // colors are kept for the Closed handler.
      if ((0 <= currentRow) && (currentRow < dGViewDevices.RowCount))
      {
        DataGridViewRow row = dGViewDevices.Rows[currentRow];
        previousBackColor = row.DefaultCellStyle.BackColor;
        previousForeColor = row.DefaultCellStyle.ForeColor;
        previousSelectionBackColor = row.DefaultCellStyle.SelectionBackColor;
        previousSelectionForeColor = row.DefaultCellStyle.SelectionForeColor;
        previousColorsFound = true;
        row.DefaultCellStyle.BackColor = SystemColors.HotTrack;
        row.DefaultCellStyle.SelectionBackColor = SystemColors.HotTrack;
        row.DefaultCellStyle.ForeColor = SystemColors.HighlightText;
        row.DefaultCellStyle.SelectionForeColor = SystemColors.HighlightText;
      }

      Point mouseLocation = Cursor.Position;

      // ReSharper disable once UseObjectOrCollectionInitializer
      var toolStripDropDown = new ToolStripDropDown();
      toolStripDropDown.Margin = Padding.Empty;
      toolStripDropDown.Padding = Padding.Empty;

      // ReSharper disable once UseObjectOrCollectionInitializer
      var toolStripControlHost = new ToolStripControlHost(new ProductPopUp(this._deviceEntryBelowMouseCursor, toolStripDropDown));
      toolStripControlHost.Margin = Padding.Empty;
      toolStripControlHost.Padding = Padding.Empty;

      toolStripDropDown.Items.Add(toolStripControlHost);

      // The dropdown is shown once under a tiny maximum size, refreshed and closed, then
      // unconstrained and sized from PreferredSize, so its size is taken after the hosted control
      // has been shown once.
      toolStripDropDown.MaximumSize = new Size(2, 50);
      toolStripDropDown.PerformLayout();

      toolStripDropDown.Show(mouseLocation.X, mouseLocation.Y);
      toolStripDropDown.Refresh();
      toolStripDropDown.Close();

      toolStripDropDown.MaximumSize = new Size(0, 0);
      toolStripDropDown.PerformLayout();
      toolStripDropDown.Size = toolStripDropDown.PreferredSize;
      toolStripDropDown.Closed += (o, eventArgs) =>
                                  {
                                    // The grid may have fewer rows by the time the popup closes,
                                    // so the index is checked again before the colors are
                                    // restored.
                                    if ((previousColorsFound) && (currentRow < dGViewDevices.RowCount))
                                    {
                                      DataGridViewRow row = dGViewDevices.Rows[currentRow];
                                      row.DefaultCellStyle.BackColor = previousBackColor;
                                      row.DefaultCellStyle.ForeColor = previousForeColor;
                                      row.DefaultCellStyle.SelectionForeColor = previousSelectionForeColor;
                                      row.DefaultCellStyle.SelectionBackColor = previousSelectionBackColor;
                                    }
                                  };

      toolStripDropDown.Show(mouseLocation.X, mouseLocation.Y);
    }

    /// <summary>
    /// Disabling first makes the tick run only once.
    /// </summary>
    private void TimerStartupTickEventHandler(object sender, EventArgs e)
    {
      tmrStartup.Enabled = false;
      Cursor.Current = Cursors.WaitCursor;
      Program.InitPresenter(this);
      dGViewDevices.DataSource = Program.Presenter.Devices;
      Cursor.Current = Cursors.Default;

      // Set again after binding so the columns size to the new data.
      dGViewDevices.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells;
    }

    /// <summary>
    /// Counts column 0 states. All checked with at least one row sets the box; all unchecked, an
    /// empty table included, clears it; a mix, e.g. 2 of 3 checked, leaves it as is.
    /// </summary>
    private void UpdateSelectCheckboxState()
    {
      int checkHitCounter = 0;
      int uncheckHitCounter = 0;

      foreach (DataRow entry in Program.Presenter.Devices.Rows)
      {
        if ((bool)entry.ItemArray[0])
        {
          checkHitCounter++;
        }
        else
        {
          uncheckHitCounter++;
        }
      }

      if ((Program.Presenter.Devices.Rows.Count == checkHitCounter) && (Program.Presenter.Devices.Rows.Count != 0))
      {
        chkSelectAll.Checked = true;
      }
      else if (Program.Presenter.Devices.Rows.Count == uncheckHitCounter)
      {
        chkSelectAll.Checked = false;
      }
    }

    /// <summary>
    /// Mirrors each row's check state into grid selection; with updateButtonDelete, Delete is
    /// enabled and focused when at least one row is checked. Changing Selected raises
    /// SelectionChanged again, which ends once nothing differs.
    /// </summary>
    private void UpdateSelection(bool updateButtonDelete)
    {
      if (updateButtonDelete)
      {
        btnDelete.Enabled = false;
      }

      foreach (DataGridViewRow row in dGViewDevices.Rows)
      {
        if (row.DataBoundItem is System.Data.DataRowView)
        {
          // Selected is only set when it changes: setting it repaints the grid, and this runs
          // from the paint handler.
          if ((bool)(row.DataBoundItem as System.Data.DataRowView).Row.ItemArray[0])
          {
            if (!row.Selected)
            {
              row.Selected = true;
            }

            if (updateButtonDelete)
            {
              btnDelete.Enabled = true;
              btnDelete.Focus();
            }
          }
          else if (row.Selected)
          {
            row.Selected = false;
          }
        }
      }
    }

#endregion
  }
}
