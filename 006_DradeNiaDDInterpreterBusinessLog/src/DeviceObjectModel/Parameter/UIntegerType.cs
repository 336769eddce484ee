/*
 * Adapts an unsigned-integer parameter to IUIntegerType. It reports the UInteger data type and
 * forwards value, replication value, default, bit length and validation to the base parameter. It
 * also converts the base's value constraints into interface wrappers. The typed and untyped
 * constraint properties call the same helpers, so each read returns a freshly built list.
 */
using BasicComponents.BasicDeviceModel.Parameter;
using System;
using System.Collections;
using System.Collections.Generic;
namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter
{
	/// <summary>
	/// Represents the UIntegerType datatype.
	/// </summary>
	public class UIntegerType : UnsignedIntegerParameter, IUIntegerType
	{
		#region IDataItem Members

		IType IDataItem.Type
		{
			get
			{
				return this;
			}
		}

		#endregion

		#region IUIntegerType Members

		public ICollection<IUIntegerDiscreteValue> AllowedDiscreteValues
		{
			get
			{
				return GetDiscreteValues ();
			}
		}

		public ICollection AllowedDiscreteValuesUntyped
		{
			get
			{
				// List<T> also implements the non-generic ICollection, so one helper serves both
				// the typed and the untyped property.
				return GetDiscreteValues ();
			}
		}

		public ICollection<IUIntegerValueRange> AllowedValueRanges
		{
			get
			{
				return GetValueRanges ();
			}
		}

		public ICollection AllowedValueRangesUntyped
		{
			get
			{
				return GetValueRanges ();
			}
		}

		public DataType Datatype
		{
			get
			{
				return DataType.UInteger;
			}
		}

		/// <summary>
		/// Helper method to retrieve the discrete values.
		/// </summary>
		/// <returns>The discrete values.</returns>
		private List<IUIntegerDiscreteValue> GetDiscreteValues ()
		{
			List<IUIntegerDiscreteValue> allowedDiscreteValues = new List<IUIntegerDiscreteValue> ();
			// The foreach casts each entry of ValueConstraints to
			// NamedUnsignedIntegerDiscreteValue, so an entry of any other type throws
			// InvalidCastException. An empty constraint set yields an empty list.
			foreach (NamedUnsignedIntegerDiscreteValue value in base.ValueConstraints)
			{
				UIntegerDiscreteValue currentValue = new UIntegerDiscreteValue (value);
				allowedDiscreteValues.Add (currentValue);
			}
			return allowedDiscreteValues;
		}

		/// <summary>
		/// Helper method to retrieve the ranges.
		/// </summary>
		/// <returns>The ranges.</returns>
		private List<IUIntegerValueRange> GetValueRanges ()
		{
			List<IUIntegerValueRange> allowedRanges = new List<IUIntegerValueRange> ();
			// Ranges follow the same pattern: a new list is built on each call, so adding or
			// removing entries in it never changes the base constraints.
			foreach (NamedUnsignedIntegerValueRange value in base.ValueRangeConstraints)
			{
				UIntegerValueRange allowedRange = new UIntegerValueRange (value);
				allowedRanges.Add (allowedRange);
			}
			return allowedRanges;
		}

		#endregion

		ulong IUIntegerType.Value
		{
			get
			{
				return this.Value;
			}
			set
			{
				this.Value = value;
			}
		}

		ulong IUIntegerType.DeviceReplicationValue
		{
			get
			{
				return this.DeviceReplicationValue;
			}
			set
			{
				this.DeviceReplicationValue = value;
			}
		}

		ulong IUIntegerType.DefaultValue
		{
			get
			{
				return this.DefaultValue;
			}
		}

		ushort IUIntegerType.BitLength
		{
			get
			{
				return this.BitLength;
			}
		}

		bool IUIntegerType.IsAllowedValue (ulong value)
		{
			return this.IsAllowedValue (value);
		}

		bool ISimpleType.HasDefaultValue
		{
			get
			{
				return this.HasDefaultValue;
			}
		}

	}
}
