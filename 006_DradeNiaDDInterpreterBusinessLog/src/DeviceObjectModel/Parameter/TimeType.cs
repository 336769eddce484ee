/*
 * Configures a date-time parameter with fixed earliest and latest dates at construction, and
 * exposes its values through interface-typed properties. Each value, replication value, default
 * and validation input is passed through HighGranularityDateTime.Clone, which turns the interface
 * type into the concrete class that the base parameter works with.
 */
using System;
using BasicComponents.BasicDeviceModel.Datatypes;
using BasicComponents.BasicDeviceModel.Parameter;
namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter
{
	/// <summary>
	/// Represents the Time datatype.
	/// </summary>
	public class TimeType : DateTimeParameter, ITimeType
	{
		public TimeType ()
		{
			// Setting both limits in the constructor gives every derived variable, array element
			// and record item the same date range.
			base.MinimumDate = CalculateMinimumDate ();
			base.MaximumDate = CalculateMaximumDate ();
		}

		/// <summary>
		/// Calculates the maximum date
		/// </summary>
		/// <returns>The maximum date</returns>
		private static HighGranularityDateTime CalculateMaximumDate ()
		{
			const int nsToS = 999999999;
			// The limit is a fixed count of seconds added to a fixed start date. Only its year,
			// month, day, hour, minute and second are kept, and the 999999999 nanoseconds place
			// the limit at the very end of that second.
			const double sToS = 2650751999;
			DateTime startDate = new DateTime (2036, 2, 7, 6, 28, 16);
			DateTime maximumDate = startDate.AddSeconds (sToS);
			return new HighGranularityDateTime (maximumDate.Year, maximumDate.Month, maximumDate.Day, 
				maximumDate.Hour, maximumDate.Minute, maximumDate.Second, nsToS);
		}

		/// <summary>
		/// Calculates the minimum date
		/// </summary>
		/// <returns>The minimum date</returns>
		private static HighGranularityDateTime CalculateMinimumDate ()
		{
			// This is built the same way as the maximum, but with its own start date and offset
			// and with zero nanoseconds, so the limit falls at the start of its second.
			const double sToS = 2650752000;
			DateTime startDate = new DateTime (1900, 1, 1, 0, 0, 0);
			DateTime minimumDate = startDate.AddSeconds (sToS);
			return new HighGranularityDateTime (minimumDate.Year, minimumDate.Month, minimumDate.Day,
				minimumDate.Hour, minimumDate.Minute, minimumDate.Second, 0);
		}

		#region IDataItem Members

		IType IDataItem.Type
		{
			get
			{
				return this;
			}
		}

		#endregion

		#region ITimeType Members

		public DataType Datatype
		{
			get
			{
				return DataType.Time;
			}
		}

		public IHighGranularityDateTime DefaultValueRef
		{
			get
			{
				// A copy is returned so callers cannot change it.
				HighGranularityDateTime defaultValue = base.DefaultValue;
				return HighGranularityDateTime.Clone (defaultValue);
			}
		}

		public bool IsAllowedValue (IHighGranularityDateTime value)
		{
			HighGranularityDateTime temp = HighGranularityDateTime.Clone (value);
			return base.IsAllowedValue (temp);
		}

		public IHighGranularityDateTime ValueRef
		{
			get
			{
				HighGranularityDateTime currentValue = base.Value;
				return HighGranularityDateTime.Clone (currentValue);
			}
			set
			{
				HighGranularityDateTime temp = HighGranularityDateTime.Clone (value);
				base.Value = temp;
			}
		}

		public IHighGranularityDateTime DeviceReplicationValueRef
		{
			get
			{
				HighGranularityDateTime replicationValue = base.DeviceReplicationValue;
				return HighGranularityDateTime.Clone (replicationValue);
			}
			set
			{
				HighGranularityDateTime temp = HighGranularityDateTime.Clone (value);
				base.DeviceReplicationValue = temp;
			}
		}

		#endregion

		bool ISimpleType.HasDefaultValue
		{
			get
			{
				return this.HasDefaultValue;
			}
		}

	}
}
