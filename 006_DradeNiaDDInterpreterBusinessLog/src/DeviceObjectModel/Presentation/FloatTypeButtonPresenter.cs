using System;
using System.Globalization;

using BasicComponents.BasicDeviceModel.Presentation;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter;


namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Presentation
{
    /// <summary>
    /// Actual presenter for buttons that have an float or double basetype value.
    /// </summary>
    internal class FloatTypeButtonPresenter : FloatTypePresenter, IMenuItem
	{
        #region construction and initialization
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="type">The type to be presented.</param>
        public FloatTypeButtonPresenter(FloatType type) : base(type)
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
                // A null or empty key yields an empty message instead of a lookup for a missing
                // key.
                if (string.IsNullOrEmpty(ActionStartedMessageKey))
                {
                    return string.Empty;
                }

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
		public float ButtonValue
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
			// Always shown as a button, whatever the base presenter would pick.
			get { return EditorType.Trigger; }
		}
		#endregion
		
		#region protected methods
        /// <summary>
        /// Formats all value restrictions of the presented object.
        /// </summary>
        protected override string[] FormatAllValueRestrictions()
        {
            // A button has no selectable range, so restrictions, limits, default and replication
            // value are all reported as empty.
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
			// The shown text is the fixed button value, not the device's current value.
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
            // The value column stays empty because a button displays an action, not a state.
            return string.Empty;
        }
		
        /// <summary>
        /// Formats additional value help text with detailed information about the presented object.
        /// </summary>
        protected override string FormatValueHelpText()
        {
            // Without a description key the help text falls back to the button value as a string.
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
            // The single discrete entry pairs the help text form with the display form of the same
            // button value.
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
            // Parsed with the current culture, so "1,5" is one and a half under a German locale; a
            // null string gives 0 and a malformed one throws FormatException before anything is
            // written.
            float value = Convert.ToSingle(engineeringValue, CultureInfo.CurrentCulture);

            var transmitter = Parameter.Transmitter;
            // The notification text must be set before Value is assigned, because the assignment
            // may start the transmission that reads it.
            if ((transmitter != null) && (ActionStartedMessageKey != null))
            {
                transmitter.SuccessfulTransmissionNotificationMessage = ActionStartedMessage;
            }

            // Writing Value is what sends the button value to the device.
            Parameter.Value = value;
        }
        #endregion
    }
}
