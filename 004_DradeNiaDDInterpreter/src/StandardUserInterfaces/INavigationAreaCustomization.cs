namespace DradeNia.DDInterpreter.StandardUserInterfaces
{
    /// <summary>
    /// Allows the attached user interface to customize the navigation area.
    /// </summary>
    /// <remarks>Methods of this interface may be called by the user interface.</remarks>
    public interface INavigationAreaCustomization
    {
        /// <summary>
        /// Gets or sets visible state of the navigation area.
        /// </summary>
        /// <remarks>
        /// If false, the navigation bar is not visible.
        /// If true, the navigation is visible if corresponding values are offered by the interpreter.
        /// </remarks>
        bool Visible { get; set; }
    }
}
