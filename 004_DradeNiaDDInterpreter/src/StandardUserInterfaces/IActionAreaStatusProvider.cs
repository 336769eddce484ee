using System.Runtime.InteropServices;

namespace DradeNia.DDInterpreter.StandardUserInterfaces
{
    /// <summary>
    /// The attached user interface provides required input information.
    /// Does not work with native .NET types.
    /// </summary>
    [ComVisible(true)]
    [Guid("40B97B2A-D64C-41c3-8576-AB82EEA002C6")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IActionAreaStatusProvider
    {
        /// <summary>
        /// Gets a value indicating if close button is enabled.
        /// </summary>
        bool CloseEnabled { get; }
    }
}
