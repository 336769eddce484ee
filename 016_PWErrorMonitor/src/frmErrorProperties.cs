/*
 * Shows the selected row of a ListView passed in by the caller in a read-only detail dialog, and
 * lets the user step to the previous or next row. The constructor stores the list and the language
 * engine. OnLoad builds a control language helper over this form and its tooltip, then calls
 * Fillform for the current selection. The previous and next buttons call MoveSelection, which
 * changes the caller's own list selection and refills the fields, so the list and the dialog stay
 * in step. Dispose releases the designer components and the helper created in OnLoad.
 */
using System;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Microsoft.VisualBasic.CompilerServices;
namespace PWErrorMonitor
{
	internal partial class frmErrorProperties : IxmeLix5.frmBaseForm
	{
		public frmErrorProperties(System.Windows.Forms.ListView LsvData, IxmeLix5.clsLanguage language)
		{
			// The engine must be stored before OnLoad, which hands it to the language helper.
			m_MainLanguage = language;
			InitializeComponent();
			// Set after InitializeComponent so the system menu font replaces the font the designer
			// code assigned.
			this.Font = new System.Drawing.Font(System.Windows.Forms.SystemInformation.MenuFont, System.Drawing.FontStyle.Regular);

			// Only the reference is kept. Fillform and MoveSelection read and change this same
			// list's selection, so it needs a selected row while the form is open.
			m_LsvData = LsvData;
			
		}
		protected override void Dispose(bool Disposing)
		{
			if (Disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}

				// m_Language exists only after OnLoad and is owned here. m_MainLanguage belongs to
				// the caller, so it is only cleared, not disposed.
				if (m_Language != null)
				{
					m_Language.Dispose();
				}
			}
			m_Language = null;
			m_MainLanguage = null;

			base.Dispose(Disposing);
		}

		private System.Windows.Forms.ListView m_LsvData;
		IxmeLix5.clsControlLanguageHelper m_Language;

		IxmeLix5.clsLanguage m_MainLanguage; // Language engine from Main module
		System.ComponentModel.IContainer components; // Required by the Windows Form Designer

		public System.Windows.Forms.ToolTip ToolTip;
		private System.Windows.Forms.Button _btNext;

		/// <summary>
		/// The setter moves the Click handler from the old button to the new one, so reassigning
		/// never leaves a handler on a discarded control or attaches it twice.
		/// </summary>
		public virtual System.Windows.Forms.Button btNext
		{
			get
			{
				return _btNext;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				System.EventHandler eventHandler = this.btNext_Click;
				if (_btNext != null)
				{
					_btNext.Click -= eventHandler;
				}

				_btNext = value;
				if (_btNext != null)
				{
					_btNext.Click += eventHandler;
				}
			}
		}
		private System.Windows.Forms.Button _btPrev;

		public virtual System.Windows.Forms.Button btPrev
		{
			get
			{
				return _btPrev;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				System.EventHandler eventHandler = this.btPrev_Click;
				if (_btPrev != null)
				{
					_btPrev.Click -= eventHandler;
				}

				_btPrev = value;
				if (_btPrev != null)
				{
					_btPrev.Click += eventHandler;
				}
			}
		}
		private System.Windows.Forms.TextBox _txtNumber;

		public virtual System.Windows.Forms.TextBox txtNumber
		{
			get
			{
				return _txtNumber;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_txtNumber = value;
			}
		}
		private System.Windows.Forms.TextBox _txtDate;

		public virtual System.Windows.Forms.TextBox txtDate
		{
			get
			{
				return _txtDate;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_txtDate = value;
			}
		}
		private System.Windows.Forms.TextBox _txtSource;

		public virtual System.Windows.Forms.TextBox txtSource
		{
			get
			{
				return _txtSource;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_txtSource = value;
			}
		}
		private System.Windows.Forms.Label _lblNumber;

		public virtual System.Windows.Forms.Label lblNumber
		{
			get
			{
				return _lblNumber;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_lblNumber = value;
			}
		}
		private System.Windows.Forms.Label _lblDesc;

		public virtual System.Windows.Forms.Label lblDesc
		{
			get
			{
				return _lblDesc;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_lblDesc = value;
			}
		}
		private System.Windows.Forms.Label _lblDate;

		public virtual System.Windows.Forms.Label lblDate
		{
			get
			{
				return _lblDate;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_lblDate = value;
			}
		}
		private System.Windows.Forms.Label _lblSource;

		public virtual System.Windows.Forms.Label lblSource
		{
			get
			{
				return _lblSource;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_lblSource = value;
			}
		}
		private System.Windows.Forms.GroupBox _frameData;

