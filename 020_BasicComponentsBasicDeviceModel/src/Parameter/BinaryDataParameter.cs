using System;
using System.Globalization;

namespace BasicComponents.BasicDeviceModel.Parameter
{
    /// <summary>
    /// Binary data parameter (name, id, value,..)
    /// </summary>
    public class BinaryDataParameter : PrimitiveParameter
    {
        private IPrimitiveValue<byte[]> _value;

        /// <summary>
        /// Constructor
        /// </summary>
        public BinaryDataParameter()
        {
            // Starts with one zero byte rather than an empty array.
            DefaultValue = new byte[1];
            HasDefaultValue = true;
        }

        /// <summary>
        /// Connects the value to a primitive value (interface type is <see cref="byte[]"/>).
        /// </summary>
        /// <param name="value">
        /// The primitive value (interface type is <see cref="byte[]"/>).
        /// </param>
        public void ConnectValue(IPrimitiveValue<byte[]> value)
        {
            _value = value;
            HasDefaultValue = true;
            Active = true;
            // Both events are hooked on every call, so connecting the same value twice makes each
            // change raise the handlers twice.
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
        /// The byte array that contains the default value.
        /// </returns>
        public byte[] DefaultValue { get; set; }

        /// <summary>
        /// Indicates if the parameter has a default value (true = has default value, false = doesn't have default value)
        /// </summary>
        /// <returns>
        /// true if the parameter has a default value, otherwise false
        /// </returns>
        public bool HasDefaultValue { get; protected set; }

        /// <summary>
        /// Determines whether the value is allowed value for the parameter.
        /// </summary>
        /// <param name="testValue">
        /// The value to be tested.
        /// </param>
        /// <returns>
        /// true if the test value is allowed for a parameter, otherwise false.
        /// </returns>
        public bool IsAllowedValue(byte[] testValue)
        {
            if (testValue == null)
            {
                throw new ArgumentNullException("testValue");
            }

            // Only an upper bound is checked; an empty array is allowed, and so is any array up to
            // Length bytes, so with Length 0 only an empty array passes.
            return testValue.Length <= Length;
        }

        /// <summary>
        /// Gets or sets the maximum number of characters the binary data can have.
        /// </summary>
        /// <returns>
        /// The maximum number of characters as an unsigned integer value.
        /// </returns>
        public uint Length { get; set; }

        /// <summary>
        /// Test a value if it can be set as new parameter value, e.g. if there already is an existing value and the new value is not different, no transmission should be done.
        /// </summary>
        /// <param name="valueToTest">
        ///  The value to test.
        /// </param>
        /// <returns>
        /// Different value or value invalid.
        /// </returns>
        public ParameterState TestValue(byte[] valueToTest)
        {
            // TestValue needs a connected value, because the change check is delegated to it.
            if (!Active || (DataPackageItem == null))
            {
                throw new InvalidOperationException(
                    string.Format(CultureInfo.InvariantCulture, 
                        "Cannot test the value for a parameter without data package item. Parameter id = {0}", Id));
            }

            if (!IsAllowedValue(valueToTest))
            {
                return ParameterState.Invalid;
            }

            // Reaches this point only for values within Length, so an invalid value never reports
            // as changed.
            if (_value.TestHasChanged(valueToTest))
            {
                return ParameterState.Changed;
            }

            return ParameterState.Unchanged;
        }

        /// <summary>
        /// Gets or sets the binary data value of the parameter.
        /// </summary>
        /// <returns>
        /// The binary data value of the parameter as an array of values of type <see cref="byte"/>. 
        /// </returns>
        public byte[] Value
        {
            get
            {
                return _value.Value;
            }

            set
            {
                // Null is rejected here, before the write-protection check, so a null value always
                // gives ArgumentNullException.
                if (value == null)
                {
                    throw new ArgumentNullException("value");
                }

                if (!WritingValueAllowed)
                {
                    throw new UnauthorizedAccessException(Resources.ParameterWriteProtected);
                }

                if (!IsAllowedValue(value))
                {
                    throw new ArgumentOutOfRangeException("value", value, Resources.RangeInvalidCheckSettings);
                }

                // The stored array always has exactly Length bytes: a shorter value is padded with
                // trailing zero bytes, so a value of 2 bytes set on a parameter with Length 4 is
                // stored as those 2 bytes followed by 0, 0.
                var changedValue = new byte[Length];
                // IsAllowedValue has already ensured value.Length is not above Length, so this
                // copy cannot run past the end of changedValue.
                for (var i = 0; i < value.Length; i++)
                {
                    changedValue[i] = value[i];
                }

                _value.Value = changedValue;
            }
        }

        /// <summary>
        /// Gets or sets the device replication value.
        /// </summary>
        /// <returns>
        /// The device replication value
        /// </returns>
        public byte[] DeviceReplicationValue
        {
            get
            {
                return _value.DeviceReplicationValue;
            }

            set
            {
                // No length check is made here, unlike the Value setter, so the device replication
                // value is stored as given.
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
            // Reads Value, which throws when the connected item has no value available yet.
            return IsAllowedValue(Value);
        }
    }
}
