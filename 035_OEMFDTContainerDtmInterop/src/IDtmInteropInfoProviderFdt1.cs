/*
 * Exposes what the interop layer reads from an FDT1 DTM: its device type, required bus protocols,
 * channel info and process-data support.
 */
using System.Collections.Generic;

using Fdt.Dtm;
using Fdt.Dtm.Channels;

using OEMFDTContainer.DtmRuntime;
using OEMFDTContainer.Runtime;

namespace OEMFDTContainer.DtmInterop
{
	public interface IDtmInteropInfoProviderFdt1 : OEMFDTContainer.DtmRuntime.IDtmActiveProtocolsService
	{
		DeviceTypeInfo DeviceTypeInfo { get; }
		IReadOnlyCollection<BusProtocol> RequiredProtocols { get; }
		CommunicationChannelInfo ChannelInfo { get; }
		bool SupportProcessData { get; }
	}
}
