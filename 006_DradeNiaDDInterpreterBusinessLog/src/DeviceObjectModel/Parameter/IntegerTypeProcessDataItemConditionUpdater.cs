/*
 * Integer variant of the condition check: a key matches only when it equals the parameter value,
 * so at most one registered entry becomes active.
 */
using BasicComponents.BasicDeviceModel.Parameter;
using System;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter
{
	internal class IntegerTypeProcessDataItemConditionUpdater : ProcessDataItemConditionUpdaterBase
	{
		protected override bool IsKeyMatchesParameterValue(PrimitiveParameter parameter, byte key)
		{
			IntegerType type = parameter as IntegerType;
			if (type == null)
			{
				throw new ArgumentException("Invalid IntegerType parameter");
			}

			// The byte key widens before the comparison, so key 3 matches value 3 and nothing
			// else.
			return key == type.Value;
		}

		protected override bool IsValidProcessDataValue(PrimitiveParameter parameter)
		{
			IntegerType type = parameter as IntegerType;
			if (!(parameter is IntegerType))
			{
				throw new ArgumentException("Invalid IntegerType parameter");
			}

			long value = type.Value;
			// Only 0 through 255 can equal a byte key; a value such as 256 or -1 makes the base
			// updater skip the update and leave all states unchanged.
			return ((value <= 0xff) && (0 <= value));
		}
	}
}
