/*
 * Switches registered ProcessData entries on or off from a parameter's current value. Subclasses
 * decide whether the value is usable and which byte keys match it, and Update applies that verdict
 * to every entry. Register conditions through AddUpdateCondition before calling Update.
 */
using System.Collections.Generic;
using BasicComponents.BasicDeviceModel.Parameter;
using System;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter
{
	internal abstract class ProcessDataItemConditionUpdaterBase : UpdaterBase
	{
		private readonly Dictionary<byte, ProcessData> _processData;

		protected abstract bool IsKeyMatchesParameterValue(PrimitiveParameter parameter, byte key);

		protected abstract bool IsValidProcessDataValue(PrimitiveParameter parameter);

		public void AddUpdateCondition(byte value, ProcessData processData)
		{
			// Dictionary.Add throws ArgumentException when the same byte is registered twice.
			_processData.Add(value, processData);
		}

		public override void Update(PrimitiveParameter parameter)
		{
			if (parameter == null)
			{
				throw new ArgumentNullException("parameter");
			}

			if (parameter.DataPackageItem == null)
			{
				throw new ArgumentNullException("parameter", "Property: DataPackageItem is null.");
			}

			// An unusable value changes nothing, so entries keep the states the last valid update
			// gave them.
			if (IsValidProcessDataValue(parameter))
			{
				foreach (KeyValuePair<byte, ProcessData> pair in _processData)
				{
					// Example: with keys 1, 3 and 5 and an integer value of 3, only the entry for
					// 3 is left active.
					if (IsKeyMatchesParameterValue(parameter, pair.Key))
					{
						pair.Value.SetActive(true);
					}
					else
					{
						pair.Value.SetActive(false);
					}
				}
			}
		}

		protected ProcessDataItemConditionUpdaterBase()
		{
			_processData = new Dictionary<byte, ProcessData>();
		}
	}
}
