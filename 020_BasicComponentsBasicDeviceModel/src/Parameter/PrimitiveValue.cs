namespace BasicComponents.BasicDeviceModel.Parameter
{
    using System;
    using System.Globalization;

    using BasicComponents.BasicDeviceModel.Communication;
    using BasicComponents.BasicDeviceModel.Datatypes;

    #region Class PrimitiveValue

    /// <summary>
    /// This class specifies the primitive value.
    /// </summary>
    /// <typeparam name="T">
    /// Generic T.
    /// </typeparam>
    public class PrimitiveValue<T> : DataPackageItem, IPrimitiveValue<T>, ITransmittablePrimitiveValue<T> where T : new()
    {
        #region Fields

        /// <summary>
        /// This is the current value.
        /// </summary>
        private T _currentValue;

        /// <summary>
        /// This is the device replication value. This value is received by the device.
        /// </summary>
        private T _deviceReplicationValue;

        /// <summary>
        /// This is the original value.
        /// </summary>
        private T _originalValue;

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor.
        /// </summary>
        public PrimitiveValue()
        {
            // A new T() is used so that value types start from their zero value. For string the
            // new() constraint does not hold.
            _originalValue = new T();
            _currentValue = new T();
            _deviceReplicationValue = new T();
        }

        #endregion

        #region Methods

        /// <summary>
        /// This method checks if the content is dirty.
        /// </summary>
        public override bool IsContentDirty
        {
            get
            {
                return IsDirty;
            }
        }

        /// <summary>
        /// This method sets the current value and the original value based on the data string.
        /// </summary>
        /// <param name="data">
        /// String. Specifies the current value.
        /// </param>
        /// <exception cref="ArgumentNullException">
        /// Is thrown if data is equals null.
        /// </exception>
        public override void LoadContentFromString(string data)
        {
            if (data == null)
            {
                throw new ArgumentNullException("data");
            }

            T value;

            // Note: HighGranularityDateTime is used to avoid DateTime.ToLongString() in the configuration file.
            if (typeof(T) == typeof(HighGranularityDateTime))
            {
                // Expects the form "date.nanoseconds" with exactly one dot. With no dot, index 1
                // throws.
                var valueSplit = data.Split('.');
                var date = Convert.ToDateTime(valueSplit[0], CultureInfo.InvariantCulture);
                // The nanosecond part is parsed with the current culture, while the date part uses
                // the invariant culture.
                var nanoSeconds = Convert.ToInt32(valueSplit[1], CultureInfo.CurrentCulture);
                value = (T)(object)new HighGranularityDateTime(date.Year, date.Month, date.Day, date.Hour, date.Minute, date.Second, nanoSeconds);
            }

            // Note: HighGranularityTimeSpan is used to avoid TimeSpan.ToLongString() in the configuration file.
            else if (typeof(T) == typeof(HighGranularityTimeSpan))
            {
                // The last dot splits the text, so dots inside the TimeSpan text stay in the first
                // part. With no dot, lastIndex is -1 and Substring throws.
                var lastIndex = data.LastIndexOf('.');
                var valueSplitTimeSpan = data.Substring(0, lastIndex);
                var valueSplitNanoSeconds = data.Substring(lastIndex + 1);

                var converter = System.ComponentModel.TypeDescriptor.GetConverter(typeof(TimeSpan));
                var timeSpan = (TimeSpan)converter.ConvertFromString(valueSplitTimeSpan);

                var nanoSeconds = Convert.ToInt32(valueSplitNanoSeconds, CultureInfo.CurrentCulture);
                // Milliseconds from the parsed TimeSpan are dropped; only the nanosecond field
                // carries sub-second detail.
                value = (T)(object)new HighGranularityTimeSpan(timeSpan.Days, timeSpan.Hours, timeSpan.Minutes, timeSpan.Seconds, nanoSeconds);
            }
            
            else
            {
                // Parsed with the invariant culture so that files read the same on any machine.
                value = (T)Convert.ChangeType(data, typeof(T), CultureInfo.InvariantCulture);
            }

            _currentValue = value;
            // Current and original are set to the same value, so a freshly loaded value is not
            // dirty and signals no content change.
            _originalValue = value;

            SignalValueChanged();
        }

        /// <summary>
        /// This method resets the dirty state of the value.
        /// </summary>
        public override void ResetDirty()
        {
            // The current value becomes the new baseline, so IsDirty reports false until the next
            // change.
            _originalValue = _currentValue;
        }

        /// <summary>
        /// This method saves the current value to a string.
        /// </summary>
        /// <returns>
        /// String which specifies the current value.
        /// </returns>
        public override string SaveContentToString()
        {
            var stringRepresentation = Convert.ToString(_currentValue, CultureInfo.InvariantCulture);
            return stringRepresentation;
        }

        /// <summary>
        /// This method checks if the device replication value is different than the current value.
        /// </summary>
        public override bool IsDeviceReplicationValueDifferent
        {
            get
            {
                // False until a device value has been received, even if the values differ.
                return IsDeviceReplicationValueAvailable && !_deviceReplicationValue.Equals(_currentValue);
            }
        }

        /// <summary>
        /// This method checks if the current value is different than the original value.
        /// </summary>
        public override bool IsDirty
        {
            get
            {
                return !_currentValue.Equals(_originalValue);
            }
        }

        /// <summary>
        /// This method checks if the value equals the compared item.
        /// </summary>
        /// <param name="compareItem">
        /// IDataPackageItem. Specifies the item to compare to.
        /// </param>
        /// <returns>
        /// True, if the values are equal - otherwise false.
        /// </returns>
        public override bool IsEqual(IDataPackageItem compareItem)
        {
            if (compareItem == null)
            {
                throw new ArgumentNullException("compareItem");
            }

            // Two values are never equal while either one is unavailable.
            if (!IsValueAvailable || !compareItem.IsValueAvailable)
            {
                return false;
            }

            var localPrimitiveValue = compareItem as PrimitiveValue<T>;

            if (localPrimitiveValue != null)
            {
                var remoteValue = localPrimitiveValue._currentValue;
                return _currentValue.Equals(remoteValue);
            }

            // An item of a different type is never equal, even if it holds the same value.
            return false;
        }

        /// <summary>
        /// This method checks if the value has changed.
        /// </summary>
        /// <param name="testValue">
        /// T. Specifies the value to test.
        /// </param>
        /// <returns>
        /// True, if the value has changed - otherwise false.
        /// </returns>
        public bool TestHasChanged(T testValue)
        {
            return !_currentValue.Equals(testValue);
        }

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        /// <value>
        /// The value. If value is not available, e.g. ValueNotAvailable is thrown.
        /// </value>
        /// <exception cref="InvalidOperationException">
        /// Thrown if value is not available.
        /// </exception>
        public T Value
        {
            get
            {
                // Reads are guarded, but the setter does not mark the value available.
                if (!IsValueAvailable)
                {
                    throw new InvalidOperationException(Resources.ValueNotAvailable);
                }

                return _currentValue;
            }

            set
            {
                // No check on equality: every assignment raises the change signals and triggers a
                // direct transmission, even if the value is the same.
                _currentValue = value;
                SignalValueChanged();
                SignalTriggerDirectTransmission();
                SignalContentDirty();
            }
        }

        /// <summary>
        /// Gets or sets the device replication value.
        /// </summary>
        /// <value>
        /// The device replication value. If device replication value is not available, e.g. DeviceReplicationValueNotAvailable is thrown.
        /// </value>
        /// <exception cref="InvalidOperationException">
        /// Thrown if device replication value is not available.
        /// </exception>
        /// <exception cref="ArgumentNullException">
        /// Is thrown if value is equals null.
        /// </exception>
        public T DeviceReplicationValue
        {
            get
            {
                if (!IsDeviceReplicationValueAvailable)
                {
                    throw new InvalidOperationException(Resources.DeviceReplicationValueNotAvailable);
                }

                return _deviceReplicationValue;
            }

            set
            {
                // Equals with null covers reference types only; value types are never null here.
                if (Equals(value, null))
                {
                    throw new ArgumentNullException("value");
                }

                _deviceReplicationValue = value;
                IsDeviceReplicationValueAvailable = true;
            }
        }

        /// <summary>
        /// This method sets the transmission value.
        /// </summary>
        /// <param name="transmissionValue">
        /// T. Specifies the new transmission value.
        /// </param>
        /// <param name="refreshCurrentValue">
        /// Bool. Specifies if the current value will be refreshed.
        /// </param>
        public void SetTransmissionValue(T transmissionValue, bool refreshCurrentValue = true)
        {
            // The availability check makes the first received value always mark it available and
            // signal, even if it equals the default.
            if (!_deviceReplicationValue.Equals(transmissionValue) || !IsDeviceReplicationValueAvailable)
            {
                IsDeviceReplicationValueAvailable = true;
                _deviceReplicationValue = transmissionValue;
                SignalDeviceReplicationValueChanged();
            }

            if (refreshCurrentValue)
            {
                // Overwrites any local edit with the device value. The original value is kept, so
                // the item can become dirty.
                _currentValue = transmissionValue;
                SignalValueChanged();
                SignalContentDirty();
            }
        }

        /// <summary>
        /// This method returns the transmission value.
        /// </summary>
        /// <param name="useCurrentValue">
        /// Bool. Specifies if the current value will be used or not.
        /// </param>
        /// <returns>
        /// T. The transmission value.
        /// </returns>
        public T GetTransmissionValue(bool useCurrentValue)
        {
            if (useCurrentValue)
            {
                return _currentValue;
            }

            return _deviceReplicationValue;
        }

        #endregion
    }

    #endregion
}
