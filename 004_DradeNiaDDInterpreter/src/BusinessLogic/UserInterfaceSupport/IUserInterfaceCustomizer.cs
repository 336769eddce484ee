using System.Runtime.InteropServices;
using DradeNia.DDInterpreter.StandardUserInterfaces;

namespace DradeNia.DDInterpreter.BusinessLogic.UserInterfaceSupport
{
    /// <summary>
    /// Allows the customization of the user interface.
    /// </summary>
    [ComVisible(true)]
    [Guid("CE1DD4A1-0533-4d3a-8061-71165AC54F5B")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IUserInterfaceCustomizer
    {
        /// <summary>
        /// Starts customization of the user interface and rebuilds the user interface.
        /// </summary>
        /// <remarks>
        /// Call this method once after attaching a user interface to create the standard user interface.
        /// Customize areas using their corresponding customizations.
        /// </remarks>
        void CustomizeAndRebuildUserInterface();

        /// <summary>
        /// Customizes the toolbar.
        /// </summary>
        /// <remarks>Hidden toolbuttons won't get any status updates.</remarks>
        void CustomizeToolbar(IToolBarCustomization toolBarToCustomize);

        /// <summary>
        /// Customizes the statusbar.
        /// </summary>
        /// <remarks>Invisible statuses won't get any status updates.</remarks>
        void CustomizeStatusbar(IStatusBarCustomization statusBarToCustomize);

        /// <summary>
        /// Customizes the action area.
        /// </summary>
        void CustomizeActionArea(IActionAreaCustomization actionAreaToCustomize);
    }
}
