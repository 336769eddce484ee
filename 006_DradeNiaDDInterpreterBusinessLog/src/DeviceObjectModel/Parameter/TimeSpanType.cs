/*
 * Configures a date-time-span parameter with fixed lower and upper limits at construction, and
 * exposes its values through interface-typed properties. Every value, replication value, default
 * and validation input passes through HighGranularityTimeSpan.Clone, which turns the interface
 * type into the concrete class that the base parameter works with.
 */
using System;
using BasicComponents.BasicDeviceModel.Datatypes;
using BasicComponents.BasicDeviceModel.Parameter;
namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter
{
	/// <summary>
	/// Represents the TimeSpan datatype.
	/// </summary>
	public class TimeSpanType : DateTimeSpanParameter, ITimeSpanType
	{
		public TimeSpanType ()
		{
			// Setting the limits in the constructor gives every derived variable, array element
			// and record item the same range.
			base.MinimumTime = CalculateMinimumTime ();
			base.MaximumTime = CalculateMaximumTime ();
		}

		/// <summary>
		/// Calculates the maximum time
		/// </summary>
		private static HighGranularityTimeSpan CalculateMaximumTime ()
		{
			const int nsToS = 999999999;
			// int.MaxValue seconds gives 24855 days, 3 hours, 14 minutes and 7 seconds. Adding
			// 999999999 nanoseconds makes the upper limit the last nanosecond of that second.
			TimeSpan maximumTimeSpan = TimeSpan.FromSeconds (int.MaxValue);
			return new HighGranularityTimeSpan (maximumTimeSpan.Days, maximumTimeSpan.Hours, maximumTimeSpan.Minutes, maximumTimeSpan.Seconds, nsToS);
		}

		/// <summary>
		/// Calculates the minimum time
		/// </summary>
		private static HighGranularityTimeSpan CalculateMinimumTime ()
		{
			const int nsToS = -999999999;
			// int.MinValue seconds gives -24855 days, -3 hours, -14 minutes and -8 seconds,
			// because every component of a negative TimeSpan is negative. The nanoseconds are made
			// negative to match.
			TimeSpan minimumTimeSpan = TimeSpan.FromSeconds (int.MinValue);
			return new HighGranularityTimeSpan (minimumTimeSpan.Days, minimumTimeSpan.Hours, minimumTimeSpan.Minutes, minimumTimeSpan.Seconds, nsToS);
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

		#region ITimeSpanType Members

		public DataType Datatype
		{
			get
			{
				return DataType.TimeSpan;
			}
		}

		public IHighGranularityTimeSpan DefaultValueRef
		{
			get
			{
				return HighGranularityTimeSpan.Clone (base.DefaultValue);
			}
		}

		public bool IsAllowedValue (IHighGranularityTimeSpan value)
		{
			HighGranularityTimeSpan temp = HighGranularityTimeSpan.Clone (value);
			return base.IsAllowedValue (temp);
		}

		public IHighGranularityTimeSpan ValueRef
		{
			get
			{
				return HighGranularityTimeSpan.Clone (base.Value);
			}
			set
			{
				base.Value = HighGranularityTimeSpan.Clone (value);
			}
		}

		public IHighGranularityTimeSpan DeviceReplicationValueRef
		{
			get
			{
				return HighGranularityTimeSpan.Clone (base.DeviceReplicationValue);
			}
			set
			{
				base.DeviceReplicationValue = HighGranularityTimeSpan.Clone (value);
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
