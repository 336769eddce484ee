using System;
using System.Globalization;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Communication.Converters
{
    /// <summary>
    /// Converter for 32-Bit float-point numbers (IEEE 754).
    /// </summary>
    ///<remarks> This conversion between a float data type and a communication data.
    /// Hex coded octet in the range from 00000000 to FFFFFFFF.</remarks>
    internal sealed class FloatConverter : IConverter<float, ushort>
    {
        /// <summary>
        /// Converts the specified float into the communication data.
        /// </summary>
        /// <param name="convertible">The float.</param>
        /// <param name="additionalInfo">Not used.</param>
        /// <returns>The Communication data.</returns>
        public string ConvertToCommunicationData(float convertible, ushort additionalInfo)
        {
            // Converting float to the byte array.
            byte[] bytesArray = BitConverter.GetBytes(convertible);
            // The bytes are reversed so the hex string is big-endian (most significant byte
            // first), assuming BitConverter gives little-endian bytes.
            byte temp = bytesArray[0];
            byte temp1 = bytesArray[1];
            bytesArray[0] = bytesArray[3];
            bytesArray[1] = bytesArray[2];
            bytesArray[2] = temp1;
            bytesArray[3] = temp;

            // Converting OctetString
            var octetStringConverter = new OctetStringConverter();
            return octetStringConverter.ConvertToCommunicationData(bytesArray, 4);
        }

        /// <summary>
        /// Converts the specified communication data into a float.
        /// </summary>
        /// <param name="convertible">The Communication data.</param>
        /// <param name="additionalInfo">Not used.</param>
        /// <returns>The float.</returns>
        /// <exception cref="System.ArgumentNullException">The parameter <paramref name="convertible"/> is a null reference.</exception>
        /// <exception cref="System.ArgumentException">The length of the specified parameter is not the required one.</exception>
        /// <exception cref="System.ArgumentException">Invalid string passed as a parameter.</exception>
        public float ConvertFromCommunicationData(string convertible, ushort additionalInfo)
        {
            if (convertible == null)
            {
                throw new ArgumentNullException(paramName: "convertible");
            }

            if (convertible.Length != 8)
            {
                throw new ArgumentException(
                    string.Format(CultureInfo.InvariantCulture, Resources.ConverterInvalidStringLength, 8),
                    paramName: "convertible");
            }

            // Converting OctetString
            var octetStringConverter = new OctetStringConverter();
            byte[] bytesArray = octetStringConverter.ConvertFromCommunicationData(convertible, 4);
            // The same reversal as in encoding turns the big-endian wire bytes back into the order
            // BitConverter.ToSingle expects.
            byte temp = bytesArray[0];
            byte temp1 = bytesArray[1];
            bytesArray[0] = bytesArray[3];
            bytesArray[1] = bytesArray[2];
            bytesArray[2] = temp1;
            bytesArray[3] = temp;

            return BitConverter.ToSingle(bytesArray, 0);
        }
    } // FloatConverter
}
