namespace DradeNia.DDInterpreter
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// UI components can use IMessageService to report any errors
    /// or to make progress notifications.
    /// </summary>
    [ComVisible(true)]
    [Guid("322088A8-76EA-46c3-A043-38F5CB186689")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IMessageService
    {
        /// <summary>
        /// Displays a messagebox with the given type, title and message.
        /// </summary>
        [PreserveSig]
        MessageBoxResult ShowMessageBox(MessageBoxType type, string title, string message);

        /// <summary>
        /// Displays a messagebox with the given type, title, message, buttons and default result.
        /// </summary>
        [PreserveSig]
        MessageBoxResult ShowMessageBoxEx(MessageBoxType type, string title, string message, MessageBoxButton button, MessageBoxDefaultResult defaultResult);

        /// <summary>
        /// Displays progress messages to the user.
        /// </summary>
        /// <param name="title">
        /// The title that describes the progress bar. This can simply be "Please wait" or can
        /// differentiate between different loading processes like "Loading panel data" or "Loading settings".
        /// </param>
        /// <param name="message">
        /// The message inside the progress bar. This can describes the exact status of the operation going on, e.g.
        /// "Loading layout" or "Getting panel data".
        /// </param>
        /// <param name="percent">The fill percent degree between 0-100.</param>
        /// <param name="show">If true the progress bar starts at the current position otherwise it is hidden.</param>
        [PreserveSig]
        void ProgressMessage(string title, string message, uint percent, bool show);

        /// <summary>
        /// Return true, if opening of a private dialog is allowed at this point in time and potential client is allowed
        /// to call OpenPrivateDialog(); otherwise false.
        /// </summary>
        bool CanOpenPrivateDialog { [PreserveSig]get; }
    }
}
