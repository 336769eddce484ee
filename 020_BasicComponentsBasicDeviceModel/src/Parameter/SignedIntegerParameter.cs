/*
 * Models a device parameter that holds a signed 64-bit integer. The value is limited twice: by the
 * two's-complement range that BitLength bits can hold, and by optional lists of named allowed
 * values and named inclusive ranges. The value itself lives in a connected IPrimitiveValue<long>,
 * and ConnectValue must run before Value, DeviceReplicationValue or TestValue are used. Writes and
 * tests go through IsAllowedValue, which joins the bit check and the list check. AbsoluteMinimum
 * and AbsoluteMaximum report the widest bounds the lists allow, and fall back to the bit range
 * when both lists are empty.
 */
namespace BasicComponents.BasicDeviceModel.Parameter
{
    #region Using Directives

    using System;
    using System.Collections.ObjectModel;
    using System.Globalization;

    #endregion

    public class SignedIntegerParameter : IntegerParameter
    {
        /// <summary>
        /// Starts at 0 and changes only through DefaultValue, whose setter checks the bit range but
        /// not the named constraint lists.
        /// </summary>
        private long                                  _defaultValue;
        private readonly Collection<NamedSignedIntegerDiscreteValue> _namedDiscreteValueConstraints;
        private readonly Collection<NamedSignedIntegerValueRange>    _namedValueRangeConstraints;
        private IPrimitiveValue<long> _value;

        public SignedIntegerParameter()
        {
            _defaultValue = 0;
            HasDefaultValue = true;

            _namedDiscreteValueConstraints = new Collection<NamedSignedIntegerDiscreteValue>();
            _namedValueRangeConstraints = new Collection<NamedSignedIntegerValueRange>();
        }

        public long AbsoluteMaximum
        {
            get { return GetMaximum(); }
        }

        public long AbsoluteMinimum
        {
            get { return GetMinimum(); }
        }

        /// <summary>
        /// Duplicates are kept, and the value is not checked here; IsAllowedValue still rejects it
        /// if it lies outside the bit range.
        /// </summary>
        public void AddAllowedValue(long allowedValue, string textKey)
        {
            var value = new NamedSignedIntegerDiscreteValue { Value = allowedValue, NameKey = textKey };
            _namedDiscreteValueConstraints.Add(value);
        }

        /// <summary>
        /// Min and Max are stored as given and are matched inclusively in ValueInRange, so a range
        /// whose Min exceeds its Max matches no value.
        /// </summary>
        public void AddAllowedValueRange(long rangeMin, long rangeMax, string textKey)
        {
            var value = new NamedSignedIntegerValueRange { Min = rangeMin, Max = rangeMax, NameKey = textKey };
            _namedValueRangeConstraints.Add(value);
        }

        /// <summary>
        /// Binds the storage item and marks the parameter Active, which TestValue requires. The
        /// item's value and device-replication change events are forwarded to OnValueChanged and
        /// OnDeviceReplicationValueChanged.
        /// </summary>
        public void ConnectValue(IPrimitiveValue<long> value)
        {
            _value = value;
            Active = true;

            _value.ValueChanged += OnValueChanged;
            _value.DeviceReplicationValueChanged += OnDeviceReplicationValueChanged;
        }

        public override IDataPackageItem DataPackageItem
        {
            get
            {
                return _value;
            }
        }

        public long DefaultValue
        {
            get
            {
                return _defaultValue;
            }

            set
            {
                if (!ValueInBitRange(value))
                {
                    throw new ArgumentOutOfRangeException("value", value, Resources.RangeInvalidCheckSettings);
                }

                _defaultValue = value;
            }
        }

        public override IDeviceModelInfrastructure DeviceModelInfrastructure
        {
            get { return base.DeviceModelInfrastructure; }

            // Passes the infrastructure on to each named constraint that is in the lists at this
            // moment; constraints added later do not receive it from this setter.
            set
            {
                base.DeviceModelInfrastructure = value;

                foreach (var discreteValue in _namedDiscreteValueConstraints)
                {
                    discreteValue.DeviceModelInfrastructure = value;
                }

                foreach (var valueRange in _namedValueRangeConstraints)
                {
                    valueRange.DeviceModelInfrastructure = value;
                }
            }
        }

