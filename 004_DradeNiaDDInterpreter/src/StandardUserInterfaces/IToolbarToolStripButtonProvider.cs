using System.Collections;
using System.Runtime.InteropServices;
using BasicComponents.BasicDeviceModel.Communication;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Presentation;
using DradeNia.DDInterpreter.BusinessLogic.UserInterfaceSupport;

namespace DradeNia.DDInterpreter.StandardUserInterfaces
{
    /// <summary>
    /// Extends the functionality of the toolbar with toolstrip buttons.
    /// </summary>
    [ComVisible(true)]
    [Guid("CED4463C-303D-4aa1-84FB-4CAFB1DBFE9E")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IToolbarToolStripButtonProvider
    {
        /// <summary>
        /// Returns a list of available toolstrip button ids.
        /// </summary>
        ICollection ToolStripButtonIds { get; }

        /// <summary>
        /// Returns a single toolstrip button specified by its id.
        /// </summary>
        /// <param name="toolStripButtonId">Id of a toolstrip button.</param>
        IToolStripButton ToolStripButtonById(int toolStripButtonId);

        /// <summary>
        /// Returns a value that indicates if any page requires cyclic process
        /// data reading.
        /// </summary>
        bool IsCyclicProcessDataReadingRequired { get; }

        /// <summary>
        /// Returns a value that indicates if any page requires cyclic dynamic
        /// variable reading.
        /// </summary>
        bool IsCyclicDynamicVariableReadingRequired { get; }
    }
}
