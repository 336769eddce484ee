/*
 * String encodings valued 0 to 4. ISO8859_1 shares 1 with Ascii8Bit, and UTF16BOM shares 3 with
 * Utf16.
 */
using System.Runtime.InteropServices;

namespace BasicComponents.BasicDeviceModel.Parameter
{
	[ComVisible(true)]
	[Guid("E61ED5E7-D250-4d22-AB07-7785A8662D64")]
	public enum ParameterStringEncoding
	{
		Ascii7Bit,
		Ascii8Bit,
		Utf8,
		Utf16,
		Utf32,
		// Other spellings of the members above.
		ISO8859_1 = Ascii8Bit,
		UTF16BOM = Utf16
	}
}
