/*
 * Displays an exception and its chain of inner exceptions. SetException flattens the chain into
 * _exceptions, outermost first, and sets _index. OnActivated then shows the entry at _index, and
 * the Next and Previous buttons move through the list. The copy button writes every level to the
 * clipboard and to a log file, then opens that file in Notepad. ToggleMoreInfo shows or hides the
 * detail panel and resizes the form by the panel's height.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Text;
using System.IO;
using System.Collections;
using System.Diagnostics;
using System.Security;
using System.Security.Cryptography;
using System.ComponentModel;
using System.Globalization;

namespace DradeNia.GenericDeviceDTM.Configurator.UserInteraction
{
	/// <summary>
	/// Dialog that displays an exception together with its inner exceptions.
	/// </summary>
	internal class ExceptionDialog : Form
	{
		#region "Init"

		internal ExceptionDialog()
		{
			InitializeComponent();
			_exceptions=new ArrayList();
			_lessInfoButtonText="Less";
			_moreInfoButtonText="More";

			// _moreInfo starts false, so this first call takes the shrink branch. It removes the
			// panel's designed height from the form and hides the panel, so the dialog opens
			// collapsed.
			ToggleMoreInfo();
		}

		internal void SetException(Exception ex)
		{
			StringBuilder topException=new StringBuilder().AppendLine(ex.Message);
			// Add empty line for better visualization.
			topException.AppendLine();

			_lblTopmostException.Text=topException.ToString();

			// build up Exception Collection
			_exceptions.Clear();
			// If ex is null, the loop never runs and _index stays -1, so OnActivated shows
			// nothing. Any non-null exception sets _index to 0, the outermost exception, with the
			// innermost stored last.
			_index = -1;
			while (ex != null)
			{
				_exceptions.Add(ex);
				ex=ex.InnerException;
				_index = 0;
			}
		}

		/// <summary>
		/// Sets the _lblDescription and _lblCallStack Controls, to match the passed exception
		/// </summary>
		/// <param name="ex"></param>
		protected void DisplayException(Exception ex)
		{
			_lblCallStack.Clear();
			_lblDescription.Clear();

			// The message is split on '\n' only, so lines ending in "\r\n" keep their trailing
			// '\r'.
			string[] messages=ex.Message.Split('\n');
			_lblDescription.Lines = messages;

			if (ex.StackTrace != null)
			{
				messages=ex.StackTrace.Split('\n');
				// Each frame is trimmed, its leading "at" is dropped, and it is trimmed again. For
				// example, "   at A.B()" becomes "at A.B()", then " A.B()", then "A.B()".
				for (int i=messages.GetLowerBound(0); i<=messages.GetUpperBound(0); i++)
				{
					messages[i]= messages[i].TrimStart(' ');

					if (messages[i].StartsWith("at",StringComparison.CurrentCulture))
					{
						messages[i]=messages[i].Substring(2);
					}

					messages[i]=messages[i].TrimStart(' ');
				}
				_lblCallStack.Lines = messages;
			}
		}
		#endregion

		#region "Private Members"

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components!=null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region EventHandlerOverrides

		protected override void OnActivated(EventArgs args)
		{
			// This runs every time the form is activated, so it redraws whatever entry _index
			// points to.
			if (_index != -1)
			{
				Exception ex = (Exception)_exceptions[_index];
				DisplayException(ex);
			}
		}
		#endregion
		#region Eventhandler

		private void BtnCloseClickEventHandler(object sender, EventArgs e)
		{
			this.Close();
		}

		private void BtnCopyToClipboardClickEventHandler(object sender, EventArgs e)
		{
			char carriageReturn=Convert.ToChar(13);
			char lineFeed=Convert.ToChar(10);

			string newLine = string.Empty;
			// newLine ends up as "\r\n".
			newLine+=carriageReturn.ToString();
			newLine+=lineFeed.ToString();

			string sFullMessage = string.Empty;
			string sEntireMessages = string.Empty;

			// Each level becomes one block: its index, a separator, the exception type, the
			// message, and the stack trace. The blocks are joined in list order, outermost first.
			for (int i=0; i<_exceptions.Count; i++)
			{
				Exception ex = (Exception)_exceptions[i];

				sFullMessage = string.Empty;
				sFullMessage+="Level: "+i.ToString(CultureInfo.InvariantCulture)+newLine;
				sFullMessage+="=========="+newLine;
				sFullMessage+=ex.GetType().ToString()+newLine+newLine;
				sFullMessage+="[Description]"+newLine+newLine;
				sFullMessage+=ex.Message+newLine+newLine;
				sFullMessage+="[Stack Trace]"+newLine+newLine;
				sFullMessage+=ex.StackTrace;
				sFullMessage+=newLine+newLine;

				sEntireMessages+=sFullMessage;
			}

			// The log goes in the user's Personal folder. Passing false to StreamWriter overwrites
			// the file on each click instead of appending.
			string logPath=Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal),"MiniFrameException.log");
			using (StreamWriter errorFile = new StreamWriter(logPath,false))
			{
				// With copy set to false, the clipboard text is not kept after the application
				// exits.
				Clipboard.SetDataObject(sEntireMessages,false);
				errorFile.Write(sEntireMessages);
				errorFile.Flush();
			}

			string strNotePadPath=string.Format(CultureInfo.InvariantCulture, "Notepad.exe");
			string arg=logPath;
			// run notepad.exe
			Process.Start(strNotePadPath, arg);
		}

		private void BtnMoreInfoClickEventHandler(object sender, EventArgs eventArgs)
		{
			ToggleMoreInfo();
		}

		private void BtnNextClickEventHandler(object sender, EventArgs e)
		{
			// Next stops at the last (innermost) entry, so _index never goes past
			// _exceptions.Count - 1.
			if (_index < _exceptions.Count-1)
			{
				_index = _index + 1;
				Exception ex = (Exception)_exceptions[_index];
				DisplayException(ex);
			}
		}

		private void BtnPreviousClickEventHandler(object sender, EventArgs e)
		{
			if (_index > 0)
			{
				_index = _index - 1;
				Exception ex = (Exception)_exceptions[_index];
				DisplayException(ex);
			} // no else - can't display less exceptions then 0
		}

		#endregion
		#region ComponentDesigner
		
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		private Button _btnClose;
		private Button _btnCopyToClipboard;
		private readonly ArrayList _exceptions;

		private TextBox _lblCallStack;
		private TextBox _lblDescription;
		private Label _lblTopmostException;
		private readonly string _lessInfoButtonText;
		private bool _moreInfo;
		private readonly string _moreInfoButtonText;
		private Panel _moreInfoPanel;
		private PictureBox _pictureBox1;
		private Button _btnMoreInfo;
		private TabControl _tabControl1;
		private TabPage _tabPage1;
		private TabPage _tabPage2;
		private ImageList _toggleButtonImageList;
		private Button _btnNext;
		private Button _btnPrevious;
		private int _index=-1;

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExceptionDialog));
			this._btnPrevious = new System.Windows.Forms.Button();
			this._btnNext = new System.Windows.Forms.Button();
			this._btnClose = new System.Windows.Forms.Button();
			this._tabControl1 = new System.Windows.Forms.TabControl();
			this._tabPage1 = new System.Windows.Forms.TabPage();
			this._lblDescription = new System.Windows.Forms.TextBox();
			this._tabPage2 = new System.Windows.Forms.TabPage();
			this._lblCallStack = new System.Windows.Forms.TextBox();
			this._btnCopyToClipboard = new System.Windows.Forms.Button();
			this._lblTopmostException = new System.Windows.Forms.Label();
			this._btnMoreInfo = new System.Windows.Forms.Button();
			this._moreInfoPanel = new System.Windows.Forms.Panel();
			this._pictureBox1 = new System.Windows.Forms.PictureBox();
			this._toggleButtonImageList = new System.Windows.Forms.ImageList(this.components);
			this._tabControl1.SuspendLayout();
			this._tabPage1.SuspendLayout();
			this._tabPage2.SuspendLayout();
			this._moreInfoPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._pictureBox1)).BeginInit();
			this.SuspendLayout();
			// 
			// _btnPrevious
			// 
			resources.ApplyResources(this._btnPrevious, "_btnPrevious");
			this._btnPrevious.Name = "_btnPrevious";
			this._btnPrevious.Click += new System.EventHandler(this.BtnPreviousClickEventHandler);
			// 
			// _btnNext
			// 
			resources.ApplyResources(this._btnNext, "_btnNext");
			this._btnNext.Name = "_btnNext";
			this._btnNext.Click += new System.EventHandler(this.BtnNextClickEventHandler);
			// 
			// _btnClose
			// 
			resources.ApplyResources(this._btnClose, "_btnClose");
			this._btnClose.DialogResult = System.Windows.Forms.DialogResult.OK;
			this._btnClose.Name = "_btnClose";
			this._btnClose.Click += new System.EventHandler(this.BtnCloseClickEventHandler);
			// 
			// _tabControl1
			// 
			this._tabControl1.Controls.Add(this._tabPage1);
			this._tabControl1.Controls.Add(this._tabPage2);
			resources.ApplyResources(this._tabControl1, "_tabControl1");
			this._tabControl1.Name = "_tabControl1";
			this._tabControl1.SelectedIndex = 0;
			// 
			// _tabPage1
			// 
			this._tabPage1.Controls.Add(this._lblDescription);
			resources.ApplyResources(this._tabPage1, "_tabPage1");
			this._tabPage1.Name = "_tabPage1";
			this._tabPage1.UseVisualStyleBackColor = true;
			// 
			// _lblDescription
			// 
			this._lblDescription.AcceptsReturn = true;
			resources.ApplyResources(this._lblDescription, "_lblDescription");
			this._lblDescription.BackColor = System.Drawing.SystemColors.Window;
			this._lblDescription.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this._lblDescription.ForeColor = System.Drawing.SystemColors.WindowText;
			this._lblDescription.Name = "_lblDescription";
			this._lblDescription.ReadOnly = true;
			// 
			// _tabPage2
			// 
			this._tabPage2.Controls.Add(this._lblCallStack);
			resources.ApplyResources(this._tabPage2, "_tabPage2");
			this._tabPage2.Name = "_tabPage2";
			this._tabPage2.UseVisualStyleBackColor = true;
			// 
			// _lblCallStack
			// 
			this._lblCallStack.AcceptsReturn = true;
			resources.ApplyResources(this._lblCallStack, "_lblCallStack");
			this._lblCallStack.BackColor = System.Drawing.SystemColors.Window;
			this._lblCallStack.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this._lblCallStack.ForeColor = System.Drawing.SystemColors.WindowText;
			this._lblCallStack.Name = "_lblCallStack";
			this._lblCallStack.ReadOnly = true;
			// 
			// _btnCopyToClipboard
			// 
			resources.ApplyResources(this._btnCopyToClipboard, "_btnCopyToClipboard");
			this._btnCopyToClipboard.Name = "_btnCopyToClipboard";
			this._btnCopyToClipboard.Click += new System.EventHandler(this.BtnCopyToClipboardClickEventHandler);
			// 
			// _lblTopmostException
			// 
			resources.ApplyResources(this._lblTopmostException, "_lblTopmostException");
			this._lblTopmostException.Name = "_lblTopmostException";
			// 
			// _btnMoreInfo
			// 
			resources.ApplyResources(this._btnMoreInfo, "_btnMoreInfo");
			this._btnMoreInfo.Name = "_btnMoreInfo";
			this._btnMoreInfo.Click += new System.EventHandler(this.BtnMoreInfoClickEventHandler);
			// 
			// _moreInfoPanel
			// 
			this._moreInfoPanel.Controls.Add(this._btnNext);
			this._moreInfoPanel.Controls.Add(this._btnPrevious);
			this._moreInfoPanel.Controls.Add(this._tabControl1);
			this._moreInfoPanel.Controls.Add(this._btnCopyToClipboard);
			resources.ApplyResources(this._moreInfoPanel, "_moreInfoPanel");
			this._moreInfoPanel.Name = "_moreInfoPanel";
			// 
			// _pictureBox1
			// 
			resources.ApplyResources(this._pictureBox1, "_pictureBox1");
			this._pictureBox1.Name = "_pictureBox1";
			this._pictureBox1.TabStop = false;
			// 
			// _toggleButtonImageList
			// 
			this._toggleButtonImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("_toggleButtonImageList.ImageStream")));
			this._toggleButtonImageList.TransparentColor = System.Drawing.Color.Transparent;
			this._toggleButtonImageList.Images.SetKeyName(0, "");
			this._toggleButtonImageList.Images.SetKeyName(1, "");
			// 
			// ExceptionDialog
			// 
			this.AcceptButton = this._btnClose;
			resources.ApplyResources(this, "$this");
			this.CancelButton = this._btnClose;
			this.Controls.Add(this._pictureBox1);
			this.Controls.Add(this._moreInfoPanel);
			this.Controls.Add(this._btnMoreInfo);
			this.Controls.Add(this._lblTopmostException);
			this.Controls.Add(this._btnClose);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ExceptionDialog";
			this._tabControl1.ResumeLayout(false);
			this._tabPage1.ResumeLayout(false);
			this._tabPage1.PerformLayout();
			this._tabPage2.ResumeLayout(false);
			this._tabPage2.PerformLayout();
			this._moreInfoPanel.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this._pictureBox1)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private void ToggleMoreInfo()
		{
			SuspendLayout();

			try
			{
				// When _moreInfo is true, the panel is hidden and this branch expands it. Each
				// branch flips the flag, so the flag always describes what the next toggle will
				// do.
				if(_moreInfo==true)
				{
					Size oldSize=Size;
					int newHeight=oldSize.Height + _moreInfoPanel.Size.Height;
					oldSize.Height=newHeight;
					Size=oldSize;

					_moreInfoPanel.Visible=true;
					_btnMoreInfo.Text=_lessInfoButtonText;
					_btnMoreInfo.ImageIndex=0;
					_moreInfo=false;
				}
				else
				{
					Size oldSize=Size;
					// Shrinking subtracts the same panel height that expanding adds, so
					// alternating clicks bring the form back to its earlier height.
					int newHeight=oldSize.Height - _moreInfoPanel.Size.Height;
					oldSize.Height=newHeight;
					Size=oldSize;

					_moreInfoPanel.Visible=false;
					_btnMoreInfo.Text=_moreInfoButtonText;
					_btnMoreInfo.ImageIndex=1;
					_moreInfo=true;
				}
			}
			finally
			{
				ResumeLayout();
			}
		}

		#endregion

	}
}
