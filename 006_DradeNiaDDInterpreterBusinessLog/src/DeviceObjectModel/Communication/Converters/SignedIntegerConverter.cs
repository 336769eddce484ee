/*
 * Converts signed integers to and from fixed-width uppercase hexadecimal strings, with the width
 * chosen from a bit length of 2 to 64. Up to 8 bits gives 2 digits, up to 16 gives 4, up to 32
 * gives 8, and otherwise 16. Negative values are written in two's complement of the chosen width,
 * and parsing uses the same width, so the sign survives the round trip.
 */
namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Communication.Converters
{
	using System;
	using System.Globalization;

	/// <summary>
	/// Known data type: Signed integer.
	/// </summary>
	internal sealed class SignedIntegerConverter : IConverter<long, ushort>
	{
		/// <summary>
		/// Converts described data type: Signed integer into a communication data format.
		/// </summary>
		/// <param name="convertible">Value of the described data type.</param>
		/// <param name="additionalInfo">Bit length (octets).</param>
		/// <returns>Value converted into a communication string format.</returns>
		public string ConvertToCommunicationData(long convertible, ushort additionalInfo)
		{
			// IMPLEMENTATION LIMITATION: No support for overflow detection which depend on subindex access.

			if (additionalInfo < 2 || additionalInfo > 64)
			{
				// Bit lengths below 2 or above 64, for example 1 or 65, are rejected in both
				// directions.
				throw new ArgumentException(Resources.ConverterInvalidBitLengthParameterValue, "additionalInfo");
			}
			else if (2 <= additionalInfo && additionalInfo <= 8)
			{
				// The range is checked against the containing type, not the exact bit length, so
				// bit length 5 still accepts -128 to 127.
				if (convertible < sbyte.MinValue || convertible > sbyte.MaxValue)
				{
					string invalidRange = string.Format(CultureInfo.InvariantCulture, Resources.ConverterInvalidRangeToMatchBitLength, sbyte.MinValue, sbyte.MaxValue);
					throw new ArgumentOutOfRangeException("convertible", invalidRange);
				}

				// The cast to sbyte makes X2 print one byte of two's complement: -1 gives "FF" and
				// 100 gives "64".
				return string.Format(CultureInfo.InvariantCulture, "{0:X2}", (sbyte)convertible);
			}
			else if (9 <= additionalInfo && additionalInfo <= 16)
			{
				if (convertible < short.MinValue || convertible > short.MaxValue)
				{
					string invalidRange = string.Format(CultureInfo.InvariantCulture, Resources.ConverterInvalidRangeToMatchBitLength, short.MinValue, short.MaxValue);
					throw new ArgumentOutOfRangeException("convertible", invalidRange);
				}

				// With 16-bit width, -2 gives "FFFE" and 300 gives "012C".
				return string.Format(CultureInfo.InvariantCulture, "{0:X4}", (short)convertible);
			}
			else if (17 <= additionalInfo && additionalInfo <= 32)
			{
				if (convertible < int.MinValue || convertible > int.MaxValue)
				{
					string invalidRange = string.Format(CultureInfo.InvariantCulture, Resources.ConverterInvalidRangeToMatchBitLength, int.MinValue, int.MaxValue);
					throw new ArgumentOutOfRangeException("convertible", invalidRange);
				}

				// With 32-bit width, -1 gives "FFFFFFFF" and 1 gives "00000001".
				return string.Format(CultureInfo.InvariantCulture, "{0:X8}", (int)convertible);
			}
			else
			{
				if (convertible < long.MinValue || convertible > long.MaxValue)
				{
					string invalidRange = string.Format(CultureInfo.InvariantCulture, Resources.ConverterInvalidRangeToMatchBitLength, long.MinValue, long.MaxValue);
					throw new ArgumentOutOfRangeException("convertible", invalidRange);
				}

				// The long value is formatted directly as 16 digits, for example 255 gives
				// "00000000000000FF".
				return string.Format(CultureInfo.InvariantCulture, "{0:X16}", convertible);
			}
		}

		/// <summary>
		/// Converts a given communication data string in described data type: Signed integer.
		/// </summary>
		/// <param name="convertible">String value to convert.</param>
		/// <param name="additionalInfo">Bit length (octets).</param>
		/// <returns>Described data type: Signed integer.</returns>
		public long ConvertFromCommunicationData(string convertible, ushort additionalInfo)
		{
			if (convertible == null)
			{
				// A null string is rejected before the bit length is examined.
				throw new ArgumentNullException("convertible");
			}

			if (additionalInfo < 2 || additionalInfo > 64)
			{
				throw new ArgumentException(Resources.ConverterInvalidBitLengthParameterValue, "additionalInfo");
			}
			else if (2 <= additionalInfo && additionalInfo <= 8)
			{
				// The string must have exactly the width's digit count, so for bit length 8, "F"
				// is rejected while "0F" is accepted.
				if (convertible.Length != 2)
				{
					throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, Resources.ConverterInvalidStringLength, 2), "convertible");
				}

				sbyte returnValue;
				// Parsing into sbyte reads the hex as two's complement: "7F" gives 127 and "80"
				// gives -128. Non-hex characters make the parse fail.
				if (!sbyte.TryParse(convertible, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out returnValue))
				{
					throw new ArgumentException(Resources.ConverterInvalidStringCharacters, "convertible");
				}

				return returnValue;
			}
			else if (9 <= additionalInfo && additionalInfo <= 16)
			{
				if (convertible.Length != 4)
				{
					throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, Resources.ConverterInvalidStringLength, 4), "convertible");
				}

				short returnValue;
				// For 16-bit width, "FFFE" gives -2.
				if (!short.TryParse(convertible, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out returnValue))
				{
					throw new ArgumentException(Resources.ConverterInvalidStringCharacters, "convertible");
				}

				return returnValue;
			}
			else if (17 <= additionalInfo && additionalInfo <= 32)
			{
				if (convertible.Length != 8)
				{
					throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, Resources.ConverterInvalidStringLength, 8), "convertible");
				}

				int returnValue;
				// For 32-bit width, "80000000" gives int.MinValue, which is then widened to long.
				if (!int.TryParse(convertible, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out returnValue))
				{
					throw new ArgumentException(Resources.ConverterInvalidStringCharacters, "convertible");
				}

				return returnValue;
			}
			else
			{
				if (convertible.Length != 16)
				{
					throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, Resources.ConverterInvalidStringLength, 16), "convertible");
				}

				long returnValue;
				// For 64-bit width, "FFFFFFFFFFFFFFFF" gives -1.
				if (!long.TryParse(convertible, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out returnValue))
				{
					throw new ArgumentException(Resources.ConverterInvalidStringCharacters, "convertible");
				}

				return returnValue;
			}
		}
	}
}
