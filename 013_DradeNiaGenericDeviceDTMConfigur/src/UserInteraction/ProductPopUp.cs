/*
 * Shows a device entry's variants as a read-only two-column grid of variant name and product id,
 * under a bold header naming the device, inside a ToolStripDropDown that it closes when the mouse
 * leaves the grid. The constructor checks its arguments, sets up the header, then fills a
 * DataTable and binds it to the grid. Binding raises DataSourceChanged, which styles the headers,
 * and RowsAdded, which sets the height. Each grid Paint recomputes the width from cell widths and
 * the measured header text. SizeChanged turns each new size into the minimum size.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using DradeNia.DDInterpreter.BusinessLogic.DDManagement;
using DradeNia.GenericDeviceDTM.Configurator.Properties;

namespace DradeNia.GenericDeviceDTM.Configurator.UserInteraction
{
    public class ProductPopUp : UserControl
    {
        #region Public Constructor

        public ProductPopUp(IDeviceEntry deviceEntry, ToolStripDropDown popup)
        {
            if (deviceEntry == null)
            {
                throw new ArgumentNullException("deviceEntry");
            }
            if (popup == null)
            {
                throw new ArgumentNullException("popup");
            }

            // Kept so OnMouseLeave can close the hosting dropdown.
            _popup = popup;
            
            // Must run before the lines below, since it creates the grid and labels they read and
            // set.
            InitializeComponent();

            // Bold copy of the grid's header font, owned by this control and released in Dispose;
            // OnProductsDataGridViewDataSourceChanged applies it to both header cells.
            _headerFont = new Font(_productsDataGridView.ColumnHeadersDefaultCellStyle.Font.FontFamily, _productsDataGridView.ColumnHeadersDefaultCellStyle.Font.Size, FontStyle.Bold);
            _headerDescriptionLabel.Text = Resources.SupportedProducts;
            _headerDeviceLabel.Text = deviceEntry.DeviceEntryName(3);

            // Binding here raises the grid's DataSourceChanged and RowsAdded handlers, so styling
            // and height are set during construction.
            InitializeGrid(deviceEntry);

            //// Avoid flickering
            MinimumSize = new Size(ProductPopUpMinimumWidth, 0);
        }

        #endregion


        #region Protected Methods

        /// <summary>
        /// The _disposed flag makes a repeated call skip releasing the table, font and components
        /// again, while base.Dispose still runs each time.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    if (components != null) components.Dispose();
                    if (_dataTable != null) _dataTable.Dispose();
                    if (_headerFont != null) _headerFont.Dispose();
                }
                _disposed = true;
            }
            base.Dispose(disposing);
        }

        #endregion


        #region Private Methods

        /// <summary>
        /// Column order fixes grid column indexes: 0 is the variant name, 1 the product id. One row
        /// is added per variant, so an entry with no variants yields headers only.
        /// </summary>
        private void InitializeGrid(IDeviceEntry deviceEntry)
        {
            _dataTable = new DataTable() {Locale = System.Globalization.CultureInfo.CurrentCulture};
            _dataTable.Columns.Add(new DataColumn(Resources.Variant, typeof(string)));
            _dataTable.Columns.Add(new DataColumn(Resources.ProductId, typeof(string)));

            foreach (IDeviceVariantEntry deviceVariant in deviceEntry.DeviceVariants)
            {
                var data = new List<object>()
                               {
                                   deviceVariant.ProductNameTxt,
                                   deviceVariant.ProductId
                               };

                _dataTable.Rows.Add(data.ToArray());
            }

            _productsDataGridView.DataSource = _dataTable;
        }

        /// <summary>
        /// Nulling the field after Close makes later MouseLeave events do nothing.
        /// </summary>
        private void OnMouseLeave(object sender, EventArgs e)
        {
            if (_popup != null)
            {
                _popup.Close();
                _popup = null;
            }
        }

        private void OnProductsDataGridViewDataSourceChanged(object sender, EventArgs e)
        {
            var columns = _productsDataGridView.Columns;
            // Requiring more than one column guarantees that indexes 0 and 1 both exist; the
            // product id column is also centred in its cells.
            if (columns.Count > 1)
            {
                var column = columns[0];
                if (column != null)
                {
                    column.HeaderCell.Style.Font = _headerFont;
                    column.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
                }

                column = columns[1];
                if (column != null)
                {
                    column.HeaderCell.Style.Font = _headerFont;
                    column.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
                    column.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
                }
            }
        }

        /// <summary>
        /// Example: cells summing to 150 give a grid width of 153; labels measuring 125 and 65 plus
        /// the 20 buffer give 210. Since 153 &lt; 210, the last column fills and the control
        /// becomes 210 wide.
        /// </summary>
        private void OnProductsDataGridViewPaint(object sender, PaintEventArgs e)
        {
            int dataGridViewWidth = PreferredDataGridViewWidth;

            // Calculate the total control width
            int controlPreferredWidth = TextRenderer.MeasureText(_headerDescriptionLabel.Text, _headerDescriptionLabel.Font).Width;
            controlPreferredWidth += TextRenderer.MeasureText(_headerDeviceLabel.Text, _headerDeviceLabel.Font).Width;
            controlPreferredWidth += ProductPopUpValueWidthBuffer; // Some enhancement, since this is approximately

            //// Figure out if the subtitle in the header is the reason why it is necessary to increase the due to column widths
            var needToChangeGridAutoSizeMode = dataGridViewWidth < controlPreferredWidth;
            if (needToChangeGridAutoSizeMode)
            {
                // A Fill column takes up the extra width, so the grid stretches to the header's
                // width.
                var lastColumn = _productsDataGridView.Columns[_productsDataGridView.Columns.Count - 1];
                if (lastColumn != null)
                {
                    lastColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill; ;                    
                }
            }

            var controlWidth = Math.Max(dataGridViewWidth, controlPreferredWidth);
            // Width is assigned only when it differs, so repeated paints don't keep resizing the
            // control.
            if (Width != controlWidth)
            {
                Width = controlWidth;
                MinimumSize = new Size(controlWidth, MinimumSize.Height);                
            }
        }

        private void OnRowsAddedProductsDataGridView(object sender, DataGridViewRowsAddedEventArgs e)
        {
            // Example: a grid at Y 20 with a preferred height of 60 gives 20 + 60 - 14 = 66, or 65
            // when the grid holds exactly one row.
            int controlHeight = (_productsDataGridView.Location.Y + _productsDataGridView.PreferredSize.Height) - HeightOffset;
            if (1 == _productsDataGridView.Rows.Count)
            {
                controlHeight--;
            }
            Height = controlHeight;
        }

        #endregion


        #region Properties

        /// <summary>
        /// Returns the widest row's summed cell widths plus the border correction; with no rows it
        /// is just 3.
        /// </summary>
        private int PreferredDataGridViewWidth
        {
            get
            {
                int width = 0;
                foreach (DataGridViewRow row in _productsDataGridView.Rows)
                {
                    int rowWidth = 0;
                    foreach (DataGridViewCell cell in row.Cells)
                    {
                        rowWidth += cell.Size.Width;
                    }
                    width = Math.Max(width, rowWidth);
                }
                //// This seems off, but seems to be the only way to align grid and header column's widths
                width += ProductPopUpBorderWidthCorrection;

                return width;
            }
        }

        #endregion


        #region Events

        /// <summary>
        /// Each new size becomes the minimum size, so later layout can't shrink the control below
        /// it.
        /// </summary>
        private void ProductPopUpSizeChanged(object sender, EventArgs e)
        {
            MinimumSize = Size;
        }

        #endregion


        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            DataGridViewCellStyle columnHeaderCellStyle = new System.Windows.Forms.DataGridViewCellStyle();
            DataGridViewCellStyle cellStyle = new DataGridViewCellStyle();
            this._headerDescriptionLabel = new System.Windows.Forms.Label();
            this._productsDataGridView = new System.Windows.Forms.DataGridView();
            this._headerFlowLayoutPanel = new System.Windows.Forms.FlowLayoutPanel();
            this._headerDeviceLabel = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this._productsDataGridView)).BeginInit();
            this._headerFlowLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // _headerDescriptionLabel
            // 
            this._headerDescriptionLabel.AutoSize = true;
            this._headerDescriptionLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._headerDescriptionLabel.Location = new System.Drawing.Point(3, 0);
            this._headerDescriptionLabel.Name = "_headerDescriptionLabel";
            this._headerDescriptionLabel.Padding = new System.Windows.Forms.Padding(3, 3, 0, 0);
            this._headerDescriptionLabel.Size = new System.Drawing.Size(125, 16);
            this._headerDescriptionLabel.TabIndex = 0;
            this._headerDescriptionLabel.Text = "Supported products:";
            this._headerDescriptionLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // _productsDataGridView
            // 
            this._productsDataGridView.AllowUserToAddRows = false;
            this._productsDataGridView.AllowUserToDeleteRows = false;
            this._productsDataGridView.AllowUserToResizeColumns = false;
            this._productsDataGridView.AllowUserToResizeRows = false;
            this._productsDataGridView.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
            this._productsDataGridView.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCells;
            this._productsDataGridView.BackgroundColor = Color.White;
            this._productsDataGridView.BorderStyle = System.Windows.Forms.BorderStyle.None;
            columnHeaderCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            columnHeaderCellStyle.BackColor = System.Drawing.SystemColors.Control;
            columnHeaderCellStyle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            columnHeaderCellStyle.ForeColor = System.Drawing.SystemColors.WindowText;
            columnHeaderCellStyle.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            columnHeaderCellStyle.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            columnHeaderCellStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this._productsDataGridView.ColumnHeadersDefaultCellStyle = columnHeaderCellStyle;
            this._productsDataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            cellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            cellStyle.BackColor = System.Drawing.SystemColors.Window;
            cellStyle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            cellStyle.ForeColor = System.Drawing.SystemColors.ControlText;
            cellStyle.SelectionBackColor = System.Drawing.SystemColors.HotTrack;
            cellStyle.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            cellStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this._productsDataGridView.DefaultCellStyle = cellStyle;
            this._productsDataGridView.Dock = System.Windows.Forms.DockStyle.Fill;
            this._productsDataGridView.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this._productsDataGridView.Location = new System.Drawing.Point(0, 20);
            this._productsDataGridView.Margin = new System.Windows.Forms.Padding(0);
            this._productsDataGridView.Name = "_productsDataGridView";
            this._productsDataGridView.ReadOnly = true;
            this._productsDataGridView.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
            this._productsDataGridView.RowHeadersVisible = false;
            this._productsDataGridView.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this._productsDataGridView.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this._productsDataGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this._productsDataGridView.ShowCellErrors = false;
            this._productsDataGridView.ShowCellToolTips = false;
            this._productsDataGridView.ShowEditingIcon = false;
            this._productsDataGridView.ShowRowErrors = false;
            this._productsDataGridView.Size = new System.Drawing.Size(280, 225);
            this._productsDataGridView.TabIndex = 1;
            this._productsDataGridView.DataSourceChanged += new System.EventHandler(this.OnProductsDataGridViewDataSourceChanged);
            this._productsDataGridView.RowsAdded += new System.Windows.Forms.DataGridViewRowsAddedEventHandler(this.OnRowsAddedProductsDataGridView);
            this._productsDataGridView.Paint += new System.Windows.Forms.PaintEventHandler(this.OnProductsDataGridViewPaint);
            this._productsDataGridView.MouseLeave += new System.EventHandler(this.OnMouseLeave);
            // 
            // _headerFlowLayoutPanel
            // 
            this._headerFlowLayoutPanel.Controls.Add(this._headerDescriptionLabel);
            this._headerFlowLayoutPanel.Controls.Add(this._headerDeviceLabel);
            this._headerFlowLayoutPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this._headerFlowLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this._headerFlowLayoutPanel.Margin = new System.Windows.Forms.Padding(0);
            this._headerFlowLayoutPanel.Name = "_headerFlowLayoutPanel";
            this._headerFlowLayoutPanel.Size = new System.Drawing.Size(280, 20);
            this._headerFlowLayoutPanel.TabIndex = 2;
            // 
            // _headerDeviceLabel
            // 
            this._headerDeviceLabel.AutoSize = true;
            this._headerDeviceLabel.Location = new System.Drawing.Point(134, 0);
            this._headerDeviceLabel.Name = "_headerDeviceLabel";
            this._headerDeviceLabel.Padding = new System.Windows.Forms.Padding(0, 2, 0, 0);
            this._headerDeviceLabel.Size = new System.Drawing.Size(65, 15);
            this._headerDeviceLabel.TabIndex = 1;
            this._headerDeviceLabel.Text = "Test-Device";
            // 
            // ProductPopUp
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.AutoSize = true;
            this.BackColor = Color.White;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this._productsDataGridView);
            this.Controls.Add(this._headerFlowLayoutPanel);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "ProductPopUp";
            this.Size = new System.Drawing.Size(280, 245);
            this.SizeChanged += new System.EventHandler(this.ProductPopUpSizeChanged);
            ((System.ComponentModel.ISupportInitialize)(this._productsDataGridView)).EndInit();
            this._headerFlowLayoutPanel.ResumeLayout(false);
            this._headerFlowLayoutPanel.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion


        #region Private Members

        /// <summary>
        /// All four constants are pixels: the starting minimum width, the slack added to the
        /// measured header text, the amount taken off the computed height, and the amount added to
        /// the grid width.
        /// </summary>
        private const int ProductPopUpMinimumWidth = 30;
        private const int ProductPopUpValueWidthBuffer = 20;
        private const int HeightOffset = 14;
        private const int ProductPopUpBorderWidthCorrection = 3;

        /// <summary>
        /// Backs the grid; built in InitializeGrid and disposed with the control.
        /// </summary>
        private DataTable _dataTable;
        private bool _disposed;
        private readonly Font _headerFont;
        private ToolStripDropDown _popup;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label _headerDescriptionLabel;
        private System.Windows.Forms.DataGridView _productsDataGridView;
        private System.Windows.Forms.FlowLayoutPanel _headerFlowLayoutPanel;
        private System.Windows.Forms.Label _headerDeviceLabel;

        #endregion
    }
}
