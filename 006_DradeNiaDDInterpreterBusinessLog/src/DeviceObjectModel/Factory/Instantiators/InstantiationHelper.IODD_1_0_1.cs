namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Factory.Instantiators
{
	#region namespaces
	using System;
	using System.Globalization;
	using System.Text.RegularExpressions;

	using DradeNia.DDInterpreter.BusinessLogic.DDManagement.XSDObjectModel_IODD_1_0_1;
	#endregion namespaces

	/// <summary>
	/// Contains methods for use in the instantiation and additional useful methods for the DeviceObjectModel 
	/// regarding IODD version 1.0
	/// </summary>
	/// <remarks>
	/// Static class
	/// </remarks>
	public static class InstantiationHelper_IODD_1_0_1
	{
		#region static methods

		/// <summary>
		/// Converts AccessRightsT to <code>DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter.AccessRight</code>.
		/// </summary>
		/// <param name="accessRightsT">Parameter to convert.</param>
		/// <returns><code>DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter.AccessRight</code></returns>
		public static DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter.AccessRight ConvertAccessRights(
			AccessRightsT accessRightsT)
		{
			// Any AccessRightsT value other than ro, rw and wo falls back to read-only.
			var returnValue = DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter.AccessRight.ReadOnly;

			if (accessRightsT == AccessRightsT.ro)
			{
				returnValue = DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter.AccessRight.ReadOnly;
			}
			else if (accessRightsT == AccessRightsT.rw)
			{
				returnValue = DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter.AccessRight.ReadWrite;
			}
			else if (accessRightsT == AccessRightsT.wo)
			{
				returnValue = DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter.AccessRight.WriteOnly;
			}

			return returnValue;
		}

		/// <summary>
		/// Converts <code>DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter.AccessRight</code> to
		/// <code>ParameterAccessRights</code>.
		/// </summary>
		/// <param name="accessRight">Parameter to convert.</param>
		/// <returns><code>ParameterAccessRights</code></returns>
		public static BasicComponents.BasicDeviceModel.Parameter.ParameterAccessRights ConvertAccessRights(
			DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter.AccessRight accessRight)
		{
			// Values outside ro, rw and wo map to ReadOnlyAccess.
			var returnValue = BasicComponents.BasicDeviceModel.Parameter.ParameterAccessRights.ReadOnly;

			if (accessRight == DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter.AccessRight.ReadOnly)
			{
				returnValue = BasicComponents.BasicDeviceModel.Parameter.ParameterAccessRights.ReadOnly;
			}
			else if (accessRight == DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter.AccessRight.ReadWrite)
			{
				returnValue = BasicComponents.BasicDeviceModel.Parameter.ParameterAccessRights.ReadWrite;
			}
			else if (accessRight == DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter.AccessRight.WriteOnly)
			{
				returnValue = BasicComponents.BasicDeviceModel.Parameter.ParameterAccessRights.WriteOnly;
			}

			return returnValue;
		}

		/// <summary>
		/// Converts ParameterAccessRights to ItemAccessRights.
		/// </summary>
		/// <param name="parameterAccessRights">Parameter to convert.</param>
		/// <returns>BasicComponents.BasicDeviceModel.Presentation.ItemAccessRights</returns>
		public static BasicComponents.BasicDeviceModel.Presentation.ItemAccessRights ConvertParameterAccessRights(
			BasicComponents.BasicDeviceModel.Parameter.ParameterAccessRights parameterAccessRights)
		{
			// This behaves the same as MapParameterAccessRightsToItemAccessRights. Unknown values
			// map to ReadOnlyAccess.
			var returnValue = BasicComponents.BasicDeviceModel.Presentation.ItemAccessRights.ReadOnly;

			if (parameterAccessRights == BasicComponents.BasicDeviceModel.Parameter.ParameterAccessRights.ReadOnly)
			{
				returnValue = BasicComponents.BasicDeviceModel.Presentation.ItemAccessRights.ReadOnly;
			}
			else if (parameterAccessRights == BasicComponents.BasicDeviceModel.Parameter.ParameterAccessRights.ReadWrite)
			{
				returnValue = BasicComponents.BasicDeviceModel.Presentation.ItemAccessRights.ReadWrite;
			}
			else if (parameterAccessRights == BasicComponents.BasicDeviceModel.Parameter.ParameterAccessRights.WriteOnly)
			{
				returnValue = BasicComponents.BasicDeviceModel.Presentation.ItemAccessRights.WriteOnly;
			}

			return returnValue;
		}

		/// <summary>
		/// Maps ParameterAccessRights to ItemAccessRights.
		/// </summary>
		/// <param name="parameterAccessRights">Parameter to map.</param>
		/// <returns>BasicComponents.BasicDeviceModel.Presentation.ItemAccessRights</returns>
		public static BasicComponents.BasicDeviceModel.Presentation.ItemAccessRights MapParameterAccessRightsToItemAccessRights(
			BasicComponents.BasicDeviceModel.Parameter.ParameterAccessRights parameterAccessRights)
		{
			// Unlisted enum values keep the ReadOnlyAccess default.
			var returnValue = BasicComponents.BasicDeviceModel.Presentation.ItemAccessRights.ReadOnly;

			switch (parameterAccessRights)
			{
				case BasicComponents.BasicDeviceModel.Parameter.ParameterAccessRights.ReadOnly:
					returnValue = BasicComponents.BasicDeviceModel.Presentation.ItemAccessRights.ReadOnly;
					break;
				case BasicComponents.BasicDeviceModel.Parameter.ParameterAccessRights.ReadWrite:
					returnValue = BasicComponents.BasicDeviceModel.Presentation.ItemAccessRights.ReadWrite;
					break;
				case BasicComponents.BasicDeviceModel.Parameter.ParameterAccessRights.WriteOnly:
					returnValue = BasicComponents.BasicDeviceModel.Presentation.ItemAccessRights.WriteOnly;
					break;
			}

			return returnValue;
		}

		/// <summary>
		/// Converts CharacterEncodingT to <code>DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter.Encoding</code>.
		/// </summary>
		/// <param name="encoding">Parameter to convert.</param>
		/// <returns><code>DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter.Encoding</code></returns>
		public static DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter.Encoding GetEncoding(
			CharacterEncodingT encoding)
		{
			// Every encoding other than UTF8 is treated as ASCII.
			if (encoding != CharacterEncodingT.UTF8)
			{
				return DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter.Encoding.ASCII;
			}

			return DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter.Encoding.UTF8;
		}

		/// <summary>
		/// Gets a value specifiing whether the variable is a complex or simple type.
		/// </summary>
		/// <param name="variable">The <code>VariableT</code> to convert.</param>
		/// <returns>A value specifying whether the variable is a complex or simple type.</returns>
		public static bool IsComplexType(VariableT variable)
		{
			if (variable == null)
			{
				throw new ArgumentNullException("variable");
			}

			// Only the exact runtime types RecordT and ArrayT count as complex; subclasses of them
			// are treated as simple. A null Item throws NullReferenceException.
			Type type = variable.Item.GetType();

			if (type == typeof(RecordT))
			{
				return true;
			}
			else if (type == typeof(ArrayT))
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// Gets a value specifiing whether the variable is a complex or simple type.
		/// </summary>
		/// <param name="variable">The <code>IVariable</code> to convert.</param>
		/// <returns>A value specifying whether the variable is a complex or simple type.</returns>
		public static bool IsComplexType(DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter.IVariable variable)
		{
			if (variable == null)
			{
				throw new ArgumentNullException("variable");
			}

			// The exact-type comparison means a class derived from RecordVariable or ArrayVariable
			// is reported as simple.
			Type type = variable.GetType();

			if (type == typeof(DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter.RecordVariable))
			{
				return true;
			}
			else if (type == typeof(DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter.ArrayVariable))
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// Gets a value specifiing whether the variable is a simple type.
		/// </summary>
		/// <param name="variable">The <code>VariableT</code> to check.</param>
		/// <returns>A value specifying whether the variable is a simple type.</returns>
		public static bool IsSimpleVariableType(VariableT variable)
		{
			if (variable == null)
			{
				throw new ArgumentNullException("variable");
			}

			return !IsComplexType(variable);
		}

		/// <summary>
		/// Gets a value specifiing whether the variable is a simple type.
		/// </summary>
		/// <param name="variable">The <code>IVariable</code> to check.</param>
		/// <returns>A value specifying whether the variable is a simple type.</returns>
		public static bool IsSimpleVariableType(DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter.IVariable variable)
		{
			if (variable == null)
			{
				throw new ArgumentNullException("variable");
			}

			return !IsComplexType(variable);
		}

		/// <summary>
		/// Gets a value specifiing whether variable should have the access restriction set dynamic.
		/// </summary>
		/// <param name="variable">The <code>VariableT</code> to convert.</param>
		/// <returns>Indicate a variable which can change its value without any interaction with others.</returns>
		public static bool GetIsDynamic(VariableT variable)
		{
			if (variable == null)
			{
				throw new ArgumentNullException("variable");
			}

			return variable.dynamic;
		}

		/// <summary>
		/// Converts AccessRightsT to ItemAccessRights.
		/// </summary>
		/// <param name="accessRightsT">Parameter to convert.</param>
		/// <returns>ItemAccessRights</returns>
		public static BasicComponents.BasicDeviceModel.Presentation.ItemAccessRights GetItemAccessRights(
			AccessRightsT accessRightsT)
		{
			// Unknown values default to ReadOnlyAccess.
			var returnValue = BasicComponents.BasicDeviceModel.Presentation.ItemAccessRights.ReadOnly;

			if (accessRightsT == AccessRightsT.ro)
			{
				returnValue = BasicComponents.BasicDeviceModel.Presentation.ItemAccessRights.ReadOnly;
			}
			else if (accessRightsT == AccessRightsT.rw)
			{
				returnValue = BasicComponents.BasicDeviceModel.Presentation.ItemAccessRights.ReadWrite;
			}
			else if (accessRightsT == AccessRightsT.wo)
			{
				returnValue = BasicComponents.BasicDeviceModel.Presentation.ItemAccessRights.WriteOnly;
			}

			return returnValue;
		}

		/// <summary>
		/// Maps AccessRightsT to AccessRight.
		/// </summary>
		/// <param name="variable">The <code>VariableT</code> to convert.</param>
		/// <returns>AccessRight</returns>
		public static DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter.AccessRight GetVariableAccessRights(
			VariableT variable)
		{
			if (variable == null)
			{
				throw new ArgumentNullException("variable");
			}

			return ConvertAccessRights(variable.accessRights);
		}

		/// <summary>
		/// Gets the description key for the given variable.
		/// </summary>
		/// <param name="variable">The <code>VariableT</code> to convert.</param>
		/// <returns><code>VariableT</code> description key.</returns>
		public static string GetVariableDescriptionKey(VariableT variable)
		{
			if (variable == null)
			{
				throw new ArgumentNullException("variable");
			}

			// A missing Description gives an empty key. A present Description with a null textId
			// returns null.
			var returnValue = string.Empty;

			if (variable.Description != null)
			{
				returnValue = variable.Description.textId;
			}

			return returnValue;
		}

		/// <summary>
		/// Converts hexadecimal value as string to byte array.
		/// </summary>
		/// <param name="hexString">The value as hexadecimal string.</param>
		/// <param name="fixedLength">The length of the resulting array without 0x value field.</param>  
		/// <returns>Value as byte array.</returns>
		public static byte[] HexStringToByteArray(string hexString, byte fixedLength)
		{
			byte[] buffer;
			if (string.IsNullOrEmpty(hexString))
			{
				// A null or empty string yields a zeroed array of fixedLength bytes, which is
				// empty when fixedLength is 0.
				buffer = new byte[fixedLength];
				return buffer;
			}

			//remove 0x for hexstring converting, "," char is used for 'array' values, no actual meaning in case of hex values
			hexString = hexString.Replace("0x", string.Empty);
			hexString = hexString.Replace(" ", string.Empty);
			hexString = hexString.Replace(",", string.Empty);

			//validate the hex string
			var rx = new Regex(@"^([0-9a-fA-F][0-9a-fA-F])*[0-9a-fA-F][0-9a-fA-F]$");
			if (!rx.IsMatch(hexString))
			{
				throw new ArgumentException(Resources.HexStringInvalid, hexString);
			}

			int size;
			// The buffer length is the larger of fixedLength and the parsed byte count. For
			// example, "0x0102" with fixedLength 4 gives 01 02 00 00, and with fixedLength 1 gives
			// 01 02. The bytes are never truncated.
			if (fixedLength >= (hexString.Length / 2))
			{
				size = fixedLength;
			}
			else
			{
				size = hexString.Length / 2;
			}

			//parses value after control for getting pure element
			buffer = new byte[size];
			// Bytes fill the buffer from index 0 and any padding stays zero at the end.
			for (var i = 0; i != hexString.Length / 2; i++)
			{
				buffer[i] = byte.Parse(hexString.Substring(i * 2, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture);
			}

			return buffer;
		}

		/// <summary>
		/// Converts string value to boolean value.
		/// </summary>
		/// <param name="value">The value to convert.</param>
		/// <returns>Boolean value.</returns>
		public static bool GetBooleanValue(string value)
		{
			// A null or empty string returns false without throwing.
			if (!string.IsNullOrEmpty(value))
			{
				try
				{
					// "1" and "0" are handled before Convert.ToBoolean, which accepts only "True"
					// or "False" (case-insensitive).
					if (value == "1")
					{
						return true;
					}
					if (value == "0")
					{
						return false;
					}

					// Anything other than "1", "0" or a true/false word, for example "yes", throws
					// and is wrapped in InterpreterException.
					return Convert.ToBoolean(value, CultureInfo.InvariantCulture);
				}
				catch (FormatException ex)
				{
					throw new InterpreterException("Invalid value: " + value, ex);
				}
				catch (Exception ex)
				{
					throw new InterpreterException("Invalid value: " + value, ex);
				}
			}

			return false;
		}

		/// <summary>
		/// Get defaultValue of record sub item.
		/// </summary>
		/// <param name="recordItemInfos">Collection of RecordItemInfoT.</param>
		/// <param name="subIndex">Use defaultValue of the RecordItem with this subindex.</param>
		/// <returns>DefaultValue of subIndex record sub item.</returns>
		public static string GetDefaultValue(RecordItemInfoT[] recordItemInfos, byte subIndex)
		{
			var returnValue = string.Empty;

			// If several entries share the subindex, only the first one's defaultValue is
			// returned. Without a match, or with a null or empty array, the result is an empty
			// string.
			if (recordItemInfos != null && recordItemInfos.Length != 0)
			{
				foreach (var recordItemInfo in recordItemInfos)
				{
					if (recordItemInfo.subindex == subIndex)
					{
						// This can be null if the matching entry has no defaultValue.
						returnValue = recordItemInfo.defaultValue;
						break;
					}
				}
			}

			return returnValue;
		}

		/// <summary>
		/// Get subIndex of RecordItemT.
		/// </summary>
		/// <param name="recordItem">Object to get subindex value from</param>
		/// <returns>Sub index value.</returns>
		public static byte GetSubindex(RecordItemT recordItem)
		{
			if (recordItem == null)
			{
				throw new ArgumentNullException("recordItem");
			}

			return recordItem.subindex;
		}

		/// <summary>
		/// Get bit offset of RecordItemT.
		/// </summary>
		/// <param name="recordItem">Object to get bit offset value from</param>
		/// <returns>Bit offset value.</returns>
		public static uint GetBitOffset(RecordItemT recordItem)
		{
			if (recordItem == null)
			{
				throw new ArgumentNullException("recordItem");
			}

			return recordItem.bitOffset;
		}

		/// <summary>
		/// Converts string value to float value.
		/// </summary>
		/// <param name="value">The value to convert.</param>
		/// <returns>Float value.</returns>
		public static float GetSingleFloatValue(string value)
		{
			var returnValue = 0f;

			// A null or empty string yields 0 rather than an error. The same rule applies to the
			// 64-bit integer parsers below.
			if (!string.IsNullOrEmpty(value))
			{
				// "INF" and "-INF" are matched case-sensitively before parsing, so "inf" goes to
				// Convert.ToSingle.
				switch (value)
				{
					case "-INF":
						returnValue = float.NegativeInfinity;
						break;
					case "INF":
						returnValue = float.PositiveInfinity;
						break;
					default:
						try
						{
							returnValue = Convert.ToSingle(value, CultureInfo.InvariantCulture);
						}
						catch (Exception ex)
						{
							throw new InterpreterException("Invalid value: " + value, ex);
						}

						break;
				}
			}
			
			return returnValue;
		}

		/// <summary>
		/// Converts string value to UInt64 value.
		/// </summary>
		/// <param name="value">The value to convert.</param>
		/// <returns>UInt64 value.</returns>
		public static ulong GetUInteger64Value(string value)
		{
			var returnValue = 0UL;

			if (!string.IsNullOrEmpty(value))
			{
				try
				{
					// A negative value or one above UInt64.MaxValue throws OverflowException,
					// which is wrapped in InterpreterException.
					returnValue = Convert.ToUInt64(value, CultureInfo.InvariantCulture);
				}
				catch (Exception ex)
				{
					throw new InterpreterException("Invalid value: " + value, ex);
				}
			}

			return returnValue;
		}

		/// <summary>
		/// Converts string value to Int64 value.
		/// </summary>
		/// <param name="value">The value to convert.</param>
		/// <returns>Int64 value.</returns>
		public static long GetInteger64Value(string value)
		{
			var returnValue = 0L;

			if (!string.IsNullOrEmpty(value))
			{
				try
				{
					returnValue = Convert.ToInt64(value, CultureInfo.InvariantCulture);
				}
				catch (Exception ex)
				{
					throw new InterpreterException("Invalid value: " + value, ex);
				}
			}

			return returnValue;
		}

		/// <summary>
		/// Converts HighGranularityTimeSpanT value to .NET's HighGranularityTimeSpan.
		/// </summary>
		/// <param name="value">The value to convert.</param>
		/// <returns>.NET HighGranularityTimeSpan value.</returns>
		public static BasicComponents.BasicDeviceModel.Datatypes.HighGranularityTimeSpan GetHighGranularityTimeSpanValue(string value)
		{
			int seconds = 0;
			int nanoseconds = 0;
			if (!string.IsNullOrEmpty(value))
			{
				// The pattern is anchored only at the start and expects forms such as "PT12S",
				// "-PT3.25S" or "+PT1.5S". A value that does not match leaves all groups failed,
				// so the result is 0 seconds and 0 nanoseconds.
				var rxSeconds = new Regex(@"(?<value>^((?<sign>[+-])?PT(?<seconds>\d+)(\.(?<fraction>\d{1,3}))?)S)");
				var matches = rxSeconds.Match(value);
				bool minus = false;

				var sign = matches.Groups["sign"];
				// The sign is applied to both parts separately. For example, "-PT2.5S" gives
				// seconds -2 and fraction -500.
				if (sign.Success && sign.Value.Equals("-"))
				{
					minus = true;
				}

				var group = matches.Groups["seconds"];
				if (group.Success)
				{
					seconds = Convert.ToInt32(group.Value, CultureInfo.InvariantCulture);
					if (minus)
					{
						seconds = seconds * -1;
					}
				}

				group = matches.Groups["fraction"];
				if (group.Success)
				{
					string paddedValue = group.Value;
					// The fraction is right-padded to three digits, so ".5" becomes 500, ".05"
					// becomes 050 (50), and ".123" stays 123. The result is in thousandths of a
					// second even though it is stored in the nanoseconds argument.
					while (paddedValue.Length < 3)
					{
						paddedValue = paddedValue + "0";
					}

					nanoseconds = Convert.ToInt32(paddedValue, CultureInfo.InvariantCulture);
					if (minus)
					{
						nanoseconds = nanoseconds * -1;
					}
				}
			}

			return new BasicComponents.BasicDeviceModel.Datatypes.HighGranularityTimeSpan(seconds, nanoseconds);
		}

		/// <summary>
		/// Converts HighGranularityDateTimeT value to .NET's HighGranularityDateTime.
		/// </summary>
		/// <param name="value">The value to convert.</param>
		/// <returns>.NET HighGranularityDateTime value.</returns>
		public static BasicComponents.BasicDeviceModel.Datatypes.HighGranularityDateTime GetHighGranularityDateTimeValue(string value)
		{
			int year = 1;
			int month = 1;
			int day = 1;
			int hour = 0;
			int minute = 0;
			int second = 0;
			int nanoSecond = 0;

			if (!string.IsNullOrEmpty(value))
			{
				// The pattern is not anchored, so the first date-like substring anywhere in the
				// value is used. Without a match, the defaults 0001-01-01 00:00:00 are kept. The
				// time part is optional, so a date alone gives midnight.
				var rx = new Regex(@"((?<year>\d{4})\-(?<month>\d{2})\-(?<day>\d{2}))(T(?<hour>\d{2}):(?<minute>\d{2}):(?<second>\d{2})(\.(?<fraction>\d{1,3}))?)?");
				var matches = rx.Match(value);	

				var group = matches.Groups["year"];
				if (group.Success)
				{
					year = Convert.ToInt32(group.Value, CultureInfo.InvariantCulture);
				}

				group = matches.Groups["month"];
				if (group.Success)
				{
					month = Convert.ToInt32(group.Value, CultureInfo.InvariantCulture);
				}

				group = matches.Groups["day"];
				if (group.Success)
				{
					day = Convert.ToInt32(group.Value, CultureInfo.InvariantCulture);
				}

				group = matches.Groups["hour"];
				if (group.Success)
				{
					hour = Convert.ToInt32(group.Value, CultureInfo.InvariantCulture);
				}

				group = matches.Groups["minute"];
				if (group.Success)
				{
					minute = Convert.ToInt32(group.Value, CultureInfo.InvariantCulture);
				}

				group = matches.Groups["second"];
				if (group.Success)
				{
					second = Convert.ToInt32(group.Value, CultureInfo.InvariantCulture);
				}

				group = matches.Groups["fraction"];
				if (group.Success)
				{
					var paddedValue = group.Value;

					//Padding
					while (paddedValue.Length < 9)
					{
						paddedValue = paddedValue + "0";
					}

					nanoSecond = Convert.ToInt32(paddedValue, CultureInfo.InvariantCulture);
				}
			}

			// Out-of-range fields such as month 13 are not checked here. They are passed through
			// to the HighGranularityDateTime constructor unchanged.
			return new BasicComponents.BasicDeviceModel.Datatypes.HighGranularityDateTime(year, month, day, hour, minute, second, nanoSecond);
		}

		/// <summary>
		/// Gets the number system format.
		/// </summary>
		/// <param name="refDisplayFormat">UIDataItemRefTDisplayFormat</param>
		/// <returns>NumberSystem</returns>
		public static BasicComponents.BasicDeviceModel.Presentation.NumberSystem GetNumberSystemFormat(
			UIDataItemRefTDisplayFormat refDisplayFormat)
		{
			// Display formats other than None, Dec and Hex map to Decimal. None maps to Unknown,
			// not to the default.
			var returnValue = BasicComponents.BasicDeviceModel.Presentation.NumberSystem.Decimal;

			if (refDisplayFormat == UIDataItemRefTDisplayFormat.None)
			{
				returnValue = BasicComponents.BasicDeviceModel.Presentation.NumberSystem.Unknown;
			}
			else if (refDisplayFormat == UIDataItemRefTDisplayFormat.Dec)
			{
				returnValue = BasicComponents.BasicDeviceModel.Presentation.NumberSystem.Decimal;
			}
			else if (refDisplayFormat == UIDataItemRefTDisplayFormat.Hex)
			{
				returnValue = BasicComponents.BasicDeviceModel.Presentation.NumberSystem.Hexadecimal;
			}

			return returnValue;
		}

		/// <summary>
		/// Sets single process data item value constraints.
		/// </summary>
		/// <remarks>
		/// There is no generic solution to this problem because there are undocumented casts to some underlying DataT types.
		/// </remarks>
		/// <param name="abstractValueArray">Abstract value array already containing allowed items.</param>
		/// <param name="floatProcessDataItem">FloatProcessDataItem object with parsed values.</param>
		public static void SetSingleProcessDataItemValueConstraints(
			AbstractValueT[] abstractValueArray,
			DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter.FloatProcessDataItem floatProcessDataItem)
		{
			if (floatProcessDataItem == null)
			{
				throw new ArgumentNullException("floatProcessDataItem");
			}

			// A null array adds no constraints. Entries of types not listed below are skipped. A
			// null entry throws at GetType.
			if (abstractValueArray != null)
			{
				foreach (var item in abstractValueArray)
				{
					Type type = item.GetType();
					if (type == typeof(Float32ValueRangeT))
					{
						var floatValueRange = (Float32ValueRangeT)item;
						var minValue = floatValueRange.lowerValue;
						var maxValue = floatValueRange.upperValue;
						var name = InstantiationHelper_IODD_1_0_1.GetAbstractValueTTextKey(item);
						floatProcessDataItem.AddAllowedValueRange(minValue, maxValue, name);
					}
					else if (type == typeof(Float32ValueT))
					{
						var floatValue = ((Float32ValueT)item).value;
						var name = InstantiationHelper_IODD_1_0_1.GetAbstractValueTTextKey(item);
						floatProcessDataItem.AddAllowedValue(floatValue, name);
					}
					else if (type == typeof(StdDataItemRefTSingleValue))
					{
						// The referenced value is text, so it is parsed with invariant culture. A
						// parse failure is reported as InstantiatorException carrying the
						// offending item.
						var value = ((StdDataItemRefTSingleValue)item).value;
						float floatValue;
						try
						{
							floatValue = Convert.ToSingle(value, CultureInfo.InvariantCulture);
						}
						catch (Exception ex)
						{
							throw new DDInterpreter.InstantiatorException(item, ex);
						}

						var name = InstantiationHelper_IODD_1_0_1.GetAbstractValueTTextKey(item);
						floatProcessDataItem.AddAllowedValue(floatValue, name);
					}
					else if (type == typeof(StdDataItemRefTValueRange))
					{
						var valueRangeRef = (StdDataItemRefTValueRange)item;
						var lowerValue = valueRangeRef.lowerValue;
						var upperValue = valueRangeRef.upperValue;

						float minValue;
						float maxValue;
						try
						{
							// Both bounds must parse, otherwise neither is added. The lower bound
							// is not checked against the upper bound.
							minValue = Convert.ToSingle(lowerValue, CultureInfo.InvariantCulture);
							maxValue = Convert.ToSingle(upperValue, CultureInfo.InvariantCulture);
						}
						catch (Exception ex)
						{
							throw new DDInterpreter.InstantiatorException(item, ex);
						}

						var name = InstantiationHelper_IODD_1_0_1.GetAbstractValueTTextKey(item);
						floatProcessDataItem.AddAllowedValueRange(minValue, maxValue, name);
					}
				}
			}
		}

		/// <summary>
		/// Sets single record item value constraints.
		/// </summary>
		/// <remarks>
		/// There is no generic solution to this problem because there are undocumented casts to some underlying DataT types.
		/// </remarks>
		/// <param name="abstractValueArray">Abstract value array already containing allowed items.</param>
		/// <param name="floatRecordItem">FloatRecordItem object with parsed values.</param>
		public static void SetSingleRecordItemValueConstraints(
			AbstractValueT[] abstractValueArray,
			DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter.FloatRecordItem floatRecordItem)
		{
			if (floatRecordItem == null)
			{
				throw new ArgumentNullException("floatRecordItem");
			}

			if (abstractValueArray != null)
			{
				foreach (var item in abstractValueArray)
				{
					Type type = item.GetType();
					if (type == typeof(Float32ValueRangeT))
					{
						var floatValueRange = (Float32ValueRangeT)item;
						var minValue = floatValueRange.lowerValue;
						var maxValue = floatValueRange.upperValue;
						var name = InstantiationHelper_IODD_1_0_1.GetAbstractValueTTextKey(item);
						floatRecordItem.AddAllowedValueRange(minValue, maxValue, name);
					}
					else if (type == typeof(Float32ValueT))
					{
						var floatValue = ((Float32ValueT)item).value;
						var name = InstantiationHelper_IODD_1_0_1.GetAbstractValueTTextKey(item);
						floatRecordItem.AddAllowedValue(floatValue, name);
					}
					else if (type == typeof(StdDataItemRefTSingleValue))
					{
						var value = ((StdDataItemRefTSingleValue)item).value;
						float floatValue;
						try
						{
							floatValue = Convert.ToSingle(value, CultureInfo.InvariantCulture);
						}
						catch (Exception ex)
						{
							throw new DDInterpreter.InstantiatorException(item, ex);
						}

						var name = InstantiationHelper_IODD_1_0_1.GetAbstractValueTTextKey(item);
						floatRecordItem.AddAllowedValue(floatValue, name);
					}
					else if (type == typeof(StdDataItemRefTValueRange))
					{
						var valueRangeRef = (StdDataItemRefTValueRange)item;
						var lowerValue = valueRangeRef.lowerValue;
						var upperValue = valueRangeRef.upperValue;

						float minValue;
						float maxValue;
						try
						{
							minValue = Convert.ToSingle(lowerValue, CultureInfo.InvariantCulture);
							maxValue = Convert.ToSingle(upperValue, CultureInfo.InvariantCulture);
						}
						catch (Exception ex)
						{
							throw new DDInterpreter.InstantiatorException(item, ex);
						}

						var name = InstantiationHelper_IODD_1_0_1.GetAbstractValueTTextKey(item);
						floatRecordItem.AddAllowedValueRange(minValue, maxValue, name);
					}
				}
			}
		}

		/// <summary>
		/// Sets single variable value constraints
		/// </summary>
		/// <remarks>
		/// There is no generic solution to this problem because there are undocumented casts to some underlying DataT types.
		/// </remarks>
		/// <param name="abstractValueArray">Abstract value array already containing allowed items.</param>
		/// <param name="floatVariable">Variable object with parsed values.</param>
		public static void SetSingleVariableValueConstraints(
			AbstractValueT[] abstractValueArray,
			DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter.FloatVariable floatVariable)
		{
			if (floatVariable == null)
			{
				throw new ArgumentNullException("floatVariable");
			}

			if (abstractValueArray != null)
			{
				foreach (var item in abstractValueArray)
				{
					Type type = item.GetType();
					if (type == typeof(Float32ValueRangeT))
					{
						var floatValueRange = (Float32ValueRangeT)item;
						var minValue = floatValueRange.lowerValue;
						var maxValue = floatValueRange.upperValue;
						var name = InstantiationHelper_IODD_1_0_1.GetAbstractValueTTextKey(item);
						floatVariable.AddAllowedValueRange(minValue, maxValue, name);
					}
					else if (type == typeof(Float32ValueT))
					{
						var floatValue = ((Float32ValueT)item).value;
						var name = InstantiationHelper_IODD_1_0_1.GetAbstractValueTTextKey(item);
						floatVariable.AddAllowedValue(floatValue, name);
					}
					else if (type == typeof(StdDataItemRefTSingleValue))
					{
						var value = ((StdDataItemRefTSingleValue)item).value;
						float floatValue;
						try
						{
							floatValue = Convert.ToSingle(value, CultureInfo.InvariantCulture);
						}
						catch (Exception ex)
						{
							throw new DDInterpreter.InstantiatorException(item, ex);
						}

						var name = InstantiationHelper_IODD_1_0_1.GetAbstractValueTTextKey(item);
						floatVariable.AddAllowedValue(floatValue, name);
					}
					else if (type == typeof(StdDataItemRefTValueRange))
					{
						var valueRangeRef = (StdDataItemRefTValueRange)item;
						var lowerValue = valueRangeRef.lowerValue;
						var upperValue = valueRangeRef.upperValue;

						float minValue;
						float maxValue;
						try
						{
							minValue = Convert.ToSingle(lowerValue, CultureInfo.InvariantCulture);
							maxValue = Convert.ToSingle(upperValue, CultureInfo.InvariantCulture);
						}
						catch (Exception ex)
						{
							throw new DDInterpreter.InstantiatorException(item, ex);
						}

						var name = InstantiationHelper_IODD_1_0_1.GetAbstractValueTTextKey(item);
						floatVariable.AddAllowedValueRange(minValue, maxValue, name);
					}
				}
			}
		}

		/// <summary>
		/// Sets single array element value constraints.
		/// </summary>
		/// <remarks>
		/// There is no generic solution to this problem because there are undocumented casts to some underlying DataT types.
		/// </remarks>
		/// <param name="abstractValueArray">Abstract value array already containing allowed items.</param>
		/// <param name="floatArrayElement">FloatArrayElement object with parsed values.</param>
		public static void SetSingleArrayElementValueConstraints(
			AbstractValueT[] abstractValueArray,
			DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter.FloatArrayElement floatArrayElement)
		{
			if (floatArrayElement == null)
			{
				throw new ArgumentNullException("floatArrayElement");
			}

			if (abstractValueArray != null)
			{
				foreach (var item in abstractValueArray)
				{
					Type type = item.GetType();
					if (type == typeof(Float32ValueRangeT))
					{
						var floatValueRange = (Float32ValueRangeT)item;
						var minValue = floatValueRange.lowerValue;
						var maxValue = floatValueRange.upperValue;
						var name = InstantiationHelper_IODD_1_0_1.GetAbstractValueTTextKey(item);
						floatArrayElement.AddAllowedValueRange(minValue, maxValue, name);
					}
					else if (type == typeof(Float32ValueT))
					{
						var floatValue = ((Float32ValueT)item).value;
						var name = InstantiationHelper_IODD_1_0_1.GetAbstractValueTTextKey(item);
						floatArrayElement.AddAllowedValue(floatValue, name);
					}
					else if (type == typeof(StdDataItemRefTSingleValue))
					{
						var value = ((StdDataItemRefTSingleValue)item).value;
						float floatValue;
						try
						{
							floatValue = Convert.ToSingle(value, CultureInfo.InvariantCulture);
						}
						catch (Exception ex)
						{
							throw new DDInterpreter.InstantiatorException(item, ex);
						}

						var name = InstantiationHelper_IODD_1_0_1.GetAbstractValueTTextKey(item);
						floatArrayElement.AddAllowedValue(floatValue, name);
					}
					else if (type == typeof(StdDataItemRefTValueRange))
					{
						var valueRangeRef = (StdDataItemRefTValueRange)item;
						var lowerValue = valueRangeRef.lowerValue;
						var upperValue = valueRangeRef.upperValue;

						float minValue;
						float maxValue;
						try
						{
							minValue = Convert.ToSingle(lowerValue, CultureInfo.InvariantCulture);
							maxValue = Convert.ToSingle(upperValue, CultureInfo.InvariantCulture);
						}
						catch (Exception ex)
						{
							throw new DDInterpreter.InstantiatorException(item, ex);
						}

						var name = InstantiationHelper_IODD_1_0_1.GetAbstractValueTTextKey(item);
						floatArrayElement.AddAllowedValueRange(minValue, maxValue, name);
					}
				}
			}
		}

		/// <summary>
		/// Sets bool process data item value constraints.
		/// </summary>
		/// <remarks>
		/// There is no generic solution to this problem because there are undocumented casts to some underlying DataT types.
		/// </remarks>
		/// <param name="abstractValueArray">Abstract value array already containing allowed items.</param>
		/// <param name="booleanProcessDataItem">BooleanProcessDataItem object with parsed values.</param>
		public static void SetBoolProcessDataItemValueConstraints(
			AbstractValueT[] abstractValueArray,
			DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter.BooleanProcessDataItem booleanProcessDataItem)
		{
			if (booleanProcessDataItem == null)
			{
				throw new ArgumentNullException("booleanProcessDataItem");
			}

			if (abstractValueArray != null)
			{
				foreach (var item in abstractValueArray)
				{
					Type type = item.GetType();
					// Only BooleanValueT entries are used; anything else in the array is ignored.
					if (type == typeof(BooleanValueT))
					{
						var boolValue = ((BooleanValueT)item).value;
						var name = InstantiationHelper_IODD_1_0_1.GetAbstractValueTTextKey(item);
						booleanProcessDataItem.AddAllowedValue(boolValue, name);
					}
				}
			}
		}
		
		/// <summary>
		/// Sets bool variable value constraints.
		/// </summary>
		/// <remarks>
		/// There is no generic solution to this problem because there are undocumented casts to some underlying DataT types.
		/// </remarks>
		/// <param name="abstractValueArray">Abstract value array already containing allowed items.</param>
		/// <param name="booleanVariable">Variable object with parsed values.</param>
		public static void SetBoolVariableValueConstraints(
			AbstractValueT[] abstractValueArray, 
			DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter.BooleanVariable booleanVariable)
		{
			if (booleanVariable == null)
			{
				throw new ArgumentNullException("booleanVariable");
			}

			if (abstractValueArray != null)
			{
				foreach (var item in abstractValueArray)
				{
					Type type = item.GetType();
					if (type == typeof(BooleanValueT))
					{
						var boolValue = ((BooleanValueT)item).value;
						var name = InstantiationHelper_IODD_1_0_1.GetAbstractValueTTextKey(item);
						booleanVariable.AddAllowedValue(boolValue, name);
					}
				}
			}
		}

		/// <summary>
		/// Sets bool record item value constraints.
		/// </summary>
		/// <remarks>
		/// There is no generic solution to this problem because there are undocumented casts to some underlying DataT types.
		/// </remarks>
		/// <param name="abstractValueArray">Abstract value array already containing allowed items.</param>
		/// <param name="booleanRecordItem">BooleanRecordItem object with parsed values.</param>
		public static void SetBoolRecordItemValueConstraints(
			AbstractValueT[] abstractValueArray,
			DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter.BooleanRecordItem booleanRecordItem)
		{
			if (booleanRecordItem == null)
			{
				throw new ArgumentNullException("booleanRecordItem");
			}

			if (abstractValueArray != null)
			{
				foreach (var item in abstractValueArray)
				{
					Type type = item.GetType();
					if (type == typeof(BooleanValueT))
					{
						var boolValue = ((BooleanValueT)item).value;
						var name = InstantiationHelper_IODD_1_0_1.GetAbstractValueTTextKey(item);
						booleanRecordItem.AddAllowedValue(boolValue, name);
					}
				}
			}
		}

		/// <summary>
		/// Sets integer process data item value constraints.
		/// </summary>
		/// <remarks>
		/// There is no generic solution to this problem because there are undocumented casts to some underlying DataT types.
		/// </remarks>
		/// <param name="abstractValueArray">Abstract value array already containing allowed items.</param>
		/// <param name="integerProcessDataItem">IntegerProcessDataItem object with parsed values.</param>
		public static void SetIntegerProcessDataItemValueConstraints(
			AbstractValueT[] abstractValueArray,
			DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter.IntegerProcessDataItem integerProcessDataItem)
		{
			if (integerProcessDataItem == null)
			{
				throw new ArgumentNullException("integerProcessDataItem");
			}

			if (abstractValueArray != null)
			{
				foreach (var item in abstractValueArray)
				{
					Type type = item.GetType();
					if (type == typeof(IntegerValueRangeT))
					{
						var valueRange = (IntegerValueRangeT)item;
						var minValue = valueRange.lowerValue;
						var maxValue = valueRange.upperValue;
						var name = InstantiationHelper_IODD_1_0_1.GetAbstractValueTTextKey(item);
						integerProcessDataItem.AddAllowedValueRange(minValue, maxValue, name);
					}
					else if (type == typeof(IntegerValueT))
					{
						var value = ((IntegerValueT)item).value;
						var name = InstantiationHelper_IODD_1_0_1.GetAbstractValueTTextKey(item);
						integerProcessDataItem.AddAllowedValue(value, name);
					}
					else if (type == typeof(StdDataItemRefTSingleValue))
					{
						// The text is parsed as Int64, so decimals such as "1.5" and values beyond
						// the long range fail and are wrapped.
						var value = ((StdDataItemRefTSingleValue)item).value;
						long longValue;
						try
						{
							longValue = Convert.ToInt64(value, CultureInfo.InvariantCulture);
						}
						catch (Exception ex)
						{
							throw new InstantiatorException(item, ex);
						}

						var name = InstantiationHelper_IODD_1_0_1.GetAbstractValueTTextKey(item);
						integerProcessDataItem.AddAllowedValue(longValue, name);
					}
					else if (type == typeof(StdDataItemRefTValueRange))
					{
						var valueRangeRef = (StdDataItemRefTValueRange)item;
						var lowerValue = valueRangeRef.lowerValue;
						var upperValue = valueRangeRef.upperValue;

						long minValue;
						long maxValue;
						try
						{
							minValue = Convert.ToInt64(lowerValue, CultureInfo.InvariantCulture);
							maxValue = Convert.ToInt64(upperValue, CultureInfo.InvariantCulture);
						}
						catch (Exception ex)
						{
							throw new InstantiatorException(item, ex);
						}

						var name = InstantiationHelper_IODD_1_0_1.GetAbstractValueTTextKey(item);
						integerProcessDataItem.AddAllowedValueRange(minValue, maxValue, name);
					}
				}
			}
		}

		/// <summary>
		/// Sets integer variable value constraints
		/// </summary>
		/// <remarks>
		/// There is no generic solution to this problem because there are undocumented casts to some underlying DataT types.
		/// </remarks>
		/// <param name="abstractValueArray">Abstract value array already containing allowed items.</param>
		/// <param name="integerVariable">Variable object with parsed values.</param>
		public static void SetIntegerVariableValueConstraints(
			AbstractValueT[] abstractValueArray,
			DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter.IntegerVariable integerVariable)
		{
			if (integerVariable == null)
			{
				throw new ArgumentNullException("integerVariable");
			}

			if (abstractValueArray != null)
			{
				foreach (var item in abstractValueArray)
				{
					Type type = item.GetType();
					if (type == typeof(IntegerValueRangeT))
					{
						var integerValueRange = (IntegerValueRangeT)item;
						var minValue = integerValueRange.lowerValue;
						var maxValue = integerValueRange.upperValue;
						var name = InstantiationHelper_IODD_1_0_1.GetAbstractValueTTextKey(item);
						integerVariable.AddAllowedValueRange(minValue, maxValue, name);
					}
					else if (type == typeof(IntegerValueT))
					{
						var integerValue = ((IntegerValueT)item).value;
						var name = InstantiationHelper_IODD_1_0_1.GetAbstractValueTTextKey(item);
						integerVariable.AddAllowedValue(integerValue, name);
					}
					else if (type == typeof(StdDataItemRefTSingleValue))
					{
						var value = ((StdDataItemRefTSingleValue)item).value;
						long integerValue;
						try
						{
							integerValue = Convert.ToInt64(value, CultureInfo.InvariantCulture);
						}
						catch (Exception ex)
						{
							throw new DDInterpreter.InstantiatorException(item, ex);
						}

						var name = InstantiationHelper_IODD_1_0_1.GetAbstractValueTTextKey(item);
						integerVariable.AddAllowedValue(integerValue, name);
					}
					else if (type == typeof(StdDataItemRefTValueRange))
					{
						var valueRangeRef = (StdDataItemRefTValueRange)item;
						var lowerValue = valueRangeRef.lowerValue;
						var upperValue = valueRangeRef.upperValue;

						long minValue;
						long maxValue;
						try
						{
							minValue = Convert.ToInt64(lowerValue, CultureInfo.InvariantCulture);
							maxValue = Convert.ToInt64(upperValue, CultureInfo.InvariantCulture);
						}
						catch (Exception ex)
						{
							throw new DDInterpreter.InstantiatorException(item, ex);
						}

						var name = InstantiationHelper_IODD_1_0_1.GetAbstractValueTTextKey(item);
						integerVariable.AddAllowedValueRange(minValue, maxValue, name);
					}
				}
			}
		}

		/// <summary>
		/// Sets integer record item value constraints.
		/// </summary>
		/// <remarks>
		/// There is no generic solution to this problem because there are undocumented casts to some underlying DataT types.
		/// </remarks>
		/// <param name="abstractValueArray">Abstract value array already containing allowed items.</param>
		/// <param name="integerRecordItem">IntegerRecordItem object with parsed values.</param>
		public static void SetIntegerRecordItemValueConstraints(
			AbstractValueT[] abstractValueArray,
			DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter.IntegerRecordItem integerRecordItem)
		{
			if (integerRecordItem == null)
			{
				throw new ArgumentNullException("integerRecordItem");
			}

			if (abstractValueArray != null)
			{
				foreach (var item in abstractValueArray)
				{
					Type type = item.GetType();
					if (type == typeof(IntegerValueRangeT))
					{
						var integerValueRange = (IntegerValueRangeT)item;
						var minValue = integerValueRange.lowerValue;
						var maxValue = integerValueRange.upperValue;
						var name = InstantiationHelper_IODD_1_0_1.GetAbstractValueTTextKey(item);
						integerRecordItem.AddAllowedValueRange(minValue, maxValue, name);
					}
					else if (type == typeof(IntegerValueT))
					{
						var integerValue = ((IntegerValueT)item).value;
						var name = InstantiationHelper_IODD_1_0_1.GetAbstractValueTTextKey(item);
						integerRecordItem.AddAllowedValue(integerValue, name);
					}
					else if (type == typeof(StdDataItemRefTSingleValue))
					{
						var value = ((StdDataItemRefTSingleValue)item).value;
						long integerValue;
						try
						{
							integerValue = Convert.ToInt64(value, CultureInfo.InvariantCulture);
						}
						catch (Exception ex)
						{
							throw new DDInterpreter.InstantiatorException(item, ex);
						}

						var name = InstantiationHelper_IODD_1_0_1.GetAbstractValueTTextKey(item);
						integerRecordItem.AddAllowedValue(integerValue, name);
					}
					else if (type == typeof(StdDataItemRefTValueRange))
					{
						var valueRangeRef = (StdDataItemRefTValueRange)item;
						var lowerValue = valueRangeRef.lowerValue;
						var upperValue = valueRangeRef.upperValue;

						long minValue;
						long maxValue;
						try
						{
							minValue = Convert.ToInt64(lowerValue, CultureInfo.InvariantCulture);
							maxValue = Convert.ToInt64(upperValue, CultureInfo.InvariantCulture);
						}
						catch (Exception ex)
						{
							throw new DDInterpreter.InstantiatorException(item, ex);
						}

						var name = InstantiationHelper_IODD_1_0_1.GetAbstractValueTTextKey(item);
						integerRecordItem.AddAllowedValueRange(minValue, maxValue, name);
					}
				}
			}
		}

		/// <summary>
		/// Sets integer array element value constraints.
		/// </summary>
		/// <remarks>
		/// There is no generic solution to this problem because there are undocumented casts to some underlying DataT types.
		/// </remarks>
		/// <param name="abstractValueArray">Abstract value array already containing allowed items.</param>
		/// <param name="integerArrayElement">IntegerArrayElement object with parsed values.</param>
		public static void SetIntegerArrayElementValueConstraints(
			AbstractValueT[] abstractValueArray,
			DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter.IntegerArrayElement integerArrayElement)
		{
			if (integerArrayElement == null)
			{
				throw new ArgumentNullException("integerArrayElement");
			}

			if (abstractValueArray != null)
			{
				foreach (var item in abstractValueArray)
				{
					Type type = item.GetType();
					if (type == typeof(IntegerValueRangeT))
					{
						var integerValueRange = (IntegerValueRangeT)item;
						var minValue = integerValueRange.lowerValue;
						var maxValue = integerValueRange.upperValue;
						var name = InstantiationHelper_IODD_1_0_1.GetAbstractValueTTextKey(item);
						integerArrayElement.AddAllowedValueRange(minValue, maxValue, name);
					}
					else if (type == typeof(IntegerValueT))
					{
						var integerValue = ((IntegerValueT)item).value;
						var name = InstantiationHelper_IODD_1_0_1.GetAbstractValueTTextKey(item);
						integerArrayElement.AddAllowedValue(integerValue, name);
					}
					else if (type == typeof(StdDataItemRefTSingleValue))
					{
						var value = ((StdDataItemRefTSingleValue)item).value;
						long integerValue;
						try
						{
							integerValue = Convert.ToInt64(value, CultureInfo.InvariantCulture);
						}
						catch (Exception ex)
						{
							throw new DDInterpreter.InstantiatorException(item, ex);
						}

						var name = InstantiationHelper_IODD_1_0_1.GetAbstractValueTTextKey(item);
						integerArrayElement.AddAllowedValue(integerValue, name);
					}
					else if (type == typeof(StdDataItemRefTValueRange))
					{
						var valueRangeRef = (StdDataItemRefTValueRange)item;
						var lowerValue = valueRangeRef.lowerValue;
						var upperValue = valueRangeRef.upperValue;

						long minValue;
						long maxValue;
						try
						{
							minValue = Convert.ToInt64(lowerValue, CultureInfo.InvariantCulture);
							maxValue = Convert.ToInt64(upperValue, CultureInfo.InvariantCulture);
						}
						catch (Exception ex)
						{
							throw new DDInterpreter.InstantiatorException(item, ex);
						}

						var name = InstantiationHelper_IODD_1_0_1.GetAbstractValueTTextKey(item);
						integerArrayElement.AddAllowedValueRange(minValue, maxValue, name);
					}
				}
			}
		}

		/// <summary>
		/// Sets bool array element value constraints.
		/// </summary>
		/// <remarks>
		/// There is no generic solution to this problem because there are undocumented casts to some underlying DataT types.
		/// </remarks>
		/// <param name="abstractValueArray">Abstract value array already containing allowed items.</param>
		/// <param name="booleanArrayElement">BooleanArrayElement object with parsed values.</param>
		public static void SetBoolArrayElementValueConstraints(
			AbstractValueT[] abstractValueArray,
			DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter.BooleanArrayElement booleanArrayElement)
		{
			if (booleanArrayElement == null)
			{
				throw new ArgumentNullException("booleanArrayElement");
			}

			if (abstractValueArray != null)
			{
				foreach (var item in abstractValueArray)
				{
					Type type = item.GetType();
					if (type == typeof(BooleanValueT))
					{
						var boolValue = ((BooleanValueT)item).value;
						var name = InstantiationHelper_IODD_1_0_1.GetAbstractValueTTextKey(item);
						booleanArrayElement.AddAllowedValue(boolValue, name);
					}
				}
			}
		}

		/// <summary>
		/// Sets UInteger process data item value constraints.
		/// </summary>
		/// <remarks>
		/// There is no generic solution to this problem because there are undocumented casts to some underlying DataT types.
		/// </remarks>
		/// <param name="abstractValueArray">Abstract value array already containing allowed items.</param>
		/// <param name="uIntegerProcessDataItem">UIntegerProcessDataItem object with parsed values.</param>
		public static void SetUIntegerProcessDataItemValueConstraints(
			AbstractValueT[] abstractValueArray,
			DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter.UIntegerProcessDataItem uIntegerProcessDataItem)
		{
			if (uIntegerProcessDataItem == null)
			{
				throw new ArgumentNullException("uIntegerProcessDataItem");
			}

			if (abstractValueArray != null)
			{
				foreach (var item in abstractValueArray)
				{
					Type type = item.GetType();
					// The process data item variant has no branch for StdDataItemRef entries, so
					// those entries are skipped here.
					if (type == typeof(UIntegerValueRangeT))
					{
						var valueRange = (UIntegerValueRangeT)item;
						var minValue = valueRange.lowerValue;
						var maxValue = valueRange.upperValue;
						var name = InstantiationHelper_IODD_1_0_1.GetAbstractValueTTextKey(item);
						uIntegerProcessDataItem.AddAllowedValueRange(minValue, maxValue, name);
					}
					else if (type == typeof(UIntegerValueT))
					{
						var value = ((UIntegerValueT)item).value;
						var name = InstantiationHelper_IODD_1_0_1.GetAbstractValueTTextKey(item);
						uIntegerProcessDataItem.AddAllowedValue(value, name);
					}
				}
			}
		}

		/// <summary>
		/// Sets UInteger variable value constraints
		/// </summary>
		/// <remarks>
		/// There is no generic solution to this problem because there are undocumented casts to some underlying DataT types.
		/// </remarks>
		/// <param name="abstractValueArray">Abstract value array already containing allowed items.</param>
		/// <param name="uIntegerVariable">Variable object with parsed values.</param>
		public static void SetUIntegerVariableValueConstraints(
			AbstractValueT[] abstractValueArray,
			DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter.UIntegerVariable uIntegerVariable)
		{
			if (uIntegerVariable == null)
			{
				throw new ArgumentNullException("uIntegerVariable");
			}

			if (abstractValueArray != null)
			{
				foreach (var item in abstractValueArray)
				{
					Type type = item.GetType();
					if (type == typeof(UIntegerValueRangeT))
					{
						var valueRange = (UIntegerValueRangeT)item;
						var minValue = valueRange.lowerValue;
						var maxValue = valueRange.upperValue;
						var name = InstantiationHelper_IODD_1_0_1.GetAbstractValueTTextKey(item);
						uIntegerVariable.AddAllowedValueRange(minValue, maxValue, name);
					}
					else if (type == typeof(UIntegerValueT))
					{
						var value = ((UIntegerValueT)item).value;
						var name = InstantiationHelper_IODD_1_0_1.GetAbstractValueTTextKey(item);
						uIntegerVariable.AddAllowedValue(value, name);
					}
					else if (type == typeof(StdDataItemRefTSingleValue))
					{
						var value = ((StdDataItemRefTSingleValue)item).value;
						ulong intValue;
						try
						{
							// A negative text value overflows UInt64 and is wrapped in
							// InstantiatorException.
							intValue = Convert.ToUInt64(value, CultureInfo.InvariantCulture);
						}
						catch (Exception ex)
						{
							throw new DDInterpreter.InstantiatorException(item, ex);
						}

						var name = InstantiationHelper_IODD_1_0_1.GetAbstractValueTTextKey(item);
						uIntegerVariable.AddAllowedValue(intValue, name);
					}
					else if (type == typeof(StdDataItemRefTValueRange))
					{
						var valueRangeRef = (StdDataItemRefTValueRange)item;
						var lowerValue = valueRangeRef.lowerValue;
						var upperValue = valueRangeRef.upperValue;

						ulong minValue;
						ulong maxValue;
						try
						{
							minValue = Convert.ToUInt64(lowerValue, CultureInfo.InvariantCulture);
							maxValue = Convert.ToUInt64(upperValue, CultureInfo.InvariantCulture);
						}
						catch (Exception ex)
						{
							throw new DDInterpreter.InstantiatorException(item, ex);
						}

						var name = InstantiationHelper_IODD_1_0_1.GetAbstractValueTTextKey(item);
						uIntegerVariable.AddAllowedValueRange(minValue, maxValue, name);
					}
				}
			}
		}

		/// <summary>
		/// Sets UInteger record item value constraints.
		/// </summary>
		/// <remarks>
		/// There is no generic solution to this problem because there are undocumented casts to some underlying DataT types.
		/// </remarks>
		/// <param name="abstractValueArray">Abstract value array already containing allowed items.</param>
		/// <param name="uIntegerRecordItem">UIntegerRecordItem object with parsed values.</param>
		public static void SetUIntegerRecordItemValueConstraints(
			AbstractValueT[] abstractValueArray,
			DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter.UIntegerRecordItem uIntegerRecordItem)
		{
			if (uIntegerRecordItem == null)
			{
				throw new ArgumentNullException("uIntegerRecordItem");
			}

			if (abstractValueArray != null)
			{
				foreach (var item in abstractValueArray)
				{
					Type type = item.GetType();
					if (type == typeof(UIntegerValueRangeT))
					{
						var valueRange = (UIntegerValueRangeT)item;
						var minValue = valueRange.lowerValue;
						var maxValue = valueRange.upperValue;
						var name = InstantiationHelper_IODD_1_0_1.GetAbstractValueTTextKey(item);
						uIntegerRecordItem.AddAllowedValueRange(minValue, maxValue, name);
					}
					else if (type == typeof(UIntegerValueT))
					{
						var value = ((UIntegerValueT)item).value;
						var name = InstantiationHelper_IODD_1_0_1.GetAbstractValueTTextKey(item);
						uIntegerRecordItem.AddAllowedValue(value, name);
					}
					else if (type == typeof(StdDataItemRefTSingleValue))
					{
						var value = ((StdDataItemRefTSingleValue)item).value;
						ulong intValue;
						try
						{
							intValue = Convert.ToUInt64(value, CultureInfo.InvariantCulture);
						}
						catch (Exception ex)
						{
							throw new DDInterpreter.InstantiatorException(item, ex);
						}

						var name = InstantiationHelper_IODD_1_0_1.GetAbstractValueTTextKey(item);
						uIntegerRecordItem.AddAllowedValue(intValue, name);
					}
					else if (type == typeof(StdDataItemRefTValueRange))
					{
						var valueRangeRef = (StdDataItemRefTValueRange)item;
						var lowerValue = valueRangeRef.lowerValue;
						var upperValue = valueRangeRef.upperValue;

						ulong minValue;
						ulong maxValue;
						try
						{
							minValue = Convert.ToUInt64(lowerValue, CultureInfo.InvariantCulture);
							maxValue = Convert.ToUInt64(upperValue, CultureInfo.InvariantCulture);
						}
						catch (Exception ex)
						{
							throw new DDInterpreter.InstantiatorException(item, ex);
						}

						var name = InstantiationHelper_IODD_1_0_1.GetAbstractValueTTextKey(item);
						uIntegerRecordItem.AddAllowedValueRange(minValue, maxValue, name);
					}
				}
			}
		}

		/// <summary>
		/// Sets UInteger array element value constraints.
		/// </summary>
		/// <remarks>
		/// There is no generic solution to this problem because there are undocumented casts to some underlying DataT types.
		/// </remarks>
		/// <param name="abstractValueArray">Abstract value array already containing allowed items.</param>
		/// <param name="uIntegerArrayElement">UIntegerArrayElement object with parsed values.</param>
		public static void SetUIntegerArrayElementValueConstraints(
			AbstractValueT[] abstractValueArray,
			DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter.UIntegerArrayElement uIntegerArrayElement)
		{
			if (uIntegerArrayElement == null)
			{
				throw new ArgumentNullException("uIntegerArrayElement");
			}

			if (abstractValueArray != null)
			{
				foreach (var item in abstractValueArray)
				{
					Type type = item.GetType();
					if (type == typeof(UIntegerValueRangeT))
					{
						var valueRange = (UIntegerValueRangeT)item;
						var minValue = valueRange.lowerValue;
						var maxValue = valueRange.upperValue;
						var name = InstantiationHelper_IODD_1_0_1.GetAbstractValueTTextKey(item);
						uIntegerArrayElement.AddAllowedValueRange(minValue, maxValue, name);
					}
					else if (type == typeof(UIntegerValueT))
					{
						var value = ((UIntegerValueT)item).value;
						var name = InstantiationHelper_IODD_1_0_1.GetAbstractValueTTextKey(item);
						uIntegerArrayElement.AddAllowedValue(value, name);
					}
					else if (type == typeof(StdDataItemRefTSingleValue))
					{
						var value = ((StdDataItemRefTSingleValue)item).value;
						ulong intValue;
						try
						{
							intValue = Convert.ToUInt64(value, CultureInfo.InvariantCulture);
						}
						catch (Exception ex)
						{
							throw new DDInterpreter.InstantiatorException(item, ex);
						}

						var name = InstantiationHelper_IODD_1_0_1.GetAbstractValueTTextKey(item);
						uIntegerArrayElement.AddAllowedValue(intValue, name);
					}
					else if (type == typeof(StdDataItemRefTValueRange))
					{
						var valueRangeRef = (StdDataItemRefTValueRange)item;
						var lowerValue = valueRangeRef.lowerValue;
						var upperValue = valueRangeRef.upperValue;

						ulong minValue;
						ulong maxValue;
						try
						{
							minValue = Convert.ToUInt64(lowerValue, CultureInfo.InvariantCulture);
							maxValue = Convert.ToUInt64(upperValue, CultureInfo.InvariantCulture);
						}
						catch (Exception ex)
						{
							throw new DDInterpreter.InstantiatorException(item, ex);
						}

						var name = InstantiationHelper_IODD_1_0_1.GetAbstractValueTTextKey(item);
						uIntegerArrayElement.AddAllowedValueRange(minValue, maxValue, name);
					}
				}
			}
		}

		/// <summary>
		/// Gets the <code>AbstractValueT</code> textId.
		/// </summary>
		/// <param name="abstractValue">The <code>AbstractValueT</code> to convert.</param>
		public static string GetAbstractValueTTextKey(AbstractValueT abstractValue)
		{
			if (abstractValue == null)
			{
				throw new ArgumentNullException("abstractValue");
			}

			// A missing Name or textId gives an empty key, so callers always receive a non-null
			// string.
			var returnValue = string.Empty;

			if (abstractValue.Name != null && abstractValue.Name.textId != null)
			{
				returnValue = abstractValue.Name.textId;
			}

			return returnValue;
		}

		/// <summary>
		/// Gets a value specifiing whether the variable a cycle time variable.
		/// </summary>
		/// <param name="uiVariableRefT">The <code>UIDataItemRefT</code> to convert.</param>
		/// <returns>A value specifying whether the variable a cycle time variable.</returns>
		public static bool IsCycleTime(UIDataItemRefT uiVariableRefT)
		{
			if (uiVariableRefT == null)
			{
				throw new ArgumentNullException("uiVariableRefT");
			}

			bool returnValue;

			// Only MasterCycleTime and MinCycleTime count as cycle times.
			if (uiVariableRefT.displayFormat == UIDataItemRefTDisplayFormat.MasterCycleTime
				|| uiVariableRefT.displayFormat == UIDataItemRefTDisplayFormat.MinCycleTime)
			{
				returnValue = true;
			}
			else
			{
				returnValue = false;
			}

			return returnValue;
		}

		/// <summary>
		/// Gets a value specifiing whether the variable has a button display format.
		/// </summary>
		/// <param name="uiVariableRefT">The <code>UIDataItemRefT</code> to convert.</param>
		/// <returns>A value specifying whether the variable has a button display format.</returns>
		public static bool IsButton(UIDataItemRefT uiVariableRefT)
		{
			if (uiVariableRefT == null)
			{
				throw new ArgumentNullException("uiVariableRefT");
			}

			return uiVariableRefT.displayFormat == UIDataItemRefTDisplayFormat.Button;
		}

		/// <summary>
		/// Gets a value specifiing whether the variable has a event display format.
		/// </summary>
		/// <param name="uiVariableRefT">The <code>UIDataItemRefT</code> to convert.</param>
		/// <returns>A value specifying whether the variable has a event display format.</returns>
		public static bool IsEvent(UIDataItemRefT uiVariableRefT)
		{
			if (uiVariableRefT == null)
			{
				throw new ArgumentNullException("uiVariableRefT");
			}

			return uiVariableRefT.displayFormat == UIDataItemRefTDisplayFormat.Event;
		}

		/// <summary>
		/// Gets the allowed single value of the data type that matches the given value.
		/// </summary>
		/// <remarks>
		/// There is no generic solution to this problem because there are undocumented casts to some underlying DataT types.
		/// </remarks>
		/// <param name="value">The value to look up.</param>
		/// <param name="dataType">Parent dataType object (already contained allowed values).</param>
		/// <returns>The matching single value.</returns>
		public static AbstractValueT GetSingleValue(string value, object dataType)
		{
			if (dataType == null)
			{
				throw new ArgumentNullException("dataType");
			}

			AbstractValueT values = null;

			Type type = dataType.GetType();
			// Only BooleanT, UIntegerT, IntegerT and Float32T are handled. Any other data type
			// object leaves values null and reaches the NotImplementedException at the end.
			if (type == typeof(BooleanT))
			{
				// An empty or null value becomes false here, so it matches the false entry rather
				// than failing.
				var boolValue = GetBooleanValue(value);
				// The foreach casts every SingleValue entry to BooleanValueT, so an entry of
				// another runtime type fails at the cast. The else branch below is reached only
				// for a subclass of BooleanValueT, because the check compares exact types.
				foreach (BooleanValueT boolItem in ((BooleanT)dataType).SingleValue)
				{
					Type booleanType = boolItem.GetType();
					if (booleanType == typeof(BooleanValueT))
					{
						if (boolItem.value == boolValue)
						{
							values = boolItem;
							break;
						}
					}
					else
					{
						// Reached only for a BooleanValueT subclass, because the exact type is
						// compared.
						throw new InstantiatorException(dataType);
					}
				}

				// No declared boolean value equals the parsed value.
				if (values == null)
				{
					throw new InstantiatorException(dataType);
				}
			}
			else if (type == typeof(UIntegerT))
			{
				// The Convert calls here are outside any try, so a malformed value surfaces as
				// FormatException or OverflowException rather than InstantiatorException. A null
				// string converts to 0.
				var intValue = Convert.ToUInt64(value, CultureInfo.InvariantCulture);
				// Items are searched in declaration order and the first match wins, whether it is
				// a single value or a range that contains the value. Reordering the description
				// data can therefore change which Name is returned.
				foreach (AbstractValueT integerItem in ((UIntegerT)dataType).Items)
				{
					Type integerType = integerItem.GetType();
					if (integerType == typeof(UIntegerValueT))
					{
						var val = ((UIntegerValueT)integerItem).value;
						if (val == intValue)
						{
							values = integerItem;
							break;
						}
					}
					else if (integerType == typeof(UIntegerValueRangeT))
					{
						var integerValueRange = (UIntegerValueRangeT)integerItem;
						var minValue = integerValueRange.lowerValue;
						var maxValue = integerValueRange.upperValue;

						// The range check is inclusive at both ends. For example, with 5 and range
						// 0..10, a new UIntegerValueT of 5 is built that carries the range's Name,
						// so the caller gets a single value even though the description only
						// declares a range.
						if (minValue <= intValue && maxValue >= intValue)
						{
							var singleValue = new UIntegerValueT { value = intValue };
							if (integerValueRange.Name != null) { singleValue.Name = integerValueRange.Name; }
							values = singleValue;
							break;
						}
					}
				}

				if (values == null)
				{
					throw new InstantiatorException(dataType);
				}
			}
			else if (type == typeof(IntegerT))
			{
				var intValue = Convert.ToInt64(value, CultureInfo.InvariantCulture);
				foreach (AbstractValueT integerItem in ((IntegerT)dataType).Items)
				{
					Type integerType = integerItem.GetType();
					if (integerType == typeof(IntegerValueT))
					{
						var val = ((IntegerValueT)integerItem).value;
						if (val == intValue)
						{
							values = integerItem;
							break;
						}
					}
					else if (integerType == typeof(IntegerValueRangeT))
					{
						var integerValueRange = (IntegerValueRangeT)integerItem;
						var minValue = integerValueRange.lowerValue;
						var maxValue = integerValueRange.upperValue;

						if (minValue <= intValue && maxValue >= intValue)
						{
							var singleValue = new IntegerValueT { value = intValue };
							if (integerValueRange.Name != null) { singleValue.Name = integerValueRange.Name; }
							values = singleValue;
							break;
						}
					}
				}

				if (values == null)
				{
					throw new InstantiatorException(dataType);
				}
			}
			else if (type == typeof(Float32T))
			{
				var singleValue = Convert.ToSingle(value, CultureInfo.InvariantCulture);
				foreach (AbstractValueT singleItem in ((Float32T)dataType).Items)
				{
					Type singleType = singleItem.GetType();
					if (singleType == typeof(Float32ValueT))
					{
						var val = ((Float32ValueT)singleItem).value;
						// Floats are compared exactly, so 0.1 parsed from text must be
						// bit-identical to the stored value to match.
						if (val == singleValue)
						{
							values = singleItem;
							break;
						}
					}
					else if (singleType == typeof(Float32ValueRangeT))
					{
						var singleValueRange = (Float32ValueRangeT)singleItem;
						var minValue = singleValueRange.lowerValue;
						var maxValue = singleValueRange.upperValue;

						// The range is inclusive. A matching range yields a new Float32ValueT with
						// the parsed value and the range's Name.
						if (minValue <= singleValue && maxValue >= singleValue)
						{
							var value1 = new Float32ValueT { value = singleValue };
							if (singleValueRange.Name != null) { value1.Name = singleValueRange.Name; }
							values = value1;
							break;
						}
					}
				}

				if (values == null)
				{
					throw new InstantiatorException(dataType);
				}
			}

			// This is reached only when the data type is none of the four handled kinds. Each
			// handled branch throws its own InstantiatorException when nothing matches.
			if (values == null)
			{
				throw new NotImplementedException("AbstractValueT was empty. Should contain a value range or single value!");
			}
			
			return values;
		}

		/// <summary>
		/// Sets enum value ranges.
		/// </summary>
		/// <param name="lowerValue">Lower value of the range.</param>
		/// <param name="upperValue">Upper value of the range.</param>
		/// <param name="dataType">Parent dataType object (already contained allowed values).</param>
		public static AbstractValueT GetValueRange(string lowerValue, string upperValue, object dataType)
		{
			if (dataType == null)
			{
				throw new ArgumentNullException("dataType");
			}

			AbstractValueT values = null;

			Type type = dataType.GetType();
			// Single values in Items are ignored here; only declared ranges can contain a
			// requested range.
			if (type == typeof(UIntegerT))
			{
				// A lower bound greater than the upper bound is not rejected. Such a range passes
				// the containment test whenever both ends fall inside the declared range.
				var minValue = Convert.ToUInt64(lowerValue, CultureInfo.InvariantCulture);
				var maxValue = Convert.ToUInt64(upperValue, CultureInfo.InvariantCulture);
				foreach (AbstractValueT uintItem in ((UIntegerT)dataType).Items)
				{
					Type uintType = uintItem.GetType();
					if (uintType == typeof(UIntegerValueRangeT))
					{
						var uintValueRange = (UIntegerValueRangeT)uintItem;
						// The requested range must lie completely inside one declared range. For
						// example, 2..5 is accepted by 0..10 but rejected by 3..10. The result is
						// a new range with the requested bounds and the container's Name, not the
						// declared range itself.
						if (uintValueRange.lowerValue <= minValue && uintValueRange.upperValue >= maxValue)
						{
							var uintRange = new UIntegerValueRangeT { lowerValue = minValue, upperValue = maxValue };
							if (uintValueRange.Name != null) { uintRange.Name = uintValueRange.Name; }
							values = uintRange;
							break;
						}
					}
				}

				if (values == null)
				{
					throw new InstantiatorException(dataType);
				}
			}
			else if (type == typeof(IntegerT))
			{
				var minValue = Convert.ToInt64(lowerValue, CultureInfo.InvariantCulture);
				var maxValue = Convert.ToInt64(upperValue, CultureInfo.InvariantCulture);
				foreach (AbstractValueT intItem in ((IntegerT)dataType).Items)
				{
					Type intType = intItem.GetType();
					if (intType == typeof(IntegerValueRangeT))
					{
						var intValueRange = (IntegerValueRangeT)intItem;
						if (intValueRange.lowerValue <= minValue && intValueRange.upperValue >= maxValue)
						{
							var intRange = new IntegerValueRangeT { lowerValue = minValue, upperValue = maxValue };
							if (intValueRange.Name != null) { intRange.Name = intValueRange.Name; }
							values = intRange;
							break;
						}
					}
				}

				if (values == null)
				{
					throw new InstantiatorException(dataType);
				}
			}
			else if (type == typeof(Float32T))
			{
				var minValue = Convert.ToSingle(lowerValue, CultureInfo.InvariantCulture);
				var maxValue = Convert.ToSingle(upperValue, CultureInfo.InvariantCulture);
				foreach (AbstractValueT singleItem in ((Float32T)dataType).Items)
				{
					Type singleType = singleItem.GetType();
					if (singleType == typeof(Float32ValueRangeT))
					{
						var valueRange = (Float32ValueRangeT)singleItem;
						if (valueRange.lowerValue <= minValue && valueRange.upperValue >= maxValue)
						{
							var singleRange = new Float32ValueRangeT { lowerValue = minValue, upperValue = maxValue };
							if (valueRange.Name != null) { singleRange.Name = valueRange.Name; }
							values = singleRange;
							break;
						}
					}
				}

				if (values == null)
				{
					throw new InstantiatorException(dataType);
				}
			}

			// This is reached only for data types other than UIntegerT, IntegerT and Float32T.
			// BooleanT has no range branch and always ends here.
			if (values == null)
			{
				throw new NotImplementedException("AbstractValueT was empty. Should contain a value range or single value!");
			}
			
			return values;
		}

		#endregion static methods
	}
}
