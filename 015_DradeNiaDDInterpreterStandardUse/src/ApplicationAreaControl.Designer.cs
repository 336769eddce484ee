namespace DradeNia.DDInterpreter.StandardUserInterfaces {
	partial class ApplicationAreaControl {
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ApplicationAreaControl));
			this.imageListLargeStatusImages = new System.Windows.Forms.ImageList(this.components);
			this.imageListSmallStatusImages = new System.Windows.Forms.ImageList(this.components);
			this.SuspendLayout();
			// 
			// imageListLargeStatusImages
			// 
			this.imageListLargeStatusImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListLargeStatusImages.ImageStream")));
			this.imageListLargeStatusImages.TransparentColor = System.Drawing.Color.Transparent;
			this.imageListLargeStatusImages.Images.SetKeyName(0, "Page_ItemState_ActiveChanged.ico");
			this.imageListLargeStatusImages.Images.SetKeyName(1, "Page_ItemState_ActiveDynamic.ico");
			this.imageListLargeStatusImages.Images.SetKeyName(2, "Page_ItemState_ActiveInvalid.ico");
			this.imageListLargeStatusImages.Images.SetKeyName(3, "Page_ItemState_ActiveDifferentFromDevice.ico");
			// 
			// imageListSmallStatusImages
			// 
			this.imageListSmallStatusImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListSmallStatusImages.ImageStream")));
			this.imageListSmallStatusImages.TransparentColor = System.Drawing.Color.Transparent;
			this.imageListSmallStatusImages.Images.SetKeyName(0, "Page_ItemState_ActiveChanged.ico");
			this.imageListSmallStatusImages.Images.SetKeyName(1, "Page_ItemState_ActiveDynamic.ico");
			this.imageListSmallStatusImages.Images.SetKeyName(2, "Page_ItemState_ActiveInvalid.ico");
			this.imageListSmallStatusImages.Images.SetKeyName(3, "Page_ItemState_ActiveDifferentFromDevice.ico");
			// 
			// ApplicationAreaControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.SystemColors.ControlLightLight;
			this.Name = "ApplicationAreaControl";
			this.Size = new System.Drawing.Size(224, 210);
			this.ResumeLayout(false);

		}

		#endregion

		private System.Windows.Forms.ImageList imageListLargeStatusImages;
		private System.Windows.Forms.ImageList imageListSmallStatusImages;
	}
}
