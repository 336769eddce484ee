using System;
using System.Globalization;
using BasicComponents.BasicDeviceModel.Datatypes;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Communication.Converters
{
    /// <summary>
    /// Represents converter for time data.
    /// </summary>
    internal sealed class TimeConverter : IConverter<HighGranularityDateTime, UInt16>
    {
        /// <summary>
        /// Times before this date cannot be encoded and are rejected.
        /// </summary>
        private static readonly HighGranularityDateTime DateTimeBoundary = new HighGranularityDateTime(1984, 1, 1, 0, 0, 0, 0);
        /// <summary>
        /// The point where the 32-bit seconds count of 1900 wraps to zero, 2^32 seconds after 1
        /// January 1900.
        /// </summary>
        private static readonly HighGranularityDateTime DateTimeFor2036 = new HighGranularityDateTime(2036, 2, 7, 6, 28, 16, 0);
        private static readonly HighGranularityDateTime DateTimeFor1900 = new HighGranularityDateTime(1900, 1, 1, 0, 0, 0, 0);
        /// <summary>
        /// Convert HighGranularityDateTime parameter into communication data.
        /// </summary>
        /// <param name="convertible">The HighGranularityDateTime parameter.</param>
        /// <param name="additionalInfo">Not used.</param>
        /// <returns>Converted communication data.</returns>
        /// <exception cref="ArgumentNullException">The <paramref name="convertible"/> is null.</exception>
        /// <exception cref="ArgumentOutOfRangeException">The <paramref name="convertible"/> is less than 1.1.1984.</exception>
        public String ConvertToCommunicationData(HighGranularityDateTime convertible, UInt16 additionalInfo)
        {
            if (convertible == null)
            {
                throw new ArgumentNullException("convertible");
            }
            
            if (convertible < DateTimeBoundary)
            {
                throw new ArgumentOutOfRangeException("convertible", convertible, Resources.ConverterInvalidTimeBelow1984Defined);
            }

            // NTP timestamps are represented as a 64-bit unsigned fixed-point number, in seconds relative to 0h on 1 January 1900;
            // dates from the 2036 rollover on are counted from the rollover point.
            var ntpTimestamp = (convertible < DateTimeFor2036) ? (convertible - DateTimeFor1900) : (convertible - DateTimeFor2036);

            var seconds = ntpTimestamp.TotalSeconds;
            var nanoSeconds = (ulong)ntpTimestamp.Nanosecond;

            // Upper 32 bits hold whole seconds and lower 32 bits the fraction of a second in units
            // of 2^-32 s. Example: 0.5 s gives 500000000 * 2^32 / 10^9 = 0x80000000.
            ulong n = seconds * 4294967296ul + nanoSeconds * 4294967296ul / 1000000000ul;
            return String.Format(CultureInfo.InvariantCulture, "{0:X16}", n);
        }

        /// <summary>
        /// Convert communication data into HighGranularityDateTime parameter.
        /// </summary>
        /// <param name="convertible">The communication data.</param>
        /// <param name="additionalInfo">The unused.</param>
        /// <returns>Converted HighGranularityDateTime parameter.</returns>
        /// <exception cref="ArgumentNullException">The <paramref name="convertible"/> is null.</exception>
        /// <exception cref="ArgumentException">The <paramref name="convertible"/> length is not equal to 8 or the <paramref name="convertible"/> contains non-hexadecimal values.</exception>
        public HighGranularityDateTime ConvertFromCommunicationData(String convertible, UInt16 additionalInfo)
        {
            if (convertible == null)
            {
                throw new ArgumentNullException("convertible");
            }
            const int byteCount = 8;
            if (convertible.Length != 2 * byteCount)
            {
                throw new ArgumentException(String.Format(CultureInfo.InvariantCulture, Resources.ConverterInvalidStringLength, byteCount), "convertible");
            }
            UInt64 result;
            if (!UInt64.TryParse(convertible, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out result))
            {
                throw new ArgumentException(Resources.ConverterInvalidStringCharacters, "convertible");
            }

            // NTP timestamps are represented as a 64-bit unsigned fixed-point number, in seconds relative to 0h on 1 January 1900;
            // values below the 1984 boundary are counted from the 2036 rollover point.
            var seconds = result >> 32;
            // Turns the 32-bit fraction back into nanoseconds, rounded; 0x80000000 gives
            // 500000000.
            var nanoSeconds = (Int32)Math.Round(((result & 0xffffffff) * 1000000000ul) / 4294967296d);

            // 2650752000 seconds after 1900 is 1 January 1984; smaller counts are read as after
            // the 2036 rollover, so the readable range is 1984 to about 2104.
            var dateTime = seconds < 2650752000ul ? HighGranularityDateTime.Clone(DateTimeFor2036) : HighGranularityDateTime.Clone(DateTimeFor1900);

            dateTime.AddSecondsAndNanoseconds(seconds, nanoSeconds);

            return dateTime;
        }
    }
}
