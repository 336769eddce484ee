using System;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter;
using static DradeNia.DDInterpreter.BusinessLogic.Resources;
using BasicComponents.BasicDeviceModel.Presentation;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Presentation
{
    /// <summary>
    /// Structured display presentation of a process data description.
    /// </summary>
    class UIntegerTypeProcessDataPresenter : UIntegerTypePresenter
    {
        private readonly ProcessDataDirection _processDataDirection;

        /// <summary>
        /// Initializes a new instance of the <see cref="UIntegerTypeProcessDataPresenter"/> class.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <param name="processDataDirection">The process data direction.</param>
        public UIntegerTypeProcessDataPresenter(UIntegerType type, ProcessDataDirection processDataDirection) : base(type)
        {
            this._processDataDirection = processDataDirection;
            // FormatValue reads individual bits of one byte, so other bit lengths are rejected.
            if (type.BitLength != 8)
                throw new InvalidOperationException("Bit length of UInteger associated with cycle time must be 8.");
        }

        /// <summary>
        /// Gets the input validation reg exp.
        /// </summary>
        /// <value>The input validation reg exp.</value>
        public override string GetInputValidationRegExp
        {
            get
            {
                // An empty pattern means no input validation text is supplied for this read-only
                // layout display.
                return string.Empty;
            }
        }

        /// <summary>
        /// Formats all value restrictions.
        /// </summary>
        /// <returns></returns>
        protected override string[] FormatAllValueRestrictions()
        {
            return new string[0];
        }

        /// <summary>
        /// Formats the default value.
        /// </summary>
        /// <returns></returns>
        protected override string FormatDefaultValue()
        {
            return FormatValue((byte)Parameter.DefaultValue);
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
            return string.Empty;
        }

        /// <summary>
        /// Formats the minimum value.
        /// </summary>
        /// <param name="ignoreConstraintsCheck">if set to <c>true</c> [ignore constraints check].</param>
        /// <returns></returns>
        protected override string FormatMinimumValue(bool ignoreConstraintsCheck)
        {
            return string.Empty;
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
        /// Formats the value restrictions.
        /// </summary>
        /// <returns></returns>
        protected override IDiscreteValue[] FormatValueRestrictions()
        {
            return new IDiscreteValue[0];
        }

        /// <summary>
        /// Decodes a layout byte: bit 7 selects bits or octets, bit 6 the SIO flag, and bits 0..4
        /// the length.
        /// </summary>
        private string FormatValue(byte value)
        {
            string inOut;
            if (_processDataDirection == ProcessDataDirection.In)
            {
                inOut = Infrastructure.LanguageService.GetText(GetType().FullName + ".ProcessDataInText");
            }
            else
            {
                inOut = Infrastructure.LanguageService.GetText(GetType().FullName + ".ProcessDataOutText");
            }
            string bitText = Infrastructure.LanguageService.GetText(GetType().FullName + ".UnitBit");
            string octetText = Infrastructure.LanguageService.GetText(GetType().FullName + ".UnitOctet");

            string sioModeSupportedText = Infrastructure.LanguageService.GetText(GetType().FullName + ".SIOModeSupported");
            string sioModeNotSupportedText = Infrastructure.LanguageService.GetText(GetType().FullName + ".SIOModeNotSupported");

            // Shift binds tighter than &, so this reads as (value >> 7) & 1.
            int processDataFormat = value >> 7 & 1;
            int processDataType = value >> 6 & 1;
            // Bit 5 is masked out and never shown.
            int processDataBitLengthOctet = value & 0x1f;

            string unitText;
            if (processDataFormat == 0)
            {
                unitText = bitText;
            }
            else
            {
                unitText = octetText;
                // In octet format the field stores the length minus one, so 0x81 shows 2 octets
                // while 0x01 shows 1 bit.
                processDataBitLengthOctet++;
            }

            string supportedText = processDataType == 0 ? sioModeNotSupportedText : sioModeSupportedText;
            // Formats with the current culture; the placeholders are length, unit and SIO text in
            // that order.
            return string.Format(inOut, processDataBitLengthOctet, unitText, supportedText);
        }
    }
}
