/*
 * Answers toolbar questions from the page control provider last passed to Update. Update must be
 * called before any other member, since none of them checks the stored provider for null. The two
 * cyclic-reading flags scan every available page, while button lookups go only to the selected
 * page. Only pages that also implement IExtendedPage take part.
 */
using DradeNia.DDInterpreter.BusinessLogic.UserInterfaceSupport;

namespace DradeNia.DDInterpreter.StandardUserInterfaces
{
    internal class ToolbarToolStripButtonProvider : IToolbarToolStripButtonProvider
    {
        private IPageControlProvider _pageControlProvider;

        public void Update(IPageControlProvider pageControlProvider)
        {
            _pageControlProvider = pageControlProvider;
        }

        #region IToolbarToolStripButtonProvider Members

        public bool IsCyclicDynamicVariableReadingRequired
        {
            get
            {
                // True as soon as any available IExtendedPage asks for cyclic dynamic variable
                // reading; a null page list or no such page gives false.
                if (_pageControlProvider.AvailablePages != null)
                {
                    foreach (var page in _pageControlProvider.AvailablePages)
                    {
                        var extendedPage = page as IExtendedPage;

                        if (extendedPage != null)
                        {
                            if (extendedPage.RequiresCyclicDynamicVariableReading)
                            {
                                return true;
                            }
                        }
                    }
                }
                return false;
            }
        }

        public bool IsCyclicProcessDataReadingRequired
        {
            get
            {
                if (_pageControlProvider.AvailablePages != null)
                {
                    foreach (var page in _pageControlProvider.AvailablePages)
                    {
                        var extendedPage = page as IExtendedPage;

                        if (extendedPage != null)
                        {
                            if (extendedPage.RequiresCyclicProcessDataReading)
                            {
                                return true;
                            }
                        }
                    }
                }
                return false;
            }
        }

        IToolStripButton IToolbarToolStripButtonProvider.ToolStripButtonById(int id)
        {
            // Returns null when no page is selected or when the selected page is not an
            // IExtendedPage.
            if (_pageControlProvider.SelectedPage != null && _pageControlProvider.SelectedPage is IExtendedPage)
            {
                return (_pageControlProvider.SelectedPage as IExtendedPage).ToolStripButtonById(id);
            }
            return null;
        }

        public System.Collections.ICollection ToolStripButtonIds
        {
            get
            {
                if (_pageControlProvider.SelectedPage != null && _pageControlProvider.SelectedPage is IExtendedPage)
                {
                    // Copies the page's ids into a new list, so callers get a snapshot; with no
                    // suitable selected page an empty list is returned, not null.
                    return new System.Collections.Generic.List<int>((_pageControlProvider.SelectedPage as IExtendedPage).ToolStripButtonIds);
                }
                return new System.Collections.Generic.List<int>();
            }
        }

        #endregion IToolbarToolStripButtonProvider Members
    }
}
