using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;

namespace BasicComponents.BasicDeviceModel.Datatypes
{
    /// <summary>
    /// Class representing a primitive datatype which holds a point in time.
    /// The time stamp consist of a date (4-Digit Year, 2-Digit Month, 2-Digit Day)
    /// and a time (Hour, Minute, Second, Nanosecond). The time stamp has a granulariy of nanoseconds.
    /// </summary>
    public sealed class HighGranularityDateTime : IHighGranularityDateTime, IComparable<HighGranularityDateTime>
    {
        /// <summary>
        /// Initializes a new instance of HighGranularityDateTime. The point of time represents 1 January 0001, 00:00:00 (Date of
        /// the scale zero point) plus the nanoseconds value.
        /// </summary>
        public HighGranularityDateTime()
        {
        }

        /// <summary>
        /// Initializes a new instance of HighGranularityDateTime.
        /// </summary>
        /// <param name="year">the year; 1 through 9999</param>
        /// <param name="month">the month; 1 through 12</param>
        /// <param name="day">the day; 1 through the number of days in month</param>
        /// <param name="hour">the hours; 0 through 23</param>
        /// <param name="minute">the minutes; 0 through 59</param>
        /// <param name="second">the seconds; 0 through 59</param>
        /// <param name="nanosecond">the nanoseconds 0 through 999999999</param>
        public HighGranularityDateTime(int year, int month, int day, int hour, int minute, int second, int nanosecond)
        {
            // DateTime rejects out-of-range date parts itself. The nanosecond value here skips
            // CheckNanosecondRange, unlike SetDateTime.
            _dateTime = new DateTime(year, month, day, hour, minute, second);
            Nanosecond = nanosecond;
        }

        /// <summary>
        /// Adds an amount of seconds and nanoseconds to this instance of HighGranularityDateTime and returns the result
        /// </summary>
        /// <param name="seconds">the amount of seconds to add; positive numbers only</param>
        /// <param name="nanoseconds">the amount of nanoseconds to add; 0 through 999999999</param>
        /// <exception cref="ArgumentOutOfRangeException">is thrown if seconds is negative</exception>
        /// <exception cref="ArgumentOutOfRangeException">is thrown if nanosecond is not within 0 through 999999999</exception>
        public void AddSecondsAndNanoseconds(double seconds, int nanoseconds)
        {
            if (seconds < 0)
            {
                throw new ArgumentOutOfRangeException("seconds");
            }
            CheckNanosecondRange(nanoseconds);
            // Fractional seconds passed to DateTime.AddSeconds become ticks in _dateTime. The
            // Second and Nanosecond properties do not report them.
            _dateTime = _dateTime.AddSeconds(seconds);
            // The sum of two values each below 1e9 stays under 2e9, which fits in an int. One
            // carry is therefore always enough: 800000000 + 300000000 = 1100000000, which becomes
            // one more second and 100000000.
            int test = Nanosecond + nanoseconds;
            if (test > 999999999)
            {
                _dateTime = _dateTime.AddSeconds(1);
                test = test - 1000000000;
            }
            Nanosecond = test;
        }

