/*
 * Formats a HighGranularityDateTime as fixed-width invariant-culture text and parses entered text
 * back through one regular expression whose named groups feed the constructor. Reads, writes, the
 * test and the default come from the DateTimeParameter, and its minimum and maximum dates form the
 * range help text. Match, Number and Nanoseconds are internal static so that the time span
 * presenter can reuse the same parsing steps with its own pattern.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using BasicComponents.BasicDeviceModel.Datatypes;
using BasicComponents.BasicDeviceModel.Parameter;

namespace BasicComponents.BasicDeviceModel.Presentation
{
    /// <summary>
    /// Presents a date and time as "yyyy-MM-dd HH:mm:ss.nnnnnnnnn"; input may leave out the
    /// nanoseconds or give fewer digits (".5" is half a second).
    /// </summary>
    public class DateTimePresenter : TextValuePresenter<HighGranularityDateTime>
    {
        /// <summary>
        /// Whitespace around the value is allowed but stays outside the value group, and a space or
        /// a T may separate date and time. The digit counts only limit the length of each field, so
        /// the pattern by itself does not reject a month of 13.
        /// </summary>
        private const string Pattern = @"^\s*(?<value>(?<y>\d{4})-(?<mo>\d{1,2})-(?<d>\d{1,2})[ T](?<h>\d{1,2}):(?<mi>\d{1,2}):(?<s>\d{1,2})(\.(?<ns>\d{1,9}))?)\s*$";
        private readonly DateTimeParameter _parameter;

        public DateTimePresenter(DateTimeParameter parameter)
            : base(parameter)
        {
            _parameter = parameter;
        }

        public override string GetInputValidationRegExp
        {
            get { return Pattern; }
        }

        protected override HighGranularityDateTime CurrentValue
        {
            get { return _parameter.Value; }
            set { _parameter.Value = value; }
        }

        protected override HighGranularityDateTime ReplicationValue
        {
            get { return _parameter.DeviceReplicationValue; }
        }

        protected override ParameterState TestValue(HighGranularityDateTime value)
        {
            return _parameter.TestValue(value);
        }

        protected override string FormatDefaultValue()
        {
            return _parameter.HasDefaultValue ? ToText(_parameter.DefaultValue) : string.Empty;
        }

        protected override string FormatMaximumValue(bool ignoreConstraintsCheck)
        {
            return ToText(_parameter.MaximumDate);
        }

        protected override string FormatMinimumValue(bool ignoreConstraintsCheck)
        {
            return ToText(_parameter.MinimumDate);
        }

        protected override string FormatValueHelpText()
        {
            // The range is built from the two bounds with ignoreConstraintsCheck set to true,
            // joined as "min - max".
            return FormatMinimumValue(true) + " - " + FormatMaximumValue(true);
        }

        protected override string ToText(HighGranularityDateTime value)
        {
            // D9 pads the nanoseconds to nine digits, so 500 ns prints as ".000000500", and Parse
            // reads that text back as 500.
            return string.Format(CultureInfo.InvariantCulture, "{0:D4}-{1:D2}-{2:D2} {3:D2}:{4:D2}:{5:D2}.{6:D9}",
                value.Year, value.Month, value.Day, value.Hour, value.Minute, value.Second, value.Nanosecond);
        }

        protected override HighGranularityDateTime Parse(string text)
        {
            // Text that does not match makes Match throw a FormatException, which
            // TestEngineeringValue in the base class turns into an Invalid state.
            Match match = Match(text, Pattern);
            return new HighGranularityDateTime(Number(match, "y"), Number(match, "mo"), Number(match, "d"),
                Number(match, "h"), Number(match, "mi"), Number(match, "s"), Nanoseconds(match.Groups["ns"]));
        }

        internal static Match Match(string text, string pattern)
        {
            Match match = Regex.Match(text, pattern);
            if (!match.Success)
            {
                throw new FormatException(text);
            }
            return match;
        }

        internal static int Number(Match match, string group)
        {
            // int.Parse throws on the empty text of a group that did not match, so callers check
            // Success first for optional groups.
            return int.Parse(match.Groups[group].Value, CultureInfo.InvariantCulture);
        }

        internal static int Nanoseconds(Group digits)
        {
            // A missing fraction gives 0, and a shorter fraction is padded on the right: ".5"
            // becomes 500000000 and ".123" becomes 123000000. The pattern caps the group at nine
            // digits, so the padded value is at most 999999999 and fits an int.
            return digits.Success ? int.Parse(digits.Value.PadRight(9, '0'), CultureInfo.InvariantCulture) : 0;
        }
    }
}
