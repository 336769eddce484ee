namespace PWErrorMsg
{
  public partial class ctrlErrorMsg
  {
    private System.ComponentModel.IContainer components;
    internal System.Windows.Forms.ToolTip ToolTip;
    public System.Windows.Forms.GroupBox Frame1;
    public System.Windows.Forms.PictureBox Image1;
    internal System.Windows.Forms.Panel panButtons;
    public System.Windows.Forms.CheckBox chkError;
    public System.Windows.Forms.Button btOK;
    internal System.Windows.Forms.Label lblSource;
    public System.Windows.Forms.PictureBox imgSource;
    internal System.Windows.Forms.ImageList imgListTemp;
    internal System.Windows.Forms.RichTextBox txtMsg;

    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (components != null)
        {
          components.Dispose();
        }
        m_Language = null;
      }
      base.Dispose(disposing);
    }

    [System.Diagnostics.DebuggerStepThrough]
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ctrlErrorMsg));
      this.ToolTip = new System.Windows.Forms.ToolTip(this.components);
      this.Frame1 = new System.Windows.Forms.GroupBox();
      this.txtMsg = new System.Windows.Forms.RichTextBox();
      this.imgSource = new System.Windows.Forms.PictureBox();
      this.lblSource = new System.Windows.Forms.Label();
      this.Image1 = new System.Windows.Forms.PictureBox();
      this.panButtons = new System.Windows.Forms.Panel();
      this.chkError = new System.Windows.Forms.CheckBox();
      this.btOK = new System.Windows.Forms.Button();
      this.imgListTemp = new System.Windows.Forms.ImageList(this.components);
      this.Frame1.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)this.imgSource).BeginInit();
      ((System.ComponentModel.ISupportInitialize)this.Image1).BeginInit();
      this.panButtons.SuspendLayout();
      this.SuspendLayout();
      //
      // Frame1
      //
      this.Frame1.BackColor = System.Drawing.SystemColors.Control;
      this.Frame1.Controls.Add(this.txtMsg);
      this.Frame1.Controls.Add(this.imgSource);
      this.Frame1.Controls.Add(this.lblSource);
      this.Frame1.Controls.Add(this.Image1);
      this.Frame1.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.Frame1.ForeColor = System.Drawing.SystemColors.ControlText;
      this.Frame1.Location = new System.Drawing.Point(4, 0);
      this.Frame1.Name = "Frame1";
      this.Frame1.RightToLeft = System.Windows.Forms.RightToLeft.No;
      this.Frame1.Size = new System.Drawing.Size(528, 220);
      this.Frame1.TabIndex = 1;
      this.Frame1.TabStop = false;
      this.Frame1.Tag = "NOLANG";
      //
      // txtMsg
      //
      this.txtMsg.BackColor = System.Drawing.SystemColors.Control;
      this.txtMsg.Location = new System.Drawing.Point(72, 40);
      this.txtMsg.Name = "txtMsg";
      this.txtMsg.ReadOnly = true;
      this.txtMsg.Size = new System.Drawing.Size(448, 172);
      this.txtMsg.TabIndex = 6;
      this.txtMsg.Text = "RichTextBox1";
      //
      // imgSource
      //
      this.imgSource.Cursor = System.Windows.Forms.Cursors.Default;
      this.imgSource.Image = (System.Drawing.Image)resources.GetObject("imgSource.Image");
      this.imgSource.Location = new System.Drawing.Point(20, 20);
      this.imgSource.Name = "imgSource";
      this.imgSource.Size = new System.Drawing.Size(32, 32);
      this.imgSource.TabIndex = 5;
      this.imgSource.TabStop = false;
      //
      // lblSource
      //
      this.lblSource.Location = new System.Drawing.Point(72, 20);
      this.lblSource.Name = "lblSource";
      this.lblSource.Size = new System.Drawing.Size(448, 16);
      this.lblSource.TabIndex = 4;
      this.lblSource.Tag = "NOLANG";
      //
      // Image1
      //
      this.Image1.Cursor = System.Windows.Forms.Cursors.Default;
      this.Image1.Image = (System.Drawing.Image)resources.GetObject("Image1.Image");
      this.Image1.Location = new System.Drawing.Point(20, 64);
      this.Image1.Name = "Image1";
      this.Image1.Size = new System.Drawing.Size(32, 32);
      this.Image1.TabIndex = 3;
      this.Image1.TabStop = false;
      //
      // panButtons
      //
      this.panButtons.Controls.Add(this.chkError);
      this.panButtons.Controls.Add(this.btOK);
      this.panButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
      this.panButtons.Location = new System.Drawing.Point(0, 224);
      this.panButtons.Name = "panButtons";
      this.panButtons.Size = new System.Drawing.Size(536, 32);
      this.panButtons.TabIndex = 2;
      //
      // chkError
      //
      this.chkError.BackColor = System.Drawing.SystemColors.Control;
      this.chkError.Cursor = System.Windows.Forms.Cursors.Default;
      this.chkError.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.chkError.ForeColor = System.Drawing.SystemColors.ControlText;
      this.chkError.Location = new System.Drawing.Point(8, 6);
      this.chkError.Name = "chkError";
      this.chkError.RightToLeft = System.Windows.Forms.RightToLeft.No;
      this.chkError.Size = new System.Drawing.Size(344, 17);
      this.chkError.TabIndex = 5;
      this.chkError.Text = "&Weitere Fehlermeldungen dieser Quelle ignorieren";
      this.chkError.UseVisualStyleBackColor = false;
      //
      // btOK
      //
      this.btOK.BackColor = System.Drawing.SystemColors.Control;
      this.btOK.Cursor = System.Windows.Forms.Cursors.Default;
      this.btOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.btOK.ForeColor = System.Drawing.SystemColors.ControlText;
      this.btOK.Location = new System.Drawing.Point(448, 6);
      this.btOK.Name = "btOK";
      this.btOK.RightToLeft = System.Windows.Forms.RightToLeft.No;
      this.btOK.Size = new System.Drawing.Size(80, 22);
      this.btOK.TabIndex = 4;
      this.btOK.Text = "&OK";
      this.btOK.UseVisualStyleBackColor = false;
      this.btOK.Click += new System.EventHandler(this.btOK_Click);
      //
      // imgListTemp
      //
      this.imgListTemp.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
      this.imgListTemp.ImageSize = new System.Drawing.Size(32, 32);
      this.imgListTemp.TransparentColor = System.Drawing.Color.Transparent;
      //
      // ctrlErrorMsg
      //
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.panButtons);
      this.Controls.Add(this.Frame1);
      this.Name = "ctrlErrorMsg";
      this.Size = new System.Drawing.Size(536, 256);
      this.Frame1.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)this.imgSource).EndInit();
      ((System.ComponentModel.ISupportInitialize)this.Image1).EndInit();
      this.panButtons.ResumeLayout(false);
      this.ResumeLayout(false);
    }
  }
}
