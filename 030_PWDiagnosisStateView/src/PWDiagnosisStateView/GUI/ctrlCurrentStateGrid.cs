/*
 * Shows the filtered items of one diagnosis data view as a details list and keeps the list
 * current. SetView subscribes to the view's add, clear and refresh events. Each event leads to
 * RefreshList, through BeginInvoke when it is raised off the GUI thread, and RefreshList rebuilds
 * every row and icon from FilteredItems. The filter controls are read only when Filter is clicked;
 * their values are packed into FilterSettings and handed to the view's FilterList. Clear, export
 * and the history grid's import also act on the view rather than on the list.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using PWID.Enumerations;
using PWBaseAddin.ActionClasses;
using PWDiagnosisStateView.Classes;
using IxmeLix5;

namespace PWDiagnosisStateView.GUI
{
    /// <summary>
    /// List of one DiagnosisDataView's filtered entries with the filter settings, clear and CSV
    /// export; on the live view a row's context menu removes its node from the project.
    /// </summary>
    public class ctrlCurrentStateGrid : UserControl
    {
        protected readonly ListView m_List = new ListView();
        protected readonly FlowLayoutPanel m_Filter = new FlowLayoutPanel();
        /// <summary>
        /// Protected so the history grid can add its Import button. The panel flows right to left,
        /// so the first button added sits at the right edge.
        /// </summary>
        protected readonly FlowLayoutPanel m_Buttons = new FlowLayoutPanel();
        /// <summary>
        /// Holds one check box per entry of s_States, at the same index. ApplyFilter reads indices
        /// 0 to 6 into fixed settings, so s_States and those assignments must keep the same order.
        /// </summary>
        private readonly CheckBox[] m_StateChecks = new CheckBox[7];
        private readonly DateTimePicker m_From = new DateTimePicker();
        private readonly DateTimePicker m_To = new DateTimePicker();
        private readonly TextBox m_Tag = new TextBox();
        private readonly CheckBox m_ShowLastState = new CheckBox();
        private readonly Button m_Apply = new Button();
        private readonly Button m_Clear = new Button();
        private readonly Button m_Export = new Button();
        /// <summary>
        /// Refilled by each RefreshList call. Every row that has an icon gets its own image, so a
        /// shared icon is stored once per row.
        /// </summary>
        private readonly ImageList m_Icons = new ImageList();
        /// <summary>
        /// Attached to the list only for a view whose HistoryViewFlag is false.
        /// </summary>
        private readonly ContextMenuStrip m_Menu = new ContextMenuStrip();

        /// <summary>
        /// Needed by RemoveSelectedNode for the message and the remove action; set together with
        /// m_View in SetView.
        /// </summary>
        private AddinBase m_Addin;
        private DiagnosisDataView m_View;

        /// <summary>
        /// The states in the order of the filter check boxes.
        /// </summary>
        private static readonly QuaneVelEnumProjectNodeDiagnosisState[] s_States =
        {
            QuaneVelEnumProjectNodeDiagnosisState.Active, QuaneVelEnumProjectNodeDiagnosisState.Passive,
            QuaneVelEnumProjectNodeDiagnosisState.CheckFunction, QuaneVelEnumProjectNodeDiagnosisState.OutOfSpecification,
            QuaneVelEnumProjectNodeDiagnosisState.MaintenanceRequired, QuaneVelEnumProjectNodeDiagnosisState.Failure,
            QuaneVelEnumProjectNodeDiagnosisState.Unknown
        };

        /// <summary>
        /// Builds the whole layout in code: the filter panel at the top, the button row at the
        /// bottom and the list filling the rest.
        /// </summary>
        public ctrlCurrentStateGrid()
        {
            m_List.View = View.Details;
            m_List.FullRowSelect = true;
            m_List.Dock = DockStyle.Fill;
            m_List.SmallImageList = m_Icons;
            m_List.Name = "lsvDiagnosis";
            // The column order must match the SubItems order in RefreshList and the Column0 to
            // Column4 keys in SetLanguage.
            foreach (string col in new[] { "Timestamp status", "Device tag", "Address", "Status", "Device type (DTM)" })
            {
                m_List.Columns.Add(col, 130);
            }

            m_Filter.Dock = DockStyle.Top;
            m_Filter.AutoSize = true;
            for (int i = 0; i < s_States.Length; i++)
            {
                // Every state starts checked, so the first filter passes all states. Unknown shows
                // the not-supported text, because StateText has no case for it.
                m_StateChecks[i] = new CheckBox { AutoSize = true, Checked = true, Text = StateText(s_States[i]) };
                m_Filter.Controls.Add(m_StateChecks[i]);
            }
            // Both pickers start unchecked. FilterSettings receives the checked flag alongside
            // Value, so Value is passed even when its bound is unchecked.
            m_From.ShowCheckBox = m_To.ShowCheckBox = true;
            m_From.Checked = m_To.Checked = false;
            m_From.Format = m_To.Format = DateTimePickerFormat.Custom;
            // Uses the same format as the timestamp column filled in RefreshList.
            m_From.CustomFormat = m_To.CustomFormat = "yyyy-MM-dd HH:mm:ss";
            m_Tag.Width = 120;
            m_ShowLastState.AutoSize = true;
            m_ShowLastState.Text = "Last state only";
            m_Apply.Text = "&Filter";
            m_Apply.Name = "btFilter";
            // The filter controls take effect only through this click, not as they change.
            m_Apply.Click += (s, e) => ApplyFilter();
            m_Filter.Controls.AddRange(new Control[] { m_From, m_To, new Label { Text = "Device tag", AutoSize = true }, m_Tag, m_ShowLastState, m_Apply });

            m_Buttons.Dock = DockStyle.Bottom;
            m_Buttons.AutoSize = true;
            m_Buttons.FlowDirection = FlowDirection.RightToLeft;
            m_Clear.Text = "&Clear";
            m_Clear.Name = "btClear";
            // Clears the view; the list empties only when the view's clear event comes back.
            m_Clear.Click += (s, e) => m_View.Clear();
            m_Export.Text = "&Export ...";
            m_Export.Click += (s, e) => Export();
            m_Buttons.Controls.AddRange(new Control[] { m_Clear, m_Export });

            m_Menu.Items.Add("&Remove node", null, (s, e) => RemoveSelectedNode());

            // The Fill list is added first because docking is laid out from the end of the
            // Controls collection. The top and bottom panels therefore take their space before the
            // list fills what is left.
            Controls.Add(m_List);
            Controls.Add(m_Filter);
            Controls.Add(m_Buttons);
        }

        /// <summary>
        /// Shows the view and follows its changes until the view is set to null.
        /// </summary>
        public void SetView(AddinBase addin, DiagnosisDataView view)
        {
            // Detaches from the previous view first, so a replaced view no longer refreshes this
            // control. SetView(null, null) detaches completely.
            if (m_View != null)
            {
                m_View.ListAddEvent -= View_ListAdd;
                m_View.ListClearEvent -= View_ListChanged;
                m_View.ListRefreshEvent -= View_ListChanged;
            }
            m_Addin = addin;
            m_View = view;
            if (m_View != null)
            {
                m_View.ListAddEvent += View_ListAdd;
                m_View.ListClearEvent += View_ListChanged;
                m_View.ListRefreshEvent += View_ListChanged;
                // The remove-node menu is offered only on the live view, not on imported history.
                m_List.ContextMenuStrip = m_View.HistoryViewFlag ? null : m_Menu;
                // Fills the list at once, without waiting for the new view's first event.
                RefreshList();
            }
        }

        public ListView List
        {
            get { return m_List; }
        }

        public DiagnosisDataView DataView
        {
            get { return m_View; }
        }

        /// <summary>
        /// Texts from the add-in's language file, in the section of this control's type.
        /// </summary>
        public virtual void SetLanguage(clsLanguage language)
        {
            // Uses the runtime type name, so the history grid reads its texts from its own
            // section.
            string section = GetType().Name;
            for (int i = 0; i < m_List.Columns.Count; i++)
            {
                // Looks up keys Column0 to Column4 and keeps the current header as the default.
                m_List.Columns[i].Text = language.GetString(section, "Column" + i, m_List.Columns[i].Text);
            }
            foreach (Control ctrl in new Control[] { m_ShowLastState, m_Apply, m_Clear, m_Export })
            {
                // The key is the control's current text without '&' and " ...": "&Export ..."
                // gives "Export" and "&Filter" gives "Filter". Because the key comes from the
                // shown text, a second call looks up the text that the first call set.
                ctrl.Text = language.GetString(section, ctrl.Text.Replace("&", "").Replace(" ...", ""), ctrl.Text);
            }
        }

        /// <summary>
        /// Maps a state to its GlobalConstants display text. Unknown and any unlisted value give
        /// the not-supported text.
        /// </summary>
        internal static string StateText(QuaneVelEnumProjectNodeDiagnosisState state)
        {
            switch (state)
            {
                case QuaneVelEnumProjectNodeDiagnosisState.Active: return GlobalConstants.STATE_DIAGNOSIS_ACTIVE;
                case QuaneVelEnumProjectNodeDiagnosisState.Passive: return GlobalConstants.STATE_DIAGNOSIS_PASSIVE;
                case QuaneVelEnumProjectNodeDiagnosisState.CheckFunction: return GlobalConstants.STATE_CHECK_FUNCTION;
                case QuaneVelEnumProjectNodeDiagnosisState.OutOfSpecification: return GlobalConstants.STATE_OUT_OF_SPECIFICATION;
                case QuaneVelEnumProjectNodeDiagnosisState.MaintenanceRequired: return GlobalConstants.STATE_MAINTENANCE_REQUIRED;
                case QuaneVelEnumProjectNodeDiagnosisState.Failure: return GlobalConstants.STATE_FAILURE;
                default: return GlobalConstants.STATE_NOT_SUPPORTED;
            }
        }

        /// <summary>
        /// Hands the settings of the filter controls to the view, which rebuilds its filtered list.
        /// </summary>
        public void ApplyFilter()
        {
            // Index i of m_StateChecks corresponds to s_States[i]: 0 is Active and 6 is Unknown,
            // which feeds StateNotSupportedChecked.
            FilterSettings settings = new FilterSettings();
            settings.StateActiveChecked = m_StateChecks[0].Checked;
            settings.StatePassiveChecked = m_StateChecks[1].Checked;
            settings.StateCheckFunctionChecked = m_StateChecks[2].Checked;
            settings.StateOutOfSpecChecked = m_StateChecks[3].Checked;
            settings.StateMaintenanceChecked = m_StateChecks[4].Checked;
            settings.StateFailureChecked = m_StateChecks[5].Checked;
            settings.StateNotSupportedChecked = m_StateChecks[6].Checked;
            settings.DateTimePickerFromChecked = m_From.Checked;
            settings.DateTimePickerFrom = m_From.Value;
            settings.DateTimePickerToChecked = m_To.Checked;
            settings.DateTimePickerTo = m_To.Value;
            settings.DeviceTag = m_Tag.Text;
            settings.ShowLastState = m_ShowLastState.Checked;
            m_View.FilterList(settings);
        }

        private void Export()
        {
            // A cancelled dialog writes nothing.
            using (SaveFileDialog dlg = new SaveFileDialog { Filter = "CSV (*.csv)|*.csv", DefaultExt = "csv" })
            {
                if (dlg.ShowDialog(this) == DialogResult.OK)
                {
                    ExportCsv(dlg.FileName);
                }
            }
        }

        /// <summary>
        /// Lets callers export without the dialog; the view writes the file.
        /// </summary>
        public void ExportCsv(string file)
        {
            m_View.ExportToCsv(file);
        }

        /// <summary>
        /// After the user confirms the remove-node message, the selected row's node is removed from
        /// the project.
        /// </summary>
        private void RemoveSelectedNode()
        {
            // With nothing selected, the menu does nothing.
            if (m_List.SelectedItems.Count == 0)
                return;
            // Tag holds the DiagnosisDataItem set by RefreshList. Only the first selected row is
            // used.
            DiagnosisDataItem item = (DiagnosisDataItem)m_List.SelectedItems[0].Tag;
            // Shows the remove-node question with the device tag as its argument, and only a YES
            // answer removes the node.
            if (modMessage.ShowMessage(m_Addin.MainLanguage, m_Addin.UIKernel, modMessage.MSG_REMOVE_NODE,
                    QuaneVelEnumMessageTypes.YESNO | QuaneVelEnumMessageTypes.ICONQUESTION, item.DeviceTag) == QuaneVelEnumMessageReturn.YES)
            {
                new clsActionRemoveDevices(m_Addin, item.NodeId).StartAction();
            }
        }

        /// <summary>
        /// An added item does not insert a single row; the whole list is rebuilt like on clear or
        /// refresh.
        /// </summary>
        private void View_ListAdd(object sender, DiagnosisDataItemArgs e)
        {
            View_ListChanged(sender, e);
        }

        /// <summary>
        /// Views raise their events on the kernel's thread; the list is rebuilt on the GUI thread.
        /// </summary>
        private void View_ListChanged(object sender, EventArgs e)
        {
            // BeginInvoke queues RefreshList on the GUI thread and returns without waiting, so the
            // raising thread is not blocked by the rebuild.
            if (InvokeRequired)
                BeginInvoke(new OnDiagnosisUpdateGUIInvoke(RefreshList));
            else
                RefreshList();
        }

        /// <summary>
        /// Newest entry first.
        /// </summary>
        public void RefreshList()
        {
            // Without a view or a filtered list, the rows already shown are kept.
            if (m_View == null || m_View.FilteredItems == null)
                return;
            m_List.BeginUpdate();
            m_List.Items.Clear();
            // Images are cleared together with the rows, so image indices restart at 0 on every
            // rebuild.
            m_Icons.Images.Clear();
            foreach (DiagnosisDataItem item in m_View.FilteredItems)
            {
                ListViewItem row = new ListViewItem(item.TimeStamp.ToString("yyyy-MM-dd HH:mm:ss"));
                row.SubItems.Add(item.DeviceTag);
                row.SubItems.Add(item.DeviceAddress);
                row.SubItems.Add(StateText(item.State));
                row.SubItems.Add(item.DeviceName);
                row.Tag = item;
                if (item.DeviceIcon != null)
                {
                    m_Icons.Images.Add(item.DeviceIcon);
                    // Points at the image just added: the third image added gets index 2. Rows
                    // without an icon keep the default index.
                    row.ImageIndex = m_Icons.Images.Count - 1;
                }
                // Inserting at 0 reverses the order: FilteredItems A, B, C shows as C, B, A, so
                // the last item is on top.
                m_List.Items.Insert(0, row);
            }
            m_List.EndUpdate();
        }
    }

    /// <summary>
    /// The history list: the entries of a CSV file imported into the history view.
    /// </summary>
    public class ctrlHistroyStateGrid : ctrlCurrentStateGrid
    {
        /// <summary>
        /// Added to the inherited button row after Clear and Export, so in the right-to-left flow
        /// it sits leftmost.
        /// </summary>
        private readonly Button m_Import = new Button();

        public ctrlHistroyStateGrid()
        {
            m_Import.Text = "&Import ...";
            m_Import.Click += (s, e) => Import();
            m_Buttons.Controls.Add(m_Import);
        }

        /// <summary>
        /// Translates the base controls first, then the Import button under the key "Import".
        /// </summary>
        public override void SetLanguage(clsLanguage language)
        {
            base.SetLanguage(language);
            m_Import.Text = language.GetString(GetType().Name, "Import", m_Import.Text);
        }

        /// <summary>
        /// Returns the view's import result; the Import button's handler ignores it.
        /// </summary>
        public bool ImportCsv(string file)
        {
            return DataView.ImportFromCsv(file);
        }

        private void Import()
        {
            // A cancelled dialog imports nothing.
            using (OpenFileDialog dlg = new OpenFileDialog { Filter = "CSV (*.csv)|*.csv" })
            {
                if (dlg.ShowDialog(this) == DialogResult.OK)
                {
                    ImportCsv(dlg.FileName);
                }
            }
        }
    }
}
