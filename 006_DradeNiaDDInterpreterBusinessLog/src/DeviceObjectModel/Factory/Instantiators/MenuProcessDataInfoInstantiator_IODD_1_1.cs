/*
 * Builds menu presenters for a process data item by switching on the item's Datatype and
 * configuring each presenter with access rights and, for boolean and numeric kinds, display
 * settings from a ProcessDataInfoT. CreateProcessDataInfoMenuItem is the entry point and passes
 * the item to one per-type factory. For Record and Array it builds a container presenter and fills
 * it with child presenters from the same leaf factories, one level deep. Every child is given the
 * parent's processDataInfo, so all numeric children share one display format, transformer setup
 * and unit code. Any Datatype not handled throws InstantiatorException.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Presentation;
using DradeNia.DDInterpreter.BusinessLogic.DDManagement.XSDObjectModel_IODD_1_1;
using ItemAccessRights = BasicComponents.BasicDeviceModel.Presentation.ItemAccessRights;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Factory.Instantiators
{
  public static class MenuProcessDataInfoInstantiator_IODD_1_1
  {
    #region Internal

    /// <summary>
    /// Each branch casts processDataItem to the concrete class that matches type.Datatype, so the
    /// item's runtime class must agree with its Datatype or the cast throws InvalidCastException. A
    /// Datatype outside the ten listed values reaches the final else and throws
    /// InstantiatorException, carrying processDataInfo.
    /// </summary>
    internal static IMenuItem CreateProcessDataInfoMenuItem(ProcessDataInfoT processDataInfo, IProcessDataItem processDataItem)
    {
      IType type = processDataItem.Type;
      IMenuItem presenter;

      // Branches are exclusive, so their order does not change the result. Only Bool, Float,
      // Integer and UInteger leaves receive processDataInfo, together with Record and Array, which
      // forward it to their children.
      if (type.Datatype == DataType.Bool)
      {
        BooleanType booleanType = (BooleanType)processDataItem;

        presenter = CreateBooleanPresenter(processDataInfo, booleanType);
      }
      else if (type.Datatype == DataType.Float)
      {
        FloatType floatType = (FloatType)processDataItem;

        presenter = CreateFloatPresenter(processDataInfo, floatType);
      }
      else if (type.Datatype == DataType.Integer)
      {
        IntegerType integerType = (IntegerType)processDataItem;

        presenter = CreateIntegerPresenter(processDataInfo, integerType);
      }
      else if (type.Datatype == DataType.OctetString)
      {
        OctetStringType octetStringType = (OctetStringType)processDataItem;

        // The OctetString, String, Time and TimeSpan factories take no processDataInfo, so
        // displayFormat and unitCode have no effect on these presenters.
        presenter = CreateOctetStringPresenter(octetStringType);
      }
      else if (type.Datatype == DataType.String)
      {
        StringType stringType = (StringType)processDataItem;

        presenter = CreateStringPresenter(stringType);
      }
      else if (type.Datatype == DataType.Time)
      {
        TimeType timeType = (TimeType)processDataItem;

        presenter = CreateTimePresenter(timeType);
      }
      else if (type.Datatype == DataType.TimeSpan)
      {
        TimeSpanType timeSpanType = (TimeSpanType)processDataItem;

        presenter = CreateTimeSpanPresenter(timeSpanType);
      }
      else if (type.Datatype == DataType.UInteger)
      {
        UIntegerType uintegerType = (UIntegerType)processDataItem;

        presenter = CreateUIntegerPresenter(processDataInfo, uintegerType);
      }
      else if (type.Datatype == DataType.Record)
      {
        RecordType recordType = (RecordType)processDataItem;

        presenter = CreateRecordFromProcessDataInfo(processDataInfo, recordType);
      }
      else if (type.Datatype == DataType.Array)
      {
        ArrayType arrayType = (ArrayType)processDataItem;

        presenter = CreateArrayFromProcessDataInfo(processDataInfo, arrayType);
      }
      else
        throw new InstantiatorException(processDataInfo);

      return presenter;
    }

    #endregion Internal

    #region Private

    /// <summary>
    /// The container's access rights come from ConvertParameterAccessRights, while every leaf
    /// factory uses MapParameterAccessRightsToItemAccessRights.
    /// </summary>
    private static IMenuItem CreateArrayFromProcessDataInfo(ProcessDataInfoT processDataInfo, ArrayType arrayType)
    {
      ArrayTypePresenter presenter =
        new ArrayTypePresenter(arrayType);

      presenter.AccessRights =
        InstantiationHelper_IODD_1_1
        .ConvertParameterAccessRights(arrayType.AccessRights);

      // Elements are handled in enumeration order, and each becomes one child presenter. Record
      // and Array are not among the branches here, so an element of either kind throws
      // InstantiatorException. An empty ArrayElements yields a presenter with no children.
      foreach (IArrayElement item in arrayType.ArrayElements)
      {
        IMenuItem itemPresenter;

        IType type = item.Type;

        if (type.Datatype == DataType.Bool)
        {
          itemPresenter =
            CreateBooleanPresenter(processDataInfo, (BooleanType)item);
        }
        else if (type.Datatype == DataType.Float)
        {
          itemPresenter =
            CreateFloatPresenter(processDataInfo, (FloatType)item);
        }
        else if (type.Datatype == DataType.Integer)
        {
          itemPresenter =
            CreateIntegerPresenter(processDataInfo, (IntegerType)item);
        }
        else if (type.Datatype == DataType.OctetString)
        {
          itemPresenter =
            CreateOctetStringPresenter((OctetStringType)item);
        }
        else if (type.Datatype == DataType.String)
        {
          itemPresenter =
            CreateStringPresenter((StringType)item);
        }
        else if (type.Datatype == DataType.Time)
        {
          itemPresenter =
            CreateTimePresenter((TimeType)item);
        }
        else if (type.Datatype == DataType.TimeSpan)
        {
          itemPresenter =
            CreateTimeSpanPresenter((TimeSpanType)item);
        }
        else if (type.Datatype == DataType.UInteger)
        {
          itemPresenter =
            CreateUIntegerPresenter(processDataInfo, (UIntegerType)item);
        }
        else
          throw new InstantiatorException(processDataInfo);
        // The factories return IMenuItem, so the cast needs the concrete presenter to also
        // implement IItemPresenter, otherwise it throws InvalidCastException.
        presenter.AddSubPresenter((BasicComponents.BasicDeviceModel.Presentation.IItemPresenter)itemPresenter);
      }
      return presenter;
    }

    /// <summary>
    /// displayFormat is turned into a boolean display format when the presenter is built. Access
    /// rights are set by the object initializer, so they are assigned only after the constructor
    /// has run.
    /// </summary>
    private static IMenuItem CreateBooleanPresenter(ProcessDataInfoT processDataInfo, BooleanType booleanType)
    {
      return new BooleanTypePresenter(booleanType,
        InstantiationHelper_IODD_1_1.GetBooleanDisplayFormat(
        processDataInfo.displayFormat))
      {
        AccessRights =
        InstantiationHelper_IODD_1_1.MapParameterAccessRightsToItemAccessRights
        (booleanType.AccessRights)
      };
    }

    /// <summary>
    /// Float uses GetNumberSystemFormatForFloatPresenter, whereas the integer and unsigned integer
    /// factories use GetNumberSystemFormat with the same displayFormat.
    /// </summary>
    private static IMenuItem CreateFloatPresenter(ProcessDataInfoT processDataInfo, FloatType floatType)
    {
      FloatTypePresenter floatTypePresenter =
        new FloatTypePresenter(floatType);

      floatTypePresenter.AccessRights =
        InstantiationHelper_IODD_1_1
        .MapParameterAccessRightsToItemAccessRights(floatType.AccessRights);

      floatTypePresenter.NumberSystem =
        InstantiationHelper_IODD_1_1
        .GetNumberSystemFormatForFloatPresenter(processDataInfo.displayFormat);

      // The helper receives the whole processDataInfo, and the presenter is passed in for it to
      // configure, so any transformer setup comes from the process data description and not from
      // floatType.
      InstantiationHelper_IODD_1_1.TrySetTransformer(processDataInfo, floatTypePresenter);

      // The unit code is copied unchanged. Inside a record or array every float child gets the
      // same unit.
      floatTypePresenter.UnitCode = processDataInfo.unitCode;

      return floatTypePresenter;
    }

    /// <summary>
    /// Follows the float factory step for step, but the number system comes from
    /// GetNumberSystemFormat.
    /// </summary>
    private static IMenuItem CreateIntegerPresenter(ProcessDataInfoT processDataInfo, IntegerType integerType)
    {
      IntegerTypePresenter integerTypePresenter =
        new IntegerTypePresenter(integerType);

      integerTypePresenter.AccessRights =
        InstantiationHelper_IODD_1_1
        .MapParameterAccessRightsToItemAccessRights(integerType.AccessRights);

      integerTypePresenter.NumberSystem =
        InstantiationHelper_IODD_1_1
        .GetNumberSystemFormat(processDataInfo.displayFormat);

      InstantiationHelper_IODD_1_1.TrySetTransformer(processDataInfo, integerTypePresenter);

      integerTypePresenter.UnitCode = processDataInfo.unitCode;

      return integerTypePresenter;
    }

    /// <summary>
    /// Only access rights are configured, and there is no display format or unit for octet strings.
    /// </summary>
    private static IMenuItem CreateOctetStringPresenter(OctetStringType octetStringType)
    {
      return new OctetStringTypePresenter(octetStringType)
      {
        AccessRights =
        InstantiationHelper_IODD_1_1
        .MapParameterAccessRightsToItemAccessRights(
        octetStringType.AccessRights)
      };
    }

    /// <summary>
    /// Mirrors CreateArrayFromProcessDataInfo over RecordItems. The container uses
    /// ConvertParameterAccessRights and the leaves use the mapping helper.
    /// </summary>
    private static IMenuItem CreateRecordFromProcessDataInfo(
      ProcessDataInfoT processDataInfo, RecordType recordType)
    {
      RecordTypePresenter presenter =
        new RecordTypePresenter(recordType);

      presenter.AccessRights =
        InstantiationHelper_IODD_1_1
        .ConvertParameterAccessRights(recordType.AccessRights);

      // Items of type Record or Array fall to the else branch and throw, so records hold only leaf
      // presenters. An empty RecordItems returns a record presenter with no children.
      foreach (IRecordItem recordItem in recordType.RecordItems)
      {

        IMenuItem itemPresenter;
        IType type = recordItem.Type;

        if (type.Datatype == DataType.Bool)
        {
          itemPresenter = CreateBooleanPresenter
                (processDataInfo, (BooleanType)recordItem);
        }
        else if (type.Datatype == DataType.Float)
        {
          itemPresenter = CreateFloatPresenter
                (processDataInfo, (FloatType)recordItem);
        }
        else if (type.Datatype == DataType.Integer)
        {
          itemPresenter = CreateIntegerPresenter
                (processDataInfo, (IntegerType)recordItem);
        }
        else if (type.Datatype == DataType.OctetString)
        {
          itemPresenter = CreateOctetStringPresenter
                ((OctetStringType)recordItem);
        }
        else if (type.Datatype == DataType.String)
        {
          itemPresenter = CreateStringPresenter
                ((StringType)recordItem);
        }
        else if (type.Datatype == DataType.Time)
        {
          itemPresenter = CreateTimePresenter
                ((TimeType)recordItem);
        }
        else if (type.Datatype == DataType.TimeSpan)
        {
          itemPresenter = CreateTimeSpanPresenter
                ((TimeSpanType)recordItem);
        }
        else if (type.Datatype == DataType.UInteger)
        {
          itemPresenter = CreateUIntegerPresenter
                (processDataInfo, (UIntegerType)recordItem);
        }
        else
          throw new InstantiatorException(processDataInfo);

        // Children are appended in RecordItems enumeration order. The cast to IItemPresenter has
        // the same requirement as in the array factory.
        presenter.AddSubPresenter((BasicComponents.BasicDeviceModel.Presentation.IItemPresenter)itemPresenter);
      }

      return presenter;
    }

    /// <summary>
    /// Like the octet string factory, only access rights are set, and no processDataInfo settings
    /// apply.
    /// </summary>
    private static IMenuItem CreateStringPresenter(StringType stringType)
    {
      return new StringTypePresenter(stringType)
      {
        AccessRights =
        InstantiationHelper_IODD_1_1.MapParameterAccessRightsToItemAccessRights
        (stringType.AccessRights)
      };
    }

    /// <summary>
    /// Sets only the mapped access rights. Time values get no number system, transformer or unit.
    /// </summary>
    private static IMenuItem CreateTimePresenter(TimeType timeType)
    {
      return new TimeTypePresenter(timeType)
      {
        AccessRights =
        InstantiationHelper_IODD_1_1.MapParameterAccessRightsToItemAccessRights
        (timeType.AccessRights)
      };
    }

    /// <summary>
    /// Built in two statements, not with an initializer, but the result matches the other
    /// non-numeric factories: only access rights are set.
    /// </summary>
    private static IMenuItem CreateTimeSpanPresenter(TimeSpanType timeSpanType)
    {
      TimeSpanTypePresenter timeSpanTypePresenter =
        new TimeSpanTypePresenter(timeSpanType);

      timeSpanTypePresenter.AccessRights =
        InstantiationHelper_IODD_1_1
        .MapParameterAccessRightsToItemAccessRights(timeSpanType.AccessRights);

      return timeSpanTypePresenter;
    }

    /// <summary>
    /// Same sequence as the integer factory: access rights, number system from
    /// GetNumberSystemFormat, transformer setup, then unit code, all taken from the shared
    /// processDataInfo.
    /// </summary>
    private static IMenuItem CreateUIntegerPresenter(ProcessDataInfoT processDataInfo, UIntegerType uintegerType)
    {
      UIntegerTypePresenter uintegerTypePresenter =
        new UIntegerTypePresenter(uintegerType);

      uintegerTypePresenter.AccessRights =
        InstantiationHelper_IODD_1_1
        .MapParameterAccessRightsToItemAccessRights(uintegerType.AccessRights);

      uintegerTypePresenter.NumberSystem =
        InstantiationHelper_IODD_1_1
        .GetNumberSystemFormat(processDataInfo.displayFormat);

      InstantiationHelper_IODD_1_1.TrySetTransformer(processDataInfo, uintegerTypePresenter);

      uintegerTypePresenter.UnitCode = processDataInfo.unitCode;

      return uintegerTypePresenter;
    }
    #endregion Private
  }
}
