using Fdt.Dtm.Ui;
using OEMFDTContainer.Runtime.Callbacks;

namespace Fdt.ClrExtension
{
	/// <summary>
	/// Interface for the FDT UI host, which is responsible for all implementation-specific details about
	/// the hosting of a user interfaces from DTMs and in plugins.
	/// </summary>
	public interface IUiHost
	{
        /// <summary>
        /// Create a new top-level window.
        /// </summary>
        /// <param name="configuration">Configuration of the new window.</param>
        /// <param name="uiStatus">Call back introducing wait cursors and allowing update of the ShellData.</param>
        /// <param name="standardActions">Actions like Cancel, Apply, ... for the window</param>
        /// <param name="customActions">Actions created and supported by the DTM for the window. Might be null.</param>
        /// <returns>An IUiHostWindow interface object representing the new window.</returns>
		IUiHostWindow CreateWindow(HostWindowConfiguration configuration, IUiStatusFacade uiStatus,
			IStandardActions standardActions, IApplicationSpecificActions customActions);
	}
}
