/*
 * COM-visible dual interface for a single parameter. It bundles identity and text, access rights
 * and state, its data item, and its transmitter. It also has flags for cyclic reading and for
 * effects on other parameters.
 */
using System.Runtime.InteropServices;
using BasicComponents.BasicDeviceModel.Communication;

namespace BasicComponents.BasicDeviceModel.Parameter
{
	/// <summary>
	/// represents an arbitary parameter as a member of a parameter collection.
	/// </summary>

	[ComVisible(true)]
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	[Guid("5C41E66A-8C18-445e-B0C5-DD4B3AF4CC84")]
	public interface IParameter
	{
		ParameterAccessRights AccessRights { get; }
		bool Active { get; }
		/// <summary>
		/// ClearAccessLock and SetAccessLock form a pair whose result is read through
		/// IsAccessLocked.
		/// </summary>
		void ClearAccessLock();
		IDataPackageItem DataPackageItem { get; }
		string Description { get; }
		string Id { get; }
		bool IsAccessLocked { get; }
		bool IsCyclicReadRecommended { get; }
		bool ModifiesOtherParameters { get; }
		string Name { get; }
		void SetAccessLock();
		ParameterState State { get; }
		ITransmitter Transmitter { get; }
	}
}
