/*
 * Converts values of an UnsignedIntegerParameter to and from display strings. GetDisplayValue is
 * the hub: it looks for a discrete or range constraint that matches the value, formats the number
 * for the current NumberSystem, and adds the unit and the constraint name. Parsing goes the other
 * way, either through the ValueTransformer or through ConvertNumberFormatSpecificStringToValue.
 * Binary and hexadecimal output is padded or cut to CalculateBitLength() bits.
 */
using System;
using System.Globalization;
using BasicComponents.BasicDeviceModel.Parameter;

namespace BasicComponents.BasicDeviceModel.Presentation
{
    /// <summary>
    /// The UnsignedIntegerPresenter class implements the parameter specific presenter functionality for an unsigned integer parameter.
    /// It provides the UI related data for the parameter, for example minimum, maximum, valueList, etc.
    /// It also handles the convertion of the internal parameter values to displaying values.
    /// </summary>
    public class UnsignedIntegerPresenter : IntegerPresenter, IPrimitiveItemReporter
    {
        private readonly UnsignedIntegerParameter _parameter;

        /// <summary>
        /// Initializes a new instance of the <see cref="UnsignedIntegerPresenter"/> class.
        /// </summary>
        /// <param name="parameter">The Unsigned Integer Parameter object that the presenter uses to get the UI related values</param>
        public UnsignedIntegerPresenter(UnsignedIntegerParameter parameter)
            : base(parameter)
        {
            _parameter = parameter;
        }

        /// <summary>
        /// Gets the editor type.
        /// </summary>
        /// <value>The editor type.</value>
        public override EditorType EditorType
        {
            get
            {
                EditorType editorType = EditorType.Text;

                // Discrete values only give Selection, ranges only give Text, both give
                // SelectionOrText, and no constraints keep the Text default.
                if ((_parameter.ValueConstraints.Count > 0) && (_parameter.ValueRangeConstraints.Count == 0))
                {
                    editorType = EditorType.Selection;
                }
                else if ((_parameter.ValueConstraints.Count == 0) && (_parameter.ValueRangeConstraints.Count > 0))
                {
                    editorType = EditorType.Text;
                }
                else if ((_parameter.ValueConstraints.Count > 0) && (_parameter.ValueRangeConstraints.Count > 0))
                {
                    editorType = EditorType.SelectionOrText;
                }

                return editorType;
            }
        }

        /// <summary>
        /// Gets the parameter as UnsignedIntegerParameter.
        /// </summary>
        public UnsignedIntegerParameter Parameter
        {
            get
            {
                return _parameter;
            }
        }

        /// <summary>
        /// The presenter is its own reporter, so ReportValue gives the same editable text as
        /// FormatValue().
        /// </summary>
        public override IPrimitiveItemReporter Reporter
        {
            get
            {
                return this;
            }
        }

        /// <summary>
        /// Returns a value string that is suitable for displaying outside of presenter specific formatting. 
        /// </summary>
        public string ReportValue
        {
            get
            {
                return FormatValue();
            }
        }

        /// <summary>
        /// Tests whether the specified string represents a valid engineering value for this presenter.
        /// This is used for presenter to presenter communication.
        /// </summary>
        /// <param name="testValue">The test value, which is the engineering value for a device function.</param>
        protected internal override ItemState TestEngineeringValue(string testValue)
        {
            ulong value;
            ItemState result;
            // With a transformer, the text is parsed as a double in the current culture and turned
            // into a raw value. Convert.ToUInt64 rounds to the nearest even integer, so a raw 2.5
            // becomes 2, and it throws for negative or too-large values. Every exception, parse
            // errors included, is reported as an Invalid state.
            if (HasValueTransformer())
            {
                try
                {
                    //Convert engineering to raw value
                    double engValue = double.Parse(testValue, NumberStyles.Float, CultureInfo.CurrentCulture);
                    double rawValue = ValueTransformer.ToRawValue(engValue);
                    value = Convert.ToUInt64(rawValue);
                    result = TestItemState(_parameter.Active, _parameter.TestValue(value));
                }
                catch (Exception)
                {
                    //No valid engineeringValue 
                    result = TestItemState(_parameter.Active, ParameterState.Invalid);
                }
            }
            else
            {
                try
                {
                    value = ConvertNumberFormatSpecificStringToValue(testValue);
                    result = TestItemState(_parameter.Active, _parameter.TestValue(value));
                }
                catch (Exception)
                {
                    //No valid engineeringValue 
                    result = TestItemState(_parameter.Active, ParameterState.Invalid);
                }                
            }
            return result;
        }

