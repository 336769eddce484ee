using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;

namespace BasicComponents.BasicDeviceModel.Datatypes
{
    /// <summary>
    /// Abstracts a time duration with nanosecond granularity
    /// </summary>
    public sealed class HighGranularityTimeSpan : IHighGranularityTimeSpan, IComparable<HighGranularityTimeSpan>
    {
        /// <summary>
        /// Initializes a new instance of the HighGranularityTimeSpan class with a duration of zero.
        /// </summary>
        public HighGranularityTimeSpan()
            : this(0, 0, 0, 0, 0)
        {
            return;
        }

        /// <summary>
        /// Initializes a new instance of the HighGranularityTimeSpan class to the specified number of
        /// of days, hours, minutes, seconds and nanoseconds.
        /// </summary>
        /// <param name="days">number of days, positive or negative</param>
        /// <param name="hours">number of hours, positive or negative</param>
        /// <param name="minutes">number of minutes, positive or negative</param>
        /// <param name="seconds">number of seconds, positive or negative</param>
        /// <param name="nanoseconds">number of nanoseconds, positive or negative</param>
        /// <exception cref="ArgumentOutOfRangeException">is thrown if value of hours is out of range -23 through 23</exception>
        /// <exception cref="ArgumentOutOfRangeException">is thrown if value of minutes is out of range -59 through 59</exception>
        /// <exception cref="ArgumentOutOfRangeException">is thrown if value of seconds is out of range -59 through 59</exception>
        /// <exception cref="ArgumentOutOfRangeException">is thrown if value of nanoseconds is out of range -999999999 through 999999999</exception>
        /// <exception cref="InvalidEnumArgumentException">is thrown if the values do not have equal signs</exception>
        public HighGranularityTimeSpan(int days, int hours, int minutes, int seconds, int nanoseconds)
        {
            // All non-zero parts must share one sign; zeros may appear alongside either sign. For
            // example, (1, -2, 0, 0, 0) throws.
            if (days < 0 || hours < 0 || minutes < 0 || seconds < 0 || nanoseconds < 0)
            {
                if (days > 0 || hours > 0 || minutes > 0 || seconds > 0 || nanoseconds > 0)
                {
                    throw new InvalidEnumArgumentException(Resources.ValueSignShouldBeEqual);
                }
            }
            // Only hours, minutes, seconds and nanoseconds are range-checked. Days are unbounded
            // apart from the limits of TimeSpan.
            CheckValues(hours, minutes, seconds, nanoseconds);
            _timeSpan = new TimeSpan(days, hours, minutes, seconds);
            Nanoseconds = nanoseconds;
        }

        /// <summary>
        /// Initializes a new instance of the HighGranularityTimeSpan class to the specified number of
        /// of seconds and milliseconds.
        /// </summary>
        /// <param name="seconds">number of seconds, positive or negative</param>
        /// <param name="milliseconds">number of milliseconds, positive or negative</param>
        /// <exception cref="InvalidEnumArgumentException">is thrown if seconds are negative and milliseconds are positive and vice versa</exception>
        /// <exception cref="ArgumentOutOfRangeException">is thrown if value of milliseconds is out of range -999 through 999</exception>
        public HighGranularityTimeSpan(int seconds, int milliseconds)
        {
            // A zero in either argument is allowed with any sign for the other.
            if ((seconds < 0 && milliseconds > 0) ||
                (milliseconds < 0 && seconds > 0))
            {
                throw new InvalidEnumArgumentException(Resources.ValueSignShouldBeEqual);
            }
            if (Math.Abs(milliseconds) > 999)
            {
                throw new ArgumentOutOfRangeException("milliseconds", Resources.MillisecondRangeExceeded);
            }
            _timeSpan = new TimeSpan(0, 0, 0, seconds);
            // Milliseconds become nanoseconds: 999 gives 999000000, which stays within the
            // nanosecond range.
            Nanoseconds = milliseconds * 1000000;
        }
        
