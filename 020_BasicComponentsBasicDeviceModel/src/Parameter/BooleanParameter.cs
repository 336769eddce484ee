using System;
using System.Collections.ObjectModel;
using System.Globalization;

namespace BasicComponents.BasicDeviceModel.Parameter
{
    /// <summary>
    /// Boolean parameter (name, id, value,..)
    /// </summary>
    public class BooleanParameter : PrimitiveParameter
    {
        private bool _hasDefaultValue;
        private readonly Collection<NamedBooleanDiscreteValue> _namedDiscreteValueConstraints;
        private IPrimitiveValue<bool> _value;

        /// <summary>
        /// Constructor
        /// </summary>
        public BooleanParameter()
        {
            DefaultValue = false;
            _hasDefaultValue = true;
            _namedDiscreteValueConstraints = new Collection<NamedBooleanDiscreteValue>();
        }

        /// <summary>
        /// Gets the maximum boolean value of the parameter.
        /// </summary>
        /// <returns>
        /// The maximum boolean value of the parameter.
        /// </returns>
        public bool AbsoluteMaximum
        {
            get { return GetMaximum(); }
        }

        /// <summary>
        /// Gets the minimum boolean value of the parameter.
        /// </summary>
        /// <returns>
        /// The minimum boolean value of the parameter.
        /// </returns>
        public bool AbsoluteMinimum
        {
            get { return GetMinimum(); }
        }

        /// <summary>
        /// Adds an allowed boolean value to the parameter value constraint collection. 
        /// </summary>
        /// <param name="allowedValue">
        /// The allowed value to be added.
        /// </param>
        /// <param name="textKey">
        /// The name key of the allowed value.
        /// </param>
        public void AddAllowedValue(bool allowedValue, string textKey)
        {
            // Duplicate values are not rejected; adding the same value twice does not change which
            // values are allowed.
            var valueConstraint = new NamedBooleanDiscreteValue { Value = allowedValue, NameKey = textKey };
            _namedDiscreteValueConstraints.Add(valueConstraint);
        }

        /// <summary>
        /// Connects the value to a primitive value (interface type is <see cref="bool"/>).
        /// </summary>
        /// <param name="value">
        /// The primitive value (interface type is <see cref="bool"/>)
        /// </param>
        public void ConnectValue(IPrimitiveValue<bool> value)
        {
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
        /// The boolean value that contains the default value.
        /// </returns>
        public bool DefaultValue { get; set; }

        /// <summary>
        /// Gets or sets the device model infrastructure.
        /// </summary>
        /// <returns>
        /// The device model infrastructure.
        /// </returns>
        public override IDeviceModelInfrastructure DeviceModelInfrastructure
        {
            get
            {
                return base.DeviceModelInfrastructure;
            }

            set
            {
                base.DeviceModelInfrastructure = value;

                // Constraints added after this setter runs do not receive the infrastructure; only
                // those already in the collection are updated.
                for (var i = 0; i < _namedDiscreteValueConstraints.Count; i++)
                {
                    _namedDiscreteValueConstraints[i].DeviceModelInfrastructure = value;
                }
            }
        }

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
        /// Determines whether the value is allowed value for the parameter.
        /// </summary>
        /// <param name="value">
        /// The value to be tested.
        /// </param>
        /// <returns>
        /// true if the <paramref name="value"/> is allowed for a parameter, otherwise false.
        /// </returns>
        public bool IsAllowedValue(bool value)
        {
            // A boolean is allowed when it equals the minimum or the maximum; with constraints {
            // false } only false passes, and with no constraints both values pass.
            return value == GetMinimum() || value == GetMaximum();
        }

        /// <summary>
        /// Test a value if it can be set as new parameter value, e.g. if there already is an existing value and
        /// the new value is not different, no transmission should be done.
        /// </summary>
        /// <param name="valueToTest">
        /// The value to test.
        /// </param>
        /// <returns>
        /// Different value or value invalid.
        /// </returns>
        public ParameterState TestValue(bool valueToTest)
        {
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

            // Only reached for an allowed value, so an invalid value is reported as ValueInvalid
            // even if it differs.
            if (_value.TestHasChanged(valueToTest))
            {
                return ParameterState.Changed;
            }

            return ParameterState.Unchanged;
        }

        /// <summary>
        /// Gets or sets the boolean value of the parameter.
        /// </summary>
        /// <returns>
        /// The boolean value of the parameter.
        /// </returns>
        public bool Value
        {
            get
            {
                return _value.Value;
            }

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

                // The value is stored as given after the write-protection and range checks.
                _value.Value = value;
            }
        }

        /// <summary>
        /// Gets the device replication value.
        /// </summary>
        /// <returns>
        /// The device replication value
        /// </returns>
        public bool DeviceReplicationValue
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
        /// Gets the possible discrete values of the parameter.
        /// </summary>
        /// <returns>
        /// The possible boolean discrete values of the parameter as collection type of <see cref="NamedBooleanDiscreteValue"/>.
        /// </returns>
        public Collection<NamedBooleanDiscreteValue> ValueConstraints
        {
            get { return _namedDiscreteValueConstraints; }
        }

        /// <summary>
        /// Determines whether the current value is allowed value for the parameter.
        /// </summary>
        /// <returns>
        /// true if the current value is allowed for a parameter, otherwise false.
        /// </returns>
        protected override bool IsCurrentValueAllowed()
        {
            // Same rule as IsAllowedValue, applied to the current value; reading Value throws if
            // no value is available yet.
            if (Value == GetMinimum())
            {
                return true;
            }

            if (Value == GetMaximum())
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// With no constraints both true and false are allowed (maximum true, minimum false). With
        /// constraints, true is the maximum only if some constraint allows true; otherwise the
        /// maximum falls back to false.
        /// </summary>
        private bool GetMaximum()
        {
            if (_namedDiscreteValueConstraints.Count > 0)
            {
                foreach (var constraint in _namedDiscreteValueConstraints)
                {
                    if (constraint.Value == true)
                    {
                        return true;
                    }
                }

                return false;
            }

            return true;
        }

        /// <summary>
        /// Mirror of GetMaximum: false is the minimum only if some constraint allows false,
        /// otherwise true. With constraints holding only true, minimum and maximum are both true,
        /// so only true is allowed.
        /// </summary>
        private bool GetMinimum()
        {
            if (_namedDiscreteValueConstraints.Count > 0)
            {
                foreach (var constraint in _namedDiscreteValueConstraints)
                {
                    if (constraint.Value == false)
                    {
                        return false;
                    }
                }

                return true;
            }

            return false;
        }
    }
}
