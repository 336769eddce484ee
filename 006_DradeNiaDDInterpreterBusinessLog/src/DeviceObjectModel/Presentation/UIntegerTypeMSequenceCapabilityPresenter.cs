using System;
using System.Collections.Generic;
using BasicComponents.BasicDeviceModel.Parameter;
using BasicComponents.BasicDeviceModel.Presentation;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Presentation
{
	/// <summary>
	/// Presenter class to present M seuence Cababilty for the associated real quantity
	/// </summary>
	class UIntegerTypeMSequenceCapabilityPresenter : UIntegerTypePresenter, IMenuItem
	{
		private readonly Dictionary<ushort, List<ushort>> _operateLookUp;
		private readonly Dictionary<ushort, List<ushort>> _preOperateLookUp;

		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="UIntegerTypeMSequenceCapabilityPresenter"/> class.
		/// </summary>
		/// <param name="type">The type.</param>
		public UIntegerTypeMSequenceCapabilityPresenter(UIntegerType type) : base(type)
		{
			// Restricts the accepted values to 0..63, the range the six decoded bits can express.
			type.AddAllowedValueRange(0, 63, GetType().FullName + ".MSequenceCapabilityRangeName");
			type.DeviceModelInfrastructure = type.DeviceModelInfrastructure;
			// The decoding below reads one byte, so any other bit length is refused at
			// construction.
			if (type.BitLength != 8)
			{
				throw new InvalidOperationException("Bitlength of UInteger associated with M-sequence Capability must be 8.");
			}

			// Each table maps a code to the octet counts it allows; AddToLookUp ignores duplicate
			// entries for a code.
			_preOperateLookUp = new Dictionary<ushort, List<ushort>>();

			//code 00
			AddToLookUp(0, 1, _preOperateLookUp);
			AddToLookUp(1, 2, _preOperateLookUp);
			AddToLookUp(2, 8, _preOperateLookUp);
			AddToLookUp(3, 32, _preOperateLookUp);

			_operateLookUp = new Dictionary<ushort, List<ushort>>();

			//code 001
			AddToLookUp(0, 1, _operateLookUp);
			AddToLookUp(1, 2, _operateLookUp);
			AddToLookUp(6, 8, _operateLookUp);
			AddToLookUp(7, 32, _operateLookUp);

			//code 010
			AddToLookUp(0, 2, _operateLookUp);

			//code 011
			AddToLookUp(0, 1, _operateLookUp);

			//code 100
			AddToLookUp(4, 1, _operateLookUp);
			AddToLookUp(5, 2, _operateLookUp);
			AddToLookUp(6, 8, _operateLookUp);
			AddToLookUp(7, 32, _operateLookUp);

			//code 101-111  reserved
		}

		/// <summary>
		/// Adds to look up.
		/// </summary>
		/// <param name="mSequenceCode">The m sequence code.</param>
		/// <param name="octets">The octets.</param>
		/// <param name="lookUp">The look up.</param>
		private void AddToLookUp(ushort mSequenceCode, ushort octets, Dictionary<ushort, List<ushort>> lookUp)
		{
			// Appends only octet counts not yet listed, keeping each code's list free of
			// duplicates.
			if (lookUp.ContainsKey(mSequenceCode))
			{
				List<ushort> values = lookUp[mSequenceCode];
				if (!values.Contains(octets))
				{
					values.Add(octets);
				}
			}
			else
			{
				lookUp.Add(mSequenceCode, new List<ushort> { octets });
			}
		}

		#endregion

		/// <summary>
		/// Gets the string with input validation regexp for text-field of control
		/// </summary>
		public override string GetInputValidationRegExp
		{
			get
			{
				return string.Empty;
			}
		}

		#region Overriden formatting methods

		/// <summary>
		/// Format allowed value restrictions. 
		/// Since this instance is created by deafult, Returns an empty string
		/// </summary>
		/// <returns></returns>
		protected override string[] FormatAllValueRestrictions()
		{
			// No value restrictions are listed, although the constructor added an allowed range to
			// the parameter.
			return new string[0];
		}

		/// <summary>
		/// Format string in DefaultValue column of the VariablesAndParameters
		/// result of this method will not be used by Device Concept, will be replaced by an empty string
		/// </summary>
		/// <returns></returns>
		protected override string FormatDefaultValue()
		{
			// The cast to byte keeps only the low eight bits, matching the enforced 8-bit length.
			return FormatValue((byte)Parameter.DefaultValue, false);
		}

		/// <summary>
		/// Formats the device replication value.
		/// </summary>
		/// <returns></returns>
		protected override string FormatDeviceReplicationValue()
		{
			// A parameter with AccessRightRestriction=wo has no value and thus this column must be left empty
			if (IsWriteOnlyPresenter() || !IsDeviceReplicationValueAvailable())
			{
				return string.Empty;
			}
			return FormatValue((byte)Parameter.DeviceReplicationValue, false);
		}

		/// <summary>
		/// Formats the display value.
		/// </summary>
		/// <returns></returns>
		protected override string FormatDisplayValue()
		{
			return FormatValue();
		}

		/// <summary>
		/// Get string in MaximumValue column of the IoddPropertyGridControl. 
		/// Since this parameter doesn't have such info, empty string will be returned
		/// </summary>
		/// <param name="ignoreConstraintsCheck">if set to <c>true</c> [ignore constraints check].</param>
		/// <returns></returns>
		protected override string FormatMaximumValue(bool ignoreConstraintsCheck)
		{
			return string.Empty;
		}

		/// <summary>
		/// Get string in MinimumValue column of the IoddPropertyGridControl. 
		/// Since this parameter doesn't have such info, empty string will be returned
		/// </summary>
		/// <param name="ignoreConstraintsCheck">if set to <c>true</c> [ignore constraints check].</param>
		/// <returns></returns>
		protected override string FormatMinimumValue(bool ignoreConstraintsCheck)
		{
			return string.Empty;
		}

		/// <summary>
		/// Format string in Value column of the VariablesAndParameters
		/// Parameter with no value will be displayed with empty string
		/// </summary>
		/// <returns></returns>
		protected override string FormatValue()
		{
			// A parameter with AccessRightRestriction=wo has no value and thus this column must be left empty
			if (IsWriteOnlyPresenter() || !IsValueAvailable())
			{
				return string.Empty;
			}
			return FormatValue((byte)Parameter.Value, false);
		}

		/// <summary>
		/// Format string in Value column of the VariablesAndParameters with specified lineBreaker
		/// </summary>
		/// <returns></returns>
		protected override string FormatValueHelpText()
		{
			// A parameter with AccessRightRestriction=wo has no value and thus this column must be left empty
			if (IsWriteOnlyPresenter() || !IsValueAvailable())
			{
				return string.Empty;
			}
			return FormatValue((byte)Parameter.Value, true);
		}

		/// <summary>
		/// Formats allowed value restrictions
		/// </summary>
		/// <returns></returns>
		protected override IDiscreteValue[] FormatValueRestrictions()
		{
			return new IDiscreteValue[0];
		}

		#endregion

		#region Overriden other

		/// <summary>
		/// Performs set of engineering value of a parameter
		/// </summary>
		/// <param name="engineeringValue"></param>
		protected override void SetEngineeringValue(string engineeringValue)
		{
			// not supported
			throw new NotSupportedException();
		}

		/// <summary>
		/// Performs test of engineering value
		/// </summary>
		/// <param name="testValue"></param>
		/// <returns></returns>
		protected override ItemState TestEngineeringValue(string testValue)
		{
			// not supported
			throw new NotSupportedException();
		}
		#endregion

		#region Methods

		/// <summary>
		/// Formats the text.
		/// </summary>
		/// <param name="value">The value.</param>
		/// <param name="lineBreak">The line break.</param>
		/// <returns></returns>
		private string FormatValue(byte value, bool lineBreak)
		{
			try
			{
				// Bit 0 is the ISDU flag, bits 1-3 one code and bits 4-5 the other; for example
				// 0x0D gives ISDU 1, bits 1-3 equal 6, bits 4-5 equal 0.
				int isduBit = value & 0x0001;
				int preOperateType = value >> 1 & 0x0007;
				int operateType = value >> 4 & 0x0003;
				// Bits 4-5 are looked up in the pre-operate table and bits 1-3 in the operate
				// table; the variable names are crossed.
				var preOperateString = GetFormattedText(_preOperateLookUp, (ushort)operateType, lineBreak);
				// A code missing from a table throws KeyNotFoundException, which the catch below
				// turns into a "Parsing error" text instead of propagating.
				var operateString = GetFormattedText(_operateLookUp, (ushort)preOperateType, lineBreak);
				string txtIsdu;
				if (isduBit == 0)
				{
					txtIsdu = Infrastructure.LanguageService.GetText(GetType().FullName + ".ISDUNotSupported");
				}
				else
				{
					txtIsdu = Infrastructure.LanguageService.GetText(GetType().FullName + ".ISDUSupported");
				}

				string format;
				if (!lineBreak)
				{
					format = Infrastructure.LanguageService.GetText(GetType().FullName + ".DisplayFormat");
				}
				else
				{
					format = Infrastructure.LanguageService.GetText(GetType().FullName + ".DisplayFormatWithLineBreak");
				}

				// Format slots: {0} bits 4-5 value, {1} its octet list, {2} bits 1-3 value, {3}
				// its octet list, {4} ISDU text.
				return string.Format(format, new object[] { operateType, preOperateString, preOperateType, operateString, txtIsdu });
			}
			catch (Exception ex)
			{
				Infrastructure.LoggingService.LogException(ex, GetType().FullName);
				return string.Format("Parsing error: {0}", ex.Message);
			}
		}

		/// <summary>
		/// Gets the text of the value according to dictionary read from IODD.
		/// </summary>
		/// <param name="lookUp">The look up.</param>
		/// <param name="operateType">Type of the operate.</param>
		/// <param name="lineBreak">line break.</param>
		/// <returns></returns>
		private string GetFormattedText(Dictionary<ushort, List<ushort>> lookUp, ushort operateType, bool lineBreak)
		{
			string output = string.Empty;
			if (lineBreak)
			{
				output += Environment.NewLine;
			}
			// Throws for a code not in the table; the empty-list check after it can only catch
			// lists that exist but are empty.
			List<ushort> valueList = lookUp[operateType];
			string separator = Infrastructure.LanguageService.GetText(GetType().FullName + ".ListSeparator");
			if (valueList.Count == 0)
			{
				throw new ArgumentException(Resources.NotSupportedOperateType, "operateType");
			}
			// Sorts the stored list in place, so the table itself stays sorted after the first
			// call.
			valueList.Sort();
			foreach (ushort val in valueList)
			{
				// Counts above one use the plural octets text, 1 the singular.
				if (val > 1)
				{
					output = output + string.Format(Infrastructure.LanguageService.GetText(GetType().FullName + ".FormatOctets"), val) + separator + (lineBreak ? Environment.NewLine : string.Empty);
				}
				else
				{
					output = output + string.Format(Infrastructure.LanguageService.GetText(GetType().FullName + ".FormatOctet"), val) + separator + (lineBreak ? Environment.NewLine : string.Empty);
				}
			}
			if (valueList.Count > 0)
			{
				// Removes only the final separator; in line-break mode the trailing newline after
				// it remains.
				output = output.Remove(output.LastIndexOf(separator, StringComparison.Ordinal), separator.Length);
			}
			return output;
		}
		#endregion
	}
}