		public virtual System.Windows.Forms.GroupBox frameData
		{
			get
			{
				return _frameData;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_frameData = value;
			}
		}
		private System.Windows.Forms.Button _btClose;

		public virtual System.Windows.Forms.Button btClose
		{
			get
			{
				return _btClose;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				System.EventHandler eventHandler = this.btClose_Click;
				if (_btClose != null)
				{
					_btClose.Click -= eventHandler;
				}

				_btClose = value;
				if (_btClose != null)
				{
					_btClose.Click += eventHandler;
				}
			}
		}
		private System.Windows.Forms.TextBox _txtDescription;

		internal virtual System.Windows.Forms.TextBox txtDescription
		{
			get
			{
				return _txtDescription;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_txtDescription = value;
			}
		}
		private System.Windows.Forms.ImageList _ImageListButtons;

		internal virtual System.Windows.Forms.ImageList ImageListButtons
		{
			get
			{
				return _ImageListButtons;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_ImageListButtons = value;
			}
		}
		[System.Diagnostics.DebuggerStepThrough()]private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmErrorProperties));
			this.ToolTip = new System.Windows.Forms.ToolTip(this.components);
			this.btNext = new System.Windows.Forms.Button();
			this.ImageListButtons = new System.Windows.Forms.ImageList(this.components);
			this.btPrev = new System.Windows.Forms.Button();
			this.frameData = new System.Windows.Forms.GroupBox();
			this.txtDescription = new System.Windows.Forms.TextBox();
			this.txtNumber = new System.Windows.Forms.TextBox();
			this.txtDate = new System.Windows.Forms.TextBox();
			this.txtSource = new System.Windows.Forms.TextBox();
			this.lblNumber = new System.Windows.Forms.Label();
			this.lblDesc = new System.Windows.Forms.Label();
			this.lblDate = new System.Windows.Forms.Label();
			this.lblSource = new System.Windows.Forms.Label();
            this.btClose = new System.Windows.Forms.Button();
			this.frameData.SuspendLayout();
			this.SuspendLayout();
			// 
			// btNext
			// 
			this.btNext.BackColor = System.Drawing.SystemColors.Control;
			this.btNext.Cursor = System.Windows.Forms.Cursors.Default;
			this.btNext.ForeColor = System.Drawing.SystemColors.ControlText;
			this.btNext.ImageIndex = 1;
			this.btNext.ImageList = this.ImageListButtons;
			this.btNext.Location = new System.Drawing.Point(297, 13);
			this.btNext.Name = "btNext";
			this.btNext.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.btNext.Size = new System.Drawing.Size(22, 22);
			this.btNext.TabIndex = 11;
			this.btNext.TabStop = false;
			this.btNext.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
			this.ToolTip.SetToolTip(this.btNext, "Nächster Fehler");
			this.btNext.UseVisualStyleBackColor = false;
			// 
			// ImageListButtons
			// 
			this.ImageListButtons.ImageStream = (System.Windows.Forms.ImageListStreamer)(resources.GetObject("ImageListButtons.ImageStream"));
			this.ImageListButtons.TransparentColor = System.Drawing.Color.Silver;
			this.ImageListButtons.Images.SetKeyName(0, "");
			this.ImageListButtons.Images.SetKeyName(1, "");
			// 
			// btPrev
			// 
			this.btPrev.BackColor = System.Drawing.SystemColors.Control;
			this.btPrev.Cursor = System.Windows.Forms.Cursors.Default;
			this.btPrev.ForeColor = System.Drawing.SystemColors.ControlText;
			this.btPrev.ImageIndex = 0;
			this.btPrev.ImageList = this.ImageListButtons;
			this.btPrev.Location = new System.Drawing.Point(273, 13);
			this.btPrev.Name = "btPrev";
			this.btPrev.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.btPrev.Size = new System.Drawing.Size(22, 22);
			this.btPrev.TabIndex = 10;
			this.btPrev.TabStop = false;
			this.btPrev.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
			this.ToolTip.SetToolTip(this.btPrev, "Vorheriger Fehler");
			this.btPrev.UseVisualStyleBackColor = false;
			// 
			// frameData
			// 
			this.frameData.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.frameData.BackColor = System.Drawing.SystemColors.Control;
			this.frameData.Controls.Add(this.txtDescription);
			this.frameData.Controls.Add(this.btNext);
			this.frameData.Controls.Add(this.btPrev);
			this.frameData.Controls.Add(this.txtNumber);
			this.frameData.Controls.Add(this.txtDate);
			this.frameData.Controls.Add(this.txtSource);
			this.frameData.Controls.Add(this.lblNumber);
			this.frameData.Controls.Add(this.lblDesc);
			this.frameData.Controls.Add(this.lblDate);
			this.frameData.Controls.Add(this.lblSource);
            this.frameData.FlatStyle = FlatStyle.System;
            this.frameData.ForeColor = System.Drawing.SystemColors.ControlText;
			this.frameData.Location = new System.Drawing.Point(8, 3);
			this.frameData.Name = "frameData";
			this.frameData.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.frameData.Size = new System.Drawing.Size(448, 297);
			this.frameData.TabIndex = 2;
			this.frameData.TabStop = false;
			this.frameData.Tag = "NOLANG";
			// 
			// txtDescription
			// 
			this.txtDescription.BackColor = System.Drawing.SystemColors.Control;
			this.txtDescription.Location = new System.Drawing.Point(121, 88);
			this.txtDescription.Multiline = true;
			this.txtDescription.Name = "txtDescription";
			this.txtDescription.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.txtDescription.Size = new System.Drawing.Size(320, 200);
			this.txtDescription.TabIndex = 12;
			// 
			// txtNumber
			// 
			this.txtNumber.AcceptsReturn = true;
			this.txtNumber.BackColor = System.Drawing.SystemColors.Control;
			this.txtNumber.Cursor = System.Windows.Forms.Cursors.IBeam;
			this.txtNumber.ForeColor = System.Drawing.SystemColors.WindowText;
			this.txtNumber.Location = new System.Drawing.Point(121, 13);
			this.txtNumber.MaxLength = 0;
			this.txtNumber.Name = "txtNumber";
			this.txtNumber.ReadOnly = true;
			this.txtNumber.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.txtNumber.Size = new System.Drawing.Size(149, 20);
			this.txtNumber.TabIndex = 9;
			this.txtNumber.TabStop = false;
			// 
			// txtDate
			// 
			this.txtDate.AcceptsReturn = true;
			this.txtDate.BackColor = System.Drawing.SystemColors.Control;
			this.txtDate.Cursor = System.Windows.Forms.Cursors.IBeam;
			this.txtDate.ForeColor = System.Drawing.SystemColors.WindowText;
			this.txtDate.Location = new System.Drawing.Point(121, 37);
			this.txtDate.MaxLength = 0;
			this.txtDate.Name = "txtDate";
			this.txtDate.ReadOnly = true;
			this.txtDate.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.txtDate.Size = new System.Drawing.Size(149, 20);
			this.txtDate.TabIndex = 6;
			this.txtDate.TabStop = false;
			// 
			// txtSource
			// 
			this.txtSource.AcceptsReturn = true;
			this.txtSource.BackColor = System.Drawing.SystemColors.Control;
			this.txtSource.Cursor = System.Windows.Forms.Cursors.IBeam;
			this.txtSource.ForeColor = System.Drawing.SystemColors.WindowText;
			this.txtSource.Location = new System.Drawing.Point(121, 61);
			this.txtSource.MaxLength = 0;
			this.txtSource.Name = "txtSource";
			this.txtSource.ReadOnly = true;
			this.txtSource.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.txtSource.Size = new System.Drawing.Size(321, 20);
			this.txtSource.TabIndex = 4;
			this.txtSource.TabStop = false;
			// 
			// lblNumber
			// 
			this.lblNumber.BackColor = System.Drawing.SystemColors.Control;
			this.lblNumber.Cursor = System.Windows.Forms.Cursors.Default;
			this.lblNumber.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblNumber.Location = new System.Drawing.Point(8, 16);
			this.lblNumber.Name = "lblNumber";
			this.lblNumber.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.lblNumber.Size = new System.Drawing.Size(107, 17);
			this.lblNumber.TabIndex = 8;
			this.lblNumber.Text = "Lfd.Nr.";
			// 
			// lblDesc
			// 
			this.lblDesc.BackColor = System.Drawing.SystemColors.Control;
			this.lblDesc.Cursor = System.Windows.Forms.Cursors.Default;
			this.lblDesc.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblDesc.Location = new System.Drawing.Point(8, 88);
			this.lblDesc.Name = "lblDesc";
			this.lblDesc.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.lblDesc.Size = new System.Drawing.Size(107, 22);
			this.lblDesc.TabIndex = 7;
			this.lblDesc.Text = "Beschreibung";
			// 
			// lblDate
			// 
			this.lblDate.BackColor = System.Drawing.SystemColors.Control;
			this.lblDate.Cursor = System.Windows.Forms.Cursors.Default;
			this.lblDate.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblDate.Location = new System.Drawing.Point(8, 40);
			this.lblDate.Name = "lblDate";
			this.lblDate.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.lblDate.Size = new System.Drawing.Size(107, 17);
			this.lblDate.TabIndex = 5;
			this.lblDate.Text = "Datum";
			// 
			// lblSource
			// 
			this.lblSource.BackColor = System.Drawing.SystemColors.Control;
			this.lblSource.Cursor = System.Windows.Forms.Cursors.Default;
			this.lblSource.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblSource.Location = new System.Drawing.Point(8, 64);
			this.lblSource.Name = "lblSource";
			this.lblSource.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.lblSource.Size = new System.Drawing.Size(107, 17);
			this.lblSource.TabIndex = 3;
			this.lblSource.Text = "Quelle";
			// 
			// btClose
			// 
			this.btClose.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			this.btClose.BackColor = System.Drawing.SystemColors.Control;
			this.btClose.Cursor = System.Windows.Forms.Cursors.Default;
			this.btClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btClose.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btClose.ForeColor = System.Drawing.SystemColors.ControlText;
			this.btClose.Location = new System.Drawing.Point(376, 316);
			this.btClose.Name = "btClose";
			this.btClose.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.btClose.Size = new System.Drawing.Size(80, 22);
			this.btClose.TabIndex = 1;
			this.btClose.Text = "&Schließen";
			this.btClose.UseVisualStyleBackColor = false;
			// 
			// frmErrorProperties
			// 
			this.AcceptButton = this.btClose;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.SystemColors.Control;
			this.CancelButton = this.btClose;
			this.ClientSize = new System.Drawing.Size(462, 344);
			this.Controls.Add(this.frameData);
			this.Controls.Add(this.btClose);
			this.Cursor = System.Windows.Forms.Cursors.Default;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Location = new System.Drawing.Point(3, 22);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmErrorProperties";
			this.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Fehler Eigenschaften";
			this.frameData.ResumeLayout(false);
			this.frameData.PerformLayout();
			this.ResumeLayout(false);

		}
		private void Fillform()
		{
			System.Windows.Forms.ListViewItem li;

			// SelectedItems[0] throws when nothing is selected, so the caller has to open this
			// form with a row selected.
			li = m_LsvData.SelectedItems[0];

			// The cast yields null when Tag is empty or holds another type, which selects the
			// column fallback below.
			PWID.Classes.QuaneVelErrorDescriptor err = (li.Tag as PWID.Classes.QuaneVelErrorDescriptor);

			txtNumber.Text = li.Text;
			// Column 1 holds the date and column 2 the source. The row needs at least three
			// columns, or four when there is no descriptor.
			txtDate.Text = li.SubItems[1].Text;
			txtSource.Text = li.SubItems[2].Text;

			if (err == null)
			{
				txtDescription.Text = li.SubItems[3].Text;
			}
			else
			{
				txtDescription.Text = err.Description;
			}

			li = null;
		}

		/// <summary>
		/// Moves the list's selection one row up or down and shows that row.
		/// </summary>
		private void MoveSelection(int step)
		{
			// Only the first selected row counts. For example, with five rows and row 4 selected,
			// a step of +1 gives 5, which is out of range, so nothing changes. From row 0, a step
			// of -1 gives -1, which is ignored in the same way.
			int index = m_LsvData.SelectedItems[0].Index + step;
			if (index >= 0 && index < m_LsvData.Items.Count)
			{
				// Clearing first makes the new row the only selection, so Fillform's
				// SelectedItems[0] reads it.
				m_LsvData.SelectedItems.Clear();
				m_LsvData.Items[index].Selected = true;
				Fillform();
			}
		}

		private void btPrev_Click(System.Object eventSender, System.EventArgs eventArgs)
		{
			MoveSelection(-1);
		}

		private void btNext_Click(System.Object eventSender, System.EventArgs eventArgs)
		{
			MoveSelection(1);
		}

		private void btClose_Click(System.Object eventSender, System.EventArgs eventArgs)
		{
			this.Close();
		}

		protected override void OnLoad(System.EventArgs e)
		{
			try
			{
				IxmeLix5.PWDebug.TraceIn();
				// The helper takes this form and its tooltip, so it is built only after
				// InitializeComponent has created the controls.
				m_Language = new IxmeLix5.clsControlLanguageHelper(m_MainLanguage, this, this.ToolTip);
				Fillform();
				IxmeLix5.PWDebug.TraceOut();
			}
			catch (Exception exc)
			{
				// Any failure, such as having no selected row, is shown to the user, and loading
				// continues.
				ProjectData.SetProjectError(exc);
				IxmeLix5.PWDebug.ShowException(exc); ProjectData.ClearProjectError();
			}

			// Runs whether or not the try block failed, so the Load event is still raised.
			base.OnLoad(e);
		}
    }
}
