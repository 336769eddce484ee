using System.Runtime.InteropServices;

namespace DradeNia.DDInterpreter.BusinessLogic.UserInterfaceSupport
{
    /// <summary>
    /// Used to identify the tool strip button type.
    /// </summary>
    [ComVisible(true)]
    [Guid("58A544EA-F3D2-4dd5-8B95-F28825FE7831")]
    public enum ToolStripButtonType
    {
        /// <summary>
        /// Button.
        /// </summary>
        Button,
        /// <summary>
        /// CheckBox.
        /// </summary>
        CheckBox,
        // Other spellings of the members above.
        PushButton = Button,
        Switch = CheckBox
    }
}
