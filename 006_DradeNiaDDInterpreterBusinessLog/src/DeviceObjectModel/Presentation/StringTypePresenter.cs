using System;
using System.Globalization;

using BasicComponents.BasicDeviceModel.Parameter;
using BasicComponents.BasicDeviceModel.Presentation;

using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Presentation
{
	/// <summary>
	/// Defines the presenter to visualize the information of a <see cref="StringType"/> parameter.
	/// </summary>
	internal class StringTypePresenter : StringPresenter, IMenuItem
	{
		#region Members

		/// <summary>
		/// Defines the parameter to be presented
		/// </summary>
		private readonly StringType _parameter;

		#endregion

		#region Ctor

		/// <summary>
		/// Initializes a new instance of the <see cref="StringTypePresenter"/> class.
		/// </summary>
		/// <param name="type">The parameter to be presented.</param>
		public StringTypePresenter(StringType type) : base(type)
		{
			_parameter = type;
		}

		#endregion

		#region Overriden Methods

		/// <summary>
		/// Gets specific additional information input for the StringType.
		/// </summary>
		/// <param name="infoId">An id for the information input that should be provided.</param>
		/// <returns>The demanded additional info as string.</returns>
		public override string GetAdditionalInfo(string infoId)
		{
			GetAdditionalInfoId eInfo;
			try
			{
				// Enum.Parse also accepts numeric strings; unparsable ids are logged and answered
				// with an empty string.
				eInfo = (GetAdditionalInfoId)Enum.Parse(typeof(GetAdditionalInfoId), infoId);
			}
			catch (ArgumentException ex)
			{
				Infrastructure.LoggingService.LogException(ex, GetType().FullName);
				return string.Empty;
			}

			// common for all variables
			if (eInfo == GetAdditionalInfoId.CommunicationDataForTransmission)
			{
				return _parameter.Transmitter != null ? _parameter.Transmitter.CommunicationDataForTransmissionValue : string.Empty;
			}

			IVariable variable = _parameter as IVariable;
			if (variable != null)
			{
				switch (eInfo)
				{
					// available since: V1.0
					case GetAdditionalInfoId.DefaultValue:
						// String variables always report an empty default value here.
						return string.Empty;

					// available since: V1.0
					case GetAdditionalInfoId.StringLength:
						return _parameter.Length.ToString(System.Globalization.CultureInfo.InvariantCulture);

					// available since: V1.0
					case GetAdditionalInfoId.IODDvarTypeDataType:
						return variable.Type.Datatype.ToString();

					// available since: V1.0
					case GetAdditionalInfoId.IsParameterValue:
						return true.ToString(System.Globalization.CultureInfo.InvariantCulture);

					default:
						// An empty answer counts as "not handled", so the lookup goes on to the
						// process-data, record-item and array-element checks.
						string info = AdditionalInfoProvider.VariableAdditionalInfo(eInfo, variable);
						if (!string.IsNullOrEmpty(info))
						{
							return info;
						}
						break;
				}
			}

			IProcessDataItem processDataItem = _parameter as IProcessDataItem;
			if (processDataItem != null)
			{
				// Cases that return in the variable switch above are never reached here for a
				// parameter that is both a variable and a process-data item.
				switch (eInfo)
				{
					// available since: V1.0
					case GetAdditionalInfoId.IsConditional: // falls through intended
					case GetAdditionalInfoId.IsDerived: // falls through intended
						// intended breaks
						break;

					// available since: V1.0
					case GetAdditionalInfoId.IsReadOnly:
						// intended breaks
						break;

					// available since: V1.0
					case GetAdditionalInfoId.ProcessDataBitLength:
						return Convert.ToString(processDataItem.ProcessDataBitLength, CultureInfo.InvariantCulture);

					// available since: V1.0
					case GetAdditionalInfoId.PDInLengthForRecordItem:
						return "0";

					// available since: V1.0
					case GetAdditionalInfoId.SubIndexAccessSupportedForRecordItem:
						return true.ToString(CultureInfo.InvariantCulture);

					// available since: V1.0
					case GetAdditionalInfoId.IODDvarTypeDataType:
						return _parameter.Datatype.ToString();
				}
			}

			IRecordItem recordItem = _parameter as IRecordItem;
			if (recordItem != null)
			{
				switch (eInfo)
				{
					// available since: V1.0
					case GetAdditionalInfoId.RecordItemBitOffset:
						// Dualstringrule RECORDWRAPPER: get the bitOffset
						return Convert.ToString(((StringRecordItem)_parameter).BitOffset, CultureInfo.InvariantCulture);

						// available since: V1.1
					case GetAdditionalInfoId.RecordItemBitLength:
						// Length counts bytes; for example 16 bytes give a bit length of 128.
						return Convert.ToString(_parameter.Length * 8, CultureInfo.InvariantCulture);

						// available since: V1.0
					case GetAdditionalInfoId.IODDvarTypeDataType:
						return _parameter.Datatype.ToString();

					// available since: V1.1
					case GetAdditionalInfoId.StringLength:
						return _parameter.Length.ToString(System.Globalization.CultureInfo.InvariantCulture);

					default:
						// Lookup order: the item itself, then a record-variable parent, then a
						// record-process-data parent; the first answer that is not empty wins.
						string info = AdditionalInfoProvider.RecordItemAdditionalInfo(eInfo, recordItem);
						RecordVariable recordVariable = recordItem.Parent as RecordVariable;
						if (recordVariable != null && string.IsNullOrEmpty(info))
						{
							info = AdditionalInfoProvider.RecordAdditionalInfo(eInfo, recordVariable);
						}
						RecordProcessDataItem recordProcessDataItem = recordItem.Parent as RecordProcessDataItem;
						if (recordProcessDataItem != null && string.IsNullOrEmpty(info))
						{
							info = AdditionalInfoProvider.RecordProcessDataAdditionalInfo(eInfo, recordProcessDataItem);
						}
						if (!string.IsNullOrEmpty(info))
						{
							return info;
						}
						break;
				}
			}

			IArrayElement arrayElement = _parameter as IArrayElement;
			if (arrayElement != null)
			{
				switch (eInfo)
				{
						// available since: V1.0
					case GetAdditionalInfoId.ArrayElementBitOffset:
						// Dualstringrule RECORDWRAPPER: get the bitOffset
						return Convert.ToString(((StringArrayElement)_parameter).BitOffset, CultureInfo.InvariantCulture);

						// available since: V1.1
					case GetAdditionalInfoId.ArrayElementBitLength:
						return Convert.ToString(_parameter.Length * 8, CultureInfo.InvariantCulture);

						// available since: V1.0
					case GetAdditionalInfoId.IODDvarTypeDataType:
						return _parameter.Datatype.ToString();

					default:
						// Same fallback order as for record items, using the array parents.
						string info = AdditionalInfoProvider.ArrayElementAdditionalInfo(eInfo, arrayElement);
						ArrayVariable arrayVariable = arrayElement.Parent as ArrayVariable;
						if (arrayVariable != null && string.IsNullOrEmpty(info))
						{
							info = AdditionalInfoProvider.ArrayAdditionalInfo(eInfo, arrayVariable);
						}
						ArrayProcessDataItem arrayProcessDataItem = arrayElement.Parent as ArrayProcessDataItem;
						if (arrayProcessDataItem != null && string.IsNullOrEmpty(info))
						{
							info = AdditionalInfoProvider.ArrayProcessDataAdditionalInfo(eInfo, arrayProcessDataItem);
						}
						if (!string.IsNullOrEmpty(info))
						{
							return info;
						}
						break;
				}
			}

			// Reached for every id not answered by any of the checks above.
			return base.GetAdditionalInfo(infoId);
		}

		#endregion
	}
}
