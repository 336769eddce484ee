/*
 * Packs an ordered set of typed values into one hex string that carries a fixed-width bit record,
 * and unpacks such a string back into values. Each item sits at a bit offset counted from the
 * least significant (right) end of the record. Writing turns each value into a slice of bits, most
 * significant bit first, drops it into a zeroed array sized by the width given to the constructor,
 * pads on the left to a whole byte and hands the bytes to OctetStringConverter. Reading parses the
 * hex back to bits, checks the byte count, then cuts each item's slice, widens it to the byte size
 * the matching scalar converter expects and lets that converter decode it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using BasicComponents.BasicDeviceModel.Datatypes;
using BasicComponents.BasicDeviceModel.Parameter;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter;
using DataType = DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter.DataType;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Communication.Converters
{
    /// <summary>
    /// Holds only the record width, and every call builds its own temporary converters and arrays,
    /// so one instance serves any number of conversions for records of the same width.
    /// </summary>
    internal sealed class RecordConverter : IConverter<object[], IRecordItem[]>
    {
        /// <summary>
        /// Record width in bits. It sizes the bit array built on write and fixes the byte count,
        /// rounded up, that a read must receive.
        /// </summary>
        private readonly UInt16 _totalRecordBitLength;

        /// <summary>
        /// Convert records parameters into communication data.
        /// </summary>
        /// <param name="convertible">The records parameters.</param>
        /// <param name="additionalInfo">The records definitions.</param>
        /// <returns>Converted communication data.</returns>
        /// <exception cref="ArgumentNullException">The <paramref name="convertible"/> or <paramref name="additionalInfo"/> is null.</exception>
        /// <exception cref="ArgumentOutOfRangeException">The <paramref name="convertible"/> and <paramref name="additionalInfo"/> lengths does not match.</exception>
        public String ConvertToCommunicationData(Object[] convertible, IRecordItem[] additionalInfo)
        {
            if (convertible == null)
            {
                throw new ArgumentNullException("convertible");
            }

            if (additionalInfo == null)
            {
                throw new ArgumentNullException("additionalInfo");
            }

            Int32 parameterCount = convertible.Length;
            // Values and definitions pair up by index, so both arrays must have the same length;
            // reading has no such check because it builds its result array from the definitions
            // alone.
            if (parameterCount != additionalInfo.Length)
            {
                throw new ArgumentOutOfRangeException(Resources.ConverterInvalidObjectsLengths);
            }

            // Bits are held most significant first, and any position no item writes stays false,
            // so gaps between items go out as zero bits.
            var tempArray = new Boolean[_totalRecordBitLength];
            for (Int32 i = 0; i < _totalRecordBitLength; ++i)
            {
                tempArray[i] = false;
            }

            for (Int32 parameterIndex = 0; parameterIndex < parameterCount; ++parameterIndex)
            {
                var convertibleObject = convertible[parameterIndex];
                var recordItem = additionalInfo[parameterIndex];
                // BitOffset counts from the right-hand end of the record, not from index 0 of this
                // array; the placement loop below does the translation.
                var bitOffset = (Int32)recordItem.BitOffset;
                // Every record item must also implement IType, or this cast throws
                // InvalidCastException.
                var datatype = ((IType)recordItem).Datatype;

                Boolean[] tempBytesArray;
                switch (datatype)
                {
                    // Any data type without a case below is rejected as out of range, with the
                    // definitions array named as the bad argument.
                    default:
                        var message = String.Format(Resources.ConverterUnknownDataType, datatype);
                        throw new ArgumentOutOfRangeException("additionalInfo", message);
                    // Nested arrays and records cannot be packed as items of a record.
                    case DataType.Array:
                    case DataType.Record:
                        throw new NotSupportedException();

                    case DataType.Integer:
                        // Only the signed CLR integer types pass, so a Byte or UInt16 given for a
                        // signed item is refused even when its value would fit.
                        if (!(convertibleObject is SByte || convertibleObject is Int16 ||
                              convertibleObject is Int32 || convertibleObject is Int64))
                        {
                            throw new ArgumentOutOfRangeException("convertible", Resources.ConverterInvalidDataType);
                        }

                        // All accepted widths are widened to Int64 so one helper covers every
                        // signed item size; the item's BitLength then cuts the value down.
                        var integerValue = Convert.ToInt64(convertibleObject, CultureInfo.InvariantCulture);
                        tempBytesArray = FillBitArrayFromIntegerRecordItemValue((IntegerType)recordItem, integerValue);
                        break;

                    case DataType.UInteger:
                        // Mirror of the signed check: only unsigned CLR integer types are accepted
                        // for an unsigned item.
                        if (!(convertibleObject is Byte || convertibleObject is UInt16 ||
                              convertibleObject is UInt32 || convertibleObject is UInt64))
                        {
                            throw new ArgumentOutOfRangeException("convertible", Resources.ConverterInvalidDataType);
                        }

                        var uIntegerValue = Convert.ToUInt64(convertibleObject, CultureInfo.InvariantCulture);
                        tempBytesArray = FillBitArrayFromUIntegerRecordItemValue((UIntegerType)recordItem,
                                                                                   uIntegerValue);
                        break;

                    case DataType.Float:
                        // Only a boxed Single passes; a Double is refused, not narrowed.
                        if (!(convertibleObject is Single))
                        {
                            throw new ArgumentOutOfRangeException("convertible", Resources.ConverterInvalidDataType);
                        }

                        tempBytesArray = FillBitArrayFromFloatRecordItemValue((Single)convertibleObject);
                        break;

                    case DataType.Bool:
                        if (!(convertibleObject is Boolean))
                        {
                            throw new ArgumentOutOfRangeException("convertible", Resources.ConverterInvalidDataType);
                        }
                        tempBytesArray = FillBitArrayFromBooleanRecordItemValue((Boolean)convertibleObject);
                        break;

                    case DataType.OctetString:
                        // The as-casts here and in the cases below turn both a wrong type and a
                        // null value into the same ArgumentOutOfRangeException.
                        var convertibleBytes = convertibleObject as Byte[];
                        if (convertibleBytes == null)
                        {
                            throw new ArgumentOutOfRangeException("convertible", Resources.ConverterInvalidDataType);
                        }
                        tempBytesArray = FillBitArrayFromOctetStringRecordItemValue((OctetStringType)recordItem,
                                                                                      convertibleBytes);
                        break;

                    case DataType.String:
                        var convertibleString = convertibleObject as String;
                        if (convertibleString == null)
                        {
                            throw new ArgumentOutOfRangeException("convertible", Resources.ConverterInvalidDataType);
                        }
                        tempBytesArray = FillBitArrayFromStringRecordItemValue((StringType)recordItem,
                                                                                 convertibleString);
                        break;

                    case DataType.Time:
                        var convertibleDateTime = convertibleObject as HighGranularityDateTime;
                        if (convertibleDateTime == null)
                        {
                            throw new ArgumentOutOfRangeException("convertible", Resources.ConverterInvalidDataType);
                        }
                        tempBytesArray = FillBitArrayFromTimeRecordItemValue((TimeType)recordItem,
                                                                               convertibleDateTime);
                        break;

                    case DataType.TimeSpan:
                        var convertibleTimeSpan = convertibleObject as HighGranularityTimeSpan;
                        if (convertibleTimeSpan == null)
                        {
                            throw new ArgumentOutOfRangeException("convertible", Resources.ConverterInvalidDataType);
                        }
                        tempBytesArray = FillBitArrayFromTimeSpanRecordItemValue((TimeSpanType)recordItem,
                                                                                   convertibleTimeSpan);
                        break;
                }

                // Each slice is right-aligned against its offset, with its last bit landing at
                // index total - bitOffset - 1. For a 16-bit record and an 8-bit item at offset 4,
                // indices 4 to 11 are written. Items are written in array order, so where two
                // overlap the later one wins; a slice whose offset plus length exceeds the record
                // width yields an index outside tempArray and throws IndexOutOfRangeException.
                for (Int32 i = 0; i < tempBytesArray.Length; i++)
                {
                    var index = _totalRecordBitLength - bitOffset - tempBytesArray.Length + i;
                    tempArray[index] = tempBytesArray[i];
                }
            }
            var resultArray = tempArray;
            // Left-pads to a whole number of bytes so the right-anchored offsets still line up
            // with the last byte. A 12-bit record gives 8 - 4 = 4 padding bits and a 16-bit array
            // holding the record in positions 4 to 15; a 16-bit record gives 8, meaning no
            // padding.
            var redundantBits = 8 - _totalRecordBitLength % 8;
            if (redundantBits != 8)
            {
                resultArray = new Boolean[redundantBits + _totalRecordBitLength];
                // The record goes after the padding, so the zero bits are the high bits of the
                // first byte.
                tempArray.CopyTo(resultArray, redundantBits);
                for (Int32 i = 0; i < redundantBits; i++)
                {
                    resultArray[i] = false;
                }
            }

            // The array length is now a multiple of eight, so packing gives exactly the rounded-up
            // byte count, which is also passed to OctetStringConverter as the length.
            var bytes = GetBooleansAsByteArray(resultArray);
            var conv = new OctetStringConverter();
            return conv.ConvertToCommunicationData(bytes, (UInt32)bytes.Length);
        }

        /// <summary>
        /// Convert communication data into records parameters.
        /// </summary>
        /// <param name="convertible">The communication data.</param>
        /// <param name="additionalInfo">The records parameters.</param>
        /// <returns>Converted records parameters.</returns>
        /// <exception cref="ArgumentNullException">The <paramref name="convertible"/> or <paramref name="additionalInfo"/> is null.</exception>
        public Object[] ConvertFromCommunicationData(String convertible, IRecordItem[] additionalInfo)
        {
            if (convertible == null)
            {
                throw new ArgumentNullException("convertible");
            }

            if (additionalInfo == null)
            {
                throw new ArgumentNullException("additionalInfo");
            }

            var communicationConverter = new OctetStringConverter();
            // The hex text is turned back into bytes first, and the byte count it yields is
            // compared with the record width below.
            var communicationBytes = communicationConverter.ConvertFromCommunicationData(convertible, 0);

            //communication bytes count must match total record bit length specified in IODD
            var calculatedCommunicationBytesCountFromRecordBitLength = _totalRecordBitLength / 8;
            // Rounds up: a 12-bit record needs 12 / 8 = 1 byte plus one for the 4 leftover bits,
            // so exactly 2 bytes must arrive.
            if (_totalRecordBitLength % 8 > 0)
            {
                calculatedCommunicationBytesCountFromRecordBitLength++;
            }
            if (calculatedCommunicationBytesCountFromRecordBitLength != communicationBytes.Length)
            {
                throw new ArgumentOutOfRangeException("convertible", Resources.ConverterInvalidDataType);
            }

            // This array may be longer than the record by the left padding. The extract helpers
            // index from its right end, so padding bits are never read and their values do not
            // matter.
            var bitArray = GetBytesAsBooleanArray(communicationBytes);

            var itemCount = additionalInfo.Length;
            var result = new Object[itemCount];
            // Each definition fills the result entry at its own index with an Int64, UInt64,
            // Single, Boolean, Byte[], String, HighGranularityDateTime or HighGranularityTimeSpan,
            // depending on its data type.
            for (Int32 recordIndex = 0; recordIndex < itemCount; ++recordIndex)
            {
                var recordItem = additionalInfo[recordIndex];
                UInt32 bitOffset = recordItem.BitOffset;
                var datatype = ((IType)recordItem).Datatype;

                switch (datatype)
                {
                    default:
                        var message = String.Format(Resources.ConverterUnknownDataType, datatype);
                        throw new ArgumentOutOfRangeException("additionalInfo", message);
                    case DataType.Array:
                    case DataType.Record:
                        throw new NotSupportedException();

                    case DataType.Integer:
                        {
                            // An offset or width that reaches outside the received bits surfaces
                            // as IndexOutOfRangeException from the slice copy. Here and in every
                            // case below it is rethrown as ArgumentOutOfRangeException on
                            // convertible, so the received data is reported as the bad argument.
                            try
                            {
                                result[recordIndex] = ExtractIntegerRecordItemValue((IntegerType)recordItem, bitArray,
                                                                                    (Int32)bitOffset);
                            }
                            catch (IndexOutOfRangeException)
                            {
                                throw new ArgumentOutOfRangeException("convertible", Resources.ConverterInvalidDataType);
                            }
                            break;
                        }

                    case DataType.UInteger:
                        {
                            try
                            {
                                result[recordIndex] = ExtractUIntegerRecordItemValue((UIntegerType)recordItem, bitArray,
                                                                                     (Int32)bitOffset);
                            }
                            catch (IndexOutOfRangeException)
                            {
                                throw new ArgumentOutOfRangeException("convertible", Resources.ConverterInvalidDataType);
                            }
                            break;
                        }
                    case DataType.Float:
                        {
                            try
                            {
                                result[recordIndex] = ExtractFloatRecordItemValue(bitArray, (Int32)bitOffset);
                            }
                            catch (IndexOutOfRangeException)
                            {
                                throw new ArgumentOutOfRangeException("convertible", Resources.ConverterInvalidDataType);
                            }
                            break;
                        }
                    case DataType.Bool:
                        {
                            try
                            {
                                result[recordIndex] = ExtractBooleanRecordItemValue(bitArray, (Int32)bitOffset);
                            }
                            catch (IndexOutOfRangeException)
                            {
                                throw new ArgumentOutOfRangeException("convertible", Resources.ConverterInvalidDataType);
                            }
                            break;
                        }
                    case DataType.OctetString:
                        {
                            try
                            {
                                result[recordIndex] = ExtractOctetStringRecordItemValue((OctetStringType)recordItem, bitArray, (Int32)bitOffset);
                            }
                            catch (IndexOutOfRangeException)
                            {
                                throw new ArgumentOutOfRangeException("convertible", Resources.ConverterInvalidDataType);
                            }
                            break;
                        }
                    case DataType.String:
                        {
                            try
                            {
                                result[recordIndex] = ExtractStringRecordItemValue((StringType)recordItem, bitArray, (Int32)bitOffset);
                            }
                            catch (IndexOutOfRangeException)
                            {
                                throw new ArgumentOutOfRangeException("convertible", Resources.ConverterInvalidDataType);
                            }
                            break;
                        }
                    case DataType.Time:
                        {
                            try
                            {
                                result[recordIndex] = ExtractTimeRecordItemValue(bitArray, (Int32)bitOffset);
                            }
                            catch (IndexOutOfRangeException)
                            {
                                throw new ArgumentOutOfRangeException("convertible", Resources.ConverterInvalidDataType);
                            }
                            break;
                        }
                    case DataType.TimeSpan:
                        {
                            try
                            {
                                result[recordIndex] = ExtractTimeSpanRecordItemValue(bitArray, (Int32)bitOffset);
                            }
                            catch (IndexOutOfRangeException)
                            {
                                throw new ArgumentOutOfRangeException("convertible", Resources.ConverterInvalidDataType);
                            }
                            break;
                        }
                }
            }
            return result;
        }

        /// <summary>
        /// The width is fixed for the life of the instance and both directions depend on it, so
        /// each record width needs its own converter.
        /// </summary>
        public RecordConverter(UInt16 totalRecordBitLength)
        {
            _totalRecordBitLength = totalRecordBitLength;
        }

        /// <summary>
        /// Maps the item width to the byte size handed to the signed converter: 2 to 8 bits give 1
        /// byte, 9 to 16 give 2, 17 to 32 give 4, 33 to 64 give 8, and any other width leaves 0. A
        /// 12-bit item is widened to 2 bytes whose top 4 bits repeat the sign bit, so a negative
        /// field stays negative.
        /// </summary>
        private static Int64 ExtractIntegerRecordItemValue(IntegerParameter integerParameter,
                                                                 Boolean[] bitArray, Int32 bitOffset)
        {
            var integerBitLength = integerParameter.BitLength;
            Int32 fixedByteLength = 0;
            if (2 <= integerBitLength && integerBitLength <= 8)
            {
                fixedByteLength = 1;
            }
            else if (9 <= integerBitLength && integerBitLength <= 16)
            {
                fixedByteLength = 2;
            }
            else if (17 <= integerBitLength && integerBitLength <= 32)
            {
                fixedByteLength = 4;
            }
            else if (33 <= integerBitLength && integerBitLength <= 64)
            {
                fixedByteLength = 8;
            }

            var tempString = ConvertBitsIntoString(bitArray, bitOffset, integerBitLength, (UInt32)fixedByteLength, true);
            var conv = new SignedIntegerConverter();
            return conv.ConvertFromCommunicationData(tempString, integerBitLength);
        }

        /// <summary>
        /// Same width mapping as the signed case, but the added high bits are zero, so a 12-bit
        /// field of all ones is widened to 0x0FFF rather than 0xFFFF.
        /// </summary>
        private static UInt64 ExtractUIntegerRecordItemValue(IntegerParameter integerParameter,
                                                                   Boolean[] bitArray, Int32 bitOffset)
        {
            var integerBitLength = integerParameter.BitLength;
            Int32 fixedByteLength = 0;
            if (2 <= integerBitLength && integerBitLength <= 8)
            {
                fixedByteLength = 1;
            }
            else if (9 <= integerBitLength && integerBitLength <= 16)
            {
                fixedByteLength = 2;
            }
            else if (17 <= integerBitLength && integerBitLength <= 32)
            {
                fixedByteLength = 4;
            }
            else if (33 <= integerBitLength && integerBitLength <= 64)
            {
                fixedByteLength = 8;
            }

            var tempString = ConvertBitsIntoString(bitArray, bitOffset, integerBitLength, (UInt32)fixedByteLength, false);
            var conv = new UnsignedIntegerConverter();
            return conv.ConvertFromCommunicationData(tempString, integerBitLength);
        }

        /// <summary>
        /// A float always takes 32 bits from the record and is passed on as 4 bytes with no sign
        /// extension.
        /// </summary>
        private static Single ExtractFloatRecordItemValue(Boolean[] bitArray, Int32 bitOffset)
        {
            var tempString = ConvertBitsIntoString(bitArray, bitOffset, 32, 4, false);
            var conv = new FloatConverter();
            return conv.ConvertFromCommunicationData(tempString, 4);
        }

        /// <summary>
        /// One bit is widened to one byte with sign correction on, which copies that bit into all
        /// eight positions: true becomes 0xFF and false 0x00 before BooleanConverter reads it.
        /// </summary>
        private static Boolean ExtractBooleanRecordItemValue(Boolean[] bitArray, Int32 bitOffset)
        {
            var tempString = ConvertBitsIntoString(bitArray, bitOffset, 1, 1, true);
            var conv = new BooleanConverter();
            return conv.ConvertFromCommunicationData(tempString, 1);
        }

        /// <summary>
        /// A string occupies FixedLength whole bytes, so its slice is FixedLength * 8 bits; a
        /// FixedLength of 5 reads 40 bits ending at the item's offset.
        /// </summary>
        private static String ExtractStringRecordItemValue(IStringType stringType, Boolean[] bitArray, Int32 bitOffset)
        {
            var fixedLength = stringType.FixedLength;
            var numberOfBits = fixedLength * 8;
            var tempString = ConvertBitsIntoString(bitArray, bitOffset, numberOfBits, fixedLength, false);
            var conv = new StringConverter();
            return conv.ConvertFromCommunicationData(tempString, fixedLength);
        }

        /// <summary>
        /// Octet strings are sliced exactly like strings, FixedLength bytes ending at the offset,
        /// and come back as raw bytes.
        /// </summary>
        private static Byte[] ExtractOctetStringRecordItemValue(IOctetStringType stringType, Boolean[] bitArray, Int32 bitOffset)
        {
            var fixedLength = stringType.FixedLength;
            var numberOfBits = fixedLength * 8;
            var tempString = ConvertBitsIntoString(bitArray, bitOffset, numberOfBits, fixedLength, false);
            var conv = new OctetStringConverter();
            return conv.ConvertFromCommunicationData(tempString, fixedLength);
        }

        /// <summary>
        /// A time value always takes 64 bits, given to TimeConverter as 16 hex digits, which it
        /// reads as a 64-bit fixed-point count of seconds.
        /// </summary>
        private static HighGranularityDateTime ExtractTimeRecordItemValue(Boolean[] bitArray, Int32 bitOffset)
        {
            var tempString = ConvertBitsIntoString(bitArray, bitOffset, 64, 8, false);
            var conv = new TimeConverter();
            return conv.ConvertFromCommunicationData(tempString, 8);
        }

        /// <summary>
        /// Time spans use the same fixed 64-bit, 8-byte slice as times.
        /// </summary>
        private static HighGranularityTimeSpan ExtractTimeSpanRecordItemValue(Boolean[] bitArray, Int32 bitOffset)
        {
            var tempString = ConvertBitsIntoString(bitArray, bitOffset, 64, 8, false);
            var conv = new TimeSpanConverter();
            return conv.ConvertFromCommunicationData(tempString, 8);
        }

        /// <summary>
        /// Cuts numberOfBits bits ending at position bitArray.Length - bitOffset - 1, right-aligns
        /// them in a numberOfBytes * 8 array and, when correctSign is set, fills the leading
        /// positions with the slice's first, most significant bit. A 4-bit slice 1010 into one byte
        /// gives 00001010 (0x0A) without sign correction and 11111010 (0xFA) with it. The packed
        /// bytes are then formatted as hex.
        /// </summary>
        private static String ConvertBitsIntoString(Boolean[] bitArray, Int32 bitOffset, UInt32 numberOfBits, UInt32 numberOfBytes, Boolean correctSign)
        {
            var tempBytesArray = new Boolean[numberOfBits];
            var bitLength = bitArray.Length;
            for (Int64 i = 0; i < numberOfBits; i++)
            {
                // An index outside bitArray throws IndexOutOfRangeException, which is what the
                // callers' catch blocks translate.
                tempBytesArray[i] = bitArray[bitLength - bitOffset - numberOfBits + i];
            }

            var tmpArray = new Boolean[numberOfBytes * 8];
            // Number of padding bits in front of the slice; numberOfBytes * 8 must be at least
            // numberOfBits for the copy to fit.
            var offset = tmpArray.Length - tempBytesArray.Length;
            tempBytesArray.CopyTo(tmpArray, offset);
            if (correctSign)
            {
                for (Int32 i = 0; i < offset; ++i)
                {
                    tmpArray[i] = tempBytesArray[0];
                }
            }
            tempBytesArray = tmpArray;

            var bytes = GetBooleansAsByteArray(tempBytesArray);
            var conv = new OctetStringConverter();
            return conv.ConvertToCommunicationData(bytes, numberOfBytes);
        }

        /// <summary>
        /// Shifting left and then arithmetically right by 64 - BitLength keeps only the low
        /// BitLength bits, sign-extended: 9 (1001) at 4 bits becomes -7, whose low four bits are
        /// still 1001. GetBytes gives the lowest byte first on a little-endian platform, FlipBytes
        /// reverses the bytes the width needs, and the last BitLength bits form the slice. For -2
        /// at 12 bits, FE FF ... becomes FF FE and the slice is 1111 1111 1110.
        /// </summary>
        private static Boolean[] FillBitArrayFromIntegerRecordItemValue(IntegerParameter recordItem, Int64 convertibleObject)
        {
            var recordItemBitLength = recordItem.BitLength;
            var x = 64 - recordItem.BitLength;
            var bytes = BitConverter.GetBytes(convertibleObject << x >> x);
            var flippedBytes = FlipBytes(bytes, recordItemBitLength);
            var tempBitArray = GetBytesAsBooleanArray(flippedBytes);
            var result = new Boolean[recordItemBitLength];
            Array.Copy(tempBitArray, tempBitArray.Length - recordItemBitLength, result, 0, recordItemBitLength);
            return result;
        }

        /// <summary>
        /// Same path as the signed helper, but the right shift on UInt64 is logical, so the value
        /// is simply masked to its low BitLength bits: 0x1F at 4 bits becomes 0xF.
        /// </summary>
        private static Boolean[] FillBitArrayFromUIntegerRecordItemValue(IntegerParameter recordItem, UInt64 convertibleObject)
        {
            var recordItemBitLength = recordItem.BitLength;
            var x = 64 - recordItem.BitLength;
            var bytes = BitConverter.GetBytes(convertibleObject << x >> x);
            var flippedBytes = FlipBytes(bytes, recordItemBitLength);
            var tempBitArray = GetBytesAsBooleanArray(flippedBytes);
            var result = new Boolean[recordItemBitLength];
            Array.Copy(tempBitArray, tempBitArray.Length - recordItemBitLength, result, 0, recordItemBitLength);
            return result;
        }

        /// <summary>
        /// The float's bytes come from FloatConverter's hex output parsed back by
        /// OctetStringConverter, so the slice is eight bits per byte that parse returns, most
        /// significant bit first.
        /// </summary>
        private static Boolean[] FillBitArrayFromFloatRecordItemValue(Single convertibleObject)
        {
            var floatConverter = new FloatConverter();
            var tempString = floatConverter.ConvertToCommunicationData(convertibleObject, 4);
            var converter = new OctetStringConverter();
            var tempBytes = converter.ConvertFromCommunicationData(tempString, 2 * 4);
            return GetBytesAsBooleanArray(tempBytes);
        }

        private static Boolean[] FillBitArrayFromBooleanRecordItemValue(Boolean convertibleObject)
        {
            return new[] { convertibleObject };
        }

        /// <summary>
        /// The slice is always Length * 8 bits: input bytes beyond Length are dropped, and a
        /// shorter input is followed by false bits. With Length 3 and two input bytes, 16 data bits
        /// are followed by 8 zero bits.
        /// </summary>
        private static Boolean[] FillBitArrayFromOctetStringRecordItemValue(BinaryDataParameter recordItem, Byte[] convertibleObject)
        {
            if (recordItem == null)
            {
                throw new ArgumentNullException("recordItem");
            }
            if (convertibleObject == null)
            {
                throw new ArgumentNullException("convertibleObject");
            }
            var tempBytes = GetBytesAsBooleanArray(convertibleObject);
            var list = new List<Boolean>();
            var binaryDataBitLength = recordItem.Length * 8;
            for (var i = 0; i < binaryDataBitLength && i < tempBytes.Length; i++)
            {
                var bit = tempBytes[i];
                list.Add(bit);
            }
            for (; list.Count < binaryDataBitLength; )
            {
                list.Add(false);
            }

            return list.ToArray();
        }

        /// <summary>
        /// Encodes the text through StringConverter, which produces UTF-8 bytes, using the item's
        /// FixedLength. The hex is then parsed back to bytes, giving eight slice bits per byte.
        /// </summary>
        private static Boolean[] FillBitArrayFromStringRecordItemValue(IStringType recordItem, String convertibleObject)
        {
            if (recordItem == null)
            {
                throw new ArgumentNullException("recordItem");
            }
            if (convertibleObject == null)
            {
                throw new ArgumentNullException("convertibleObject");
            }

            var fixedLength = recordItem.FixedLength;
            var stringConverter = new StringConverter();
            var tempString = stringConverter.ConvertToCommunicationData(convertibleObject, fixedLength);
            var converter = new OctetStringConverter();
            var tempBytes = converter.ConvertFromCommunicationData(tempString, fixedLength);
            return GetBytesAsBooleanArray(tempBytes);
        }

        /// <summary>
        /// TimeConverter yields 16 hex digits and rejects dates before 1 January 1984 with
        /// ArgumentOutOfRangeException, which leaves ConvertToCommunicationData uncaught. Its shown
        /// code does not read the 64 passed as additionalInfo. The hex is parsed back to bytes and
        /// unpacked to bits.
        /// </summary>
        private static Boolean[] FillBitArrayFromTimeRecordItemValue(TimeType recordItem, HighGranularityDateTime convertibleObject)
        {
            if (recordItem == null)
            {
                throw new ArgumentNullException("recordItem");
            }
            if (convertibleObject == null)
            {
                throw new ArgumentNullException("convertibleObject");
            }

            const UInt16 bitLength = 64;
            var timeConverter = new TimeConverter();
            var tempString = timeConverter.ConvertToCommunicationData(convertibleObject, bitLength);
            var converter = new OctetStringConverter();
            var tempBytes = converter.ConvertFromCommunicationData(tempString, (UInt32)tempString.Length);
            return GetBytesAsBooleanArray(tempBytes);
        }

        /// <summary>
        /// Same two-step path as the time helper, using TimeSpanConverter with 64 passed as the bit
        /// length, then parsing the hex back to bytes and unpacking them.
        /// </summary>
        private static Boolean[] FillBitArrayFromTimeSpanRecordItemValue(TimeSpanType recordItem, HighGranularityTimeSpan convertibleObject)
        {
            if (recordItem == null)
            {
                throw new ArgumentNullException("recordItem");
            }
            if (convertibleObject == null)
            {
                throw new ArgumentNullException("convertibleObject");
            }

            const UInt16 bitLength = 64;
            var timeSpanConverter = new TimeSpanConverter();
            var tempString = timeSpanConverter.ConvertToCommunicationData(convertibleObject, bitLength);
            var converter = new OctetStringConverter();
            var tempBytes = converter.ConvertFromCommunicationData(tempString, (UInt32)tempString.Length);
            return GetBytesAsBooleanArray(tempBytes);
        }

        /// <summary>
        /// Unpacks each byte most significant bit first, eight booleans per byte, so 0xA5 becomes
        /// 1,0,1,0,0,1,0,1. An empty input gives an empty array.
        /// </summary>
        private static Boolean[] GetBytesAsBooleanArray(Byte[] bytes)
        {
            var result = new Boolean[bytes.Length * 8];
            for (var i = 0; i < bytes.Length; i++)
            {
                var currentByte = bytes[i];
                result[i * 8] = ((currentByte & 0x80) == 0x80);
                result[i * 8 + 1] = ((currentByte & 0x40) == 0x40);
                result[i * 8 + 2] = ((currentByte & 0x20) == 0x20);
                result[i * 8 + 3] = ((currentByte & 0x10) == 0x10);
                result[i * 8 + 4] = ((currentByte & 0x08) == 0x08);
                result[i * 8 + 5] = ((currentByte & 0x04) == 0x04);
                result[i * 8 + 6] = ((currentByte & 0x02) == 0x02);
                result[i * 8 + 7] = ((currentByte & 0x01) == 0x01);
            }
            return result;
        }

        /// <summary>
        /// Packs eight booleans per byte, with the first as 0x80. A trailing group shorter than
        /// eight stays left-aligned with its missing low bits zero, so ten booleans give two bytes.
        /// Both callers in this class pass lengths that are multiples of eight.
        /// </summary>
        private static Byte[] GetBooleansAsByteArray(Boolean[] booleans)
        {
            var bytes = new List<Byte>();
            for (var i = 0; i < booleans.Length; i += 8)
            {
                Byte sum = 0;
                if (booleans[i])
                {
                    sum += 0x80;
                }
                if (i + 1 < booleans.Length)
                {
                    sum += booleans[i + 1] ? (byte)0x40 : (byte)0;
                }
                if (i + 2 < booleans.Length)
                {
                    sum += booleans[i + 2] ? (byte)0x20 : (byte)0;
                }
                if (i + 3 < booleans.Length)
                {
                    sum += booleans[i + 3] ? (byte)0x10 : (byte)0;
                }
                if (i + 4 < booleans.Length)
                {
                    sum += booleans[i + 4] ? (byte)0x08 : (byte)0;
                }
                if (i + 5 < booleans.Length)
                {
                    sum += booleans[i + 5] ? (byte)0x04 : (byte)0;
                }
                if (i + 6 < booleans.Length)
                {
                    sum += booleans[i + 6] ? (byte)0x02 : (byte)0;
                }
                if (i + 7 < booleans.Length)
                {
                    sum += booleans[i + 7] ? (byte)0x01 : (byte)0;
                }

                bytes.Add(sum);
            }
            return bytes.ToArray();
        }

        /// <summary>
        /// Puts the low bytes of a BitConverter result in most-significant-first order, keeping 1
        /// byte for widths 2 to 8, 2 for 9 to 16 and 4 for 17 to 32. Every other width, including 0
        /// and 1, gets all 8 bytes reversed. bytes[0] is taken as the lowest byte, which is how
        /// BitConverter orders them on a little-endian platform.
        /// </summary>
        private static Byte[] FlipBytes(Byte[] bytes, UInt16 bitLength)
        {
            if (2 <= bitLength && bitLength <= 8)
            {
                return new[] { bytes[0] };
            }
            if (9 <= bitLength && bitLength <= 16)
            {
                return new[] { bytes[1], bytes[0] };
            }
            if (17 <= bitLength && bitLength <= 32)
            {
                return new[] { bytes[3], bytes[2], bytes[1], bytes[0] };
            }
            return new[] { bytes[7], bytes[6], bytes[5], bytes[4], bytes[3], bytes[2], bytes[1], bytes[0] };
        }
    }
}
