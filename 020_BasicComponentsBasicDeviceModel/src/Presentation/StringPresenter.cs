/*
 * Presents a string parameter. Values pass through unchanged in both directions, and the editor is
 * always plain text. Input validation is a regular expression that limits character range and
 * count according to the parameter's StringEncoding and Length. The minimum and maximum are not
 * values: they are localized help texts naming a length (0 or Length) and a character type. There
 * are no constraints, so the restriction lists are empty or hold one blank entry.
 */
using System;
using BasicComponents.BaseServices;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;

using BasicComponents.BasicDeviceModel.Parameter;

namespace BasicComponents.BasicDeviceModel.Presentation
{
    /// <summary>
    /// String parameter presenter.
    /// </summary>
    public class StringPresenter : PrimitivePresenter, IPrimitiveItemReporter
    {
        #region fields

        /// <summary>
        /// Parameter instance.
        /// </summary>
        private readonly StringParameter _parameter;
        #endregion
        #region constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="StringPresenter"/> class.
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        [SuppressMessage(
            "Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods",
            Justification = "A base constructor is responsible to validate the parameter.")]
        public StringPresenter(StringParameter parameter)
            : base(parameter)
        {
            _parameter = parameter;
        }

        #endregion
        #region Properties

        /// <inheritdoc /> 
        public override EditorType EditorType
        {
            get
            {
                // Always Text, since strings have no selection list.
                return EditorType.Text;
            }
        }

        /// <inheritdoc /> 
        public override string GetInputValidationRegExp
        {
            get
            {
                string regExp = string.Empty;
                // Builds a pattern accepting 0 to Length characters in the encoding's range. For
                // example, Length 10 with Ascii7Bit gives the quantifier {0,10}. Utf16 and Utf32
                // throw NotImplementedException, and an encoding matched by no case returns an
                // empty pattern.
                switch (_parameter.StringEncoding)
                {
                    case ParameterStringEncoding.Ascii7Bit:
                        regExp = "(?<value>^([\\x00-\\x7F]){0," + _parameter.Length.ToString(CultureInfo.InvariantCulture) + "}$)";
                        break;
                    case ParameterStringEncoding.Ascii8Bit:
                        // 1252 Latin 1 8-bit ANSI character code range
                        regExp = "(?<value>^([\\x00-\\xFF]){0," + _parameter.Length.ToString(CultureInfo.InvariantCulture) + "}$)";
                        break;
                    case ParameterStringEncoding.Utf16:
                        throw new NotImplementedException("Implement RegEx for UTF16.");
                    case ParameterStringEncoding.Utf32:
                        throw new NotImplementedException("Implement RegEx for UTF32.");
                    case ParameterStringEncoding.Utf8:
                        // Unicode character code range                        
                        regExp = "(?<value>^([\\u0000-\\uFFFF]){0," + _parameter.Length.ToString(CultureInfo.InvariantCulture) + "}$)";
                        break;
                }

                return regExp;
            }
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
        protected internal override ItemState TestEngineeringValue(string testValue)
        {
            // No parsing is needed, so the raw text goes straight to the parameter's test,
            // combined with its Active flag.
            return TestItemState(_parameter.Active, _parameter.TestValue(testValue));
        }

        /// <inheritdoc />
        protected override string[] FormatAllValueRestrictions()
        {
            // A single blank entry stands in for the restriction list, since strings have no
            // constraints.
            return new[] { string.Empty };
        }

        /// <inheritdoc />
        protected override string FormatDefaultValue()
        {
            return _parameter.DefaultValue;
        }

        /// <inheritdoc />
        protected override string FormatMaximumValue(bool ignoreConstraintsCheck)
        {
            // The maximum is a help text naming Length, not a value.
            return FormatStringHelpText(_parameter.Length);
        }

        /// <inheritdoc />
        protected override string FormatMinimumValue(bool ignoreConstraintsCheck)
        {
            // The minimum is the same help text with a length of 0.
            return FormatStringHelpText(0);
        }

        /// <inheritdoc />
        protected override string FormatValue()
        {
            if (IsWriteOnlyPresenter() || (IsValueAvailable() == false))
            {
                return string.Empty;
            }

            // Returns the stored string as is. The result is empty when the presenter is
            // write-only or no value is available.
            return _parameter.Value;
        }

        /// <inheritdoc />
        protected override string FormatDisplayValue()
        {
            // Display and editable forms are identical for strings.
            return FormatValue();
        }

        /// <inheritdoc />
        protected override string FormatDeviceReplicationValue()
        {
            if (IsWriteOnlyPresenter() || (IsDeviceReplicationValueAvailable() == false))
            {
                return string.Empty;
            }

            return _parameter.DeviceReplicationValue;
        }

        /// <inheritdoc />
        protected override string FormatValueHelpText()
        {
            return string.Empty;
        }

        /// <inheritdoc />
        protected override IDiscreteValue[] FormatValueRestrictions()
        {
            return new IDiscreteValue[] { };
        }

        /// <inheritdoc />
        protected override void SetEngineeringValue(string engineeringValue)
        {
            // Stores the text without conversion. Any length or encoding check is left to the
            // parameter.
            _parameter.Value = engineeringValue;
        }

        /// <summary>
        /// Builds the localized length text. The encoding picks a resource key for the character
        /// type, and Ascii7Bit, Ascii8Bit and any other non-UTF encoding use the ASCII key.
        /// </summary>
        private string FormatStringHelpText(uint amountOfBytes)
        {
            ParameterStringEncoding stringType = _parameter.StringEncoding;
            string charTypeFormat;

            if (stringType == ParameterStringEncoding.Utf8)
            {
                charTypeFormat = typeof(StringPresenter).FullName + ".UTF8";
            }
            else if (stringType == ParameterStringEncoding.Utf16)
            {
                charTypeFormat = typeof(StringPresenter).FullName + ".UTF16";
            }
            else if (stringType == ParameterStringEncoding.Utf32)
            {
                charTypeFormat = typeof(StringPresenter).FullName + ".UTF32";
            }
            else
            {
                // Everything except UTF can be assumed to be ASCII
                charTypeFormat = typeof(StringPresenter).FullName + ".ASCII";
            }

            ILanguageService lService = DeviceModelInfrastructure.LanguageService;
            string charType = lService.GetText(charTypeFormat);

            string fullNameFormatHelp = typeof(StringPresenter).FullName + ".StringLengthHelp";
            string format = lService.GetText(fullNameFormatHelp);

            // The StringLengthHelp format receives the count as argument 0 and the character-type
            // text as argument 1. Length 32 with Utf8, for example, passes 32 and the UTF8 text.
            return string.Format(CultureInfo.CurrentCulture, format, amountOfBytes, charType);
        }

        #endregion

    }
}
