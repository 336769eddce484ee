using System.Runtime.InteropServices;

namespace DradeNia.DDInterpreter.StandardUserInterfaces
{
    /// <summary>
    /// Allows the attached user interface to customize the surface.
    /// </summary>
    /// <remarks>Methods of this interface may be called by the user interface.</remarks>
    [ComVisible(true)]
    [Guid("51471B23-332A-4118-A7BA-4B82526628A0")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface ILayoutCustomization
    {
        /// <summary>
        /// Used to initiate a customization based on general layout information.
        /// </summary>
        /// <remarks>
        /// To be called before any layout customization.
        /// Allowed calls: <see cref="IdentificationAreaPresent"/>, <see cref="ToolBarPresent"/>,
        /// <see cref="NavigationAreaPresent"/>, <see cref="ActionAreaPresent"/>, <see cref="StatusBarPresent"/>.
        /// </remarks>
        void BeginGeneralCustomization();

        /// <summary>
        /// To close a open general customization.
        /// </summary>
        /// <remarks>
        /// To be called after a layout customization.
        /// </remarks>
        void EndGeneralCustomization();

        /// <summary>
        /// Used to initiate a customization based a detailed layout information.
        /// </summary>
        /// <remarks>
        /// To be called before a layout customization.
        /// Allowed calls: <see cref="IdentificationAreaCustomization"/>,
        /// <see cref="NavigationAreaCustomization"/>, <see cref="ToolBarCustomization"/>, <see cref="ActionAreaCustomization"/>,
        /// <see cref="StatusBarCustomization"/>.
        /// </remarks>
        void BeginDetailCustomization();

        /// <summary>
        /// To close a open detail customization.
        /// </summary>
        /// <remarks>
        /// To be called after a detail layout customization.
        /// </remarks>
        void EndDetailCustomization();

        /// <summary>
        /// Gets or sets a boolean value indicating if the identification area is present or not.
        /// </summary>
        bool IdentificationAreaPresent { get; set; }

        /// <summary>
        /// Gets or sets a boolean value indicating if the toolbar is present or not.
        /// </summary>
        bool ToolBarPresent { get; set; }

        /// <summary>
        /// Gets or sets a boolean value indicating if the navigation area is present or not.
        /// </summary>
        bool NavigationAreaPresent { get; set; }

        /// <summary>
        /// Gets or sets a boolean value indicating if the action area is present or not.
        /// </summary>
        bool ActionAreaPresent { get; set; }

        /// <summary>
        /// Gets or sets a boolean value indicating if the status bar is present or not.
        /// </summary>
        bool StatusBarPresent { get; set; }

        /// <summary>
        /// Gets the identification area customization.
        /// </summary>
        IIdentificationAreaCustomization IdentificationAreaCustomization { get; }

        /// <summary>
        /// Gets the navigation area customization.
        /// </summary>
        INavigationAreaCustomization NavigationAreaCustomization { get; }

        /// <summary>
        /// Gets the toolbar customization.
        /// </summary>
        IToolBarCustomization ToolBarCustomization { get; }

        /// <summary>
        /// Gets the action area customization.
        /// </summary>
        IActionAreaCustomization ActionAreaCustomization { get; }

        /// <summary>
        /// Gets the status bar customization.
        /// </summary>
        IStatusBarCustomization StatusBarCustomization { get; }
    }
}
