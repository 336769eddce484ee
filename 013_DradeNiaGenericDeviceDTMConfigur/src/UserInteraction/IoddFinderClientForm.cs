/*
 * Lets the user filter, download and browse the IODDfinder catalogue as a tree and hand one chosen
 * IODD on. The form does no downloading or adding itself: its owner passes in three callbacks,
 * hands over a TreeBuilder through SetTreeBuilder and calls Initialize. The filter boxes write
 * into that builder, and its TreeChanged event redraws the tree in the overview control. The form
 * is the overview's view handler, so selection changes arrive in OnSelectionChanged and switch the
 * add button. The owner reports back through UpdateProgress, OnDownloadIoddInfoFinished and
 * OnAddFinished, which re-enable the buttons the click handlers disabled.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DradeNia.DDFinderClient;
using DradeNia.GenericDeviceDTM.Configurator.Properties;

namespace DradeNia.GenericDeviceDTM.Configurator.UserInteraction
{
    /// <summary>
    /// The IODDfinder window: filters, downloads and shows the catalogue as a tree and hands the
    /// selected IODD to the main window to be added.
    /// </summary>
    internal class IoddFinderClientForm : Form, IViewHandler, IImageProvider
    {
        /// <summary>
        /// Called with null when all three filter boxes are empty, otherwise with a filter built by
        /// the TreeBuilder.
        /// </summary>
        private readonly Action<DownloadIoddInfoFilter> _downloadIoddInfo;
        /// <summary>
        /// Receives the IoddEntry of the overview's selected item; the owner must call
        /// OnAddFinished afterwards, or the add button stays disabled.
        /// </summary>
        private readonly Action<IoddEntry> _addIodd;
        /// <summary>
        /// Runs when the form closes, from the FormClosed handler.
        /// </summary>
        private readonly Action _cleanup;
        private readonly TextBox _vendorFilter = new TextBox { Width = 120 };
        private readonly TextBox _deviceFilter = new TextBox { Width = 120 };
        private readonly TextBox _revisionFilter = new TextBox { Width = 60 };
        private readonly Button _btnDownload = new Button { AutoSize = true };
        /// <summary>
        /// Starts disabled and is enabled only while the selected tree item carries an IoddEntry.
        /// </summary>
        private readonly Button _btnAdd = new Button { AutoSize = true, Enabled = false };
        private readonly ProgressBar _progressBar = new ProgressBar { Dock = DockStyle.Top, Height = 8, Visible = false };
        private readonly OverviewUserControl _overview = new OverviewUserControl { Dock = DockStyle.Fill };
        private TreeBuilder _treeBuilder;
        /// <summary>
        /// Last item reported by OnSelectionChanged, kept so OnAddFinished can decide whether
        /// adding is possible again.
        /// </summary>
        private TreeItem _selectedItem;

        internal IoddFinderClientForm(Action<DownloadIoddInfoFilter> downloadIoddInfo, Action<IoddEntry> addIodd, Action cleanup)
        {
            _downloadIoddInfo = downloadIoddInfo;
            _addIodd = addIodd;
            _cleanup = cleanup;
            Text = Resources.IODDDTMConfiguratorIODDFinderView;
            ClientSize = new Size(640, 520);
            _btnDownload.Text = ClientResources.ButtonDownloadInfoCaption;
            _btnAdd.Text = Resources.IODDFinderViewAddIodd;
            var filters = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true, Padding = new Padding(4) };
            filters.Controls.AddRange(new Control[]
            {
                new Label { Text = ClientResources.FilterCaption, AutoSize = true, Padding = new Padding(0, 6, 0, 0) },
                new Label { Text = ClientResources.FilterVendor, AutoSize = true, Padding = new Padding(0, 6, 0, 0) }, _vendorFilter,
                new Label { Text = ClientResources.FilterDevice, AutoSize = true, Padding = new Padding(0, 6, 0, 0) }, _deviceFilter,
                new Label { Text = ClientResources.FilterDradeNiaRevision, AutoSize = true, Padding = new Padding(0, 6, 0, 0) }, _revisionFilter,
                _btnDownload
            });
            // RightToLeft flow puts the add button at the right edge of the bottom panel.
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true, Padding = new Padding(4) };
            buttons.Controls.Add(_btnAdd);
            // Docking is laid out from the last added control back to the first: the buttons take
            // the bottom, the filters the top, the progress bar the strip under the filters, and
            // the overview fills what is left.
            Controls.Add(_overview);
            Controls.Add(_progressBar);
            Controls.Add(filters);
            Controls.Add(buttons);
            // Every TreeLevel value gets a blank 16x16 image stored under its name, so the key
            // GetImageKey builds with level.ToString() is always present.
            IconImageList = new ImageList { ImageSize = new Size(16, 16) };
            foreach (TreeLevel.Values level in Enum.GetValues(typeof(TreeLevel.Values)))
            {
                IconImageList.Images.Add(level.ToString(), new Bitmap(16, 16));
            }
            // Bold version of the form's own font.
            HighlightFont = new Font(Font, FontStyle.Bold);
            _btnDownload.Click += (sender, e) => OnDownloadClick();
            _btnAdd.Click += (sender, e) => OnAddClick();
            // The null-conditional call makes typing before a TreeBuilder is set do nothing; the
            // tree is redrawn only through the builder's TreeChanged event.
            _vendorFilter.TextChanged += (sender, e) => _treeBuilder?.SetFilter(TreeLevel.Values.Vendor, _vendorFilter.Text);
            _deviceFilter.TextChanged += (sender, e) => _treeBuilder?.SetFilter(TreeLevel.Values.Device, _deviceFilter.Text);
            _revisionFilter.TextChanged += (sender, e) => _treeBuilder?.SetFilter(TreeLevel.Values.DradeNiaVersion, _revisionFilter.Text);
            FormClosed += (sender, e) => _cleanup();
        }

        public ImageList IconImageList { get; }

        public Font HighlightFont { get; }

        /// <summary>
        /// Forwards to the builder; it reads false and ignores writes while no builder is set.
        /// </summary>
        public bool UseIoddListMode
        {
            get { return _treeBuilder != null && _treeBuilder.UseIoddListMode; }
            set
            {
                if (_treeBuilder != null)
                {
                    _treeBuilder.UseIoddListMode = value;
                }
            }
        }

        public string GetImageKey(TreeLevel.Values level)
        {
            return level.ToString();
        }

        public void OnSelectionChanged(TreeItem selectedTreeItem)
        {
            _selectedItem = selectedTreeItem;
            // A null item, as passed after every redraw, disables adding.
            _btnAdd.Enabled = selectedTreeItem?.IoddEntry != null;
        }

        /// <summary>
        /// Alt-click draws the tree anew, with its initial expansion.
        /// </summary>
        public void OnDisplayModeChanged()
        {
            // Redraws through ShowTree, which also clears the selection and so disables the add
            // button.
            ShowTree();
        }

        internal void SetTreeBuilder(TreeBuilder treeBuilder)
        {
            // Assigned first, so the TextChanged handlers fired by the three assignments below
            // pass the same filter values back to this builder.
            _treeBuilder = treeBuilder;
            _vendorFilter.Text = treeBuilder.GetFilter(TreeLevel.Values.Vendor);
            _deviceFilter.Text = treeBuilder.GetFilter(TreeLevel.Values.Device);
            _revisionFilter.Text = treeBuilder.GetFilter(TreeLevel.Values.DradeNiaVersion);
            treeBuilder.TreeChanged += (sender, e) => ShowTree();
        }

        internal void Initialize()
        {
            // The form serves as both the view handler and the image provider of the overview.
            _overview.Initialize(this, this);
            ShowTree();
        }

        internal void UpdateProgress(ProgressInfo progressInfo)
        {
            _progressBar.Visible = progressInfo.Show;
            // The progress bar keeps its default range of 0 to 100, and setting Value outside that
            // range throws.
            _progressBar.Value = (int)progressInfo.Percentage;
        }

        internal void OnDownloadIoddInfoFinished()
        {
            // Ends the state that OnDownloadClick started.
            _progressBar.Visible = false;
            _btnDownload.Enabled = true;
        }

        internal void OnAddFinished()
        {
            _btnAdd.Enabled = _selectedItem?.IoddEntry != null;
        }

        private void OnDownloadClick()
        {
            // Stays disabled until the owner calls OnDownloadIoddInfoFinished, so only one
            // download can be started at a time.
            _btnDownload.Enabled = false;
            // Text in any single box counts: vendor "abc" with the other boxes empty still sends
            // the builder's filter, while three empty boxes send null.
            bool filtered = _vendorFilter.Text.Length > 0 || _deviceFilter.Text.Length > 0 || _revisionFilter.Text.Length > 0;
            _downloadIoddInfo(filtered ? _treeBuilder.CreateDownloadIoddInfoFilter() : null);
        }

        private void OnAddClick()
        {
            // Takes the overview's current selection rather than _selectedItem.
            IoddEntry entry = _overview.SelectedItem?.IoddEntry;
            if (entry != null)
            {
                // Stays disabled until the owner calls OnAddFinished.
                _btnAdd.Enabled = false;
                _addIodd(entry);
            }
        }

        private void ShowTree()
        {
            // Nothing is drawn while there is no builder or tree yet. A disposed form is skipped
            // because the TreeChanged subscription stays in place after the form closes.
            if (_treeBuilder?.Root != null && !IsDisposed)
            {
                _overview.CreateVisibleTree(_treeBuilder.Root);
                // The new tree has nothing selected (mono's TreeView still returns the removed node).
                OnSelectionChanged(null);
            }
        }
    }
}
