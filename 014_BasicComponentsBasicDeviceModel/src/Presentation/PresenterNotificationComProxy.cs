/*
 * COM-creatable listener that forwards each of the four notification callbacks unchanged to an
 * inner IPresenterNotificationListener. The inner listener is attached by Init and detached by
 * Terminate. With ClassInterfaceType.None, only the listener interface is exposed to COM clients.
 */
using System;
using System.Runtime.InteropServices;
using BasicComponents.BasicDeviceModel.Presentation;

namespace BasicComponents.BasicDeviceModel.Presentation
{
	[ClassInterface(ClassInterfaceType.None)]
	[ComVisible(true)]
	[ProgId("BasicComponents.BasicDeviceModel.Presentation.PresenterNotificationComProxy")]
	[Guid("EB33CE55-D063-43fa-B5B0-F807B0FC4CBA")]
	public class PresenterNotificationComProxy : IPresenterNotificationListener
	{
		private IPresenterNotificationListener _realObject;

		/// <summary>
		/// Init stores the target, and a second call replaces it.
		/// </summary>
		public void Init( IPresenterNotificationListener realObject )
		{
			_realObject = realObject;
		}

		/// <summary>
		/// After this, or before any Init, every callback throws NullReferenceException.
		/// </summary>
		public void Terminate()
		{
			_realObject = null;
		}

		public void OnItemStateChanged(ItemState newState, string details)
		{
			_realObject.OnItemStateChanged(newState, details);
		}

		public void OnItemValueChanged(string details)
		{
			_realObject.OnItemValueChanged(details);
		}

		public void OnItemDeviceReplicationValueChanged(string details)
		{
			_realObject.OnItemDeviceReplicationValueChanged(details);
		}

		public void OnNotify( string notificationCode, string details )
		{
			_realObject.OnNotify( notificationCode, details );
		}
	}
}
