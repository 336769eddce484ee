/*
 * Adapts a string parameter to the IStringType interface, reporting the String data type and
 * mapping the inherited string encoding to and from the Encoding enumeration. Value, replication
 * value, default and validation pass through explicit interface members to the base parameter.
 */
using BasicComponents.BasicDeviceModel.Parameter;
using System;
namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter
{
	/// <summary>
	/// Represents the String datatype.
	/// </summary>
	public class StringType : StringParameter, IStringType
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

		#region IStringType Members

		public DataType Datatype
		{
			get
			{
				return DataType.String;
			}
		}

		public Encoding Encoding
		{
			get
			{
				// Only Ascii8Bit reads as ISO8859_1, and every other stored encoding reads as
				// UTF16. Setting any value other than UTF16 stores Ascii8Bit, which therefore
				// reads back as ISO8859_1.
				if (StringEncoding != ParameterStringEncoding.Ascii8Bit)
				{
					return Encoding.UTF16;
				}
				return Encoding.ISO8859_1;
			}
			set
			{
				StringEncoding = value == Encoding.UTF16 ? ParameterStringEncoding.Utf16 : ParameterStringEncoding.Ascii8Bit;
			}
		}

		public uint FixedLength
		{
			get
			{
				return base.Length;
			}
		}

		#endregion

		string IStringType.Value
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

		string IStringType.DeviceReplicationValue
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

		string IStringType.DefaultValue
		{
			get
			{
				return this.DefaultValue;
			}
		}

		bool IStringType.IsAllowedValue (string value)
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
