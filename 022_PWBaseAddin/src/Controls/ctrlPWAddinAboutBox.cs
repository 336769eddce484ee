/*
 * Shows an about box for an addin with a title, the source object's version, the file path of the
 * assembly that defines the source object, and an OK button. The designer code builds the layout.
 * OnControlInitialise fills in the version and path once the base control has stored the source
 * object, and OnLoad wires the button to the hosting form.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using PWID.Interfaces;

namespace PWBaseAddin.Controls
{
    public class ctrlPWAddinAboutBox : BaseControls.ctrlPWBaseAddinControl
    {
        public ctrlPWAddinAboutBox()
        {
            InitializeComponent();
        }

        //Das Formular überschreibt den Löschvorgang, um die Komponentenliste zu bereinigen.
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        private System.ComponentModel.IContainer components;

        //HINWEIS: Die folgende Prozedur ist für den Windows Form-Designer erforderlich.
        //Das Verändern kann mit dem Windows Form-Designer erfolgen.  
        //Verwenden Sie nicht den Code-Editor zur Bearbeitung.
        private System.Windows.Forms.Label lblCopyright;
        private System.Windows.Forms.TextBox txtPath;
        private System.Windows.Forms.Label lblPath;
        private System.Windows.Forms.TextBox txtVersion;
        private System.Windows.Forms.Label lblVersion;
        private System.Windows.Forms.Button btOK;
        private System.Windows.Forms.Label lblTitle;
        private System.Windows.Forms.PictureBox Image1;
        private System.Windows.Forms.ToolTip ToolTip;

        [DebuggerStepThrough()]
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ctrlPWAddinAboutBox));
            this.lblCopyright = new System.Windows.Forms.Label();
            this.txtPath = new System.Windows.Forms.TextBox();
            this.lblPath = new System.Windows.Forms.Label();
            this.txtVersion = new System.Windows.Forms.TextBox();
            this.lblVersion = new System.Windows.Forms.Label();
            this.btOK = new System.Windows.Forms.Button();
            this.lblTitle = new System.Windows.Forms.Label();
            this.Image1 = new System.Windows.Forms.PictureBox();
            this.ToolTip = new System.Windows.Forms.ToolTip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.Image1)).BeginInit();
            this.SuspendLayout();
            // 
            // lblCopyright
            // 
            this.lblCopyright.Location = new System.Drawing.Point(52, 88);
            this.lblCopyright.Name = "lblCopyright";
            this.lblCopyright.Size = new System.Drawing.Size(294, 18);
            this.lblCopyright.TabIndex = 36;
            this.lblCopyright.Tag = "NOLANG";
            this.lblCopyright.Text = "© Example Software Group 2003-2019";
            // 
            // txtPath
            // 
            this.txtPath.BackColor = System.Drawing.SystemColors.Control;
            this.txtPath.Location = new System.Drawing.Point(112, 60);
            this.txtPath.Name = "txtPath";
            this.txtPath.ReadOnly = true;
            this.txtPath.Size = new System.Drawing.Size(439, 20);
            this.txtPath.TabIndex = 33;
            // 
            // lblPath
            // 
            this.lblPath.Location = new System.Drawing.Point(52, 62);
            this.lblPath.Name = "lblPath";
            this.lblPath.Size = new System.Drawing.Size(50, 16);
            this.lblPath.TabIndex = 32;
            this.lblPath.Text = "Pfad";
            // 
            // txtVersion
            // 
            this.txtVersion.BackColor = System.Drawing.SystemColors.Control;
            this.txtVersion.Location = new System.Drawing.Point(112, 36);
            this.txtVersion.Name = "txtVersion";
            this.txtVersion.ReadOnly = true;
            this.txtVersion.Size = new System.Drawing.Size(82, 20);
            this.txtVersion.TabIndex = 31;
            // 
            // lblVersion
            // 
            this.lblVersion.Location = new System.Drawing.Point(52, 38);
            this.lblVersion.Name = "lblVersion";
            this.lblVersion.Size = new System.Drawing.Size(50, 16);
            this.lblVersion.TabIndex = 30;
            this.lblVersion.Text = "Version";
            // 
            // btOK
            // 
            this.btOK.BackColor = System.Drawing.SystemColors.Control;
            this.btOK.CausesValidation = false;
            this.btOK.Cursor = System.Windows.Forms.Cursors.Default;
            this.btOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btOK.ForeColor = System.Drawing.SystemColors.ControlText;
            this.btOK.Location = new System.Drawing.Point(471, 118);
            this.btOK.Name = "btOK";
            this.btOK.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.btOK.Size = new System.Drawing.Size(80, 22);
            this.btOK.TabIndex = 27;
            this.btOK.Text = "&OK";
            this.btOK.UseVisualStyleBackColor = false;
            // 
            // lblTitle
            // 
            this.lblTitle.BackColor = System.Drawing.SystemColors.Control;
            this.lblTitle.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.0f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTitle.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblTitle.Location = new System.Drawing.Point(52, 8);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblTitle.Size = new System.Drawing.Size(200, 24);
            this.lblTitle.TabIndex = 28;
            this.lblTitle.Tag = "NOLANG";
            this.lblTitle.Text = "Addin";
            // 
            // Image1
            // 
            this.Image1.Cursor = System.Windows.Forms.Cursors.Default;
            this.Image1.Image = ((System.Drawing.Image)(resources.GetObject("Image1.Image")));
            this.Image1.Location = new System.Drawing.Point(8, 6);
            this.Image1.Name = "Image1";
            this.Image1.Size = new System.Drawing.Size(32, 32);
            this.Image1.TabIndex = 29;
            this.Image1.TabStop = false;
            // 
            // ctrlPWAddinAboutBox
            // 
            this.Controls.Add(this.lblCopyright);
            this.Controls.Add(this.txtPath);
            this.Controls.Add(this.lblPath);
            this.Controls.Add(this.txtVersion);
            this.Controls.Add(this.lblVersion);
            this.Controls.Add(this.btOK);
            this.Controls.Add(this.lblTitle);
            this.Controls.Add(this.Image1);
            this.Name = "ctrlPWAddinAboutBox";
            this.Size = new System.Drawing.Size(567, 143);
            ((System.ComponentModel.ISupportInitialize)(this.Image1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        protected override void OnLoad(EventArgs e)
        {
            // OK serves as both accept and cancel button, so Enter and Esc both close the form
            // with DialogResult.OK. ParentForm is used unchecked, so the control must be hosted in
            // a Form when it loads.
            ParentForm.AcceptButton = btOK;
            ParentForm.CancelButton = btOK;
            base.OnLoad(e);
        }

        protected override bool OnControlInitialise()
        {
            // Requires initialise with a clsPWBaseAddin, since SourceObject is used here without a
            // null check.
            IQuaneVelDescriptor desc = SourceObject;
            txtVersion.Text = desc.Version;
            // Location of the assembly that defines the source object's runtime type; the tooltip
            // repeats it in full when the text box is too narrow to show it.
            Assembly ass = Assembly.GetAssembly(SourceObject.GetType());
            txtPath.Text = ass.Location;
            ToolTip.SetToolTip(txtPath, ass.Location);
            return true;
        }
    }
}
