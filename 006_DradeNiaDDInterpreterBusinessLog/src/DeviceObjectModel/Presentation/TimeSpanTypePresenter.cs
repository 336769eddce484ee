/*
 * Supplies named pieces of extra information about a time span parameter for display.
 * GetAdditionalInfo turns the id string into a GetAdditionalInfoId, then checks in order whether
 * the parameter is a variable, a process data item, a record item or an array element, and returns
 * the first non-empty answer. An id a role does not answer falls through to the next role and
 * finally to the DateTimeSpanPresenter base. The parameter is kept in its own field so its role
 * interfaces and concrete types can be tested and cast.
 */
using System;
using System.Globalization;
using BasicComponents.BasicDeviceModel.Presentation;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Presentation
{
	internal class TimeSpanTypePresenter : DateTimeSpanPresenter, IMenuItem
	{
		private readonly TimeSpanType _parameter;

		public TimeSpanTypePresenter(TimeSpanType type)
			: base(type)
		{
			_parameter = type;
		}

		public override string GetAdditionalInfo(string infoId)
		{
			GetAdditionalInfoId position;

			try
			{
				// An id that is not a member name throws ArgumentException, and null throws
				// ArgumentNullException, which derives from it; either is logged and an empty
				// string is returned without consulting any role.
				position = (GetAdditionalInfoId)Enum.Parse(typeof(GetAdditionalInfoId), infoId);
			}
			catch (ArgumentException exception)
			{
				Infrastructure.LoggingService.LogException(exception, GetType().FullName);
				return string.Empty;
			}

			// Answered before any role check, with an empty string when no transmitter is
			// attached.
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
						// Time span values report a fixed bit length of 64 in the variable, record
						// and array branches, while process data items report their own
						// ProcessDataBitLength.
						return 64.ToString(CultureInfo.InvariantCulture);

					case GetAdditionalInfoId.DataType:
						return variable.Type.Datatype.ToString();

					case GetAdditionalInfoId.IsSimpleVariable:
						return true.ToString(CultureInfo.InvariantCulture);

					default:
						// An empty answer from the provider breaks out of the switch and lets the
						// later role checks, and then the base, try the same id.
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
				switch (position)
				{
					case GetAdditionalInfoId.BitLength:
						return Convert.ToString(processDataItem.ProcessDataBitLength, CultureInfo.InvariantCulture);

					case GetAdditionalInfoId.BitOffset:
						// A process data item's value is reported as starting at bit 0.
						return 0.ToString(CultureInfo.InvariantCulture);

					case GetAdditionalInfoId.IsProcessData:
						return true.ToString(CultureInfo.InvariantCulture);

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
						// The cast assumes every IRecordItem here is a TimeSpanRecordItem; any
						// other type throws InvalidCastException.
						return Convert.ToString(((TimeSpanRecordItem)_parameter).BitOffset, CultureInfo.InvariantCulture);

					case GetAdditionalInfoId.BitLength:
						return 64.ToString(CultureInfo.InvariantCulture);

					case GetAdditionalInfoId.DataType:
						return _parameter.Datatype.ToString();

					default:
						{
							// Fallback chain: the item's own info first, then its parent's info as
							// a record variable or as a record process data item, whichever the
							// parent is.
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
						return Convert.ToString(((TimeSpanArrayElement)_parameter).BitOffset, CultureInfo.InvariantCulture);

					case GetAdditionalInfoId.BitLength:
						return 64.ToString(CultureInfo.InvariantCulture);

					case GetAdditionalInfoId.DataType:
						return _parameter.Datatype.ToString();

					default:
						{
							// Same chain as for record items: the array element first, then its
							// array variable or array process data item parent.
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

			return base.GetAdditionalInfo(infoId);
		}
	}
}
