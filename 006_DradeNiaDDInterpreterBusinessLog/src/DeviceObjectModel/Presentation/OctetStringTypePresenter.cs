using System;
using System.Globalization;

using BasicComponents.BasicDeviceModel.Communication;
using BasicComponents.BasicDeviceModel.Parameter;
using BasicComponents.BasicDeviceModel.Presentation;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter;


namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Presentation
{
    /// <summary>
    /// Actual presenter for the specified type.
    /// </summary>
    internal class OctetStringTypePresenter : BinaryDataPresenter, IMenuItem
    {
        #region construction and initialization
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="type">The type to be presented.</param>
        public OctetStringTypePresenter(OctetStringType type) : base(type)
        {
            // Kept typed so Length, Transmitter and Datatype are reachable without casts.
            _parameter = type;
        }
        #endregion

        #region members
        private readonly OctetStringType _parameter;
        #endregion

        #region public methods
        /// <summary>
        /// Returns additional information upon demand with the given <paramref name="infoId"/> 
        /// as in the value type specific enumeration as a string.
        /// </summary>
        /// <param name="infoId"></param>
        /// <returns></returns>
        public override string GetAdditionalInfo(string infoId)
        {
            // get enum object
            GetAdditionalInfoId id;
            try
            {
                // Unknown id names are logged and answered with an empty string instead of
                // reaching the base class.
                id = (GetAdditionalInfoId)Enum.Parse(typeof(GetAdditionalInfoId), infoId);
            }
            catch (ArgumentException ex)
            {
                Infrastructure.LoggingService.LogException(ex, this.GetType().FullName);
                return string.Empty;
            }

            // handle additional information provided by SinglePresenter and BaseTypePresenter
            if (id == GetAdditionalInfoId.CommunicationDataForTransmission)
            {
                 // No transmitter means nothing to send, so the answer is empty.
                 if (_parameter.Transmitter != null) 
                 {
                    return _parameter.Transmitter.CommunicationDataForTransmissionValue;
                 }
                 else
                 {
                    return string.Empty;
                 }
            }
            else
            {

                // variable, process data item, record item and array element interfaces provide 
                // attributes that can be used by presenters providing additional information
                #region Variable, process data item, record item and array element

                var variableParameter = _parameter as IVariable;	// variable
                // Unlike the numeric presenters, no value transformer is consulted for byte
                // strings.
                if (variableParameter != null)
                {
                    switch (id)
                    {
                        case GetAdditionalInfoId.BitLength: // returns the bit length of the IO-Link datatype
                            // A standalone variable reports no bit length; its size is given as a
                            // byte count through ByteLength instead.
                            return string.Empty;

                        case GetAdditionalInfoId.ByteLength:// returns the length of the octetstring
                            // Length counts bytes, as the bit length below multiplies it by eight.
                            return _parameter.Length.ToString(CultureInfo.InvariantCulture);

                        case GetAdditionalInfoId.DataType: // returns the IO-Link data type name
                            return variableParameter.Type.Datatype.ToString();

                        case GetAdditionalInfoId.IsIndirectAddressingTarget:
                            return true.ToString(CultureInfo.InvariantCulture);

                        default:
                            // handle additional information supported by variables
                           string strVal = AdditionalInfoProvider.VariableAdditionalInfo(id, variableParameter);
                            if (!string.IsNullOrEmpty(strVal))
                            {
                                return strVal;
                            }
                            // An empty answer falls through to the process data, record and array
                            // checks.
                            break;
                    }
                }

                var variableProcessDataParameter = _parameter as IProcessDataItem; // process data item
                if (variableProcessDataParameter != null)
                {
                    // No default: other ids continue to the record and array checks.
                    switch (id)
                    {
                        case GetAdditionalInfoId.BitLength:	// returns the bit length of the IO-Link datatype
                            return Convert.ToString(variableProcessDataParameter.ProcessDataBitLength, CultureInfo.InvariantCulture);

                        case GetAdditionalInfoId.BitOffset: // returns bit offset of the value in the frame
                            // A standalone process data item always begins at bit zero of its
                            // frame.
                            return "0";

                        case GetAdditionalInfoId.DataType:  // returns the IO-Link datatyp
                            return _parameter.Datatype.ToString();

                        case GetAdditionalInfoId.IsProcessData:
                            return true.ToString(CultureInfo.InvariantCulture);
                    }
                }

                var recordItemParameter = _parameter as IRecordItem; // record item
                if (recordItemParameter != null)
                {
                    switch (id)
                    {

                        case GetAdditionalInfoId.BitOffset:
                            // The cast assumes every record item of this type is an
                            // OctetStringRecordItem; another IRecordItem would throw
                            // InvalidCastException.
                            return Convert.ToString(((OctetStringRecordItem)_parameter).BitOffset, CultureInfo.InvariantCulture);

                        case GetAdditionalInfoId.BitLength: // returns the bit length of the IO-Link datatype
                            // Bits are eight times the byte count, so a 4-byte string reports 32.
                            return Convert.ToString(_parameter.Length * 8, CultureInfo.InvariantCulture);
                        
                        case GetAdditionalInfoId.DataType: // returns the IO-Link data type name
                            return _parameter.Datatype.ToString();

                        case GetAdditionalInfoId.ByteLength:// returns the length of the octetstring
                            return _parameter.Length.ToString(CultureInfo.InvariantCulture);

                        default:
                            // The item is asked first, then its parent record or process data
                            // record, each only while no answer has been found.
                            string strVal = AdditionalInfoProvider.RecordItemAdditionalInfo(id, recordItemParameter);

                            // handle additional information supported by records
                            var record = recordItemParameter.Parent as RecordVariable;
                            if ((record != null) && string.IsNullOrEmpty(strVal))
                            {
                                strVal = AdditionalInfoProvider.RecordAdditionalInfo(id, record);
                            }

                            // handle additional information supported by processdata records
                            var processDataRecord = recordItemParameter.Parent as RecordProcessDataItem;
                            if ((processDataRecord != null) && string.IsNullOrEmpty(strVal))
                            {
                                strVal = AdditionalInfoProvider.RecordProcessDataAdditionalInfo(id, processDataRecord);
                            }

                            if (!string.IsNullOrEmpty(strVal))
                            {
                                return strVal;
                            }
                            break;
                    }
                }

                var arrayElement = _parameter as IArrayElement; // array element
                if (arrayElement != null)
                {
                    switch (id)
                    {
                        case GetAdditionalInfoId.BitOffset:
                            // The cast assumes every array element of this type is an
                            // OctetStringArrayElement.
                            return Convert.ToString(((OctetStringArrayElement)_parameter).BitOffset, CultureInfo.InvariantCulture);

                        case GetAdditionalInfoId.BitLength: // returns the bit length of the IO-Link datatype
                            // Same conversion as for record items: a 6-byte element reports 48
                            // bits.
                            return Convert.ToString(_parameter.Length * 8, CultureInfo.InvariantCulture);

                        case GetAdditionalInfoId.DataType: // returns the IO-Link data type name
                            return _parameter.Datatype.ToString();

                        default:
                            // handle additional information supported by array elements
                            string strVal = AdditionalInfoProvider.ArrayElementAdditionalInfo(id, arrayElement);

                            // handle additional information supported by arrays
                            var array = arrayElement.Parent as ArrayVariable;
                            if ((array != null) && string.IsNullOrEmpty(strVal))
                            {
                                strVal = AdditionalInfoProvider.ArrayAdditionalInfo(id, array);
                            }

                            // handle additional information supported by processdata arrays
                            var processDataArray = arrayElement.Parent as ArrayProcessDataItem;
                            if ((processDataArray != null) && string.IsNullOrEmpty(strVal))
                            {
                                strVal = AdditionalInfoProvider.ArrayProcessDataAdditionalInfo(id, processDataArray);
                            }

                            if (!string.IsNullOrEmpty(strVal))
                            {
                                return strVal;
                            }
                            break;
                    }
                }
                #endregion

            }

            // by default call base class using infoid as string
            return base.GetAdditionalInfo(infoId);

        }
        #endregion
    }
}
