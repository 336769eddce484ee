using System;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Presentation;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceCommunication
{
	/// <summary>
	/// Additional Custom Event Arguments for the method "device communication event state changed".
	/// </summary>
	internal sealed class EventsStateChangedEventArgs : EventArgs
	{
		#region constructors

		/// <summary>
		/// Carries the new events state to the subscribers; the value cannot be changed after
		/// construction.
		/// </summary>
		internal EventsStateChangedEventArgs(EventsState newState)
		{
			EventsState = newState;
		}
		#endregion

		#region properties

		internal EventsState EventsState { get; private set; }

		#endregion properties
	}// EventsStateChangedEventArgs
} // DradeNia.DDInterpreter.BusinessLogic.DeviceCommunication
