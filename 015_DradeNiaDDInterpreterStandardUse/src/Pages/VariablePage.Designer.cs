namespace DradeNia.DDInterpreter.StandardUserInterfaces.Pages
{
    partial class VariablePage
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VariablePage));
            this.imageListToolBarIcons = new System.Windows.Forms.ImageList(this.components);
            this.treeListVariables = new TreeListControl();
            this.SuspendLayout();
            this.imageListToolBarIcons.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListToolBarIcons.ImageStream")));
            this.imageListToolBarIcons.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListToolBarIcons.Images.SetKeyName(0, "Page_ShowMinMax.ico");
            this.treeListVariables.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeListVariables.Location = new System.Drawing.Point(3, 3);
            this.treeListVariables.Name = "treeListVariables";
            this.treeListVariables.Size = new System.Drawing.Size(394, 353);
            this.treeListVariables.TabIndex = 4;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.treeListVariables);
            this.Name = "VariablePage";
            this.Padding = new System.Windows.Forms.Padding(3);
            this.Size = new System.Drawing.Size(400, 359);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.ImageList imageListToolBarIcons;
        private TreeListControl treeListVariables;
    }
}
