/*
 * Compares a boolean parameter against byte keys for the base condition updater, reading key 0 as
 * false and any other key as true.
 */
using BasicComponents.BasicDeviceModel.Parameter;
using System;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter
{
	internal class BooleanTypeProcessDataItemConditionUpdater : ProcessDataItemConditionUpdaterBase
	{
		protected override bool IsKeyMatchesParameterValue(PrimitiveParameter parameter, byte key)
		{
			BooleanType type = parameter as BooleanType;
			if (type == null)
			{
				throw new ArgumentException("Invalid BooleanType parameter");
			}

			// Example: with Value true, keys 1 and 2 both match and key 0 does not, so several
			// entries can be active at once.
			bool booleanKey = key != 0;
			return booleanKey == type.Value;
		}

		protected override bool IsValidProcessDataValue(PrimitiveParameter parameter)
		{
			if (!(parameter is BooleanType))
			{
				throw new ArgumentException("Invalid BooleanType parameter");
			}

			// Every boolean value is usable, so Update always re-evaluates the conditions.
			return true;
		}
	}
}
