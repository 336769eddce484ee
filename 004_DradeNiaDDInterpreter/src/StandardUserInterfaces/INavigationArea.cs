namespace DradeNia.DDInterpreter.StandardUserInterfaces
{
    /// <summary>
    /// Offers interface methods to command the navigation area.
    /// </summary>
    public interface INavigationArea
    {
        /// <summary>
        /// Rebuild whole area.
        /// </summary>
        void Rebuild();

        /// <summary>
        /// Directly selects the info page.
        /// </summary>
        void SelectInfoPage();

        /// <summary>
        /// Directly selects the parameter page.
        /// </summary>
        void SelectParameterPage();
    }
}
