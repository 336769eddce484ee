using System;

using OEMFDTContainer.DtmRuntime;

namespace OEMFDTContainer.DtmInterop
{

	public interface IDtmInteropManagerFdt3
	{
		//extension for V3: channels and type information for FDT 3 callers
		Fdt.Frame.ICommunicationChannelProxy GetFdt3Channel(ICommChannelContainer commChannelContainer, Guid childSystemTag);
		Fdt.Dtm.TypeInfo GetFdt3TypeInfo(Guid pluginId);
	}
}
