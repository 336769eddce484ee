using System;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Communication.Converters
{
    /// <summary>
    /// Represents converter for string data.
    /// </summary>
    internal sealed class StringConverter : IConverter<String, UInt32>
    {
        /// <summary>
        /// Convert string parameter into communication data.
        /// </summary>
        /// <param name="convertible">The string parameter.</param>
        /// <param name="additionalInfo">The fixed length.</param>
        /// <returns>Converted communication data.</returns>
        /// <exception cref="ArgumentNullException">The <paramref name="convertible"/> is null.</exception>
        public String ConvertToCommunicationData(String convertible, UInt32 additionalInfo)
        {
            if (convertible == null)
            {
                throw new ArgumentNullException("convertible");
            }

            // transfers the string to a sequence of UTF-8-coded bytes
            var utf8Bytes = System.Text.Encoding.UTF8.GetBytes(convertible);

            var conv = new OctetStringConverter();
            return conv.ConvertToCommunicationData(utf8Bytes, additionalInfo);
        }

        /// <summary>
        /// Convert communication data into string parameter.
        /// </summary>
        /// <param name="convertible">The communication data.</param>
        /// <param name="additionalInfo">The fixed length.</param>
        /// <returns>Converted string parameter.</returns>
        /// <exception cref="ArgumentNullException">The <paramref name="convertible"/> is null.</exception>
        /// <exception cref="ArgumentException">The <paramref name="convertible"/> length is odd.</exception>
        public String ConvertFromCommunicationData(String convertible, UInt32 additionalInfo)
        {
            if (convertible == null)
            {
                throw new ArgumentNullException("convertible");
            }

            // Each byte is two hex characters, so an odd length cannot be complete.
            if (convertible.Length % 2 == 1)
            {
                throw new ArgumentException(Resources.ConverterInvalidStringCharacters);
            }

            // convert the given string into byte array
            var conv = new OctetStringConverter();
            var utf8Bytes = conv.ConvertFromCommunicationData(convertible, additionalInfo);

            // transfers the result into a string
            // removes the 0 value (according to the IODD specification)
            return System.Text.Encoding.UTF8.GetString(utf8Bytes).TrimEnd('\0').Replace("\0", String.Empty);
        }
    }
}
