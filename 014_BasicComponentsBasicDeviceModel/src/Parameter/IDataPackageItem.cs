/*
 * COM-visible dual interface for one identified data item. The item holds a value and a separate
 * device replication value, each with its own change event and availability flag, plus dirty and
 * difference flags.
 */
using System;
using System.Runtime.InteropServices;

namespace BasicComponents.BasicDeviceModel.Parameter
{
	[ComVisible(true)]
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	[Guid("796F9DC9-F5B0-432a-8144-812DB0CF30DE")]
	public interface IDataPackageItem
	{
		event EventHandler ValueChanged;
		event EventHandler DeviceReplicationValueChanged;
		
		string Id { get; }
		bool IsDeviceReplicationValueAvailable { get; }
		bool IsDeviceReplicationValueDifferent { get; }
		bool IsDirty { get; }
		bool IsEqual(IDataPackageItem compareItem);
		bool IsValueAvailable { get; }
	}
}
