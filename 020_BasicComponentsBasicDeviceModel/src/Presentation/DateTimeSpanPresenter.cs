/*
 * Parses and formats HighGranularityTimeSpan values as text, reusing DateTimePresenter's match and
 * number helpers with its own pattern. One leading minus applies to the whole span, so parsing
 * multiplies every component by the sign, and formatting prints a single minus before the absolute
 * value of each component. The value, replication value, test, default and min/max range all come
 * from the DateTimeSpanParameter.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using BasicComponents.BasicDeviceModel.Datatypes;
using BasicComponents.BasicDeviceModel.Parameter;

namespace BasicComponents.BasicDeviceModel.Presentation
{
    /// <summary>
    /// Presents a time span as "[-]d.hh:mm:ss.nnnnnnnnn"; input may leave out the days and the
    /// nanoseconds.
    /// </summary>
    public class DateTimeSpanPresenter : TextValuePresenter<HighGranularityTimeSpan>
    {
        /// <summary>
        /// Days are optional and have no digit limit, while hours, minutes and seconds take one or
        /// two digits each, so "25:00:00" still matches. Only one sign is allowed, and it stands
        /// before everything else.
        /// </summary>
        private const string Pattern = @"^\s*(?<value>(?<sign>-)?((?<d>\d+)\.)?(?<h>\d{1,2}):(?<mi>\d{1,2}):(?<s>\d{1,2})(\.(?<ns>\d{1,9}))?)\s*$";
        private readonly DateTimeSpanParameter _parameter;

        public DateTimeSpanPresenter(DateTimeSpanParameter parameter)
            : base(parameter)
        {
            _parameter = parameter;
        }

        public override string GetInputValidationRegExp
        {
            get { return Pattern; }
        }

        protected override HighGranularityTimeSpan CurrentValue
        {
            get { return _parameter.Value; }
            set { _parameter.Value = value; }
        }

        protected override HighGranularityTimeSpan ReplicationValue
        {
            get { return _parameter.DeviceReplicationValue; }
        }

        protected override ParameterState TestValue(HighGranularityTimeSpan value)
        {
            return _parameter.TestValue(value);
        }

        protected override string FormatDefaultValue()
        {
            return _parameter.HasDefaultValue ? ToText(_parameter.DefaultValue) : string.Empty;
        }

        protected override string FormatMaximumValue(bool ignoreConstraintsCheck)
        {
            return ToText(_parameter.MaximumTime);
        }

        protected override string FormatMinimumValue(bool ignoreConstraintsCheck)
        {
            return ToText(_parameter.MinimumTime);
        }

        protected override string FormatValueHelpText()
        {
            return FormatMinimumValue(true) + " - " + FormatMaximumValue(true);
        }

        protected override string ToText(HighGranularityTimeSpan value)
        {
            // The span counts as negative when any component is negative. For example, hours -1
            // and minutes -30 print as "-0.01:30:00.000000000", which Parse reads back as hours -1
            // and minutes -30. Components of mixed sign are all printed under the one minus. Days
            // are always printed, even when they are zero.
            bool negative = value.Days < 0 || value.Hours < 0 || value.Minutes < 0 || value.Seconds < 0 || value.Nanoseconds < 0;
            return string.Format(CultureInfo.InvariantCulture, "{0}{1}.{2:D2}:{3:D2}:{4:D2}.{5:D9}", negative ? "-" : string.Empty,
                Math.Abs(value.Days), Math.Abs(value.Hours), Math.Abs(value.Minutes), Math.Abs(value.Seconds), Math.Abs(value.Nanoseconds));
        }

        protected override HighGranularityTimeSpan Parse(string text)
        {
            Match match = DateTimePresenter.Match(text, Pattern);
            // The sign is -1 or 1 and multiplies every component, so "-1.02:00:00" yields days -1
            // and hours -2.
            int sign = match.Groups["sign"].Success ? -1 : 1;
            // Without a days group the days are 0, so "01:00:00" is one hour.
            int days = match.Groups["d"].Success ? DateTimePresenter.Number(match, "d") : 0;
            return new HighGranularityTimeSpan(sign * days, sign * DateTimePresenter.Number(match, "h"), sign * DateTimePresenter.Number(match, "mi"),
                sign * DateTimePresenter.Number(match, "s"), sign * DateTimePresenter.Nanoseconds(match.Groups["ns"]));
        }
    }
}
