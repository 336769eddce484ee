/*
 * Decides whether a menu key matches an IntegerType parameter, and is called by
 * MenuConditionUpdaterBase.Update for each registered key. The current value is compared when it
 * is available; otherwise the default value is compared if one exists.
 */
using System;
using BasicComponents.BasicDeviceModel.Parameter;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Presentation
{
    class IntegerTypeMenuConditionUpdater : MenuConditionUpdaterBase
    {
        protected override bool IsKeyMatchesParameterValue(PrimitiveParameter parameter, byte key)
        {
            var integerTypeParameter = parameter as IntegerType;
            if (integerTypeParameter == null)
            {
                // Any other parameter type is rejected, so this updater must only be attached to
                // IntegerType parameters.
                throw new ArgumentException("Invalid IntegerType parameter");
            }

            if (integerTypeParameter.DataPackageItem.IsValueAvailable)
            {
                return integerTypeParameter.Value == key;
            }

            // With no available value and no default, no key matches, so Update deactivates every
            // registered menu.
            return integerTypeParameter.HasDefaultValue &&
                   integerTypeParameter.DefaultValue == key;
        }
    }
}