        protected ulong ConvertNumberFormatSpecificStringToValue(string valueToConvert)
        {
            ulong value;
            // Decimal and any unlisted number system use Convert.ToUInt64 with the current
            // culture. Binary and hexadecimal text goes through the helpers, which check the bit
            // length first.
            switch (NumberSystem)
            {
                case NumberSystem.Binary:
                    {
                        value = ConvertBinaryStringToUInt64(valueToConvert);
                        break;
                    }
                case NumberSystem.Octal:
                    {
                        throw new NotImplementedException();
                    }
                case NumberSystem.Hexadecimal:
                    {
                        value = ConvertHexStringToUInt64(valueToConvert);
                        break;
                    }
                case NumberSystem.Custom:
                    {
                        throw new NotImplementedException();
                    }
                case NumberSystem.Decimal:
                    {
                        value = Convert.ToUInt64(valueToConvert, CultureInfo.CurrentCulture);
                        break;
                    }
                default:
                    {
                        value = Convert.ToUInt64(valueToConvert, CultureInfo.CurrentCulture);
                        break;
                    }
            }
            return value;
        }

        protected override string[] FormatAllValueRestrictions()
        {
            int countValueConstraints = _parameter.ValueConstraints.Count;
            int countValueRangeConstraints = _parameter.ValueRangeConstraints.Count;
            int countAll = countValueConstraints + countValueRangeConstraints;

            // The array always has at least one slot. Discrete entries come first, and ranges
            // follow at offset countValueConstraints: with 2 discrete values and 1 range, indexes
            // 0 and 1 hold values and index 2 holds the range. With no constraints, the single
            // slot holds the MinValue to MaxValue range.
            string[] displayStrings = countAll > 0 ? new string[countAll] : new string[1];
            if (countAll > 0)
            {
                if (countValueConstraints > 0)
                {
                    for (int i = 0; i < countValueConstraints; i++)
                    {
                        displayStrings[i] = GetDisplayValue(_parameter.ValueConstraints[i].Value, true);
                    }
                }

                if (countValueRangeConstraints > 0)
                {
                    for (int i = 0; i < countValueRangeConstraints; i++)
                    {
                        displayStrings[countValueConstraints + i] = GetDisplayValueRange(i);
                    }
                }
            }
            else if (countAll < 1)
            {
                string formatKey = typeof(NumericPresenter).FullName + ".ValueRangeFormat";
                // The range format string comes from the language service under a key built from
                // the NumericPresenter type name.
                String format = DeviceModelInfrastructure.LanguageService.GetText(formatKey);
                displayStrings[0] = String.Format(CultureInfo.InvariantCulture,
                                                  format,
                                                  MinValue, MaxValue);
            }

            return displayStrings;
        }

        protected override string FormatDefaultValue()
        {
            ulong value = _parameter.DefaultValue;
            return GetDisplayValue(value);
        }

        protected override string FormatDeviceReplicationValue()
        {
            // Write-only presenters, and parameters without a replication value, show an empty
            // string instead of a stale number.
            if ((IsWriteOnlyPresenter()) || (!IsDeviceReplicationValueAvailable()))
            {
                return string.Empty;
            }
            ulong value = _parameter.DeviceReplicationValue;
            return GetDisplayValue(value);
        }

