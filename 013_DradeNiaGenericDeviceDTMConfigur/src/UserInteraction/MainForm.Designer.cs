namespace DradeNia.GenericDeviceDTM.Configurator.UserInteraction
{
  partial class MainForm
  {
    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.DataGridView dGViewDevices;
    private System.Windows.Forms.Button btnAddFiles;
    private System.Windows.Forms.Button btnDelete;
    private System.Windows.Forms.Button btnSettings;
    private System.Windows.Forms.Button btnRefresh;
    private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
    private System.Windows.Forms.Label lblTitel;
    private System.Windows.Forms.CheckBox chkSelectAll;
    private System.Windows.Forms.Timer tmrStartup;
    private System.Windows.Forms.Button btnClose;
    private System.Windows.Forms.ContextMenuStrip _productContextMenuStrip;
    private System.Windows.Forms.Button btnAddFromDirectory;
    private System.Windows.Forms.Button btnAbout;
    private System.Windows.Forms.Button btnAddFromZipArchive;
    private System.Windows.Forms.Button btnAddFromIoddFinder;

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }

      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
      System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
      System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
      this.dGViewDevices = new System.Windows.Forms.DataGridView();
      this._productContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
      this.btnAddFiles = new System.Windows.Forms.Button();
      this.btnDelete = new System.Windows.Forms.Button();
      this.btnSettings = new System.Windows.Forms.Button();
      this.btnRefresh = new System.Windows.Forms.Button();
      this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
      this.lblTitel = new System.Windows.Forms.Label();
      this.chkSelectAll = new System.Windows.Forms.CheckBox();
      this.tmrStartup = new System.Windows.Forms.Timer(this.components);
      this.btnClose = new System.Windows.Forms.Button();
      this.btnAddFromDirectory = new System.Windows.Forms.Button();
      this.btnAbout = new System.Windows.Forms.Button();
      this.btnAddFromZipArchive = new System.Windows.Forms.Button();
      this.btnAddFromIoddFinder = new System.Windows.Forms.Button();
      ((System.ComponentModel.ISupportInitialize)(this.dGViewDevices)).BeginInit();
      this.tableLayoutPanel1.SuspendLayout();
      this.SuspendLayout();
      //
      // dGViewDevices
      //
      this.dGViewDevices.AllowUserToAddRows = false;
      this.dGViewDevices.AllowUserToDeleteRows = false;
      this.dGViewDevices.AllowUserToOrderColumns = true;
      this.dGViewDevices.AllowUserToResizeRows = false;
      resources.ApplyResources(this.dGViewDevices, "dGViewDevices");
      this.dGViewDevices.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
      this.dGViewDevices.BackgroundColor = System.Drawing.SystemColors.ControlLight;
      this.dGViewDevices.CausesValidation = false;
      dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
      dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
      dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
      dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
      dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
      dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
      this.dGViewDevices.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
      this.dGViewDevices.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
      this.tableLayoutPanel1.SetColumnSpan(this.dGViewDevices, 2);
      this.dGViewDevices.ContextMenuStrip = this._productContextMenuStrip;
      dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
      dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.HighlightText;
      dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
      dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
      dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
      dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
      this.dGViewDevices.DefaultCellStyle = dataGridViewCellStyle2;
      this.dGViewDevices.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
      this.dGViewDevices.Name = "dGViewDevices";
      this.dGViewDevices.ReadOnly = true;
      this.dGViewDevices.RowHeadersVisible = false;
      this.dGViewDevices.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
      this.dGViewDevices.RowTemplate.Height = 32;
      this.dGViewDevices.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
      this.dGViewDevices.ShowEditingIcon = false;
      this.dGViewDevices.DataSourceChanged += new System.EventHandler(this.OnDataGridViewDevicesDataSourceChanged);
      this.dGViewDevices.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.DataGridViewDevicesCellContentClickHandler);
      this.dGViewDevices.CellMouseLeave += new System.Windows.Forms.DataGridViewCellEventHandler(this.OnDataGridViewDevicesCellMouseLeave);
      this.dGViewDevices.CellMouseMove += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.OnDataGridViewDevicesCellMouseMove);
      this.dGViewDevices.SelectionChanged += new System.EventHandler(this.DgViewDevicesSelectionChangedHandler);
      this.dGViewDevices.Sorted += new System.EventHandler(this.DgViewDevicesSortedEventHandler);
      this.dGViewDevices.Paint += new System.Windows.Forms.PaintEventHandler(this.DgViewDevicesPaintHandler);
      //
      // _productContextMenuStrip
      //
      this._productContextMenuStrip.Name = "_productContextMenuStrip";
      resources.ApplyResources(this._productContextMenuStrip, "_productContextMenuStrip");
      this._productContextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(this.OnProductContextMenuStripOpening);
      //
      // btnAddFiles
      //
      resources.ApplyResources(this.btnAddFiles, "btnAddFiles");
      this.btnAddFiles.Name = "btnAddFiles";
      this.btnAddFiles.Text = global::DradeNia.GenericDeviceDTM.Configurator.Properties.Resources.Add;
      this.btnAddFiles.UseVisualStyleBackColor = true;
      this.btnAddFiles.Click += new System.EventHandler(this.OnButtonAddFileClick);
      //
      // btnDelete
      //
      resources.ApplyResources(this.btnDelete, "btnDelete");
      this.btnDelete.Name = "btnDelete";
      this.btnDelete.Text = global::DradeNia.GenericDeviceDTM.Configurator.Properties.Resources.Delete;
      this.btnDelete.UseVisualStyleBackColor = true;
      this.btnDelete.Click += new System.EventHandler(this.ButtonDeleteClickHandler);
      //
      // btnSettings
      //
      resources.ApplyResources(this.btnSettings, "btnSettings");
      this.btnSettings.Name = "btnSettings";
      this.btnSettings.Text = global::DradeNia.GenericDeviceDTM.Configurator.Properties.Resources.Settings;
      this.btnSettings.UseVisualStyleBackColor = true;
      this.btnSettings.Click += new System.EventHandler(this.ButtonSettingsClickHandler);
      //
      // btnRefresh
      //
      resources.ApplyResources(this.btnRefresh, "btnRefresh");
      this.btnRefresh.Name = "btnRefresh";
      this.btnRefresh.Text = global::DradeNia.GenericDeviceDTM.Configurator.Properties.Resources.Refresh;
      this.btnRefresh.UseVisualStyleBackColor = true;
      this.btnRefresh.Click += new System.EventHandler(this.ButtonRefreshClickHandler);
      //
      // tableLayoutPanel1
      //
      resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
      this.tableLayoutPanel1.Controls.Add(this.dGViewDevices, 0, 1);
      this.tableLayoutPanel1.Controls.Add(this.lblTitel, 1, 0);
      this.tableLayoutPanel1.Controls.Add(this.chkSelectAll, 0, 0);
      this.tableLayoutPanel1.Name = "tableLayoutPanel1";
      //
      // lblTitel
      //
      resources.ApplyResources(this.lblTitel, "lblTitel");
      this.lblTitel.Name = "lblTitel";
      //
      // chkSelectAll
      //
      resources.ApplyResources(this.chkSelectAll, "chkSelectAll");
      this.chkSelectAll.Name = "chkSelectAll";
      this.chkSelectAll.Text = global::DradeNia.GenericDeviceDTM.Configurator.Properties.Resources.ChkBxSelectAllLabel;
      this.chkSelectAll.UseVisualStyleBackColor = true;
      this.chkSelectAll.CheckedChanged += new System.EventHandler(this.CheckBoxSelectAllCheckedChangedHandler);
      //
      // tmrStartup
      //
      this.tmrStartup.Tick += new System.EventHandler(this.TimerStartupTickEventHandler);
      //
      // btnClose
      //
      resources.ApplyResources(this.btnClose, "btnClose");
      this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.btnClose.Name = "btnClose";
      this.btnClose.Text = global::DradeNia.GenericDeviceDTM.Configurator.Properties.Resources.Close;
      this.btnClose.UseVisualStyleBackColor = true;
      this.btnClose.Click += new System.EventHandler(this.OnButtonCloseClick);
      //
      // btnAddFromDirectory
      //
      resources.ApplyResources(this.btnAddFromDirectory, "btnAddFromDirectory");
      this.btnAddFromDirectory.Name = "btnAddFromDirectory";
      this.btnAddFromDirectory.Text = global::DradeNia.GenericDeviceDTM.Configurator.Properties.Resources.AddCollectionFromFolder;
      this.btnAddFromDirectory.UseVisualStyleBackColor = true;
      this.btnAddFromDirectory.Click += new System.EventHandler(this.OnButtonAddFromDirectoryClick);
      //
      // btnAbout
      //
      resources.ApplyResources(this.btnAbout, "btnAbout");
      this.btnAbout.Name = "btnAbout";
      this.btnAbout.Text = global::DradeNia.GenericDeviceDTM.Configurator.Properties.Resources.About;
      this.btnAbout.UseVisualStyleBackColor = true;
      this.btnAbout.Click += new System.EventHandler(this.OnClickButtonAbout);
      //
      // btnAddFromZipArchive
      //
      resources.ApplyResources(this.btnAddFromZipArchive, "btnAddFromZipArchive");
      this.btnAddFromZipArchive.Name = "btnAddFromZipArchive";
      this.btnAddFromZipArchive.Text = global::DradeNia.GenericDeviceDTM.Configurator.Properties.Resources.AddCollectionFromZipArchive;
      this.btnAddFromZipArchive.UseVisualStyleBackColor = true;
      this.btnAddFromZipArchive.Click += new System.EventHandler(this.OnButtonAddFromZipArchiveClick);
      //
      // btnAddFromIoddFinder
      //
      resources.ApplyResources(this.btnAddFromIoddFinder, "btnAddFromIoddFinder");
      this.btnAddFromIoddFinder.Name = "btnAddFromIoddFinder";
      this.btnAddFromIoddFinder.Text = global::DradeNia.GenericDeviceDTM.Configurator.Properties.Resources.AddFromIoddFinder;
      this.btnAddFromIoddFinder.UseVisualStyleBackColor = true;
      this.btnAddFromIoddFinder.Click += new System.EventHandler(this.OnButtonAddFromIoddFinderClick);
      //
      // MainForm
      //
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.CancelButton = this.btnClose;
      this.Controls.Add(this.btnAddFromIoddFinder);
      this.Controls.Add(this.btnAddFromZipArchive);
      this.Controls.Add(this.btnAbout);
      this.Controls.Add(this.btnAddFromDirectory);
      this.Controls.Add(this.btnClose);
      this.Controls.Add(this.tableLayoutPanel1);
      this.Controls.Add(this.btnSettings);
      this.Controls.Add(this.btnDelete);
      this.Controls.Add(this.btnAddFiles);
      this.Controls.Add(this.btnRefresh);
      this.Name = "MainForm";
      this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OnMainFormFormClosing);
      this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.MainFormFormClosedEventHandler);
      this.Load += new System.EventHandler(this.MainFormLoadEventHandler);
      this.Shown += new System.EventHandler(this.MainFormShownEventHandler);
      ((System.ComponentModel.ISupportInitialize)(this.dGViewDevices)).EndInit();
      this.tableLayoutPanel1.ResumeLayout(false);
      this.tableLayoutPanel1.PerformLayout();
      this.ResumeLayout(false);
    }
  }
}
