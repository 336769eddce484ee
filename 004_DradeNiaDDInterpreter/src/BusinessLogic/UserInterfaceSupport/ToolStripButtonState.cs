using System;
using System.Runtime.InteropServices;

namespace DradeNia.DDInterpreter.BusinessLogic.UserInterfaceSupport
{
    /// <summary>
    /// State value that can be joined if representing the concrete
    /// tool strip button state.
    /// </summary>
    [ComVisible(true)]
    [Guid("A4138D8D-372C-4879-970B-1B011AC42C11")]
    [Flags]
    public enum ToolStripButtonState
    {
        /// <summary>
        /// Unknown state or button does not exist.
        /// </summary>
        Nothing = 0,
        /// <summary>
        /// If set, the tool strip button is in enabled state.
        /// </summary>
        IsEnabled = 1,
        /// <summary>
        /// If set, the tool strip button is in checked state.
        /// </summary>
        IsChecked = 2,
        // Other spellings of the members above.
        Checked = IsChecked,
        Enabled = IsEnabled,
        Invalid = Nothing
    }
}
