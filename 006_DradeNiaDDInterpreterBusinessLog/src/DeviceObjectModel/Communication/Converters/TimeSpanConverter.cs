namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Communication.Converters
{
	using System;
	using System.Globalization;

	using BasicComponents.BasicDeviceModel.Datatypes;

	/// <summary>
	/// Known data type: Time span.
	/// </summary>
	internal sealed class TimeSpanConverter : IConverter<HighGranularityTimeSpan, ushort>
	{
		/// <summary>
		/// Converts described data type: Time span into a communication data format.
		/// </summary>
		/// <param name="convertible">Value of the described data type.</param>
		/// <param name="additionalInfo">Bit length (only for signed and unsigned integers or octetstrings; otherwise 0).</param>
		/// <returns>Value converted into a communication string format.</returns>
		public string ConvertToCommunicationData(HighGranularityTimeSpan convertible, ushort additionalInfo)
		{
			// IMPLEMENTATION LIMITATION: No support for overflow detection and bit length restriction.

			if (convertible == null)
			{
				throw new ArgumentNullException("convertible");
			}

			// The wire value is fixed point with 32 fractional bits, so one second is 2^32 units;
			// for example 1 s 500000000 ns becomes 0x0000000180000000.
			const long secondDivisor = 1L << 32; // 2^32 since it's an UInteger32Time
			const long nanoDivisor = 1000000000; // 10^9

			// RESTRICTIONS in spec:
			// * if TimeValueInSec is positive: TimeValueInNanoSec shall be within the range from 0 to 999999999.
			// * if TimeValueInSec is zero: TimeValueInNanoSec can also have negative values.
			// * if TimeValueInSec is negative:
			//   - TimeValueInSec shall count up while TimeValueInNanoSec shall count downwards.
			//   - TimeValueInNanoSec can have only negative values or zero.
			//   - TimeValueInNanoSec shall be within the range from -999999999 (indicates timestamp start) to 0 (indicates start of next second).

			long valueToConvert = Math.Abs(convertible.TotalSeconds) * secondDivisor + Math.Abs(convertible.Nanoseconds) * secondDivisor / nanoDivisor;
			// The sign is applied to the whole magnitude, so a negative value in either part makes
			// the result negative.
			if (convertible.TotalSeconds < 0 || convertible.Nanoseconds < 0)
			{
				valueToConvert = valueToConvert * -1;
			}

			// Negative values are written as 16 digits of two's complement.
			return string.Format(CultureInfo.InvariantCulture, "{0:X16}", valueToConvert);
		}

		/// <summary>
		/// Converts a given communication data string in described data type: Time span.
		/// </summary>
		/// <param name="convertible">String value to convert.</param>
		/// <param name="additionalInfo">Bit length (only for signed and unsigned integers or octetstrings; otherwise 0).</param>
		/// <returns>Described data type: Time span.</returns>
		public HighGranularityTimeSpan ConvertFromCommunicationData(string convertible, ushort additionalInfo)
		{
			if (convertible == null)
			{
				throw new ArgumentNullException("convertible");
			}

			// Exactly 16 hex digits are required so the top digit carries the sign bit of the
			// 64-bit value.
			if (convertible.Length != 16)
			{
				throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, Resources.ConverterInvalidStringLength, 16), "convertible");
			}

			long valueToConvert;
			if (!long.TryParse(convertible, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out valueToConvert))
			{
				throw new ArgumentException(Resources.ConverterInvalidStringCharacters, "convertible");
			}

			bool valueToConvertIsNegative = false;
			// The magnitude is split first and the sign is put back on both parts afterwards, so
			// seconds and nanoseconds always share one sign.
			if (valueToConvert < 0)
			{
				valueToConvert = valueToConvert * -1;
				valueToConvertIsNegative = true;
			}

			long totalSeconds = valueToConvert >> 32;
			// The low 32 bits are a fraction of a second scaled back to nanoseconds; 0x80000000
			// gives 500000000.
			int nanoseconds = (int)Math.Round(((valueToConvert & 0xFFFFFFFFL) * 1000000000) / 4.294967296E+09); // 10^9 / 2^32

			if (valueToConvertIsNegative)
			{
				totalSeconds = totalSeconds * -1;
				nanoseconds = nanoseconds * -1;
			}

			// TimeSpan splits the seconds into days, hours, minutes and seconds; the nanoseconds
			// pass through unchanged.
			TimeSpan timeSpan = TimeSpan.FromSeconds(totalSeconds);
			return new HighGranularityTimeSpan(timeSpan.Days, timeSpan.Hours, timeSpan.Minutes, timeSpan.Seconds, nanoseconds);
		}
	}
}
