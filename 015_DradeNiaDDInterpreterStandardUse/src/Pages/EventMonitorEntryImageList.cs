/*
 * Maps connection states, event modes and event states to icon key strings, and turns those keys
 * into positions in a small ImageList that the instance holds by reference. Each GetImageIndex
 * overload calls the GetImageKey overload for the same type. It returns -1 when that key is null
 * or when IndexOfKey finds no image with that key. The event monitor page builds one instance over
 * its status image list and passes it to both of its event lists.
 */
using System.Windows.Forms;
using BasicComponents.BasicDeviceModel.Communication;
using DradeNia.DDInterpreter.BusinessLogic.DeviceCommunication.Transport;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Presentation;
using EventMode = DradeNia.DDInterpreter.BusinessLogic.DeviceCommunication.Transport.EventMode;

namespace DradeNia.DDInterpreter.StandardUserInterfaces.Pages {
	internal class EventMonitorEntryImageList {
		/// <summary>
		/// The list that every key is looked up in; these keys are the names given to its images.
		/// </summary>
		private readonly ImageList _smallImageList;

		internal EventMonitorEntryImageList(ImageList smallImageList) {
			_smallImageList = smallImageList;
		}

		internal int GetImageIndex(ConnectionState state) {
			// Stays -1 for an enum value that has no case in GetImageKey, so callers can treat a
			// negative index as "no icon".
			var imageIndex = -1;

			var imageKey = GetImageKey(state);
			if (imageKey != null) {
				// IndexOfKey ignores case when it compares keys, so "Standby" here finds an image
				// named "StandBy".
				imageIndex = _smallImageList.Images.IndexOfKey(imageKey);
			}
			return imageIndex;
		}

		internal int GetImageIndex(EventMode mode) {
			var imageIndex = -1;

			var imageKey = GetImageKey(mode);
			if (imageKey != null) {
				imageIndex = _smallImageList.Images.IndexOfKey(imageKey);
			}
			return imageIndex;
		}

		internal int GetImageIndex(EventsState state) {
			var imageIndex = -1;

			var imageKey = GetImageKey(state);
			if (imageKey != null) {
				imageIndex = _smallImageList.Images.IndexOfKey(imageKey);
			}
			return imageIndex;
		}

		internal string GetImageKey(ConnectionState state) {
			// Null is returned for any ConnectionState that the switch does not list.
			string imageKey = null;

			switch (state) {
			case ConnectionState.Online:
				imageKey = "EventMonitor_ConnectionState_Connected.ico";
				break;
			case ConnectionState.Connecting:
				imageKey = "EventMonitor_ConnectionState_Connecting.ico";
				break;
			case ConnectionState.Offline:
				imageKey = "EventMonitor_ConnectionState_Disconnected.ico";
				break;
			case ConnectionState.Disconnecting:
				imageKey = "EventMonitor_ConnectionState_Disconnecting.ico";
				break;
			case ConnectionState.Disturbed:
				imageKey = "EventMonitor_ConnectionState_Disturbed.ico";
				break;
			case ConnectionState.StandBy:
				imageKey = "EventMonitor_ConnectionState_Standby.ico";
				break;
			}

			return imageKey;
		}

		internal string GetImageKey(EventMode mode) {
			// Null is returned for any EventMode other than the three listed.
			string imageKey = null;

			switch (mode) {
			case EventMode.Appears:
				imageKey = "EventMonitor_EventsMode_Appear.ico";
				break;
			case EventMode.Disappears:
				imageKey = "EventMonitor_EventsMode_Disappear.ico";
				break;
			case EventMode.SingleShot:
				imageKey = "EventMonitor_EventsMode_SingleShot.ico";
				break;
			}

			return imageKey;
		}

		internal string GetImageKey(EventsState state) {
			// Null is returned for any EventsState other than the four listed.
			string imageKey = null;

			switch (state) {
			case EventsState.NoEvents:
				imageKey = "EventMonitor_EventsState_NoEvents.ico";
				break;
			case EventsState.ActiveMessages:
				imageKey = "EventMonitor_EventsState_ActiveMessages.ico";
				break;
			case EventsState.ActiveWarnings:
				imageKey = "EventMonitor_EventsState_ActiveWarnings.ico";
				break;
			case EventsState.ActiveErrors:
				imageKey = "EventMonitor_EventsState_ActiveErrors.ico";
				break;
			}

			return imageKey;
		}

		internal ImageList UnderlyingSmallImageList {
			get { return _smallImageList; }
		}
	}
}
