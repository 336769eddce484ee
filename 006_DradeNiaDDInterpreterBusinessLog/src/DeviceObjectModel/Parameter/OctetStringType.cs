/*
 * Adapts a binary-data parameter to the octet-string interface, exposing its value, replication
 * value and default both as byte arrays and as untyped byte collections. The untyped getters copy
 * the base bytes into a new List<byte> on every call, so editing a returned list does not change
 * the parameter. The untyped setters copy the incoming collection into a new byte array of
 * FixedLength before handing it to the base property. IDataItem.Type returns the object itself, so
 * it serves as its own type description.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter
{
	/// <summary>
	/// Represents the Octet Stream datatype.
	/// </summary>
	public class OctetStringType : BasicComponents.BasicDeviceModel.Parameter.BinaryDataParameter, IOctetStringType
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

		#region IOctetStringType Members

		public DataType Datatype
		{
			get
			{
				return DataType.OctetString;
			}
		}

		public ICollection DefaultValueUntyped
		{
			get
			{
				List<byte> values = new List<byte> ();
				foreach (byte val in base.DefaultValue)
				{
					values.Add (val);
				}
				return values;
			}
		}

		public uint FixedLength
		{
			get
			{
				return base.Length;
			}
		}

		public bool IsAllowedValueUntyped (ICollection valueUntyped)
		{
			if (valueUntyped == null)
			{
				throw new ArgumentNullException ("valueUntyped");
			}
			// The array is sized to the collection's count rather than FixedLength, so any length
			// check is left to IsAllowedValue. Each element is unboxed as byte, so an element of
			// any other type throws InvalidCastException.
			byte [] values = new byte [valueUntyped.Count];
			int i = 0;
			foreach (byte val in valueUntyped)
			{
				values [i] = val;
				i++;
			}
			return IsAllowedValue (values);
		}

		public ICollection ValueUntyped
		{
			get
			{
				List<byte> values = new List<byte> ();
				foreach (byte val in base.Value)
				{
					values.Add (val);
				}
				return values;
			}
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException ("value");
				}
				// The array always has FixedLength bytes. With a length of 5, an input of 3 bytes
				// yields those 3 followed by two zero bytes, while an input longer than 5 throws
				// IndexOutOfRangeException.
				byte [] values = new byte [FixedLength];
				int i = 0;
				foreach (byte val in value)
				{
					values [i] = val;
					i++;
				}
				base.Value = values;
			}
		}

		public ICollection DeviceReplicationValueUntyped
		{
			get
			{
				List<byte> values = new List<byte> ();
				foreach (byte val in base.DeviceReplicationValue)
				{
					values.Add (val);
				}
				return values;
			}
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException ("value");
				}
				// This uses the same copy as ValueUntyped: shorter input is zero-filled up to
				// FixedLength, and longer input throws IndexOutOfRangeException.
				byte [] values = new byte [FixedLength];
				int i = 0;
				foreach (byte val in value)
				{
					values [i] = val;
					i++;
				}
				base.DeviceReplicationValue = values;
			}
		}

		#endregion

		byte [] IOctetStringType.Value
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

		byte [] IOctetStringType.DefaultValue
		{
			get
			{
				return this.DefaultValue;
			}
		}

		bool IOctetStringType.IsAllowedValue (byte [] value)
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
