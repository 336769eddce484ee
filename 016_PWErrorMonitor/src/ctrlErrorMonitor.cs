/*
 * Shows the error descriptors held in the shared collection modGlobalVariables.SOLRIRELError and
 * lets the user acknowledge, clear or save them. OnInitialized casts Source to clsAddin, sends one
 * acknowledge request, subscribes to the collection's acknowledge, add and clear events, fills the
 * list and loads the texts; OnUnload removes the same subscriptions. The event handlers never
 * touch controls themselves: they queue Acknowledge or Add through GUIThreadInvoker.BeginInvoke,
 * using delegates built once in the constructor. Acknowledge resets the button and label and
 * rebuilds the list, while Add only marks the button red and shows the count. The control
 * properties move Click and DoubleClick handlers to each newly assigned control.
 */
using Microsoft.VisualBasic;
using System;
using System.Data;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Threading;
using PWID.CoreServices;
using Microsoft.VisualBasic.CompilerServices;
using PWID;
using PWID.Interfaces;
using PWID.EventArgs;
using PWID.Classes;
using IxmeLix5;
using IxmeLix5.ButtonLibrary;
namespace PWErrorMonitor
{
	public partial class ctrlErrorMonitor: ctrlPWBase
	{
		
	#region AcknowledgeDelegate Delegate Declaration

    /// <summary> _
    /// Declaration of the BeginInvoke-Delegate for Method 'Acknowledge'_
    /// </summary>
    public delegate void AcknowledgeDelegate();

	#endregion // AcknowledgeDelegate

		
	#region AddDelegate Delegate Declaration

    /// <summary> _
    /// Declaration of the BeginInvoke-Delegate for Method 'Add'_
    /// </summary>
    public delegate void AddDelegate();

	#endregion // AddDelegate
		private const int CBUTTONSEPWIDTH = 0x8;
		/// <summary>
		/// Source cast to clsAddin in OnInitialized and set to null in OnUnload; SetLanguage, the
		/// event handlers and the double-click handler all dereference it.
		/// </summary>
		private clsAddin this_Source;
		/// <summary>
		/// Created once in the constructor and used for both the acknowledge and the clear event,
		/// so both end in Acknowledge.
		/// </summary>
		private AcknowledgeDelegate m_AcknowledgeDelegate;

		private AddDelegate m_AddDelegate;

		/// <summary>
		/// Text that follows the error count in lblError; it stays null until SetLanguage has run.
		/// </summary>
		private string m_ErrorStr;

		/// <summary>
		/// Row number shared by DoRefresh and FillListview: DoRefresh counts it down and
		/// FillListview prints it in the first column.
		/// </summary>
		private int m_Counter;
		
		private IxmeLix5.clsControlLanguageHelper m_Language;

		/// <summary>
		/// AccessedThroughProperty ties each backing field to the property of the given name, which
		/// does the handler wiring.
		/// </summary>
		[AccessedThroughProperty("ToolTip")]
		private ToolTip _ToolTip;
		[AccessedThroughProperty("comdlgSave")]
		private SaveFileDialog _comdlgSave;
		[AccessedThroughProperty("lsvData")]
		private ctrlListView _lsvData;
		[AccessedThroughProperty("ColumnHeader1")]
		private ColumnHeader _ColumnHeader1;
		[AccessedThroughProperty("ColumnHeader2")]
		private ColumnHeader _ColumnHeader2;
		[AccessedThroughProperty("ColumnHeader3")]
		private ColumnHeader _ColumnHeader3;
		[AccessedThroughProperty("ColumnHeader4")]
		private ColumnHeader _ColumnHeader4;
		[AccessedThroughProperty("btClear")]
		private CommandButton _btClear;
		[AccessedThroughProperty("btSave")]
		private CommandButton _btSave;
		[AccessedThroughProperty("btAcknowledge")]
		private CommandButton _btAcknowledge;
		[AccessedThroughProperty("ButtonBar")]
		private ButtonBar _ButtonBar;
		[AccessedThroughProperty("lblError")]
		private Label _lblError;

		/// <summary>
		/// Refreshes control texts through the language helper, reloads the count suffix (German
		/// default if no entry exists) and sets the window caption with a new GUID.
		/// </summary>
		private void SetLanguage()
		{
			m_Language.Update();

			m_ErrorStr = this_Source.MainLanguage.GetString(base.Name, "Error", "Gerätefehler");
			base.Wnd.BeginSetCaption(clsGuid.GetGuid(false), this_Source.MainLanguage.GetString(base.Name, base.Name, "Fehler-Monitor"), null, null);
		}

