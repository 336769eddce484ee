/*
 * Converts unsigned integers to and from fixed-width uppercase hexadecimal strings, with the width
 * chosen from a bit length of 2 to 64. Up to 8 bits gives 2 digits, up to 16 gives 4, up to 32
 * gives 8, and otherwise 16. Values are zero-padded to the full width, and parsing requires
 * exactly that many digits, so encoding and decoding with the same bit length round-trip.
 */
namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Communication.Converters
{
	using System;
	using System.Globalization;

	/// <summary>
	/// Known data type: Unsigned integer.
	/// </summary>
	internal sealed class UnsignedIntegerConverter : IConverter<ulong, ushort>
	{
		/// <summary>
		/// Converts described data type: Unsigned integer into a communication data format.
		/// </summary>
		/// <param name="convertible">Value of the described data type.</param>
		/// <param name="additionalInfo">Bit length (octets).</param>
		/// <returns>Value converted into a communication string format.</returns>
		public string ConvertToCommunicationData(ulong convertible, ushort additionalInfo)
		{
			// IMPLEMENTATION LIMITATION: No support for overflow detection which depend on subindex access.

			if (additionalInfo < 2 || additionalInfo > 64)
			{
				// Bit lengths below 2 or above 64 are rejected in both directions.
				throw new ArgumentException(Resources.ConverterInvalidBitLengthParameterValue, "additionalInfo");
			}
			else if (2 <= additionalInfo && additionalInfo <= 8)
			{
				// Limits come from the containing type, not the exact bit length, so bit length 3
				// still accepts up to 255, and 256 is rejected.
				if (convertible < byte.MinValue || convertible > byte.MaxValue)
				{
					string invalidRange = string.Format(CultureInfo.InvariantCulture, Resources.ConverterInvalidRangeToMatchBitLength, byte.MinValue, byte.MaxValue);
					throw new ArgumentOutOfRangeException("convertible", invalidRange);
				}

				// With 8-bit width, 200 gives "C8" and 5 gives "05".
				return string.Format(CultureInfo.InvariantCulture, "{0:X2}", (byte)convertible);
			}
			else if (9 <= additionalInfo && additionalInfo <= 16)
			{
				// For bit lengths 9 to 16, the limit is 65535, so 65536 is rejected.
				if (convertible < ushort.MinValue || convertible > ushort.MaxValue)
				{
					string invalidRange = string.Format(CultureInfo.InvariantCulture, Resources.ConverterInvalidRangeToMatchBitLength, ushort.MinValue, ushort.MaxValue);
					throw new ArgumentOutOfRangeException("convertible", invalidRange);
				}

				// With 16-bit width, 4096 gives "1000" and 10 gives "000A".
				return string.Format(CultureInfo.InvariantCulture, "{0:X4}", (ushort)convertible);
			}
			else if (17 <= additionalInfo && additionalInfo <= 32)
			{
				if (convertible < uint.MinValue || convertible > uint.MaxValue)
				{
					string invalidRange = string.Format(CultureInfo.InvariantCulture, Resources.ConverterInvalidRangeToMatchBitLength, uint.MinValue, uint.MaxValue);
					throw new ArgumentOutOfRangeException("convertible", invalidRange);
				}

				// With 32-bit width, uint.MaxValue gives "FFFFFFFF".
				return string.Format(CultureInfo.InvariantCulture, "{0:X8}", (uint)convertible);
			}
			else
			{
				if (convertible < ulong.MinValue || convertible > ulong.MaxValue)
				{
					string invalidRange = string.Format(CultureInfo.InvariantCulture, Resources.ConverterInvalidRangeToMatchBitLength, ulong.MinValue, ulong.MaxValue);
					throw new ArgumentOutOfRangeException("convertible", invalidRange);
				}

				// The ulong value is formatted directly as 16 digits, for example 1 gives
				// "0000000000000001".
				return string.Format(CultureInfo.InvariantCulture, "{0:X16}", convertible);
			}
		}

		/// <summary>
		/// Converts a given communication data string in described data type: Unsigned integer.
		/// </summary>
		/// <param name="convertible">String value to convert.</param>
		/// <param name="additionalInfo">Bit length (octets).</param>
		/// <returns>Described data type: Unsigned integer.</returns>
		public ulong ConvertFromCommunicationData(string convertible, ushort additionalInfo)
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
				// The string must have exactly the width's digit count, so for bit length 8, "5"
				// is rejected while "05" is accepted.
				if (convertible.Length != 2)
				{
					throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, Resources.ConverterInvalidStringLength, 2), "convertible");
				}

				byte returnValue;
				// Hex digits parse as an unsigned byte, so "FF" gives 255. Non-hex characters make
				// the parse fail.
				if (!byte.TryParse(convertible, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out returnValue))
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

				ushort returnValue;
				// For 16-bit width, "FFFF" gives 65535.
				if (!ushort.TryParse(convertible, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out returnValue))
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

				uint returnValue;
				// For 32-bit width, "80000000" gives 2147483648, with no sign interpretation.
				if (!uint.TryParse(convertible, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out returnValue))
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

				ulong returnValue;
				// For 64-bit width, "FFFFFFFFFFFFFFFF" gives ulong.MaxValue.
				if (!ulong.TryParse(convertible, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out returnValue))
				{
					throw new ArgumentException(Resources.ConverterInvalidStringCharacters, "convertible");
				}

				return returnValue;
			}
		}
	}
}
