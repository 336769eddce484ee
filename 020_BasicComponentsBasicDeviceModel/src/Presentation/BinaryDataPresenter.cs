/*
 * Shows a binary parameter's bytes as two-digit hexadecimal octets and parses such text back. The
 * TextValuePresenter base drives display and input. This class supplies the value accessors, the
 * validation pattern, the length help text and the two conversions, ToText and Parse. Values are
 * read and written directly on the parameter.
 */
using System;
using System.Globalization;
using System.Text;
using BasicComponents.BasicDeviceModel.Parameter;

namespace BasicComponents.BasicDeviceModel.Presentation
{
    /// <summary>
    /// Presents binary data as hexadecimal octets separated by spaces, e.g. "01 A2 FF".
    /// </summary>
    public class BinaryDataPresenter : TextValuePresenter<byte[]>
    {
        private readonly BinaryDataParameter _parameter;

        public BinaryDataPresenter(BinaryDataParameter parameter)
            : base(parameter)
        {
            _parameter = parameter;
        }

        public override string GetInputValidationRegExp
        {
            // Accepts empty input or pairs of hex digits, each pair optionally preceded by one
            // space, with surrounding whitespace outside the value group. "01A2 FF" and "" match,
            // while "1A2" and "01  A2" do not.
            get { return @"^\s*(?<value>([0-9a-fA-F]{2}([ ]?[0-9a-fA-F]{2})*)?)\s*$"; }
        }

        protected override byte[] CurrentValue
        {
            get { return _parameter.Value; }
            set { _parameter.Value = value; }
        }

        protected override byte[] ReplicationValue
        {
            get { return _parameter.DeviceReplicationValue; }
        }

        protected override ParameterState TestValue(byte[] value)
        {
            return _parameter.TestValue(value);
        }

        protected override string FormatDefaultValue()
        {
            return _parameter.HasDefaultValue ? ToText(_parameter.DefaultValue) : string.Empty;
        }

        protected override string FormatMaximumValue(bool ignoreConstraintsCheck)
        {
            string format = DeviceModelInfrastructure.LanguageService.GetText(typeof(BinaryDataPresenter).FullName + ".LengthHelp");
            // The help text is a language text whose {0} placeholder takes the parameter's Length.
            return string.Format(CultureInfo.CurrentCulture, format, _parameter.Length);
        }

        protected override string FormatMinimumValue(bool ignoreConstraintsCheck)
        {
            // Binary data has no minimum value to show.
            return string.Empty;
        }

        protected override string FormatValueHelpText()
        {
            // The value help is the length text, with constraint checks ignored.
            return FormatMaximumValue(true);
        }

        protected override string ToText(byte[] data)
        {
            if (data == null)
            {
                return string.Empty;
            }
            var builder = new StringBuilder();
            foreach (byte octet in data)
            {
                if (builder.Length > 0)
                {
                    builder.Append(' ');
                }
                // Example: {0x01, 0xA2, 0xFF} gives "01 A2 FF"; an empty array gives "".
                builder.Append(octet.ToString("X2", CultureInfo.InvariantCulture));
            }
            return builder.ToString();
        }

        protected override byte[] Parse(string text)
        {
            // All spaces are removed first, so "01A2" and "01 A2" both parse to {0x01, 0xA2}, and
            // "" gives an empty array.
            string digits = text.Replace(" ", string.Empty);
            if (digits.Length % 2 != 0)
            {
                throw new FormatException(text);
            }
            var data = new byte[digits.Length / 2];
            for (int i = 0; i < data.Length; i++)
            {
                // Each byte comes from the digit pair at 2*i; for "01A2", i = 1 reads "A2" = 0xA2.
                // Non-hex digits make byte.Parse throw a FormatException.
                data[i] = byte.Parse(digits.Substring(2 * i, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture);
            }
            return data;
        }
    }
}