		/// <summary>
		/// Runs on the GUI thread through m_AcknowledgeDelegate after an acknowledge or clear
		/// event.
		/// </summary>
		private void Acknowledge()
		{
			CommandButton btAcknowledge = this.btAcknowledge;
			btAcknowledge.Enabled = false;
			btAcknowledge.BackColor = SystemColors.Control;
			lblError.Text = "";
			DoRefresh();
		}

		private void Add()
		{
			CommandButton btAcknowledge = this.btAcknowledge;
			btAcknowledge.Enabled = true;
			btAcknowledge.BackColor = Color.FromArgb(255, 0, 0);
			// Conversion.Str puts a space before non-negative numbers, so Trim is needed: with 3
			// errors the label reads "3 " followed by m_ErrorStr. The list itself is not rebuilt
			// here.
			lblError.Text = Strings.Trim(Conversion.Str(modGlobalVariables.SOLRIRELError.Collection.Count)) + " " + m_ErrorStr;
		}

		/// <summary>
		/// Rebuilds the list from the highest index down. With Count 3, index 2 becomes row "0003",
		/// then index 1 "0002", then index 0 "0001"; an empty collection leaves an empty list.
		/// </summary>
		private void DoRefresh()
		{
			var Collection = modGlobalVariables.SOLRIRELError.Collection;
			lsvData.Items.Clear();
			// Must be set before each FillListview call, which reads it for the row number.
			m_Counter = Collection.Count;
			while (m_Counter > 0)
			{
				QuaneVelErrorDescriptor ErrDesc = Collection[m_Counter - 1];
				FillListview(ErrDesc);
				m_Counter = m_Counter - 1;
			}
		}

		private void FillListview(QuaneVelErrorDescriptor ErrDesc)
		{
			// Counter 7 gives "0007"; numbers above 9999 keep all their digits.
			string sItem = Strings.Format(m_Counter, "0000");
			var Item = lsvData.Items.Add(sItem);
			// Keeps the descriptor with its row, next to the shown texts.
			Item.Tag = ErrDesc;
			Item.SubItems.Add(ErrDesc.TimeStamp.ToString());
			string sSource;
			// The project-node test comes first, so a source implementing both interfaces shows
			// its Caption; any other source shows its runtime type name.
			if (ErrDesc.Source is IQuaneVelProjectNode)
			{
				sSource = ((IQuaneVelProjectNode)ErrDesc.Source).Caption;
			}
			else if (ErrDesc.Source is IQuaneVelInfomation)
			{
				sSource = ((IQuaneVelInfomation)ErrDesc.Source).Name;
			}
			else
			{
				sSource = Information.TypeName(ErrDesc.Source);
			}

			Item.SubItems.Add(sSource);
			Item.SubItems.Add(ErrDesc.Description);

		}

		protected override string IQuaneVelDescriptor_Id
		{
			get
			{
				// Fixed identifier string returned for this control type.
				return "{FA269863-DD14-42b5-BE1D-2EE1B9D00742}";
			}
		}
		public override Icon IQuaneVelInfomation_Icon
		{
			get
			{
				// Loads the icon from a resource named relative to the runtime type's namespace,
				// creating a new Icon on every read.
				return new Icon(base.GetType(), "ERRORMONITOR.ICO");
			}
		}

		/// <summary>
		/// Does its work only if the base initialization succeeds; an exception is shown through
		/// PWDebug and the method returns false.
		/// </summary>
		protected override bool OnInitialized()
		{
			bool functionReturnValue = false;
			try
			{
				PWDebug.TraceIn();
				if (base.OnInitialized())
				{
					this_Source = (clsAddin) Source;

					m_Language = new clsControlLanguageHelper(this_Source.MainLanguage, this, null);
					// Publishes this window's id on the addin; OnUnload sets it back to an empty
					// string.
					this_Source.MonitorWndId = base.Wnd.Id;

					// The acknowledge request is sent before the handlers are attached and before
					// the first DoRefresh.
					modGlobalVariables.SOLRIRELError.BeginAcknowledge(clsGuid.GetGuid(false), null, null);
					modGlobalVariables.SOLRIRELError.AcknowledgeEvent += Error_Acknowledge;
					modGlobalVariables.SOLRIRELError.AddEvent += Error_Add;
					modGlobalVariables.SOLRIRELError.ClearEvent += Error_Clear;

					DoRefresh();
					SetLanguage();

					functionReturnValue = true;
				}
				
				PWDebug.TraceOut();
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				PWDebug.ShowException(ex);
				ProjectData.ClearProjectError();
			}
			return functionReturnValue;
		}

