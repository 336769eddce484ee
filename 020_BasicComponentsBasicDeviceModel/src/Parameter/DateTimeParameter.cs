using System;
using System.Globalization;
using BasicComponents.BasicDeviceModel.Datatypes;

namespace BasicComponents.BasicDeviceModel.Parameter
{
    /// <summary>
    /// DateTime parameter (name, id, value, minimum, maximum,..)
    /// </summary>
    public class DateTimeParameter : PrimitiveParameter
    {
        private bool _hasDefaultValue;
        private IPrimitiveValue<HighGranularityDateTime> _value;

        /// <summary>
        /// Constructor
        /// </summary>
        public DateTimeParameter()
        {
            _hasDefaultValue = true;
            // The default is the earliest representable date, year 1, January 1, at midnight.
            DefaultValue = new HighGranularityDateTime(1, 1, 1, 0, 0, 0, 0);

            var minimumDateTime = DateTime.MinValue;
            // The minimum is taken from DateTime.MinValue with the sub-second part set to 0.
            MinimumDate = new HighGranularityDateTime(minimumDateTime.Year, minimumDateTime.Month,
                                                      minimumDateTime.Day, minimumDateTime.Hour,
                                                      minimumDateTime.Minute, minimumDateTime.Second, 0);

            var maximumDateTime = DateTime.MaxValue;
            // The maximum keeps DateTime.MaxValue down to the second and adds 999999999 as the
            // sub-second part, so any fraction within the last second is still allowed.
            MaximumDate = new HighGranularityDateTime(
                    maximumDateTime.Year, maximumDateTime.Month, maximumDateTime.Day, maximumDateTime.Hour,
                    maximumDateTime.Minute, maximumDateTime.Second, 999999999);
        }

        /// <summary>
        /// Connects the value to a primitive value (interface type is <see cref="HighGranularityDateTime"/>).
        /// </summary>
        /// <param name="value">
        /// The primitive value (interface type is <see cref="HighGranularityDateTime"/>)
        /// </param>
        public void ConnectValue(IPrimitiveValue<HighGranularityDateTime> value)
        {
            // No null check is made here; a null value fails at the event subscription below after
            // _value is already replaced.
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
        /// Gets or sets the DefaultValue.
        /// </summary>
        /// <returns>
        /// The HighGranularityDateTime that contains the default value.
        /// </returns>
        public HighGranularityDateTime DefaultValue { get; set; }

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
        /// Determines whether the date and time value is allowed value for the parameter.
        /// </summary>
        /// <param name="value">
        /// The value to be tested.
        /// </param>
        /// <returns>
        /// true if the test value is allowed for a parameter, otherwise false.
        /// </returns>
        public bool IsAllowedValue(HighGranularityDateTime value)
        {
            // Both bounds are inclusive.
            return value >= MinimumDate && value <= MaximumDate;
        }

        /// <summary>
        /// Gets or sets the maximum date and time value of the parameter.
        /// </summary>
        /// <returns>
        /// The maximum date and time value of the parameter as <see cref="HighGranularityDateTime"/> type.
        /// </returns>
        public HighGranularityDateTime MaximumDate { get; protected set; }

        /// <summary>
        /// Gets or sets the minimum date and time value of the parameter.
        /// </summary>
        /// <returns>
        /// The minimum date and time value of the parameter as <see cref="HighGranularityDateTime"/> type.
        /// </returns>
        public HighGranularityDateTime MinimumDate { get; protected set; }

        /// <summary>
        /// Test a value if it can be set as new parameter value, e.g. if there already is an existing value and it is the same value, no transmission should be done.
        /// </summary>
        /// <param name="valueToTest">
        /// The value to test.
        /// </param>
        /// <returns>
        /// Different value or value invalid.
        /// </returns>
        public ParameterState TestValue(HighGranularityDateTime valueToTest)
        {
            // Throws instead of returning a state when the parameter is not connected or not
            // active.
            if (!Active || (DataPackageItem == null))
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

            // Only reached for values within MinimumDate and MaximumDate.
            if (_value.TestHasChanged(valueToTest))
            {
                return ParameterState.Changed;
            }

            return ParameterState.Unchanged;
        }

        /// <summary>
        /// Gets or sets the date and time value of the parameter.
        /// </summary>
        /// <returns>
        /// The date and time value of the parameter as <see cref="HighGranularityDateTime"/> type.
        /// </returns>
        public HighGranularityDateTime Value
        {
            get
            {
                return _value.Value;
            }

            set
            {
                // Write protection is checked before the range, so a protected parameter throws
                // UnauthorizedAccessException even for an out-of-range value.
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
        public HighGranularityDateTime DeviceReplicationValue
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
