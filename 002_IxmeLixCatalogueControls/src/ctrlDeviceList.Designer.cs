using System;
using System.Runtime.CompilerServices;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using DevExpress.XtraEditors.Container;
namespace IxmeLix.Catalogue.Controls
{
    [global::Microsoft.VisualBasic.CompilerServices.DesignerGenerated()]
    public partial class ctrlDeviceList : System.Windows.Forms.UserControl
    {

        // UserControl overrides dispose to clean up the component list.
        [global::System.Diagnostics.DebuggerNonUserCode()]
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing && components is object)
                {
                    components.Dispose();
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        // Required by the Windows Form Designer
        private System.ComponentModel.IContainer components;
        // NOTE: The following procedure is required by the Windows Form Designer
        // It can be modified using the Windows Form Designer.  
        // Do not modify it using the code editor.
        [global::System.Diagnostics.DebuggerStepThrough()]
        private void InitializeComponent()
        {
            gridData = new DevExpress.XtraGrid.GridControl();
            gridDataView = new DevExpress.XtraGrid.Views.Grid.GridView();
            gridColChecked = new DevExpress.XtraGrid.Columns.GridColumn();
            RepositoryItemCheckEdit = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            gridColDevice = new DevExpress.XtraGrid.Columns.GridColumn();
            gridColProtocol = new DevExpress.XtraGrid.Columns.GridColumn();
            gridColVendor = new DevExpress.XtraGrid.Columns.GridColumn();
            gridColGroup = new DevExpress.XtraGrid.Columns.GridColumn();
            gridColDeviceVersion = new DevExpress.XtraGrid.Columns.GridColumn();
            gridColFDTVersion = new DevExpress.XtraGrid.Columns.GridColumn();
            gridColDtmVersion = new DevExpress.XtraGrid.Columns.GridColumn();
            ((System.ComponentModel.ISupportInitialize)gridData).BeginInit();
            ((System.ComponentModel.ISupportInitialize)gridDataView).BeginInit();
            ((System.ComponentModel.ISupportInitialize)RepositoryItemCheckEdit).BeginInit();
            SuspendLayout();
            // 
            // gridData
            // 
            gridData.Dock = System.Windows.Forms.DockStyle.Fill;
            gridData.Location = new System.Drawing.Point(0, 0);
            gridData.LookAndFeel.SkinName = "Seven Classic";
            gridData.LookAndFeel.UseDefaultLookAndFeel = false;
            gridData.MainView = gridDataView;
            gridData.Name = "gridData";
            ((EditorContainer)gridData).RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] { RepositoryItemCheckEdit });
            gridData.Size = new System.Drawing.Size(617, 288);
            gridData.TabIndex = 38;
            gridData.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] { gridDataView });
            // 
            // gridDataView
            // 
            gridDataView.Appearance.Empty.BackColor = System.Drawing.SystemColors.Control;
            gridDataView.Appearance.Empty.Options.UseBackColor = true;
            gridDataView.Appearance.EvenRow.BackColor = System.Drawing.SystemColors.Control;
            gridDataView.Appearance.EvenRow.Options.UseBackColor = true;
            gridDataView.Appearance.OddRow.BackColor = System.Drawing.SystemColors.Control;
            gridDataView.Appearance.OddRow.Options.UseBackColor = true;
            gridDataView.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] { gridColChecked, gridColDevice, gridColProtocol, gridColVendor, gridColGroup, gridColDeviceVersion, gridColFDTVersion, gridColDtmVersion });
            gridDataView.GridControl = gridData;
            gridDataView.Name = "gridDataView";
            gridDataView.OptionsCustomization.AllowGroup = false;
            gridDataView.OptionsDetail.EnableMasterViewMode = false;
            gridDataView.OptionsFind.AllowFindPanel = false;
            gridDataView.OptionsFind.AlwaysVisible = true;
            gridDataView.OptionsFind.ShowCloseButton = false;
            gridDataView.OptionsLayout.StoreDataSettings = false;
            gridDataView.OptionsNavigation.UseTabKey = false;
            gridDataView.OptionsView.ColumnAutoWidth = false;
            gridDataView.OptionsView.ShowGroupPanel = false;
            gridDataView.OptionsView.ShowIndicator = false;
            gridDataView.RowHeight = 20;
            gridDataView.SortInfo.AddRange(new DevExpress.XtraGrid.Columns.GridColumnSortInfo[] { new DevExpress.XtraGrid.Columns.GridColumnSortInfo(gridColDevice, DevExpress.Data.ColumnSortOrder.Ascending) });
            // 
            // gridColChecked
            // 
            gridColChecked.ColumnEdit = RepositoryItemCheckEdit;
            gridColChecked.FieldName = "gridColChecked";
            gridColChecked.Fixed = DevExpress.XtraGrid.Columns.FixedStyle.Left;
            gridColChecked.Name = "gridColChecked";
            gridColChecked.OptionsColumn.AllowMove = false;
            gridColChecked.OptionsColumn.AllowShowHide = false;
            gridColChecked.OptionsColumn.AllowSize = false;
            gridColChecked.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            gridColChecked.OptionsColumn.FixedWidth = true;
            gridColChecked.OptionsColumn.ShowCaption = false;
            gridColChecked.OptionsColumn.ShowInCustomizationForm = false;
            gridColChecked.UnboundType = DevExpress.Data.UnboundColumnType.Boolean;
            gridColChecked.Width = 30;
            // 
            // RepositoryItemCheckEdit
            // 
            RepositoryItemCheckEdit.AutoHeight = false;
            RepositoryItemCheckEdit.Name = "RepositoryItemCheckEdit";
            // 
            // gridColDevice
            // 
            gridColDevice.Caption = "Device";
            gridColDevice.FieldName = "gridColDevice";
            gridColDevice.Fixed = DevExpress.XtraGrid.Columns.FixedStyle.Left;
            gridColDevice.Name = "gridColDevice";
            gridColDevice.OptionsColumn.AllowEdit = false;
            gridColDevice.OptionsColumn.AllowFocus = false;
            gridColDevice.OptionsColumn.AllowMove = false;
            gridColDevice.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            gridColDevice.OptionsColumn.FixedWidth = true;
            gridColDevice.OptionsColumn.ReadOnly = true;
            gridColDevice.SortMode = DevExpress.XtraGrid.ColumnSortMode.DisplayText;
            gridColDevice.UnboundType = DevExpress.Data.UnboundColumnType.String;
            gridColDevice.Visible = true;
            gridColDevice.VisibleIndex = 0;
            gridColDevice.Width = 154;
            // 
            // gridColProtocol
            // 
            gridColProtocol.Caption = "Protocol";
            gridColProtocol.FieldName = "gridColProtocol";
            gridColProtocol.Name = "gridColProtocol";
            gridColProtocol.OptionsColumn.AllowEdit = false;
            gridColProtocol.OptionsColumn.AllowFocus = false;
            gridColProtocol.OptionsColumn.AllowMove = false;
            gridColProtocol.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            gridColProtocol.OptionsColumn.FixedWidth = true;
            gridColProtocol.OptionsColumn.ReadOnly = true;
            gridColProtocol.UnboundType = DevExpress.Data.UnboundColumnType.Object;
            gridColProtocol.Visible = true;
            gridColProtocol.VisibleIndex = 1;
            gridColProtocol.Width = 74;
            // 
            // gridColVendor
            // 
            gridColVendor.Caption = "Vendor";
            gridColVendor.FieldName = "gridColVendor";
            gridColVendor.Name = "gridColVendor";
            gridColVendor.OptionsColumn.AllowEdit = false;
            gridColVendor.OptionsColumn.AllowFocus = false;
            gridColVendor.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            gridColVendor.OptionsColumn.FixedWidth = true;
            gridColVendor.OptionsColumn.ReadOnly = true;
            gridColVendor.UnboundType = DevExpress.Data.UnboundColumnType.Object;
            gridColVendor.Visible = true;
            gridColVendor.VisibleIndex = 2;
            // 
            // gridColGroup
            // 
            gridColGroup.Caption = "Group";
            gridColGroup.FieldName = "gridColGroup";
            gridColGroup.Name = "gridColGroup";
            gridColGroup.OptionsColumn.AllowEdit = false;
            gridColGroup.OptionsColumn.AllowFocus = false;
            gridColGroup.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            gridColGroup.OptionsColumn.FixedWidth = true;
            gridColGroup.OptionsColumn.ReadOnly = true;
            gridColGroup.UnboundType = DevExpress.Data.UnboundColumnType.Object;
            gridColGroup.Visible = true;
            gridColGroup.VisibleIndex = 3;
            // 
            // gridColDeviceVersion
            // 
            gridColDeviceVersion.Caption = "Device Version";
            gridColDeviceVersion.FieldName = "gridColDeviceVersion";
            gridColDeviceVersion.Name = "gridColDeviceVersion";
            gridColDeviceVersion.OptionsColumn.AllowEdit = false;
            gridColDeviceVersion.OptionsColumn.AllowFocus = false;
            gridColDeviceVersion.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            gridColDeviceVersion.OptionsColumn.FixedWidth = true;
            gridColDeviceVersion.OptionsColumn.ReadOnly = true;
            gridColDeviceVersion.UnboundType = DevExpress.Data.UnboundColumnType.Object;
            gridColDeviceVersion.Visible = true;
            gridColDeviceVersion.VisibleIndex = 4;
            gridColDeviceVersion.Width = 102;
            // 
            // gridColFDTVersion
            // 
            gridColFDTVersion.Caption = "FDT version";
            gridColFDTVersion.FieldName = "gridColFDTVersion";
            gridColFDTVersion.Name = "gridColFDTVersion";
            gridColFDTVersion.OptionsColumn.AllowEdit = false;
            gridColFDTVersion.OptionsColumn.AllowFocus = false;
            gridColFDTVersion.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            gridColFDTVersion.OptionsColumn.FixedWidth = true;
            gridColFDTVersion.OptionsColumn.ReadOnly = true;
            gridColFDTVersion.UnboundType = DevExpress.Data.UnboundColumnType.Object;
            gridColFDTVersion.Visible = true;
            gridColFDTVersion.VisibleIndex = 5;
            // 
            // gridColDtmVersion
            // 
            gridColDtmVersion.Caption = "DTM version";
            gridColDtmVersion.FieldName = "gridColDtmVersion";
            gridColDtmVersion.Name = "gridColDtmVersion";
            gridColDtmVersion.OptionsColumn.AllowEdit = false;
            gridColDtmVersion.OptionsColumn.AllowFocus = false;
            gridColDtmVersion.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            gridColDtmVersion.OptionsColumn.ReadOnly = true;
            gridColDtmVersion.UnboundType = DevExpress.Data.UnboundColumnType.Object;
            gridColDtmVersion.Visible = true;
            gridColDtmVersion.VisibleIndex = 6;
            // 
            // ctrlDeviceList
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(gridData);
            Name = "ctrlDeviceList";
            Size = new System.Drawing.Size(617, 288);
            ((System.ComponentModel.ISupportInitialize)gridData).EndInit();
            ((System.ComponentModel.ISupportInitialize)gridDataView).EndInit();
            ((System.ComponentModel.ISupportInitialize)RepositoryItemCheckEdit).EndInit();
            ResumeLayout(false);
        }

        internal virtual DevExpress.XtraGrid.GridControl gridData
        {
            get
            {
                return _gridData;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _gridData = value;
            }
        }

        private DevExpress.XtraGrid.GridControl _gridData;

        internal virtual DevExpress.XtraGrid.Views.Grid.GridView gridDataView
        {
            get
            {
                return _gridDataView;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler value_CustomDrawCell = new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(gridDataView_CustomDrawCell);
                DevExpress.XtraGrid.Views.Base.CustomColumnDataEventHandler value_CustomUnboundColumnData = new DevExpress.XtraGrid.Views.Base.CustomColumnDataEventHandler(gridDataView_CustomUnboundColumnData);
                EventHandler value_DoubleClick = new EventHandler(gridDataView_DoubleClick);
                DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler value_FocusedRowChanged = new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(gridDataView_FocusedRowChanged);
                System.Windows.Forms.MouseEventHandler value_MouseDown = new System.Windows.Forms.MouseEventHandler(gridDataView_MouseDown);
                System.Windows.Forms.MouseEventHandler value_MouseMove = new System.Windows.Forms.MouseEventHandler(gridDataView_MouseMove);
                EventHandler value_RowCountChanged = new EventHandler(gridDataView_RowCountChanged);
                if (_gridDataView != null)
                {
                    _gridDataView.CustomDrawCell -= value_CustomDrawCell;
                    _gridDataView.CustomUnboundColumnData -= value_CustomUnboundColumnData;
                    _gridDataView.DoubleClick -= value_DoubleClick;
                    _gridDataView.FocusedRowChanged -= value_FocusedRowChanged;
                    _gridDataView.MouseDown -= value_MouseDown;
                    _gridDataView.MouseMove -= value_MouseMove;
                    _gridDataView.RowCountChanged -= value_RowCountChanged;
                }

                _gridDataView = value;
                if (_gridDataView != null)
                {
                    _gridDataView.CustomDrawCell += value_CustomDrawCell;
                    _gridDataView.CustomUnboundColumnData += value_CustomUnboundColumnData;
                    _gridDataView.DoubleClick += value_DoubleClick;
                    _gridDataView.FocusedRowChanged += value_FocusedRowChanged;
                    _gridDataView.MouseDown += value_MouseDown;
                    _gridDataView.MouseMove += value_MouseMove;
                    _gridDataView.RowCountChanged += value_RowCountChanged;
                }
            }
        }

        private DevExpress.XtraGrid.Views.Grid.GridView _gridDataView;

        internal virtual DevExpress.XtraGrid.Columns.GridColumn gridColDevice
        {
            get
            {
                return _gridColDevice;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _gridColDevice = value;
            }
        }

        private DevExpress.XtraGrid.Columns.GridColumn _gridColDevice;

        internal virtual DevExpress.XtraGrid.Columns.GridColumn gridColProtocol
        {
            get
            {
                return _gridColProtocol;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _gridColProtocol = value;
            }
        }

        private DevExpress.XtraGrid.Columns.GridColumn _gridColProtocol;

        internal virtual DevExpress.XtraGrid.Columns.GridColumn gridColVendor
        {
            get
            {
                return _gridColVendor;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _gridColVendor = value;
            }
        }

        private DevExpress.XtraGrid.Columns.GridColumn _gridColVendor;

        internal virtual DevExpress.XtraGrid.Columns.GridColumn gridColGroup
        {
            get
            {
                return _gridColGroup;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _gridColGroup = value;
            }
        }

        private DevExpress.XtraGrid.Columns.GridColumn _gridColGroup;

        internal virtual DevExpress.XtraGrid.Columns.GridColumn gridColDeviceVersion
        {
            get
            {
                return _gridColDeviceVersion;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _gridColDeviceVersion = value;
            }
        }

        private DevExpress.XtraGrid.Columns.GridColumn _gridColDeviceVersion;

        internal virtual DevExpress.XtraGrid.Columns.GridColumn gridColFDTVersion
        {
            get
            {
                return _gridColFDTVersion;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _gridColFDTVersion = value;
            }
        }

        private DevExpress.XtraGrid.Columns.GridColumn _gridColFDTVersion;

        internal virtual DevExpress.XtraGrid.Columns.GridColumn gridColDtmVersion
        {
            get
            {
                return _gridColDtmVersion;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _gridColDtmVersion = value;
            }
        }

        private DevExpress.XtraGrid.Columns.GridColumn _gridColDtmVersion;

        internal virtual DevExpress.XtraGrid.Columns.GridColumn gridColChecked
        {
            get
            {
                return _gridColChecked;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _gridColChecked = value;
            }
        }

        private DevExpress.XtraGrid.Columns.GridColumn _gridColChecked;

        internal virtual DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit RepositoryItemCheckEdit
        {
            get
            {
                return _RepositoryItemCheckEdit;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler value_EditValueChanged = new EventHandler(RepositoryItemCheckEdit_EditValueChanged);
                if (_RepositoryItemCheckEdit != null)
                {
                    _RepositoryItemCheckEdit.EditValueChanged -= value_EditValueChanged;
                }

                _RepositoryItemCheckEdit = value;
                if (_RepositoryItemCheckEdit != null)
                {
                    _RepositoryItemCheckEdit.EditValueChanged += value_EditValueChanged;
                }
            }
        }

        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit _RepositoryItemCheckEdit;
        private const int CCOL_CHECKED = 0;
        private const int CCOL_DEVICE = 1;
        private const int CCOL_PROTOCOL = 2;
        private const int CCOL_VENDOR = 3;
        private const int CCOL_GROUP = 4;
        private const int CCOL_DEVVERSION = 5;
        private const int CCOL_FDTVERSION = 6;
        private const int CCOL_DTMVERSION = 7;
    }
}
