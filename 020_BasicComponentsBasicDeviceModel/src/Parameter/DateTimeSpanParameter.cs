using System;
using System.Globalization;
using BasicComponents.BasicDeviceModel.Datatypes;

namespace BasicComponents.BasicDeviceModel.Parameter
{
    /// <summary>
    /// DateTimeSpan parameter (name, id, value, minimum, maximum,..)
    /// </summary>
    public class DateTimeSpanParameter : PrimitiveParameter
    {
        private bool _hasDefaultValue;
        private IPrimitiveValue<HighGranularityTimeSpan> _value;

        /// <summary>
        /// Constructor
        /// </summary>
        public DateTimeSpanParameter()
        {
            _hasDefaultValue = true;
            // The default is the span built by the parameterless constructor.
            var defaultValue = new HighGranularityTimeSpan();
            DefaultValue = defaultValue;

            var minimumTimeSpan = TimeSpan.MinValue;
            // The minimum takes the day, hour, minute and second parts of TimeSpan.MinValue and
            // adds -999999999 as the sub-second part, so the negative bound reaches below whole
            // seconds.
            MinimumTime = new HighGranularityTimeSpan(minimumTimeSpan.Days, minimumTimeSpan.Hours,
                                                      minimumTimeSpan.Minutes, minimumTimeSpan.Seconds,
                                                      -999999999);

            var maximumTimeSpan = TimeSpan.MaxValue;
            // The maximum takes the parts of TimeSpan.MaxValue and adds 999999999 as the
            // sub-second part.
            MaximumTime = new HighGranularityTimeSpan(maximumTimeSpan.Days, maximumTimeSpan.Hours,
                                                      maximumTimeSpan.Minutes, maximumTimeSpan.Seconds,
                                                      999999999);
        }

        /// <summary>
        /// Connects the value to a primitive value (interface type is <see cref="HighGranularityTimeSpan"/>).
        /// </summary>
        /// <param name="value">
        /// The primitive value (interface type is <see cref="HighGranularityTimeSpan"/>)
        /// </param>
        public void ConnectValue(IPrimitiveValue<HighGranularityTimeSpan> value)
        {
            // Unlike the other parameter types, a null value is rejected before any field is
            // changed.
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            _value = value;
            _hasDefaultValue = true;
            Active = true;
            _value.ValueChanged += OnValueChanged;
            _value.DeviceReplicationValueChanged += OnDeviceReplicationValueChanged;
        }

        /// <summary>
        /// Returns the data package item the parameter is connected to.
        /// </summary>
        /// <returns>
        /// The DataPackageItem to be returned.
        /// </returns>
        public override IDataPackageItem DataPackageItem
        {
            get { return _value; }
        }

        /// <summary>
        /// Gets or sets the DefaultValue
        /// </summary>
        /// <returns>
        /// The HighGranularityTimeSpan that contains the default value.
        /// </returns>
        public HighGranularityTimeSpan DefaultValue { get; set; }

        /// <summary>
        /// Indicates if the parameter has a default value (true = has default value, false = doesn't have default value)
        /// </summary>
        /// <returns>
        /// true if the parameter has a default value, otherwise false
        /// </returns>
        public bool HasDefaultValue
        {
            get { return _hasDefaultValue; }
            protected set { _hasDefaultValue = value; }
        }

        /// <summary>
        /// Determines whether the time value is allowed value for the parameter.
        /// </summary>
        /// <param name="value">
        /// The value to be tested.
        /// </param>
        /// <returns>
        /// true if the test value is allowed for a parameter, otherwise false.
        /// </returns>
        public bool IsAllowedValue(HighGranularityTimeSpan value)
        {
            // Both bounds are inclusive.
            return value >= MinimumTime && value <= MaximumTime;
        }

        /// <summary>
        /// Gets or sets the maximum time value of the parameter.
        /// </summary>
        /// <returns>
        /// The maximum time value of the parameter as <see cref="HighGranularityTimeSpan"/> type.
        /// </returns>
        public HighGranularityTimeSpan MaximumTime { get; protected set; }

        /// <summary>
        /// Gets or sets the minimum time value of the parameter.
        /// </summary>
        /// <returns>
        /// The minimum time value of the parameter as <see cref="HighGranularityTimeSpan"/> type.
        /// </returns>
        public HighGranularityTimeSpan MinimumTime { get; protected set; }

        /// <summary>
        /// Test a value if it can be set as new parameter value, e.g. if there already is an existing value and
        /// it is the same value, no transmission should be done.
        /// </summary>
        /// <param name="valueToTest">
        /// The value to test.
        /// </param>
        /// <returns>
        /// Different value or value invalid.
        /// </returns>
        public ParameterState TestValue(HighGranularityTimeSpan valueToTest)
        {
            if (!Active || (DataPackageItem == null))
            {
                throw new InvalidOperationException(
                    string.Format(
                        CultureInfo.InvariantCulture, "Cannot test the value for a parameter without data package item. Parameter id = {0}", Id));
            }

            // An out-of-range value is reported as ValueInvalid before the change check.
            if (!IsAllowedValue(valueToTest))
            {
                return ParameterState.Invalid;
            }

            if (_value.TestHasChanged(valueToTest))
            {
                return ParameterState.Changed;
            }

            return ParameterState.Unchanged;
        }

        /// <summary>
        /// Gets or sets the time value of the parameter.
        /// </summary>
        /// <returns>
        /// The time value of the parameter as <see cref="HighGranularityTimeSpan"/> type.
        /// </returns>
        public HighGranularityTimeSpan Value
        {
            get
            {
                return _value.Value;
            }

            set
            {
                // Write protection is checked before the range.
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

        /// <summary>
        /// Gets the device replication value.
        /// </summary>
        /// <returns>
        /// The device replication value.
        /// </returns>
        public HighGranularityTimeSpan DeviceReplicationValue
        {
            get
            {
                return _value.DeviceReplicationValue;
            }

            set
            {
                _value.DeviceReplicationValue = value;
            }
        }

        /// <summary>
        /// Determines whether the current value is allowed value for the parameter.
        /// </summary>
        /// <returns>
        /// true if the current value is allowed for a parameter, otherwise false.
        /// </returns>
        protected override bool IsCurrentValueAllowed()
        {
            // Reads Value, which can throw when no value is available yet.
            return IsAllowedValue(Value);
        }
    }
}
