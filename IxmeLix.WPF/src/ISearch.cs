/*
 * Declares what a search box needs from the view model it filters: the search text with its change
 * event, a reset of all filters with the visibility of its button, and search calls that take a
 * clsSearchHelper.
 */
using System;
using IxmeLix.WPF.Classes.General;

namespace IxmeLix.WPF.Interfaces
{
    /// <summary>A view model that a search box filters.</summary>
    public interface ISearch
    {
        bool IsResetAllButtonVisible { get; }
        string SearchText { get; set; }
        event EventHandler SearchTextChanged;
        void ResetAllFilters();
        void SearchItems(bool backgroundsearch, clsSearchHelper searchhelper);
        void SetSearchHelper(clsSearchHelper searchhelper);
    }
}
