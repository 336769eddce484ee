/*
 * Holds the number system, unit code and optional value transformer of a numeric parameter and
 * turns them into display text. Every text pattern is fetched from
 * DeviceModelInfrastructure.LanguageService under a key made of this class's full name plus a
 * suffix, then filled with string.Format using invariant culture, so wording and placement live in
 * the language texts. NormalizeFloat does not use instance state: it rewrites exponent notation
 * written in the current culture so the exponent becomes a multiple of three, shifting the decimal
 * separator to match.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using BasicComponents.BasicDeviceModel.Parameter;

namespace BasicComponents.BasicDeviceModel.Presentation
{
    /// <summary>
    /// Base class for both, the view model and edit model of a presenter for numeric values (derived from DeviceParameter). It contains the display info, converts a value to a string and back and enforces validation and consistency constraints.
    /// </summary>
    public abstract class NumericPresenter : PrimitivePresenter
    {
        #region Constructor

        protected NumericPresenter(NumericParameter numericParameter)
            : base(numericParameter)
        {
            // UnitCode and ValueTransformer stay null until set, so a new presenter has no unit
            // and no transformer.
            NumberSystem = NumberSystem.Decimal;
        }

        #endregion

        #region Methods.Public

        /// <summary>
        /// Gets the localized unit name of the presented value.
        /// </summary>
        /// <param name="useAlternativeFormat">Use an alternative format for the unit name</param>
        /// <returns>The formatted unit name, or an empty string if no unit code is set.</returns>
        public string GetUnitName(bool useAlternativeFormat = false)
        {
            string unitNameString = string.Empty;
            // An empty or null UnitCode returns an empty string without querying either service.
            // Otherwise the language pattern receives the unit text as its first argument.
            if (!string.IsNullOrEmpty(UnitCode))
            {
                string languageTextId;
                // The flag only switches which language key supplies the pattern; the unit lookup
                // stays the same.
                if (useAlternativeFormat)
                {
                    languageTextId = typeof(NumericPresenter).FullName + ".UnitNameFormat2";
                }
                else
                {
                    languageTextId = typeof(NumericPresenter).FullName + ".UnitNameFormat";
                }
                string formatCode = DeviceModelInfrastructure.LanguageService.GetText(languageTextId);
                string unitString = DeviceModelInfrastructure.UnitService.GetUnit(UnitCode);
                unitNameString += string.Format(CultureInfo.InvariantCulture, formatCode, unitString);
            }
            return unitNameString;
        }

        #endregion

        #region Methods.Internal

        /// <summary>
        /// Adds the maximum prefix to a value.
        /// </summary>
        /// <param name="value">The value to add the prefix.</param>
        /// <returns> A string with the added prefix.</returns>
        internal string AddMaximumPrefix(string value)
        {
            string languageTextId = typeof(NumericPresenter).FullName + ".ValueRangeMaximumPrefix";
            string prefix = DeviceModelInfrastructure.LanguageService.GetText(languageTextId);
            // The value is substituted as the first argument of the language pattern, so position
            // and wording of the prefix come from the language text.
            return string.Format(CultureInfo.InvariantCulture, prefix, value);
        }

        /// <summary>
        /// Adds the minimum postfix to a value.
        /// </summary>
        /// <param name="value">The value to add the postfix.</param>
        /// <returns> A string with the added postfix.</returns>
        internal string AddMinimumPostfix(string value)
        {
            string languageTextId = typeof(NumericPresenter).FullName + ".ValueRangeMinimumPostfix";
            string postfix = DeviceModelInfrastructure.LanguageService.GetText(languageTextId);
            // Works like AddMaximumPrefix, with its own language key.
            return string.Format(CultureInfo.InvariantCulture, postfix, value);
        }

        /// <summary>
        /// Returns the string set as format code.
        /// </summary>
        /// <returns>A string set as format code.</returns>
        internal string GetFormatCode(NumberSystem numberSystem)
        {
            string formatCodeUnitString;

            // Decimal has its own key; every other system maps to a key built from the class full
            // name plus a suffix naming that system.
            if (numberSystem == NumberSystem.Decimal)
            {
                string languageTextId = typeof(NumericPresenter).FullName + ".FloatFormat";
                formatCodeUnitString = DeviceModelInfrastructure.LanguageService.GetText(languageTextId);
            }
            else
            {
                var languageTextId = typeof(NumericPresenter).FullName;

                switch (numberSystem)
                {
                    case NumberSystem.DecimalE5:
                        formatCodeUnitString = DeviceModelInfrastructure.LanguageService.GetText(languageTextId + ".FloatFormatDecimalE5");
                        break;
                    case NumberSystem.Decimal0:
                        formatCodeUnitString = DeviceModelInfrastructure.LanguageService.GetText(languageTextId + ".FloatFormatDecimal0");
                        break;
                    case NumberSystem.Decimal1:
                        formatCodeUnitString = DeviceModelInfrastructure.LanguageService.GetText(languageTextId + ".FloatFormatDecimal1");
                        break;
                    case NumberSystem.Decimal2:
                        formatCodeUnitString = DeviceModelInfrastructure.LanguageService.GetText(languageTextId + ".FloatFormatDecimal2");
                        break;
                    case NumberSystem.Decimal3:
                        formatCodeUnitString = DeviceModelInfrastructure.LanguageService.GetText(languageTextId + ".FloatFormatDecimal3");
                        break;
                    case NumberSystem.Decimal4:
                        formatCodeUnitString = DeviceModelInfrastructure.LanguageService.GetText(languageTextId + ".FloatFormatDecimal4");
                        break;
                    case NumberSystem.Decimal5:
                        formatCodeUnitString = DeviceModelInfrastructure.LanguageService.GetText(languageTextId + ".FloatFormatDecimal5");
                        break;
                    case NumberSystem.Decimal6:
                        formatCodeUnitString = DeviceModelInfrastructure.LanguageService.GetText(languageTextId + ".FloatFormatDecimal6");
                        break;
                    case NumberSystem.Decimal7:
                        formatCodeUnitString = DeviceModelInfrastructure.LanguageService.GetText(languageTextId + ".FloatFormatDecimal7");
                        break;
                    case NumberSystem.Decimal8:
                        formatCodeUnitString = DeviceModelInfrastructure.LanguageService.GetText(languageTextId + ".FloatFormatDecimal8");
                        break;
                    case NumberSystem.Decimal9:
                        formatCodeUnitString = DeviceModelInfrastructure.LanguageService.GetText(languageTextId + ".FloatFormatDecimal9");
                        break;
                    default:
                        // Any system outside Decimal, DecimalE5 and Decimal0 to Decimal9 has no
                        // pattern and raises ArgumentOutOfRangeException.
                        throw new ArgumentOutOfRangeException("numberSystem");
                }
            }
            return formatCodeUnitString;
        }

        /// <summary>
        /// Gets the format code for floats.
        /// </summary>
        /// <returns>A string containing the float format code.</returns>
        internal string GetFloatHelpFormatCode()
        {
            string languageTextId = typeof(NumericPresenter).FullName + ".FloatHelpFormat";
            // Returns the raw text, with no value formatted into it.
            return DeviceModelInfrastructure.LanguageService.GetText(languageTextId);
        }

        /// <summary>
        /// Returns whether this parameter has a value transformer.
        /// </summary>
        /// <returns>A bool that represents whether this parameter applies a value transformer.</returns>
        internal bool HasValueTransformer()
        {
            var hasValueTransformer = false;
            // True exactly when ValueTransformer is non-null; the transformer itself is not
            // called.
            if (ValueTransformer != null)
            {
                hasValueTransformer = true;
            }
            return hasValueTransformer;
        }

        /// <summary>
        /// Normalizes a presentation of a float into a presentation that respects common conventions.
        /// </summary>
        /// <param name="floatToNormalize">The string that holds the presentation of the float to normalize.</param>
        /// <returns>The normalized presentation of the passed float.</returns>
        internal static string NormalizeFloat(string floatToNormalize)
        {
            // Input without a usable match is returned as is apart from removing plus signs; for
            // example "5e3" stays "5e3" because the mantissa pattern needs at least two digits.
            string normalizedNumber = floatToNormalize;
            // The current culture's separator is used both in the pattern and when moving it, so
            // input must be written in that culture.
            string decimalSeparator = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;

            // The mantissa is anchored to the start of the string; additionalInfo matches any
            // trailing text, including none.
            var regularExpression = new Regex(@"(?<mantissa>^([+-]?\d+\" + decimalSeparator + "?\\d+))?(?<delimiter>([eE]))(?<exponent>[+-]?\\d+)?(?<additionalInfo>[\\w\\W]*)?");
            Match match = regularExpression.Match(floatToNormalize);
            Group resultGroupExponent = match.Groups["exponent"];
            Group resultGroupMantissa = match.Groups["mantissa"];
            Group resultGroupDelimiter = match.Groups["delimiter"];
            Group resultGroupAdditionalInfo = match.Groups["additionalInfo"];
            if (resultGroupExponent.Success && resultGroupMantissa.Success && resultGroupDelimiter.Success)
            {
                int exponent = int.Parse(resultGroupExponent.Value, CultureInfo.CurrentCulture);
                string mantissa = resultGroupMantissa.Value;
                // Each step lowers the exponent by one and moves the separator one digit right,
                // appending a zero when digits run out, until the exponent is a multiple of three.
                // With separator ".", "1.234e2" becomes "12.34" at exponent 1 and "123.4" at
                // exponent 0. A negative exponent keeps falling, since the C# remainder keeps the
                // sign: -4 becomes -6.
                while ((exponent % 3) != 0)
                {
                    exponent--;
                    int indexOfDecimalSeparator = mantissa.IndexOf(decimalSeparator, StringComparison.Ordinal);
                    // With no separator left, the shift starts after the last digit.
                    if (indexOfDecimalSeparator < 0)
                    {
                        indexOfDecimalSeparator = mantissa.Length;
                    }
                    else
                    {
                        mantissa = mantissa.Remove(indexOfDecimalSeparator, 1);
                    }
                    indexOfDecimalSeparator++;
                    if (indexOfDecimalSeparator > mantissa.Length)
                    {
                        mantissa = mantissa + "0";
                    }
                    mantissa = mantissa.Insert(indexOfDecimalSeparator, decimalSeparator);
                }
                // A zero exponent drops the delimiter, leaving only the mantissa.
                if (exponent == 0)
                {
                    normalizedNumber = mantissa;
                }
                else
                {
                    // For a positive exponent with at least three digits after the separator, the
                    // separator moves three more places and the exponent drops by three, keeping
                    // it a multiple of three. "1.2345e3" becomes "1234.5", and "1.234e3" becomes
                    // "1234", as no separator is reinserted at the end.
                    if (mantissa.Contains(decimalSeparator) && ((mantissa.Substring(mantissa.IndexOf(decimalSeparator, StringComparison.Ordinal) + 1)).Length >= 3) && (exponent > 0))
                    {
                        for (int i = 0; i < 3; i++)
                        {
                            exponent--;
                            int indexOfDecimalSeparator = mantissa.IndexOf(decimalSeparator, StringComparison.Ordinal);
                            mantissa = mantissa.Remove(indexOfDecimalSeparator, 1);
                            indexOfDecimalSeparator++;
                            if (indexOfDecimalSeparator < mantissa.Length)
                            {
                                mantissa = mantissa.Insert(indexOfDecimalSeparator, decimalSeparator);
                            }
                        }
                    }
                    if (exponent == 0)
                    {
                        normalizedNumber = mantissa;
                    }
                    else
                    {
                        // The exponent is written with invariant culture and without a plus sign.
                        normalizedNumber = mantissa + resultGroupDelimiter.Value + exponent.ToString(CultureInfo.InvariantCulture);
                    }
                }

                // Trailing text after the exponent is appended unchanged.
                if (resultGroupAdditionalInfo.Success)
                {
                    normalizedNumber = normalizedNumber + resultGroupAdditionalInfo.Value;
                }
            }
            // Applies to every result, including unmatched input and any plus sign inside the
            // appended text.
            normalizedNumber = normalizedNumber.Replace("+", string.Empty);
            return normalizedNumber;
        }

        #endregion

        #region Properties
        /// <summary>
        /// Starts as Decimal; NumberSystemHelper and GetFormatCode treat Decimal, DecimalE5 and
        /// Decimal0 to Decimal9 as the decimal family.
        /// </summary>
        public NumberSystem NumberSystem
        {
            get;
            set;
        }

        /// <summary>
        /// Passed to the unit service by GetUnitName; null or empty means no unit text.
        /// </summary>
        public string UnitCode
        {
            get;
            set;
        }

        public IValueTransformer ValueTransformer
        {
            get; set;
        }

        #endregion
    }
}
