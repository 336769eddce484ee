/*
 * Declares adapters that wrap a DTM container or a communication channel container as IDtm or
 * IFdtCommunication, with each adapter given a Guid system tag.
 */
using Jigfdt.Fdt100;
using OEMFDTContainer.Runtime;
using System;

namespace OEMFDTContainer.DtmRuntime
{
	public interface IDtmInteropFactoryFdt1 : IDtmInteropFactory
	{
		IDtm Adapt(IDtmContainer dtmContainer, Guid ownerDtmSystemTag);

		IFdtCommunication Adapt(ICommChannelContainer commChannelContainer, Guid childSystemTag);
	}
}
