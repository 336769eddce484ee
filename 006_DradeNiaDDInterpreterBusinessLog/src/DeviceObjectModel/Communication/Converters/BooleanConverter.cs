using System;
using System.Globalization;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Communication.Converters
{
    /// <summary>
    /// Converter for boolean data.
    /// </summary>
    ///<remarks> This conversion between a boolean data type and a communication data.
    /// Hex coded octet in the range 00 (<see langword="false"/>) to FF (<see langword="true"/>).
    /// By definition in IO-Link every bit different from zero represents <see langword="true"/>e.g. 1F = <see langword="true"/>.</remarks>
    internal sealed class BooleanConverter : IConverter<bool, ushort>
    {
        /// <summary>
        /// Converts the specified boolean into the communication data.
        /// </summary>
        /// <param name="convertible">The boolean.</param>
        /// <param name="additionalInfo">Not used.</param>
        /// <returns>The Communication data.</returns>
        public string ConvertToCommunicationData(bool convertible, ushort additionalInfo)
        {
            // FF is written for true, though any nonzero byte reads back as true.
            if (convertible)
            {
                return "FF";
            }

            return "00";
        }

        /// <summary>
        /// Converts the specified communication data into the boolean data.
        /// </summary>
        /// <param name="convertible">The Communication data.</param>
        /// <param name="additionalInfo">Not used.</param>
        /// <returns>The boolean.</returns>
        /// <remarks>Both lower or upper case are suppoerted communication data.</remarks>
        /// <exception cref="System.ArgumentNullException">The parameter <paramref name="convertible"/> is a null reference.</exception>
        /// <exception cref="System.ArgumentException">The length of the specified parameter is not the required one.</exception>
        /// <exception cref="System.ArgumentException">Invalid string passed as a parameter.</exception>
        public bool ConvertFromCommunicationData(string convertible, ushort additionalInfo)
        {
            if (convertible == null)
            {
                throw new ArgumentNullException(paramName: "convertible");
            }

            if (convertible.Length != 2)
            {
                throw new ArgumentException(
                    string.Format(CultureInfo.InvariantCulture, Resources.ConverterInvalidStringLength, 2), paramName: "convertible");
            }

            try
            {
                // HexNumber accepts both upper and lower case; any nonzero value is true.
                return byte.Parse(convertible, NumberStyles.HexNumber) != 0;
            }
            catch (Exception ex)
            {
                throw new ArgumentException(Resources.ConverterInvalidStringCharacters, paramName: "convertible", innerException: ex);
            }
        }
    } // BooleanConverter
}
