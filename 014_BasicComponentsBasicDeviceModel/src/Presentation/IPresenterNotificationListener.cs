/*
 * Callback interface for state, value, device-replication-value and generic notifications, each
 * carrying a details string. PresenterNotificationComProxy forwards all four calls to an inner
 * listener.
 */
using System;
using System.Runtime.InteropServices;

namespace BasicComponents.BasicDeviceModel.Presentation
{
	[ComVisible(true)]
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	[Guid("3C860FA1-CE55-4ee1-B4A6-72FF569E2EF0")]
	public interface IPresenterNotificationListener
	{
		void OnItemStateChanged(ItemState newState, string details);
		void OnItemValueChanged(string details);
		void OnItemDeviceReplicationValueChanged(string details);
		void OnNotify(string notificationCode, string details);
	}
}
