/*
 * Adapts a float parameter for display and editing. Each Format* member turns the current,
 * default, replication, minimum or maximum value into text through GetDisplayValue, which first
 * looks for a discrete constraint with an equal value and then for a range that contains the
 * value. From that match it decides whether the number, the unit and the constraint name are
 * shown. Parsing runs the other way in TestEngineeringValue and SetEngineeringValue. When a
 * ValueTransformer is present, displayed values are raw-to-engineering conversions and typed text
 * is converted back to raw before it reaches the parameter. The class is also its own
 * IPrimitiveItemReporter.
 */
using System;
using BasicComponents.BaseServices;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;

using BasicComponents.BasicDeviceModel.Parameter;

namespace BasicComponents.BasicDeviceModel.Presentation
{
    /// <summary>
    /// Single parameter presenter.
    /// </summary>
    public class SinglePresenter : FloatPresenter, IPrimitiveItemReporter
    {
        #region fields

        /// <summary>
        /// Parameter instance.
        /// </summary>
        readonly SingleParameter _parameter;
        #endregion
        #region constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="SinglePresenter"/> class.
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        [SuppressMessage(
            "Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods",
            Justification = "A base constructor is responsible to validate the parameter.")]
        public SinglePresenter(SingleParameter parameter)
            : base(parameter)
        {
            // Keeps the typed parameter so members can use its float-specific constraint lists and
            // values without casting.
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
                // Text is also the result when there are neither discrete nor range constraints,
                // because no branch below matches. For example, 2 discrete and 0 ranges gives
                // Selection, 0 discrete and 1 range gives Text, and 2 discrete and 1 range gives
                // SelectionOrText.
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

        /// <inheritdoc /> 
        public override string GetInputValidationRegExp
        {
            get
            {
                // The separator comes from the current culture, the same one Convert.ToSingle uses
                // when the text is parsed. It is placed after a backslash so a "." matches
                // literally. The trailing group accepts anything after a space, so "1.5 mV" passes
                // and the named group captures "1.5".
                string decimalSeparator = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;

                // Expression: (integer) + (optional decimal separator and any number of decimals) + (optional (exponential notation)) with all sequences allowed to be k x positive/negative.
                string value = @"(?<value>^(\-?\d+(\" + decimalSeparator + @"\d+)?([eE]\-?\d+)?))(([ ][\w\W]*)?)$";

