/*
 * Models a device parameter that holds a 32-bit float. Its legal values come only from optional
 * lists of named discrete values and named inclusive ranges; unlike the integer parameters, there
 * is no bit-width check. The value lives in an IPrimitiveValue<float> bound by ConnectValue, which
 * must be called before Value, DeviceReplicationValue or TestValue. IsAllowedValue and
 * ValueInRange apply the same list test, used by TestValue and the Value setter respectively.
 * AbsoluteMinimum and AbsoluteMaximum fall back to float.MinValue and float.MaxValue when both
 * lists are empty.
 */
namespace BasicComponents.BasicDeviceModel.Parameter
{
    #region Using Directives

    using System;
    using System.Collections.ObjectModel;
    using System.Globalization;

    #endregion

    public class SingleParameter : FloatParameter
    {
        private readonly Collection<NamedSingleDiscreteValue> _namedDiscreteValueConstraints;
        private readonly Collection<NamedSingleValueRange>    _namedValueRangeConstraints;
        private IPrimitiveValue<float> _value;

        public SingleParameter()
        {
            // DefaultValue is an auto-property with no validation, so 0 is stored without
            // consulting any constraint.
            DefaultValue = 0;
           
            _namedDiscreteValueConstraints = new Collection<NamedSingleDiscreteValue>();
            _namedValueRangeConstraints = new Collection<NamedSingleValueRange>();
        }

        public float AbsoluteMaximum
        {
            get { return GetMaximum(); }
        }

        public float AbsoluteMinimum
        {
            get { return GetMinimum(); }
        }

        /// <summary>
        /// Discrete entries are matched with exact float equality, so a later value must equal the
        /// stored float bit for bit to be accepted through this entry.
        /// </summary>
        public void AddAllowedValue(float allowedValue, string textKey)
        {
            var value = new NamedSingleDiscreteValue { Value = allowedValue, NameKey = textKey };
            _namedDiscreteValueConstraints.Add(value);
        }

        public void AddAllowedValueRange(float rangeMin, float rangeMax, string textKey)
        {
            var value = new NamedSingleValueRange { Min = rangeMin, Max = rangeMax, NameKey = textKey };
            _namedValueRangeConstraints.Add(value);
        }

        /// <summary>
        /// Marks the parameter Active and forwards the item's value and device-replication change
        /// events to the base handlers; TestValue throws until this has run.
        /// </summary>
        public void ConnectValue(IPrimitiveValue<float> value)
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

        public float DefaultValue { get; set; }

        public override IDeviceModelInfrastructure DeviceModelInfrastructure
        {
            get { return base.DeviceModelInfrastructure; }

            // Propagates the infrastructure to each constraint present now; entries added
            // afterwards are not touched by this setter.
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

        /// <summary>
        /// Empty lists allow any float. Otherwise the value must equal a discrete entry or lie in a
        /// range, bounds included. NaN fails every comparison, so it is rejected whenever any
        /// constraint exists. Example: range 0.5..2.5 accepts 2.5 and rejects 2.6.
        /// </summary>
        public bool IsAllowedValue(float value)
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

        /// <summary>
        /// Reports Invalid for a rejected value; otherwise it reports Changed or Unchanged by
        /// comparing with the connected item's current value. Nothing is written.
        /// </summary>
        public ParameterState TestValue(float valueToTest)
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

        public float Value
        {
            get
            {
                return _value.Value;
            }

            // Checks write permission first, then the constraint lists through ValueInRange, which
            // gives the same result as IsAllowedValue.
            set
            {
                if (!WritingValueAllowed)
                {
                    throw new UnauthorizedAccessException(Resources.ParameterWriteProtected);
                }

                if (!ValueInRange(value))
                {
                    throw new ArgumentOutOfRangeException("value", value, Resources.RangeInvalidCheckSettings);
                }

                _value.Value = value;
            }
        }

        public float DeviceReplicationValue
        {
            get
            {
                return _value.DeviceReplicationValue;
            }

            // Goes straight to the connected item with no constraint check.
            set
            {
                _value.DeviceReplicationValue = value;
            }
        }

        public Collection<NamedSingleDiscreteValue> ValueConstraints
        {
            get
            {
                return _namedDiscreteValueConstraints;
            }
        }

        public bool ValueInRange(float value)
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

        public Collection<NamedSingleValueRange> ValueRangeConstraints
        {
            get
            {
                return _namedValueRangeConstraints;
            }
        }

        /// <summary>
        /// Applies the list test to the current value read from the connected item.
        /// </summary>
        protected override bool IsCurrentValueAllowed()
        {
            return ValueInRange(Value);
        }

        /// <summary>
        /// Starts from element 0, so it is only called when the discrete list has entries;
        /// GetMaximum and GetMinimum ensure that.
        /// </summary>
        private float GetDiscreteMaximum()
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

        private float GetDiscreteMinimum()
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
        /// If both lists are non-empty, the larger of the two maxima is used; if only one is, its
        /// maximum is used; if neither is, float.MaxValue is returned. Example: discrete 7.5 and
        /// range -1..3 give 7.5, and GetMinimum gives -1 for the same set.
        /// </summary>
        private float GetMaximum()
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

            return float.MaxValue;
        }

        private float GetMinimum()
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

            return float.MinValue;
        }

        /// <summary>
        /// Reads element 0 without a count check; GetMaximum and GetMinimum call the range helpers
        /// only when the range list is non-empty.
        /// </summary>
        private float GetValueRangeMaximum()
        {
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

        private float GetValueRangeMinimum()
        {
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
    }
}
