namespace DradeNia.DDFinderClient
{
  partial class OverviewUserControl
  {
    /// <summary> 
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary> 
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Component Designer generated code

    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this._checkBoxShowAsIoddList = new System.Windows.Forms.CheckBox();
      this._lblTreeCaption = new System.Windows.Forms.Label();
      this._treeDeviceVariants = new System.Windows.Forms.TreeView();
      this.SuspendLayout();
      // 
      // _checkBoxShowAsIoddList
      // 
      this._checkBoxShowAsIoddList.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this._checkBoxShowAsIoddList.Enabled = false;
      this._checkBoxShowAsIoddList.Location = new System.Drawing.Point(430, 0);
      this._checkBoxShowAsIoddList.Name = "_checkBoxShowAsIoddList";
      this._checkBoxShowAsIoddList.Size = new System.Drawing.Size(150, 17);
      this._checkBoxShowAsIoddList.TabIndex = 2;
      this._checkBoxShowAsIoddList.Text = "Show as IODD list";
      this._checkBoxShowAsIoddList.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      this._checkBoxShowAsIoddList.UseVisualStyleBackColor = true;
      this._checkBoxShowAsIoddList.CheckedChanged += new System.EventHandler(this.OnCheckChangedCheckBoxShowAsIoddList);
      // 
      // _lblTreeCaption
      // 
      this._lblTreeCaption.AutoSize = true;
      this._lblTreeCaption.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this._lblTreeCaption.Location = new System.Drawing.Point(0, 0);
      this._lblTreeCaption.Name = "_lblTreeCaption";
      this._lblTreeCaption.Size = new System.Drawing.Size(72, 13);
      this._lblTreeCaption.TabIndex = 1;
      this._lblTreeCaption.Text = "X Overview";
      // 
      // _treeDeviceVariants
      // 
      this._treeDeviceVariants.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this._treeDeviceVariants.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this._treeDeviceVariants.ForeColor = System.Drawing.SystemColors.WindowText;
      this._treeDeviceVariants.HideSelection = false;
      this._treeDeviceVariants.Location = new System.Drawing.Point(0, 20);
      this._treeDeviceVariants.Name = "_treeDeviceVariants";
      this._treeDeviceVariants.Size = new System.Drawing.Size(580, 560);
      this._treeDeviceVariants.TabIndex = 3;
      this._treeDeviceVariants.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.OnAfterSelectTreeDeviceVariants);
      this._treeDeviceVariants.Click += new System.EventHandler(this.OnClickTreeDeviceVariants);
      this._treeDeviceVariants.DoubleClick += new System.EventHandler(this.OnDoubleClickTreeDeviceVariants);
      // 
      // OverviewUserControl
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this._checkBoxShowAsIoddList);
      this.Controls.Add(this._lblTreeCaption);
      this.Controls.Add(this._treeDeviceVariants);
      this.Name = "OverviewUserControl";
      this.Size = new System.Drawing.Size(580, 580);
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    #endregion

    private System.Windows.Forms.CheckBox _checkBoxShowAsIoddList;
    private System.Windows.Forms.Label _lblTreeCaption;
    private System.Windows.Forms.TreeView _treeDeviceVariants;
  }
}
