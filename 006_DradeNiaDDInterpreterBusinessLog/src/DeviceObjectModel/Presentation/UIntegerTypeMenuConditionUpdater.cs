using System;
using BasicComponents.BasicDeviceModel.Parameter;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Presentation
{
	/// <summary>
	/// Defines a condition updater for unsigned integer parameters
	/// </summary>
	internal class UIntegerTypeMenuConditionUpdater : MenuConditionUpdaterBase
	{
		#region IsKeyMatchesParameterValue implementation
		/// <summary>
		/// Implements a check, if the key of the menu conditon matches the assert value of the unsigned integer parameter
		/// </summary>
		/// <param name="parameter">that defines the assert value</param>
		/// <param name="key">of the menu set</param>
		/// <returns>True, if the menu key matches the assert value of the parameter, otherwise false</returns>
		protected override bool IsKeyMatchesParameterValue(PrimitiveParameter parameter, byte key)
		{
			UIntegerType uintegerParameter = parameter as UIntegerType;
			// Any other parameter type is a wiring error, so this throws rather than returning
			// false.
			if (uintegerParameter == null)
			{
				throw new ArgumentException("Invalid UIntegerType parameter");
			}

			// A value read from the device takes precedence; only without one does the default
			// decide.
			if (uintegerParameter.DataPackageItem.IsValueAvailable)
			{
				return uintegerParameter.Value == key;
			}
			else
			{
				// Without a device value and without a default, no key matches.
				return uintegerParameter.HasDefaultValue && uintegerParameter.DefaultValue == key;
			}
		}
		#endregion
	}
}
