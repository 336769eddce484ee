using System;
using System.Globalization;
using BasicComponents.BasicDeviceModel.Communication;

namespace BasicComponents.BasicDeviceModel.Parameter
{
    /// <summary>
    /// PrimitiveStringValue type.
    /// </summary>
    public class PrimitiveStringValue : DataPackageItem, IPrimitiveValue<string>, ITransmittablePrimitiveValue<string>
    {
        private string _currentValue;
        private string _deviceReplicationValue;
        private string _originalValue;

        /// <summary>
        /// Constructor
        /// </summary>
        public PrimitiveStringValue()
        {
            // All three values start as empty strings so the Equals calls below do not meet null.
            _originalValue = string.Empty;
            _currentValue = string.Empty;
            _deviceReplicationValue = string.Empty;
        }

        /// <summary>
        /// Indicates whether the item has uncommitted changes.
        /// </summary>
        /// <returns>
        /// true if the item has uncommitted changes; otherwise, false.
        /// </returns>
        public override bool IsContentDirty
        {
            get { return IsDirty; }
        }

        /// <summary>
        /// Loads content from a string.
        /// </summary>
        /// <param name="data">
        /// The string.
        /// </param>
        public override void LoadContentFromString(string data)
        {
            // A null here is rejected, so IsDirty and TestHasChanged never call Equals on null.
            if (data == null)
            {
                throw new ArgumentNullException("data");
            }

            _currentValue = data;
            _originalValue = data;

            SignalValueChanged();
        }

        /// <summary>
        /// Resets the dirty indicator.
        /// </summary>
        public override void ResetDirty()
        {
            _originalValue = _currentValue;
        }

        /// <summary>
        /// Saves content to a string.
        /// </summary>
        /// <returns>
        /// The string.
        /// </returns>
        public override string SaveContentToString()
        {
            return Convert.ToString(_currentValue, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Indicates if device is different.
        /// </summary>
        /// <returns>
        /// Device is different yes / no.
        /// </returns>
        public override bool IsDeviceReplicationValueDifferent
        {
            get { return IsDeviceReplicationValueAvailable && !_deviceReplicationValue.Equals(_currentValue); }
        }

        /// <summary>
        /// Indicates whether the item has uncommitted changes.
        /// </summary>
        /// <returns>
        /// true if the item has uncommitted changes; otherwise, false.
        /// </returns>
        public override bool IsDirty
        {
            // Ordinal string equality; any change of case counts as dirty.
            get { return !_currentValue.Equals(_originalValue); }
        }

        /// <summary>
        /// Returns if the given item is equal to this.
        /// </summary>
        /// <param name="compareItem">
        /// The item to compare.
        /// </param>
        /// <returns>
        /// Item is equal yes / no.
        /// </returns>
        public override bool IsEqual(IDataPackageItem compareItem)
        {
            if (compareItem == null)
            {
                throw new ArgumentNullException("compareItem");
            }

            if (!IsValueAvailable || !compareItem.IsValueAvailable)
            {
                return false;
            }

            var comparePrimitiveValue = compareItem as PrimitiveStringValue;
            if (comparePrimitiveValue != null)
            {
                var compareValue = comparePrimitiveValue._currentValue;
                return _currentValue.Equals(compareValue);
            }

            return false;
        }

        /// <summary>
        /// Test a value if it has to be set as a new value, e.g. if there already is an existing value and it is the same value, no transmission should be done.
        /// </summary>
        /// <param name="testValue">
        /// The value to test.
        /// </param>
        /// <returns>
        /// Different value yes / no.
        /// </returns>
        public bool TestHasChanged(string testValue)
        {
            // Comparison starts from the current value, so a null test value simply counts as
            // changed.
            return !_currentValue.Equals(testValue);
        }

        /// <summary>
        /// Gets and sets the MainValue.
        /// </summary>
        /// <returns>
        /// The current value.
        /// </returns>
        public string Value
        {
            get
            {
                if (!IsValueAvailable)
                {
                    throw new InvalidOperationException(Resources.ValueNotAvailable);
                }

                return _currentValue;
            }

            set
            {
                // No null check is made here, unlike DeviceReplicationValue.
                _currentValue = value;
                SignalValueChanged();
                SignalTriggerDirectTransmission();
                SignalContentDirty();
            }
        }

        /// <summary>
        /// Gets and sets the device replication value.
        /// </summary>
        /// <returns>
        /// The device replication value.
        /// </returns>
        public string DeviceReplicationValue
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
                if (value == null)
                {
                    throw new ArgumentNullException("value");
                }

                _deviceReplicationValue = value;
                IsDeviceReplicationValueAvailable = true;
            }
        }

        /// <summary>
        /// Sets the transmission value.
        /// </summary>
        /// <param name="transmissionValue">
        /// The transmission value.
        /// </param>
        /// <param name="refreshCurrentValue">
        /// Determines if the current value should be set to transmission value or not, <c>true</c> for set, <c>false</c> for keep.
        /// </param>
        public void SetTransmissionValue(string transmissionValue, bool refreshCurrentValue = true)
        {
            // Content comparison for strings, so the change signal fires only on a new text or
            // when no replication value was available yet.
            if (!_deviceReplicationValue.Equals(transmissionValue) || !IsDeviceReplicationValueAvailable)
            {
                IsDeviceReplicationValueAvailable = true;
                _deviceReplicationValue = transmissionValue;

                SignalDeviceReplicationValueChanged();
            }

            if (refreshCurrentValue)
            {
                // With refreshCurrentValue the current value follows the device, and then
                // SignalContentDirty is raised even though the original value is not reset.
                _currentValue = transmissionValue;
                SignalValueChanged();
                SignalContentDirty();
            }
        }

        /// <summary>
        /// Get a value to be transmitted.
        /// </summary>
        /// <param name="useCurrentValue">
        /// Determines which value is to be reflected, current or device replication value, <c>true</c> for current value, 
        /// <c>false</c> for device replication value
        /// </param>
        /// <returns>
        /// Transmission value.
        /// </returns>
        public string GetTransmissionValue(bool useCurrentValue)
        {
            return useCurrentValue ? _currentValue : _deviceReplicationValue;
        }
    }
}
