/*
 * COM-visible dual interface reporting transmission status and its messages.
 * TransmissionInProgressChanged accompanies the TransmissionInProgress flag, and
 * TransmissionInProgressChangedEventsEnabled is a settable switch beside it.
 */
using System;
using System.Runtime.InteropServices;

namespace BasicComponents.BasicDeviceModel.Communication
{
	[ComVisible(true)]
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	[Guid("E5E64C2B-4E76-47D3-9CB6-6E675892294E")]
	public interface ITransmitter
	{
		event EventHandler TransmissionInProgressChanged;

		string CommunicationDataForTransmissionValue { get; }
		string SuccessfulTransmissionNotificationMessage { get; set; }
		bool TransmissionInProgress { get; }
		bool TransmissionInProgressChangedEventsEnabled { get; set; }
		string QueryTransmissionMessage { get; set; }
	}
}
