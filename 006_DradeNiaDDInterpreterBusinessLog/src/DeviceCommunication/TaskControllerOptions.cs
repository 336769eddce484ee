/*
 * Holds four settable task controller settings, with no validation. Each starts at its type's
 * default: zero, false, or the zero value of CancelType.
 */
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceCommunication
{
	internal class TaskControllerOptions
	{
		#region properties

		public CancelType Cancelable
		{
			get;
			set;
		} // Cancelable

		public ushort Interval
		{
			get;
			set;
		} // Interval

		public uint RetryTimeOut
		{
			get;
			set;
		} // RetryTimeOut

		public bool StartDelayed
		{
			get;
			set;
		} // StartDelayed

		#endregion
	} // TaskControllerOptions
} // DradeNia.DDInterpreter.BusinessLogic.DeviceCommunication
