using System;
using BasicComponents.BasicDeviceModel.Parameter;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Presentation
{
	/// <summary>
	/// Helper class for updating menu items in a BooleanType
	/// </summary>
	class BooleanTypeMenuConditionUpdater : MenuConditionUpdaterBase
	{
		#region Protected Methods

		/// <summary>
		/// Determines whether the key matches against the parameter value.
		/// </summary>
		/// <param name="parameter">The parameter.</param>
		/// <param name="key">The key.</param>
		protected override bool IsKeyMatchesParameterValue(PrimitiveParameter parameter, byte key)
		{
			// Only BooleanType parameters are valid here; anything else is a caller error and
			// throws.
			var boolValue = parameter as BooleanType;
			if (boolValue == null)
			{
				throw new ArgumentException("Invalid BooleanType parameter");
			}
			// Assigned necessary parameters
			var pValue = key != 0;
			// The live value is used when one is available; otherwise the default decides, and a
			// parameter with neither never matches.
			if (boolValue.DataPackageItem.IsValueAvailable)
			{
				return boolValue.Value == pValue;
			}
			return boolValue.HasDefaultValue && boolValue.DefaultValue == pValue;
		}

		#endregion
	}
}