                return value;
            }
        }

        /// <inheritdoc />
        public override IPrimitiveItemReporter Reporter { get { return this; } }

        /// <inheritdoc />
        public string ReportValue
        {
            // Reports the editable form from FormatValue(), so a named value keeps its number. The
            // result is empty when the presenter is write-only or no value is available.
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

            // With a transformer, the text is in engineering units and must be mapped back to a
            // raw value before the parameter can judge it.
            if (HasValueTransformer())
            {
                try
                {
                    // A text that does not parse is reported as Invalid, as without a transformer.
                    double testValueAsDouble = double.Parse(testValue, NumberStyles.Float, CultureInfo.CurrentCulture);
                    double testValueAsValue = ValueTransformer.ToRawValue(testValueAsDouble);

                    // Narrowing to float can lose precision, so the parameter tests the float
                    // nearest to the raw double: 0.1 becomes about 0.100000001.
                    float testValueAsFloat = Convert.ToSingle(testValueAsValue, CultureInfo.CurrentCulture);
                    testResult = TestItemState(_parameter.Active, _parameter.TestValue(testValueAsFloat));
                }
                catch (Exception)
                {
                    // Any failure while parsing or converting is reported as Invalid, combined
                    // with the parameter's Active flag, rather than being thrown.
                    testResult = TestItemState(_parameter.Active, ParameterState.Invalid);
                }
            }
            else
            {
                try
                {
                    // Without a transformer, the text is parsed directly with the current culture.
                    // Malformed text throws, and the catch below reports it as Invalid.
                    float testValueAsFloat = Convert.ToSingle(testValue, CultureInfo.CurrentCulture);
                    testResult = TestItemState(_parameter.Active, _parameter.TestValue(testValueAsFloat));
                }
                catch (Exception)
                {
                    testResult = TestItemState(_parameter.Active, ParameterState.Invalid);
                }
            }

            return testResult;
        }

        /// <inheritdoc />
        protected override string[] FormatAllValueRestrictions()
        {
            int paramIndex = _parameter.ValueConstraints.Count;
            int paramRangeIndex = _parameter.ValueRangeConstraints.Count;
            int counter = paramIndex + paramRangeIndex;

            // An array of one is allocated even when there are no constraints, because the else
            // branch fills slot 0 with the overall range.
            string[] listItems = (counter > 0) ? new string[counter] : new string[1];

            if (counter > 0)
            {
                if (paramIndex > 0)
                {
                    // Looping the list with a basic loop to get index variable.
                    for (int index = 0; index < paramIndex; index++)
                    {
                        // Discrete entries use the editable form, so each one shows its value
                        // together with its name.
                        listItems[index] = GetDisplayValue(_parameter.ValueConstraints[index].Value, true);
                    }
                }

                if (paramRangeIndex > 0)
                {
                    // Looping the list with a basic loop to get index variable.
                    for (int index = 0; index < paramRangeIndex; index++)
                    {
                        // Range entries follow the discrete ones. With 2 discrete constraints and
                        // 1 range, the range text lands at index 2.
                        listItems[paramIndex + index] = GetDisplayValueRange(index);
                    }
                }
            }
            else
            {
                string fullNameFormat = typeof(NumericPresenter).FullName + ".ValueRangeFormat";
                ILanguageService lService = DeviceModelInfrastructure.LanguageService;
                string format = lService.GetText(fullNameFormat);
                // Falls back to a single localized range text built from the base MinValue and
                // MaxValue.
                listItems[0] = string.Format(CultureInfo.InvariantCulture, format, MinValue, MaxValue);
            }

            return listItems;
        }

        /// <inheritdoc />
        protected override string FormatDefaultValue()
        {
            float valueDefaultValue = _parameter.DefaultValue;
            // Uses the non-editable form, so a default that equals a named discrete constraint
            // shows only the name.
            return GetDisplayValue(valueDefaultValue, false);
        }

        /// <inheritdoc />
        protected override string FormatDeviceReplicationValue()
        {
            // Returns empty when the presenter is write-only or no device replication value exists
            // yet.
            if (IsWriteOnlyPresenter() || (IsDeviceReplicationValueAvailable() == false))
            {
                return string.Empty;
            }

            float replicationValue = _parameter.DeviceReplicationValue;
            return GetDisplayValue(replicationValue, false);
        }

        /// <inheritdoc />
        protected override string FormatMaximumValue(bool ignoreConstraintsCheck)
        {
            // When only discrete constraints exist, the limits are hidden unless the caller forces
            // them. Once any range exists, AbsoluteMaximum is shown.
            if ((_parameter.ValueConstraints.Count != 0 && _parameter.ValueRangeConstraints.Count == 0) &&
                !ignoreConstraintsCheck)
            {
                return string.Empty;
            }

            float valueMaximum = _parameter.AbsoluteMaximum;
            string text = GetDisplayValue(valueMaximum, false);
            // With more than one range, the absolute maximum spans several ranges, so
            // AddMaximumPrefix changes the text.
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

            float valueMinimum = _parameter.AbsoluteMinimum;
            string text = GetDisplayValue(valueMinimum, false);
            // Mirrors the maximum: with more than one range, AddMinimumPostfix changes the text.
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

            float currentValue = _parameter.Value;
            // editable true keeps the number in front of a matching discrete name, so the text can
            // be edited and parsed back.
            return GetDisplayValue(currentValue, true);
        }

        /// <inheritdoc />
        protected override string FormatDisplayValue()
        {
            if (IsWriteOnlyPresenter() || (IsValueAvailable() == false))
            {
                return string.Empty;
            }

            float currentValue = _parameter.Value;
            // editable false shows only the name when the value matches a named discrete
            // constraint.
            return GetDisplayValue(currentValue, false);
        }

        /// <summary>
        /// Formats the value.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>Formated value.</returns>
        protected string FormatValue(float value, bool ignoreTransformer = false, bool useHelpFormat = false)
        {
            string stringValue;

            // The transformer is skipped when ignoreTransformer is set or when IsValidConversion
            // rejects the float. In those cases the raw float is formatted instead.
            if (HasValueTransformer() && IsValidConversion(value) && !ignoreTransformer)
            {
                double doubleValue = Convert.ToDouble(value);
                double engineeringValue = ValueTransformer.ToEngineeringValue(doubleValue);
                if (useHelpFormat)
                {
                    // The help format is chosen only through FormatValueHelpText. All other
                    // callers pass false and get the user format code.
                    stringValue = string.Format(CultureInfo.CurrentCulture, GetFloatHelpFormatCode(), engineeringValue);
                }
                else
                {
                    stringValue = string.Format(CultureInfo.CurrentCulture, GetFormatCode(NumberSystem), engineeringValue);
                }
                
                stringValue = NumericPresenter.NormalizeFloat(stringValue);
            }
            else
            {
                // Raw values are formatted with the number-system format code and then normalized
                // by NormalizeFloat, the same as transformed ones.
                stringValue = string.Format(CultureInfo.CurrentCulture, GetFormatCode(NumberSystem), value);
                stringValue = NumericPresenter.NormalizeFloat(stringValue);
            }

            return stringValue;
        }

        /// <inheritdoc />
        protected override string FormatValueHelpText()
        {
            // The help text uses the editable form and the help format, applied to the current
            // value.
            return GetDisplayValue(_parameter.Value, true, true);
        }

        /// <inheritdoc />
        protected override IDiscreteValue[] FormatValueRestrictions()
        {
            int paramIndex = _parameter.ValueConstraints.Count;
            // Only discrete constraints become entries, so the array is empty when there are none.
            // Ranges are never listed here.
            IDiscreteValue[] listItems = new IDiscreteValue[paramIndex];

            if (paramIndex > 0)
            {
                // Looping the list with a basic loop to get index variable.
                for (int index = 0; index < paramIndex; index++)
                {
                    // Each entry pairs the editable text (number and name) with the display text
                    // (name only when one is set).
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
        protected string GetDisplayValue(float value, bool editable, bool useHelpFormat = false)
        {
            ValueConstraintBase nameItem = null;
            if (_parameter.ValueConstraints.Count > 0)
            {
                // iterate constraint list
                for (int i = 0; i < _parameter.ValueConstraints.Count; i++)
                {
                    NamedSingleDiscreteValue constr = _parameter.ValueConstraints[i];
                    // Matching uses exact float equality and the first equal constraint wins. A
                    // value that differs only by rounding will not match.
                    if (constr.Value == value)
                    {
                        nameItem = constr;
                        break;
                    }
                }
            }

            bool isTicket = false;
            // Ranges are searched only if no discrete constraint matched. Bounds are inclusive and
            // the first containing range wins.
            if (_parameter.ValueRangeConstraints.Count > 0 && nameItem == null)
            {
                // iterate constraint list
                for (int i = 0; i < _parameter.ValueRangeConstraints.Count; i++)
                {
                    NamedSingleValueRange constr = _parameter.ValueRangeConstraints[i];
                    if (constr.Min <= value && constr.Max >= value)
                    {
                        nameItem = constr;
                        isTicket = true;
                        break;
                    }
                }
            }

            bool hasName = (nameItem != null) && !String.IsNullOrEmpty(nameItem.Name);

            // Worked cases: a named discrete match that is not editable gives name only; a named
            // discrete match that is editable gives number and name, without the unit; a named
            // range gives number, unit and name; no name gives number and unit.
            bool addValue = !hasName | isTicket | editable;
            bool addUnit = !hasName | isTicket;

            string formatedValue = String.Empty;
            if (addValue)
            {
                formatedValue = FormatValue(value, false, useHelpFormat) + formatedValue;
            }
            if (addUnit)
            {
                formatedValue += this.GetUnitName(false);
            }
            if (hasName)
            {
                // The second argument is true only for a non-editable discrete match, the case
                // where the name stands alone.
                formatedValue += this.FormatName(nameItem.Name, !(editable | isTicket));
            }

            return formatedValue;
        }

        /// <inheritdoc />
        protected override void SetEngineeringValue(string engineeringValue)
        {
            // Unlike TestEngineeringValue, parse and conversion exceptions here are not caught, so
            // they reach the caller.
            if (HasValueTransformer())
            {
                double engineeringValueAsDouble = Double.Parse(engineeringValue, NumberStyles.Float, CultureInfo.CurrentCulture);
                // Maps the engineering value back to raw and narrows it to float before storing
                // it.
                float engineeringValueAsSingle = Convert.ToSingle(ValueTransformer.ToRawValue(engineeringValueAsDouble), CultureInfo.CurrentCulture);

                _parameter.Value = engineeringValueAsSingle;
            }
            else
            {
                float engineeringValueAsSingle = Convert.ToSingle(engineeringValue, CultureInfo.CurrentCulture);
                _parameter.Value = engineeringValueAsSingle;
            }
        }

        /// <summary>
        /// Gets the display value range.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <returns>Display value range.</returns>
        private string GetDisplayValueRange(int index)
        {
            string text = string.Empty;
            // An index past the end of the range list yields an empty string.
            if (index < _parameter.ValueRangeConstraints.Count)
            {
                float min = _parameter.ValueRangeConstraints[index].Min;
                float max = _parameter.ValueRangeConstraints[index].Max;
                string name = _parameter.ValueRangeConstraints[index].Name;

                // Both bounds go through FormatValue with default arguments, so the transformer
                // applies, and the unit is appended to each.
                string displayMin = FormatValue(min) + GetUnitName(false);
                string displayMax = FormatValue(max) + GetUnitName(false);

                string fullNameFormat = typeof(NumericPresenter).FullName + ".ValueRangeFormat";
                ILanguageService lService = DeviceModelInfrastructure.LanguageService;
                string format = lService.GetText(fullNameFormat);

                // The localized format receives the formatted minimum and maximum as arguments 0
                // and 1, and the range name follows.
                text += string.Format(CultureInfo.InvariantCulture, format, displayMin, displayMax);
                text += FormatName(name, false);
            }
            return text;
        }

        /// <summary>
        /// Checks if float is correct to convert it to double.
        /// </summary>
        /// <param name="value">Converted value.</param>
        /// <returns>True if converstion is correct otherwise false.</returns>
        [SuppressMessage(
                "Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes",
                Justification = "May fail to test a exotic test value, no problem here")]
        private static bool IsValidConversion(float value)
        {
            bool result;
            try
            {
                Convert.ToDouble(value);
                result = true;
            }
            catch (OverflowException)
            {
                result = false;
            }

            return result;
        }
        #endregion

    }
}
