using System.Runtime.InteropServices;

namespace DradeNia.DDInterpreter.BusinessLogic.UserInterfaceSupport
{
    /// <summary>
    /// Command values that can be send to a tool strip button.
    /// </summary>
    [ComVisible(true)]
    [Guid("39B82934-E6DD-4070-89B1-9069CB704312")]
    public enum ToolStripButtonCommand
    {
        /// <summary>
        /// The user pressed the button.
        /// </summary>
        OnClicked,
        // Other spellings of the members above.
        Click = OnClicked
    }
}
