using System;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter;
using static DradeNia.DDInterpreter.BusinessLogic.Resources;
using BasicComponents.BasicDeviceModel.Presentation;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Presentation
{
    /// <summary>
    /// Structured display presentation of a Boolean value displayed as a button.
    /// </summary>
    class BooleanTypeButtonPresenter : BooleanTypePresenter, IMenuItem
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="BooleanTypeButtonPresenter"/> class.
        /// </summary>
        /// <param name="type">type</param>
        /// <param name="displayFormat">The display format.</param>
        public BooleanTypeButtonPresenter(BooleanType type, BooleanDisplayFormat displayFormat) : base(type, displayFormat)
        {
        }

        /// <summary>
        /// Gets the value of the action start.
        /// </summary>
        /// <value>The action started message.</value>
        public string ActionStartedMessage
        {
            get
            {
                if (string.IsNullOrEmpty(ActionStartedMessageKey))
                {
                    return string.Empty;
                }
                return Infrastructure.LanguageService.GetText(ActionStartedMessageKey);
            }
        }

        /// <summary>
        /// Gets or sets the value of the action start key.
        /// </summary>
        /// <value>The action start key.</value>
        public string ActionStartedMessageKey { get; set; }

        /// <summary>
        /// Gets or sets the value the button represents.
        /// </summary>
        /// <value>The button value.</value>
        public bool ButtonValue
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets the value of the description key.
        /// </summary>
        /// <value>The description key.</value>
        public string DescriptionKey
        {
            get;
            set;
        }

        /// <summary>
        /// Gets the type of the editor.
        /// </summary>
        /// <value>The type of the editor.</value>
        public override EditorType EditorType
        {
            get { return EditorType.Trigger; }
        }

        /// <summary>
        /// Formats all value restrictions.
        /// </summary>
        /// <returns></returns>
        protected override string[] FormatAllValueRestrictions()
        {
            // Returns one empty restriction instead of none.
            return new[] { string.Empty };
        }

        /// <summary>
        /// Formats the default value.
        /// </summary>
        /// <returns></returns>
        protected override string FormatDefaultValue()
        {
            return string.Empty;
        }

        /// <summary>
        /// Formats the device replication value.
        /// </summary>
        /// <returns></returns>
        protected override string FormatDeviceReplicationValue()
        {
            return String.Empty;
        }

        /// <summary>
        /// Formats the display value.
        /// </summary>
        /// <returns></returns>
        protected override string FormatDisplayValue()
        {
            return GetDisplayValue(ButtonValue, false);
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
            return string.Empty;
        }

        /// <summary>
        /// Formats the value help text.
        /// </summary>
        /// <returns></returns>
        protected override string FormatValueHelpText()
        {
            if (string.IsNullOrEmpty(DescriptionKey))
            {
                return FormatValueHelpText2();
            }
            return Infrastructure.LanguageService.GetText(DescriptionKey);
        }

        /// <summary>
        /// Formats the value help text2.
        /// </summary>
        /// <returns></returns>
        protected override string FormatValueHelpText2()
        {
            return GetDisplayValue(ButtonValue, true);
        }

        /// <summary>
        /// Formats the value restrictions.
        /// </summary>
        /// <returns></returns>
        protected override IDiscreteValue[] FormatValueRestrictions()
        {
            return new[] { new DiscreteValue(GetDisplayValue(ButtonValue, true), GetDisplayValue(ButtonValue, false)) };
        }

        protected override void SetEngineeringValue(string engineeringValue)
        {
            // Any text other than the false literal, including empty text, is treated as true.
            var newValue = engineeringValue != BooleanValueFalse;

            var trans = Parameter.Transmitter;
            // The notification is set on the transmitter before the value is assigned, so the
            // assignment can already carry the message; a null key leaves an earlier message in
            // place.
            if (trans != null && ActionStartedMessageKey != null)
            {
                trans.SuccessfulTransmissionNotificationMessage = ActionStartedMessage;
            }
            Parameter.Value = newValue;
        }
    }
}
