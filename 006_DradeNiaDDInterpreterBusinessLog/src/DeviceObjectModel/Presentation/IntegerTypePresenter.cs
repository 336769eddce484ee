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
    internal class IntegerTypePresenter : SignedIntegerPresenter, IMenuItem
    {
        #region Construction and initialization
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="type">The type to be presented.</param>
        public IntegerTypePresenter(IntegerType type) : base(type)
        {
            // Kept typed so the lookups can reach Transmitter, Value and Datatype without casting.
            _parameter = type;
        }
        #endregion
		
		#region Members
		private readonly IntegerType _parameter;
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
				// Unknown id names throw ArgumentException; they are logged and answered with an
				// empty string rather than passed to the base class.
				id = (GetAdditionalInfoId)Enum.Parse(typeof(GetAdditionalInfoId), infoId);
			}
		    catch (ArgumentException ex)
            {
                Infrastructure.LoggingService.LogException(ex, this.GetType().FullName);
				return string.Empty;
			}
			
			// handle additional information provided by SinglePresenter, SignedIntegerPresenter and BaseTypePresenter
			switch(id)
			{
                case GetAdditionalInfoId.CommunicationDataForTransmission:
                    if (_parameter.Transmitter != null) 
                    {
                       return _parameter.Transmitter.CommunicationDataForTransmissionValue;
                    }
                    else
                    {
                        return string.Empty;
                    }
                    
                case GetAdditionalInfoId.IsValueTransformerSpecified:
                    // Answered as "True" or "False" in invariant culture so callers can compare
                    // the text without regard to locale.
                    return (ValueTransformer != null).ToString(CultureInfo.InvariantCulture);

                case GetAdditionalInfoId.MaximumValue:
                    // MaximumValue is answered from the range limit.
                    return FormatValue(_parameter.AbsoluteMaximum, true, false);

				default:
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
					
					var variableParameter = _parameter as IVariable;	// variable
					if (variableParameter != null) 
					{
						switch(id)
	                    {
		                     case GetAdditionalInfoId.BitLength: // returns the bit length of the IO-Link datatype
	                     		// Unlike floats, the width varies per integer type, so it is read
	                     		// from the parameter.
	                     		return _parameter.BitLength.ToString(CultureInfo.InvariantCulture);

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
		                        // An empty answer falls through to the process data, record and
		                        // array checks.
		                        break;
	                    }
					}
					
					var variableProcessDataParameter = _parameter as IProcessDataItem; // process data item
					if (variableProcessDataParameter != null) 
					{
						// No default: ids other than these four continue to the record and array
						// checks.
						switch(id)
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
						switch(id)
	                     {
		                    case GetAdditionalInfoId.BitOffset:
                            	// The cast assumes a record item of this type is always an
                            	// IntegerRecordItem; otherwise InvalidCastException is thrown.
                            	return Convert.ToString(((IntegerRecordItem)_parameter).BitOffset, CultureInfo.InvariantCulture);

		                    case GetAdditionalInfoId.BitLength: // returns the bit length of the IO-Link datatype
                        		return Convert.ToString(_parameter.BitLength, CultureInfo.InvariantCulture);

		                    case GetAdditionalInfoId.DataType: // returns the IO-Link data type name
                            	return _parameter.Datatype.ToString();

		                    default:
					            // The item is asked first, then its parent record or process data
					            // record, each only while the answer is still empty.
					            strVal = AdditionalInfoProvider.RecordItemAdditionalInfo(id, recordItemParameter);
						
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
						switch(id)
	                     {
                            case GetAdditionalInfoId.BitOffset:
                             	// The cast assumes an array element of this type is always an
                             	// IntegerArrayElement.
                             	return Convert.ToString(((IntegerArrayElement)_parameter).BitOffset, CultureInfo.InvariantCulture);

                            case GetAdditionalInfoId.BitLength: // returns the bit length of the IO-Link datatype
                             	return Convert.ToString(_parameter.BitLength, CultureInfo.InvariantCulture);

                            case GetAdditionalInfoId.DataType: // returns the IO-Link data type name
		                       	return _parameter.Datatype.ToString();

		                    default:
		                        // handle additional information supported by array elements
					            strVal = AdditionalInfoProvider.ArrayElementAdditionalInfo(id, arrayElement);
					            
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

					// by default call base class using infoid as string
					return base.GetAdditionalInfo(infoId);
			}
		}
		#endregion
    }
}
