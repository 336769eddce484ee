/*
 * Event data that carries a communication task's result, set once in the constructor.
 */
using System;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceCommunication
{
	[Serializable]
	internal sealed class TaskFinishedEventArgs : EventArgs
	{
		public TaskFinishedEventArgs(CommunicationTaskResult taskResult)
		{
			TaskResult = taskResult;
		}

		public CommunicationTaskResult TaskResult { get; private set; }
	}
}
