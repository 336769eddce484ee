/*
 * Presents an array parameter to the UI by answering additional-info queries that name a
 * GetAdditionalInfoId member as a string. A transmitter query is answered first. The remaining
 * answers come in order from the variable-specific switch, then the process-data switch, and
 * finally the ComplexPresenter base, which handles anything not returned earlier. Element-level
 * facts such as bit length and selectable data type come from the presenter at index 0 of
 * SubPresenters. The object given to the constructor is both the base's parameter and the typed
 * _parameter these answers read.
 */
using System;
using System.Globalization;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter;
using static DradeNia.DDInterpreter.BusinessLogic.Resources;
using BasicComponents.BasicDeviceModel.Parameter;
using BasicComponents.BasicDeviceModel.Communication;
using BasicComponents.BasicDeviceModel.Presentation;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Presentation
{
    /// <summary>
    /// Presentation Component representing a structured data type with
    /// fixed number of value elements of identical data types.
    /// </summary>
    internal class ArrayTypePresenter : ComplexPresenter, IMenuItem
    {
        /// <summary> Reference to ArrayType which was passed in on construction. </summary>
        private readonly ArrayType _parameter;
    
        /// <summary>
        /// Returns additional information about a parameter. This information might
        /// be used by a Presenter to build/present this parameter properly. Returns
        /// additionalInfo to a string based query.
        /// </summary>
        /// <param name="infoId">The parameter id.</param>
        /// <returns>Additional information.</returns>
        public override string GetAdditionalInfo(string infoId)
        {
            GetAdditionalInfoId additionalInfoId;
            try
            {
                // Enum.Parse is case-sensitive here. A null id raises ArgumentNullException, which
                // the catch also handles because it derives from ArgumentException, so an unknown
                // or null id is logged and answered with an empty string.
                additionalInfoId = (GetAdditionalInfoId)Enum.Parse(typeof(GetAdditionalInfoId), infoId);
            }
            catch (ArgumentException exp)
            {
                Infrastructure.LoggingService.LogException(exp, GetType().FullName);
                return string.Empty;
            }

            // Answered before any interface checks, so it works for every array and returns an
            // empty string when no transmitter is attached.
            if (additionalInfoId == GetAdditionalInfoId.Transmitter)
            {
                return _parameter.Transmitter == null ? string.Empty : _parameter.Transmitter.CommunicationDataForTransmissionValue;
            }

            // An array can implement IVariable, IProcessDataItem or both. When the IVariable
            // switch breaks without returning, the query still reaches the process-data switch
            // below.
            IVariable dataItem = _parameter as IVariable;
            if (dataItem != null)
            {
                switch(additionalInfoId)
                {
                    case GetAdditionalInfoId.BitLength:
                        // The bit length comes from the presenter at index 0 of SubPresenters,
                        // queried with the same id, so it describes one element rather than the
                        // whole array.
                        return SubPresenters[0].GetAdditionalInfo(infoId);
                    case GetAdditionalInfoId.DataType:
                        return dataItem.Type.Datatype.ToString();
                    case GetAdditionalInfoId.ValueAvailable:
                        return true.ToString(CultureInfo.InvariantCulture);
                    case GetAdditionalInfoId.ItemCount:
                        return _parameter.ArrayElements.Count.ToString(CultureInfo.InvariantCulture);
                    case GetAdditionalInfoId.SubIndexSupport:
                        return _parameter.SubIndexAccessSupported.ToString(CultureInfo.InvariantCulture);
                    case GetAdditionalInfoId.IsSelectable:
                        return true.ToString(CultureInfo.InvariantCulture);
                    case GetAdditionalInfoId.SelectableItemById:
                        // A by-id selection is answered with the data type of that same
                        // sub-presenter.
                        return SubPresenters[0].GetAdditionalInfo(GetAdditionalInfoId.DataType.ToString());
                    default:
                        // Any other id goes to the shared provider. A null or empty result means
                        // it had no answer, so the query continues to the process-data branch and
                        // then to the base.
                        string variableInfo = AdditionalInfoProvider.VariableAdditionalInfo(additionalInfoId, dataItem);
                        if (!string.IsNullOrEmpty(variableInfo))
                        {
                            return variableInfo;
                        }
                        break;
                }
            }

            IProcessDataItem pdItem = _parameter as IProcessDataItem;
            if (pdItem != null)
            {   
                switch(additionalInfoId)
                {
                    // These five ids break out of the switch without returning, which leaves them
                    // to base.GetAdditionalInfo for process-data arrays.
                    case GetAdditionalInfoId.IsStandardCommand:
                        break;
                    case GetAdditionalInfoId.Index:
                        break;
                    case GetAdditionalInfoId.DefaultValue:
                        break;
                    case GetAdditionalInfoId.RecordData:
                        break;
                    case GetAdditionalInfoId.IsSelectable:
                        break;
                    case GetAdditionalInfoId.ValueAvailable:
                        return true.ToString(CultureInfo.InvariantCulture);
                    case GetAdditionalInfoId.IsProcessData:
                        return true.ToString(CultureInfo.InvariantCulture);
                    case GetAdditionalInfoId.DeviceReplicationValueAvailable:
                        return true.ToString(CultureInfo.InvariantCulture);
                    case GetAdditionalInfoId.BitLength:
                        return Convert.ToString(pdItem.ProcessDataBitLength, CultureInfo.InvariantCulture);
                    case GetAdditionalInfoId.AccessRight:
                        return "0";
                    case GetAdditionalInfoId.DataType:
                        // This reads the array's own Datatype, whereas the variable branch reads
                        // dataItem.Type.Datatype.
                        return _parameter.Datatype.ToString();
                    case GetAdditionalInfoId.ItemCount:
                        return _parameter.ArrayElements.Count.ToString(CultureInfo.InvariantCulture);
                    case GetAdditionalInfoId.SubIndexSupport:
                        return _parameter.SubIndexAccessSupported.ToString(CultureInfo.InvariantCulture);
                    case GetAdditionalInfoId.SelectableItemById:
                        return SubPresenters[0].GetAdditionalInfo(GetAdditionalInfoId.DataType.ToString());
                }
            }

            // Reached for ids neither switch returned, including every case that breaks and every
            // default with no provider answer.
            return base.GetAdditionalInfo(infoId);
        }

        /// <summary>
        /// Keeping the ArrayType typed in _parameter gives access to ArrayElements, Transmitter and
        /// SubIndexAccessSupported without casting.
        /// </summary>
        internal ArrayTypePresenter(ArrayType type)
            : base(type)
        {
            _parameter = type;
        }
    }
}
