/*
 * COM-visible dual interface common to all item presenters. It exposes identity, access rights,
 * lock status and state, plus help and additional-info lookups by key. It also has two flags that
 * combine writability with validity or device difference.
 */
using System;
using System.Runtime.InteropServices;
using BasicComponents.BasicDeviceModel.Parameter;

namespace BasicComponents.BasicDeviceModel.Presentation
{
	[ComVisible(true)]
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	[Guid("22F74336-BB3C-4e2d-B5D2-6263F2475BF9")]
	public interface IItemPresenter
	{
		ItemAccessRights AccessRights { get; }
		string GetAdditionalInfo(string infoId);
		string GetHelpText(HelpScope helpScope);
		string Id { get; }
		bool IsAccessLocked { get; }
		string Name { get; }

		/// <summary>
		/// Accessors and notification listeners each have a Register method with a matching
		/// Unregister that takes the same interface type.
		/// </summary>
		void RegisterAccessor(IPresenterAccessor accessor);
		void RegisterPresenterNotificationListener(IPresenterNotificationListener listener);
		ItemState State { get; }
		void UnregisterAccessor(IPresenterAccessor accessor);
		void UnregisterPresenterNotificationListener(IPresenterNotificationListener listener);
		bool IsWritableItemWithInvalidState { get; }
		bool IsItemWithValueDifferentFromDevice { get; }
	}
}
