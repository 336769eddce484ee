/*
 * Lays out the process-data page as a header panel with the page heading, followed by input and
 * output panels, all docked to the top. Each section has a heading label over a tree list that
 * fills the rest. The components container owns the image list, so Dispose releases it. Init hides
 * missing sections.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

using LidorSystems.IntegralUI;
using LidorSystems.IntegralUI.Lists;

using DradeNia.DDInterpreter.BusinessLogic.UserInterfaceSupport;

using BasicComponents.BasicDeviceModel.Presentation;

namespace DradeNia.DDInterpreter.StandardUserInterfaces.Pages
{
    partial class ProcessDataPage
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.Label labelHeading;
        private System.Windows.Forms.Label labelHeadingInput;
        private System.Windows.Forms.Label labelHeadingOutput;

        private TreeListControl treeListOutput;
        private TreeListControl treeListInput;
        private ImageList imageListToolBarIcons;

        /// <summary>
        /// The resize handler subtracts this panel's height and the bottom padding, then gives
        /// input and output half each: 587 - 38 - 3 = 546, so 273 each.
        /// </summary>
        private Panel panelHead;
        private Panel panelInput;
        private Panel panelOutput;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose( bool disposing )
        {
            if( disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Designer-generated Component Designer code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProcessDataPage));
            this.labelHeading = new System.Windows.Forms.Label();
            this.labelHeadingInput = new System.Windows.Forms.Label();
            this.labelHeadingOutput = new System.Windows.Forms.Label();
            this.panelHead = new System.Windows.Forms.Panel();
            this.panelInput = new System.Windows.Forms.Panel();
            this.panelOutput = new System.Windows.Forms.Panel();
            this.imageListToolBarIcons = new System.Windows.Forms.ImageList(this.components);
            this.treeListInput = new TreeListControl();
            this.treeListOutput = new TreeListControl();
            this.panelHead.SuspendLayout();
            this.panelInput.SuspendLayout();
            this.panelOutput.SuspendLayout();
            this.SuspendLayout();

            // 
            // labelHeading
            // 
            this.labelHeading.Dock = DockStyle.Top;
            this.labelHeading.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelHeading.Location = new System.Drawing.Point(3, 10);
            this.labelHeading.Name = "labelHeading";
            this.labelHeading.Size = new System.Drawing.Size(397, 23);
            this.labelHeading.TabIndex = 4;
            this.labelHeading.Text = "XXX";

            // 
            // labelHeadingInput
            // 
            this.labelHeadingInput.Dock = DockStyle.Top;
            this.labelHeadingInput.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelHeadingInput.Location = new System.Drawing.Point(3, 0);
            this.labelHeadingInput.Name = "labelHeadingInput";
            this.labelHeadingInput.Size = new System.Drawing.Size(397, 23);
            this.labelHeadingInput.TabIndex = 6;
            this.labelHeadingInput.Text = "XXX";

            // 
            // labelHeadingOutput
            // 
            this.labelHeadingOutput.Dock = DockStyle.Top;
            this.labelHeadingOutput.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelHeadingOutput.Location = new System.Drawing.Point(3, 3);
            this.labelHeadingOutput.Name = "labelHeadingOutput";
            this.labelHeadingOutput.Size = new System.Drawing.Size(397, 23);
            this.labelHeadingOutput.TabIndex = 8;
            this.labelHeadingOutput.Text = "XXX";

            // 
            // panelHead
            //
            this.panelHead.Controls.Add(this.labelHeading);
            this.panelHead.Dock = DockStyle.Top;
            this.panelHead.Location = new System.Drawing.Point(0, 0);
            this.panelHead.Name = "panelHead";
            this.panelHead.Size = new System.Drawing.Size(400, 38);
            this.panelHead.TabIndex = 1;
            this.panelHead.Padding = new Padding(0, 10, 0, 0);

            // 
            // panelInput
            //
            this.panelInput.Controls.Add(this.treeListInput);
            this.panelInput.Controls.Add(this.labelHeadingInput);
            this.panelInput.Dock = DockStyle.Top;
            this.panelInput.Location = new System.Drawing.Point(0, 38);
            this.panelInput.Name = "panelInput";
            this.panelInput.Size = new System.Drawing.Size(400, 200);
            this.panelInput.TabIndex = 2;

            // 
            // panelOutput
            //
            this.panelOutput.Controls.Add(this.treeListOutput);
            this.panelOutput.Controls.Add(this.labelHeadingOutput);
            this.panelOutput.Dock = DockStyle.Top;
            this.panelOutput.Location = new System.Drawing.Point(0, 238);
            this.panelOutput.Name = "panelOutput";
            this.panelOutput.Size = new System.Drawing.Size(400, 200);
            this.panelOutput.TabIndex = 3;
            this.panelOutput.Padding = new Padding(0, 3, 0, 0);

            // 
            // treeListInput
            // 
            this.treeListInput.Dock = DockStyle.Fill;
            this.treeListInput.Location = new System.Drawing.Point(3, 23);
            this.treeListInput.Name = "treeListInput";
            this.treeListInput.Size = new System.Drawing.Size(397, 177);
            this.treeListInput.TabIndex = 7;
            
            // 
            // treeListOutput
            // 
            this.treeListOutput.Dock = DockStyle.Fill;
            this.treeListOutput.Location = new System.Drawing.Point(3, 26);
            this.treeListOutput.Name = "treeListOutput";
            this.treeListOutput.Size = new System.Drawing.Size(397, 174);
            this.treeListOutput.TabIndex = 9;
     
            // 
            // imageListToolBarIcons
            // 
            this.imageListToolBarIcons.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListToolBarIcons.ImageStream")));
            this.imageListToolBarIcons.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListToolBarIcons.Images.SetKeyName(0, "Page_CyclicRefresh3.ico");

            // 
            // ProcessDataPage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;

            this.Controls.Add(this.panelOutput);
            this.Controls.Add(this.panelInput);
            this.Controls.Add(this.panelHead);

            this.Name = "ProcessDataPage";
            this.Padding = new Padding(3, 0, 3, 3);
            this.Size = new System.Drawing.Size(400, 587);
            this.Resize += new EventHandler(OnResizeProcessDataPage);
            this.panelHead.ResumeLayout(false);
            this.panelInput.ResumeLayout(false);
            this.panelOutput.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
