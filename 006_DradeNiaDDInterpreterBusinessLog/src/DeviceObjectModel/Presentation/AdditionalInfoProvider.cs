/*
 * Maps an additional-info id to a text value for one kind of parameter: arrays, array elements,
 * array process data, records, record items, record process data, numeric presenters and plain
 * variables. The array and record variable methods first ask VariableAdditionalInfo for the shared
 * index, dynamic and data-storage ids, and use their own switch only when that answer is empty.
 * Booleans and numbers are rendered with the invariant culture, so flags read "True" or "False"
 * whatever the UI language. An id that a method does not handle yields an empty string, which
 * callers see as "not applicable". The class is static and keeps no state; each method reads only
 * its arguments.
 */
using System;
using System.Globalization;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter;
using BasicComponents.BasicDeviceModel.Presentation;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Presentation
{
	/// <summary>
	/// Helper class for getting additional info for various parameters and iodd elements.
	/// </summary>
	static class AdditionalInfoProvider
	{
		#region Public Methods

		/// <summary>
		/// Retrieves the additional infos for arrays.
		/// </summary>
		/// <param name="id">The id.</param>
		/// <param name="arrayVariable">The array variable.</param>
		/// <returns>Additional information.</returns>
		public static string ArrayAdditionalInfo(GetAdditionalInfoId id, ArrayVariable arrayVariable)
		{
			// The shared variable ids (VariableIndex, IsDynamic, ExcludeFromDataStorageOptions)
			// are resolved first, and a non-empty answer is returned as is.
			var additionalInfo = VariableAdditionalInfo(id, arrayVariable);
			// An empty result means the id is not one of the shared variable ids, so the lookup
			// falls through to the ids specific to arrays.
			if (!string.IsNullOrEmpty(additionalInfo))
			{
				return additionalInfo;
			}
			switch (id)
			{
				case GetAdditionalInfoId.ParentName:
					return arrayVariable.Name;
				case GetAdditionalInfoId.ParentId:
					return arrayVariable.Id;
				case GetAdditionalInfoId.IsIsdu:
					// Arrays are always reported as non-ISDU, giving the constant "False".
					return false.ToString(CultureInfo.InvariantCulture);
				case GetAdditionalInfoId.SubIndexSupport:
					return arrayVariable.SubIndexAccessSupported.ToString(CultureInfo.InvariantCulture);
				case GetAdditionalInfoId.PrimitiveDatatype:
					return arrayVariable.Datatype.ToString();
				case GetAdditionalInfoId.IsDynamic:
					return arrayVariable.IsDynamic.ToString(CultureInfo.InvariantCulture);
				case GetAdditionalInfoId.CommunicationAttributes:
					// If there is no transmitter, the communication attributes come back empty
					// instead of throwing.
					return arrayVariable.Transmitter != null ? arrayVariable.Transmitter.CommunicationDataForTransmissionValue : string.Empty;
				default:
					return string.Empty;
			}
		}

		/// <summary>
		/// Retrieves the additional infos for array elements.
		/// </summary>
		/// <param name="id">The id.</param>
		/// <param name="arrayElement">The array element.</param>
		/// <returns>Additional information.</returns>
		public static string ArrayElementAdditionalInfo(GetAdditionalInfoId id, IArrayElement arrayElement)
		{
			// Array elements answer only two ids. For example, SubIndex 3 gives "3", and
			// IsSubIndexPresented is always "True".
			switch (id)
			{
				case GetAdditionalInfoId.SubIndexString:
					return arrayElement.SubIndex.ToString(CultureInfo.InvariantCulture);
				case GetAdditionalInfoId.IsSubIndexPresented:
					return true.ToString(CultureInfo.InvariantCulture);
				default:
					return string.Empty;
			}
		}

		/// <summary>
		/// Retrieves the additional infos for array process data.
		/// </summary>
		/// <param name="id">The id.</param>
		/// <param name="arrayVariable">The array variables.</param>
		/// <returns>Additional information.</returns>
		public static string ArrayProcessDataAdditionalInfo(GetAdditionalInfoId id, ArrayProcessDataItem arrayVariable)
		{
			// Process-data arrays skip VariableAdditionalInfo, so index, dynamic and data-storage
			// ids give empty strings here. Unlike ArrayAdditionalInfo, this method reports the
			// item as a simple variable.
			switch (id)
			{
				case GetAdditionalInfoId.ParentName:
					return arrayVariable.Name;
				case GetAdditionalInfoId.ParentId:
					return arrayVariable.Id;
				case GetAdditionalInfoId.IsIsdu:
					return false.ToString(CultureInfo.InvariantCulture);
				case GetAdditionalInfoId.IsSimpleVariable:
					return true.ToString(CultureInfo.InvariantCulture);
				case GetAdditionalInfoId.SubIndexSupport:
					return arrayVariable.SubIndexAccessSupported.ToString(CultureInfo.InvariantCulture);
				case GetAdditionalInfoId.PrimitiveDatatype:
					return arrayVariable.Datatype.ToString();
				case GetAdditionalInfoId.CommunicationAttributes:
					return arrayVariable.Transmitter != null ? arrayVariable.Transmitter.CommunicationDataForTransmissionValue : string.Empty;
				default:
					return string.Empty;
			}
		}

		/// <summary>
		/// Retrieves the additional infos for records.
		/// </summary>
		/// <param name="id">The id.</param>
		/// <param name="recordVariable">The record variable.</param>
		/// <returns>Additional information.</returns>
		public static string RecordAdditionalInfo(GetAdditionalInfoId id, RecordVariable recordVariable)
		{
			// The precedence is the same as in ArrayAdditionalInfo: shared variable ids first,
			// then the ids specific to records.
			var additionalInfo = VariableAdditionalInfo(id, recordVariable);
			if (!string.IsNullOrEmpty(additionalInfo))
			{
				return additionalInfo;
			}
			switch (id)
			{
				case GetAdditionalInfoId.SubIndexSupport:
					return recordVariable.SubIndexAccessSupported.ToString(CultureInfo.InvariantCulture);
				case GetAdditionalInfoId.BitLength:
					// Only the record methods answer BitLength. For example, a 16-bit record
					// yields "16".
					return recordVariable.BitLength.ToString(CultureInfo.InvariantCulture);
				case GetAdditionalInfoId.PrimitiveDatatype:
					return recordVariable.Datatype.ToString();
				case GetAdditionalInfoId.ParentName:
					return recordVariable.Name;
				case GetAdditionalInfoId.ParentId:
					return recordVariable.Id;
				case GetAdditionalInfoId.IsIsdu:
					return false.ToString(CultureInfo.InvariantCulture);
				case GetAdditionalInfoId.IsDynamic:
					return recordVariable.IsDynamic.ToString(CultureInfo.InvariantCulture);
				case GetAdditionalInfoId.CommunicationAttributes:
					return recordVariable.Transmitter != null ? recordVariable.Transmitter.CommunicationDataForTransmissionValue : string.Empty;
				default:
					return string.Empty;
			}
		}

		/// <summary>
		/// Retrieves the additional infos for record items.
		/// </summary>
		/// <param name="id">The id.</param>
		/// <param name="recordItem">The record item.</param>
		/// <returns>Additional information.</returns>
		public static string RecordItemAdditionalInfo(GetAdditionalInfoId id, IRecordItem recordItem)
		{
			// Record items flag IsIndexPresented, while array elements flag IsSubIndexPresented.
			// Each id is answered only for its own element kind.
			switch (id)
			{
				case GetAdditionalInfoId.SubIndexString:
					return Convert.ToString(recordItem.SubIndex, CultureInfo.InvariantCulture);
				case GetAdditionalInfoId.IsIndexPresented:
					return true.ToString(CultureInfo.InvariantCulture);
				default:
					return string.Empty;
			}
		}

		/// <summary>
		/// Retrieves the additional infos for record process data.
		/// </summary>
		/// <param name="id">The id.</param>
		/// <param name="recordProcessData">The record process data.</param>
		/// <returns>Additional information.</returns>
		public static string RecordProcessDataAdditionalInfo(GetAdditionalInfoId id, RecordProcessDataItem recordProcessData)
		{
			// This mirrors ArrayProcessDataAdditionalInfo and adds BitLength. The shared variable
			// ids are not consulted, so they give empty strings.
			switch (id)
			{
				case GetAdditionalInfoId.SubIndexSupport:
					return recordProcessData.SubIndexAccessSupported.ToString(CultureInfo.InvariantCulture);
				case GetAdditionalInfoId.BitLength:
					return recordProcessData.BitLength.ToString(CultureInfo.InvariantCulture);
				case GetAdditionalInfoId.PrimitiveDatatype:
					return recordProcessData.Datatype.ToString();
				case GetAdditionalInfoId.ParentName:
					return recordProcessData.Name;
				case GetAdditionalInfoId.ParentId:
					return recordProcessData.Id;
				case GetAdditionalInfoId.IsIsdu:
					return false.ToString(CultureInfo.InvariantCulture);
				case GetAdditionalInfoId.IsSimpleVariable:
					return true.ToString(CultureInfo.InvariantCulture);
				case GetAdditionalInfoId.CommunicationAttributes:
					return recordProcessData.Transmitter.CommunicationDataForTransmissionValue;
				default:
					return string.Empty;
			}
		}

		/// <summary>
		/// Retrieves the additional info from the value transformer.
		/// </summary>
		/// <param name="id">The id.</param>
		/// <param name="presenter">The presenter.</param>
		/// <returns>Additional information.</returns>
		public static string ValueTransformerAdditionalInfo(GetAdditionalInfoId id, NumericPresenter presenter)
		{
			// IsScaled is "True" whenever any value transformer is attached. The offset and
			// scaling factor are given only when that transformer is a LinearTransformer.
			switch (id)
			{
				case GetAdditionalInfoId.IsScaled:
					return (presenter.ValueTransformer != null).ToString(CultureInfo.InvariantCulture);
				case GetAdditionalInfoId.LinearTransformerOffset:
					// The `as` cast yields null both for no transformer and for a non-linear one,
					// and either case gives an empty string.
					var transformer = presenter.ValueTransformer as LinearTransformer;
					return transformer == null ? string.Empty : transformer.Offset.ToString(CultureInfo.InvariantCulture);
				case GetAdditionalInfoId.LinearTransformerScalingFactor:
					// This reuses the transformer local declared in the previous case, because all
					// sections of one switch share a single scope.
					transformer = presenter.ValueTransformer as LinearTransformer;
					return transformer == null ? string.Empty : transformer.ScalingFactor.ToString(CultureInfo.InvariantCulture);
				case GetAdditionalInfoId.NumberFormat:
					return presenter.NumberSystem.ToString();
				case GetAdditionalInfoId.Unit:
					// The unit code and the unit name are joined directly, with no separator
					// between them.
					return presenter.UnitCode + presenter.GetUnitName(true);
				default:
					return string.Empty;
			}
		}
		/// <summary>
		/// Retrieves the additional infos for a variable.
		/// </summary>
		/// <param name="id">The id.</param>
		/// <param name="variable">The variable.</param>
		/// <returns>Additional information.</returns>
		public static string VariableAdditionalInfo(GetAdditionalInfoId id, IVariable variable)
		{
			// The id is checked against the three variable-level ids shared by the array and
			// record methods. Any other id returns empty, which tells those callers to try their
			// own cases.
			switch (id)
			{
				case GetAdditionalInfoId.VariableIndex:
					return variable.Index.ToString(CultureInfo.InvariantCulture);
				case GetAdditionalInfoId.IsDynamic:
					return variable.IsDynamic.ToString(CultureInfo.InvariantCulture);
				case GetAdditionalInfoId.ExcludeFromDataStorageOptions:
					// The cast to int writes the numeric value rather than a name, so an
					// underlying value of 2 becomes "2".
					return ((int)variable.IsExcludedFromDataStorage).ToString(CultureInfo.InvariantCulture);
				default:
					return string.Empty;
			}
		}
		#endregion
	}
}
