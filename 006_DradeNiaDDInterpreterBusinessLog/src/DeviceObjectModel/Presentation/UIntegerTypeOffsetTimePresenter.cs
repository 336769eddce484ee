using System;
using System.Globalization;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter;
using static DradeNia.DDInterpreter.BusinessLogic.Resources;
using BasicComponents.BasicDeviceModel.Presentation;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Presentation
{
    /// <summary>
    /// Presentation component to display values of data objects whose type is UIntegerType and
    /// referenced as offset time.
    /// 
    /// The decimal data value is not exposed to the device.
    /// It provides presentation of special values only.
    /// eg. range starts with 0 and end with 224.
    /// If the presented value is changed due to user input it is mapped to a special value between 0 and 224.
    /// eg special cases: 0 displayed with a 'deactivated' text.
    /// </summary>
    class UIntegerTypeOffsetTimePresenter : UIntegerTypeTimePresenter
    {
        /// <summary>
        /// Max value defined by IO Link Specification
        /// </summary>
        private const byte MaxUintValue = 224;

        /// <summary>
        /// Initializes a new instance of the <see cref="UIntegerTypeOffsetTimePresenter"/> class.
        /// </summary>
        /// <param name="type">The type.</param>
        public UIntegerTypeOffsetTimePresenter(UIntegerType type)
            : base(type)
        {
            // Registers 0..224 as the only accepted raw range, so raw codes 225..255 in the last
            // exponent band are rejected by the type even though the encoding could express them.
            type.AddAllowedValueRange(0, MaxUintValue, GetType().FullName + ".AllowedValueRange");
            type.DeviceModelInfrastructure = base.Parameter.DeviceModelInfrastructure;
        }

        #region IUIntegerTypeTimePresenter Members

        /// <summary>
        /// Calculates the selectable items for SDCI UInteger.
        /// </summary>
        /// <returns></returns>
        protected override IDiscreteValue[] CalculateSelectableItems()
        {
            // One entry per raw code 0..224 inclusive, so the array length is MaxUintValue + 1 =
            // 225 and the array index equals the raw value.
            IDiscreteValue[] selectableItems = new IDiscreteValue[MaxUintValue + 1];
            for (int index = 0; index <= MaxUintValue; index++)
            {
                // Raw 0 gets the deactivated text as its second field instead of a plain time, so
                // the combo shows it as a special choice.
                if (index == 0)
                {
                    string offsetFormatSyncDeactResourceKey = typeof (UIntegerTypeOffsetTimePresenter).FullName +
                                                              ".OffsetFormatSynchronizationDeactivatedDisplayText";
                    string offsetFormatSyncDeactText = DeviceModelInfrastructure.LanguageService.GetText(offsetFormatSyncDeactResourceKey);
                    selectableItems[index] = new DiscreteValue(GetTimeString((byte)index), offsetFormatSyncDeactText);
                }
                else
                {
                    selectableItems[index] = new DiscreteValue(GetTimeString((byte)index), GetTimeString((byte)index));    
                }
            }
            return selectableItems;
        }

        /// <summary>
        /// Formats the maximum value.
        /// </summary>
        /// <param name="ignoreConstraintsCheck">if set to <c>true</c> [ignore constraints check].</param>
        /// <returns></returns>
        protected override string FormatMaximumValue(bool ignoreConstraintsCheck)
        {
            // Reports the highest selectable raw code 224 as a time instead of the parameter's
            // absolute maximum used by the base class.
            return ignoreConstraintsCheck ? GetTimeString(MaxUintValue) : string.Empty;
        }

        /// <summary>
        /// Gets the raw value.
        /// </summary>
        /// <param name="offsetTime">The offet time.</param>
        /// <returns></returns>
        protected override byte GetRawValueFromTime(string offsetTime)
        {
            byte exponent;
            byte mantissa;
            double time = Convert.ToDouble(offsetTime, CultureInfo.CurrentCulture);

            // The four bands are contiguous in time: 0..0.63, 0.64..3.16, 3.2..43.52,
            // 44.16..207.36 (for raw 255); a time that falls in a gap between bands, such as 3.18,
            // throws.
            if (time >= GetTimeFromRawValue(0) && time <= GetTimeFromRawValue(63))
            {
                exponent = 0;
                // Band 0 steps by 0.01, so 0.25 maps to mantissa 25; Convert.ToByte rounds to the
                // nearest step rather than truncating.
                mantissa = Convert.ToByte(time / 0.01);
            }
            else if (time >= GetTimeFromRawValue(64) && time <= GetTimeFromRawValue(127))
            {
                exponent = 1;
                // Band 1 starts at 0.64 with step 0.04, so 1.00 gives mantissa 9 and raw 64 + 9 =
                // 73.
                mantissa = Convert.ToByte((time - 0.64) / 0.04);
            }
            else if (time >= GetTimeFromRawValue(128) && time <= GetTimeFromRawValue(191))
            {
                exponent = 2;
                // Band 2 starts at 3.2 with step 0.64, so 4.48 gives mantissa 2 and raw 130.
                mantissa = Convert.ToByte((time - 3.2) / 0.64);
            }
            else if (time >= GetTimeFromRawValue(192) && time <= GetTimeFromRawValue(255))
            {
                exponent = 3;
                // Band 3 starts at 44.16 with step 2.56, so 49.28 gives mantissa 2 and raw 194.
                mantissa = Convert.ToByte((time - 44.16) / 2.56);
            }
            else
            {
                throw new ArgumentOutOfRangeException("offsetTime");
            }

            // The exponent occupies the two top bits and the mantissa the low six, the inverse of
            // GetTimeFromRawValue.
            exponent <<= 6;
            return (byte)(exponent | mantissa);
        }

        /// <summary>
        /// Gets the time from the raw value.
        /// </summary>
        /// <param name="rawValue">The raw value.</param>
        /// <returns></returns>
        protected override double GetTimeFromRawValue(byte rawValue)
        {
            // The top two bits select the band 0..3, so the trailing else of the chain cannot
            // occur for a byte.
            byte exponent = rawValue;
            exponent >>= 6;
            byte mantissa = rawValue;
            // Shifting left then right on a byte drops the two exponent bits, leaving the six-bit
            // mantissa 0..63; example 0xC5 gives exponent 3 and mantissa 5.
            mantissa <<= 2;
            mantissa >>= 2;

            double time = 0;
            if (exponent == 0)
            {
                time = 0.01 * mantissa;
            }
            else if (exponent == 1)
            {
                time = 0.64 + (0.04 * mantissa);
            }
            else if (exponent == 2)
            {
                time = 3.2 + (0.64 * mantissa);
            }
            else if (exponent == 3)
            {
                time = 44.16 + (2.56 * mantissa);
            }
            return time;
        }

        /// <summary>
        /// Gets the time string from the raw value.
        /// </summary>
        /// <param name="rawValue">The raw value.</param>
        /// <returns></returns>
        protected override string GetTimeString(byte rawValue)
        {
            // Looked up by the runtime type name, so a subclass needs its own OffsetFormat
            // resource key.
            string formatResourceKey = GetType().FullName + ".OffsetFormat";
            string formatText = base.DeviceModelInfrastructure.LanguageService.GetText(formatResourceKey);
            double time = GetTimeFromRawValue(rawValue);
            string result = String.Format(CultureInfo.CurrentCulture, formatText, time);
            // Raw 0 gets the separator and deactivated text appended, so parsing it back relies on
            // the validation pattern accepting trailing text after a space.
            if(rawValue == 0)
            {
                formatResourceKey = typeof(UIntegerTypeOffsetTimePresenter).FullName + ".OffsetFormatSynchronizationDeactivatedSeparator";
                string offsetFormatSyncDeactSeparatorText = base.DeviceModelInfrastructure.LanguageService.GetText(formatResourceKey);
                result+= offsetFormatSyncDeactSeparatorText;
                formatResourceKey = typeof(UIntegerTypeOffsetTimePresenter).FullName + ".OffsetFormatSynchronizationDeactivatedDisplayText";
                string offsetFormatSyncDeactText = base.DeviceModelInfrastructure.LanguageService.GetText(formatResourceKey);
                result+= offsetFormatSyncDeactText;
            }
            return result;
        }

        #endregion
    }
}
