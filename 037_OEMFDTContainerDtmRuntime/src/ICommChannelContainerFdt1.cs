/*
 * Describes a disposable communication channel container that also exposes an IFdtCommunication
 * channel object.
 */
using Jigfdt.Fdt100;
using System;

namespace OEMFDTContainer.DtmRuntime
{
	public interface ICommChannelContainerFdt1 : ICommChannelContainer, IDisposable
	{
		IFdtCommunication Fdt1CommunicationChannel
		{
			get;
		}
	}
}
