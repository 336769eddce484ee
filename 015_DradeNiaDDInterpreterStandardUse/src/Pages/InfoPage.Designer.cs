namespace DradeNia.DDInterpreter.StandardUserInterfaces.Pages
{
    internal partial class InfoPage
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.WebBrowser webBrowserTop;
        private System.Windows.Forms.Panel panelMiddle;
        private System.Windows.Forms.WebBrowser webBrowserBottom;
        private System.Windows.Forms.TextBox textBoxVersionInfo;
        private System.Windows.Forms.Label labelCaption;
        private System.Windows.Forms.PictureBox pictureBoxDeviceConnectionSymbol;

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
            this.webBrowserTop = new System.Windows.Forms.WebBrowser();
            this.panelMiddle = new System.Windows.Forms.Panel();
            this.textBoxVersionInfo = new System.Windows.Forms.TextBox();
            this.labelCaption = new System.Windows.Forms.Label();
            this.webBrowserBottom = new System.Windows.Forms.WebBrowser();
            this.pictureBoxDeviceConnectionSymbol = new System.Windows.Forms.PictureBox();
            this.panelMiddle.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxDeviceConnectionSymbol)).BeginInit();
            this.SuspendLayout();
            // 
            // webBrowserTop
            // 
            this.webBrowserTop.AllowNavigation = false;
            this.webBrowserTop.AllowWebBrowserDrop = false;
            this.webBrowserTop.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                | System.Windows.Forms.AnchorStyles.Right)));
            this.webBrowserTop.IsWebBrowserContextMenuEnabled = false;
            this.webBrowserTop.Location = new System.Drawing.Point(3, 10);
            this.webBrowserTop.MinimumSize = new System.Drawing.Size(20, 20);
            this.webBrowserTop.Name = "webBrowserTop";
            this.webBrowserTop.ScrollBarsEnabled = false;
            this.webBrowserTop.Size = new System.Drawing.Size(394, 70);
            this.webBrowserTop.TabIndex = 0;
            this.webBrowserTop.WebBrowserShortcutsEnabled = false;
            // 
            // panelMiddle
            // 
            this.panelMiddle.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                | System.Windows.Forms.AnchorStyles.Right)));
            this.panelMiddle.BackColor = System.Drawing.SystemColors.ControlLight;
            this.panelMiddle.Controls.Add(this.textBoxVersionInfo);
            this.panelMiddle.Controls.Add(this.labelCaption);
            this.panelMiddle.Location = new System.Drawing.Point(3, 80);
            this.panelMiddle.Name = "panelMiddle";
            this.panelMiddle.Size = new System.Drawing.Size(394, 80);
            this.panelMiddle.TabIndex = 1;
            // 
            // textBoxVersionInfo
            // 
            this.textBoxVersionInfo.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                | System.Windows.Forms.AnchorStyles.Left)
                | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxVersionInfo.Location = new System.Drawing.Point(3, 36);
            this.textBoxVersionInfo.Multiline = true;
            this.textBoxVersionInfo.Name = "textBoxVersionInfo";
            this.textBoxVersionInfo.ReadOnly = true;
            this.textBoxVersionInfo.Size = new System.Drawing.Size(388, 33);
            this.textBoxVersionInfo.TabIndex = 1;
            this.textBoxVersionInfo.Text = "123\r\n456";
            // 
            // labelCaption
            // 
            this.labelCaption.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                | System.Windows.Forms.AnchorStyles.Right)));
            this.labelCaption.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelCaption.Location = new System.Drawing.Point(3, 3);
            this.labelCaption.Name = "labelCaption";
            this.labelCaption.Size = new System.Drawing.Size(388, 30);
            this.labelCaption.TabIndex = 0;
            this.labelCaption.Text = "label1";
            this.labelCaption.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // webBrowserBottom
            // 
            this.webBrowserBottom.AllowNavigation = false;
            this.webBrowserBottom.AllowWebBrowserDrop = false;
            this.webBrowserBottom.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                | System.Windows.Forms.AnchorStyles.Left)
                | System.Windows.Forms.AnchorStyles.Right)));
            this.webBrowserBottom.IsWebBrowserContextMenuEnabled = false;
            this.webBrowserBottom.Location = new System.Drawing.Point(3, 161);
            this.webBrowserBottom.MinimumSize = new System.Drawing.Size(20, 20);
            this.webBrowserBottom.Name = "webBrowserBottom";
            this.webBrowserBottom.Size = new System.Drawing.Size(394, 235);
            this.webBrowserBottom.TabIndex = 2;
            this.webBrowserBottom.WebBrowserShortcutsEnabled = false;
            // 
            // pictureBoxDeviceConnectionSymbol
            // 
            this.pictureBoxDeviceConnectionSymbol.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                | System.Windows.Forms.AnchorStyles.Left)
                | System.Windows.Forms.AnchorStyles.Right)));
            this.pictureBoxDeviceConnectionSymbol.Location = new System.Drawing.Point(3, 161);
            this.pictureBoxDeviceConnectionSymbol.Name = "pictureBoxDeviceConnectionSymbol";
            this.pictureBoxDeviceConnectionSymbol.Size = new System.Drawing.Size(50, 50);
            this.pictureBoxDeviceConnectionSymbol.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureBoxDeviceConnectionSymbol.TabIndex = 3;
            this.pictureBoxDeviceConnectionSymbol.TabStop = false;
            this.pictureBoxDeviceConnectionSymbol.Visible = false;
            // 
            // InfoPage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.pictureBoxDeviceConnectionSymbol);
            this.Controls.Add(this.webBrowserBottom);
            this.Controls.Add(this.panelMiddle);
            this.Controls.Add(this.webBrowserTop);
            this.Name = "InfoPage";
            this.Size = new System.Drawing.Size(400, 400);
            this.panelMiddle.ResumeLayout(false);
            this.panelMiddle.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxDeviceConnectionSymbol)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
