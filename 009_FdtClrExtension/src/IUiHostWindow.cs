using System;
using System.Windows;
using System.Windows.Forms;
using Fdt.Dtm.Ui;

namespace Fdt.ClrExtension
{
	/// <summary>
	/// Interface for managing and interacting with a Fdt.ClrExtension.UiHost created Windows.
	/// </summary>
	public interface IUiHostWindow
	{
		/// <summary>
		/// Notification that the UiHosting has completed.
		/// </summary>
		event UiControlLoadedEventHandler UiControlLoaded;

		/// <summary>
		/// Notification that the DTM requests to close the window.
		/// </summary>
		event UiCloseRequestEventHandler UiCloseRequest;

		/// <summary>
		/// Hosts a Windows Forms UserControl.
		/// </summary>
		/// <param name="userControl">The UserControl to host</param>
		void HostWinFormsControl(Control userControl);

		/// <summary>
		/// Hosts a WPF UserControl.
		/// </summary>
		/// <param name="userControl">The UserControl to host</param>
		void HostWpfControl(UIElement userControl);

		/// <summary>
		/// Force-closes the Window.
		/// </summary>
		void ForceClose();

        /// <summary>
        /// A Win32 handle for the Window being hosted. Can be
        /// zero if this is not available. Returning a non-zero
        /// value on non-windows operating systems will result
        /// in undefined behavior.
        /// </summary>
        IntPtr Win32Handle { get; }

		/// <summary>
		/// Requests that the window be given focus.
		/// </summary>
		void RequestFocus();
	}
}
