using System;
using System.Collections;
using System.Collections.Generic;
using BasicComponents.BasicDeviceModel.Parameter;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter
{
    /// <summary>
    /// Represents a specialized integer parameter.
    /// </summary>
    public class IntegerType : SignedIntegerParameter, IIntegerType
    {

        #region IDataItem Member

        /// <summary>
        /// Specialization of <see cref="IDataItem.Type"/>, which returns that this
        /// IIntegerType object itself represents a data type.
        /// </summary>
        IType IDataItem.Type
        {
            // A simple parameter is its own type description.
            get { return this; }
        }
        #endregion

        #region IIntegerType Members

        /// <summary>
        ///Specialization of <see cref="IIntegerType.AllowedDiscreteValues"/> that 
        ///returns a collection of <see cref="IIntegerDiscreteValue"/>.
        /// </summary>
        public ICollection<IIntegerDiscreteValue> AllowedDiscreteValues
        {
            get
            {
                // Each read builds a new list of new wrappers, so changes to the result leave the
                // constraints unchanged.
                return GetDiscreteValues();
            }
        }

        /// <summary>
        /// Specialization of <see cref="IIntegerType.AllowedDiscreteValuesUntyped"/> that 
        /// returns a collection of <see cref="IIntegerDiscreteValue"/>.
        /// </summary>
        public ICollection AllowedDiscreteValuesUntyped
        {
            get
            {
                // Returns the same kind of fresh list, typed as ICollection.
                return GetDiscreteValues();
            }
        }

        /// <summary>
        /// Specialization of <see cref="IIntegerType.AllowedValueRanges"/> that 
        ///returns a collection of <see cref="IIntegerValueRange"/>.
        /// </summary>
        public ICollection<IIntegerValueRange> AllowedValueRanges
        {
            get
            {
                // Each read builds a new list of range wrappers, so changes to the result leave
                // the base ranges unchanged.
                return GetValueRanges();
            }
        }

        /// <summary>
        /// Specialization of <see cref="IIntegerType.AllowedValueRangesUntyped"/> that 
        /// returns a collection of <see cref="IIntegerValueRange"/>.
        /// </summary>
        public ICollection AllowedValueRangesUntyped
        {
            get
            {
                // Returns the same kind of fresh range list, typed as ICollection.
                return GetValueRanges();
            }
        }

        /// <summary>
        /// Indication that this instance is a simple parameter, returns always
        /// on of the values contained in the enumeration <see cref="DataType.Bool"/>, 
        /// <see cref="DataType.Integer"/>, <see cref="DataType.UInteger"/>,
        /// <see cref="DataType.Float"/>, <see cref="DataType.OctetString"/> or
        /// <see cref="DataType.Array"/>.
        /// </summary>
        public DataType Datatype
        {
            // Always IntegerType for this class and its subclasses, including the array element
            // and record item.
            get { return DataType.Integer; }
        }
        #endregion

        #region Helper Methods

        /// <summary>
        /// Returns the discrete values.
        /// </summary>
        /// <returns>A list containing the discrete integer values of this instance.</returns>
        private List<IIntegerDiscreteValue> GetDiscreteValues()
        {
            List<IIntegerDiscreteValue> integerDiscreteValues = new List<IIntegerDiscreteValue>();
            // The foreach cast requires every value constraint to be a
            // NamedSignedIntegerDiscreteValue; any other constraint throws an
            // InvalidCastException. With no constraints the list is empty.
            foreach (NamedSignedIntegerDiscreteValue namedSignedIntegerDiscreteValue in ValueConstraints)
            {
                // Each wrapper copies the value and name key when it is created, so later changes
                // to the constraint are not seen.
                IntegerDiscreteValue integerDiscreteValue = new IntegerDiscreteValue(namedSignedIntegerDiscreteValue);

                integerDiscreteValues.Add(integerDiscreteValue);
            }

            return integerDiscreteValues;
        }

        /// <summary>
        /// Returns the value ranges.
        /// </summary>
        /// <returns>A list containing the value ranges of integer values of this instance.</returns>
        private List<IIntegerValueRange> GetValueRanges()
        {
            List<IIntegerValueRange> integerValueRanges = new List<IIntegerValueRange>();
            // Ranges come from a separate constraint collection, and each must be a
            // NamedSignedIntegerValueRange, or the cast throws.
            foreach (NamedSignedIntegerValueRange namedSignedIntegerValueRange in ValueRangeConstraints)
            {
                // Min and Max are copied as they are, without checking their order.
                IntegerValueRange integerDiscreteValue = new IntegerValueRange(namedSignedIntegerValueRange);

                integerValueRanges.Add(integerDiscreteValue);
            }

            return integerValueRanges;
        }

        #endregion


        #region IIntegerType Members

        /// <summary>
        /// Not nullable specialization of <see cref="IIntegerType.Value"/>.
        /// </summary>
        long IIntegerType.Value
        {
            get
            {
                // Explicit interface members route to the inherited members of the same name,
                // typed as long.
                return Value;
            }
            set
            {
                // The value is written through the base setter, so any handling there still
                // applies.
                Value = value;
            }
        }

        /// <summary>
        /// Not nullable specialization of <see cref="IIntegerType.DeviceReplicationValue"/>.
        /// </summary>
        long IIntegerType.DeviceReplicationValue
        {
            get
            {
                // The replication value is read from the inherited member.
                return DeviceReplicationValue;
            }
            set
            {
                // The replication value is written through the inherited setter.
                DeviceReplicationValue = value;
            }
        }

        /// <summary>
        /// Not nullable specialization of <see cref="IIntegerType.DefaultValue"/>.
        /// </summary>
        long IIntegerType.DefaultValue
        {
            get
            {
                // Read-only through the interface.
                return DefaultValue;
            }
        }

        /// <summary>
        /// Specialization of <see cref="IIntegerType.BitLength"/>.
        /// </summary>
        ushort IIntegerType.BitLength
        {
            get
            {
                // The bit length is read-only through the interface and is taken from the base
                // parameter.
                return BitLength;
            }
        }

        /// <summary>
        /// Specialization of <see cref="IIntegerType.IsAllowedValue"/>.
        /// </summary>
        bool IIntegerType.IsAllowedValue(long value)
        {
            // Both discrete values and ranges are checked by the base parameter.
            return IsAllowedValue(value);
        }

        /// <summary>
        /// Specialization of <see cref="ISimpleType.HasDefaultValue"/>.
        /// </summary>
        bool ISimpleType.HasDefaultValue
        {
            // The interface exposes the inherited flag as a read-only value.
            get { return HasDefaultValue; }
        }
        #endregion
    }
}
