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
    internal class FloatTypePresenter : SinglePresenter, IMenuItem
    {
        #region Construction and initialization

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="type">The type to be presented.</param>
        public FloatTypePresenter(FloatType type) : base(type)
        {
            // The typed field keeps the FloatType so the lookups below can reach Value,
            // Transmitter and Datatype without casting the base presenter's object.
            Parameter = type;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Underlying parameter object.
        /// </summary>
        protected readonly FloatType Parameter;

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
                // Enum.Parse is case-sensitive here and throws ArgumentException for a null-free
                // name that matches no member; an unknown id is logged and answered with an empty
                // string instead of reaching the base class.
                id = (GetAdditionalInfoId)Enum.Parse(typeof(GetAdditionalInfoId), infoId);
            }
            catch (ArgumentException ex)
            {
                Infrastructure.LoggingService.LogException(ex, this.GetType().FullName);
                return string.Empty;
            }

			// handle additional information provided by SinglePresenter and BaseTypePresenter
        switch (id)
        {
            case GetAdditionalInfoId.CommunicationDataForTransmission:
                // With no transmitter attached there is nothing to send, so an empty string is the
                // answer rather than a null reference.
                if (Parameter.Transmitter != null) 
                {
                    return Parameter.Transmitter.CommunicationDataForTransmissionValue;
                }
                else
                {
                    return string.Empty;
                }
            
            case GetAdditionalInfoId.MaximumValue:
                // MaximumValue is answered from the range limit, formatted with the same flags as
                // other value output.
                return FormatValue(Parameter.AbsoluteMaximum, true, false);
 
            default:
            {
                string strVal;

                // handle additional information 
                strVal = AdditionalInfoProvider.ValueTransformerAdditionalInfo(id, this);
                if (!string.IsNullOrEmpty(strVal))
                {
                    return strVal;
                }

                // variable, process data item, record item and array element interfaces provide 
                // attributes that can be used by presenters providing additional information
                #region Variable, process data item, record item and array element

                var variableParameter = Parameter as IVariable; // variable
                // A parameter can implement several of these interfaces at once; the checks run in
                // the order variable, process data, record item, array element and the first
                // non-empty answer wins.
                if (variableParameter != null)
                {
                    switch (id)
                    {
                        case GetAdditionalInfoId.BitLength: // returns the bit length of the IO-Link datatype (float)
                            // A float always occupies 32 bits, so the length is fixed rather than
                            // read from the parameter.
                            return "32";

                        case GetAdditionalInfoId.DataType: // returns the IO-Link data type name
                            return variableParameter.Type.Datatype.ToString();

                        case GetAdditionalInfoId.IsIndirectAddressingTarget:
                            return true.ToString(CultureInfo.InvariantCulture);

                        default:
                            // handle additional information supported by variables
                            strVal = AdditionalInfoProvider.VariableAdditionalInfo(id, variableParameter);
                            if (!string.IsNullOrEmpty(strVal))
                            {
                                return strVal;
                            }
                            // An empty provider answer falls through to the process data, record
                            // and array checks instead of returning.
                            break;
                    }
                }

                var variableProcessDataParameter = Parameter as IProcessDataItem; // process data item
                if (variableProcessDataParameter != null)
                {
                    // This switch has no default, so ids other than these four go on to the record
                    // and array checks.
                    switch (id)
                    {
                        case GetAdditionalInfoId.BitLength:     // returns the bit length of the IO-Link datatype
                            return Convert.ToString(variableProcessDataParameter.ProcessDataBitLength, CultureInfo.InvariantCulture);

                        case GetAdditionalInfoId.BitOffset:     // returns bit offset of the value in the frame
                            // A standalone process data item starts at the first bit of its frame,
                            // so its offset is always zero.
                            return "0";

                        case GetAdditionalInfoId.DataType:      // returns the IO-Link datatyp
                            return Parameter.Datatype.ToString();

                        case GetAdditionalInfoId.IsProcessData:
                            return true.ToString(CultureInfo.InvariantCulture);
                    }
                }

                var recordItemParameter = Parameter as IRecordItem; // record item
                if (recordItemParameter != null)
                {
                    switch (id)
                    {
                        case GetAdditionalInfoId.BitOffset:
                            // The cast assumes every float record item is a FloatRecordItem; any
                            // other IRecordItem implementation would throw InvalidCastException
                            // here.
                            return Convert.ToString(((FloatRecordItem)Parameter).BitOffset, CultureInfo.InvariantCulture);

                        case GetAdditionalInfoId.BitLength: // returns the bit length of the IO-Link datatype (float)
                            return "32";

                        case GetAdditionalInfoId.DataType: // returns the IO-Link data type name
                            return Parameter.Datatype.ToString();

                        default:
                            // The item's own answer is tried first; the parent record is asked
                            // only when the item returned null or empty.
                            strVal = AdditionalInfoProvider.RecordItemAdditionalInfo(id, recordItemParameter);

                            // handle additional information supported by records
                            var record = recordItemParameter.Parent as RecordVariable;
                            // The parent may be a plain record variable or a process data record;
                            // each is asked only while no answer has been found yet.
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

                var arrayElement = Parameter as IArrayElement; // array element
                if (arrayElement != null)
                {
                    switch (id)
                    {
                        case GetAdditionalInfoId.BitOffset:
                            // The cast assumes every float array element is a FloatArrayElement;
                            // another IArrayElement implementation would throw
                            // InvalidCastException.
                            return Convert.ToString(((FloatArrayElement)Parameter).BitOffset, CultureInfo.InvariantCulture);

                        case GetAdditionalInfoId.BitLength: // returns the bit length of the IO-Link datatype (float)
                            return "32";

                        case GetAdditionalInfoId.DataType: // returns the IO-Link data type name
                            return Parameter.Datatype.ToString();

                        default:
                            // handle additional information supported by array elements
                            strVal = AdditionalInfoProvider.ArrayElementAdditionalInfo(id, arrayElement);

                            // handle additional information supported by arrays
                            var array = arrayElement.Parent as ArrayVariable;
                            // Parent lookups mirror the record case: element first, then
                            // ArrayVariable, then ArrayProcessDataItem, each only while the answer
                            // is still empty.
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

                // by default call base class using infoid as string
                return base.GetAdditionalInfo(infoId);
            }
        }
    }

        #endregion
    }
}
