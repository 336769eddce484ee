/*
 * Models a device parameter that holds a string. Its size limit, Length, is counted in characters
 * or in encoded bytes depending on StringEncoding. The string is kept in an
 * IPrimitiveValue<string> bound by ConnectValue, which must run before Value,
 * DeviceReplicationValue or TestValue are used. Both TestValue and the Value setter validate
 * through IsAllowedValue.
 */
namespace BasicComponents.BasicDeviceModel.Parameter
{
    #region Using Directives

    using System;
    using System.Globalization;
    using System.Text;

    #endregion

    public class StringParameter : PrimitiveParameter
    {
        private IPrimitiveValue<string> _value;

        public StringParameter()
        {
            DefaultValue = string.Empty;
            HasDefaultValue = true;
        }

        /// <summary>
        /// Besides binding the item and marking the parameter Active, it sets HasDefaultValue again
        /// and forwards the item's change events to the base handlers.
        /// </summary>
        public void ConnectValue(IPrimitiveValue<string> value)
        {
            _value = value;
            HasDefaultValue = true;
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

        public string DefaultValue { get; set; }

        public bool HasDefaultValue { get; protected set; }

        /// <summary>
        /// Null is rejected with an exception rather than reported as invalid, so TestValue and the
        /// Value setter also throw on null.
        /// </summary>
        public bool IsAllowedValue(string testValue)
        {
            if (testValue == null)
            {
                throw new ArgumentNullException("testValue");
            }

            var validKeyValue = false;

            // For the two ASCII encodings, Length limits the character count; for UTF-8 and
            // UTF-32, it limits the encoded byte count. Example with Length 4: "é" is 1 character
            // and 2 UTF-8 bytes, so it passes, while "ab" is 8 UTF-32 bytes and fails.
            switch (StringEncoding)
            {
                case ParameterStringEncoding.Ascii7Bit:

                case ParameterStringEncoding.Ascii8Bit:
                    {
                        if (testValue.Length <= Length)
                        {
                            validKeyValue = true;
                        }
                        break;
                    }

                case ParameterStringEncoding.Utf8:
                    {
                        if (Encoding.UTF8.GetBytes(testValue).Length <= Length)
                        {
                            validKeyValue = true;
                        }
                        break;
                    }

                case ParameterStringEncoding.Utf16:
                    {
                        throw new NotImplementedException("Implement validation for UTF16.");
                    }

                case ParameterStringEncoding.Utf32:
                    {
                        if (Encoding.UTF32.GetBytes(testValue).Length <= Length)
                        {
                            validKeyValue = true;
                        }
                        break;
                    }
            }

            // An encoding value not handled by the switch leaves this false, so the string is
            // rejected.
            return validKeyValue;
        }

        public uint Length { get; set; }

        public ParameterStringEncoding StringEncoding { get; protected set; }

        /// <summary>
        /// Returns Invalid for a string over the limit; otherwise it compares with the connected
        /// item's current value to choose Changed or Unchanged.
        /// </summary>
        public ParameterState TestValue(string valueToTest)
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

        public string Value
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

                _value.Value = value;
            }
        }

        public string DeviceReplicationValue
        {
            get
            {
                return _value.DeviceReplicationValue;
            }

            // Passed to the connected item without the length check that Value applies.
            set
            {
                _value.DeviceReplicationValue = value;
            }
        }

        protected override bool IsCurrentValueAllowed()
        {
            return IsAllowedValue(Value);
        }
    }
}
