/*
 * Declares one event that implementers raise to ask for direct transmission.
 */
using System;

namespace BasicComponents.BasicDeviceModel.Communication
{
	public interface ITransmittable
	{
		event EventHandler TriggerDirectTransmission;
	}
}
