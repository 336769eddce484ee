/*
 * Typed getter and setter for a transmission value of T, built on ITransmittable's
 * direct-transmission event.
 */
namespace BasicComponents.BasicDeviceModel.Communication
{
	public interface ITransmittablePrimitiveValue<T> : ITransmittable
	{
		void SetTransmissionValue(T transmissionValue, bool refreshCurrentValue = true);
		T GetTransmissionValue(bool useCurrentValue);
	}
}
