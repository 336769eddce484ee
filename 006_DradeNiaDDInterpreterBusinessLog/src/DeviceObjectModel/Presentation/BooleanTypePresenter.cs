/*
 * Answers additional-info queries for a boolean device parameter. It parses the requested id, then
 * tries, in a fixed order, the transmitter, variable, process-data, record-item and array-element
 * views of the wrapped parameter. Each view can answer directly or defer to
 * AdditionalInfoProvider. A view that produces nothing lets the query fall to the next view, and
 * when none answers, the base BooleanPresenter handles it. The parameter is kept typed as
 * BooleanType so the interface checks and bit details (fixed 1-bit lengths, offsets from record
 * items and array elements) are reachable.
 */
using BasicComponents.BasicDeviceModel.Presentation;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter;
using BooleanDT = System.Boolean;
using System;
using System.Globalization;
using BasicComponents.BasicDeviceModel.Parameter;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Presentation
{
    // internal class for presenting DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter.BooleanType
    // Necessary for getting AdditionalInfo (DataType, BitOffset, BitLength) 
    internal class BooleanTypePresenter : BooleanPresenter, IMenuItem
    {
        /// <summary>
        /// Same object passed to the base constructor, kept with its concrete type so
        /// GetAdditionalInfo can test which interfaces it also implements.
        /// </summary>
        protected readonly BooleanType Parameter;

        public BooleanTypePresenter(BooleanType type, BooleanDisplayFormat displayFormat)
            : base(type, displayFormat)
        {
            this.Parameter = type;
        }

        /// <summary>
        /// Returns an empty string for an id that Enum.Parse rejects. Otherwise it returns the
        /// first non-empty answer from the views below, else the base result.
        /// </summary>
        public override string GetAdditionalInfo(string infoId)
        {
            GetAdditionalInfoId id;
            try
            {
                // Enum.Parse matches member names case-sensitively; a null id also lands in the
                // catch because ArgumentNullException derives from ArgumentException.
                id = (GetAdditionalInfoId)Enum.Parse(typeof(GetAdditionalInfoId), infoId);
            }
            catch (ArgumentException ex)
            {
                Infrastructure.LoggingService.LogException(ex, GetType().FullName);
                return string.Empty;
            }

            // The transmitter id is answered before any type checks, so it never reaches the base
            // class; without a transmitter it is an empty string.
            if (id == GetAdditionalInfoId.TransmitterId)
            {
                return Parameter.Transmitter != null ? Parameter.Transmitter.CommunicationDataForTransmissionValue : string.Empty;
            }
            // A boolean variable reports a 1-bit length, its declared datatype and "True" for the
            // DCP flag. Other ids go to the provider, and an empty provider answer moves on to the
            // following checks instead of returning.
            var v = Parameter as IVariable;
            if (v != null)
            {
                switch (id)
                {
                    case GetAdditionalInfoId.BitLength:
                        return "1";
                    case GetAdditionalInfoId.VariableDataTypeTxt:
                        return v.Type.Datatype.ToString();
                    case GetAdditionalInfoId.VariableDcpTxt:
                        return BooleanDT.TrueString;
                    default:
                        var variableAdditionalInfo = AdditionalInfoProvider.VariableAdditionalInfo(id, v);
                        if (!String.IsNullOrEmpty(variableAdditionalInfo))
                        {
                            return variableAdditionalInfo;
                        }
                        break;
                }
            }

            // Process-data booleans take their bit length from ProcessDataBitLength rather than a
            // fixed 1 and report bit offset 0. Ids not listed here fall through with no provider
            // lookup.
            var p = Parameter as IProcessDataItem;
            if (p != null)
            {
                switch (id)
                {
                    case GetAdditionalInfoId.BitLength:
                        return Convert.ToString(p.ProcessDataBitLength, CultureInfo.InvariantCulture);
                    case GetAdditionalInfoId.BitOffset:
                        return "0";
                    case GetAdditionalInfoId.VariableDataTypeTxt:
                        return Parameter.Datatype.ToString();
                    case GetAdditionalInfoId.ProcessDataTxt:
                        return BooleanDT.TrueString;
                }
            }

            // A record item answers from its own provider entry first, then from its parent record
            // variable, then from a parent record process-data item, stopping at the first
            // non-empty string. For example, an id known only to the parent RecordVariable is
            // answered by RecordAdditionalInfo.
            var r = Parameter as IRecordItem;
            if (r != null)
            {
                switch (id)
                {
                    case GetAdditionalInfoId.BitOffset:
                        // The offset is read from the concrete BooleanRecordItem type, which
                        // carries the bit position inside the record.
                        return Convert.ToString(((BooleanRecordItem)Parameter).BitOffset, CultureInfo.InvariantCulture);
                    case GetAdditionalInfoId.BitLength:
                        return "1";
                    case GetAdditionalInfoId.VariableDataTypeTxt:
                        return Parameter.Datatype.ToString();
                    default:
                        var itemAdditionalInfo = AdditionalInfoProvider.RecordItemAdditionalInfo(id, r);
                        var variable = r.Parent as RecordVariable;
                        if (variable != null && String.IsNullOrEmpty(itemAdditionalInfo))
                        {
                            itemAdditionalInfo = AdditionalInfoProvider.RecordAdditionalInfo(id, variable);
                        }
                        var pd = r.Parent as RecordProcessDataItem;
                        if (pd != null && String.IsNullOrEmpty(itemAdditionalInfo))
                        {
                            itemAdditionalInfo = AdditionalInfoProvider.RecordProcessDataAdditionalInfo(id, pd);
                        }
                        if (!String.IsNullOrEmpty(itemAdditionalInfo))
                        {
                            return itemAdditionalInfo;
                        }
                        break;
                }
            }

            // Array elements follow the same three-step fallback as record items, using the
            // element, its parent ArrayVariable and its parent ArrayProcessDataItem in turn.
            var arrayElement = Parameter as IArrayElement;
            if (arrayElement != null)
            {
                switch (id)
                {
                    case GetAdditionalInfoId.BitOffset:
                        return Convert.ToString(((BooleanArrayElement)Parameter).BitOffset, CultureInfo.InvariantCulture);
                    case GetAdditionalInfoId.BitLength:
                        return "1";
                    case GetAdditionalInfoId.VariableDataTypeTxt:
                        return Parameter.Datatype.ToString();
                    default:
                        var itemAdditionalInfo = AdditionalInfoProvider.ArrayElementAdditionalInfo(id, arrayElement);
                        var variable = arrayElement.Parent as ArrayVariable;
                        if (variable != null && String.IsNullOrEmpty(itemAdditionalInfo))
                        {
                            itemAdditionalInfo = AdditionalInfoProvider.ArrayAdditionalInfo(id, variable);
                        }
                        var pd = arrayElement.Parent as ArrayProcessDataItem;
                        if (pd != null && String.IsNullOrEmpty(itemAdditionalInfo))
                        {
                            itemAdditionalInfo = AdditionalInfoProvider.ArrayProcessDataAdditionalInfo(id, pd);
                        }
                        if (!String.IsNullOrEmpty(itemAdditionalInfo))
                        {
                            return itemAdditionalInfo;
                        }
                        break;
                }
            }
            // Reached when no branch returned, including every case where a provider gave an empty
            // string.
            return base.GetAdditionalInfo(infoId);
        }
    }
}
