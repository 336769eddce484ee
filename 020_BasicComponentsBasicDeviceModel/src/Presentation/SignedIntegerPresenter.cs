using System;
using BasicComponents.BaseServices;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;

using BasicComponents.BasicDeviceModel.Parameter;

namespace BasicComponents.BasicDeviceModel.Presentation
{
    /// <summary>
    /// Signed integer parameter presenter.
    /// </summary>
    public class SignedIntegerPresenter : IntegerPresenter, IPrimitiveItemReporter
    {
        #region fields

        /// <summary>
        /// Parameter instance.
        /// </summary>
        readonly SignedIntegerParameter _parameter;
        #endregion

        #region constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="SignedIntegerPresenter"/> class.
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        [SuppressMessage(
            "Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", 
            Justification="A base constructor is responsible to validate the parameter.")]
        public SignedIntegerPresenter(SignedIntegerParameter parameter)
            : base(parameter)
        {
            // The same instance is kept in a field typed as the concrete parameter, so the members
            // below can reach signed-integer members such as ValueConstraints and AbsoluteMaximum.
            _parameter = parameter;
        }

        #endregion
        #region Properties

        /// <inheritdoc /> 
        public override EditorType EditorType
        {
            [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1502:AvoidExcessiveComplexity", Justification = "We want to consider both Constraints and RangeConstraints here so it is needed to increase complexity.")]
            get
            {
                // With neither discrete constraints nor ranges the text editor stays the choice.
                // Discrete values alone give a pick list. Both kinds give a list that also accepts
                // typed values.
                EditorType eType = EditorType.Text;
                if ((_parameter.ValueConstraints.Count > 0) && (_parameter.ValueRangeConstraints.Count == 0))
                {
                    eType = EditorType.Selection;
                }
                else if ((_parameter.ValueConstraints.Count == 0) && (_parameter.ValueRangeConstraints.Count > 0))
                {
                    eType = EditorType.Text;
                }
                else if ((_parameter.ValueConstraints.Count > 0) && (_parameter.ValueRangeConstraints.Count > 0))
                {
                    eType = EditorType.SelectionOrText;
                }

                return eType;
            }
        }

        /// <summary>
        /// Gets the parameter.
        /// </summary>
        public SignedIntegerParameter Parameter
        {
            get { return _parameter; }
        }

        /// <inheritdoc />
        public override IPrimitiveItemReporter Reporter { get { return this; } }

        /// <inheritdoc />
        public string ReportValue
        {
            [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations", Justification = "By design this property will only return a string.")]
            get { return FormatValue(); }
        }

        #endregion

        #region Other

        /// <inheritdoc />
        [SuppressMessage(
            "Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes",
            Justification = "May fail to test a exotic test value, no problem here")]
        protected internal override ItemState TestEngineeringValue(string testValue)
        {
            ItemState testResult;

            // If a presentation value transformation if specified then this transformation will be applied on the test value before testing occurs.
            if (HasValueTransformer())
            {
                try
                {
                    // At first the test value has to be transformed back from its engineering representation to its raw representation.
                    double testValueAsDouble  = double.Parse(testValue, NumberStyles.Float, CultureInfo.CurrentCulture);
                    double testValueAsRawValueTransformerValue = ValueTransformer.ToRawValue(testValueAsDouble);

                    // At second the test value has to be transformed back from double (Value Transformer) to its native representation.
                    long testValueAsInt64 = Convert.ToInt64(testValueAsRawValueTransformerValue);
                    testResult = TestItemState(_parameter.Active, _parameter.TestValue(testValueAsInt64));
                }
                catch (Exception)
                {
                    testResult = TestItemState(_parameter.Active, ParameterState.Invalid);
                }
            }
            else
            {
                try
                {
                    // A value without a transformer is read in the presenter's current number
                    // system, so "FF" in hexadecimal mode is tested as a register bit pattern, not
                    // as decimal text.
                    long testValueAsInt64 = ConvertNumberFormatSpecificStringToValue(testValue);
                    testResult = TestItemState(_parameter.Active, _parameter.TestValue(testValueAsInt64));
                }
                catch (Exception)
                {
                    testResult = TestItemState(_parameter.Active, ParameterState.Invalid);
                }
            }

            return testResult;
        }

        /// <summary>
        /// Converts the a string that holds a number specified by the number format of that presenter.
        /// </summary>
        /// <param name="valueToConvert">The value to convert.</param>
        /// <returns>
        /// Returns the converted value  as as Int64.
        /// </returns>
        protected long ConvertNumberFormatSpecificStringToValue(string valueToConvert)
        {
            long returnValue;
            // Only binary, hexadecimal and decimal can be parsed. Octal and Custom throw
            // NotImplementedException, which TestEngineeringValue turns into Invalid but
            // SetEngineeringValue passes on to its caller.
            switch (NumberSystem)
            {
                case NumberSystem.Binary:
                    returnValue = ConvertBinaryStringToInt64(valueToConvert);
                    break;
                case NumberSystem.Octal:
                    throw new NotImplementedException();
                case NumberSystem.Hexadecimal:
                    returnValue = ConvertHexStringToInt64(valueToConvert);
                    break;
                case NumberSystem.Custom:
                    throw new NotImplementedException();
                case NumberSystem.Decimal:
                default:
                    // Decimal parsing uses the current culture, so group and sign characters
                    // follow the user's locale.
                    returnValue = Convert.ToInt64(valueToConvert, CultureInfo.CurrentCulture);
                    break;
            }

            return returnValue;
        }

        /// <inheritdoc />
        protected override string[] FormatAllValueRestrictions()
        {
            int paramIndex = _parameter.ValueConstraints.Count;
            int paramRangeIndex = _parameter.ValueRangeConstraints.Count;
            int counter = paramIndex + paramRangeIndex;

            // At least one slot is always allocated, so a parameter with no constraints still
            // lists its overall range.
            string[] listItems = (counter > 0) ? new string[counter] : new string[1];

            if (counter > 0)
            {
                // Discrete values fill the first slots and ranges follow from offset paramIndex.
                // For 2 values and 3 ranges the ranges land in slots 2 to 4.
                if (paramIndex > 0)
                {
                    // Looping the list with a basic loop to get index variable.
                    for (int index = 0; index < paramIndex; index++)
                    {
                        listItems[index] = GetDisplayValue(_parameter.ValueConstraints[index].Value, true);
                    }
                }

                if (paramRangeIndex > 0)
                {
                    // Looping the list with a basic loop to get index variable.
                    for (int index = 0; index < paramRangeIndex; index++)
                    {
                        listItems[paramIndex + index] = GetDisplayValueRange(index);
                    }
                }
            }
            else
            {
                // The range format text is looked up under the NumericPresenter key, so all
                // numeric presenters share one localized pattern.
                string fullNameFormat = typeof(NumericPresenter).FullName + ".ValueRangeFormat";
                ILanguageService lService = DeviceModelInfrastructure.LanguageService;
                string format = lService.GetText(fullNameFormat);
                listItems[0] = string.Format(CultureInfo.InvariantCulture, format, MinValue, MaxValue);
            }

            return listItems;
        }

        /// <inheritdoc />
        protected override string FormatDefaultValue()
        {
            long valueDefaultValue = _parameter.DefaultValue;
            return GetDisplayValue(valueDefaultValue, false);
        }

        /// <inheritdoc />
        protected override string FormatDeviceReplicationValue()
        {
            if (IsWriteOnlyPresenter() || (IsDeviceReplicationValueAvailable() == false))
            {
                return string.Empty;
            }

            long replicationValue = _parameter.DeviceReplicationValue;
            return GetDisplayValue(replicationValue, false);
        }

        /// <inheritdoc />
        protected override string FormatMaximumValue(bool ignoreConstraintsCheck)
        {
            // With discrete values but no range, the limits are left empty so only the list shows.
            // The caller can force them with ignoreConstraintsCheck.
            if((_parameter.ValueConstraints.Count != 0 && _parameter.ValueRangeConstraints.Count == 0) &&
                !ignoreConstraintsCheck)
            {
                return string.Empty;
            }

            long valueMaximum = _parameter.AbsoluteMaximum;
            string text = GetDisplayValue(valueMaximum, false);
            // With several ranges the absolute maximum spans all of them, so a prefix marks it as
            // an overall bound.
            if (_parameter.ValueRangeConstraints.Count > 1)
            {
                text = AddMaximumPrefix(text);
            }

            return text;
        }

        /// <inheritdoc />
        protected override string FormatMinimumValue(bool ignoreConstraintsCheck)
        {
            // Don't show min (and max) values if only constraints are available.
            if ((_parameter.ValueConstraints.Count != 0 && _parameter.ValueRangeConstraints.Count == 0) &&
                ignoreConstraintsCheck == false)
            {
                return string.Empty;
            }

            long valueMinimum = _parameter.AbsoluteMinimum;
            string text = GetDisplayValue(valueMinimum, false);
            // With several ranges the absolute minimum spans all of them, so a postfix marks it as
            // an overall bound.
            if (_parameter.ValueRangeConstraints.Count > 1)
            {
                text = AddMinimumPostfix(text);
            }

            return text;
        }

        /// <inheritdoc />
        protected override string FormatValue()
        {
            if (IsWriteOnlyPresenter() || (IsValueAvailable() == false))
            {
                return string.Empty;
            }

            long currentValue = _parameter.Value;
            // editable = true keeps the numeric value in front of a constraint name, so the edit
            // box holds something that can be parsed back.
            return GetDisplayValue(currentValue, true);
        }

        /// <inheritdoc />
        protected override string FormatDisplayValue()
        {
            if (IsWriteOnlyPresenter() || (IsValueAvailable() == false))
            {
                return string.Empty;
            }

            long currentValue = _parameter.Value;
            return GetDisplayValue(currentValue, false);
        }

        /// <summary>
        /// Formats the value.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>Formated value.</returns>
        protected string FormatValue(long value, bool ignoreTransformer = false, bool useHelpFormat = false)
        {
            string convertedValue;

            // Binary and hexadecimal output ignore the value transformer and show the raw register
            // bits.
            if (NumberSystem == NumberSystem.Binary)
            {
                convertedValue = ConvertInt64ToBinaryString(value, true);
                convertedValue = AppendBinPostfix(convertedValue);
            }
            else if (NumberSystem == NumberSystem.Octal)
            {
                throw new NotImplementedException();
            }
            else if (NumberSystem == NumberSystem.Hexadecimal)
            {
                // Convert the 64bit binary string representation to a hexadecimal number.
                ulong hexBase = Convert.ToUInt64(ConvertInt64ToBinaryString(value, false), 2);

                // Calculate length of 0-prepends
                int fillLength = CalculateBitLength() / 4;

                // Combine Format to X20
                string formatX = "{0:X" + fillLength.ToString(CultureInfo.InvariantCulture) + "}";
                convertedValue = string.Format(CultureInfo.CurrentCulture, formatX, hexBase);

                convertedValue = AppendHexPostfix(convertedValue);
            }
            else
            {
                // Decimal output applies the transformer unless the caller asks for the raw value.
                // GetDisplayValueRange, for example, calls FormatValue without that flag.
                if (HasValueTransformer() && !ignoreTransformer)
                {
                    double engineeringValue = ValueTransformer.ToEngineeringValue(value);
                    if (useHelpFormat)
                    {
                        convertedValue = string.Format(CultureInfo.CurrentCulture, GetFloatHelpFormatCode(), engineeringValue);
                    }
                    else
                    {
                        convertedValue = string.Format(CultureInfo.CurrentCulture, GetFormatCode(NumberSystem), engineeringValue);
                    }
                    convertedValue = NumericPresenter.NormalizeFloat(convertedValue);
                }
                else if (NumberSystemHelper.IsDecimalWithPrecision(NumberSystem))
                {
                    convertedValue = string.Format(CultureInfo.CurrentCulture, GetFormatCode(NumberSystem), value);
                    convertedValue = NumericPresenter.NormalizeFloat(convertedValue);
                }
                else
                {
                    convertedValue = string.Format(CultureInfo.CurrentCulture, "{0}", value);
                }
            }

            return convertedValue;
        }

        /// <inheritdoc />
        protected override string FormatValueHelpText()
        {
            return GetDisplayValue(_parameter.Value, true, true);
        }

        /// <inheritdoc />
        protected override IDiscreteValue[] FormatValueRestrictions()
        {
            int paramIndex = _parameter.ValueConstraints.Count;
            IDiscreteValue[] listItems = new IDiscreteValue[paramIndex];

            if (paramIndex > 0)
            {
                // Looping the list with a basic loop to get index variable.
                for (int index = 0; index < paramIndex; index++)
                {
                    listItems[index] = new DiscreteValue(
                                        GetDisplayValue(this._parameter.ValueConstraints[index].Value, true),
                                        GetDisplayValue(this._parameter.ValueConstraints[index].Value, false));
                }
            }
            return listItems;
        }

        /// <summary>
        /// Gets the display value.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="editable">Determines if the value is editable.</param> 
        /// <param name="useHelpFormat">Determines if help format should be used instead of user format.</param>
        /// <returns>Formated display value.</returns>
        protected string GetDisplayValue(long value, bool editable, bool useHelpFormat = false)
        {
            ValueConstraintBase nameItem = null;
            if (_parameter.ValueConstraints.Count > 0)
            {
                // iterate constraint list
                for (int i = 0; i < _parameter.ValueConstraints.Count; i++)
                {
                    NamedSignedIntegerDiscreteValue constr = _parameter.ValueConstraints[i];
                    if (constr.Value == value)
                    {
                        nameItem = constr;
                        break;
                    }
                }
            }

            bool isTicket = false;
            if (_parameter.ValueRangeConstraints.Count > 0 && nameItem == null)
            {
                // iterate constraint list
                for (int i = 0; i < _parameter.ValueRangeConstraints.Count; i++)
                {
                    // Ranges are checked only when no discrete value matched. Bounds are inclusive
                    // and the first matching range wins.
                    NamedSignedIntegerValueRange constr = _parameter.ValueRangeConstraints[i];
                    if (constr.Min <= value && constr.Max >= value)
                    {
                        nameItem = constr;
                        isTicket = true;
                        break;
                    }
                }
            }

            bool hasName = (nameItem != null) && !String.IsNullOrEmpty(nameItem.Name);

            // A named discrete value shows only its name unless editable. A value inside a named
            // range always shows number and unit too. Unnamed values always show number and unit.
            bool addValue = !hasName | isTicket | editable;
            bool addUnit = !hasName | isTicket;

            string formatedValue = String.Empty;
            if (addValue)
            {
                formatedValue = FormatValue(value, false, useHelpFormat) + formatedValue;
            }
            // Units are added only in decimal modes, because binary and hexadecimal show raw bits.
            if (NumberSystemHelper.IsAnyDecimal(NumberSystem) && addUnit)
            {
                formatedValue += this.GetUnitName(false);
            }
            if (hasName)
            {
                // The name gets the standalone form only when it replaces the number, meaning a
                // discrete value shown read-only.
                formatedValue += this.FormatName(nameItem.Name, !(editable | isTicket));
            }

            return formatedValue;
        }

        /// <inheritdoc />
        protected override void SetEngineeringValue(string engineeringValue)
        {
            // If a presentation value transformation if specified then this transformation will be applied on the engineering value before the value gets set.
            if (HasValueTransformer())
            {
                // At first the engineering value is parsed to a double representation.
                double engineeringValueAsDouble = Double.Parse(engineeringValue, NumberStyles.Float, CultureInfo.CurrentCulture);

                // At second the parsed engineering value will be transformed back to a its raw value and finally converted to its native type (Int64).
                long engineeringValueAsInt64 = Convert.ToInt64(ValueTransformer.ToRawValue(engineeringValueAsDouble));
                _parameter.Value = engineeringValueAsInt64;
            }
            else
            {
                long engineeringValueAsInt64 = ConvertNumberFormatSpecificStringToValue(engineeringValue);
                _parameter.Value = engineeringValueAsInt64;
            }
        }

        /// <summary>
        /// Converts a binary string to Int64.
        /// </summary>
        /// <param name="binaryString">A string holding binary digits with a length of 64.</param>
        /// <returns>
        /// A Int64 value representing the binary string specified.
        /// </returns>
        private long ConvertBinaryStringToInt64(string binaryString)
        {
            // Remove all spaces that may exist in the binary string.
            binaryString = binaryString.Replace(" ", string.Empty);
            // The length is checked before padding, so input wider than the register throws here
            // rather than being truncated.
            VerifyBinaryBitLength(binaryString);

            // Fill with sign.
            string convertableString = NormalizeBinaryInt64String(FillBinaryStringWithZeroUpToBitLength(binaryString));

            // Convert the binary string to Int64
            long integer = Convert.ToInt64(convertableString, 2);
            return integer;
        }

        /// <summary>
        /// Converts a hexadecimal string to Int64.
        /// </summary>
        /// <param name="hexString">String holding an hexadecimal number
        /// with a length that shall not exceed the bit length of a/the current register.</param>
        /// <returns>
        /// Returns a Int64 value representing the hexadecimal number represented in the given hexadecimal string.
        /// </returns>
        private long ConvertHexStringToInt64(string hexString)
        {
            // The width is checked on the hex text first, before its value is sign-extended to the
            // register width.
            VerifyHexadecimalBitlength(hexString);

            // Convert the hex string to a int64 number.
            long integer = Convert.ToInt64(hexString, 16);

            // Convert the int64 number to a binary string.
            string binaryString = Convert.ToString(integer, 2);

            // Convert that binary string to number.
            return ConvertBinaryStringToInt64(binaryString);
        }
        
        /// <summary>
        /// Converts the specified Int64 value to a binary string.
        /// </summary>
        /// <param name="valueToConvert">The Int64 value to convert to a binary string.</param>
        /// <param name="formatWithSpaces">Determines if binary string shall be formatted with spaces after every 4th digit.</param>
        /// <returns>
        /// A string holding the a binary representation of the value specified.
        /// </returns>
        private string ConvertInt64ToBinaryString(long valueToConvert, bool formatWithSpaces)
        {
            string binaryString = null;

            // Only the low CalculateBitLength bits are emitted, most significant first. Higher
            // bits of value are ignored.
            for (int i = CalculateBitLength() - 1; i >= 0; i--)
            {
                // Performe bit shift operation on the value and add the bit to the string representation.
                string bitValue = ((valueToConvert >> i) & 1) == 1 ? "1" : "0";

                // Add a space to the binary representation after every 4th bit. That increases readability.
                if ((i % 4 == 0 && i != 0) && formatWithSpaces)
                {
                    bitValue += " ";
                }

                // Built the binary string.
                binaryString += bitValue;
            }

            return binaryString;
        }

        /// <summary>
        /// Gets the display value range.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <returns>Display value range.</returns>
        private string GetDisplayValueRange(int index)
        {
            string text = string.Empty;
            if (index < _parameter.ValueRangeConstraints.Count)
            {
                long min = _parameter.ValueRangeConstraints[index].Min;
                long max = _parameter.ValueRangeConstraints[index].Max;
                string name = _parameter.ValueRangeConstraints[index].Name;

                // Range limits are always formatted with the unit, whatever the number system, and
                // go through the default FormatValue overload.
                string displayMin = FormatValue(min) + GetUnitName(false);
                string displayMax = FormatValue(max) + GetUnitName(false);

                string fullNameFormat = typeof(NumericPresenter).FullName + ".ValueRangeFormat";
                ILanguageService lService = DeviceModelInfrastructure.LanguageService;
                string format = lService.GetText(fullNameFormat);

                text += string.Format(CultureInfo.InvariantCulture, format, displayMin, displayMax);
                text += FormatName(name, false);
            }
            return text;
        }

        /// <summary>Normalizes the binary int64 string.</summary>
        /// <param name="integerToNormalize">The integer to normalize.</param>
        private static string NormalizeBinaryInt64String(string integerToNormalize)
        {
            // The first character is taken as the sign bit and repeated on the left up to 64
            // characters. An empty string makes Substring throw.
            string firstvalue = integerToNormalize.Substring(0, 1);
            while (integerToNormalize.Length < 64)
            {
                integerToNormalize = integerToNormalize.Insert(0, firstvalue);
            }

            return integerToNormalize;
        }

        #endregion

    }
}
