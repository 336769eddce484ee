using System;
using System.Globalization;
using System.Text;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Communication.Converters
{
    /// <summary>
    /// Converter for OctetString data.
    /// </summary>
    ///<remarks>This conversion between a OctetString data type and a communication data.</remarks>
    internal sealed class OctetStringConverter : IConverter<byte[], uint>
    {
        /// <summary>
        /// Converts the specified OctetString into the communication data.
        /// </summary>
        /// <param name="convertible">The OctetString.</param>
        /// <param name="additionalInfo">Fixed length of Octet String.</param>
        /// <returns>The Communication data.</returns>
        /// <exception cref="System.ArgumentNullException">The parameter <paramref name="convertible"/> is a null reference.</exception>
        public string ConvertToCommunicationData(byte[] convertible, uint additionalInfo)
        {
            if (convertible == null)
            {
                throw new ArgumentNullException(paramName: "convertible");
            }

            var externStringBuilder = new StringBuilder((int)additionalInfo);
            // Input longer than additionalInfo bytes is cut off.
            for (int i = 0; i < convertible.Length && i < (int)additionalInfo; i++)
            {
                var currentByte = convertible[i];
                externStringBuilder.AppendFormat(CultureInfo.InvariantCulture, "{0:X2}", currentByte);
            }

            // Input shorter than additionalInfo is padded with 00 bytes at the end. Example: two
            // bytes with length 4 give "AABB0000".
            for (int i = convertible.Length; i < (int)additionalInfo; i++)
            {
                externStringBuilder.Append("00");
            }

            return externStringBuilder.ToString();
        }

        /// <summary>
        /// Converts the specified communication data into a OctetString.
        /// </summary>
        /// <param name="convertible">The Communication data.</param>
        /// <param name="additionalInfo">Fixed length of Octet String.</param>
        /// <returns>The OctetString.</returns>
        /// <exception cref="System.ArgumentNullException">The parameter <paramref name="convertible"/> is a null reference.</exception>
        /// <exception cref="System.ArgumentException">The length of the specified parameter is not the required one.</exception>
        /// <exception cref="System.ArgumentException">Invalid string passed as a parameter.</exception>
        public byte[] ConvertFromCommunicationData(string convertible, uint additionalInfo)
        {
            if (convertible == null)
            {
                throw new ArgumentNullException(paramName: "convertible");
            }

            // An odd length cannot split into hex pairs. The message reports the next even length;
            // an empty string gives an empty array.
            if (convertible.Length % 2 == 1)
            {
                throw new ArgumentException(
                    string.Format(CultureInfo.InvariantCulture, Resources.ConverterInvalidStringLength, convertible.Length + 1),
                    paramName: "convertible");
            }

            byte[] result = new byte[convertible.Length / 2];
            for (int i = 0; i < result.Length; i++)
            {
                byte temp;
                // additionalInfo is not used here; the byte count comes only from the string
                // length.
                if (!byte.TryParse(convertible.Substring(i * 2, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out temp))
                {
                    throw new ArgumentException(Resources.ConverterInvalidStringCharacters);
                }

                result[i] = temp;
            }

            return result;
        }
    } // OctetStringConverter
}