        protected override string FormatMaximumValue(bool ignoreConstraintsCheck)
        {
            // With only discrete values, the selection list sets the limits, so the maximum stays
            // blank unless the caller asks to ignore that check.
            if ((_parameter.ValueConstraints.Count != 0) && (_parameter.ValueRangeConstraints.Count == 0) && (!ignoreConstraintsCheck))
            {
                return string.Empty;
            }

            ulong value = _parameter.AbsoluteMaximum;
            string displayValue = GetDisplayValue(value);

            // With several ranges, AbsoluteMaximum is the bound across all of them, so a prefix
            // marks it as an overall maximum.
            if (_parameter.ValueRangeConstraints.Count > 1)
            {
                displayValue = AddMaximumPrefix(displayValue);
            }

            return displayValue;
        }

        protected override string FormatMinimumValue(bool ignoreConstraintsCheck)
        {
            if ((_parameter.ValueConstraints.Count != 0) && (_parameter.ValueRangeConstraints.Count == 0) && (!ignoreConstraintsCheck))
            {
                return string.Empty;
            }

            ulong value = _parameter.AbsoluteMinimum;
            string displayValue = GetDisplayValue(value);

            if (_parameter.ValueRangeConstraints.Count > 1)
            {
                displayValue = AddMinimumPostfix(displayValue);
            }

            return displayValue;
        }

        protected override string FormatValue()
        {
            // FormatValue passes editable=true, so named values still show their number.
            // FormatDisplayValue below does not, so a named discrete value shows only its name.
            if ((IsWriteOnlyPresenter()) || (!IsValueAvailable()))
            {
                return string.Empty;
            }

            ulong value = _parameter.Value;
            return GetDisplayValue(value, true);
        }

        protected override string FormatDisplayValue()
        {
            if ((IsWriteOnlyPresenter()) || (!IsValueAvailable()))
            {
                return string.Empty;
            }

            ulong value = _parameter.Value;
            return GetDisplayValue(value);
        }

        protected string FormatValue(ulong value, bool ignoreTransformer = false, bool useHelpFormat = false)
        {
            string formattedString;

            // Example: with a bit length of 8, the value 5 becomes "0000 0101", and the binary
            // postfix is added after the digits.
            if (NumberSystem == NumberSystem.Binary)
            {
                formattedString = ConvertUInt64ToBinaryStringWithCorrectBitLength(value, true);

                // In order to have the 'b' postfix *after* the number
                formattedString = AppendBinPostfix(formattedString);
            }
            else if (NumberSystem == NumberSystem.Octal)
            {
                throw new NotImplementedException();
            }
            else if (NumberSystem == NumberSystem.Hexadecimal)
            {
                // The value is first cut to CalculateBitLength() bits by building and re-parsing
                // its bit string. It is then printed with bitLength/4 hex digits at minimum: a bit
                // length of 16 and a value of 0x1A give "001A".
                ulong formatedUlong = Convert.ToUInt64(ConvertUInt64ToBinaryStringWithCorrectBitLength(value, false), 2);

                int intHexPlaces = CalculateBitLength() / 4;
                string hexValue = string.Format(CultureInfo.CurrentCulture, "{0:X" + intHexPlaces + "}", formatedUlong);
                formattedString = hexValue;

                formattedString = AppendHexPostfix(formattedString);
            }
            else
            {
                // The decimal family: the transformer applies unless ignoreTransformer is set.
                // useHelpFormat picks the float help format, and NormalizeFloat tidies every
                // float-formatted result.
                if (HasValueTransformer() && !ignoreTransformer)
                {
                    double engineeringValue = ValueTransformer.ToEngineeringValue(value);
                    formattedString = useHelpFormat
                                          ?
                                              string.Format(CultureInfo.CurrentCulture, GetFloatHelpFormatCode(),
                                                            engineeringValue)
                                          : string.Format(CultureInfo.CurrentCulture, GetFormatCode(NumberSystem),
                                                          engineeringValue);

                    formattedString = NormalizeFloat(formattedString);
                }
                else if (NumberSystemHelper.IsDecimalWithPrecision(NumberSystem))
                {
                    formattedString = string.Format(CultureInfo.CurrentCulture,
                                                    GetFormatCode(NumberSystem), value);

                    formattedString = NormalizeFloat(formattedString);
                }
                else
                {
                    // Plain decimal integers have no precision, so they are printed as is.
                    formattedString = string.Format(CultureInfo.CurrentCulture, "{0}", value);
                }
            }

            return formattedString;
        }

