/*
 * Describes DTM data that can be disposed, locked and flushed, and that also exposes a settable
 * array of bus addresses.
 */
using Jigfdt.Fdt100;
using OEMFDTContainer.Runtime;
using System;

namespace OEMFDTContainer.DtmRuntime.Data
{
	public interface IDtmDataFdt1 : ICustomizable, IDtmData, IFlushable, ILockable, IDisposable
	{
		OEMFDTContainer.Runtime.BusAddress[] BusAddressFdt1
		{
			get;
			set;
		}
	}
}
