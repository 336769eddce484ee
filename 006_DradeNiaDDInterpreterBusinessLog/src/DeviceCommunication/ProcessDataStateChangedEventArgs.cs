using System;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Presentation;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceCommunication
{
	/// <summary>
	/// Custom event arguments for a change of the process data state.
	/// </summary>
	public sealed class ProcessDataStateChangedEventArgs : EventArgs
	{
		#region constructors

		/// <summary>
		/// Only code in this assembly can create it, but the class is public so outside handlers
		/// can receive it.
		/// </summary>
		internal ProcessDataStateChangedEventArgs(ProcessDataState newState)
		{
			ProcessDataState = newState;
		}

		#endregion

		#region properties

		internal ProcessDataState ProcessDataState { get; private set; }

		#endregion
	} // ProcessDataStateChangedEventArgs
} // DradeNia.DDInterpreter.BusinessLogic.DeviceCommunication
