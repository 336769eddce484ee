/*
 * Packs a sequence of typed array elements into one hex-coded bit stream and unpacks it again,
 * using each element's IArrayElement descriptor to decide the width and encoding of its slot.
 * Writing turns each value into a most-significant-bit-first bit array through a type-specific
 * FillBitArrayFrom helper. It concatenates those arrays in element order, left-pads with zero bits
 * to whole bytes and hex-encodes the result through OctetStringConverter. Reading decodes the hex
 * into bits and cuts each element's slot counting back from the end of the stream. It then widens
 * the slot to whole bytes with ConvertBitsIntoString and hands the resulting hex to the scalar
 * converter for that type. GetBytesAsBooleanArray and GetBooleansAsByteArray are exact inverses
 * for whole bytes and carry all bit-level traffic between the two forms.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using BasicComponents.BasicDeviceModel.Datatypes;
using BasicComponents.BasicDeviceModel.Parameter;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter;

using Resources = DradeNia.DDInterpreter.BusinessLogic.Resources;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Communication.Converters
{
    /// <summary>
    /// Converter for Array data of Process Data Set.
    /// </summary>
    ///<remarks>This conversion between a data type and a communication data.</remarks>
    internal sealed class ArrayConverter : IConverter<object[], IArrayElement[]>
    {
        /// <summary>
        /// Converts the specified communication data into the array data.
        /// </summary>
        /// <param name="convertible">The Communication data.</param>
        /// <param name="additionalInfo">The array element information list.</param>
        /// <returns>The array.</returns>
        /// <exception cref="System.ArgumentNullException">The parameter <paramref name="convertible"/> is a null reference.</exception>
        /// <exception cref="System.ArgumentNullException">The parameter <paramref name="additionalInfo"/> is a null reference.</exception>
        /// <exception cref="System.ArgumentOutOfRangeException">The parameter <paramref name="additionalInfo"/> is empty.</exception>
        /// <exception cref="System.ArgumentException">Invalid string passed as a parameter.</exception>
        public Object[] ConvertFromCommunicationData(string convertible, IArrayElement[] additionalInfo)
        {
            if (convertible == null)
            {
                throw new ArgumentNullException(paramName: "convertible");
            }

            if (additionalInfo == null)
            {
                throw new ArgumentNullException(paramName: "additionalInfo");
            }

            // Convert hexadecimal string to bool array.
            var octetStringConverter = new OctetStringConverter();
            // OctetStringConverter parses every two hex characters into one byte, ignoring the 0
            // length argument, and throws ArgumentException on an odd-length string or non-hex
            // characters. The bytes are then spread most significant bit first, so "A5" becomes
            // 1,0,1,0,0,1,0,1.
            bool[] stringData = GetBytesAsBooleanArray(octetStringConverter.ConvertFromCommunicationData(convertible, 0));
            // length is the total bit count, and every slot offset below is measured back from it.
            // Any zero padding the writer put in front is therefore never read.
            int length = stringData.Length;

            // The number of results follows additionalInfo, not the data. An empty descriptor
            // array skips the loop and yields an empty result.
            int count = additionalInfo.Length;
            Object[] objects = new object[count];
            for (int i = 0; i < count; i++)
            {
                IArrayElement arrayElement = additionalInfo[i];
                // The descriptor must also implement IType; one that does not throws
                // InvalidCastException here rather than a converter error.
                var arrayItem = (IType)arrayElement;
                var dataType = arrayItem.Datatype;

                long initiallocation;
                switch (dataType)
                {
                    // The default label is written first, but as in any C# switch it is only taken
                    // for Datatype values without a case of their own. Those values are reported
                    // against additionalInfo.
                    default:
                        string errorMessage = string.Format(CultureInfo.CurrentCulture, Resources.ConverterUnknownDataType, dataType);
                        throw new ArgumentOutOfRangeException(paramName: "additionalInfo", message: errorMessage);
                    // Void and Reference have no bit layout in this converter and throw
                    // NotSupportedException.
                    case DataType.Void:
                    case DataType.Reference:
                        throw new NotSupportedException();
                    case DataType.Integer:
                        // The descriptor is cast to IIntegerType for the width and later to
                        // IntegerType for extraction, so both casts must hold.
                        var intArrayItem = (IIntegerType)arrayItem;

                        // In IO-Link BitLength is specified for defining also negative value.
                        ushort bitsCount = intArrayItem.BitLength;
                        bool[] intBitsArray = new bool[bitsCount];

                        // The slot start is length - (count - i) * bitsCount, so slots lie end to
                        // end and are right-aligned to the stream, with each element assumed to
                        // have this width. Example: three 8-bit elements in "0A0B0C" (24 bits)
                        // start at bits 0, 8 and 16.
                        initiallocation = length + ((i - count) * bitsCount);
                        // Array.Copy sits outside the try. A stream too short for the slots, which
                        // gives a negative start, surfaces as Array.Copy's own range exception
                        // instead of the converter message below.
                        System.Array.Copy(stringData, initiallocation, intBitsArray, 0, bitsCount);

                        try
                        {
                            // The extractor sign-extends the slot to 1, 2, 4 or 8 bytes before
                            // parsing. Only an IndexOutOfRangeException from that chain is
                            // translated into the converter's ArgumentOutOfRangeException; other
                            // exceptions pass through unchanged.
                            objects[i] = ExtractIntegerArrayElementValue((IntegerType)arrayElement, intBitsArray);
                        }
                        catch (IndexOutOfRangeException)
                        {
                            throw new ArgumentOutOfRangeException(paramName: "convertible", message: Resources.ConverterInvalidDataType);
                        }

                        break;
                    case DataType.UInteger:
                        var uIntArrayItem = (IUIntegerType)arrayItem;

                        // Unsigned slots follow the same placement rule as Integer, but their bits
                        // are later zero-extended rather than sign-extended.
                        bitsCount = uIntArrayItem.BitLength;
                        bool[] uIntBitsArray = new bool[bitsCount];

                        initiallocation = length + ((i - count) * bitsCount);
                        System.Array.Copy(stringData, initiallocation, uIntBitsArray, 0, bitsCount);

                        try
                        {
                            objects[i] = ExtractUIntegerArrayElementValue((UIntegerType)arrayElement, uIntBitsArray);
                        }
                        catch (IndexOutOfRangeException)
                        {
                            throw new ArgumentOutOfRangeException(paramName: "convertible", message: Resources.ConverterInvalidDataType);
                        }

                        break;
                    case DataType.Float:
                        // Float slots are fixed at 32 bits whatever the descriptor says, which
                        // matches the 8 hex digits FloatConverter demands.
                        const ushort FloatArrayElementBitsCount = 32;
                        bitsCount = FloatArrayElementBitsCount;
                        bool[] floatBytesArray = new bool[bitsCount];

                        initiallocation = length + ((i - count) * bitsCount);
                        System.Array.Copy(stringData, initiallocation, floatBytesArray, 0, bitsCount);

                        try
                        {
                            objects[i] = ExtractFloatArrayElementValue(floatBytesArray);
                        }
                        catch (IndexOutOfRangeException)
                        {
                            throw new ArgumentOutOfRangeException(paramName: "convertible", message: Resources.ConverterInvalidDataType);
                        }

                        break;
                    case DataType.Bool:
                        const ushort BooleanArrayElementBitsCount = 1; // 1 bool - 1 bit
                        bitsCount = BooleanArrayElementBitsCount;
                        bool[] boolenBytesArray = new bool[bitsCount];

                        // A Bool takes exactly one bit, so its position is simply length - (count
                        // - i). With "05" (00000101) and three elements, the elements sit at bits
                        // 5, 6 and 7 and read true, false, true.
                        initiallocation = length + (i - count);
                        System.Array.Copy(stringData, initiallocation, boolenBytesArray, 0, 1);

                        try
                        {
                            // The single bit is copied into all eight bits of a byte, giving "FF"
                            // or "00", which BooleanConverter maps back to true or false.
                            objects[i] = ExtractBooleanArrayElementValue(boolenBytesArray);
                        }
                        catch (IndexOutOfRangeException)
                        {
                            throw new ArgumentOutOfRangeException(paramName: "convertible", message: Resources.ConverterInvalidDataType);
                        }

                        break;
                    case DataType.OctetString:
                        var octetStringItem = (IOctetStringType)arrayItem;

                        // FixedLength is uint, so the int factor (i - count) below is promoted to
                        // long. The start offset therefore stays signed and negative factors still
                        // count back from the end.
                        uint octetBitsCount = octetStringItem.FixedLength * 8; // One byte has 8 bits
                        bool[] octetBytesArray = new bool[octetBitsCount];

                        initiallocation = length + ((i - count) * octetBitsCount);
                        // Convert.ToInt64 selects the long-typed Array.Copy overload, matching the
                        // long start offset.
                        System.Array.Copy(stringData, initiallocation, octetBytesArray, 0, Convert.ToInt64(octetBitsCount));

                        try
                        {
                            objects[i] = ExtractOctetStringArrayElementValue((OctetStringType)arrayElement, octetBytesArray);
                        }
                        catch (IndexOutOfRangeException)
                        {
                            throw new ArgumentOutOfRangeException(paramName: "convertible", message: Resources.ConverterInvalidDataType);
                        }

                        break;
                    case DataType.String:
                        var stringItem = (IStringType)arrayItem;

                        // String slots are FixedLength bytes of 8 bits each with no length prefix,
                        // so the full fixed width is read every time.
                        uint stringBitsCount = stringItem.FixedLength * 8; // One character has 8 bits
                        bool[] stringBytesArray = new bool[stringBitsCount];

                        initiallocation = length + ((i - count) * stringBitsCount);
                        System.Array.Copy(stringData, initiallocation, stringBytesArray, 0, Convert.ToInt64(stringBitsCount));

                        try
                        {
                            objects[i] = ExtractStringArrayElementValue((StringType)arrayElement, stringBytesArray);
                        }
                        catch (IndexOutOfRangeException)
                        {
                            throw new ArgumentOutOfRangeException(paramName: "convertible", message: Resources.ConverterInvalidDataType);
                        }

                        break;
                    case DataType.Time:
                        // Time and TimeSpan slots are fixed 64-bit (8-byte) fields, independent of
                        // the descriptor.
                        const ushort TimeArrayElementBitsCount = 64;
                        bitsCount = TimeArrayElementBitsCount;
                        bool[] timeBytesArray = new bool[bitsCount];

                        initiallocation = length + ((i - count) * bitsCount);
                        System.Array.Copy(stringData, initiallocation, timeBytesArray, 0, bitsCount);

                        try
                        {
                            objects[i] = ExtractTimeArrayElementValue(timeBytesArray);
                        }
                        catch (IndexOutOfRangeException)
                        {
                            throw new ArgumentOutOfRangeException(paramName: "convertible", message: Resources.ConverterInvalidDataType);
                        }

                        break;
                    case DataType.TimeSpan:
                        const ushort TimeSpanArrayElementBitsCount = 64;
                        bitsCount = TimeSpanArrayElementBitsCount;
                        bool[] timeSpanBytesArray = new bool[bitsCount];

                        initiallocation = length + ((i - count) * bitsCount);
                        System.Array.Copy(stringData, initiallocation, timeSpanBytesArray, 0, bitsCount);

                        try
                        {
                            objects[i] = ExtractTimeSpanArrayElementValue(timeSpanBytesArray);
                        }
                        catch (IndexOutOfRangeException)
                        {
                            throw new ArgumentOutOfRangeException(paramName: "convertible", message: Resources.ConverterInvalidDataType);
                        }

                        break;
                }
            }

            // Each result is boxed as its extractor's concrete type: long, ulong, float, bool,
            // byte[], string, HighGranularityDateTime or HighGranularityTimeSpan.
            return objects;
        }

        /// <summary>
        /// Converts the specified array data into the communication data.
        /// </summary>
        /// <param name="convertible">The array data.</param>
        /// <param name="additionalInfo">The array element information list.</param>
        /// <returns>The Communication data.</returns>
        /// <exception cref="System.NotSupportedException">The parameter <paramref name="convertible"/> is not a convertible type.</exception>
        /// <exception cref="System.ArgumentNullException">The parameter <paramref name="convertible"/> is a null reference.</exception>
        /// <exception cref="System.ArgumentNullException">The parameter <paramref name="additionalInfo"/> is a null reference.</exception>
        /// <exception cref="System.ArgumentOutOfRangeException">The parameter <paramref name="additionalInfo"/> is empty.</exception>
        /// <exception cref="System.ArgumentException">Invalid string passed as a parameter.</exception>
        public string ConvertToCommunicationData(Object[] convertible, IArrayElement[] additionalInfo)
        {
            if (convertible == null)
            {
                throw new ArgumentNullException(paramName: "convertible");
            }

            if (additionalInfo == null)
            {
                throw new ArgumentNullException(paramName: "additionalInfo");
            }

            // Values and descriptors are paired by index, so both arrays must be equally long. A
            // mismatch is reported before anything is converted.
            int count = convertible.Length;

            if (count != additionalInfo.Length)
            {
                throw new ArgumentOutOfRangeException(paramName: "additionalInfo", message: Resources.ConverterInvalidObjectsLengths);
            }

            // allBits collects every element's bits in element order, first element first. This is
            // the order the reader expects, since it counts slots back from the end.
            var allBits = new List<bool>();
            for (int i = 0; i < count; i++)
            {
                Object convertibleObject = convertible[i];
                IArrayElement arrayElement = additionalInfo[i];
                // Only the descriptor's Datatype picks the branch; the value's runtime type is
                // then checked against it.
                var dataType = ((IType)arrayElement).Datatype;

                bool[] bits;
                switch (dataType)
                {
                    default:
                        string errorMessage = string.Format(CultureInfo.CurrentCulture, Resources.ConverterUnknownDataType, dataType);
                        throw new ArgumentOutOfRangeException(paramName: "additionalInfo", message: errorMessage);
                    case DataType.Void:
                    case DataType.Reference:
                        throw new NotSupportedException();
                    case DataType.Integer:
                        // Only the signed CLR integer types are accepted. A byte, a ushort or a
                        // null value fails this check even when the number would fit.
                        if (!(convertibleObject is sbyte || convertibleObject is Int16 || convertibleObject is Int32 || convertibleObject is Int64))
                        {
                            throw new ArgumentOutOfRangeException(paramName: "convertible", message: Resources.ConverterInvalidDataType);
                        }

                        // Widening to Int64 keeps the sign, so the fill helper can truncate to
                        // BitLength in two's complement.
                        Int64 int64ToConvert = Convert.ToInt64(convertibleObject, CultureInfo.InvariantCulture);

                        bits = FillBitArrayFromIntegerArrayElementValue((IntegerType)arrayElement, int64ToConvert);
                        break;
                    case DataType.UInteger:
                        // Mirrors the Integer check with the unsigned types only, so an sbyte or
                        // an int is rejected even if it is non-negative.
                        if (!(convertibleObject is byte || convertibleObject is UInt16 || convertibleObject is UInt32 || convertibleObject is UInt64))
                        {
                            throw new ArgumentOutOfRangeException(paramName: "convertible", message: Resources.ConverterInvalidDataType);
                        }

                        UInt64 uInt64ToConvert = Convert.ToUInt64(convertibleObject, CultureInfo.InvariantCulture);

                        bits = FillBitArrayFromUIntegerArrayElementValue((UIntegerType)arrayElement, uInt64ToConvert);
                        break;
                    case DataType.Float:
                        // The value must be boxed as float; a double such as 1.5 (not 1.5f) is
                        // rejected.
                        if (!(convertibleObject is float))
                        {
                            throw new ArgumentOutOfRangeException(paramName: "convertible", message: Resources.ConverterInvalidDataType);
                        }

                        var floatToConvert = (float)convertibleObject;

                        bits = FillBitArrayFromFloatArrayElementValue(floatToConvert);
                        break;
                    case DataType.Bool:
                        if (!(convertibleObject is bool))
                        {
                            throw new ArgumentOutOfRangeException(paramName: "convertible", message: Resources.ConverterInvalidDataType);
                        }

                        var booleanToConvert = (bool)convertibleObject;

                        bits = FillBitArrayFromBooleanArrayElementValue(booleanToConvert);
                        break;
                    case DataType.OctetString:
                        // as gives null both for a null value and for a value of another type, and
                        // both are reported as an invalid data type.
                        var byteArrayToConvert = convertibleObject as byte[];
                        if (byteArrayToConvert == null)
                        {
                            throw new ArgumentOutOfRangeException(paramName: "convertible", message: Resources.ConverterInvalidDataType);
                        }

                        bits = FillBitArrayFromOctetStringArrayElementValue((OctetStringType)arrayElement, byteArrayToConvert);
                        break;
                    case DataType.String:
                        var stringToConvert = convertibleObject as string;
                        if (stringToConvert == null)
                        {
                            throw new ArgumentOutOfRangeException(paramName: "convertible", message: Resources.ConverterInvalidDataType);
                        }

                        bits = FillBitArrayFromStringArrayElementValue((StringType)arrayElement, stringToConvert);
                        break;
                    case DataType.Time:
                        // Time values must be HighGranularityDateTime instances; anything else,
                        // including null, is rejected here.
                        var timeToConvert = convertibleObject as HighGranularityDateTime;
                        if (timeToConvert == null)
                        {
                            throw new ArgumentOutOfRangeException(paramName: "convertible", message: Resources.ConverterInvalidDataType);
                        }

                        bits = FillBitArrayFromTimeArrayElementValue((TimeType)arrayElement, timeToConvert);
                        break;
                    case DataType.TimeSpan:
                        var timeSpanToConvert = convertibleObject as HighGranularityTimeSpan;
                        if (timeSpanToConvert == null)
                        {
                            throw new ArgumentOutOfRangeException(paramName: "convertible", message: Resources.ConverterInvalidDataType);
                        }

                        bits = FillBitArrayFromTimeSpanArrayElementValue((TimeSpanType)arrayElement, timeSpanToConvert);
                        break;
                }

                foreach (bool bit in bits)
                {
                    allBits.Add(bit);
                }
            }

            // Padding goes in front. For example, the three bools true, false, true give 3 bits
            // and a remainder of 3, so 5 zeros are inserted at index 0, producing 00000101 and the
            // text "05". The reader relies on this because it aligns slots to the end of the
            // stream.
            int externReminder = allBits.Count % 8;
            if (externReminder != 0)
            {
                for (int i = 0, filler = 8 - externReminder; i < filler; i++)
                {
                    allBits.Insert(0, item: false);
                }
            }

            // allBits now holds a whole number of bytes, so GetBooleansAsByteArray never has to
            // zero-fill a partial group here.
            var byteArray = GetBooleansAsByteArray(allBits.ToArray());
            var octetStringConverter = new OctetStringConverter();

            // Passing the array's own length makes OctetStringConverter emit exactly two uppercase
            // hex digits per byte, with no truncation and no trailing "00" pairs.
            return octetStringConverter.ConvertToCommunicationData(byteArray, (uint)byteArray.Length);
        }

        /// <summary>
        /// Convert bits array into a string.
        /// </summary>
        /// <param name="bitArray">The array of the bits.</param>
        /// <param name="numberOfBits">The number of bits in the array.</param>
        /// <param name="numberOfBytes">The number of bytes.</param>
        /// <param name="correctSign">Flag that indicates whether is required to do correction for the integer value.</param>
        /// <returns>Result string.</returns>
        private static string ConvertBitsIntoString(bool[] bitArray, uint numberOfBits, uint numberOfBytes, bool correctSign)
        {
            // The first numberOfBits entries are copied. A shorter bitArray raises
            // IndexOutOfRangeException, which is the one exception the callers in
            // ConvertFromCommunicationData translate.
            bool[] bitInImpactArray = new bool[numberOfBits];
            for (int i = 0; i < numberOfBits; i++)
            {
                bitInImpactArray[i] = bitArray[i];
            }

            bool[] bitNotInImpactArray = new bool[numberOfBytes * 8];
            // length is the number of leading bits needed to fill numberOfBytes whole bytes, and
            // the slot is right-aligned after them. If numberOfBits exceeds numberOfBytes * 8 this
            // goes negative and CopyTo throws.
            int length = bitNotInImpactArray.Length - bitInImpactArray.Length;
            bitInImpactArray.CopyTo(bitNotInImpactArray, length);

            // With correctSign the leading bits copy the slot's first (most significant) bit,
            // which is two's-complement sign extension. A 12-bit slot of all ones in 2 bytes
            // becomes 0xFFFF, and 0x800 becomes 0xF800. Without it the leading bits stay false,
            // which is zero extension.
            if (correctSign)
            {
                for (int i = 0; i < length; i++)
                {
                    bitNotInImpactArray[i] = bitInImpactArray[0];
                }
            }

            bitInImpactArray = bitNotInImpactArray;

            // Convert bits back to a string.
            var byteArray = GetBooleansAsByteArray(bitInImpactArray);

            var octetStringConverter = new OctetStringConverter();

            // numberOfBytes equals the byte array's length, so the output is exactly 2 *
            // numberOfBytes hex digits. That is the width BooleanConverter and FloatConverter
            // insist on.
            return octetStringConverter.ConvertToCommunicationData(byteArray, numberOfBytes);
        }

        /// <summary>
        /// Extracts the boolean array element value.
        /// </summary>
        /// <param name="bitArray">The array of the short integer bits.</param>
        /// <returns>The value.</returns>
        private static Boolean ExtractBooleanArrayElementValue(bool[] bitArray)
        {
            // correctSign true replicates the single bit across the byte, so a set bit yields "FF"
            // and a clear bit "00". BooleanConverter accepts exactly two hex digits and treats any
            // non-zero byte as true.
            string value = ConvertBitsIntoString(bitArray, numberOfBits: 1, numberOfBytes: 1, correctSign: true);

            var booleanConverter = new BooleanConverter();

            return booleanConverter.ConvertFromCommunicationData(value, 1);
        }

        /// <summary>
        /// Extracts the float array element value.
        /// </summary>
        /// <param name="bitArray">The array of the short integer bits.</param>
        /// <returns>The value.</returns>
        private static float ExtractFloatArrayElementValue(bool[] bitArray)
        {
            // No sign correction is applied because the 32 bits already fill 4 bytes exactly.
            // FloatConverter swaps the four bytes before BitConverter.ToSingle, so this hex is
            // read most significant byte first.
            string hexBits = ConvertBitsIntoString(bitArray, numberOfBits: 32, numberOfBytes: 4, correctSign: false);

            var floatConverter = new FloatConverter();

            return floatConverter.ConvertFromCommunicationData(hexBits, 4);
        }

        /// <summary>
        /// Extracts the specified array element value.
        /// </summary>
        /// <param name="integerParameter">The integer array element.</param>
        /// <param name="bitArray">The array of the short integer bits.</param>
        /// <returns>The value.</returns>
        private static Int64 ExtractIntegerArrayElementValue(IntegerParameter integerParameter, bool[] bitArray)
        {
            ushort bitsCount = integerParameter.BitLength;
            int numberOfBytes = 0;
            // The storage width is the smallest of 1, 2, 4 or 8 bytes that holds BitLength bits:
            // 12 bits gives 2 bytes, 20 gives 4 and 40 gives 8. A BitLength of 1 or above 64
            // leaves numberOfBytes at 0, so ConvertBitsIntoString cannot fit the bits and throws.
            if (2 <= bitsCount && bitsCount <= 8)
            {
                numberOfBytes = 1;
            }
            else if (9 <= bitsCount && bitsCount <= 16)
            {
                numberOfBytes = 2;
            }
            else if (17 <= bitsCount && bitsCount <= 32)
            {
                numberOfBytes = 4;
            }
            else if (33 <= bitsCount && bitsCount <= 64)
            {
                numberOfBytes = 8;
            }

            // Sign extension fills the unused high bits, so a 12-bit -1 reaches
            // SignedIntegerConverter as "FFFF". BitLength is passed on as its additional
            // information.
            string value = ConvertBitsIntoString(bitArray, bitsCount, (uint)numberOfBytes, true);

            var signedIntegerConverter = new SignedIntegerConverter();

            return signedIntegerConverter.ConvertFromCommunicationData(value, bitsCount);
        }

        /// <summary>
        /// Extracts the specified array element value.
        /// </summary>
        /// <param name="stringType">The octet string array element.</param>
        /// <param name="bitArray">The array of the short integer bits.</param>
        /// <returns>The value.</returns>
        private static Byte[] ExtractOctetStringArrayElementValue(IOctetStringType stringType, bool[] bitArray)
        {
            uint bytesCount = stringType.FixedLength;
            uint bitsCount = bytesCount * 8; // One byte has 8 bits
            // An octet string slot is exactly FixedLength whole bytes, so ConvertBitsIntoString
            // adds no padding and the hex holds 2 * FixedLength digits.
            string value = ConvertBitsIntoString(bitArray, bitsCount, bytesCount, false);

            var octetStringConverter = new OctetStringConverter();

            // The length argument is not consulted by OctetStringConverter's parsing; every hex
            // pair becomes one byte.
            return octetStringConverter.ConvertFromCommunicationData(value, bytesCount);
        }

        /// <summary>
        /// Extracts the specified array element value.
        /// </summary>
        /// <param name="stringType">The string array element.</param>
        /// <param name="bitArray">The array of the short integer bits.</param>
        /// <returns>The value.</returns>
        private static String ExtractStringArrayElementValue(IStringType stringType, bool[] bitArray)
        {
            uint bytesCount = stringType.FixedLength;
            uint bitsCount = bytesCount * 8; // One character has 8 bits
            // Uses the same fixed-width layout as octet strings, and StringConverter decodes the
            // bytes into text.
            string value = ConvertBitsIntoString(bitArray, bitsCount, bytesCount, false);

            var stringConverter = new StringConverter();

            return stringConverter.ConvertFromCommunicationData(value, bytesCount);
        }

        /// <summary>
        /// Extracts the specified array element value.
        /// </summary>
        /// <param name="bitArray">The array of the short integer bits.</param>
        /// <returns>The value.</returns>
        private static HighGranularityDateTime ExtractTimeArrayElementValue(bool[] bitArray)
        {
            // Time values always take 64 bits in 8 bytes, so neither padding nor sign handling
            // applies.
            string value = ConvertBitsIntoString(bitArray, 64, 8, false);

            var timeConverter = new TimeConverter();

            return timeConverter.ConvertFromCommunicationData(value, 8);
        }

        /// <summary>
        /// Extracts the specified array element value.
        /// </summary>
        /// <param name="bitArray">The array of the short integer bits.</param>
        /// <returns>The value.</returns>
        private static HighGranularityTimeSpan ExtractTimeSpanArrayElementValue(bool[] bitArray)
        {
            // Same 64-bit, 8-byte layout as Time, decoded by TimeSpanConverter.
            string value = ConvertBitsIntoString(bitArray, 64, 8, false);

            var timeSpanConverter = new TimeSpanConverter();

            return timeSpanConverter.ConvertFromCommunicationData(value, 8);
        }

        /// <summary>
        /// Extracts the specified array element value.
        /// </summary>
        /// <param name="integerParameter">The integer array element.</param>
        /// <param name="bitArray">The array of the short integer bits.</param>
        /// <returns>The value.</returns>
        private static UInt64 ExtractUIntegerArrayElementValue(IntegerParameter integerParameter, bool[] bitArray)
        {
            ushort bitsCount = integerParameter.BitLength;
            int numberOfBytes = 0;
            // Uses the same byte-width table as ExtractIntegerArrayElementValue. The difference is
            // correctSign false below, so a 12-bit slot of all ones becomes "0FFF" (4095) instead
            // of "FFFF".
            if (2 <= bitsCount && bitsCount <= 8)
            {
                numberOfBytes = 1;
            }
            else if (9 <= bitsCount && bitsCount <= 16)
            {
                numberOfBytes = 2;
            }
            else if (17 <= bitsCount && bitsCount <= 32)
            {
                numberOfBytes = 4;
            }
            else if (33 <= bitsCount && bitsCount <= 64)
            {
                numberOfBytes = 8;
            }

            string value = ConvertBitsIntoString(bitArray, bitsCount, (uint)numberOfBytes, false);

            var unsignedIntegerConverter = new UnsignedIntegerConverter();

            return unsignedIntegerConverter.ConvertFromCommunicationData(value, bitsCount);
        }

        /// <summary>
        /// Fills the Bit Array from the value of boolean array element.
        /// </summary>
        /// <param name="convertibleObject">The value to convert.</param>
        /// <returns>The bits array.</returns>
        private static bool[] FillBitArrayFromBooleanArrayElementValue(bool convertibleObject)
        {
            // A Bool contributes exactly one bit, so consecutive Bool elements share bytes in the
            // packed stream.
            return new bool[] { convertibleObject };
        }

        /// <summary>
        /// Fills the Bit Array from the value of float array element.
        /// </summary>
        /// <param name="convertibleObject">The value to convert.</param>
        /// <returns>The bits array.</returns>
        private static bool[] FillBitArrayFromFloatArrayElementValue(float convertibleObject)
        {
            var floatConverter = new FloatConverter();
            // FloatConverter writes the four IEEE 754 bytes most significant first as 8 hex
            // digits. The length 8 passed next is not consulted by the parsing, which yields 4
            // bytes and therefore 32 bits.
            string hexBits = floatConverter.ConvertToCommunicationData(convertibleObject, 4);

            var octetStringConverter = new OctetStringConverter();

            return GetBytesAsBooleanArray(octetStringConverter.ConvertFromCommunicationData(hexBits, 8));
        }

        /// <summary>
        /// Fills the Bit Array from the value of integer array element.
        /// </summary>
        /// <param name="arrayElement">The array element.</param>
        /// <param name="convertibleObject">The value to convert.</param>
        /// <returns>The bits array.</returns>
        private static bool[] FillBitArrayFromIntegerArrayElementValue(IntegerParameter arrayElement, Int64 convertibleObject)
        {
            ushort bitsCount = arrayElement.BitLength;

            // moves is the number of high bits of the 64-bit value that lie outside the slot.
            // BitLength 64 gives 0 and leaves the value unchanged.
            int moves = 64 - arrayElement.BitLength;

            // Shifting left and then arithmetically right keeps the low BitLength bits and copies
            // bit BitLength-1 into all higher bits. Out-of-range values wrap without error:
            // BitLength 8 and value 200 give -56, whose low byte is still 11001000.
            Int64 numberToConvert = Convert.ToInt64((convertibleObject << moves) >> moves);

            // BitConverter.GetBytes returns the bytes in machine order. FlipBytes treats bytes[0]
            // as least significant, picks the low 1, 2, 4 or 8 bytes and reverses them so the most
            // significant comes first.
            byte[] bytesArray = BitConverter.GetBytes(numberToConvert);
            bool[] bitInExternArray = GetBytesAsBooleanArray(FlipBytes(bytesArray, bitsCount));

            bool[] bitInIntArray = new bool[bitsCount];
            // Only the trailing BitLength bits are kept. For BitLength 12 and -1, the flipped
            // bytes FF FF give 16 ones and the last 12 are returned.
            System.Array.Copy(bitInExternArray, bitInExternArray.Length - bitsCount, bitInIntArray, 0, bitsCount);

            return bitInIntArray;
        }

        /// <summary>
        /// Fills the Bit Array from the value of octet string array element.
        /// </summary>
        /// <param name="arrayElement">The array element.</param>
        /// <param name="convertibleObject">The value to convert.</param>
        /// <returns>The bits array.</returns>
        private static bool[] FillBitArrayFromOctetStringArrayElementValue(BinaryDataParameter arrayElement, byte[] convertibleObject)
        {
            if (arrayElement == null)
            {
                throw new ArgumentNullException(paramName: "arrayElement");
            }

            if (convertibleObject == null)
            {
                throw new ArgumentNullException(paramName: "convertibleObject");
            }

            var convertedObject = GetBytesAsBooleanArray(convertibleObject);
            var bits = new List<bool>();
            // The slot width comes from the descriptor's Length, not from the value. Shorter input
            // is padded with zero bits at the end and longer input is cut, so Length 3 and {0xAB}
            // give the bytes AB 00 00.
            uint numberOfBits = arrayElement.Length * 8; // One byte has 8 bits

            for (int i = 0; i < numberOfBits; i++)
            {
                if (i >= convertedObject.Length)
                {
                    // Add zero bit.
                    bits.Add(false);
                }
                else
                {
                    bits.Add(convertedObject[i]);
                }
            }

            return bits.ToArray();
        }

        /// <summary>
        /// Fills the Bit Array from the value of string array element.
        /// </summary>
        /// <param name="arrayElement">The array element.</param>
        /// <param name="convertibleObject">The value to convert.</param>
        /// <returns>The bits array.</returns>
        private static bool[] FillBitArrayFromStringArrayElementValue(IStringType arrayElement, string convertibleObject)
        {
            if (arrayElement == null)
            {
                throw new ArgumentNullException(paramName: "arrayElement");
            }

            if (convertibleObject == null)
            {
                throw new ArgumentNullException(paramName: "convertibleObject");
            }

            uint bytesCount = arrayElement.FixedLength;

            var stringConverter = new StringConverter();
            // StringConverter turns the text into hex for FixedLength bytes. The bit count
            // returned is eight per hex pair it produced, since OctetStringConverter parses every
            // pair it is given.
            string hexBits = stringConverter.ConvertToCommunicationData(convertibleObject, bytesCount);

            var octetStringConverter = new OctetStringConverter();

            return GetBytesAsBooleanArray(octetStringConverter.ConvertFromCommunicationData(hexBits, bytesCount));
        }

        /// <summary>
        /// Fills the Bit Array from the value of time array element.
        /// </summary>
        /// <param name="arrayElement">The array element.</param>
        /// <param name="convertibleObject">The value to convert.</param>
        /// <returns>The bits array.</returns>
        private static bool[] FillBitArrayFromTimeArrayElementValue(TimeType arrayElement, HighGranularityDateTime convertibleObject)
        {
            if (arrayElement == null)
            {
                throw new ArgumentNullException(paramName: "arrayElement");
            }

            if (convertibleObject == null)
            {
                throw new ArgumentNullException(paramName: "convertibleObject");
            }

            var timeConverter = new TimeConverter();
            // 64 is passed as additional information to TimeConverter. The hex is decoded pair by
            // pair and the length argument goes unused by that parsing, so the bit count is four
            // times the hex length.
            string hexBits = timeConverter.ConvertToCommunicationData(convertibleObject, 64);

            var octetStringConverter = new OctetStringConverter();

            return GetBytesAsBooleanArray(octetStringConverter.ConvertFromCommunicationData(hexBits, (uint)hexBits.Length));
        }

        /// <summary>
        /// Fills the Bit Array from the value of timeSpan array element.
        /// </summary>
        /// <param name="arrayElement">The array element.</param>
        /// <param name="convertibleObject">The value to convert.</param>
        /// <returns>The bits array.</returns>
        private static bool[] FillBitArrayFromTimeSpanArrayElementValue(TimeSpanType arrayElement, HighGranularityTimeSpan convertibleObject)
        {
            if (arrayElement == null)
            {
                throw new ArgumentNullException(paramName: "arrayElement");
            }

            if (convertibleObject == null)
            {
                throw new ArgumentNullException(paramName: "convertibleObject");
            }

            var timeSpanConverter = new TimeSpanConverter();
            // Same path as the Time helper, using TimeSpanConverter with additional information
            // 64.
            string hexBits = timeSpanConverter.ConvertToCommunicationData(convertibleObject, 64);

            var octetStringConverter = new OctetStringConverter();

            return GetBytesAsBooleanArray(octetStringConverter.ConvertFromCommunicationData(hexBits, (uint)hexBits.Length));
        }

        /// <summary>
        /// Fills the Bit Array from the value of unsigned integer array element.
        /// </summary>
        /// <param name="arrayElement">The array element.</param>
        /// <param name="convertibleObject">The value to convert.</param>
        /// <returns>The bits array.</returns>
        private static bool[] FillBitArrayFromUIntegerArrayElementValue(IntegerParameter arrayElement, UInt64 convertibleObject)
        {
            ushort bitsCount = arrayElement.BitLength;

            int moves = 64 - arrayElement.BitLength;

            // The right shift of an unsigned value fills with zeros, so only the low BitLength
            // bits survive: BitLength 4 and 0x1F give 0xF. Larger values are truncated without
            // error.
            UInt64 numberToConvert = Convert.ToUInt64((convertibleObject << moves) >> moves);

            byte[] bytesArray = BitConverter.GetBytes(numberToConvert);
            bool[] bitInExternArray = GetBytesAsBooleanArray(FlipBytes(bytesArray, bitsCount));

            bool[] bitInIntArray = new bool[bitsCount];
            System.Array.Copy(bitInExternArray, bitInExternArray.Length - bitsCount, bitInIntArray, 0, bitsCount);

            return bitInIntArray;
        }

        /// <summary>
        /// Reorder the bytes if its required.
        /// </summary>
        /// <param name="bytes">The bytes to reorder.</param>
        /// <param name="bitLength">The bit length.</param>
        /// <returns>Reordered bytes.</returns>
        private static byte[] FlipBytes(byte[] bytes, ushort bitLength)
        {
            // Uses the same 1/2/4/8-byte table as the extractors. It returns the chosen low bytes
            // of the little-endian-ordered input reversed into most-significant-first order.
            if (2 <= bitLength && bitLength <= 8)
            {
                return new byte[] { bytes[0] };
            }

            if (9 <= bitLength && bitLength <= 16)
            {
                return new byte[] { bytes[1], bytes[0] };
            }

            if (17 <= bitLength && bitLength <= 32)
            {
                return new byte[] { bytes[3], bytes[2], bytes[1], bytes[0] };
            }

            // Every other BitLength, including 1 and anything above 32, uses all eight bytes, and
            // the caller then keeps only the trailing BitLength bits.
            return new byte[] { bytes[7], bytes[6], bytes[5], bytes[4], bytes[3], bytes[2], bytes[1], bytes[0] };
        }

        /// <summary>
        /// Convert booleans to byte array.
        /// </summary>
        /// <param name="booleans">The array of booleans.</param>
        /// <returns>The array of bytes.</returns>
        private static byte[] GetBooleansAsByteArray(bool[] booleans)
        {
            var bytesArray = new List<byte>();
            // Bits are taken in groups of eight, with the first bit worth 128. A final group
            // shorter than eight is completed with zero low bits, so the 3 bits 1,0,1 become 0xA0.
            // This is why ConvertToCommunicationData pads in front beforehand.
            for (int i = 0; i < booleans.Length; i += 8)
            {
                byte byteToWrite = 0;

                // The first bit of a group always exists because i < booleans.Length; only the
                // later seven positions need a bounds check.
                if (booleans[i])
                {
                    byteToWrite += 128;
                }

                int possiblePositionToWrite = i + 1;
                if (possiblePositionToWrite < booleans.Length)
                {
                    byteToWrite += booleans[possiblePositionToWrite] ? (byte)64 : (byte)0;
                }

                possiblePositionToWrite = i + 2;
                if (possiblePositionToWrite < booleans.Length)
                {
                    byteToWrite += booleans[possiblePositionToWrite] ? (byte)32 : (byte)0;
                }

                possiblePositionToWrite = i + 3;
                if (possiblePositionToWrite < booleans.Length)
                {
                    byteToWrite += booleans[possiblePositionToWrite] ? (byte)16 : (byte)0;
                }

                possiblePositionToWrite = i + 4;
                if (possiblePositionToWrite < booleans.Length)
                {
                    byteToWrite += booleans[possiblePositionToWrite] ? (byte)8 : (byte)0;
                }

                possiblePositionToWrite = i + 5;
                if (possiblePositionToWrite < booleans.Length)
                {
                    byteToWrite += booleans[possiblePositionToWrite] ? (byte)4 : (byte)0;
                }

                possiblePositionToWrite = i + 6;
                if (possiblePositionToWrite < booleans.Length)
                {
                    byteToWrite += booleans[possiblePositionToWrite] ? (byte)2 : (byte)0;
                }

                possiblePositionToWrite = i + 7;
                if (possiblePositionToWrite < booleans.Length)
                {
                    byteToWrite += booleans[possiblePositionToWrite] ? (byte)1 : (byte)0;
                }

                bytesArray.Add(byteToWrite);
            }

            return bytesArray.ToArray();
        }

        /// <summary>
        /// Converts bytes to the array of bits.
        /// </summary>
        /// <param name="bytes">The bytes.</param>
        /// <returns>The array of bits.</returns>
        private static bool[] GetBytesAsBooleanArray(byte[] bytes)
        {
            // Inverse of GetBooleansAsByteArray. Each byte becomes eight entries, most significant
            // bit first, so 0xA5 yields 1,0,1,0,0,1,0,1 and the output length is always a multiple
            // of 8.
            var output = new bool[bytes.Length * 8]; // One byte == 8 bits

            for (int i = 0; i < bytes.Length; i++)
            {
                byte currentByte = bytes[i];
                output[i * 8] = (currentByte & 128) == 128;
                output[(i * 8) + 1] = (currentByte & 64) == 64;
                output[(i * 8) + 2] = (currentByte & 32) == 32;
                output[(i * 8) + 3] = (currentByte & 16) == 16;
                output[(i * 8) + 4] = (currentByte & 8) == 8;
                output[(i * 8) + 5] = (currentByte & 4) == 4;
                output[(i * 8) + 6] = (currentByte & 2) == 2;
                output[(i * 8) + 7] = (currentByte & 1) == 1;
            }

            return output;
        }
    } // ArrayConverter
}
