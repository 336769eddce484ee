using System;
using System.Globalization;
using BasicComponents.BasicDeviceModel.Presentation;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter;
using static DradeNia.DDInterpreter.BusinessLogic.Resources;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Presentation
{
    /// <summary>
    /// Presentation component for SDCI Unsigned Integer Time.
    /// </summary>
    abstract class UIntegerTypeTimePresenter : UIntegerTypePresenter
    {
        #region IUIntegerTypeTimePresenter Members

        /// <summary>
        /// Calculates the selectable items.
        /// </summary>
        /// <returns></returns>
        protected abstract IDiscreteValue[] CalculateSelectableItems();

        /// <summary>
        /// Gets the raw value.
        /// </summary>
        /// <param name="time">The offset time.</param>
        /// <returns></returns>
        protected abstract byte GetRawValueFromTime(string time);

        /// <summary>
        /// Gets the time from the raw value.
        /// </summary>
        /// <param name="rawValue">The raw value.</param>
        /// <returns></returns>
        protected abstract double GetTimeFromRawValue(byte rawValue);

        /// <summary>
        /// Gets the time string from the raw value.
        /// </summary>
        /// <param name="rawValue">The raw value.</param>
        /// <returns></returns>
        protected abstract string GetTimeString(byte rawValue);

        #endregion

        /// <summary>
        /// Gets the type of the editor.
        /// </summary>
        /// <value>The type of the editor.</value>
        public override EditorType EditorType
        {
            // Time values are chosen from a fixed list built by CalculateSelectableItems rather
            // than typed freely.
            get { return EditorType.SelectionOrText; }
        }

        /// <summary>
        /// Gets the input validation reg exp.
        /// </summary>
        /// <value>The input validation reg exp.</value>
        public override string GetInputValidationRegExp
        {
            get
            {
                // Accepts an optional number using the current decimal separator, optionally
                // followed by a space and any text such as a unit; an empty string also matches.
                return @"^(?<value>\d+(\" + IntegerPresenter.DecimalSeparator + @"\d+)?)?([ ][\w\W]*)?$";
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="UIntegerTypeTimePresenter"/> class.
        /// </summary>
        /// <param name="type">The type.</param>
        protected UIntegerTypeTimePresenter(UIntegerType type)
            : base(type)
        {
            // The exponent and mantissa encoding used by subclasses assumes exactly one byte, so
            // other bit lengths are rejected at construction.
            if (type.BitLength != 8)
                throw new InvalidOperationException("Bit length of UInteger associated with this time must be 8.");
        }

        /// <summary>
        /// Formats all value restrictions.
        /// </summary>
        /// <returns></returns>
        protected override string[] FormatAllValueRestrictions()
        {
            string[] allValueRestrictions = new string[1];
            string resourceKey = typeof(NumericPresenter).FullName + ".ValueRangeFormat";
            string formatText = base.DeviceModelInfrastructure.LanguageService.GetText(resourceKey);
            // Min and max here are the raw numbers, not times, formatted with the invariant
            // culture.
            allValueRestrictions[0] = string.Format(CultureInfo.InvariantCulture, formatText, MinValue, MaxValue);
            return allValueRestrictions;
        }

        /// <summary>
        /// Formats the default value.
        /// </summary>
        /// <returns></returns>
        protected override string FormatDefaultValue()
        {
            // Casts to byte; the 8-bit check in the constructor keeps the value within byte range.
            return GetTimeString((byte)Parameter.DefaultValue);
        }

        /// <summary>
        /// Formats the device replication value.
        /// </summary>
        /// <returns></returns>
        protected override string FormatDeviceReplicationValue()
        {
            if (IsWriteOnlyPresenter() || !IsDeviceReplicationValueAvailable())
                return string.Empty;

            return GetTimeString((byte)Parameter.DeviceReplicationValue);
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
            return ignoreConstraintsCheck ? GetTimeString((byte)(Parameter.AbsoluteMaximum)) : string.Empty;
        }

        /// <summary>
        /// Formats the minimum value.
        /// </summary>
        /// <param name="ignoreConstraintsCheck">if set to <c>true</c> [ignore constraints check].</param>
        /// <returns></returns>
        protected override string FormatMinimumValue(bool ignoreConstraintsCheck)
        {
            return ignoreConstraintsCheck ? GetTimeString((byte)(Parameter.AbsoluteMinimum)) : string.Empty;
        }

        /// <summary>
        /// Formats the value.
        /// </summary>
        /// <returns></returns>
        protected override string FormatValue()
        {
            if (IsWriteOnlyPresenter() || !IsValueAvailable())
                return string.Empty;

            return GetTimeString((byte)Parameter.Value);
        }

        /// <summary>
        /// Formats the value help text.
        /// </summary>
        /// <returns></returns>
        protected override string FormatValueHelpText()
        {
            // Unlike FormatValue, this ignores write-only and value availability and always
            // formats the current value.
            return GetTimeString((byte)Parameter.Value);
        }

        /// <summary>
        /// Formats the value restrictions.
        /// </summary>
        /// <returns></returns>
        protected override IDiscreteValue[] FormatValueRestrictions()
        {
            return CalculateSelectableItems();
        }

        /// <summary>
        /// Sets the engineering value.
        /// </summary>
        /// <param name="engineeringValue">The engineering value.</param>
        protected override void SetEngineeringValue(string engineeringValue)
        {
            // The user enters a time, but the base class stores and checks the raw byte, so the
            // text is converted first; an out-of-band time throws here.
            string value = Convert.ToString(GetRawValueFromTime(engineeringValue), CultureInfo.InvariantCulture);
            base.SetEngineeringValue(value);
        }

        /// <summary>
        /// Tests the engineering value.
        /// </summary>
        /// <param name="testValue">The test value.</param>
        /// <returns></returns>
        protected override ItemState TestEngineeringValue(string testValue)
        {
            // Same conversion as SetEngineeringValue, so an unparsable or out-of-band time throws
            // instead of returning an item state.
            string value = Convert.ToString(GetRawValueFromTime(testValue), CultureInfo.InvariantCulture);
            return base.TestEngineeringValue(value);
        }
    }
}
