/*
 * Supplies the unsigned-integer checks used by a process data condition updater. Both methods
 * throw ArgumentException for any parameter that is not a UIntegerType.
 */
using System;
using BasicComponents.BasicDeviceModel.Parameter;
namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter
{
    internal class UIntegerTypeProcessDataItemConditionUpdater : ProcessDataItemConditionUpdaterBase
    {
        protected override bool IsKeyMatchesParameterValue(PrimitiveParameter parameter, byte key)
        {
            var uintegerType = parameter as UIntegerType;
            if (uintegerType == null)
                throw new ArgumentException("Invalid UIntegerType parameter");
            
            return key == uintegerType.Value;
        }

        protected override bool IsValidProcessDataValue(PrimitiveParameter parameter)
        {
            var uintegerType = parameter as UIntegerType;
            if (!(parameter is UIntegerType))
                throw new ArgumentException("Invalid UIntegerType parameter");

            // This byte-sized bound matches the byte key compared in IsKeyMatchesParameterValue; a
            // value of 256 is rejected.
            return uintegerType.Value <= 255;
        }
    }
}
