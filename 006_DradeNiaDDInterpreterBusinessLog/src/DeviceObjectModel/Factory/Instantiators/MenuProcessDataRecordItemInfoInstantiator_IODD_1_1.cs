/*
 * Builds menu item presenters for single members of a process data record. The entry method finds
 * the member whose subindex matches the reference, treating the given process data item as a
 * record. It then branches on the member's data type to one private creator. Each creator wraps
 * the member in the matching presenter and maps its access rights. The integer, unsigned integer
 * and float creators also take display format, transformer and unit code from the reference. An
 * unhandled data type or an absent subindex raises InstantiatorException.
 */
using System;

using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Factory.Instantiators;
using DradeNia.DDInterpreter.BusinessLogic.DDManagement.XSDObjectModel_IODD_1_1;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Presentation;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Factory.Instantiators
{
	/// <summary>
		/// Factors process data record item references into menu items (presenters).
		/// It eliminates the need for interpreters to know presenter details!
		/// </summary>
	public static class MenuProcessDataRecordItemInfoInstantiator_IODD_1_1
	{
    #region StaticMethods

    /// <summary>
    /// Creates a presenter - but uses a record item ref / process data record item info type
    /// </summary>
    /// <param name="processDataRecordItemInfo">Reference to the record element</param>
    /// <param name="processDataItem">The select process data record item containing this record item</param>
    /// <returns>IMenuItem for the corresponding parameter</returns>
    internal static IMenuItem CreateProcessDataRecordItemInfoMenuItem(ProcessDataRecordItemInfoT processDataRecordItemInfo, IProcessDataItem processDataItem)
    {
      IMenuItem presenter = null;
      // GetRecordItem throws rather than returning null, so selectedrecordItem always has a value
      // past this point.
      IRecordItem selectedrecordItem = GetRecordItem(processDataRecordItemInfo.subindex, processDataItem);
      IType refType = selectedrecordItem.Type;
      // Each branch casts the record item to the class that matches its Type.Datatype, so a Float
      // data type must come with a FloatType instance, or the cast throws InvalidCastException.
      if (refType.Datatype == DataType.Bool)
      {
        var selectedbooleanType = (BooleanType)selectedrecordItem;
        presenter = CreateBooleanPresenterFromRecordRef(processDataRecordItemInfo, selectedbooleanType);
      }
      else if (refType.Datatype == DataType.Float)
      {
        var selectedfloatType = (FloatType)selectedrecordItem;
        presenter = CreateFloatPresenterFromRecordItemRef(processDataRecordItemInfo, selectedfloatType);
      }
      else if (refType.Datatype == DataType.Integer)
      {
        var selectedintegerType = (IntegerType)selectedrecordItem;
        presenter = CreateIntegerPresenterFromRecordItemRef(processDataRecordItemInfo, selectedintegerType);
      }
      else if (refType.Datatype == DataType.OctetString)
      {
        // The octet string, string, time and time span creators receive only the record item, so
        // displayFormat and unitCode on the reference are not applied to these types.
        presenter = CreateOctetStringPresenterFromRecordItemRef((OctetStringType)selectedrecordItem);
      }
      else if (refType.Datatype == DataType.String)
      {
        presenter = CreateStringPresenterFromRecordItemRef((StringType)selectedrecordItem);
      }
      else if (refType.Datatype == DataType.Time)
      {
        presenter = CreateTimePresenterFromRecordItemRef((TimeType)selectedrecordItem);
      }
      else if (refType.Datatype == DataType.TimeSpan)
      {
        presenter = CreateTimeSpanPresenterFromRecordItemRef((TimeSpanType)selectedrecordItem);
      }
      else if (refType.Datatype == DataType.UInteger)
      {
        var selecteduintegerType = (UIntegerType)selectedrecordItem;
        presenter = CreateUIntegerPresenterFromRecordItemRef(processDataRecordItemInfo, selecteduintegerType);
      }
      else
      {
        // Any data type not matched above ends here, and the exception is built from the reference
        // itself rather than from a message string.
        throw new InstantiatorException(processDataRecordItemInfo);
      }

      // Every branch that does not throw assigns presenter, so the result is never null.
      return presenter;
    }

    /// <summary>
    /// Creates a boolean presenter
    /// </summary>
    private static IMenuItem CreateBooleanPresenterFromRecordRef(ProcessDataRecordItemInfoT processDataRecordItemInfo, BooleanType booleanType)
    {
    	// The display format comes from the reference, not from the record item; access rights are
    	// copied from the record item in the object initializer, after the constructor runs.
    	IMenuItem booleanPresenter = new BooleanTypePresenter(booleanType, InstantiationHelper_IODD_1_1.GetBooleanDisplayFormat(processDataRecordItemInfo.displayFormat))
    	{
        AccessRights = InstantiationHelper_IODD_1_1.MapParameterAccessRightsToItemAccessRights(booleanType.AccessRights)
      };

      return booleanPresenter;
    }

    /// <summary>
    /// Creates a float presenter
    /// </summary>
    private static IMenuItem CreateFloatPresenterFromRecordItemRef(ProcessDataRecordItemInfoT processDataRecordItemInfo, FloatType floatType)
    {
      var floatPresenter = new FloatTypePresenter(floatType);
      floatPresenter.AccessRights = InstantiationHelper_IODD_1_1.MapParameterAccessRightsToItemAccessRights(floatType.AccessRights);
      // Floats use their own number-system helper, while the integer and unsigned integer creators
      // share GetNumberSystemFormat.
      floatPresenter.NumberSystem = InstantiationHelper_IODD_1_1.GetNumberSystemFormatForFloatPresenter(processDataRecordItemInfo.displayFormat);
      // The helper receives the whole reference and the presenter, so any transformer data on the
      // reference is read there rather than here.
      InstantiationHelper_IODD_1_1.TrySetTransformer(processDataRecordItemInfo, floatPresenter);
      // The unit code is copied unchanged from the reference.
      floatPresenter.UnitCode = processDataRecordItemInfo.unitCode;

      return floatPresenter;
    }

    /// <summary>
    /// Creates an integer presenter
    /// </summary>
    private static IMenuItem CreateIntegerPresenterFromRecordItemRef(ProcessDataRecordItemInfoT processDataRecordItemInfo, IntegerType integerType)
    {
    	var integerPresenter = new IntegerTypePresenter(integerType);
    	integerPresenter.AccessRights = InstantiationHelper_IODD_1_1.MapParameterAccessRightsToItemAccessRights(integerType.AccessRights);
    	// Signed integers take their number system from the same displayFormat string that the
    	// float path passes to its own helper.
    	integerPresenter.NumberSystem = InstantiationHelper_IODD_1_1.GetNumberSystemFormat(processDataRecordItemInfo.displayFormat);
			// The same transformer helper serves all three numeric presenters, so its behaviour
			// applies identically to float, integer and unsigned integer members.
			InstantiationHelper_IODD_1_1.TrySetTransformer(processDataRecordItemInfo, integerPresenter);
    	integerPresenter.UnitCode = processDataRecordItemInfo.unitCode;

			return integerPresenter;
    }

    /// <summary>
    /// Creates an octet string presenter
    /// </summary>
    private static IMenuItem CreateOctetStringPresenterFromRecordItemRef(OctetStringType octetStringType)
    {
      IMenuItem stringPresenter = new OctetStringTypePresenter(octetStringType)
      {
        AccessRights = InstantiationHelper_IODD_1_1.MapParameterAccessRightsToItemAccessRights(octetStringType.AccessRights)
      };

      return stringPresenter;
    }

    /// <summary>
    /// Creates a string presenter
    /// </summary>
    private static IMenuItem CreateStringPresenterFromRecordItemRef(StringType stringType)
    {
      IMenuItem stringPresenter = new StringTypePresenter(stringType)
      {
        AccessRights = InstantiationHelper_IODD_1_1.MapParameterAccessRightsToItemAccessRights(stringType.AccessRights)
      };

      return stringPresenter;
    }

    /// <summary>
    /// Creates a time presenter
    /// </summary>
    private static IMenuItem CreateTimePresenterFromRecordItemRef(TimeType timeType)
    {
      IMenuItem timePresenter = new TimeTypePresenter(timeType)
      {
        AccessRights = InstantiationHelper_IODD_1_1.MapParameterAccessRightsToItemAccessRights(timeType.AccessRights)
      };

      return timePresenter;
    }

    /// <summary>
    /// Creates a time span presenter
    /// </summary>
    private static IMenuItem CreateTimeSpanPresenterFromRecordItemRef(TimeSpanType timeSpanType)
    {
      IMenuItem timeSpanPresenter = new TimeSpanTypePresenter(timeSpanType)
      {
        AccessRights = InstantiationHelper_IODD_1_1.MapParameterAccessRightsToItemAccessRights(timeSpanType.AccessRights)
      };

      return timeSpanPresenter;
    }

   /// <summary>
    /// Creates an UInteger presenter
    /// </summary>
    private static IMenuItem CreateUIntegerPresenterFromRecordItemRef(ProcessDataRecordItemInfoT processDataRecordItemInfo, UIntegerType uintegerType)
    {
    	var uintegerPresenter = new UIntegerTypePresenter(uintegerType);
			// Here the unit code is assigned before access rights, number system and transformer;
			// the other numeric creators set it last.
			uintegerPresenter.UnitCode = processDataRecordItemInfo.unitCode;
			uintegerPresenter.AccessRights = InstantiationHelper_IODD_1_1.MapParameterAccessRightsToItemAccessRights(uintegerType.AccessRights);
			uintegerPresenter.NumberSystem = InstantiationHelper_IODD_1_1.GetNumberSystemFormat(processDataRecordItemInfo.displayFormat);
			InstantiationHelper_IODD_1_1.TrySetTransformer(processDataRecordItemInfo, uintegerPresenter);

    	return uintegerPresenter;
    }

    /// <summary>
    /// Scans every member of the record and compares SubIndex to the requested subindex. The loop
    /// never breaks, so with duplicates the last match wins: members with subindices 1, 2, 2 and a
    /// request for 2 yield the third member. The cast to RecordType requires that the process data
    /// item is a record, or it throws InvalidCastException.
    /// </summary>
    private static IRecordItem GetRecordItem(byte subindex, IProcessDataItem recordRef)
    {
      IRecordItem selectedrecorditem = null;
      RecordType rectype = (RecordType)recordRef;
      foreach (IRecordItem ri in rectype.RecordItems)
      {
        if (ri.SubIndex == subindex)
        {
          selectedrecorditem = ri;
        }
      }
      // No member matched, for example subindex 5 on a record holding subindices 1 to 3; the
      // message names both the subindex and the record's Id.
      if (selectedrecorditem == null)
      {
        throw new InstantiatorException(string.Format("Invalid reference to record item: Subindex {0} does not exist on record {1}!", subindex, recordRef.Id));
      }

      return selectedrecorditem;
    }
    #endregion StaticMethods
  }
}