        protected override string FormatValueHelpText()
        {
            return GetDisplayValue(_parameter.Value, true, true);
        }

        protected override IDiscreteValue[] FormatValueRestrictions()
        {
            int count = _parameter.ValueConstraints.Count;
            // Each entry pairs the editable text (number plus name) with the display text (name
            // only, when named).
            var displayValues = new IDiscreteValue[count];
            if (count > 0)
            {
                for (int i = 0; i < count; i++)
                {
                    displayValues[i] = new DiscreteValue(GetDisplayValue(_parameter.ValueConstraints[i].Value, true),
                                                         GetDisplayValue(_parameter.ValueConstraints[i].Value));
                }
            }
            return displayValues;
        }

        protected string GetDisplayValue(ulong value, bool editable = false, bool useHelpFormat = false)
        {
            ValueConstraintBase item = null;
            // Discrete values are searched first, and the first equal one wins. Ranges are
            // searched only if no discrete value matched.
            if (_parameter.ValueConstraints.Count > 0)
            {
                for (int i = 0; i < _parameter.ValueConstraints.Count; i++)
                {
                    NamedUnsignedIntegerDiscreteValue dvi = _parameter.ValueConstraints[i];
                    if (dvi.Value == value)
                    {
                        item = dvi;
                        break;
                    }
                }
            }
            bool isRange = false;
            if ((_parameter.ValueRangeConstraints.Count > 0) && (item == null))
            {
                for (int i = 0; i < _parameter.ValueRangeConstraints.Count; i++)
                {
                    NamedUnsignedIntegerValueRange vri = _parameter.ValueRangeConstraints[i];
                    if (vri.Min <= value && vri.Max >= value)
                    {
                        item = vri;
                        isRange = true;
                        break;
                    }
                }
            }

            // Example: a discrete 3 named "Off" shows only the name, without a unit, when not
            // editable, and the number plus the name when editable. A value in a named range
            // always shows number, unit and name.
            bool hasName = item != null && !string.IsNullOrEmpty(item.Name);
            bool showValue = !hasName || isRange || editable;
            bool valueIsUnitConvertible = (!hasName || isRange);

            //work on a copy of the name to avoid changing the parameter's but localized value uppon unit changes
            string displayValue = string.Empty;
            if (showValue)
            {
                displayValue = FormatValue(value, false, useHelpFormat) + displayValue;
            }
            if (NumberSystemHelper.IsAnyDecimal(NumberSystem) && valueIsUnitConvertible)
            {
                displayValue += GetUnitName();
            }
            if (hasName)
            {
                // The second argument is true only for the name-only case of a discrete value that
                // is not being edited.
                displayValue += FormatName(item.Name, !(editable || isRange));
            }

            return displayValue;
        }

        protected override void SetEngineeringValue(string engineeringValue)
        {
            // Parses like TestEngineeringValue, but exceptions reach the caller and no TestValue
            // check runs before the value is assigned.
            if (HasValueTransformer())
            {
                //Convert engineering to raw value
                double value = double.Parse(engineeringValue, NumberStyles.Float, CultureInfo.CurrentCulture);
                ulong intValue = Convert.ToUInt64(ValueTransformer.ToRawValue(value));
                _parameter.Value = intValue;
            }
            else
            {
                ulong value = ConvertNumberFormatSpecificStringToValue(engineeringValue);
                _parameter.Value = value;
            }
        }

