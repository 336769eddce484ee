using System;
using System.Windows.Forms;
using DradeNia.DDInterpreter.BusinessLogic.UserInterfaceSupport;

namespace DradeNia.DDInterpreter.StandardUserInterfaces
{
    /// <summary>
    /// Lists the pages of the application area by caption; choosing one selects it there. Follows
    /// the application area when its page changes from elsewhere.
    /// </summary>
    internal class NavigationAreaControl : UserControl, INavigationArea, INavigationAreaCustomization
    {
        private readonly ListBox _pages = new ListBox { Dock = DockStyle.Fill, IntegralHeight = false, BorderStyle = BorderStyle.None };
        private IPageControlProvider _pageControlProvider;
        private bool _updating;

        internal NavigationAreaControl()
        {
            Name = "NavigationAreaControl";
            Width = 160;
            _pages.FormattingEnabled = true;
            _pages.Format += (sender, e) => e.Value = ((IPage)e.ListItem).CaptionTxt;
            _pages.SelectedIndexChanged += OnSelectedIndexChanged;
            Controls.Add(_pages);
        }

        internal void Init(IPageControlProvider pageControlProvider)
        {
            _pageControlProvider = pageControlProvider;
            _pageControlProvider.SelectedPageChanged += OnSelectedPageChanged;
        }

        internal void Terminate()
        {
            if (_pageControlProvider != null)
            {
                _pageControlProvider.SelectedPageChanged -= OnSelectedPageChanged;
                _pageControlProvider = null;
            }
            _pages.Items.Clear();
        }

        /// <summary>Fills the list from the available pages and selects the first one.</summary>
        public void Rebuild()
        {
            _updating = true;
            _pages.Items.Clear();
            if (_pageControlProvider != null && _pageControlProvider.AvailablePages != null)
            {
                foreach (IPage page in _pageControlProvider.AvailablePages)
                {
                    _pages.Items.Add(page);
                }
            }
            _updating = false;
            if (_pages.Items.Count > 0)
            {
                _pages.SelectedIndex = 0;
            }
        }

        public void SelectInfoPage()
        {
            SelectPage(UserInterfaceFunction.About);
        }

        public void SelectParameterPage()
        {
            SelectPage(UserInterfaceFunction.ParameterSetting);
        }

        /// <summary>Selects the first page of the function; nothing happens without one.</summary>
        internal bool SelectPage(UserInterfaceFunction function)
        {
            foreach (IPage page in _pages.Items)
            {
                if (page.Function == function)
                {
                    _pages.SelectedItem = page;
                    return true;
                }
            }
            return false;
        }

        private void OnSelectedIndexChanged(object sender, EventArgs e)
        {
            var page = _pages.SelectedItem as IPage;
            if (!_updating && page != null && _pageControlProvider != null && _pageControlProvider.SelectedPage != page)
            {
                _pageControlProvider.SelectPage(page);
            }
        }

        private void OnSelectedPageChanged(object sender, EventArgs e)
        {
            var page = _pageControlProvider.SelectedPage;
            if (page != null && _pages.SelectedItem != page && _pages.Items.Contains(page))
            {
                _updating = true;
                _pages.SelectedItem = page;
                _updating = false;
            }
        }
    }
}
