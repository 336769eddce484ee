/*
 * Returns FDT1-level DTM and communication interfaces for a container, looked up by owner or child
 * system tag.
 */
using System;

using Jigfdt;
using Jigfdt.Fdt100;

using OEMFDTContainer.DtmRuntime;

namespace OEMFDTContainer.DtmInterop
{

	public interface IDtmInteropManagerFdt1
	{
		//extension for V1
		IDtm GetFdt1Dtm(IDtmContainer dtmContainer, Guid ownerDtmSystemTag);
		IFdtCommunication GetFdt1Channel(ICommChannelContainer commChannelContainer, Guid childSystemTag);
	}
}
