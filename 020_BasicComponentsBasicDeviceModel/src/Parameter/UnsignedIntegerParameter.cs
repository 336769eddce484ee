/*
 * Models a device parameter that holds an unsigned 64-bit integer. The value is limited by the
 * largest number BitLength bits can hold and by optional lists of named discrete values and named
 * inclusive ranges. The value sits in an IPrimitiveValue<ulong> bound by ConnectValue, which must
 * run before Value, DeviceReplicationValue or TestValue. IsAllowedValue combines the bit-width
 * check with the list check and guards both TestValue and the Value setter. AbsoluteMinimum and
 * AbsoluteMaximum report the extremes of the lists, falling back to 0 and the bit-width maximum
 * when both lists are empty.
 */
namespace BasicComponents.BasicDeviceModel.Parameter
{
    #region Using Directives

    using System;
    using System.Collections.ObjectModel;
    using System.Globalization;

    #endregion

    public class UnsignedIntegerParameter : IntegerParameter
    {
        /// <summary>
        /// Changed only through DefaultValue, whose setter enforces the bit width but not the named
        /// constraints.
        /// </summary>
        private ulong _defaultValue;
        private readonly Collection<NamedUnsignedIntegerDiscreteValue> _namedDiscreteValueConstraints;
        private readonly Collection<NamedUnsignedIntegerValueRange>    _namedValueRangeConstraints;
        private IPrimitiveValue<ulong> _value;

        public UnsignedIntegerParameter()
        {
            _defaultValue = 0;
            HasDefaultValue = true;

            _namedDiscreteValueConstraints = new Collection<NamedUnsignedIntegerDiscreteValue>();
            _namedValueRangeConstraints = new Collection<NamedUnsignedIntegerValueRange>();
        }

        public ulong AbsoluteMaximum
        {
            get { return GetMaximum(); }
        }

        public ulong AbsoluteMinimum
        {
            get { return GetMinimum(); }
        }

        /// <summary>
        /// Duplicates are kept, and the value is not checked here; IsAllowedValue still rejects it
        /// if it exceeds the bit width.
        /// </summary>
        public void AddAllowedValue(ulong allowedValue, string textKey)
        {
            var value = new NamedUnsignedIntegerDiscreteValue { Value = allowedValue, NameKey = textKey };
            _namedDiscreteValueConstraints.Add(value);
        }

        /// <summary>
        /// Bounds are stored as given and matched inclusively by ValueInRange.
        /// </summary>
        public void AddAllowedValueRange(ulong rangeMin, ulong rangeMax, string textKey)
        {
            var value = new NamedUnsignedIntegerValueRange { Min = rangeMin, Max = rangeMax, NameKey = textKey };
            _namedValueRangeConstraints.Add(value);
        }

        /// <summary>
        /// Marks the parameter Active, which TestValue checks, and forwards the item's value and
        /// device-replication change events to the base handlers.
        /// </summary>
        public void ConnectValue(IPrimitiveValue<ulong> value)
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

        public ulong DefaultValue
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

            // Hands the infrastructure to each constraint currently listed; constraints added
            // later are not reached by this setter.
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
        /// Requires both the bit-width check and the list check. Example with BitLength 8 and a
        /// range 100..300: 250 passes, but 300 fails because 8 bits end at 255.
        /// </summary>
        public bool IsAllowedValue(ulong value)
        {
            var byteLength = ValueInBitRange(value);
            var isInRange = ValueInRange(value);
            return byteLength && isInRange;
        }

        /// <summary>
        /// Returns Invalid for a rejected value; otherwise it returns Changed or Unchanged by
        /// comparison with the connected item's current value. Nothing is written.
        /// </summary>
        public ParameterState TestValue(ulong valueToTest)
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

        public ulong Value
        {
            get
            {
                return _value.Value;
            }

            // Write permission is checked before the range, so a protected parameter throws
            // UnauthorizedAccessException even for an out-of-range value.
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

        public ulong DeviceReplicationValue
        {
            get
            {
                return _value.DeviceReplicationValue;
            }

            // No width or constraint check is made on this path.
            set
            {
                _value.DeviceReplicationValue = value;
            }
        }

        public Collection<NamedUnsignedIntegerDiscreteValue> ValueConstraints
        {
            get
            {
                return _namedDiscreteValueConstraints;
            }
        }

        /// <summary>
        /// Empty lists accept any value. Otherwise the value must equal a discrete entry or fall
        /// within a range, bounds included. Example: discrete 1 and range 10..20 accept 1 and 20
        /// but reject 2.
        /// </summary>
        public bool ValueInRange(ulong value)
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

        public Collection<NamedUnsignedIntegerValueRange> ValueRangeConstraints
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
        /// Starts from element 0, so it is only reached when the discrete list has entries.
        /// </summary>
        private ulong GetDiscreteMaximum()
        {
            var maximum = _namedDiscreteValueConstraints[0].Value;

            foreach (var discrete in _namedDiscreteValueConstraints)
            {
                if (discrete.Value > maximum)
                {
                    maximum = discrete.Value;
                }
            }

            return maximum;
        }

        private ulong GetDiscreteMinimum()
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
        /// Chooses the larger maximum when both lists have entries, the only list's maximum when
        /// one does, and the bit-width maximum when neither does. GetMinimum mirrors this, with 0
        /// as its fallback.
        /// </summary>
        private ulong GetMaximum()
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
        /// Builds a mask of BitLength low one-bits by shifting an all-ones ulong right by 64 -
        /// BitLength. Example: BitLength 16 gives a shift of 48 and a result of 65535.
        /// </summary>
        private ulong GetMaximumValueCurrentBitlength()
        {
            var bitLength = BitLength;

            const long val = -1L;
            var shift = (byte)(64 - bitLength);

            var result = unchecked((ulong)val) >> shift;

            return result;
        }

        private ulong GetMinimum()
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

            return 0;
        }

        /// <summary>
        /// Reads element 0 without a count check; it is reached only when the range list has
        /// entries.
        /// </summary>
        private ulong GetValueRangeMaximum()
        {
            var maximum = _namedValueRangeConstraints[0].Max;

            foreach (var valueRange in _namedValueRangeConstraints)
            {
                var tmpMax = valueRange.Max;

                if (tmpMax > maximum)
                {
                    maximum = tmpMax;
                }
            }

            return maximum;
        }

        private ulong GetValueRangeMinimum()
        {
            var minimum = _namedValueRangeConstraints[0].Min;

            foreach (var value in _namedValueRangeConstraints)
            {
                var tmpMin = value.Min;

                if (tmpMin < minimum)
                {
                    minimum = tmpMin;
                }
            }

            return minimum;
        }

        /// <summary>
        /// Only an upper bound is needed, since a ulong cannot be negative. The maximum is
        /// recomputed on each call from the current BitLength.
        /// </summary>
        private bool ValueInBitRange(ulong value)
        {
            var max = GetMaximumValueCurrentBitlength();
            return value <= max;
        }
    }
}
