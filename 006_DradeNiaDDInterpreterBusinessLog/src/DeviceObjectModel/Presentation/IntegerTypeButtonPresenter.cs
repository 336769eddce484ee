using BasicComponents.BasicDeviceModel.Presentation;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter;


namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Presentation
{
    /// <summary>
    /// Actual presenter for buttons that have an integer-like basetype value.
    /// </summary>
    internal class IntegerTypeButtonPresenter : IntegerTypePresenter, IMenuItem
    {
        #region construction and initialization
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="type">The type to be presented.</param>
        public IntegerTypeButtonPresenter(IntegerType type) : base(type)
        {
        }
        #endregion

        #region public properties
        /// <summary>
        /// Text of the message that is displayed when the action of this button is started.
        /// </summary>
        public string ActionStartedMessage
        {
            get
            {
                if (string.IsNullOrEmpty(ActionStartedMessageKey))
                {
                    return string.Empty;
                }

                // A null or empty key gives an empty message and skips the language lookup.
                return Infrastructure.LanguageService.GetText(ActionStartedMessageKey);
            }
        }

        /// <summary>
        /// Notification message key that is shown when data is successfully transmitted.
        /// </summary>
        public string ActionStartedMessageKey
        {
            get; set;
        }

        /// <summary>
        /// Value represented by this button.
        /// </summary>
        public long ButtonValue
        {
            get; set;
        }

        /// <summary>
        /// Description text that shall be displayed when cursor is over the widget.
        /// </summary>
        /// <remarks>
        /// If set to empty string, value in string-encoded format will be displayed instead.
        /// </remarks>
        public string DescriptionKey
        {
            get; set;
        }

        /// <summary>
        /// Specifies the type of the editor used by the presenter object.
        /// </summary>
        public override EditorType EditorType
        {
            // Always presented as a button regardless of the base integer editor.
            get { return EditorType.Trigger; }
        }
        #endregion

        #region protected methods
        /// <summary>
        /// Formats all value restrictions of the presented object.
        /// </summary>
        protected override string[] FormatAllValueRestrictions()
        {
            // Buttons carry no range, default or replication value, so all of these are empty.
            return new[] { string.Empty };
        }

        /// <summary>
        /// Formats the default value of the presented object.
        /// </summary>
        /// <returns></returns>
        protected override string FormatDefaultValue()
        {
            return string.Empty;
        }

        /// <summary>
        /// Formats the device replication value of the presented object.
        /// </summary>
        /// <returns></returns>
        protected override string FormatDeviceReplicationValue()
        {
            return string.Empty;
        }

        /// <summary>
        /// Formats the display value of the presented object.
        /// </summary>
        protected override string FormatDisplayValue()
        {
            // Displays the fixed button value rather than the parameter's current value.
            return GetDisplayValue(ButtonValue, false, false);
        }

        /// <summary>
        /// Formats the maximum value of the presented object.
        /// </summary>
        protected override string FormatMaximumValue(bool ignoreConstraintsCheck)
        {
            return string.Empty;
        }

        /// <summary>
        /// Formats the minimum value of the presented object.
        /// </summary>
        protected override string FormatMinimumValue(bool ignoreConstraintsCheck)
        {
            return string.Empty;
        }

        /// <summary>
        /// Formats the value of the presented object.
        /// </summary>
        protected override string FormatValue()
        {
            // The value column stays empty since a button shows an action, not a state.
            return string.Empty;
        }

        /// <summary>
        /// Formats additional value help text with detailed information about the presented object.
        /// </summary>
        protected override string FormatValueHelpText()
        {
            // With no description key, the help text falls back to the button value as text.
            if (string.IsNullOrEmpty(DescriptionKey))
            {
                return FormatValueHelpText2();
            }

            return Infrastructure.LanguageService.GetText(DescriptionKey);
        }

        /// <summary>
        /// Formats additional value help text with detailed information about the presented object.
        /// </summary>
        protected override string FormatValueHelpText2()
        {
            return GetDisplayValue(ButtonValue, true, false);
        }

        /// <summary>
        /// Formats the value restrictions of the presented object.
        /// </summary>
        protected override IDiscreteValue[] FormatValueRestrictions()
        {
            // One discrete entry pairs the help text and display forms of the button value.
            return new IDiscreteValue[]
				{
					new DiscreteValue(GetDisplayValue(ButtonValue, true, false), 
					                  GetDisplayValue(ButtonValue, false, false)),
				};
        }
        #endregion

        #region overridden protected methods
        /// <summary>
        /// Sets a new value to the presented object.
        /// </summary>
        /// <param name="engineeringValue">New value or null.</param>
        protected override void SetEngineeringValue(string engineeringValue)
        {
            // Parsing goes through the base presenter's number format, so hexadecimal or other
            // configured formats are accepted as entered.
            var value = ConvertNumberFormatSpecificStringToValue(engineeringValue);

            var transmitter = Parameter.Transmitter;
            // The message is installed before Value is assigned, because the assignment may
            // trigger the transfer whose success shows this text.
            if ((transmitter != null) && (ActionStartedMessageKey != null))
            {
                transmitter.SuccessfulTransmissionNotificationMessage = ActionStartedMessage;
            }

            // Assigning Value writes the button value to the device.
            Parameter.Value = value;
        }
        #endregion
    }
}