        private ulong ConvertBinaryStringToUInt64(string binaryString)
        {
            /* Note: A valid binary sting will contain only 0's and 1's separated by one space
             * after 4 bits from right to left; for example:
             * 
             * 1001 0101 1010 
             * 
             * this is the binary representation of the value 0x95A.
             */
            
            binaryString = binaryString.Replace(" ", string.Empty);
            // Grouping spaces are removed before the length check. Convert.ToUInt64 with base 2
            // then throws FormatException for any character other than 0 or 1.
            VerifyBinaryBitLength(binaryString);

            return Convert.ToUInt64(binaryString, 2);
        }

        private ulong ConvertHexStringToUInt64(string hexString)
        {
            // After the length check, the hex text is parsed, turned into a binary string without
            // leading zeros, and parsed again through the binary path, which also runs the binary
            // length check.
            VerifyHexadecimalBitlength(hexString);

            // The only reason there's a dependancy on the bit-length in this method 
            // is due to the ConvertUInt64ToBinaryString() method.

            string binaryString = ConvertUInt64ToBinaryString(Convert.ToUInt64(hexString, 16));

            return ConvertBinaryStringToUInt64(binaryString);
        }

        /// <summary>
        /// This is a support method. Very useful for getting a 64bit string in order to
        /// be used for hex conversions etc.
        /// </summary>
        private static string ConvertUInt64ToBinaryString(ulong valueToConvert)
        {
            string binaryString = string.Empty;
            // Builds all 64 bits, most significant first, then strips leading zeros but keeps one
            // character: 5 gives "101" and 0 gives "0".
            for (int i = 63; i >= 0; i--)
            {
                string bit = (((valueToConvert >> i) & 1) == 1) ? "1" : "0";
                binaryString += bit;
            }

            while ((binaryString.Length > 1) & (binaryString.Substring(0, 1) == "0"))
            {
                binaryString = binaryString.Remove(0, 1);
            }

            return binaryString;
        }

        private string ConvertUInt64ToBinaryStringWithCorrectBitLength(ulong valueToConvert, bool formatWithSpaces)
        {
            string binaryString = null;
            // Only the low CalculateBitLength() bits are emitted, so 0x1FF with a length of 8
            // gives "11111111". If the length is zero or less, the loop does not run and the
            // method returns null.
            for (int i = CalculateBitLength() - 1; i >= 0; i--)
            {
                string bit = (((valueToConvert >> i) & 1) == 1) ? "1" : "0";
                // A space follows each bit whose index is a non-zero multiple of 4, grouping from
                // the right: 0x95A with 12 bits gives "1001 0101 1010".
                if (((i % 4 == 0) & (i != 0)) & formatWithSpaces)
                {
                    bit += " ";
                }
                binaryString += bit;
            }

            return binaryString;
        }

        private string GetDisplayValueRange(int index)
        {
            string displayValue = string.Empty;
            // An index past the last range gives an empty string. Otherwise min and max each carry
            // the unit and are placed into the localized range format, and the range name follows.
            if (index < _parameter.ValueRangeConstraints.Count)
            {
                ulong minValue = _parameter.ValueRangeConstraints[index].Min;
                ulong maxValue = _parameter.ValueRangeConstraints[index].Max;
                string name = _parameter.ValueRangeConstraints[index].Name;

                string minAsString = FormatValue(minValue) + GetUnitName();
                string maxAsString = FormatValue(maxValue) + GetUnitName();
                string formatKey = typeof(NumericPresenter).FullName + ".ValueRangeFormat";
                string format = DeviceModelInfrastructure.LanguageService.GetText(formatKey);

                displayValue += String.Format(CultureInfo.InvariantCulture, format, minAsString, maxAsString);
                displayValue += FormatName(name, false);
            }
            return displayValue;
        }
    }
}