        /// <summary>
        /// Clones the object
        /// </summary>
        /// <param name="source">the other object which will be an exact copy of this object</param>
        /// <returns>an exact copy of source</returns>
        public static HighGranularityDateTime Clone(IHighGranularityDateTime source)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }
            return new HighGranularityDateTime(source.Year, source.Month, source.Day, source.Hour, source.Minute, source.Second, source.Nanosecond);
        }

        /// <summary>
        /// Compares this instance of HighGranularityDateTime to another one
        /// </summary>
        /// <param name="obj">another instance of HighGranularityDateTime</param>
        /// <returns>true if both instances are equal, otherwise false</returns>
        [SuppressMessage("Microsoft.Usage", "CA1816:CallGCSuppressFinalizeCorrectly", Justification = "No need to suppress finalize.")]
        public override bool Equals(object obj)
        {
            if (obj == null || GetType() != obj.GetType())
            {
                return false;
            }
            HighGranularityDateTime _other = (HighGranularityDateTime)obj;
            if (_other.Year != Year)
            {
                return false;
            }
            if (_other.Month != Month)
            {
                return false;
            }
            if (_other.Day != Day)
            {
                return false;
            }
            if (_other.Hour != Hour)
            {
                return false;
            }
            if (_other.Minute != Minute)
            {
                return false;
            }
            if (_other.Second != Second)
            {
                return false;
            }
            if (_other.Nanosecond != Nanosecond)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Generates a hash for the object
        /// </summary>
        /// <returns>a hash</returns>
        public override int GetHashCode()
        {
            // The weights overlap, so distinct values can share a hash. Equal instances always
            // hash alike, which is all that Equals requires. Year 9999 times 1000000 overflows int
            // and wraps; this is harmless outside a checked context.
            return Year * 1000000 +
                Month * 100000 +
                Day * 10000 +
                Hour * 1000 +
                Minute * 100 +
                Second * 10 +
                Nanosecond;
        }

        /// <summary>
        /// Subtracts another point in time from this one.
        /// </summary>
        /// <param name="other">the point in time to subtract from this one</param>
        /// <returns>a duration time between this point in time and the other one</returns>
        public HighGranularityDateTime Subtract(HighGranularityDateTime other)
        {
            // The comparison uses the overloaded ==, so only a null reference matches here.
            if (other == default(HighGranularityDateTime))
            {
                throw new ArgumentNullException("other");
            }
            return this - other;
        }

        /// <summary>
        /// Returns the object in form of a string
        /// </summary>
        /// <returns>the object as a string</returns>
        public override string ToString()
        {
            return String.Format(CultureInfo.CurrentCulture, "{0}.{1}",
                    Convert.ToString(_dateTime, CultureInfo.InvariantCulture),
                    Nanosecond);
        }
        
        /// <summary>
        /// Returns the value in seconds as the integer part of the whole number of seconds between the start of scale zero point and this point of time.
        /// The nanosecond value of the timestamp is ignored.
        /// </summary>
        public ulong TotalSeconds
        {
            get
            {
                DateTime start = new DateTime(1, 1, 1);
                // The time is measured from 1 January 0001. The whole ticks are divided, which
                // drops the fraction and keeps every instant up to the year 9999 exact.
                return (ulong)(_dateTime.Subtract(start).Ticks / TimeSpan.TicksPerSecond);
            }
        }

        #region operators
        /// <summary>
        /// compares this instance of HighGranularityDateTime to another one
        /// </summary>
        /// <param name="left">left instance</param>
        /// <param name="right">right right instance</param>
        /// <returns>true if equal, otherwise false</returns>
        public static bool operator ==(HighGranularityDateTime left, HighGranularityDateTime right)
        {
            if (((object)left == null) && ((object)right == null))
            {
                return true;
            }
            if ((object)left == null)
            {
                return false;
            }
            if ((object)right == null)
            {
                return false;
            }
            return left.Equals(right);
        }

        /// <summary>
        /// compares two objects of HighGranularityDateTime
        /// </summary>
        /// <param name="left">left instance</param>
        /// <param name="right">right right instance</param>
        /// <returns>true if left object is greater</returns>
        public static bool operator >(HighGranularityDateTime left, HighGranularityDateTime right)
        {
            // null counts as the smallest value: null is never greater, and any instance is
            // greater than null. The other three operators keep the same ordering.
            if (left == default(HighGranularityDateTime))
            {
                return false;
            }
            else if (right == default(HighGranularityDateTime))
            {
                return true;
            }

            // The DateTime is rebuilt from the whole-second fields, so sub-second ticks in
            // _dateTime are ignored and the order is decided by Nanosecond alone at equal seconds.
            DateTime _leftDate = new DateTime(left.Year, left.Month, left.Day, left.Hour, left.Minute, left.Second);
            DateTime _rightDate = new DateTime(right.Year, right.Month, right.Day, right.Hour, right.Minute, right.Second);
            if (_leftDate > _rightDate)
            {
                return true;
            }
            else if (_leftDate < _rightDate)
            {
                return false;
            }
            if (left.Nanosecond > right.Nanosecond)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// compares two objects of HighGranularityDateTime
        /// </summary>
        /// <param name="left">left instance</param>
        /// <param name="right">right right instance</param>
        /// <returns>true if left object is greater or equal to right object</returns>
        public static bool operator >=(HighGranularityDateTime left, HighGranularityDateTime right)
        {
            if (left == default(HighGranularityDateTime))
            {
                return right == default(HighGranularityDateTime);
            }
            else if (right == default(HighGranularityDateTime))
            {
                return true;
            }

            DateTime _leftDate = new DateTime(left.Year, left.Month, left.Day, left.Hour, left.Minute, left.Second);
            DateTime _rightDate = new DateTime(right.Year, right.Month, right.Day, right.Hour, right.Minute, right.Second);
            if (_leftDate > _rightDate)
            {
                return true;
            }
            else if (_leftDate < _rightDate)
            {
                return false;
            }
            if (left.Nanosecond >= right.Nanosecond)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// tests if this instance of HighGranularityDateTime is not equal another one
        /// </summary>
        /// <param name="left">left instance</param>
        /// <param name="right">right right instance</param>
        /// <returns>true if different, otherwise false</returns>
        public static bool operator !=(HighGranularityDateTime left, HighGranularityDateTime right)
        {
            if (((object)left == null) && ((object)right == null))
            {
                return false;
            }
            if ((object)left == null)
            {
                return true;
            }
            if ((object)right == null)
            {
                return true;
            }
            return !left.Equals(right);
        }

        /// <summary>
        /// compares two objects of HighGranularityDateTime
        /// </summary>
        /// <param name="left">left instance</param>
        /// <param name="right">right right instance</param>
        /// <returns>true if left object is less</returns>
        public static bool operator <(HighGranularityDateTime left, HighGranularityDateTime right)
        {
            if (left == default(HighGranularityDateTime))
            {
                return right != default(HighGranularityDateTime);
            }
            else if (right == default(HighGranularityDateTime))
            {
                return false;
            }

            DateTime _leftDate = new DateTime(left.Year, left.Month, left.Day, left.Hour, left.Minute, left.Second);
            DateTime _rightDate = new DateTime(right.Year, right.Month, right.Day, right.Hour, right.Minute, right.Second);
            if (_leftDate < _rightDate)
            {
                return true;
            }
            else if (_leftDate > _rightDate)
            {
                return false;
            }
            if (left.Nanosecond < right.Nanosecond)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// compares two objects of HighGranularityDateTime
        /// </summary>
        /// <param name="left">left instance</param>
        /// <param name="right">right right instance</param>
        /// <returns>true if left object is less or equal than right object</returns>
        public static bool operator <=(HighGranularityDateTime left, HighGranularityDateTime right)
        {
            if (left == default(HighGranularityDateTime))
            {
                return true;
            }
            else if (right == default(HighGranularityDateTime))
            {
                return false;
            }

            DateTime _leftDate = new DateTime(left.Year, left.Month, left.Day, left.Hour, left.Minute, left.Second);
            DateTime _rightDate = new DateTime(right.Year, right.Month, right.Day, right.Hour, right.Minute, right.Second);
            if (_leftDate < _rightDate)
            {
                return true;
            }
            else if (_leftDate > _rightDate)
            {
                return false;
            }
            if (left.Nanosecond <= right.Nanosecond)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// subtracts one object of HighGranularityDateTime from another one
        /// </summary>
        /// <param name="timeToSubtractFrom">the time which will be subtracted from</param>
        /// <param name="timeToSubtract">the time which will be subtracted from the other</param>
        /// <returns>the duration between both points of time</returns>
        /// <exception cref="ArgumentNullException">is thrown if timeToSubtractFrom is null</exception>
        /// <exception cref="ArgumentNullException">is thrown if timeToSubtract is null</exception>
        public static HighGranularityDateTime operator -(HighGranularityDateTime timeToSubtractFrom, HighGranularityDateTime timeToSubtract)
        {
            if (timeToSubtractFrom == default(HighGranularityDateTime))
            {
                throw new ArgumentNullException("timeToSubtractFrom");
            }
            if (timeToSubtract == default(HighGranularityDateTime))
            {
                throw new ArgumentNullException("timeToSubtract");
            }

            // calculate nanoseconds first, these are capable of
            // holding negative values
            int nanoseconds = timeToSubtractFrom.Nanosecond - timeToSubtract.Nanosecond;

            TimeSpan timeSpan;
            timeSpan = timeToSubtractFrom._dateTime.Subtract(timeToSubtract._dateTime);

            // if the nanoseconds are negative, then the timespan must subtract
            // one additional second because the nanoseconds will make up for them
            if (nanoseconds < 0)
            {
                // 10000000 ticks is one second.
                timeSpan = timeSpan.Subtract(new TimeSpan(10000000));
                nanoseconds += 1000000000;
            }

            // get date time parts from the timespan
            DateTime convertor = new DateTime(timeSpan.Ticks);

            // construct the high granularity timespan object and return it
            HighGranularityDateTime duration = new HighGranularityDateTime
                (convertor.Year, convertor.Month, convertor.Day, convertor.Hour, convertor.Minute, convertor.Second, nanoseconds);

            return duration;
        }
        #endregion

        #region private members
        /// <summary>
        /// standard value since 1/1/1
        /// </summary>
        private DateTime _dateTime;
        #endregion

        #region IHighGranularityDateTime implementation
        /// <summary>
        /// Gets the day (of the month)
        /// </summary>
        public System.Int32 Day { get { return _dateTime.Day; } }

        /// <summary>
        /// Gets the hour
        /// </summary>
        public System.Int32 Hour { get { return _dateTime.Hour; } }

        /// <summary>
        /// Gets the minute
        /// </summary>
        public System.Int32 Minute { get { return _dateTime.Minute; } }

        /// <summary>
        /// Gets the month
        /// </summary>
        public System.Int32 Month { get { return _dateTime.Month; } }

        /// <summary>
        /// Gets the nanosecond in the current second
        /// </summary>
        public int Nanosecond { get; private set; }

        /// <summary>
        /// Gets the second in the current minute
        /// </summary>
        public System.Int32 Second { get { return _dateTime.Second; } }

        /// <summary>
        /// Sets the date and time of the current point in time.
        /// </summary>
        /// <param name="_year">the year; 1 through 9999</param>
        /// <param name="_month">the month; 1 through 12</param>
        /// <param name="_day">the day; 1 through the number of days in month</param>
        /// <param name="_hour">the hours; 0 through 23</param>
        /// <param name="_minute">the minutes; 0 through 59</param>
        /// <param name="_second">the seconds; 0 through 59</param>
        /// <param name="_nanosecond">the nanoseconds 0 through 999999999</param>
        public void SetDateTime(int _year, int _month, int _day, int _hour, int _minute, int _second, int _nanosecond)
        {
            // The range is checked before anything is assigned, so an invalid nanosecond leaves
            // the instance unchanged. An invalid date part makes DateTime throw, which also
            // happens before assignment.
            CheckNanosecondRange(_nanosecond);
            DateTime time = new DateTime(_year, _month, _day, _hour, _minute, _second);
            this._dateTime = time;
            this.Nanosecond = _nanosecond;
        }
        
        /// <summary>
        /// Gets the year
        /// </summary>
        public System.Int32 Year { get { return _dateTime.Year; } }

        private static void CheckNanosecondRange(int nanosecond)
        {
            if (nanosecond < 0 || nanosecond > 999999999)
            {
                throw new ArgumentOutOfRangeException("nanosecond", nanosecond, global::BasicComponents.BasicDeviceModel.Resources.NanosecondRangeExceeded);
            }
        }
        #endregion
        #region IComparable<HighGranularityDateTime> implementation

        /// <summary>
        /// Standard CompareTo implementation
        /// </summary>
        public int CompareTo(HighGranularityDateTime other)
        {
            if (other == default(HighGranularityDateTime))
            {
                throw new ArgumentNullException("other");
            }
            // A null argument throws here, although the ordering operators treat null as the
            // smallest value.
            if (this < other)
            {
                return -1;
            }
            else if (this > other)
            {
                return 1;
            }
            return 0;
        }
        #endregion
    }
}
