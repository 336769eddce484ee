/*
 * Supplies extra display information for an unsigned integer parameter. After the id is parsed,
 * the transmission value and the untransformed value are answered directly. Value transformer info
 * comes next and takes precedence, and only then are the variable, process data, record and array
 * roles consulted, in that order, before the UnsignedIntegerPresenter base. Unlike the time
 * presenters, bit lengths come from the parameter's own BitLength rather than a fixed width. The
 * field is set by the internal constructor at the end of the class.
 */
using System;
using System.Globalization;
using BasicComponents.BasicDeviceModel.Presentation;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Presentation
{
	internal class UIntegerTypePresenter : UnsignedIntegerPresenter, IMenuItem
	{
		/// <summary>
		/// The same object that is passed to the base presenter, kept with its concrete type for
		/// the role tests and casts below.
		/// </summary>
		private readonly UIntegerType _parameter;

		public override string GetAdditionalInfo(string infoId)
		{
			GetAdditionalInfoId position;

			try
			{
				// A bad or null id is logged and yields an empty string, because both exceptions
				// derive from ArgumentException.
				position = (GetAdditionalInfoId)Enum.Parse(typeof(GetAdditionalInfoId), infoId);
			}
			catch (ArgumentException exception)
			{
				Infrastructure.LoggingService.LogException(exception, GetType().FullName);
				return string.Empty;
			}

			switch (position)
			{
				case GetAdditionalInfoId.TransmissionValue:
					return _parameter.Transmitter != null ? _parameter.Transmitter.CommunicationDataForTransmissionValue : string.Empty;

				case GetAdditionalInfoId.ValueBeforeTransformation:
					// Formats the raw Value through the presenter's FormatValue, so this id never
					// reaches the transformer or role lookups.
					return FormatValue(_parameter.Value, true, false);
			}

			// Runs for every id still unanswered, so any non-empty transformer answer wins over
			// the role-specific answers below.
			string infoPart = AdditionalInfoProvider.ValueTransformerAdditionalInfo(position, this);
			if (!string.IsNullOrEmpty(infoPart))
			{
				return infoPart;
			}

			var variable = _parameter as IVariable;
			if (variable != null)
			{
				switch (position)
				{
					case GetAdditionalInfoId.BitLength:
						// Variables report the parameter's declared BitLength, so a 16-bit value
						// reports 16.
						return _parameter.BitLength.ToString(CultureInfo.InvariantCulture);

					case GetAdditionalInfoId.DataType:
						return variable.Type.Datatype.ToString();

					case GetAdditionalInfoId.IsSimpleVariable:
						return true.ToString(CultureInfo.InvariantCulture);

					default:
						// An empty provider answer breaks out of the switch and lets the process
						// data, record, array and base checks try the id.
						string variableInfo = AdditionalInfoProvider.VariableAdditionalInfo(position, variable);
						if (!string.IsNullOrEmpty(variableInfo))
						{
							return variableInfo;
						}
						break;
				}
			}

			var processDataItem = _parameter as IProcessDataItem;
			if (processDataItem != null)
			{
				// The cast runs before the switch, so an IProcessDataItem that is not a
				// UIntegerProcessDataItem throws InvalidCastException even for ids this switch
				// ignores.
				var parameter = (UIntegerProcessDataItem)_parameter;
				switch (position)
				{
					case GetAdditionalInfoId.BitLength:
						return Convert.ToString(processDataItem.ProcessDataBitLength, CultureInfo.InvariantCulture);

					case GetAdditionalInfoId.BitOffset:
						return 0.ToString(CultureInfo.InvariantCulture);

					case GetAdditionalInfoId.DataType:
						return parameter.Datatype.ToString();

					case GetAdditionalInfoId.IsProcessData:
						return true.ToString(CultureInfo.InvariantCulture);
				}
			}

			var recordItem = _parameter as IRecordItem;
			if (recordItem != null)
			{
				switch (position)
				{
					case GetAdditionalInfoId.BitOffset:
						// Assumes the record item is a UIntegerRecordItem; any other type throws
						// InvalidCastException.
						return Convert.ToString(((UIntegerRecordItem)_parameter).BitOffset, CultureInfo.InvariantCulture);

					case GetAdditionalInfoId.BitLength:
						return Convert.ToString(_parameter.BitLength, CultureInfo.InvariantCulture);

					case GetAdditionalInfoId.DataType:
						return _parameter.Datatype.ToString();

					default:
						{
							// Fallback order: record item info, then the parent's info as a record
							// variable or as a record process data item, stopping at the first
							// non-empty result.
							string result = AdditionalInfoProvider.RecordItemAdditionalInfo(position, recordItem);

							var recordVariable = recordItem.Parent as RecordVariable;
							if ((recordVariable != null) && (string.IsNullOrEmpty(result)))
							{
								result = AdditionalInfoProvider.RecordAdditionalInfo(position, recordVariable);
							}

							var recordProcessDataItem = recordItem.Parent as RecordProcessDataItem;
							if ((recordProcessDataItem != null) && (string.IsNullOrEmpty(result)))
							{
								result = AdditionalInfoProvider.RecordProcessDataAdditionalInfo(position, recordProcessDataItem);
							}

							if (!string.IsNullOrEmpty(result))
							{
								return result;
							}
						}
						break;
				}
			}

			var arrayElement = _parameter as IArrayElement;
			if (arrayElement != null)
			{
				switch (position)
				{
					case GetAdditionalInfoId.BitOffset:
						// Assumes the array element is a UIntegerArrayElement; any other type
						// throws InvalidCastException.
						return Convert.ToString(((UIntegerArrayElement)_parameter).BitOffset, CultureInfo.InvariantCulture);

					case GetAdditionalInfoId.BitLength:
						return Convert.ToString(_parameter.BitLength, CultureInfo.InvariantCulture);

					case GetAdditionalInfoId.DataType:
						return _parameter.Datatype.ToString();

					default:
						{
							// Fallback order: element info, then the parent's info as an array
							// variable or as an array process data item, stopping at the first
							// non-empty result.
							string result = AdditionalInfoProvider.ArrayElementAdditionalInfo(position, arrayElement);

							var arrayVariable = arrayElement.Parent as ArrayVariable;
							if ((arrayVariable != null) && (string.IsNullOrEmpty(result)))
							{
								result = AdditionalInfoProvider.ArrayAdditionalInfo(position, arrayVariable);
							}

							var arrayProcessDataItem = arrayElement.Parent as ArrayProcessDataItem;
							if ((arrayProcessDataItem != null) && (string.IsNullOrEmpty(result)))
							{
								result = AdditionalInfoProvider.ArrayProcessDataAdditionalInfo(position, arrayProcessDataItem);
							}

							if (!string.IsNullOrEmpty(result))
							{
								return result;
							}
						}
						break;
				}
			}

			// Reached when neither the transformer nor any role answered with a non-empty string.
			return base.GetAdditionalInfo(infoId);
		}

		/// <summary>
		/// Internal, so only this assembly creates the presenter, always for the parameter it
		/// describes.
		/// </summary>
		internal UIntegerTypePresenter(UIntegerType type)
			: base(type)
		{
			_parameter = type;
		}
	}
}