        public bool HasDefaultValue { get; protected set; }

        /// <summary>
        /// A value is allowed only if it fits the bit range and the constraint lists accept it.
        /// Example with BitLength 8 and one range 0..200: 100 passes, but 150 fails because the bit
        /// range ends at 127.
        /// </summary>
        public bool IsAllowedValue(long value)
        {
            var byteLength = ValueInBitRange(value);
            var isInRange = ValueInRange(value);
            return byteLength && isInRange;
        }

        /// <summary>
        /// Classifies a candidate without writing it. The result is Invalid if IsAllowedValue
        /// rejects it; otherwise it is Changed or Unchanged, depending on whether it differs from
        /// the connected item's current value.
        /// </summary>
        public ParameterState TestValue(long valueToTest)
        {
            if (!Active || DataPackageItem == null)
            {
                throw new InvalidOperationException(
                    string.Format(CultureInfo.InvariantCulture,
                                  "Cannot test the value for a parameter without data package item. Parameter id = {0}",
                                  Id));
            }

            if (!IsAllowedValue(valueToTest))
            {
                return ParameterState.Invalid;
            }

            return _value.TestHasChanged(valueToTest) ? ParameterState.Changed : ParameterState.Unchanged;
        }

        public long Value
        {
            get
            {
                return _value.Value;
            }

            // Write permission is checked before the range, so a protected parameter throws
            // UnauthorizedAccessException even for an out-of-range value. When the item is a
            // PrimitiveValue, its setter signals the value change, a direct transmission and dirty
            // content.
            set
            {
                if (!WritingValueAllowed)
                {
                    throw new UnauthorizedAccessException(Resources.ParameterWriteProtected);
                }

                if (!IsAllowedValue(value))
                {
                    throw new ArgumentOutOfRangeException("value", value, Resources.RangeInvalidCheckSettings);
                }

                _value.Value = value;
            }
        }

        public long DeviceReplicationValue
        {
            get
            {
                return _value.DeviceReplicationValue;
            }

            // Handed to the connected item without the bit or constraint checks that Value
            // applies.
            set
            {
                _value.DeviceReplicationValue = value;
            }
        }

        public Collection<NamedSignedIntegerDiscreteValue> ValueConstraints
        {
            get
            {
                return _namedDiscreteValueConstraints;
            }
        }

        public Collection<NamedSignedIntegerValueRange> ValueRangeConstraints
        {
            get
            {
                return _namedValueRangeConstraints;
            }
        }

        protected override bool IsCurrentValueAllowed()
        {
            var byteLength = ValueInBitRange(Value);
            var isInRange = ValueInRange(Value);
            return byteLength && isInRange;
        }

        /// <summary>
        /// Starts from element 0, so it is reached only when the discrete list has entries;
        /// GetMaximum ensures that.
        /// </summary>
        private long GetDiscreteMaximum()
        {
            var maximum = _namedDiscreteValueConstraints[0].Value;

            foreach (var discrete in _namedDiscreteValueConstraints)
            {
                var tmpMax = discrete.Value;

                if (tmpMax > maximum)
                {
                    maximum = tmpMax;
                }
            }

            return maximum;
        }

        private long GetDiscreteMinimum()
        {
            var minimum = _namedDiscreteValueConstraints[0].Value;

            foreach (var discrete in _namedDiscreteValueConstraints)
            {
                var tmpMin = discrete.Value;

                if (tmpMin < minimum)
                {
                    minimum = tmpMin;
                }
            }

            return minimum;
        }

        /// <summary>
        /// With both lists non-empty, the larger of the two maxima wins; with one list non-empty,
        /// its maximum is used; with both empty, the bit-range maximum is returned. Example:
        /// discrete 5 and 20 plus range 0..10 give 20, and GetMinimum gives 0 for the same set.
        /// </summary>
        private long GetMaximum()
        {
            if (_namedDiscreteValueConstraints.Count > 0 && _namedValueRangeConstraints.Count > 0)
            {
                var rangeMax = GetValueRangeMaximum();
                var discrete = GetDiscreteMaximum();
                return Math.Max(rangeMax, discrete);
            }

            if (_namedDiscreteValueConstraints.Count > 0 && _namedValueRangeConstraints.Count == 0)
            {
                return GetDiscreteMaximum();
            }

            if (_namedDiscreteValueConstraints.Count == 0 && _namedValueRangeConstraints.Count > 0)
            {
                return GetValueRangeMaximum();
            }

            return GetMaximumValueCurrentBitlength();
        }

