/*
 * Lays out the process-data info page as three panels. The condition and input panels dock to the
 * top and the output panel to the bottom, each with a heading label over a tree list that fills
 * the rest. Init in the other part hides a panel whose presenter or group is missing, and the
 * resize handler splits the remaining height between input and output.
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
    partial class ProcessDataInfoPage
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.Label labelHeadingCondition;
        private System.Windows.Forms.Label labelHeadingInput;
        private System.Windows.Forms.Label labelHeadingOutput;

        private TreeListControl treeListOutput;
        private TreeListControl treeListInput;
        private TreeListControl treeListCondition;

        /// <summary>
        /// Each panel has a 10-pixel top padding above its heading. When both input and output
        /// groups exist, the resize handler replaces the input and output designer heights (200
        /// each).
        /// </summary>
        private Panel panelCondition;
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
            this.labelHeadingCondition = new System.Windows.Forms.Label();
            this.labelHeadingInput = new System.Windows.Forms.Label();
            this.labelHeadingOutput = new System.Windows.Forms.Label();

            panelCondition = new Panel();
            panelInput = new Panel();
            panelOutput = new Panel();

            this.treeListOutput = new TreeListControl();
            this.treeListInput = new TreeListControl();
            this.treeListCondition = new TreeListControl();
            this.panelCondition.SuspendLayout();
            this.panelInput.SuspendLayout();
            this.panelOutput.SuspendLayout();
            this.SuspendLayout();

            // 
            // treeListCondition
            // 
            this.treeListCondition.Dock = DockStyle.Fill;
            this.treeListCondition.Location = new System.Drawing.Point(3, 33);
            this.treeListCondition.Name = "treeListCondition";
            this.treeListCondition.Size = new System.Drawing.Size(394, 67);
            this.treeListCondition.TabIndex = 5;
            
            // 
            // treeListInput
            // 
            this.treeListInput.Dock = DockStyle.Fill;
            this.treeListInput.Location = new System.Drawing.Point(3, 33);
            this.treeListInput.Name = "treeListInput";
            this.treeListInput.Size = new System.Drawing.Size(394, 167);
            this.treeListInput.TabIndex = 7;
            
            // 
            // treeListOutput
            // 
            this.treeListOutput.Dock = DockStyle.Fill;
            this.treeListOutput.Location = new System.Drawing.Point(3, 33);
            this.treeListOutput.Name = "treeListOutput";
            this.treeListOutput.Size = new System.Drawing.Size(394, 164);
            this.treeListOutput.TabIndex = 9;
            
            // 
            // labelHeadingCondition
            // 
            this.labelHeadingCondition.Dock = DockStyle.Top;
            this.labelHeadingCondition.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelHeadingCondition.Location = new System.Drawing.Point(3, 10);
            this.labelHeadingCondition.Name = "labelHeadingCondition";
            this.labelHeadingCondition.Size = new System.Drawing.Size(394, 23);
            this.labelHeadingCondition.TabIndex = 4;
            this.labelHeadingCondition.Text = "XXX";

            // 
            // labelHeadingInput
            // 
            this.labelHeadingInput.Dock = DockStyle.Top;
            this.labelHeadingInput.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelHeadingInput.Location = new System.Drawing.Point(3, 10);
            this.labelHeadingInput.Name = "labelHeadingInput";
            this.labelHeadingInput.Size = new System.Drawing.Size(394, 23);
            this.labelHeadingInput.TabIndex = 6;
            this.labelHeadingInput.Text = "XXX";

            // 
            // labelHeadingOutput
            // 
            this.labelHeadingOutput.Dock = DockStyle.Top;
            this.labelHeadingOutput.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelHeadingOutput.Location = new System.Drawing.Point(3, 10);
            this.labelHeadingOutput.Name = "labelHeadingOutput";
            this.labelHeadingOutput.Size = new System.Drawing.Size(394, 23);
            this.labelHeadingOutput.TabIndex = 8;
            this.labelHeadingOutput.Text = "XXX";

            // 
            // panelCondition
            //
            panelCondition.Controls.Add(this.treeListCondition);
            panelCondition.Controls.Add(this.labelHeadingCondition);
            panelCondition.Dock = DockStyle.Top;
            panelCondition.Location = new System.Drawing.Point(0, 0);
            panelCondition.Name = "panelCondition";
            panelCondition.Size = new System.Drawing.Size(400, 100);
            panelCondition.TabIndex = 1;
            panelCondition.Padding = new Padding(0, 10, 0, 0);

            // 
            // panelInput
            //
            panelInput.Controls.Add(this.treeListInput);
            panelInput.Controls.Add(this.labelHeadingInput);
            panelInput.Dock = DockStyle.Top;
            panelInput.Location = new System.Drawing.Point(0, 100);
            panelInput.Name = "panelInput";
            panelInput.Size = new System.Drawing.Size(400, 200);
            panelInput.TabIndex = 2;
            panelInput.Padding = new Padding(0, 10, 0, 0);

            // 
            // panelOutput
            //
            panelOutput.Controls.Add(this.treeListOutput);
            panelOutput.Controls.Add(this.labelHeadingOutput);
            panelOutput.Dock = DockStyle.Bottom;
            panelOutput.Location = new System.Drawing.Point(0, 387);
            panelOutput.Name = "panelOutput";
            panelOutput.Size = new System.Drawing.Size(400, 200);
            panelOutput.TabIndex = 3;
            panelOutput.Padding = new Padding(0, 10, 0, 0);

            // 
            // ProcessDataInfoPage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.panelOutput);
            this.Controls.Add(this.panelInput);
            this.Controls.Add(this.panelCondition);

            this.Name = "ProcessDataInfoPage";
            this.Size = new System.Drawing.Size(400, 587);
            this.Padding = new Padding(3, 0, 3, 3);
            this.Resize += new System.EventHandler(this.OnResize_ProcessDataInfoPage);
            this.panelCondition.ResumeLayout(false);
            this.panelInput.ResumeLayout(false);
            this.panelOutput.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
