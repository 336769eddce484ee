using System.Runtime.InteropServices;
using DradeNia.DDInterpreter.BusinessLogic.UserInterfaceSupport;

namespace DradeNia.DDInterpreter.StandardUserInterfaces
{
    /// <summary>
    /// Provides toolstrip button information and offers a command access.
    /// </summary>
    [ComVisible(true)]
    [Guid("26F177FB-1B75-4ad5-9C92-D5B3309427EC")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IToolStripButton
    {
        /// <summary>
        /// Returns the type of the toolstrip button. E.g. Button, CheckBox...
        /// </summary>
        ToolStripButtonType ControlType { get; }

        /// <summary>
        /// Returns the description string of the toolstrip button.
        /// </summary>
        /// <remarks>The description is used as tooltip.</remarks>
        string Description { get; }

        /// <summary>
        /// Normalized serialized string version of a toolstrip button image.
        /// </summary>
        /// <remarks>
        /// If any image is available, this method shall return a valid serialized string.
        /// </remarks>
        string SerializedImage { get; }

        /// <summary>
        /// Provides state of the toolstrip button.
        /// </summary>
        ToolStripButtonState State { get; }
    }
}
