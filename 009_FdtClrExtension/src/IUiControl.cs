using System.Drawing;

namespace Fdt.ClrExtension
{
	/// <summary>
	/// Interface to be implemented by FDT user controls. This is used to retrieve
	/// the dimensions of the control at runtime.
	/// </summary>
	public interface IUiControl
	{
		/// <summary>
		/// Get current size of control.
		/// </summary>
		/// <returns>Size of control</returns>
		Size GetControlSize();
    }
}
