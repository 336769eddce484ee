/*
 * Typed IDataPackageItem with a value, a device replication value and a change test.
 */
namespace BasicComponents.BasicDeviceModel.Parameter
{
	public interface IPrimitiveValue<T> : IDataPackageItem
	{
		T DeviceReplicationValue { get; set; }
		T Value { get; set; }

		bool TestHasChanged(T testValue);
	}
}
