using System;
using BasicComponents.BasicDeviceModel.Communication;
using BasicComponents.BasicDeviceModel.Parameter;
using BasicComponents.BasicDeviceModel.Presentation;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Presentation
{
	/// <summary>
	/// Defines a presenter that displays information of an <see cref="UIntegerType"/> parameter
	/// which values are restricted to event codes.
	/// </summary>
	internal class UIntegerTypeEventPresenter : UIntegerTypePresenter, IMenuItem
	{
		#region Members

		/// <summary>
		/// Defines a structure to manage event info
		/// </summary>
		private IEventInfoCollection _eventInfo;

		/// <summary>
		/// Defines the parameter to be presented
		/// </summary>
		private readonly UIntegerType _parameter;

		#endregion

		#region Ctor

		/// <summary>
		/// Initializes a new instance of the <see cref="UIntegerTypeEventPresenter"/> class.
		/// </summary>
		/// <param name="type">The parameter that information are be presented.</param>
		public UIntegerTypeEventPresenter(UIntegerType type)
			: base(type)
		{
			_parameter = type;

			// initialize with defaults
			_eventInfo = new EventInfoCollection();
			// Event presenters start as read-only; SetEngineeringValue also throws for them.
			AccessRights = ItemAccessRights.ReadOnly;
			// Binary is the initial number system, but FormatValue below always prints plain
			// decimal when no event matches.
			NumberSystem = NumberSystem.Binary;
		}

		#endregion

		#region Public Properties

		/// <summary>
		/// Gets the regular expression for validating input.<para/>
		/// Invalid characters are removed or aren't able to be entered.
		/// </summary>
		public override string GetInputValidationRegExp
		{
			get
			{
				// Matches any input, including an empty string, so no characters are filtered out.
				return @"(^[\w\W]*$)";
			}
		}

		/// <summary>
		/// Sets the event info collection.
		/// </summary>
		internal IEventInfoCollection EventInfoCollection
		{
			set
			{
				// Replaces the empty collection created in the constructor; passing null makes the
				// lookups below throw.
				_eventInfo = value;
			}
		}

		#endregion

		#region Overriden Methods

		/// <summary>
		/// Formats all value restrictions of the <see cref="UIntegerType"/> parameter.
		/// </summary>
		/// <returns>Returns an empty string.</returns>
		protected override string[] FormatAllValueRestrictions()
		{
			return new[] { string.Empty };
		}

		/// <summary>
		/// Formats the default value of the <see cref="UIntegerType"/> parameter to a string.
		/// </summary>
		/// <returns>Returns an empty string.</returns>
		protected override string FormatDefaultValue()
		{
			return string.Empty;
		}

		/// <summary>
		/// Formats the dataitem value of the related device to a string.
		/// </summary>
		/// <returns>
		/// Device dataitem value or string empty if the dataitem can't be read or
		/// if the dataitem is write only.
		/// </returns>
		protected override string FormatDeviceReplicationValue()
		{
			if (IsWriteOnlyPresenter() || !IsDeviceReplicationValueAvailable())
			{
				return string.Empty;
			}

			ulong returnValue = _parameter.DeviceReplicationValue;

			// Event codes are 16 bit; larger values skip the lookup instead of being truncated by
			// the cast.
			if (returnValue <= ushort.MaxValue)
			{
				IEventInfo eventInfo = _eventInfo.GetEventInfo((ushort)returnValue);
				if (eventInfo != null)
				{
					return eventInfo.DescriptionTxt;
				}
			}
			// Values with no known event are shown as invariant-culture decimal numbers.
			return returnValue.ToString(System.Globalization.CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Formats the engineering value of the <see cref="UIntegerType"/> parameter
		/// to a display string regarding the currently selected <see cref="NumberSystem"/>.
		/// </summary>
		/// <returns>String representation of the value.</returns>
		protected override string FormatDisplayValue()
		{
			return FormatValue();
		}

		/// <summary>
		/// Formats the maximum value of the <see cref="UIntegerType"/> parameter to a string.
		/// </summary>
		/// <param name="ignoreConstraintsCheck">
		/// If it's TRUE, the maximum range of the value isn't checked.
		/// If it's FALSE, the maximum range of the value is checked and
		/// will be return an empty string if the range isn't valid.
		/// </param>
		/// <returns>Returns an empty string.</returns>
		protected override string FormatMaximumValue(bool ignoreConstraintsCheck)
		{
			return string.Empty;
		}

		/// <summary>
		/// Formats the minimum value of the <see cref="UIntegerType"/> parameter to a string.
		/// </summary>
		/// <param name="ignoreConstraintsCheck">
		/// If it's TRUE, the minimum range of the value isn't checked.
		/// If it's FALSE, the minimum range of the value is checked and
		/// will be return an empty string if the range isn't valid.
		/// </param>
		/// <returns>Returns an empty string.</returns>
		protected override string FormatMinimumValue(bool ignoreConstraintsCheck)
		{
			return string.Empty;
		}

		/// <summary>
		/// Setting an engineering value is not supported for event codes.
		/// </summary>
		/// <param name="engineeringValue">
		/// The engineering value that would be converted to the specific datatype.
		/// </param>
		protected override void SetEngineeringValue(string engineeringValue)
		{
			// Values can be shown but never written through this presenter.
			throw new NotSupportedException();
		}

		/// <summary>
		/// Formats the engineering value of the <see cref="UIntegerType"/> parameter
		/// to a string regarding the currently selected <see cref="NumberSystem"/>.
		/// </summary>
		/// <returns>String representation of the value.</returns>
		protected override string FormatValue()
		{
			if (IsWriteOnlyPresenter() || !IsValueAvailable())
			{
				return string.Empty;
			}

			ulong returnValue = _parameter.Value;
			// Same rule as the device value: the description if one is known, else the decimal
			// number.
			if (returnValue <= ushort.MaxValue)
			{
				IEventInfo eventInfo = _eventInfo.GetEventInfo((ushort)returnValue);
				if (eventInfo != null)
				{
					return eventInfo.DescriptionTxt;
				}
			}
			return returnValue.ToString(System.Globalization.CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Formats the value help text.
		/// </summary>
		/// <returns>Returns an empty string.</returns>
		protected override string FormatValueHelpText()
		{
			return string.Empty;
		}

		/// <summary>
		/// Format all value restrictions of a <see cref="UIntegerType"/> parameter
		/// to a list of display texts and its corresponding values.
		/// </summary>
		/// <returns>Returns an empty array.</returns>
		protected override IDiscreteValue[] FormatValueRestrictions()
		{
			return new IDiscreteValue[]{};
		}

		#endregion
	}
}
