using System;
using System.Collections;
using System.Collections.Generic;
using BasicComponents.BasicDeviceModel.Parameter;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter
{
    /// <summary>
    /// Represents a specialized a boolean parameter.
    /// </summary>
    public class BooleanType : BooleanParameter, IBoolType
    {

        #region IBoolType Members

        /// <summary>
        ///Specialization of <see cref="IBoolType.AllowedDiscreteValues"/> that returns a collection 
        ///of <see cref="IBoolDiscreteValue"/>.
        /// </summary>
        public ICollection<IBoolDiscreteValue> AllowedDiscreteValues
        {
            get
            {
                // Each read builds a new list of new wrappers, so changes to the result leave the
                // constraints unchanged.
                return GetDiscreteValues();
            }
        }

        /// <summary>
        /// Specialization of <see cref="IBoolType.AllowedDiscreteValuesUntyped"/> that returns a collection 
        ///of <see cref="IBoolDiscreteValue"/>.
        /// </summary>
        public ICollection AllowedDiscreteValuesUntyped
        {
            get
            {
                // Returns the same kind of fresh list as AllowedDiscreteValues, typed as
                // ICollection.
                return GetDiscreteValues();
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
            // Always BooleanType for this class and its subclasses.
            get { return DataType.Bool; }
        }

        /// <summary>
        /// Specialization of <see cref="IDataItem.Type"/>, which returns that this
        /// IBoolType object itself represents a data type.
        /// </summary>
        IType IDataItem.Type
        {
            // A simple parameter is its own type description.
            get { return this; }
        }
        #endregion

        /// <summary>
        /// Returns the discrete values.
        /// </summary>
        /// <returns>A list containing the discrete boolean values of this instance.</returns>
        private List<IBoolDiscreteValue> GetDiscreteValues()
        {
            List<IBoolDiscreteValue> boolDiscreteValues = new List<IBoolDiscreteValue>();
            // The foreach cast requires every constraint to be a NamedBooleanDiscreteValue; any
            // other constraint throws an InvalidCastException. With no constraints the list is
            // empty.
            foreach (NamedBooleanDiscreteValue namedBooleanDiscreteValue in ValueConstraints)
            {
                // Each wrapper copies the value and name key, so later changes to the constraint
                // are not seen by it.
                BooleanDiscreteValue booleanDiscreteValue = new BooleanDiscreteValue(namedBooleanDiscreteValue);

                boolDiscreteValues.Add(booleanDiscreteValue);
            }

            return boolDiscreteValues;
        }


        #region IBoolType Members

        /// <summary>
        /// Not nullable specialization of <see cref="IBoolType.Value"/>.
        /// </summary>
        bool IBoolType.Value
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
        /// Not nullable specialization of <see cref="IBoolType.DeviceReplicationValue"/>.
        /// </summary>
        bool IBoolType.DeviceReplicationValue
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
        /// Not nullable specialization of <see cref="IBoolType.DefaultValue"/>.
        /// </summary>
        bool IBoolType.DefaultValue
        {
            get
            {
                // Read-only through the interface.
                return DefaultValue;
            }
        }

        /// <summary>
        /// Specialization of <see cref="IBoolType.IsAllowedValue"/>.
        /// </summary>
        bool IBoolType.IsAllowedValue(bool value)
        {
            // The check is left entirely to the base parameter's constraints.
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