		/// <summary>
		/// Reverses OnInitialized when the base unload succeeds; unsubscribing keeps the shared
		/// collection from calling into this control after unload.
		/// </summary>
		protected override bool OnUnload()
		{
			bool functionReturnValue = false;
			try
			{
				PWDebug.TraceIn();

				if (base.OnUnload())
				{
					// Runs before this_Source is set to null, which would otherwise throw here.
					this_Source.MonitorWndId = "";
					this_Source = null;

					m_Language.Dispose();
					m_Language = null;

					modGlobalVariables.SOLRIRELError.AcknowledgeEvent -= Error_Acknowledge;
					modGlobalVariables.SOLRIRELError.AddEvent -= Error_Add;
					modGlobalVariables.SOLRIRELError.ClearEvent -= Error_Clear;

					functionReturnValue = true;
				}
				PWDebug.TraceOut();
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				PWDebug.ShowException(ex);
				ProjectData.ClearProjectError();
			}
			return functionReturnValue;

		}

		/// <summary>
		/// Passes the control's Language LCID to the addin's main language before reloading the
		/// texts.
		/// </summary>
		protected override void OnLanguage()
		{
			try
			{
				PWDebug.TraceIn();
				base.OnLanguage();

				this_Source.MainLanguage.SetLanguageLcid(Language, false);
				SetLanguage();
				
				PWDebug.TraceOut();
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				PWDebug.ShowException(ex);
				ProjectData.ClearProjectError();
			}
		}


		
		private void Error_Acknowledge(object sender, QuaneVelEventActionBaseArgs e)
		{
			try
			{
				PWDebug.TraceIn();

				// BeginInvoke queues Acknowledge without waiting, so the handler returns before
				// the controls change.
				this_Source.PWPO.GUIThreadInvoker.BeginInvoke(m_AcknowledgeDelegate);

				PWDebug.TraceOut();
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				PWDebug.ShowException(ex);
				ProjectData.ClearProjectError();
			}
		}

		private void Error_Add(object sender, QuaneVelEventActionErrorDescriptorArgs e)
		{
			try
			{
				PWDebug.TraceIn();

				this_Source.PWPO.GUIThreadInvoker.BeginInvoke(m_AddDelegate);

				PWDebug.TraceOut();
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				PWDebug.ShowException(ex);
				ProjectData.ClearProjectError();
			}
		}

		/// <summary>
		/// Clearing reuses the acknowledge path: the button and label are reset and the list is
		/// rebuilt from what the collection then holds.
		/// </summary>
		private void Error_Clear(object sender, QuaneVelEventActionBaseArgs e)
		{
			try
			{
				PWDebug.TraceIn();

				this_Source.PWPO.GUIThreadInvoker.BeginInvoke(m_AcknowledgeDelegate);

				PWDebug.TraceOut();
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				PWDebug.ShowException(ex);
				ProjectData.ClearProjectError();
			}
		}

