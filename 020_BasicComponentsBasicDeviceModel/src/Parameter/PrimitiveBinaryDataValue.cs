using System;
using System.Globalization;
using BasicComponents.BasicDeviceModel.Communication;

namespace BasicComponents.BasicDeviceModel.Parameter
{
    /// <summary>
    /// PrimitiveBinaryDataValue type
    /// </summary>
    public sealed class PrimitiveBinaryDataValue : DataPackageItem, IPrimitiveValue<byte[]>, ITransmittablePrimitiveValue<byte[]>
    {
        private byte[] _currentValue;
        private byte[] _deviceReplicationValue;
        private byte[] _originalValue;

        /// <summary>
        /// Constructor
        /// </summary>
        public PrimitiveBinaryDataValue()
        {
            _originalValue = new byte[1];
            _currentValue = new byte[1];
            _deviceReplicationValue = new byte[1];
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
            if (data == null)
            {
                throw new ArgumentNullException("data");
            }

            // Two hex characters make one byte; an odd trailing character is ignored, so "ABC"
            // yields one byte.
            var numberOfBytes = data.Length / 2;
            var tempData = new byte[numberOfBytes];

            for (var i = 0; i != numberOfBytes; i++)
            {
                // A non-hex pair makes byte.Parse throw, and the current value is then left
                // unchanged because tempData is assigned only afterwards.
                tempData[i] = byte.Parse(data.Substring(i * 2, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture);
            }

            // Current and original share the same array, so the loaded content is not dirty.
            _currentValue = tempData;
            _originalValue = tempData;

            SignalValueChanged();
        }

        /// <summary>
        /// Resets the dirty indicator.
        /// </summary>
        public override void ResetDirty()
        {
            // Original now references the current array; since Value replaces the array instead of
            // editing it, later changes still show as dirty.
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
            var saveString = string.Empty;

            foreach (var singleValue in _currentValue)
            {
                // "X2" gives two uppercase hex digits per byte, the format LoadContentFromString
                // reads back; { 10, 255 } becomes "0AFF".
                saveString += string.Format(CultureInfo.CurrentCulture, "{0:X2}", singleValue);
            }

            return saveString;
        }

        /// <summary>
        /// Indicates if device is different.
        /// </summary>
        /// <returns>
        /// Device is different yes / no.
        /// </returns>
        public override bool IsDeviceReplicationValueDifferent
        {
            // Compared by content, so an equal but separate array does not count as different.
            get { return IsDeviceReplicationValueAvailable && !AreByteArraysEqual(_currentValue, _deviceReplicationValue); }
        }

        /// <summary>
        /// Indicates whether the item has uncommitted changes.
        /// </summary>
        /// <returns>
        /// true if the item has uncommitted changes; otherwise, false.
        /// </returns>
        public override bool IsDirty
        {
            get { return !AreByteArraysEqual(_currentValue, _originalValue);  }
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

            var comparePrimitiveValue = compareItem as PrimitiveBinaryDataValue;

            if (comparePrimitiveValue != null)
            {
                var compareValue = comparePrimitiveValue._currentValue;
                return AreByteArraysEqual(_currentValue, compareValue);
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
        public bool TestHasChanged(byte[] testValue)
        {
            return !AreByteArraysEqual(_currentValue, testValue);
        }

        /// <summary>
        /// Gets and sets the MainValue.
        /// </summary>
        /// <returns>
        /// The current value.
        /// </returns>
        public byte[] Value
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
                // The array is stored without copying, so later edits to the caller's array change
                // the current value.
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
        public byte[] DeviceReplicationValue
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
        public void SetTransmissionValue(byte[] transmissionValue, bool refreshCurrentValue = true)
        {
            // Equals here compares array references, not content, so an equal array in a new
            // instance still replaces the replication value and raises the change signal.
            if (!_deviceReplicationValue.Equals(transmissionValue) || !IsDeviceReplicationValueAvailable)
            {
                IsDeviceReplicationValueAvailable = true;
                _deviceReplicationValue = transmissionValue;

                SignalDeviceReplicationValueChanged();
            }

            if (refreshCurrentValue)
            {
                // The current value takes the same array as the replication value without copying.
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
        public byte[] GetTransmissionValue(bool useCurrentValue)
        {
            return useCurrentValue ? _currentValue : _deviceReplicationValue;
        }

        /// <summary>
        /// Both arrays must be non-null; a null argument throws on Length.
        /// </summary>
        private static bool AreByteArraysEqual(byte[] array1, byte[] array2)
        {
            if (array1.Length != array2.Length)
            {
                return false;
            }

            for (var i = 0; i < array1.Length; i++)
            {
                if (array1[i] != array2[i])
                {
                    return false;
                }
            }

            return true;
        }
    }
}
