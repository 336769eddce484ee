using System;

using OEMFDTContainer.DtmRuntime;

namespace OEMFDTContainer.DtmInterop
{

	public interface IDtmInteropManagerFdt2
	{
		//extension for V2: channels and type information for FDT 2 callers
		Fdt.Frame.ICommunicationChannelProxy GetFdt2Channel(ICommChannelContainer commChannelContainer, Guid childSystemTag);
		Fdt.Dtm.TypeInfo GetFdt2TypeInfo(Guid pluginId);
	}
}
