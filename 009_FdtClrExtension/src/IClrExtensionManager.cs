using System.Collections.Generic;
using OEMFDTContainer.DtmRuntime;

namespace Fdt.ClrExtension
{
	/// <summary>
	/// Interface representing a CLR-Extension-Manager.
	/// This interface defines the contract for the manager.
	/// In fact there only one implementation (for FDT 2 plugins) but it
	/// is good style to offer an interface since the interaction into
	/// Fdt.Fdt2.Runtime is defined here.
	/// </summary>
	public interface IClrExtensionManager : IObjectLoader
	{
		/// <summary>
		/// A method to initialize the manager.
		/// Since a clr extension manager must support being disposed before
		/// having been initialized, we can not allow an initialization via
		/// constructor.
		/// Initialization can only occured once.
		/// </summary>
		/// <param name="childProcessManager">
		/// Allows surrogate processes to be started in other environments, such as
		/// dot net core or ASP.NET.
		/// </param>
		/// <param name="clrExtensionManifests">Manifest of all Clr extensions.</param>
		void Initialize(
			IChildProcessManager childProcessManager, IEnumerable<ClrExtensionManifest> clrExtensionManifests);
	}
}