        /// <summary>
        /// Largest two's-complement value for BitLength bits: with BitLength 16 the shift is 15, so
        /// (1 &lt;&lt; 15) - 1 = 32767.
        /// </summary>
        private long GetMaximumValueCurrentBitlength()
        {
            var bitLength = (byte)(BitLength - 1);

            return (1L << bitLength) - 1;
        }

        private long GetMinimum()
        {
            if (_namedDiscreteValueConstraints.Count > 0 && _namedValueRangeConstraints.Count > 0)
            {
                var rangeMin = GetValueRangeMinimum();
                var discrete = GetDiscreteMinimum();
                return Math.Min(rangeMin, discrete);
            }

            if (_namedDiscreteValueConstraints.Count > 0 && _namedValueRangeConstraints.Count == 0)
            {
                return GetDiscreteMinimum();
            }

            if (_namedDiscreteValueConstraints.Count == 0 && _namedValueRangeConstraints.Count > 0)
            {
                return GetValueRangeMinimum();
            }

            return GetMinimumValueCurrentBitlength();
        }

        /// <summary>
        /// Smallest two's-complement value for BitLength bits: with BitLength 16 this is -(1
        /// &lt;&lt; 15) = -32768.
        /// </summary>
        private long GetMinimumValueCurrentBitlength()
        {
            var bitLength = (byte)(BitLength - 1);

            return -(1L << bitLength);
        }

        /// <summary>
        /// Unlike the discrete helpers, this falls back to the bit-range maximum when the range
        /// list is empty.
        /// </summary>
        private long GetValueRangeMaximum()
        {
            if (_namedValueRangeConstraints.Count <= 0)
            {
                return GetMaximumValueCurrentBitlength();
            }

            var maximum = _namedValueRangeConstraints[0].Max;

            foreach (var value in _namedValueRangeConstraints)
            {
                var tmpMax = value.Max;

                if (tmpMax > maximum)
                {
                    maximum = tmpMax;
                }
            }

            return maximum;
        }

        private long GetValueRangeMinimum()
        {
            if (_namedValueRangeConstraints.Count <= 0)
            {
                return GetMinimumValueCurrentBitlength();
            }

            var minimum = _namedValueRangeConstraints[0].Min;

            foreach (var valueRange in _namedValueRangeConstraints)
            {
                var tmpMin = valueRange.Min;

                if (tmpMin < minimum)
                {
                    minimum = tmpMin;
                }
            }

            return minimum;
        }

        /// <summary>
        /// Checks only the width implied by BitLength and ignores the named constraints. Both
        /// bounds are recomputed on each call, so a changed BitLength takes effect at once.
        /// </summary>
        private bool ValueInBitRange(long value)
        {
            var min = GetMinimumValueCurrentBitlength();
            var max = GetMaximumValueCurrentBitlength();
            return value >= min && value <= max;
        }

        /// <summary>
        /// Empty lists accept every value. Otherwise a value passes if it equals any discrete entry
        /// or lies inside any range, bounds included. Example: discrete 3 and range 10..20 accept 3
        /// and 15 but reject 5.
        /// </summary>
        private bool ValueInRange(long value)
        {
            if (_namedValueRangeConstraints.Count == 0 && _namedDiscreteValueConstraints.Count == 0)
            {
                return true;
            }

            foreach (var buffer in _namedDiscreteValueConstraints)
            {
                if (buffer.Value == value)
                {
                    return true;
                }
            }

            foreach (var buffer in _namedValueRangeConstraints)
            {
                if (buffer.Min <= value && buffer.Max >= value)
                {
                    return true;
                }
            }

            return false;
        }
    }
}
