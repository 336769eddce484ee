using System;

namespace BasicComponents.BasicDeviceModel.Presentation
{
    /// <summary>
    /// Class for parameter properties defaults
    /// </summary>
    public class NumberSystemHelper
    {
        /// <summary>
        /// Returns a flag indicating whether the number/string is a generic decimal value.
        /// </summary>
        /// <param name="numberSystem">Details of the number to test</param>
        /// <returns>True, if the number is a generic decimal value.</returns>
        public static bool IsAnyDecimal(NumberSystem numberSystem)
        {
            return numberSystem == NumberSystem.Decimal ||
                numberSystem == NumberSystem.DecimalE5 ||
                IsDecimalWithPrecision(numberSystem);
        }

        /// <summary>
        /// Returns a flag indicating whether the number/string is a decimal value with precision.
        /// </summary>
        /// <param name="numberSystem">Details of the number to test</param>
        /// <returns>True, if the number is a decimal value with precision.</returns>
        public static bool IsDecimalWithPrecision(NumberSystem numberSystem)
        {
            // Relies on Decimal0 through Decimal9 being declared in ascending, contiguous order in
            // the enumeration.
            return numberSystem >= NumberSystem.Decimal0 && numberSystem <= NumberSystem.Decimal9;
        }

        /// <summary>
        /// Returns the number of decimal places of a number with precision.
        /// </summary>
        /// <param name="numberSystem">Details of the number</param>
        /// <returns>Number of precise decimal places</returns>
        public static ushort DecimalPlaces(NumberSystem numberSystem)
        {
            switch (numberSystem)
            {
                case NumberSystem.Decimal0:
                    return 0;
                case NumberSystem.Decimal1:
                    return 1;
                case NumberSystem.Decimal2:
                    return 2;
                case NumberSystem.Decimal3:
                    return 3;
                case NumberSystem.Decimal4:
                    return 4;
                case NumberSystem.Decimal5:
                    return 5;
                case NumberSystem.Decimal6:
                    return 6;
                case NumberSystem.Decimal7:
                    return 7;
                case NumberSystem.Decimal8:
                    return 8;
                case NumberSystem.Decimal9:
                    return 9;
                default:
                    throw new NotSupportedException("The passed number system is not supported.");
            }
        }
    }
}
