using IxmeLix5;
using IxmeLix5.ButtonLibrary;
using System.Drawing;
using System.Windows.Forms;

namespace PWErrorMonitor
{
    partial class ctrlErrorMonitor
    {
        #region Windows Form Designer generated code

        //Required by the Windows Form Designer
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough]
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            ToolTip = new ToolTip(components);
            comdlgSave = new SaveFileDialog();

            btClear = new CommandButton();
            btSave = new CommandButton();
            btAcknowledge = new CommandButton();
            lsvData = new ctrlListView();
            ColumnHeader1 = new ColumnHeader();
            ColumnHeader2 = new ColumnHeader();
            ColumnHeader3 = new ColumnHeader();
            ColumnHeader4 = new ColumnHeader();
            ButtonBar = new ButtonBar();
            lblError = new Label();
            ButtonBar.SuspendLayout();
            SuspendLayout();
            //
            //comdlgSave
            //
            comdlgSave.DefaultExt = "LOG";
            comdlgSave.Filter = "Log Files (*.LOG)|*.LOG";

            // 
            // btClear
            // 
            btClear.Anchor = AnchorStyles.Bottom;
            btClear.BackColor = System.Drawing.SystemColors.Control;
            btClear.Cursor = Cursors.Default;
            btClear.FlatStyle = FlatStyle.System;
            btClear.ForeColor = System.Drawing.SystemColors.ControlText;
            btClear.Location = new Point(580, 6);
            btClear.Name = "btClear";
            btClear.RightToLeft = RightToLeft.No;
            btClear.Size = new Size(80, 22);

            btClear.TabIndex = 4;
            btClear.Text = "&Löschen";
            btClear.UseVisualStyleBackColor = false;
            // 
            // btSave
            // 
            btSave.Anchor = AnchorStyles.Bottom;
            btSave.BackColor = System.Drawing.SystemColors.Control;
            btSave.Cursor = Cursors.Default;
            btSave.FlatStyle = FlatStyle.System;
            btSave.ForeColor = System.Drawing.SystemColors.ControlText;
            btSave.Location = new Point(492, 6);
            btSave.Name = "btSave";
            btSave.RightToLeft = RightToLeft.No;
            btSave.Size = new Size(80, 22);

            btSave.TabIndex = 3;
            btSave.Text = "&Speichern";
            btSave.UseVisualStyleBackColor = false;
            // 
            // btAcknowledge
            // 
            btAcknowledge.Anchor = AnchorStyles.Bottom;
            btAcknowledge.BackColor = System.Drawing.SystemColors.Control;
            btAcknowledge.Cursor = Cursors.Default;
            btAcknowledge.Enabled = false;
            btAcknowledge.FlatStyle = FlatStyle.System;
            btAcknowledge.ForeColor = System.Drawing.SystemColors.ControlText;
            btAcknowledge.Location = new Point(404, 6);
            btAcknowledge.Name = "btAcknowledge";
            btAcknowledge.RightToLeft = RightToLeft.No;
            btAcknowledge.Size = new Size(80, 22);

            btAcknowledge.TabIndex = 2;
            btAcknowledge.Text = "&Aktualisier...";
            btAcknowledge.UseVisualStyleBackColor = false;
            // 
            // lsvData
            // 
            lsvData.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            lsvData.Columns.AddRange(new ColumnHeader[] { ColumnHeader1, ColumnHeader2, ColumnHeader3, ColumnHeader4 });
            lsvData.FullRowSelect = true;
            lsvData.GridLines = true;
            lsvData.HideSelection = false;
            lsvData.Location = new Point(0, 0);
            lsvData.MultiSelect = false;
            lsvData.Name = "lsvData";
            lsvData.Size = new Size(668, 300);

            lsvData.TabIndex = 0;
            lsvData.UseCompatibleStateImageBehavior = false;
            lsvData.View = View.Details;
            // 
            // ColumnHeader1
            // 
            ColumnHeader1.Text = "Lfd.Nr.";
            ColumnHeader1.Width = 53;
            // 
            // ColumnHeader2
            // 
            ColumnHeader2.Text = "Datum";
            ColumnHeader2.Width = 115;
            // 
            // ColumnHeader3
            // 
            ColumnHeader3.Text = "Quelle";
            ColumnHeader3.Width = 109;
            // 
            // ColumnHeader4
            // 
            ColumnHeader4.Text = "Text";
            ColumnHeader4.Width = 387;
            // 
            // ButtonBar
            // 
            ButtonBar.Controls.Add(lblError);
            ButtonBar.Controls.Add(btAcknowledge);
            ButtonBar.Controls.Add(btSave);
            ButtonBar.Controls.Add(btClear);
            ButtonBar.Dock = DockStyle.Bottom;
            ButtonBar.Location = new Point(0, 299);
            ButtonBar.Name = "ButtonBar";
            ButtonBar.Size = new Size(668, 33);

            ButtonBar.TabIndex = 7;
            ButtonBar.UseMaxLeftOffset = false;
            // 
            // lblError
            // 
            lblError.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            lblError.BackColor = System.Drawing.Color.Transparent;
            lblError.Cursor = Cursors.Default;
            lblError.ForeColor = System.Drawing.Color.Red;
            lblError.Location = new Point(8, 6);
            lblError.Name = "lblError";
            lblError.RightToLeft = RightToLeft.No;
            lblError.Size = new Size(388, 22);
            lblError.TabIndex = 1;

            lblError.Tag = "NOLANG";
            lblError.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ctrlErrorMonitor
            // 
            AutoScaleDimensions = new SizeF(6f, 13f);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(ButtonBar);
            Controls.Add(lsvData);
            Name = "ctrlErrorMonitor";
            Size = new Size(668, 332);
            ButtonBar.ResumeLayout(false);
            ResumeLayout(false);

        }

        #endregion
    }
}