		/// <summary>
		/// InitializeComponent assigns the controls through their properties, which attaches the
		/// handlers; the delegates must exist before any event can arrive.
		/// </summary>
		public ctrlErrorMonitor()
		{

			this.InitializeComponent();

			m_AcknowledgeDelegate = Acknowledge;
			m_AddDelegate = Add;

			// Keeps the error label at least 150 wide inside the button bar.
			ButtonBar.SetMinWidth(lblError, 150);
			ButtonBar.SetMaxWidth(lblError, 0);


		}
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// The container holds the ToolTip created in InitializeComponent.
				if (components != null)
                    components.Dispose();
			}
			base.Dispose(disposing);
		}
		internal virtual ToolTip ToolTip
        {
			get
            {
				return _ToolTip;
			}
			// Synchronized makes each setter lock on the control instance.
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
            {
				_ToolTip = value;
			}
		}
		internal virtual SaveFileDialog comdlgSave
        {
			get
            {
				return _comdlgSave;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
            {
				_comdlgSave = value;
			}
		}
		/// <summary>
		/// The setter moves the DoubleClick handler from the previous list view to the new one, so
		/// only the assigned control raises it.
		/// </summary>
		internal virtual ctrlListView lsvData
        {
			get
            {
				return _lsvData;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
            {
				EventHandler _Handler1 = this.lsvData_doubleclick;

				ctrlListView tmp = _lsvData;
				if (tmp != null)
                    tmp.DoubleClick -= _Handler1;
				_lsvData = value;
				tmp = _lsvData;
				if (tmp != null)
                    tmp.DoubleClick += _Handler1;

			}
		}
		internal virtual ColumnHeader ColumnHeader1
        {
			get
            {
				return _ColumnHeader1;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
            {
				_ColumnHeader1 = value;
			}
		}
		internal virtual ColumnHeader ColumnHeader2
        {
			get
            {
				return _ColumnHeader2;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
            {
				_ColumnHeader2 = value;
			}
		}
		internal virtual ColumnHeader ColumnHeader3
        {
			get
            {
				return _ColumnHeader3;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
            {
				_ColumnHeader3 = value;
			}
		}
		internal virtual ColumnHeader ColumnHeader4
        {
			get
            {
				return _ColumnHeader4;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
            {
				_ColumnHeader4 = value;
			}
		}
		/// <summary>
		/// Like the other button properties, the setter detaches Click from the old button and
		/// attaches it to the new one.
		/// </summary>
		internal virtual CommandButton btClear
        {
			get
            {
				return _btClear;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
            {
				EventHandler _Handler1 = this.btClear_Click;
				CommandButton tmp = _btClear;
				if (tmp != null)
                    tmp.Click -= _Handler1;
				_btClear = value;
				tmp = _btClear;
				if (tmp != null)
                    tmp.Click += _Handler1;
			}
		}
		internal virtual CommandButton btSave
        {
			get
            {
				return _btSave;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
            {
				EventHandler _Handler1 = this.btSave_Click;
				CommandButton tmp = _btSave;
				if (tmp != null)
                    tmp.Click -= _Handler1;
				_btSave = value;
				tmp = _btSave;
				if (tmp != null)
                    tmp.Click += _Handler1;
			}
		}
		internal virtual CommandButton btAcknowledge
        {
			get
            {
				return _btAcknowledge;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
            {
				EventHandler _Handler1 = this.btAcknowledge_Click;
				CommandButton tmp = _btAcknowledge;
				if (tmp != null)
                    tmp.Click -= _Handler1;
				_btAcknowledge = value;
				tmp = _btAcknowledge;
				if (tmp != null)
                    tmp.Click += _Handler1;
			}
		}
		internal virtual ButtonBar ButtonBar
        {
			get
            {
				return _ButtonBar;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
            {
				_ButtonBar = value;
			}
		}
		internal virtual Label lblError
        {
			get
            {
				return _lblError;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
            {
				_lblError = value;
			}
		}
		/// <summary>
		/// Opens a modal properties dialog given the list view and language, then disposes it once
		/// closed.
		/// </summary>
		private void lsvData_doubleclick(object sender, EventArgs e)
		{
			var f = new frmErrorProperties(lsvData, this_Source.MainLanguage);
			f.ShowDialog();
			f.Dispose();
		}

		private void btAcknowledge_Click(System.Object eventSender, System.EventArgs eventArgs)
		{
			try
			{
				PWDebug.TraceIn();
				// DoRefresh runs right away; the button and label are reset only by Acknowledge,
				// after the collection raises its acknowledge event.
				modGlobalVariables.SOLRIRELError.BeginAcknowledge(clsGuid.GetGuid(false), null, null);
				DoRefresh();
				PWDebug.TraceOut();
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				PWDebug.ShowException(ex);
				ProjectData.ClearProjectError();
			}
		}

		/// <summary>
		/// Writes the rows as shown, one per line, the columns separated by tabs.
		/// </summary>
		private void SaveList(string file)
		{
			// StreamWriter overwrites an existing file; a row reads number, date, source and text,
			// separated by tabs.
			using (var writer = new System.IO.StreamWriter(file))
			{
				foreach (ListViewItem item in lsvData.Items)
				{
					string line = item.Text;
					// Starts at 1 because SubItems[0] holds the item's own text, which is already
					// in line.
					for (int i = 1; i < item.SubItems.Count; i++)
					{
						line += "\t" + item.SubItems[i].Text;
					}
					writer.WriteLine(line);
				}
			}
		}

		private void btSave_Click(System.Object eventSender, System.EventArgs eventArgs)
		{
			try
			{
				PWDebug.TraceIn();
				// Cancel leaves everything unchanged; the dialog appends the LOG extension when
				// none is typed.
				if (comdlgSave.ShowDialog(this) == DialogResult.OK)
				{
					SaveList(comdlgSave.FileName);
				}
				PWDebug.TraceOut();
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				PWDebug.ShowException(ex);
				ProjectData.ClearProjectError();
			}
		}

		private void btClear_Click(System.Object eventSender, System.EventArgs eventArgs)
		{
			try
			{
				PWDebug.TraceIn();
				// Sends the clear request and rebuilds the list from the collection's current
				// state.
				modGlobalVariables.SOLRIRELError.BeginClear(clsGuid.GetGuid(false), null, null);
				DoRefresh();
				PWDebug.TraceOut();
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				PWDebug.ShowException(ex);
				ProjectData.ClearProjectError();
			}
		}
	}
}
