using BasicComponents.BasicDeviceModel.Communication;
using BasicComponents.BasicDeviceModel.Parameter;
using BasicComponents.BasicDeviceModel.Presentation;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Presentation
{
	/// <summary>
	/// Defines a UIntegerTypePresenter that is used for button parameter.
	/// </summary>
	internal class UIntegerTypeButtonPresenter : UIntegerTypePresenter, IMenuItem
	{
		#region Public Properties

		/// <summary>
		/// Gets a <see cref="IButton.QueryActionStartMessage"/>.
		/// </summary>
		public string QueryActionStartMessage
		{
			get
			{
				// An empty or null key yields an empty message and skips the language lookup.
				if (string.IsNullOrEmpty(QueryActionStartMessageKey))
				{
					return string.Empty;
				}
					return Infrastructure.LanguageService.GetText(QueryActionStartMessageKey);
				
			}
		}

		/// <summary>
		/// Get or set the key of the <see cref="IButton.QueryActionStartMessage"/>.
		/// </summary>
		public string QueryActionStartMessageKey { get; set; }

		/// <summary>
		/// Gets a <see cref="IButton.ActionStartedMessage"/>.
		/// </summary>
		public string ActionStartedMessage
		{
			get
			{
				if ( string.IsNullOrEmpty(ActionStartedMessageKey))
				{
					return string.Empty;
				}
					return Infrastructure.LanguageService.GetText(ActionStartedMessageKey);
			}
		}

		/// <summary>
		/// Get or set the key of the <see cref="IButton.ActionStartedMessage"/>.
		/// </summary>
		public string ActionStartedMessageKey { get; set; }

		/// <summary>
		/// Get or set a <see cref="ButtonValue"/>.
		/// The Button Value of <see cref="IButton"/>.
		/// </summary>
		public ulong ButtonValue { get; set; }

		/// <summary>
		/// Get or set a <see cref="DescriptionKey"/>.
		/// The Button Description Key of <see cref="IButton"/>.
		/// </summary>
		public string DescriptionKey { get; set; }
		#endregion

		#region Ctor

		/// <summary>
		/// Initializes a new instance of the <see cref="UIntegerTypeButtonPresenter"/> class.
		/// </summary>
		/// <param name="type">The type of UIntegerType that presenter type is.</param>
		public UIntegerTypeButtonPresenter(UIntegerType type)
			: base(type)
		{
		}

		#endregion

		#region Public Properties

		/// <summary>
		/// Gets the <see cref="StringTypePresenter.EditorType"/> that defines which editor
		/// should be used by a parameter viewer to display and edit the parameter.
		/// </summary>
		public override EditorType EditorType
		{
			get
			{
				return EditorType.Trigger;
			}
		}

		#endregion

		#region Overriden Methods

		/// <summary>
		/// Format the AllValueRestrictions.
		/// </summary>
		/// <returns>Return Empty.</returns>
		protected override string[] FormatAllValueRestrictions()
		{
			return new[] { string.Empty };
		}

		/// <summary>
		/// Format the DefaultValue.
		/// </summary>
		/// <returns>Return Empty.</returns>
		protected override string FormatDefaultValue()
		{
			return string.Empty;
		}

		/// <summary>
		/// Format the FormatDeviceReplicationValue.
		/// </summary>
		/// <returns>Return Empty.</returns>
		protected override string FormatDeviceReplicationValue()
		{
			return string.Empty;
		}

		/// <summary>
		/// Format the FormatDisplayValue.
		/// </summary>
		/// <returns>Return the display value of the button value.</returns>
		protected override string FormatDisplayValue()
		{
			// The display shows the fixed ButtonValue, not the parameter's current value.
			return GetDisplayValue(ButtonValue, false, false);
		}

		/// <summary>
		/// Format the FormatMaximumValue.
		/// </summary>
		/// <param name="ignoreConstraintsCheck">
		/// The ignoreConstraintsCheck.
		/// </param>
		/// <returns>
		/// Return Empty.
		/// </returns>
		protected override string FormatMaximumValue(bool ignoreConstraintsCheck)
		{
			return string.Empty;
		}

		/// <summary>
		/// Format the FormatMinimumValue.
		/// </summary>
		/// <param name="ignoreConstraintsCheck">
		/// The ignoreConstraintsCheck.
		/// </param>
		/// <returns>
		/// Return Empty.
		/// </returns>
		protected override string FormatMinimumValue(bool ignoreConstraintsCheck)
		{
			return string.Empty;
		}

		/// <summary>
		/// Format the FormatValue.
		/// </summary>
		/// <returns>Return Empty.</returns>
		protected override string FormatValue()
		{
			return string.Empty;
		}

		/// <summary>
		/// Format the FormatValueHelpText.
		/// </summary>
		/// <returns>Return the button description or the secondary help text.</returns>
		protected override string FormatValueHelpText()
		{
			// A description key takes precedence; without one, the help text falls back to the
			// formatted button value.
			if (string.IsNullOrEmpty(DescriptionKey))
			{
				return FormatValueHelpText2();
			}
			else
			{
				return Infrastructure.LanguageService.GetText(DescriptionKey);
			}
		}

		/// <summary>
		/// Format the FormatValueHelpText2.
		/// </summary>
		/// <returns>Return the display value of the button value.</returns>
		protected override string FormatValueHelpText2()
		{
			return GetDisplayValue(ButtonValue, true, false);
		}

		/// <summary>
		/// Format the FormatValueRestrictions.
		/// </summary>
		/// <returns>Return the button value as the only restriction.</returns>
		protected override IDiscreteValue[] FormatValueRestrictions()
		{
			// The only selectable item is the button value itself.
			return new IDiscreteValue[] {new DiscreteValue(GetDisplayValue(ButtonValue, true, false),
			                                               GetDisplayValue(ButtonValue, false, false))};
		}

		/// <summary>
		/// Sets the engineering value string.<para/>
		/// The engineering value will be converted to the specific datatype.
		/// </summary>
		/// <param name="engineeringValue">
		/// The engineering value that will be converted to the specific datatype.
		/// </param>
		protected override void SetEngineeringValue(string engineeringValue)
		{
			ulong value = ConvertNumberFormatSpecificStringToValue(engineeringValue);

			ITransmitter transmitter = Parameter.Transmitter;
			// The check is for null only: an empty key still overwrites the transmitter message
			// with the empty string that QueryActionStartMessage returns.
			if ((transmitter != null) && (QueryActionStartMessageKey != null))
			{
				transmitter.QueryTransmissionMessage = QueryActionStartMessage;
			}

			if ((transmitter != null) && (ActionStartedMessageKey != null))
			{
				transmitter.SuccessfulTransmissionNotificationMessage = ActionStartedMessage;
			}

			// Messages are put on the transmitter before the value is set, so they are in place
			// when the write happens.
			Parameter.Value = value;
		}
		#endregion
	}
}
