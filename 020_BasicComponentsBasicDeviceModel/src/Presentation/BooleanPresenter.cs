/*
 * Presents a boolean parameter as a selection between its allowed values. GetDisplayValue turns a
 * value into text. With editable set it gives "0" or "1". Otherwise it gives the name of a named
 * discrete value, or falls back to ValueText, which picks the digit or a language text by display
 * format. The restriction lists, default, value and parse paths all go through it, and TryParse
 * compares input with every form it can produce, so shown text can be typed back.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using BasicComponents.BasicDeviceModel.Parameter;

namespace BasicComponents.BasicDeviceModel.Presentation
{
    /// <summary>
    /// The editable (engineering) text of a boolean is "0" or "1". The shown text is the digit
    /// (Dec, BinaryDecimal) or a text: the name of its discrete value when one is given, else the
    /// language text of True/False, On/Off or Yes/No. Input accepts the digits, "true"/"false"
    /// and every text shown for the two values.
    /// </summary>
    public class BooleanPresenter : TextValuePresenter<bool>
    {
        protected const string BooleanValueFalse = "0";
        protected const string BooleanValueTrue = "1";

        private readonly BooleanParameter _parameter;
        private readonly BooleanDisplayFormat _displayFormat;

        public BooleanPresenter(BooleanParameter parameter, BooleanDisplayFormat displayFormat)
            : base(parameter)
        {
            _parameter = parameter;
            _displayFormat = displayFormat;
        }

        public override EditorType EditorType
        {
            get { return EditorType.Selection; }
        }

        public override string GetInputValidationRegExp
        {
            // Accepts any text that is non-blank once surrounding whitespace is trimmed;
            // whitespace-only input fails. Parse then decides whether the text names a value.
            get { return @"^\s*(?<value>\S(.*\S)?)\s*$"; }
        }

        protected override bool CurrentValue
        {
            get { return _parameter.Value; }
            set { _parameter.Value = value; }
        }

        protected override bool ReplicationValue
        {
            get { return _parameter.DeviceReplicationValue; }
        }

        protected override ParameterState TestValue(bool value)
        {
            return _parameter.TestValue(value);
        }

        protected override string[] FormatAllValueRestrictions()
        {
            var result = new List<string>();
            // One shown text is produced per allowed value, in the order AllowedValues gives.
            foreach (bool value in AllowedValues())
            {
                result.Add(GetDisplayValue(value, false));
            }
            return result.ToArray();
        }

        protected override IDiscreteValue[] FormatValueRestrictions()
        {
            var result = new List<IDiscreteValue>();
            foreach (bool value in AllowedValues())
            {
                // Each restriction is built from the editable digit and the shown text, in that
                // order.
                result.Add(new DiscreteValue(GetDisplayValue(value, true), GetDisplayValue(value, false)));
            }
            return result.ToArray();
        }

        protected override string FormatDefaultValue()
        {
            // When the parameter has no default value, the text is empty.
            return _parameter.HasDefaultValue ? GetDisplayValue(_parameter.DefaultValue, false) : string.Empty;
        }

        protected override string FormatMaximumValue(bool ignoreConstraintsCheck)
        {
            return string.Empty;
        }

        protected override string FormatMinimumValue(bool ignoreConstraintsCheck)
        {
            return string.Empty;
        }

        /// <summary>
        /// The value is edited as its digit, while display and device texts are shown names.
        /// </summary>
        protected override string FormatValue()
        {
            string text = base.FormatValue();
            // An empty base text is kept; any other text is replaced by the digit of the current
            // value.
            return text.Length == 0 ? text : GetDisplayValue(_parameter.Value, true);
        }

        protected override string FormatDisplayValue()
        {
            // The display text is the base's formatting, without the digit substitution that
            // FormatValue applies.
            return base.FormatValue();
        }

        protected override string FormatValueHelpText()
        {
            return FormatDisplayValue();
        }

        protected override string ToText(bool value)
        {
            return GetDisplayValue(value, false);
        }

        protected override bool Parse(string text)
        {
            bool value;
            if (!TryParse(text, out value))
            {
                throw new FormatException(text);
            }
            // A text that matches no form throws a FormatException carrying the input.
            return value;
        }

        /// <summary>
        /// The editable text is the digit; the shown text prefers the discrete value's name.
        /// </summary>
        protected string GetDisplayValue(bool value, bool editable)
        {
            if (editable)
            {
                return value ? BooleanValueTrue : BooleanValueFalse;
            }
            // Discrete values without a NameKey are skipped. The first one with a matching value
            // and a key wins.
            foreach (NamedBooleanDiscreteValue discreteValue in _parameter.ValueConstraints)
            {
                if (discreteValue.Value == value && !string.IsNullOrEmpty(discreteValue.NameKey))
                {
                    return discreteValue.Name;
                }
            }
            return ValueText(value);
        }

        private string ValueText(bool value)
        {
            string suffix;
            switch (_displayFormat)
            {
                case BooleanDisplayFormat.Dec:
                    return GetDisplayValue(value, true);
                case BooleanDisplayFormat.OnOff:
                    suffix = value ? ".On" : ".Off";
                    break;
                case BooleanDisplayFormat.YesNo:
                    suffix = value ? ".Yes" : ".No";
                    break;
                default:
                    suffix = value ? ".True" : ".False";
                    break;
            }
            // The key is this class's full name plus the suffix, e.g. the full name followed by
            // ".On" for true in OnOff format.
            return DeviceModelInfrastructure.LanguageService.GetText(typeof(BooleanPresenter).FullName + suffix);
        }

        private IEnumerable<bool> AllowedValues()
        {
            // Without constraints both values are allowed. Otherwise only the constrained values
            // are allowed, each once, in first-seen order: constraints true, true, false give
            // {true, false}.
            if (_parameter.ValueConstraints.Count == 0)
            {
                return new[] { false, true };
            }
            var values = new List<bool>();
            foreach (NamedBooleanDiscreteValue discreteValue in _parameter.ValueConstraints)
            {
                if (!values.Contains(discreteValue.Value))
                {
                    values.Add(discreteValue.Value);
                }
            }
            return values;
        }

        private bool TryParse(string text, out bool value)
        {
            // Surrounding whitespace is ignored; a null text throws a NullReferenceException here.
            text = text.Trim();
            foreach (bool candidate in new[] { false, true })
            {
                // Each candidate is matched three ways: "False"/"True" ignoring case, the digit,
                // and the shown text. False is tried first, so it wins if a text matches both.
                // Example: " TRUE " trims to "TRUE", which matches true.ToString().
                if (string.Equals(text, candidate.ToString(CultureInfo.InvariantCulture), StringComparison.OrdinalIgnoreCase)
                    || string.Equals(text, GetDisplayValue(candidate, true), StringComparison.CurrentCultureIgnoreCase)
                    || string.Equals(text, GetDisplayValue(candidate, false), StringComparison.CurrentCultureIgnoreCase))
                {
                    value = candidate;
                    return true;
                }
            }
            value = false;
            return false;
        }
    }
}
