/*
 * Supplies named pieces of extra information about a time parameter for display. The id string is
 * parsed into a GetAdditionalInfoId, and the transmission value is answered first. The variable,
 * process data item, record item and array element roles are then tried in that order, and the
 * first non-empty answer is returned. Anything left over goes to the DateTimePresenter base.
 */
using System;
using System.Globalization;
using BasicComponents.BasicDeviceModel.Presentation;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Presentation
{
	internal class TimeTypePresenter : DateTimePresenter, IMenuItem
	{
		private readonly TimeType _parameter;

		public TimeTypePresenter(TimeType type)
			: base(type)
		{
			_parameter = type;
		}

		public override string GetAdditionalInfo(string infoId)
		{
			GetAdditionalInfoId position;

			try
			{
				// Unknown or null ids throw ArgumentException (or its subclass
				// ArgumentNullException); the error is logged and an empty string comes back
				// instead.
				position = (GetAdditionalInfoId)Enum.Parse(typeof(GetAdditionalInfoId), infoId);
			}
			catch (ArgumentException exception)
			{
				Infrastructure.LoggingService.LogException(exception, GetType().FullName);
				return string.Empty;
			}

			// Needs no role, so it is checked first; it returns an empty string when no
			// transmitter exists.
			if (position == GetAdditionalInfoId.TransmissionValue)
			{
				return _parameter.Transmitter != null ? _parameter.Transmitter.CommunicationDataForTransmissionValue : string.Empty;
			}

			var variable = _parameter as IVariable;
			if (variable != null)
			{
				switch (position)
				{
					case GetAdditionalInfoId.BitLength:
						// Variables, record items and array elements of this type all report a
						// fixed 64-bit length.
						return 64.ToString(CultureInfo.InvariantCulture);

					case GetAdditionalInfoId.DataType:
						return variable.Type.Datatype.ToString();

					case GetAdditionalInfoId.IsSimpleVariable:
						return true.ToString(CultureInfo.InvariantCulture);

					default:
						// An empty result falls through to the remaining roles and the base
						// instead of being returned.
						string infoPart = AdditionalInfoProvider.VariableAdditionalInfo(position, variable);
						if (!string.IsNullOrEmpty(infoPart))
						{
							return infoPart;
						}
						break;
				}
			}

			var processDataItem = _parameter as IProcessDataItem;
			if (processDataItem != null)
			{
				// This switch has no IsProcessData case, so that id continues to the record, array
				// and base checks.
				switch (position)
				{
					case GetAdditionalInfoId.BitLength:
						return Convert.ToString(processDataItem.ProcessDataBitLength, CultureInfo.InvariantCulture);

					case GetAdditionalInfoId.BitOffset:
						// Process data values are reported at offset 0.
						return 0.ToString(CultureInfo.InvariantCulture);

					case GetAdditionalInfoId.DataType:
						return _parameter.Datatype.ToString();
				}
			}

			var recordItem = _parameter as IRecordItem;
			if (recordItem != null)
			{
				switch (position)
				{
					case GetAdditionalInfoId.BitOffset:
						// Requires the record item to be a TimeRecordItem, otherwise
						// InvalidCastException is thrown.
						return Convert.ToString(((TimeRecordItem)_parameter).BitOffset, CultureInfo.InvariantCulture);

					case GetAdditionalInfoId.BitLength:
						return 64.ToString(CultureInfo.InvariantCulture);

					case GetAdditionalInfoId.DataType:
						return _parameter.Datatype.ToString();

					default:
						{
							// Tried in turn until one is non-empty: record item info, then record
							// variable info, then record process data info, depending on the
							// parent's type.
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
						// Requires the array element to be a TimeArrayElement, otherwise
						// InvalidCastException is thrown.
						return Convert.ToString(((TimeArrayElement)_parameter).BitOffset, CultureInfo.InvariantCulture);

					case GetAdditionalInfoId.BitLength:
						return 64.ToString(CultureInfo.InvariantCulture);

					case GetAdditionalInfoId.DataType:
						return _parameter.Datatype.ToString();

					default:
						{
							// Tried in turn until one is non-empty: element info, then array
							// variable info, then array process data info, depending on the
							// parent's type.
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

			// Reached only when no role produced a non-empty answer for this id.
			return base.GetAdditionalInfo(infoId);
		}
	}
}
