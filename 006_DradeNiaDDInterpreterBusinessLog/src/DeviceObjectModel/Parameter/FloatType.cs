using System;
using System.Collections;
using System.Collections.Generic;
using BasicComponents.BasicDeviceModel.Parameter;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter
{
    /// <summary>
    /// Represents a specialized floating point parameter.
    /// </summary>
    public class FloatType : SingleParameter, IFloatType
    {

        #region IDataItem Member

        /// <summary>
        /// Specialization of <see cref="IDataItem.Type"/>, which returns that this
        /// IFloatType object itself represents a data type.
        /// </summary>
        IType IDataItem.Type
        {
            // A simple parameter is its own type description.
            get { return this; }
        }
        #endregion

        #region IFloatType Members

        /// <summary>
        ///Specialization of <see cref="IFloatType.AllowedDiscreteValues"/> that returns a collection 
        ///of <see cref="IFloatDiscreteValue"/>.
        /// </summary>
        public ICollection<IFloatDiscreteValue> AllowedDiscreteValues
        {
            get
            {
                // Each read builds a new list of new wrappers, so changes to the result leave the
                // constraints unchanged.
                return GetDiscreteValues();
            }
        }

        /// <summary>
        /// Specialization of <see cref="IFloatType.AllowedDiscreteValuesUntyped"/> that returns a collection 
        /// of <see cref="IFloatDiscreteValue"/>.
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
        /// Specialization of <see cref="IFloatType.AllowedValueRanges"/> that returns a collection 
        ///of <see cref="IFloatValueRange"/>.
        /// </summary>
        public ICollection<IFloatValueRange> AllowedValueRanges
        {
            get
            {
                // Each read builds a new list of range wrappers, so changes to the result leave
                // the base ranges unchanged.
                return GetValueRanges();
            }
        }

        /// <summary>
        /// Specialization of <see cref="IFloatType.AllowedValueRangesUntyped"/> that returns a collection
        ///of <see cref="IFloatValueRange"/>.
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
            // Always FloatType for this class and its subclasses.
            get { return DataType.Float; }
        }
        #endregion

        #region Helper Methods

        /// <summary>
        /// Returns the discrete values.
        /// </summary>
        /// <returns>A list containing the discrete floating point values of this instance.</returns>
        private List<IFloatDiscreteValue> GetDiscreteValues()
        {
            List<IFloatDiscreteValue> floatDiscreteValues = new List<IFloatDiscreteValue>();
            // The foreach cast requires every value constraint to be a NamedSingleDiscreteValue;
            // any other constraint throws an InvalidCastException. With no constraints the list is
            // empty.
            foreach (NamedSingleDiscreteValue booleanDiscreteValue in ValueConstraints)
            {
                // Each wrapper copies the value and name key when it is created, so later changes
                // to the constraint are not seen.
                FloatDiscreteValue floatDiscreteValue = new FloatDiscreteValue(booleanDiscreteValue);

                floatDiscreteValues.Add(floatDiscreteValue);
            }

            return floatDiscreteValues;
        }

        /// <summary>
        /// Returns the value ranges.
        /// </summary>
        /// <returns>A list containing the value ranges of floating point values of this instance.</returns>
        private List<IFloatValueRange> GetValueRanges()
        {
            List<IFloatValueRange> floatValueRanges = new List<IFloatValueRange>();
            // Ranges come from a separate constraint collection, and each must be a
            // NamedSingleValueRange, or the cast throws.
            foreach (NamedSingleValueRange namedSingleValueRange in ValueRangeConstraints)
            {
                // Min and Max are copied as they are, without checking their order.
                FloatValueRange floatValueRange = new FloatValueRange(namedSingleValueRange);

                floatValueRanges.Add(floatValueRange);
            }

            return floatValueRanges;
        }

        #endregion


        #region IFloatType Members

        /// <summary>
        /// Not nullable specialization of <see cref="IFloatType.Value"/>.
        /// </summary>
        float IFloatType.Value
        {
            get
            {
                // Explicit interface members route to the inherited members of the same name.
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
        /// Not nullable specialization of <see cref="IFloatType.DeviceReplicationValue"/>.
        /// </summary>
        float IFloatType.DeviceReplicationValue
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
        /// Not nullable specialization of <see cref="IFloatType.DefaultValue"/>.
        /// </summary>
        float IFloatType.DefaultValue
        {
            get
            {
                // Read-only through the interface.
                return DefaultValue;
            }
        }

        /// <summary>
        /// Specialization of <see cref="IFloatType.IsAllowedValue"/>.
        /// </summary>
        bool IFloatType.IsAllowedValue(float value)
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