        /// <summary>
        /// clones an instance of HighGranularityTimeSpan to a new one
        /// </summary>
        /// <param name="source">the instance to clone</param>
        /// <returns>the cloned object</returns>
        public static HighGranularityTimeSpan Clone(IHighGranularityTimeSpan source)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }
            // The source parts come from a TimeSpan, which normalises them, so they pass the range
            // checks. Mixed signs across parts would still throw.
            return new HighGranularityTimeSpan(source.Days, source.Hours, source.Minutes, source.Seconds, source.Nanoseconds);
        }

        /// <summary>
        /// compares this instance of HighGranularityTimeSpan to another one
        /// </summary>
        /// <param name="obj">another instance of HighGranularityTimeSpan</param>
        /// <returns>true if both instances are equal, otherwise false</returns>
        [SuppressMessage("Microsoft.Usage", "CA1816:CallGCSuppressFinalizeCorrectly", Justification = "No need to suppress finalize.")]
        public override bool Equals(object obj)
        {
            if (obj == null || GetType() != obj.GetType())
            {
                return false;
            }
            HighGranularityTimeSpan _other = (HighGranularityTimeSpan)obj;
            if (_other.Days != Days)
            {
                return false;
            }
            if (_other.Hours != Hours)
            {
                return false;
            }
            if (_other.Minutes != Minutes)
            {
                return false;
            }
            if (_other.Seconds != Seconds)
            {
                return false;
            }
            if (_other.Nanoseconds != Nanoseconds)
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
            // The weights overlap and Nanoseconds times 10 can overflow and wrap. Collisions are
            // possible, but equal instances always hash alike.
            return Days * 100000 +
                Hours * 10000 +
                Minutes * 1000 +
                Seconds * 100 +
                Nanoseconds * 10;
        }

        /// <summary>
        /// returns the object in form of a string
        /// </summary>
        /// <returns>the object as a string</returns>
        public override string ToString()
        {
            return String.Format(CultureInfo.CurrentCulture, "{0}.{1}",
                    Convert.ToString(_timeSpan, CultureInfo.InvariantCulture),
                    Nanoseconds);
        }
        #region operators
        /// <summary>
        /// compares this instance of HighGranularityTimeSpan to another one
        /// </summary>
        /// <param name="left">left instance</param>
        /// <param name="right">right right instance</param>
        /// <returns>true if equal, otherwise false</returns>
        public static bool operator ==(HighGranularityTimeSpan left, HighGranularityTimeSpan right)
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
        /// compares two objects of HighGranularityTimeSpan
        /// </summary>
        /// <param name="left">left instance</param>
        /// <param name="right">right right instance</param>
        /// <returns>true if left object is greater</returns>
        public static bool operator >(HighGranularityTimeSpan left, HighGranularityTimeSpan right)
        {
            if (left == default(HighGranularityTimeSpan))
            {
                return false;
            }
            else if (right == default(HighGranularityTimeSpan))
            {
                return true;
            }

            // The comparison uses whole seconds first, then Nanoseconds. For negative spans, the
            // larger Nanoseconds value counts as later even though its magnitude is smaller.
            double _leftSeconds = new TimeSpan(left.Days, left.Hours, left.Minutes, left.Seconds).TotalSeconds;
            double _rightSeconds = new TimeSpan(right.Days, right.Hours, right.Minutes, right.Seconds).TotalSeconds;
            if (_leftSeconds > _rightSeconds)
            {
                return true;
            }
            else if (_leftSeconds < _rightSeconds)
            {
                return false;
            }
            if (left.Nanoseconds > right.Nanoseconds)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// compares two objects of HighGranularityTimeSpan
        /// </summary>
        /// <param name="left">left instance</param>
        /// <param name="right">right right instance</param>
        /// <returns>true if left object is greater or equal to right object</returns>
        public static bool operator >=(HighGranularityTimeSpan left, HighGranularityTimeSpan right)
        {
            if (left == default(HighGranularityTimeSpan))
            {
                return right == default(HighGranularityTimeSpan);
            }
            else if (right == default(HighGranularityTimeSpan))
            {
                return true;
            }

            double _leftSeconds = new TimeSpan(left.Days, left.Hours, left.Minutes, left.Seconds).TotalSeconds;
            double _rightSeconds = new TimeSpan(right.Days, right.Hours, right.Minutes, right.Seconds).TotalSeconds;
            if (_leftSeconds > _rightSeconds)
            {
                return true;
            }
            else if (_leftSeconds < _rightSeconds)
            {
                return false;
            }
            if (left.Nanoseconds >= right.Nanoseconds)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// tests if this instance of HighGranularityTimeSpan is not equal another one
        /// </summary>
        /// <param name="left">left instance</param>
        /// <param name="right">right right instance</param>
        /// <returns>true if different, otherwise false</returns>
        public static bool operator !=(HighGranularityTimeSpan left, HighGranularityTimeSpan right)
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
        /// compares two objects of HighGranularityTimeSpan
        /// </summary>
        /// <param name="left">left instance</param>
        /// <param name="right">right right instance</param>
        /// <returns>true if left object is less</returns>
        public static bool operator <(HighGranularityTimeSpan left, HighGranularityTimeSpan right)
        {
            if (left == default(HighGranularityTimeSpan))
            {
                return right != default(HighGranularityTimeSpan);
            }
            else if (right == default(HighGranularityTimeSpan))
            {
                return false;
            }

            double _leftSeconds = new TimeSpan(left.Days, left.Hours, left.Minutes, left.Seconds).TotalSeconds;
            double _rightSeconds = new TimeSpan(right.Days, right.Hours, right.Minutes, right.Seconds).TotalSeconds;
            if (_leftSeconds < _rightSeconds)
            {
                return true;
            }
            else if (_leftSeconds > _rightSeconds)
            {
                return false;
            }
            if (left.Nanoseconds < right.Nanoseconds)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// compares two objects of HighGranularityTimeSpan
        /// </summary>
        /// <param name="left">left instance</param>
        /// <param name="right">right right instance</param>
        /// <returns>true if left object is less or equal than right object</returns>
        public static bool operator <=(HighGranularityTimeSpan left, HighGranularityTimeSpan right)
        {
            if (left == default(HighGranularityTimeSpan))
            {
                return true;
            }
            else if (right == default(HighGranularityTimeSpan))
            {
                return false;
            }

            double _leftSeconds = new TimeSpan(left.Days, left.Hours, left.Minutes, left.Seconds).TotalSeconds;
            double _rightSeconds = new TimeSpan(right.Days, right.Hours, right.Minutes, right.Seconds).TotalSeconds;
            if (_leftSeconds < _rightSeconds)
            {
                return true;
            }
            else if (_leftSeconds > _rightSeconds)
            {
                return false;
            }
            if (left.Nanoseconds <= right.Nanoseconds)
            {
                return true;
            }
            return false;
        }
        #endregion
        #region IComparable<HighGranularityTimeSpan> Members

        /// <summary>
        /// Standard CompareTo implementation
        /// </summary>
        public int CompareTo(HighGranularityTimeSpan other)
        {
            if (other == default(HighGranularityTimeSpan))
            {
                throw new ArgumentNullException("other");
            }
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
        #region private helpers
        /// <summary>
        /// These bounds are per component, not normalised, so 24 hours must be passed as one day.
        /// </summary>
        private static void CheckValues(int hours, int minutes, int seconds, int nanoseconds)
        {
            if (hours > 23 || hours < -23)
            {
                throw new ArgumentOutOfRangeException("hours", hours, Resources.HourRangeExceeded);
            }
            if (minutes > 59 || minutes < -59)
            {
                throw new ArgumentOutOfRangeException("minutes", minutes, Resources.MinuteRangeExceeded);
            }
            if (seconds > 59 || seconds < -59)
            {
                throw new ArgumentOutOfRangeException("seconds", seconds, Resources.SecondRangeExceeded);
            }
            if (nanoseconds > 999999999 || nanoseconds < -999999999)
            {
                throw new ArgumentOutOfRangeException("nanoseconds", nanoseconds, Resources.NanosecondRangeExceeded);
            }
        }
        #endregion
        #region private members
        /// <summary>
        /// holds the actual time in seconds
        /// </summary>
        private TimeSpan _timeSpan;
        #endregion
        #region IHighGranularityTimeSpan Members
        /// <summary>
        /// Gets the days
        /// </summary>
        public Int32 Days { get { return _timeSpan.Days; } }

        /// <summary>
        /// Gets the hours
        /// </summary>
        public Int32 Hours { get { return _timeSpan.Hours; } }

        /// <summary>
        /// Gets the minutes
        /// </summary>
        public Int32 Minutes { get { return _timeSpan.Minutes; } }

        /// <summary>
        /// Gets the nanoseconds
        /// </summary>
        public int Nanoseconds { get; private set; }

        /// <summary>
        /// Gets the seconds
        /// </summary>
        public Int32 Seconds { get { return _timeSpan.Seconds; } }

        /// <summary>
        /// Sets the date and time of the time span
        /// </summary>
        /// <param name="theDays">number of days, positive or negative</param>
        /// <param name="theHours">number of hours, positive or negative</param>
        /// <param name="theMinutes">number of minutes, positive or negative</param>
        /// <param name="theSeconds">number of seconds, positive or negative</param>
        /// <param name="theNanoseconds">number of nanoseconds, positive or negative</param>
        /// <exception cref="ArgumentOutOfRangeException">is thrown if value of hours is out of range -23 through 23</exception>
        /// <exception cref="ArgumentOutOfRangeException">is thrown if value of minutes is out of range -59 through 59</exception>
        /// <exception cref="ArgumentOutOfRangeException">is thrown if value of seconds is out of range -59 through 59</exception>
        /// <exception cref="ArgumentOutOfRangeException">is thrown if value of nanoseconds is out of range -999999999 through 999999999</exception>
        public void SetTimeSpan(int theDays, int theHours, int theMinutes, int theSeconds, int theNanoseconds)
        {
            // Unlike the constructor, this path does not enforce equal signs, so components with
            // mixed signs are accepted here.
            CheckValues(theHours, theMinutes, theSeconds, theNanoseconds);
            TimeSpan time = new TimeSpan(theDays, theHours, theMinutes, theSeconds);
            this._timeSpan = time;
            this.Nanoseconds = theNanoseconds;
        }

        /// <summary>
        /// Gets the total seconds
        /// </summary>
        public int TotalSeconds { get { return (int)_timeSpan.TotalSeconds; } }

        #endregion
    }
}
