using System;
using System.Collections.Generic;

namespace DradeNia.DDInterpreter.StandardUserInterfaces
{
    /// <summary>
    /// Interface for page management functions for the internal user interface.
    /// </summary>
    public interface IPageControlProvider
    {
        /// <summary>
        /// Occurs when the selected page has been changed.
        /// </summary>
        event EventHandler SelectedPageChanged;

        /// <summary>
        /// Provides a list of available (visible) pages.
        /// </summary>
        IList<IPage> AvailablePages { get; }

        /// <summary>
        /// Selects the given page to be displayed.
        /// </summary>
        /// <param name="page">The reference to the corresponding page.</param>
        void SelectPage(IPage page);

        /// <summary>
        /// Provides the actual selected page instance or a null reference if there is no selected page.
        /// </summary>
        IPage SelectedPage { get; }
    }
}
