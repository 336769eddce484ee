using System;

namespace Fdt.ClrExtension
{
    /// <summary>
    /// Interface for managing and interacting with a 
    /// Fdt.ClrExtension.UiHost created Windows.
    /// </summary>

    public interface IUiHostWindow2: IUiHostWindow
    {
        /// <summary>
        /// If this interface supports HwndHosting.
        /// Always true on MS Windows and
        /// always false on other operating systems.
        /// </summary>
        bool SupportsHwndHosting { get; }

        /// <summary>
        /// Attempts to host the window defined by the provided
        /// hwnd.
        /// </summary>
        /// <param name="hwnd">
        /// On Windows this is required to be a valid HWND value,
        /// it is unclear what is required on other operating
        /// systems, or even if .net platforms are supported on
        /// them.
        /// </param>
        void HostHwnd(IntPtr hwnd);
    }
}
