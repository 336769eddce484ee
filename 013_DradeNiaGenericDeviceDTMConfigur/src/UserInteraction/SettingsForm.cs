/*
 * Lets the user view and change six DTM setting keys and choose which of eleven main-window
 * columns are visible, in a modal dialog. The constructor builds only the frame and the two
 * buttons. Init must run before the dialog is shown: it reads each key through DtmSettingsManager,
 * creates one row per key and fills the column list from Program.Settings. The row controls are
 * kept in two dictionaries keyed by setting key. OnOkClick uses them to validate the three
 * numbers, write all six values back, and copy the list's check states into the ColumnInfo objects
 * before saving and closing with OK.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using DradeNia.GenericDeviceDTM.Configurator.BusinessLogic;
using DradeNia.GenericDeviceDTM.Configurator.Properties;

namespace DradeNia.GenericDeviceDTM.Configurator.UserInteraction
{
    /// <summary>
    /// Edits the DTM settings file (cycle times, reconnect interval, subindex access, online task
    /// modes) and the columns shown in the main window.
    /// </summary>
    internal class SettingsForm : Form
    {
        /// <summary>
        /// Setting keys as passed to DtmSettingsManager. Each constant is also the dictionary key
        /// of its row control, so reading, validation and writing all meet on it.
        /// </summary>
        private const string ProcessDataCycleTimeKey = "CommunicationManager.ProcessDataItemsSynchronizationInterval";
        private const string ParameterCycleTimeKey = "CommunicationManager.VariablesSynchronizationInterval";
        private const string ReconnectIntervalKey = "ConnectionController.ReconnectInterval";
        private const string DisableSubindexAccessKey = "Instantiators.DisableSubindexAccessSupport";
        private const string InitialOnlineTasksModeKey = "UserInterfaceManager.InitialOnlineTasksMode";
        private const string ParallelOnlineTasksModeKey = "TaskCoordinator.ParallelOnlineTasksMode";

        /// <summary>
        /// The table has two columns. Each AddRow call fills one row with a caption control and a
        /// value control, and the column selector's label and list take the last row.
        /// </summary>
        private readonly TableLayoutPanel _table = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, AutoScroll = true, Padding = new Padding(8) };
        private readonly ToolTip _toolTip = new ToolTip();
        private readonly Dictionary<string, TextBox> _numbers = new Dictionary<string, TextBox>();
        private readonly Dictionary<string, CheckBox> _flags = new Dictionary<string, CheckBox>();
        private readonly CheckedListBox _columns = new CheckedListBox { CheckOnClick = true, Height = 120, Dock = DockStyle.Fill };
        /// <summary>
        /// Init fills this in the same order as the captions it adds to _columns, so item i of the
        /// list stands for entry i here; OnOkClick relies on that pairing.
        /// </summary>
        private List<ColumnInfo> _columnInfos;

        public SettingsForm()
        {
            Text = Resources.IODDDTMConfiguratorSettings;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = false;
            ClientSize = new Size(480, 420);
            // OK has no DialogResult of its own, so the dialog stays open until OnOkClick sets one
            // after validation passes. Cancel closes at once without writing anything.
            var ok = new Button { Text = "OK", Anchor = AnchorStyles.Right, Width = 90 };
            var cancel = new Button { Text = Resources.Cancel, DialogResult = DialogResult.Cancel, Anchor = AnchorStyles.Right, Width = 90 };
            ok.Click += OnOkClick;
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 40, Padding = new Padding(4) };
            // With right-to-left flow the first control added sits rightmost, so Cancel appears to
            // the right of OK.
            buttons.Controls.AddRange(new Control[] { cancel, ok });
            // Docking runs from the last-added control to the first. Adding the Fill table before
            // the Bottom strip lets the strip dock first and the table take the remaining space.
            Controls.Add(_table);
            Controls.Add(buttons);
            AcceptButton = ok;
            CancelButton = cancel;
        }

        /// <summary>
        /// Reads the current values from the DTM settings file and the column layout.
        /// </summary>
        internal void Init()
        {
            // Rows appear in call order, and each Add call reads its value at once, so the dialog
            // shows the file as it is when Init runs. Init runs once per form, since the
            // dictionaries' Add rejects a key that is already present.
            AddNumber(ProcessDataCycleTimeKey, Resources.ProcessDataCycleTime, Resources.ProcessDataCycleTimeTooltipText);
            AddNumber(ParameterCycleTimeKey, Resources.ParameterCycleTime, Resources.ParameterCycleTimeTooltipText);
            AddNumber(ReconnectIntervalKey, Resources.ReconnectInterval, Resources.ReconnectIntervalTooltipText);
            AddFlag(DisableSubindexAccessKey, Resources.DisableSubIndexAccessSupport, null);
            AddFlag(InitialOnlineTasksModeKey, Resources.InitialOnlineTasksMode, Resources.InitialOnlineTasksModeTooltip);
            AddFlag(ParallelOnlineTasksModeKey, Resources.ParallelOnlineTasksMode, Resources.ParallelOnlineTasksModeTooltip);

            Settings settings = Program.Settings;
            _columnInfos = new List<ColumnInfo> { settings.VendorColumn, settings.VendorIdColumn, settings.DeviceColumn, settings.DeviceIdColumn,
                settings.ProductColumn, settings.ProductIdColumn, settings.DradeNiaRevisionColumn, settings.FileNameColumn,
                settings.FileVersionColumn, settings.ReleaseDateColumn, settings.CRCStampValidColumn };
            // Eleven captions, matched by position to the eleven ColumnInfo entries above.
            string[] names = { Resources.Vendor, Resources.VendorID, Resources.Device, Resources.DeviceID, Resources.Variant, Resources.ProductId,
                Resources.DradeNiaRevision, Resources.FileName, Resources.FileVersion, Resources.ReleaseDate, Resources.CRCStampValid };
            for (int index = 0; index < names.Length; index++)
            {
                // Each item's check state starts from its column's current IsVisible value.
                _columns.Items.Add(names[index], _columnInfos[index].IsVisible);
            }
            _table.Controls.Add(new Label { Text = Resources.SelectColumns, AutoSize = true });
            _table.Controls.Add(_columns);
        }

        private void AddNumber(string key, string caption, string toolTip)
        {
            // The raw text is shown unchanged; it is parsed only when OK is pressed.
            var textBox = new TextBox { Text = DtmSettingsManager.ReadSettingValue(key), Width = 100 };
            _numbers.Add(key, textBox);
            AddRow(new Label { Text = caption, AutoSize = true }, textBox, toolTip);
        }

        private void AddFlag(string key, string caption, string toolTip)
        {
            string value = DtmSettingsManager.ReadSettingValue(key);
            // Accepts both forms the dialog writes: "1", or "true" in any case, checks the box.
            // Any other value, null included, leaves it unchecked.
            var checkBox = new CheckBox { Text = caption, AutoSize = true, Checked = value == "1" || string.Equals(value, "true", StringComparison.OrdinalIgnoreCase) };
            _flags.Add(key, checkBox);
            // The empty label fills the second cell so the next row still starts in the first
            // column.
            AddRow(checkBox, new Label(), toolTip);
        }

        private void AddRow(Control first, Control second, string toolTip)
        {
            _table.Controls.Add(first);
            _table.Controls.Add(second);
            // The tooltip goes on both cells so hovering either shows it; with null, neither gets
            // one.
            if (toolTip != null)
            {
                _toolTip.SetToolTip(first, toolTip);
                _toolTip.SetToolTip(second, toolTip);
            }
        }

        /// <summary>
        /// Checks the numbers against the ranges the interpreter accepts, then writes every value.
        /// </summary>
        private void OnOkClick(object sender, EventArgs e)
        {
            // The checks short-circuit: only the first failing field gets a message and the focus,
            // and returning leaves DialogResult unset, so the dialog stays open with nothing
            // written. The reconnect interval accepts 5 to 300 or exactly 0. The cycle times
            // accept 200 (process data) or 500 (parameters) up to 65535, with no special value.
            if (!IsInRange(ProcessDataCycleTimeKey, Resources.ProcessDataCycleTime, 200, ushort.MaxValue, null) ||
                !IsInRange(ParameterCycleTimeKey, Resources.ParameterCycleTime, 500, ushort.MaxValue, null) ||
                !IsInRange(ReconnectIntervalKey, Resources.ReconnectInterval, 5, 300, 0))
            {
                return;
            }
            foreach (KeyValuePair<string, TextBox> number in _numbers)
            {
                // Writes the trimmed text, not the parsed number, so an entry of " 0250 " is
                // stored as "0250".
                DtmSettingsManager.WriteSettingValue(number.Key, number.Value.Text.Trim());
            }
            // The subindex flag is written as true/false and the two task-mode flags as 1/0;
            // AddFlag reads either form back.
            DtmSettingsManager.WriteSettingValue(DisableSubindexAccessKey, _flags[DisableSubindexAccessKey].Checked ? "true" : "false");
            DtmSettingsManager.WriteSettingValue(InitialOnlineTasksModeKey, _flags[InitialOnlineTasksModeKey].Checked ? "1" : "0");
            DtmSettingsManager.WriteSettingValue(ParallelOnlineTasksModeKey, _flags[ParallelOnlineTasksModeKey].Checked ? "1" : "0");
            for (int index = 0; index < _columnInfos.Count; index++)
            {
                // Copies each list item's check state into the ColumnInfo at the same index, which
                // Init took from Program.Settings, before that settings object is saved.
                _columnInfos[index].IsVisible = _columns.GetItemChecked(index);
            }
            Program.Settings.Save();
            MessageBox.Show(this, Resources.RestartFDTApplications, Resources.IODDDTMConfigurator, MessageBoxButtons.OK, MessageBoxIcon.Information);
            // Setting DialogResult closes the modal dialog with OK once the message box has been
            // dismissed.
            DialogResult = DialogResult.OK;
        }

        private bool IsInRange(string key, string caption, int minimum, int maximum, int? specialValue)
        {
            string message = null;
            int value;
            // NumberStyles.Integer allows surrounding whitespace and a leading sign, so "+300"
            // passes. Text outside the int range also fails here and gets the "must be numerical"
            // message.
            if (!int.TryParse(_numbers[key].Text.Trim(), NumberStyles.Integer, CultureInfo.CurrentCulture, out value))
            {
                message = string.Format(CultureInfo.CurrentCulture, Resources.ValueMustBeNumerical, caption);
            }
            else if ((value < minimum || value > maximum) && value != specialValue)
            {
                message = specialValue.HasValue
                    ? string.Format(CultureInfo.CurrentCulture, Resources.ValueTooSmallOrTooLargeOrNotSpecialValue, caption, minimum, maximum, specialValue)
                    : string.Format(CultureInfo.CurrentCulture, Resources.ValueTooSmallOrTooLarge, caption, minimum, maximum);
            }
            if (message == null)
            {
                return true;
            }
            MessageBox.Show(this, message, Resources.IODDDTMConfigurator, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            // Focus moves to the failing box so the user can correct it directly.
            _numbers[key].Focus();
            return false;
        }
    }
}
