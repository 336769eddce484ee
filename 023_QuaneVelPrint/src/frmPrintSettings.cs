/*
 * Shows a modal dialog of print options and stores each choice as a value under "Settings\Print"
 * below the local-machine registry path from clsShared. Callers use the ShowDialog(parent,
 * fdtstyle) overload, which picks one of two attribute group boxes and rearranges the common
 * group, then runs the modal loop. OnLoad runs during that loop and fills every control from the
 * stored values or from defaults. btOk_Click writes the controls back and then clears m_Cancel.
 * ShowDialog returns true only when that field was cleared. Pressing Enter or Escape reaches the
 * same handlers, because btOK and btCancel are the form's AcceptButton and CancelButton.
 */
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using QuaneVel;
using IxmeLix5;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace QuaneVel.Print
{
    /// <summary>
    /// Settings form built on frmBaseForm. The Click handlers are attached by the btOK and btCancel
    /// property setters, not in the designer method. So assigning those properties in
    /// InitializeComponent is what connects the buttons.
    /// </summary>
    internal class frmPrintSettings : frmBaseForm
    {
        /// <summary>
        /// Owns ToolTip1 and is disposed in Dispose. Controls added to the form's Controls
        /// collection are released by the base class instead.
        /// </summary>
        private IContainer components;

        public ToolTip ToolTip1;

        /// <summary>
        /// This and the other underscored control fields back the properties of the same name
        /// further down. All code, the designer method included, goes through those properties, so
        /// setter logic such as event wiring always runs.
        /// </summary>
        [AccessedThroughProperty("chkGridLines")]
        private CheckBox _chkGridLines;

        [AccessedThroughProperty("chkGraphics")]
        private CheckBox _chkGraphics;

        [AccessedThroughProperty("chkParGroupTitle")]
        private CheckBox _chkParGroupTitle;

        [AccessedThroughProperty("chkDeviceDescr")]
        private CheckBox _chkDeviceDescr;

        [AccessedThroughProperty("chkAttrNames")]
        private CheckBox _chkAttrNames;

        [AccessedThroughProperty("lblParsView")]
        private Label _lblParsView;

        [AccessedThroughProperty("rdParsViewTable")]
        private RadioButton _rdParsViewTable;

        [AccessedThroughProperty("rdParsViewAttrList")]
        private RadioButton _rdParsViewAttrList;

        [AccessedThroughProperty("btOK")]
        private Button _btOK;

        [AccessedThroughProperty("btCancel")]
        private Button _btCancel;

        [AccessedThroughProperty("frameCommon")]
        private GroupBox _frameCommon;

        [AccessedThroughProperty("frameParAtrr")]
        private GroupBox _frameParAtrr;

        [AccessedThroughProperty("chkUnitList")]
        private CheckBox _chkUnitList;

        [AccessedThroughProperty("chkDescription")]
        private CheckBox _chkDescription;

        [AccessedThroughProperty("chkRanges")]
        private CheckBox _chkRanges;

        [AccessedThroughProperty("chkUnit")]
        private CheckBox _chkUnit;

        [AccessedThroughProperty("chkState")]
        private CheckBox _chkState;

        [AccessedThroughProperty("frameDevAttr")]
        private GroupBox _frameDevAttr;

        [AccessedThroughProperty("chkChannel")]
        private CheckBox _chkChannel;

        [AccessedThroughProperty("chkComment")]
        private CheckBox _chkComment;

        [AccessedThroughProperty("chkLastChanged")]
        private CheckBox _chkLastChanged;

        [AccessedThroughProperty("chkGenerated")]
        private CheckBox _chkGenerated;

        [AccessedThroughProperty("txtDepthIndent")]
        private TextBox _txtDepthIndent;

        [AccessedThroughProperty("lblDepthIndent")]
        private Label _lblDepthIndent;

        [AccessedThroughProperty("chkDeviceTag")]
        private CheckBox _chkDeviceTag;

        [AccessedThroughProperty("chkAddress")]
        private CheckBox _chkAddress;

        [AccessedThroughProperty("chkDeviceType")]
        private CheckBox _chkDeviceType;

        [AccessedThroughProperty("chkDevice")]
        private CheckBox _chkDevice;

        [AccessedThroughProperty("panelButtons")]
        private Panel _panelButtons;

        [AccessedThroughProperty("chkManufacturer")]
        private CheckBox _chkManufacturer;

        /// <summary>
        /// Stays true from the start of ShowDialog until btOk_Click has finished its registry
        /// writes. Closing the form any other way (Cancel, Escape, the title bar) leaves it true,
        /// so ShowDialog returns false.
        /// </summary>
        private bool m_Cancel;

        /// <summary>
        /// Holds the inverse of the fdtstyle argument. When true, the device attribute box and the
        /// depth indent are shown. When false, the parameter attribute box, device description and
        /// group title are shown.
        /// </summary>
        private bool m_bProjPrint;

        /// <summary>
        /// Created in OnLoad from clsShared.MainLanguage and this form. The reference is dropped in
        /// Dispose.
        /// </summary>
        private clsControlLanguageHelper m_Language;

        public frmPrintSettings()
        {
            this.InitializeComponent();
            // Set after InitializeComponent so it replaces the font assigned during construction.
            // The layout uses AutoScaleMode.Font with base dimensions 6 by 13.
            this.Font = new System.Drawing.Font(SystemInformation.MenuFont, FontStyle.Regular);
        }

        /// <summary>
        /// Releases the component container and the language helper reference only on an explicit
        /// dispose (Disposing true), then lets the base form release its controls.
        /// </summary>
        protected override void Dispose(bool Disposing)
        {
            if (Disposing)
            {
                if (this.components != null)
                {
                    this.components.Dispose();
                }
                this.m_Language = null;
            }
            base.Dispose(Disposing);
        }

        /// <summary>
        /// frameParAtrr and frameDevAttr are both placed at (248,4) with size 232x239, so they
        /// overlap exactly and ShowDialog makes one of them visible. In frameCommon, txtDepthIndent
        /// and chkParGroupTitle share y=144 for the same reason. rdParsViewTable starts checked
        /// until OnLoad applies the stored view.
        /// </summary>
        [DebuggerStepThrough]
        private void InitializeComponent()
        {
            this.components = new Container();
            this.ToolTip1 = new ToolTip(this.components);
            this.frameCommon = new GroupBox();
            this.txtDepthIndent = new TextBox();
            this.lblParsView = new Label();
            this.rdParsViewAttrList = new RadioButton();
            this.rdParsViewTable = new RadioButton();
            this.chkAttrNames = new CheckBox();
            this.chkGridLines = new CheckBox();
            this.chkGraphics = new CheckBox();
            this.chkDeviceDescr = new CheckBox();
            this.lblDepthIndent = new Label();
            this.chkParGroupTitle = new CheckBox();
            this.frameParAtrr = new GroupBox();
            this.chkUnitList = new CheckBox();
            this.chkDescription = new CheckBox();
            this.chkRanges = new CheckBox();
            this.chkState = new CheckBox();
            this.chkUnit = new CheckBox();
            this.btOK = new Button();
            this.btCancel = new Button();
            this.frameDevAttr = new GroupBox();
            this.chkManufacturer = new CheckBox();
            this.chkDevice = new CheckBox();
            this.chkDeviceType = new CheckBox();
            this.chkAddress = new CheckBox();
            this.chkComment = new CheckBox();
            this.chkLastChanged = new CheckBox();
            this.chkGenerated = new CheckBox();
            this.chkChannel = new CheckBox();
            this.chkDeviceTag = new CheckBox();
            this.panelButtons = new Panel();
            this.frameCommon.SuspendLayout();
            this.frameParAtrr.SuspendLayout();
            this.frameDevAttr.SuspendLayout();
            this.panelButtons.SuspendLayout();
            base.SuspendLayout();
            this.frameCommon.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
            this.frameCommon.BackColor = SystemColors.Control;
            this.frameCommon.Controls.Add(this.txtDepthIndent);
            this.frameCommon.Controls.Add(this.lblParsView);
            this.frameCommon.Controls.Add(this.rdParsViewAttrList);
            this.frameCommon.Controls.Add(this.rdParsViewTable);
            this.frameCommon.Controls.Add(this.chkAttrNames);
            this.frameCommon.Controls.Add(this.chkGridLines);
            this.frameCommon.Controls.Add(this.chkGraphics);
            this.frameCommon.Controls.Add(this.chkDeviceDescr);
            this.frameCommon.Controls.Add(this.lblDepthIndent);
            this.frameCommon.Controls.Add(this.chkParGroupTitle);
            this.frameCommon.FlatStyle = FlatStyle.System;
            this.frameCommon.ForeColor = SystemColors.ControlText;
            this.frameCommon.Location = new System.Drawing.Point(8, 4);
            this.frameCommon.Name = "frameCommon";
            this.frameCommon.RightToLeft = RightToLeft.No;
            this.frameCommon.Size = new System.Drawing.Size(232, 239);
            this.frameCommon.TabIndex = 10;
            this.frameCommon.TabStop = false;
            this.frameCommon.Text = "Allgemein";
            this.txtDepthIndent.Location = new System.Drawing.Point(8, 144);
            this.txtDepthIndent.Name = "txtDepthIndent";
            this.txtDepthIndent.Size = new System.Drawing.Size(40, 20);
            this.txtDepthIndent.TabIndex = 11;
            this.lblParsView.Location = new System.Drawing.Point(8, 16);
            this.lblParsView.Name = "lblParsView";
            this.lblParsView.Size = new System.Drawing.Size(210, 16);
            this.lblParsView.TabIndex = 10;
            this.lblParsView.Text = "Parameter-Ansicht:";
            this.rdParsViewAttrList.FlatStyle = FlatStyle.System;
            this.rdParsViewAttrList.Location = new System.Drawing.Point(40, 54);
            this.rdParsViewAttrList.Name = "rdParsViewAttrList";
            this.rdParsViewAttrList.Size = new System.Drawing.Size(176, 16);
            this.rdParsViewAttrList.TabIndex = 1;
            this.rdParsViewAttrList.Text = "Attribut-Liste";
            this.rdParsViewTable.Checked = true;
            this.rdParsViewTable.FlatStyle = FlatStyle.System;
            this.rdParsViewTable.Location = new System.Drawing.Point(40, 34);
            this.rdParsViewTable.Name = "rdParsViewTable";
            this.rdParsViewTable.Size = new System.Drawing.Size(176, 16);
            this.rdParsViewTable.TabIndex = 0;
            this.rdParsViewTable.TabStop = true;
            this.rdParsViewTable.Text = "Tabelle";
            this.chkAttrNames.BackColor = SystemColors.Control;
            this.chkAttrNames.Cursor = Cursors.Default;
            this.chkAttrNames.FlatStyle = FlatStyle.System;
            this.chkAttrNames.ForeColor = SystemColors.ControlText;
            this.chkAttrNames.Location = new System.Drawing.Point(8, 168);
            this.chkAttrNames.Name = "chkAttrNames";
            this.chkAttrNames.RightToLeft = RightToLeft.No;
            this.chkAttrNames.Size = new System.Drawing.Size(210, 25);
            this.chkAttrNames.TabIndex = 6;
            this.chkAttrNames.Text = "Attribut-Namen";
            this.chkAttrNames.UseVisualStyleBackColor = false;
            this.chkGridLines.BackColor = SystemColors.Control;
            this.chkGridLines.Cursor = Cursors.Default;
            this.chkGridLines.FlatStyle = FlatStyle.System;
            this.chkGridLines.ForeColor = SystemColors.ControlText;
            this.chkGridLines.Location = new System.Drawing.Point(8, 72);
            this.chkGridLines.Name = "chkGridLines";
            this.chkGridLines.RightToLeft = RightToLeft.No;
            this.chkGridLines.Size = new System.Drawing.Size(210, 25);
            this.chkGridLines.TabIndex = 2;
            this.chkGridLines.Text = "Gitternetzlinien";
            this.chkGridLines.UseVisualStyleBackColor = false;
            this.chkGraphics.BackColor = SystemColors.Control;
            this.chkGraphics.Cursor = Cursors.Default;
            this.chkGraphics.FlatStyle = FlatStyle.System;
            this.chkGraphics.ForeColor = SystemColors.ControlText;
            this.chkGraphics.Location = new System.Drawing.Point(8, 120);
            this.chkGraphics.Name = "chkGraphics";
            this.chkGraphics.RightToLeft = RightToLeft.No;
            this.chkGraphics.Size = new System.Drawing.Size(210, 21);
            this.chkGraphics.TabIndex = 4;
            this.chkGraphics.Text = "Bilder";
            this.chkGraphics.UseVisualStyleBackColor = false;
            this.chkDeviceDescr.BackColor = SystemColors.Control;
            this.chkDeviceDescr.Cursor = Cursors.Default;
            this.chkDeviceDescr.FlatStyle = FlatStyle.System;
            this.chkDeviceDescr.ForeColor = SystemColors.ControlText;
            this.chkDeviceDescr.Location = new System.Drawing.Point(8, 96);
            this.chkDeviceDescr.Name = "chkDeviceDescr";
            this.chkDeviceDescr.RightToLeft = RightToLeft.No;
            this.chkDeviceDescr.Size = new System.Drawing.Size(210, 25);
            this.chkDeviceDescr.TabIndex = 3;
            this.chkDeviceDescr.Text = "Gerätebeschreibung";
            this.chkDeviceDescr.UseVisualStyleBackColor = false;
            this.lblDepthIndent.Location = new System.Drawing.Point(56, 148);
            this.lblDepthIndent.Name = "lblDepthIndent";
            this.lblDepthIndent.Size = new System.Drawing.Size(168, 16);
            this.lblDepthIndent.TabIndex = 12;
            this.lblDepthIndent.Text = "Verschachtelungs-Abstand";
            this.chkParGroupTitle.BackColor = SystemColors.Control;
            this.chkParGroupTitle.Cursor = Cursors.Default;
            this.chkParGroupTitle.FlatStyle = FlatStyle.System;
            this.chkParGroupTitle.ForeColor = SystemColors.ControlText;
            this.chkParGroupTitle.Location = new System.Drawing.Point(8, 144);
            this.chkParGroupTitle.Name = "chkParGroupTitle";
            this.chkParGroupTitle.RightToLeft = RightToLeft.No;
            this.chkParGroupTitle.Size = new System.Drawing.Size(210, 25);
            this.chkParGroupTitle.TabIndex = 5;
            this.chkParGroupTitle.Text = "Überschrift der Parametergruppen";
            this.chkParGroupTitle.UseVisualStyleBackColor = false;
            this.frameParAtrr.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
            this.frameParAtrr.BackColor = SystemColors.Control;
            this.frameParAtrr.Controls.Add(this.chkUnitList);
            this.frameParAtrr.Controls.Add(this.chkDescription);
            this.frameParAtrr.Controls.Add(this.chkRanges);
            this.frameParAtrr.Controls.Add(this.chkState);
            this.frameParAtrr.Controls.Add(this.chkUnit);
            this.frameParAtrr.FlatStyle = FlatStyle.System;
            this.frameParAtrr.ForeColor = SystemColors.ControlText;
            this.frameParAtrr.Location = new System.Drawing.Point(248, 4);
            this.frameParAtrr.Name = "frameParAtrr";
            this.frameParAtrr.RightToLeft = RightToLeft.No;
            this.frameParAtrr.Size = new System.Drawing.Size(232, 239);
            this.frameParAtrr.TabIndex = 9;
            this.frameParAtrr.TabStop = false;
            this.frameParAtrr.Tag = "";
            this.frameParAtrr.Text = "Parameter-Attribute";
            this.chkUnitList.BackColor = SystemColors.Control;
            this.chkUnitList.Cursor = Cursors.Default;
            this.chkUnitList.FlatStyle = FlatStyle.System;
            this.chkUnitList.ForeColor = SystemColors.ControlText;
            this.chkUnitList.Location = new System.Drawing.Point(8, 112);
            this.chkUnitList.Name = "chkUnitList";
            this.chkUnitList.RightToLeft = RightToLeft.No;
            this.chkUnitList.Size = new System.Drawing.Size(210, 25);
            this.chkUnitList.TabIndex = 11;
            this.chkUnitList.Text = "Einheit-Liste";
            this.chkUnitList.UseVisualStyleBackColor = false;
            this.chkDescription.BackColor = SystemColors.Control;
            this.chkDescription.Cursor = Cursors.Default;
            this.chkDescription.FlatStyle = FlatStyle.System;
            this.chkDescription.ForeColor = SystemColors.ControlText;
            this.chkDescription.Location = new System.Drawing.Point(8, 88);
            this.chkDescription.Name = "chkDescription";
            this.chkDescription.RightToLeft = RightToLeft.No;
            this.chkDescription.Size = new System.Drawing.Size(210, 25);
            this.chkDescription.TabIndex = 10;
            this.chkDescription.Text = "Beschreibung";
            this.chkDescription.UseVisualStyleBackColor = false;
            this.chkRanges.BackColor = SystemColors.Control;
            this.chkRanges.Cursor = Cursors.Default;
            this.chkRanges.FlatStyle = FlatStyle.System;
            this.chkRanges.ForeColor = SystemColors.ControlText;
            this.chkRanges.Location = new System.Drawing.Point(8, 64);
            this.chkRanges.Name = "chkRanges";
            this.chkRanges.RightToLeft = RightToLeft.No;
            this.chkRanges.Size = new System.Drawing.Size(210, 25);
            this.chkRanges.TabIndex = 9;
            this.chkRanges.Text = "Ober- und Unter-Grenzen";
            this.chkRanges.UseVisualStyleBackColor = false;
            this.chkState.BackColor = SystemColors.Control;
            this.chkState.Cursor = Cursors.Default;
            this.chkState.FlatStyle = FlatStyle.System;
            this.chkState.ForeColor = SystemColors.ControlText;
            this.chkState.Location = new System.Drawing.Point(8, 40);
            this.chkState.Name = "chkState";
            this.chkState.RightToLeft = RightToLeft.No;
            this.chkState.Size = new System.Drawing.Size(210, 25);
            this.chkState.TabIndex = 8;
            this.chkState.Text = "Status";
            this.chkState.UseVisualStyleBackColor = false;
            this.chkUnit.BackColor = SystemColors.Control;
            this.chkUnit.Cursor = Cursors.Default;
            this.chkUnit.FlatStyle = FlatStyle.System;
            this.chkUnit.ForeColor = SystemColors.ControlText;
            this.chkUnit.Location = new System.Drawing.Point(8, 16);
            this.chkUnit.Name = "chkUnit";
            this.chkUnit.RightToLeft = RightToLeft.No;
            this.chkUnit.Size = new System.Drawing.Size(210, 25);
            this.chkUnit.TabIndex = 7;
            this.chkUnit.Text = "Einheit";
            this.chkUnit.UseVisualStyleBackColor = false;
            this.btOK.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btOK.BackColor = SystemColors.Control;
            this.btOK.Cursor = Cursors.Default;
            this.btOK.FlatStyle = FlatStyle.System;
            this.btOK.ForeColor = SystemColors.ControlText;
            this.btOK.Location = new System.Drawing.Point(302, 8);
            this.btOK.Name = "btOK";
            this.btOK.RightToLeft = RightToLeft.No;
            this.btOK.Size = new System.Drawing.Size(80, 22);
            this.btOK.TabIndex = 12;
            this.btOK.Text = "OK";
            this.btOK.UseVisualStyleBackColor = false;
            this.btCancel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btCancel.BackColor = SystemColors.Control;
            this.btCancel.Cursor = Cursors.Default;
            this.btCancel.DialogResult = DialogResult.Cancel;
            this.btCancel.FlatStyle = FlatStyle.System;
            this.btCancel.ForeColor = SystemColors.ControlText;
            this.btCancel.Location = new System.Drawing.Point(394, 8);
            this.btCancel.Name = "btCancel";
            this.btCancel.RightToLeft = RightToLeft.No;
            this.btCancel.Size = new System.Drawing.Size(80, 22);
            this.btCancel.TabIndex = 13;
            this.btCancel.Text = "Abbruch";
            this.btCancel.UseVisualStyleBackColor = false;
            this.frameDevAttr.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
            this.frameDevAttr.BackColor = SystemColors.Control;
            this.frameDevAttr.Controls.Add(this.chkManufacturer);
            this.frameDevAttr.Controls.Add(this.chkDevice);
            this.frameDevAttr.Controls.Add(this.chkDeviceType);
            this.frameDevAttr.Controls.Add(this.chkAddress);
            this.frameDevAttr.Controls.Add(this.chkComment);
            this.frameDevAttr.Controls.Add(this.chkLastChanged);
            this.frameDevAttr.Controls.Add(this.chkGenerated);
            this.frameDevAttr.Controls.Add(this.chkChannel);
            this.frameDevAttr.Controls.Add(this.chkDeviceTag);
            this.frameDevAttr.FlatStyle = FlatStyle.System;
            this.frameDevAttr.ForeColor = SystemColors.ControlText;
            this.frameDevAttr.Location = new System.Drawing.Point(248, 4);
            this.frameDevAttr.Name = "frameDevAttr";
            this.frameDevAttr.RightToLeft = RightToLeft.No;
            this.frameDevAttr.Size = new System.Drawing.Size(232, 239);
            this.frameDevAttr.TabIndex = 14;
            this.frameDevAttr.TabStop = false;
            this.frameDevAttr.Tag = "";
            this.frameDevAttr.Text = "Geräte-Attribute";
            this.chkManufacturer.BackColor = SystemColors.Control;
            this.chkManufacturer.Cursor = Cursors.Default;
            this.chkManufacturer.FlatStyle = FlatStyle.System;
            this.chkManufacturer.ForeColor = SystemColors.ControlText;
            this.chkManufacturer.Location = new System.Drawing.Point(8, 136);
            this.chkManufacturer.Name = "chkManufacturer";
            this.chkManufacturer.RightToLeft = RightToLeft.No;
            this.chkManufacturer.Size = new System.Drawing.Size(210, 25);
            this.chkManufacturer.TabIndex = 17;
            this.chkManufacturer.Text = "Hersteller";
            this.chkManufacturer.UseVisualStyleBackColor = false;
            this.chkDevice.BackColor = SystemColors.Control;
            this.chkDevice.Cursor = Cursors.Default;
            this.chkDevice.FlatStyle = FlatStyle.System;
            this.chkDevice.ForeColor = SystemColors.ControlText;
            this.chkDevice.Location = new System.Drawing.Point(8, 112);
            this.chkDevice.Name = "chkDevice";
            this.chkDevice.RightToLeft = RightToLeft.No;
            this.chkDevice.Size = new System.Drawing.Size(210, 25);
            this.chkDevice.TabIndex = 16;
            this.chkDevice.Text = "Gerät";
            this.chkDevice.UseVisualStyleBackColor = false;
            this.chkDeviceType.BackColor = SystemColors.Control;
            this.chkDeviceType.Cursor = Cursors.Default;
            this.chkDeviceType.FlatStyle = FlatStyle.System;
            this.chkDeviceType.ForeColor = SystemColors.ControlText;
            this.chkDeviceType.Location = new System.Drawing.Point(8, 88);
            this.chkDeviceType.Name = "chkDeviceType";
            this.chkDeviceType.RightToLeft = RightToLeft.No;
            this.chkDeviceType.Size = new System.Drawing.Size(210, 25);
            this.chkDeviceType.TabIndex = 15;
            this.chkDeviceType.Text = "Geräte Typ (DTM)";
            this.chkDeviceType.UseVisualStyleBackColor = false;
            this.chkAddress.BackColor = SystemColors.Control;
            this.chkAddress.Cursor = Cursors.Default;
            this.chkAddress.FlatStyle = FlatStyle.System;
            this.chkAddress.ForeColor = SystemColors.ControlText;
            this.chkAddress.Location = new System.Drawing.Point(8, 40);
            this.chkAddress.Name = "chkAddress";
            this.chkAddress.RightToLeft = RightToLeft.No;
            this.chkAddress.Size = new System.Drawing.Size(210, 25);
            this.chkAddress.TabIndex = 14;
            this.chkAddress.Text = "Adresse";
            this.chkAddress.UseVisualStyleBackColor = false;
            this.chkComment.BackColor = SystemColors.Control;
            this.chkComment.Cursor = Cursors.Default;
            this.chkComment.FlatStyle = FlatStyle.System;
            this.chkComment.ForeColor = SystemColors.ControlText;
            this.chkComment.Location = new System.Drawing.Point(8, 208);
            this.chkComment.Name = "chkComment";
            this.chkComment.RightToLeft = RightToLeft.No;
            this.chkComment.Size = new System.Drawing.Size(210, 25);
            this.chkComment.TabIndex = 11;
            this.chkComment.Text = "Kommentar";
            this.chkComment.UseVisualStyleBackColor = false;
            this.chkLastChanged.BackColor = SystemColors.Control;
            this.chkLastChanged.Cursor = Cursors.Default;
            this.chkLastChanged.FlatStyle = FlatStyle.System;
            this.chkLastChanged.ForeColor = SystemColors.ControlText;
            this.chkLastChanged.Location = new System.Drawing.Point(8, 184);
            this.chkLastChanged.Name = "chkLastChanged";
            this.chkLastChanged.RightToLeft = RightToLeft.No;
            this.chkLastChanged.Size = new System.Drawing.Size(210, 25);
            this.chkLastChanged.TabIndex = 10;
            this.chkLastChanged.Text = "Letzte Änderung";
            this.chkLastChanged.UseVisualStyleBackColor = false;
            this.chkGenerated.BackColor = SystemColors.Control;
            this.chkGenerated.Cursor = Cursors.Default;
            this.chkGenerated.FlatStyle = FlatStyle.System;
            this.chkGenerated.ForeColor = SystemColors.ControlText;
            this.chkGenerated.Location = new System.Drawing.Point(8, 160);
            this.chkGenerated.Name = "chkGenerated";
            this.chkGenerated.RightToLeft = RightToLeft.No;
            this.chkGenerated.Size = new System.Drawing.Size(210, 25);
            this.chkGenerated.TabIndex = 9;
            this.chkGenerated.Text = "Erfasst";
            this.chkGenerated.UseVisualStyleBackColor = false;
            this.chkChannel.BackColor = SystemColors.Control;
            this.chkChannel.Cursor = Cursors.Default;
            this.chkChannel.FlatStyle = FlatStyle.System;
            this.chkChannel.ForeColor = SystemColors.ControlText;
            this.chkChannel.Location = new System.Drawing.Point(8, 64);
            this.chkChannel.Name = "chkChannel";
            this.chkChannel.RightToLeft = RightToLeft.No;
            this.chkChannel.Size = new System.Drawing.Size(210, 25);
            this.chkChannel.TabIndex = 7;
            this.chkChannel.Text = "Kanal";
            this.chkChannel.UseVisualStyleBackColor = false;
            this.chkDeviceTag.BackColor = SystemColors.Control;
            this.chkDeviceTag.Cursor = Cursors.Default;
            this.chkDeviceTag.FlatStyle = FlatStyle.System;
            this.chkDeviceTag.ForeColor = SystemColors.ControlText;
            this.chkDeviceTag.Location = new System.Drawing.Point(8, 16);
            this.chkDeviceTag.Name = "chkDeviceTag";
            this.chkDeviceTag.RightToLeft = RightToLeft.No;
            this.chkDeviceTag.Size = new System.Drawing.Size(210, 25);
            this.chkDeviceTag.TabIndex = 13;
            this.chkDeviceTag.Text = "Geräte Tag";
            this.chkDeviceTag.UseVisualStyleBackColor = false;
            this.panelButtons.Controls.Add(this.btCancel);
            this.panelButtons.Controls.Add(this.btOK);
            this.panelButtons.Dock = DockStyle.Bottom;
            this.panelButtons.Location = new System.Drawing.Point(0, 246);
            this.panelButtons.Name = "panelButtons";
            this.panelButtons.Size = new System.Drawing.Size(486, 37);
            this.panelButtons.TabIndex = 15;
            base.AcceptButton = this.btOK;
            base.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
            base.AutoScaleMode = AutoScaleMode.Font;
            this.AutoSize = true;
            this.BackColor = SystemColors.Control;
            base.CancelButton = this.btCancel;
            base.ClientSize = new System.Drawing.Size(486, 283);
            base.Controls.Add(this.panelButtons);
            base.Controls.Add(this.frameParAtrr);
            base.Controls.Add(this.frameDevAttr);
            base.Controls.Add(this.frameCommon);
            this.Cursor = Cursors.Default;
            base.FormBorderStyle = FormBorderStyle.FixedDialog;
            base.Location = new System.Drawing.Point(280, 143);
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "frmPrintSettings";
            this.RightToLeft = RightToLeft.No;
            base.ShowInTaskbar = false;
            base.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Druck-Einstellungen";
            this.frameCommon.ResumeLayout(false);
            this.frameCommon.PerformLayout();
            this.frameParAtrr.ResumeLayout(false);
            this.frameDevAttr.ResumeLayout(false);
            this.panelButtons.ResumeLayout(false);
            base.ResumeLayout(false);
        }

        /// <summary>
        /// Overload with an extra flag, so it does not replace the base Form.ShowDialog. It returns
        /// false if the user did not confirm with OK, if saving failed, or if setup threw. Any
        /// exception is reported through PWDebug.ShowException and not rethrown.
        /// </summary>
        public bool ShowDialog(IWin32Window parent, bool fdtstyle)
        {
            bool confirmed = false;
            try
            {
                PWDebug.TraceIn();
                // Reset before showing, so a form instance that was confirmed earlier does not
                // report a stale confirmation.
                this.m_Cancel = true;
                // fdtstyle false selects the project layout, and true selects the layout with
                // parameter attributes.
                this.m_bProjPrint = !fdtstyle;
                this.frameDevAttr.Visible = this.m_bProjPrint;
                this.frameParAtrr.Visible = !this.m_bProjPrint;
                if (this.m_bProjPrint)
                {
                    this.chkDeviceDescr.Visible = false;
                    this.chkParGroupTitle.Visible = false;
                    // Order matters: chkAttrNames must copy chkGraphics.Top before chkGraphics
                    // moves. With the designer values, chkGraphics goes from 120 to 96 and
                    // chkAttrNames from 168 to 120, filling the gaps left by the two hidden boxes.
                    // Swapping the two lines would put both at 96.
                    this.chkAttrNames.Top = this.chkGraphics.Top;
                    this.chkGraphics.Top = this.chkDeviceDescr.Top;
                }
                else
                {
                    // Only hidden. OnLoad still fills the text box, and btOk_Click still saves its
                    // value if that value is valid.
                    this.txtDepthIndent.Visible = false;
                    this.lblDepthIndent.Visible = false;
                }
                // Blocks until Close is called. OnLoad runs inside this call, after the visibility
                // changes above. The DialogResult is ignored, because the outcome is read from
                // m_Cancel.
                base.ShowDialog(parent);
                confirmed = !this.m_Cancel;
                PWDebug.TraceOut(null);
            }
            catch (Exception ex)
            {
                // Sets and clears the Visual Basic project error around the report, the usual
                // pattern for Err-compatible error handling.
                ProjectData.SetProjectError(ex);
                PWDebug.ShowException(ex);
                ProjectData.ClearProjectError();
            }
            return confirmed;
        }

        /// <summary>
        /// Closes without touching m_Cancel, so the caller sees false. The button's DialogResult of
        /// Cancel would also close a modal form.
        /// </summary>
        private void btCancel_Click(object eventSender, EventArgs eventArgs)
        {
            this.Close();
        }

        /// <summary>
        /// Writes every setting in sequence, whether or not its control is visible in the current
        /// layout. If any write throws, the remaining values are not written, m_Cancel stays true,
        /// Close is skipped and the form stays open after the error is shown.
        /// </summary>
        private void btOk_Click(object eventSender, EventArgs eventArgs)
        {
            try
            {
                PWDebug.TraceIn();
                // Read once and reused for every write, so all values go to the same key.
                string localMachineRegistryPath = clsShared.QuaneVelSystemInformation.LocalMachineRegistryPath;
                // Stores "table" when the table view is selected and "attrlist" otherwise. IIf
                // evaluates both strings, which is harmless here because they are literals.
                clsRegistry.SaveSettingExt(localMachineRegistryPath, "Settings\\Print", "PrintParsView", Conversions.ToString(RuntimeHelpers.GetObjectValue(Interaction.IIf(this.rdParsViewTable.Checked, "table", "attrlist"))));
                // Conversion.Str formats a non-negative number with a leading space, so a 1 is
                // stored as " 1". Conversion.Val in OnLoad skips the space and reads it back as 1.
                clsRegistry.SaveSettingExt(localMachineRegistryPath, "Settings\\Print", "PrintGridLines", Conversion.Str(RuntimeHelpers.GetObjectValue(clsCheckbox.GetCheckbox(this.chkGridLines, 1, 0))));
                clsRegistry.SaveSettingExt(localMachineRegistryPath, "Settings\\Print", "PrintDeviceDescr", Conversion.Str(RuntimeHelpers.GetObjectValue(clsCheckbox.GetCheckbox(this.chkDeviceDescr, 1, 0))));
                clsRegistry.SaveSettingExt(localMachineRegistryPath, "Settings\\Print", "PrintGraphics", Conversion.Str(RuntimeHelpers.GetObjectValue(clsCheckbox.GetCheckbox(this.chkGraphics, 1, 0))));
                clsRegistry.SaveSettingExt(localMachineRegistryPath, "Settings\\Print", "PrintParGroupTitle", Conversion.Str(RuntimeHelpers.GetObjectValue(clsCheckbox.GetCheckbox(this.chkParGroupTitle, 1, 0))));
                clsRegistry.SaveSettingExt(localMachineRegistryPath, "Settings\\Print", "PrintAttrNames", Conversion.Str(RuntimeHelpers.GetObjectValue(clsCheckbox.GetCheckbox(this.chkAttrNames, 1, 0))));
                // Saves only numeric text up to 100. For example, "150" or "abc" writes nothing,
                // and the previously stored indent remains.
                if (Versioned.IsNumeric(this.txtDepthIndent.Text) && Conversions.ToInteger(this.txtDepthIndent.Text) <= 100)
                {
                    // Stores the converted integer rather than the raw text, so input such as
                    // "12.6" is saved as "13" and " 20" as "20".
                    clsRegistry.SaveSettingExt(localMachineRegistryPath, "Settings\\Print", "PrintDepthIndent", Conversions.ToString(Conversions.ToInteger(this.txtDepthIndent.Text)));
                }
                clsRegistry.SaveSettingExt(localMachineRegistryPath, "Settings\\Print", "PrintUnit", Conversion.Str(RuntimeHelpers.GetObjectValue(clsCheckbox.GetCheckbox(this.chkUnit, 1, 0))));
                clsRegistry.SaveSettingExt(localMachineRegistryPath, "Settings\\Print", "PrintStatus", Conversion.Str(RuntimeHelpers.GetObjectValue(clsCheckbox.GetCheckbox(this.chkState, 1, 0))));
                clsRegistry.SaveSettingExt(localMachineRegistryPath, "Settings\\Print", "PrintRanges", Conversion.Str(RuntimeHelpers.GetObjectValue(clsCheckbox.GetCheckbox(this.chkRanges, 1, 0))));
                clsRegistry.SaveSettingExt(localMachineRegistryPath, "Settings\\Print", "PrintDescription", Conversion.Str(RuntimeHelpers.GetObjectValue(clsCheckbox.GetCheckbox(this.chkDescription, 1, 0))));
                clsRegistry.SaveSettingExt(localMachineRegistryPath, "Settings\\Print", "PrintUnitList", Conversion.Str(RuntimeHelpers.GetObjectValue(clsCheckbox.GetCheckbox(this.chkUnitList, 1, 0))));
                clsRegistry.SaveSettingExt(localMachineRegistryPath, "Settings\\Print", "PrintDeviceTag", Conversion.Str(RuntimeHelpers.GetObjectValue(clsCheckbox.GetCheckbox(this.chkDeviceTag, 1, 0))));
                clsRegistry.SaveSettingExt(localMachineRegistryPath, "Settings\\Print", "PrintAddress", Conversion.Str(RuntimeHelpers.GetObjectValue(clsCheckbox.GetCheckbox(this.chkAddress, 1, 0))));
                clsRegistry.SaveSettingExt(localMachineRegistryPath, "Settings\\Print", "PrintChannel", Conversion.Str(RuntimeHelpers.GetObjectValue(clsCheckbox.GetCheckbox(this.chkChannel, 1, 0))));
                clsRegistry.SaveSettingExt(localMachineRegistryPath, "Settings\\Print", "PrintDeviceType", Conversion.Str(RuntimeHelpers.GetObjectValue(clsCheckbox.GetCheckbox(this.chkDeviceType, 1, 0))));
                clsRegistry.SaveSettingExt(localMachineRegistryPath, "Settings\\Print", "PrintDevice", Conversion.Str(RuntimeHelpers.GetObjectValue(clsCheckbox.GetCheckbox(this.chkDevice, 1, 0))));
                clsRegistry.SaveSettingExt(localMachineRegistryPath, "Settings\\Print", "PrintManufacturer", Conversion.Str(RuntimeHelpers.GetObjectValue(clsCheckbox.GetCheckbox(this.chkManufacturer, 1, 0))));
                clsRegistry.SaveSettingExt(localMachineRegistryPath, "Settings\\Print", "PrintGenerated", Conversion.Str(RuntimeHelpers.GetObjectValue(clsCheckbox.GetCheckbox(this.chkGenerated, 1, 0))));
                clsRegistry.SaveSettingExt(localMachineRegistryPath, "Settings\\Print", "PrintLastChanged", Conversion.Str(RuntimeHelpers.GetObjectValue(clsCheckbox.GetCheckbox(this.chkLastChanged, 1, 0))));
                clsRegistry.SaveSettingExt(localMachineRegistryPath, "Settings\\Print", "PrintComment", Conversion.Str(RuntimeHelpers.GetObjectValue(clsCheckbox.GetCheckbox(this.chkComment, 1, 0))));
                // Cleared only after every write has succeeded. This is the single place that
                // makes ShowDialog return true.
                this.m_Cancel = false;
                this.Close();
                PWDebug.TraceOut(null);
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                PWDebug.ShowException(ex);
                ProjectData.ClearProjectError();
            }
        }

        /// <summary>
        /// The Synchronized attribute makes the setter lock on the form instance. Like the other
        /// plain control properties below, it only stores the backing field.
        /// </summary>
        public virtual CheckBox chkGridLines
        {
            get
            {
                return this._chkGridLines;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                this._chkGridLines = value;
            }
        }

        public virtual CheckBox chkGraphics
        {
            get
            {
                return this._chkGraphics;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                this._chkGraphics = value;
            }
        }

        public virtual CheckBox chkParGroupTitle
        {
            get
            {
                return this._chkParGroupTitle;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                this._chkParGroupTitle = value;
            }
        }

        public virtual CheckBox chkDeviceDescr
        {
            get
            {
                return this._chkDeviceDescr;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                this._chkDeviceDescr = value;
            }
        }

        public virtual CheckBox chkAttrNames
        {
            get
            {
                return this._chkAttrNames;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                this._chkAttrNames = value;
            }
        }

        /// <summary>
        /// Internal rather than public. It is used only for layout in this form.
        /// </summary>
        internal virtual Label lblParsView
        {
            get
            {
                return this._lblParsView;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                this._lblParsView = value;
            }
        }

        /// <summary>
        /// Read in btOk_Click to choose between "table" and "attrlist". Set in OnLoad from the
        /// stored view.
        /// </summary>
        internal virtual RadioButton rdParsViewTable
        {
            get
            {
                return this._rdParsViewTable;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                this._rdParsViewTable = value;
            }
        }

        internal virtual RadioButton rdParsViewAttrList
        {
            get
            {
                return this._rdParsViewAttrList;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                this._rdParsViewAttrList = value;
            }
        }

        public virtual Button btOK
        {
            get
            {
                return this._btOK;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                // The handler is detached from the old button before the new one is attached.
                // Assigning a different button therefore never leaves two buttons raising
                // btOk_Click, and reassigning the same button keeps exactly one subscription.
                EventHandler value2 = this.btOk_Click;
                if (this._btOK != null)
                {
                    this._btOK.Click -= value2;
                }

                this._btOK = value;
                if (this._btOK != null)
                {
                    this._btOK.Click += value2;
                }
            }
        }

        public virtual Button btCancel
        {
            get
            {
                return this._btCancel;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                // Same detach-then-attach pattern as btOK, here for btCancel_Click.
                EventHandler value2 = this.btCancel_Click;
                if (this._btCancel != null)
                {
                    this._btCancel.Click -= value2;
                }

                this._btCancel = value;
                if (this._btCancel != null)
                {
                    this._btCancel.Click += value2;
                }
            }
        }

        public virtual GroupBox frameCommon
        {
            get
            {
                return this._frameCommon;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                this._frameCommon = value;
            }
        }

        /// <summary>
        /// Made visible by ShowDialog only when fdtstyle is true.
        /// </summary>
        public virtual GroupBox frameParAtrr
        {
            get
            {
                return this._frameParAtrr;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                this._frameParAtrr = value;
            }
        }

        public virtual CheckBox chkUnitList
        {
            get
            {
                return this._chkUnitList;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                this._chkUnitList = value;
            }
        }

        public virtual CheckBox chkDescription
        {
            get
            {
                return this._chkDescription;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                this._chkDescription = value;
            }
        }

        public virtual CheckBox chkRanges
        {
            get
            {
                return this._chkRanges;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                this._chkRanges = value;
            }
        }

        public virtual CheckBox chkUnit
        {
            get
            {
                return this._chkUnit;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                this._chkUnit = value;
            }
        }

        public virtual CheckBox chkState
        {
            get
            {
                return this._chkState;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                this._chkState = value;
            }
        }

        /// <summary>
        /// Made visible by ShowDialog only in project layout, that is, when fdtstyle is false.
        /// </summary>
        public virtual GroupBox frameDevAttr
        {
            get
            {
                return this._frameDevAttr;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                this._frameDevAttr = value;
            }
        }

        public virtual CheckBox chkChannel
        {
            get
            {
                return this._chkChannel;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                this._chkChannel = value;
            }
        }

        public virtual CheckBox chkComment
        {
            get
            {
                return this._chkComment;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                this._chkComment = value;
            }
        }

        public virtual CheckBox chkLastChanged
        {
            get
            {
                return this._chkLastChanged;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                this._chkLastChanged = value;
            }
        }

        public virtual CheckBox chkGenerated
        {
            get
            {
                return this._chkGenerated;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                this._chkGenerated = value;
            }
        }

        /// <summary>
        /// Filled with the raw stored text in OnLoad, defaulting to "20". Validated only when OK is
        /// pressed.
        /// </summary>
        internal virtual TextBox txtDepthIndent
        {
            get
            {
                return this._txtDepthIndent;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                this._txtDepthIndent = value;
            }
        }

        internal virtual Label lblDepthIndent
        {
            get
            {
                return this._lblDepthIndent;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                this._lblDepthIndent = value;
            }
        }

        public virtual CheckBox chkDeviceTag
        {
            get
            {
                return this._chkDeviceTag;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                this._chkDeviceTag = value;
            }
        }

        public virtual CheckBox chkAddress
        {
            get
            {
                return this._chkAddress;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                this._chkAddress = value;
            }
        }

        public virtual CheckBox chkDeviceType
        {
            get
            {
                return this._chkDeviceType;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                this._chkDeviceType = value;
            }
        }

        public virtual CheckBox chkDevice
        {
            get
            {
                return this._chkDevice;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                this._chkDevice = value;
            }
        }

        /// <summary>
        /// Docked to the bottom of the form and holds both buttons. The buttons are anchored top
        /// and right inside it.
        /// </summary>
        internal virtual Panel panelButtons
        {
            get
            {
                return this._panelButtons;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                this._panelButtons = value;
            }
        }

        public virtual CheckBox chkManufacturer
        {
            get
            {
                return this._chkManufacturer;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                this._chkManufacturer = value;
            }
        }

        /// <summary>
        /// Runs when the form is first shown inside ShowDialog. Most checkboxes default to "1" when
        /// no value is stored. Device, Generated, LastChanged and Comment default to "0".
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            try
            {
                PWDebug.TraceIn();
                string localMachineRegistryPath = clsShared.QuaneVelSystemInformation.LocalMachineRegistryPath;
                // Created on each load and released in Dispose.
                this.m_Language = new clsControlLanguageHelper(clsShared.MainLanguage, this, null);
                // Both radio buttons are tested against the same stored value with a
                // case-sensitive comparison. A stored "attrlist" unchecks the table button and
                // checks the attribute list button. A value matching neither, such as "Table",
                // leaves both unchecked, and pressing OK then saves "attrlist".
                this.rdParsViewTable.Checked = Operators.CompareString(clsRegistry.GetSettingExt(localMachineRegistryPath, "Settings\\Print", "PrintParsView", "table"), "table", false) == 0;
                this.rdParsViewAttrList.Checked = Operators.CompareString(clsRegistry.GetSettingExt(localMachineRegistryPath, "Settings\\Print", "PrintParsView", "table"), "attrlist", false) == 0;
                // Conversion.Val reads the leading number, ignoring the leading space, and
                // Math.Round rounds half to even, so "0.5" becomes 0. The checked cast throws
                // OverflowException for values outside the short range, such as "40000". That
                // exception is caught below, and the controls after it keep their designer state.
                clsCheckbox.SetCheckbox(this.chkGridLines, checked((short)Math.Round(Conversion.Val(clsRegistry.GetSettingExt(localMachineRegistryPath, "Settings\\Print", "PrintGridLines", "1")))));
                clsCheckbox.SetCheckbox(this.chkDeviceDescr, checked((short)Math.Round(Conversion.Val(clsRegistry.GetSettingExt(localMachineRegistryPath, "Settings\\Print", "PrintDeviceDescr", "1")))));
                clsCheckbox.SetCheckbox(this.chkGraphics, checked((short)Math.Round(Conversion.Val(clsRegistry.GetSettingExt(localMachineRegistryPath, "Settings\\Print", "PrintGraphics", "1")))));
                clsCheckbox.SetCheckbox(this.chkParGroupTitle, checked((short)Math.Round(Conversion.Val(clsRegistry.GetSettingExt(localMachineRegistryPath, "Settings\\Print", "PrintParGroupTitle", "1")))));
                clsCheckbox.SetCheckbox(this.chkAttrNames, checked((short)Math.Round(Conversion.Val(clsRegistry.GetSettingExt(localMachineRegistryPath, "Settings\\Print", "PrintAttrNames", "1")))));
                // Copied without checks. Non-numeric text survives until OK, where it is then not
                // saved.
                this.txtDepthIndent.Text = clsRegistry.GetSettingExt(localMachineRegistryPath, "Settings\\Print", "PrintDepthIndent", "20");
                clsCheckbox.SetCheckbox(this.chkUnit, checked((short)Math.Round(Conversion.Val(clsRegistry.GetSettingExt(localMachineRegistryPath, "Settings\\Print", "PrintUnit", "1")))));
                clsCheckbox.SetCheckbox(this.chkState, checked((short)Math.Round(Conversion.Val(clsRegistry.GetSettingExt(localMachineRegistryPath, "Settings\\Print", "PrintStatus", "1")))));
                clsCheckbox.SetCheckbox(this.chkRanges, checked((short)Math.Round(Conversion.Val(clsRegistry.GetSettingExt(localMachineRegistryPath, "Settings\\Print", "PrintRanges", "1")))));
                clsCheckbox.SetCheckbox(this.chkDescription, checked((short)Math.Round(Conversion.Val(clsRegistry.GetSettingExt(localMachineRegistryPath, "Settings\\Print", "PrintDescription", "1")))));
                clsCheckbox.SetCheckbox(this.chkUnitList, checked((short)Math.Round(Conversion.Val(clsRegistry.GetSettingExt(localMachineRegistryPath, "Settings\\Print", "PrintUnitList", "1")))));
                clsCheckbox.SetCheckbox(this.chkDeviceTag, checked((short)Math.Round(Conversion.Val(clsRegistry.GetSettingExt(localMachineRegistryPath, "Settings\\Print", "PrintDeviceTag", "1")))));
                clsCheckbox.SetCheckbox(this.chkAddress, checked((short)Math.Round(Conversion.Val(clsRegistry.GetSettingExt(localMachineRegistryPath, "Settings\\Print", "PrintAddress", "1")))));
                clsCheckbox.SetCheckbox(this.chkChannel, checked((short)Math.Round(Conversion.Val(clsRegistry.GetSettingExt(localMachineRegistryPath, "Settings\\Print", "PrintChannel", "1")))));
                clsCheckbox.SetCheckbox(this.chkDeviceType, checked((short)Math.Round(Conversion.Val(clsRegistry.GetSettingExt(localMachineRegistryPath, "Settings\\Print", "PrintDeviceType", "1")))));
                clsCheckbox.SetCheckbox(this.chkDevice, checked((short)Math.Round(Conversion.Val(clsRegistry.GetSettingExt(localMachineRegistryPath, "Settings\\Print", "PrintDevice", "0")))));
                clsCheckbox.SetCheckbox(this.chkManufacturer, checked((short)Math.Round(Conversion.Val(clsRegistry.GetSettingExt(localMachineRegistryPath, "Settings\\Print", "PrintManufacturer", "1")))));
                clsCheckbox.SetCheckbox(this.chkGenerated, checked((short)Math.Round(Conversion.Val(clsRegistry.GetSettingExt(localMachineRegistryPath, "Settings\\Print", "PrintGenerated", "0")))));
                clsCheckbox.SetCheckbox(this.chkLastChanged, checked((short)Math.Round(Conversion.Val(clsRegistry.GetSettingExt(localMachineRegistryPath, "Settings\\Print", "PrintLastChanged", "0")))));
                clsCheckbox.SetCheckbox(this.chkComment, checked((short)Math.Round(Conversion.Val(clsRegistry.GetSettingExt(localMachineRegistryPath, "Settings\\Print", "PrintComment", "0")))));
                PWDebug.TraceOut(null);
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                PWDebug.ShowException(ex);
                ProjectData.ClearProjectError();
            }
            // Called after the try block, so the base Load handling and the Load event run even
            // when reading the settings failed.
            base.OnLoad(e);
        }
    }
}
