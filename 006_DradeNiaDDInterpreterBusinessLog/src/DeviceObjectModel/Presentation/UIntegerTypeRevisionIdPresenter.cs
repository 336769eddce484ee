/*
 * Presents an 8-bit revision ID as a major and a minor number, keeping major in the high nibble
 * and minor in the low nibble. The major/minor text shown to the user comes from a localized
 * format string. User input must match the V-prefixed pattern; it is parsed back into the raw byte
 * and then passed to the UIntegerTypePresenter base for testing and storing. Minimum and maximum
 * are shown as 0.0 and 15.15, the limits of a nibble, but only when constraint checks are ignored.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter;
using static DradeNia.DDInterpreter.BusinessLogic.Resources;
using BasicComponents.BasicDeviceModel.Parameter;
using BasicComponents.BasicDeviceModel.Presentation;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Presentation
{
    class UIntegerTypeRevisionIdPresenter : UIntegerTypePresenter
    {
        public UIntegerTypeRevisionIdPresenter(UIntegerType type) : base(type)
        {
            // Nibble packing needs exactly one byte, so any other bit length fails at
            // construction.
            if (type.BitLength != 8)
                throw new InvalidOperationException("Bit length of UInteger associated with revisionID must be 8.");
        }

        /// <summary>
        /// Gets the input validation reg exp.
        /// </summary>
        /// <value>The input validation reg exp.</value>
        public override string GetInputValidationRegExp
        {
            get
            {
                // This matches "V", optional whitespace, a major of one or two digits, and an
                // optional dot with a one- or two-digit minor. For example, "V1.2", "V 3.10" and
                // "V7" all match, and a missing minor is read as 0.
                return @"^(?<value>(V(\s)?(?<major>((\d){1,2}))(\.(?<minor>((\d){1,2})))?))$";
            }
        }

        /// <summary>
        /// Gets the format string.
        /// </summary>
        /// <value>The format string.</value>
        private string FormatString
        {
            // Looked up on each use, so the text follows the language service's current text for
            // the key.
            get { return Infrastructure.LanguageService.GetText(GetType().FullName + ".RevisionIDFormat"); }
        }

        /// <summary>
        /// Formats the default value.
        /// </summary>
        /// <returns></returns>
        protected override string FormatDefaultValue()
        {
            return FormatValue((byte) Parameter.DefaultValue);
        }


        /// <summary>
        /// Formats the device replication value.
        /// </summary>
        /// <returns></returns>
        protected override string FormatDeviceReplicationValue()
        {
            if (IsWriteOnlyPresenter() || !IsDeviceReplicationValueAvailable())
                return string.Empty;

            return FormatValue((byte)Parameter.DeviceReplicationValue);
        }

        /// <summary>
        /// Formats the display value.
        /// </summary>
        /// <returns></returns>
        protected override string FormatDisplayValue()
        {
            return FormatValue();
        }

        /// <summary>
        /// Formats the maximum value.
        /// </summary>
        /// <param name="ignoreConstraintsCheck">if set to <c>true</c> [ignore constraints check].</param>
        /// <returns></returns>
        protected override string FormatMaximumValue(bool ignoreConstraintsCheck)
        {
            // Both nibbles are at their maximum of 15, which is raw byte 0xFF.
            return ignoreConstraintsCheck ? string.Format(FormatString, 15, 15) : string.Empty;
        }

        /// <summary>
        /// Formats the minimum value.
        /// </summary>
        /// <param name="ignoreConstraintsCheck">if set to <c>true</c> [ignore constraints check].</param>
        /// <returns></returns>
        protected override string FormatMinimumValue(bool ignoreConstraintsCheck)
        {
            return ignoreConstraintsCheck ? string.Format(FormatString, 0, 0) : string.Empty;
        }

        /// <summary>
        /// Formats the value.
        /// </summary>
        /// <returns></returns>
        protected override string FormatValue()
        {
            if (IsWriteOnlyPresenter() || !IsValueAvailable())
                return string.Empty;

            return FormatValue((byte)Parameter.Value);
        }

        /// <summary>
        /// Formats the value help text.
        /// </summary>
        /// <returns></returns>
        protected override string FormatValueHelpText()
        {
            return FormatValue();
        }

        /// <summary>
        /// Sets the engineering value.
        /// </summary>
        /// <param name="engineeringValue">The engineering value.</param>
        protected override void SetEngineeringValue(string engineeringValue)
        {
            byte major;
            byte minor;
            // The input is converted to its raw byte in decimal invariant text, for example "V1.2"
            // becomes "18", because the base setter expects the raw integer.
            string value = Convert.ToString(GetRawValueFromRevisionId(engineeringValue, out minor, out major), CultureInfo.InvariantCulture);
            base.SetEngineeringValue(value);
        }

        /// <summary>
        /// Tests the engineering value.
        /// </summary>
        /// <param name="testValue">The test value.</param>
        /// <returns></returns>
        protected override ItemState TestEngineeringValue(string testValue)
        {
            ItemState itemState;
            try
            {
                byte major;
                byte minor;
                // Parsing can throw, for example on null input, and the catch below turns any such
                // failure into an Invalid state.
                byte rawValue = GetRawValueFromRevisionId(testValue, out major, out minor);

                // Parsed parts can reach 99, so both must be checked for fitting a nibble before
                // the packed byte means anything. For example, major 16 shifted left by 4 is 256,
                // which truncates to 0 in a byte.
                if (!IsInRange(major, minor))
                {
                    itemState = PresenterBase.TestItemState(Parameter.Active, ParameterState.Invalid);
                }
                else
                {
                    // Only an in-range value is handed to the parameter's own test, which applies
                    // the parameter's constraints to the packed raw byte.
                    itemState = PresenterBase.TestItemState(Parameter.Active, Parameter.TestValue(rawValue));
                }
            }
            catch (Exception)
            {
                // Any exception during parsing or testing is reported as Invalid, combined with
                // the parameter's Active flag, instead of propagating.
                itemState = PresenterBase.TestItemState(Parameter.Active, ParameterState.Invalid);
            }
            return itemState;
        }

        private string FormatValue(byte value)
        {
            // The high nibble is major and the low nibble is minor, so raw 0x12 (18) is shown with
            // major 1 and minor 2.
            int majorRevision = value >> 4;
            int minorRevision = value & 0xF;

            return string.Format(FormatString, majorRevision, minorRevision);
        }

        private byte GetRawValueFromRevisionId(string testValue, out byte major, out byte minor)
        {
            Regex regExp = new Regex(GetInputValidationRegExp);
            Match match = regExp.Match(testValue);
            major = 0;
            minor = 0;
            // If the input does not match, neither group succeeds and both parts stay 0, so
            // unmatched text packs to raw 0.
            Group group = match.Groups["major"];
            if (group.Success)
            {
                major = byte.Parse(group.Value);
            }

            group = match.Groups["minor"];
            if (group.Success)
            {
                minor = byte.Parse(group.Value);
            }
            // Major 1 and minor 2 give (1 << 4) | 2 = 0x12. The inner byte cast drops any bits
            // above eight, and a minor above 15 would overlap the major nibble, so callers that
            // need a valid result check IsInRange first.
            return (byte)((byte)(major << 4) | minor);
        }

        private static bool IsInRange(byte major, byte minor)
        {
            return (major < 16) && (minor < 16);
        }
    }
}
