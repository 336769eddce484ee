using System;
using System.Globalization;

using BasicComponents.BasicDeviceModel.Parameter;
using BasicComponents.BasicDeviceModel.Presentation;

using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Presentation
{
	/// <summary>
	/// Defines the presenter to visualize the information of a <see cref="RecordType"/> parameter.
	/// </summary>
	internal class RecordTypePresenter : ComplexPresenter, IMenuItem
	{
		#region Members

		/// <summary>
		/// Defines the parameter to be presented
		/// </summary>
		private readonly RecordType _parameter;

		#endregion

		#region Overriden Methods

		/// <summary>
		/// Gets specific additional information input for the Record Type.
		/// </summary>
		/// <param name="infoId">An id for the information input that should be provided.</param>
		/// <returns>The demanded additional info as string. If the id can't be parsed an empty string will be returned,
		/// if the demanded information is not part of the RecordType the base implementation is used.</returns>
		public override string GetAdditionalInfo(string infoId)
		{
			GetAdditionalInfoId eInfo;
			try
			{
				// Enum.Parse is case-sensitive here and also accepts numeric strings, so "5"
				// parses even when it names no defined member; only a name or number it cannot
				// parse lands in the catch below.
				eInfo = (GetAdditionalInfoId)Enum.Parse(typeof(GetAdditionalInfoId), infoId);
			}
			catch (ArgumentException ex)
			{
				Infrastructure.LoggingService.LogException(ex, GetType().FullName);
				// An unknown id is logged and answered with an empty string, not passed to the
				// base class, so callers cannot tell it from a known id with no value.
				return string.Empty;
			}

			// common for all variables
			if (eInfo == GetAdditionalInfoId.CommunicationDataForTransmission)
			{
				// This id is answered before any type test, so it works for every record, with or
				// without a transmitter.
				return _parameter.Transmitter != null ? _parameter.Transmitter.CommunicationDataForTransmissionValue : string.Empty;
			}

			IVariable variable = _parameter as IVariable;
			if (variable != null)
			{
				// Cases that return here win over the process-data switch below; for example
				// IsParameterValue and RecordItemCount never reach the second switch when the
				// record is also a variable.
				switch (eInfo)
				{
					// available since: V1.0
					case GetAdditionalInfoId.BitLength:
						return _parameter.BitLength.ToString(System.Globalization.CultureInfo.InvariantCulture);

					// available since: V1.0
					case GetAdditionalInfoId.IODDvarTypeDataType:
						return variable.Type.Datatype.ToString();

					// available since: V1.0
					case GetAdditionalInfoId.IsParameterValue:
						return true.ToString(System.Globalization.CultureInfo.InvariantCulture);

					// available since: V1.0
					case GetAdditionalInfoId.ItemCount:
						// A null item list is reported as "0" rather than failing.
						return _parameter.RecordItems == null ? "0" : _parameter.RecordItems.Count.ToString(System.Globalization.CultureInfo.InvariantCulture);

					// available since: V1.0
					case GetAdditionalInfoId.SubIndexSupport:
						return _parameter.SubIndexAccessSupported.ToString(System.Globalization.CultureInfo.InvariantCulture);
					// available since: V1.0
					case GetAdditionalInfoId.SubIndex:
						return true.ToString(System.Globalization.CultureInfo.InvariantCulture);

					default:
						// An empty answer from the shared provider is treated as "not handled", so
						// the lookup goes on to the process-data checks and then the base class.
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
				// The cases that only break pass the id on to the base class instead of answering
				// it here.
				switch (eInfo)
				{
					// available since: V1.0
					case GetAdditionalInfoId.IsConditional: // falls through intended
					case GetAdditionalInfoId.IsDerived: // falls through intended
						// intended breaks
						break;

					// available since: V1.1
					case GetAdditionalInfoId.IsRestricted: // falls through intended
					case GetAdditionalInfoId.HasFixedLengthRestriction: // falls through intended
						// intended breaks
						break;

					// available since: V1.0
					case GetAdditionalInfoId.IsReadOnly:
						// intended breaks
						break;
					// available since: V1.0
					case GetAdditionalInfoId.IsParameterValue:
						return true.ToString(CultureInfo.InvariantCulture);
					// available since: V1.0
					case GetAdditionalInfoId.SubIndexAccessSupportedForRecordItem:
						return true.ToString(CultureInfo.InvariantCulture);
					// available since: V1.0
					case GetAdditionalInfoId.SubIndex:
						return true.ToString(CultureInfo.InvariantCulture);
					// available since: V1.0
					case GetAdditionalInfoId.ProcessDataBitLength:
						return Convert.ToString(processDataItem.ProcessDataBitLength, CultureInfo.InvariantCulture);
					// available since: V1.0
					case GetAdditionalInfoId.PDInLengthForRecordItem:
						return "0";
					// available since: V1.0
					case GetAdditionalInfoId.IODDvarTypeDataType:
						return _parameter.Datatype.ToString();
					// available since: V1.0
					case GetAdditionalInfoId.ItemCount:
						return _parameter.RecordItems == null ? "0" : _parameter.RecordItems.Count.ToString(CultureInfo.InvariantCulture);
					// available since: V1.0
					case GetAdditionalInfoId.SubIndexSupport:
						return _parameter.SubIndexAccessSupported.ToString(CultureInfo.InvariantCulture);
				}
			}

			// Reached for every id not answered above, including ids handled by neither switch.
			return base.GetAdditionalInfo(infoId);
		}

		#endregion

		#region Ctor

		/// <summary>
		/// Initializes a new instance of the <see cref="RecordTypePresenter"/> class.
		/// </summary>
		/// <param name="type">The parameter to be presented.</param>
		internal RecordTypePresenter(RecordType type) : base(type)
		{
			_parameter = type;
		}

		#endregion
	}
}
