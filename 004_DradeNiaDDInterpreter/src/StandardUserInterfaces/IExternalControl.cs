using System.Runtime.InteropServices;

namespace DradeNia.DDInterpreter.StandardUserInterfaces
{
    /// <summary>
    /// Interface to allow the container to access all base areas and to customize the standard
    /// user interface.
    /// </summary>
    /// <remarks>
    /// Sequence:
    /// 1.) Connect the user interface, initialize the user interface.
    /// 2.) Customize, create practical user interface.
    /// 3.) Register status event handler.
    /// 4.) Operate with the user interface.
    /// 5.) Unregister event handler.
    /// 6.) Disconnect the user interface.
    /// </remarks>
    [ComVisible(true)]
    [Guid("653D8F5C-A1C4-4dc8-B87A-10B2BBDDC6C8")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IExternalControl
    {
        /// <summary>
        /// Gets the toolbar command sink.
        /// </summary>
        IToolBarCommandSink ToolBarCommandSink { get; }

        /// <summary>
        /// Gets the toolbar status provider (COM compliant types).
        /// </summary>
        IToolBarStatusProvider ToolBarStatusProvider { get; }

        /// <summary>
        /// Gets the toolbar status provider (.NET System types).
        /// </summary>
        [ComVisible(false)]
        IToolBarExtendedStatusProvider ToolBarExtendedStatusProvider { get; }

        /// <summary>
        /// Customizes toolbar.
        /// </summary>
        void CustomizeToolBar(IToolBarCustomization toolBarToCustomize);

        /// <summary>
        /// Gets a Boolean value indicating whether the toolbar is part of the internal user interface.
        /// </summary>
        bool InternalToolBarPresent { get; }

        /// <summary>
        /// Gets or sets a Boolean value indicating whether the toolbar is visible or not.
        /// </summary>
        /// <remarks>Only valid if <see cref="InternalToolBarPresent"/> is true.</remarks>
        bool InternalToolBarVisible { get; set; }

        /// <summary>
        /// Gets the actionarea command sink.
        /// </summary>
        IActionAreaCommandSink ActionAreaCommandSink { get; }

        /// <summary>
        /// Gets the actionarea status provider (COM compliant types).
        /// </summary>
        IActionAreaStatusProvider ActionAreaStatusProvider { get; }

        /// <summary>
        /// Gets the actionarea status provider (.NET System types).
        /// </summary>
        [ComVisible(false)]
        IActionAreaExtendedStatusProvider ActionAreaExtendedStatusProvider { get; }

        /// <summary>
        /// Customizes actionarea.
        /// </summary>
        void CustomizeActionArea(IActionAreaCustomization actionAreaToCustomize);

        /// <summary>
        /// Gets a Boolean value indicating whether the actionarea is part of the internal user interface.
        /// </summary>
        bool InternalActionAreaPresent { get; }

        /// <summary>
        /// Gets or sets a Boolean value indicating whether the actionarea is visible or not.
        /// </summary>
        /// <remarks>Only valid if <see cref="InternalActionAreaPresent"/> is true.</remarks>
        bool InternalActionAreaVisible { get; set; }

        /// <summary>
        /// Gets the statusbar command sink.
        /// </summary>
        IStatusBarCommandSink StatusBarCommandSink { get; }

        /// <summary>
        /// Gets the statusbar status provider (COM compliant types).
        /// </summary>
        IStatusBarStatusProvider StatusBarStatusProvider { get; }

        /// <summary>
        /// Gets the statusbar status provider (.NET System types).
        /// </summary>
        [ComVisible(false)]
        IStatusBarExtendedStatusProvider StatusBarExtendedStatusProvider { get; }

        /// <summary>
        /// Customizes statusbar.
        /// </summary>
        void CustomizeStatusbar(IStatusBarCustomization statusBarToCustomize);

        /// <summary>
        /// Gets a Boolean value indicating whether the statusbar is part of the internal user interface.
        /// </summary>
        bool InternalStatusBarPresent { get; }

        /// <summary>
        /// Gets or sets a Boolean value indicating whether the statusbar is visible or not.
        /// </summary>
        /// <remarks>Only valid if <see cref="InternalStatusBarPresent"/> is true.</remarks>
        bool InternalStatusBarVisible { get; set; }

        /// <summary>
        /// Gets the interface to access platform dependend functions.
        /// </summary>
        IUserInterfaceInfrastructure UserInterfaceInfrastructure { get; }

        /// <summary>
        /// Gets the toolbar toolstrip button provider.
        /// </summary>
        IToolbarToolStripButtonProvider ToolbarToolStripButtonProvider { get; }

        /// <summary>
        /// Sets the notification interface for the system user interface that
        /// will be informed if specific settings change.
        /// </summary>
        void SetExternalNotificationListener(INotification listener);

        /// <summary>
        /// Clears the notification interface for the system user interface.
        /// </summary>
        void ClearExternalNotificationListener();
    }
}
