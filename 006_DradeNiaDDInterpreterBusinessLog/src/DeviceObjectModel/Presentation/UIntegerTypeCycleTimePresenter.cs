using System;
using System.Globalization;
using BasicComponents.BasicDeviceModel.Parameter;
using BasicComponents.BasicDeviceModel.Presentation;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Presentation
{
	/// <summary>
	/// Defines a presenter for unsigned integer parameter that define the master cycle time
	/// </summary>
	internal class UIntegerTypeCycleTimePresenter : UIntegerTypeTimePresenter
	{
		#region Members
		/// <summary>
		/// Maximum raw value of the selectable cycle times
		/// </summary>
		private const byte MaxUintValue = 224;
		
		#endregion
		#region Ctors
		/// <summary>
		/// Initializes a new instance of presenter for unsigned integer parameters 
		/// that define the master cycle time
		/// </summary>
		/// <param name="type">Unsigned integer parameter</param>
		public UIntegerTypeCycleTimePresenter(UIntegerType type) : base(type)
		{
		}
		#endregion

		#region Implementation of abstract methods
		/// <summary>
		/// Calculates the list of valid items, that the format supports
		/// </summary>
		/// <returns>String array of selectable items</returns>
		protected override IDiscreteValue[] CalculateSelectableItems()
		{
			// One entry per raw value 0..224; the index is the raw value, so the array holds 225
			// entries.
			IDiscreteValue[] returnValue = new IDiscreteValue[MaxUintValue + 1];
			// Calculate the selectable time values for every raw value up to the maximum raw value
			for (int i = 0; i <= MaxUintValue; i++)
			{
				// Return special text for zero value
				if (i == 0)
				{
					// The text for zero is looked up under the offset presenter's key, not this
					// class's key.
					string key = typeof (UIntegerTypeOffsetTimePresenter).FullName + ".OffsetFormatSynchronizationDeactivatedDisplayText";
					string value = DeviceModelInfrastructure.LanguageService.GetText(key);
					returnValue[i] = new DiscreteValue(GetTimeString((byte)i), value);
				}
					// Otherwise return display value which is "rawvalue" in UInt TimeFormat
				else
				{
					returnValue[i] = new DiscreteValue(GetTimeString((byte) i), GetTimeString((byte) i));
				}
			}
			return returnValue;
		}
		#endregion
		#region Abstract method implementations
		/// <summary>
		/// Converts a cycle time in ms to a raw formatted unsigned int value (two most significant bits for
		/// the time base, the six least significant bits as the multiplier). Because
		/// some values exist twice in other formats just the first value which is found is returned.
		/// </summary>
		/// <param name="cycleTime">cycle time in ms. Attention: Maximum value is 537,6 ms.</param>
		/// <returns>raw formatted cycle time</returns>
		protected override byte GetRawValueFromTime(string cycleTime)
		{
			byte timeFormat;
			byte timeValue;

			// Parsed with the current culture, so the decimal separator must match the one used by
			// GetTimeString; an unparsable string throws here.
			double cycleTimeInMs = Convert.ToDouble(cycleTime, CultureInfo.CurrentCulture);

			// 0 - 6,3 ms
			if (cycleTimeInMs >= GetTimeFromRawValue(0) && cycleTimeInMs <= GetTimeFromRawValue(63))
			{
				timeFormat = 0;
				// Base 0.1 ms: for example 5.0 ms gives 50, which is raw 0x32.
				timeValue = Convert.ToByte(cycleTimeInMs / 0.1);
			}
				// 6,4 - 31,6 ms
			else if (cycleTimeInMs >= GetTimeFromRawValue(64) && cycleTimeInMs <= GetTimeFromRawValue(127))
			{
				timeFormat = 1;
				// Base 0.4 ms from 6.4 ms: for example 10 ms gives (10 - 6.4) / 0.4 = 9, which is
				// raw 0x49.
				timeValue = Convert.ToByte((cycleTimeInMs - 6.4) / 0.4);
			}
				// 32 - 132,8 ms
			else if (cycleTimeInMs >= GetTimeFromRawValue(128) && cycleTimeInMs <= GetTimeFromRawValue(191))
			{
				timeFormat = 2;
				timeValue = Convert.ToByte((cycleTimeInMs - 32) / 1.6);
			}
				// 134,4 - 537,6 ms
			else if (cycleTimeInMs >= GetTimeFromRawValue(192) && cycleTimeInMs <= GetTimeFromRawValue(255))
			{
				timeFormat = 3;
				// Base 6.4 ms from 134.4 ms; the upper bound here is raw 255, which gives 537.6
				// ms.
				timeValue = Convert.ToByte((cycleTimeInMs - 134.4) / 6.4);
			}
				// Error should never occur
			else
			{
				// Values outside 0..537.6 ms, or between two ranges (for example 6.35 ms), end up
				// here.
				throw new ArgumentOutOfRangeException("cycleTime");
			}
			// The format goes into the top two bits; timeValue must stay below 64, or it spills
			// into them when combined.
			timeFormat <<= 6;

			return (byte)(timeFormat | timeValue);
		}

		/// <summary>
		/// Converts a raw formatted cycle time value to ms
		/// </summary>
		/// <param name="rawValue">cycle time</param>
		/// <returns>cycle time in ms</returns>
		protected override double GetTimeFromRawValue(byte rawValue)
		{
			byte timeFormat = rawValue;
			timeFormat >>= 6; // Two most significant bits show the time base

			byte timeValue = rawValue;
			// Shifting left then right in a byte clears the top two bits; for example 0xC5 becomes
			// 0x05.
			timeValue <<= 2;
			timeValue >>= 2; // Six least significant bits show the time value

			// Now calculate the time with respect to the format
			double timeInMs = 0;
			if (timeFormat == 0)
			{
				timeInMs = 0.1 * timeValue;
			}
			if (timeFormat == 1)
			{
				timeInMs = 6.4 + 0.4 * timeValue;
			}
			if (timeFormat == 2)
			{
				timeInMs = 32 + 1.6 * timeValue;
			}
			if (timeFormat == 3)
			{
				// 38.4 + 96 equals 134.4 ms, the start of format 3; raw 0xC1 gives 134.4 + 6.4 =
				// 140.8 ms.
				timeInMs = 38.4 + 96 + 6.4 * timeValue;
			}
			return timeInMs;
		}

		/// <summary>
		/// Returns the string representation of the cycle time as visualized for the selectable items in the enumeration.
		/// For the value 0 a "not restricted" text is appended.
		/// </summary>
		/// <param name="rawValue">cycle time</param>
		/// <returns>string for time representation</returns>
		protected override string GetTimeString(byte rawValue)
		{
			// Add cycletime text
			string key = typeof(UIntegerTypeCycleTimePresenter).FullName + ".CycleFormat";
			string text = DeviceModelInfrastructure.LanguageService.GetText(key);
			double time = GetTimeFromRawValue(rawValue);
			// The time is formatted with the current culture, which GetRawValueFromTime then reads
			// back as the same culture.
			string returnValue = string.Format(CultureInfo.CurrentCulture, text, time);

			// Add "not restricted" text in case of value 0
			if (rawValue == 0)
			{
				// For raw 0 a separator and a "not restricted" text are appended, so the display
				// string for zero differs from the plain time format.
				key = typeof(UIntegerTypeCycleTimePresenter).FullName + ".CycleFormatNotRestrictedSeparator";
				string notRestrictedSeparator = DeviceModelInfrastructure.LanguageService.GetText(key);
				returnValue += notRestrictedSeparator;
				key = typeof(UIntegerTypeCycleTimePresenter).FullName + ".CycleFormatNotRestrictedDisplayText";
				string notRestrictedText = DeviceModelInfrastructure.LanguageService.GetText(key);
				returnValue += notRestrictedText;
			}
			return returnValue;
		}
		#endregion
	}
}
