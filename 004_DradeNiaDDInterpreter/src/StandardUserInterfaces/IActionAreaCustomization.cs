using System.Runtime.InteropServices;

namespace DradeNia.DDInterpreter.StandardUserInterfaces
{
    /// <summary>
    /// Allows the attached user interface to customize the action area.
    /// </summary>
    /// <remarks>Methods of this interface may be called by the user interface.</remarks>
    [ComVisible(true)]
    [Guid("937EDEF6-73B5-4df1-9F0C-35A93A93D102")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IActionAreaCustomization
    {
        /// <summary>
        /// Gets or sets the close button customization.
        /// </summary>
        ButtonCustomization CloseButtonCustomization { get; set; }
    }
}
