/*
 * Builds one runtime process-data item from an IODD 1.0.1 process-data description.
 * ParseProcessData first stores the direction flag and session infrastructure in fields. It then
 * picks a builder by the exact runtime type of the description's content: records and arrays go to
 * their own instantiators, and each simple type goes to a private Parse method in this class. Each
 * simple parser copies the id, name key and bit length, derives the access right from the stored
 * direction, and connects a default value holder. Only some parsers apply value constraints. A
 * transmitter is attached only when the item reports a DataPackageItem, and ParseProcessData sets
 * Direction last, on whatever item comes back.
 */
using System;
using System.Text;

using DradeNia.DDInterpreter.BusinessLogic.DDManagement;
using DradeNia.DDInterpreter.BusinessLogic;
using DradeNia.DDInterpreter.BusinessLogic.DDManagement.XSDObjectModel_IODD_1_0_1;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Communication;
using BasicComponents.BasicDeviceModel.Parameter;
using BCBSC = BasicComponents.BaseServices;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Factory.Instantiators
{
  internal sealed class ProcessDataItemInstantiator_IODD_1_0_1
  {
    #region Fields

    /// <summary>
    /// Overwritten by every ParseProcessData call. It drives AccessRightRestrictions and is
    /// forwarded to the record and array instantiators, so the private parsers must run only after
    /// ParseProcessData has set it.
    /// </summary>
    bool _isProcessDataIn;
    /// <summary>
    /// Handed to every transmitter created here and forwarded to the record and array
    /// instantiators; like the direction flag, it holds the value from the latest call.
    /// </summary>
    ISessionInfrastructure _sessionInfrastructure;

    #endregion

    #region Public Methods

    /// <summary>
    /// Returns a fully built item for the given direction and throws InstantiatorException when the
    /// content type has no builder. Both fields are replaced on each call, so one instance handles
    /// one call at a time.
    /// </summary>
    public IProcessDataItem ParseProcessData( ProcessDataItemT processDataItemT, bool isProcessDataIn
                                            , ISessionInfrastructure sessionInfrastructure)
    {
      // Both arguments are checked before the fields are assigned, so a rejected call leaves the
      // previous call's field values in place.
      if (processDataItemT == null) { throw new ArgumentNullException("processDataItemT"); }
      if (sessionInfrastructure == null) { throw new ArgumentNullException("sessionInfrastructure"); }
      _sessionInfrastructure = sessionInfrastructure;
      _isProcessDataIn = isProcessDataIn;

      IProcessDataItem iPDI;

      // The branches below compare exact types, so a class derived from one of the listed content
      // types matches none of them and falls through to the InstantiatorException branch; Item
      // itself must be non-null for GetType to be called.
      Type contentType = processDataItemT.Item.GetType();
      // For example, isProcessDataIn true gives Direction In and AccessRight ReadOnly; false gives
      // Out and WriteOnly.
      ProcessDataDirection direction = isProcessDataIn ? ProcessDataDirection.In : ProcessDataDirection.Out;
      if (contentType == typeof(RecordT))
      {
        ProcessDataRecordInstantiator_IODD_1_0_1 p_RI = new ProcessDataRecordInstantiator_IODD_1_0_1();
        // The record instantiator receives the same flag and session, and the cast on the next
        // line requires it to return a RecordProcessDataItem, otherwise an InvalidCastException is
        // thrown.
        iPDI = p_RI.ParseRecord(processDataItemT, _isProcessDataIn, _sessionInfrastructure);
        ((RecordProcessDataItem)iPDI).Direction = direction;
      }
      else if (contentType == typeof(ArrayT))
      {
        ProcessDataArrayInstantiator_IODD_1_0_1 p_AI = new ProcessDataArrayInstantiator_IODD_1_0_1();
        // Same contract as the record branch: ParseArray must return an ArrayProcessDataItem for
        // the Direction assignment to succeed.
        iPDI = p_AI.ParseArray(processDataItemT, _isProcessDataIn, _sessionInfrastructure);
        ((ArrayProcessDataItem)iPDI).Direction = direction;
      }

        // UInt
      else if (contentType == typeof(UIntegerT))
      {
        // Each simple parser repeats the type check itself, so it also rejects a wrong content
        // type when called on its own.
        iPDI = ParseUIntegerT(processDataItemT);
        ((UIntegerProcessDataItem)iPDI).Direction = direction;
      }

        // Int
      else if (contentType == typeof(IntegerT))
      {
        iPDI = ParseIntegerT(processDataItemT);
        ((IntegerProcessDataItem)iPDI).Direction = direction;
      }

        // Float32T
      else if (contentType == typeof(Float32T))
      {
        iPDI = ParseFloat32T(processDataItemT);
        ((FloatProcessDataItem)iPDI).Direction = direction;
      }

      else if (contentType == typeof(BooleanT))
      {
        iPDI = ParseBooleanT(processDataItemT);
        ((BooleanProcessDataItem)iPDI).Direction = direction;
      }

      else if (contentType == typeof(TimeT))
      {
        iPDI = ParseTimeT(processDataItemT);
        ((TimeProcessDataItem)iPDI).Direction = direction;
      }

      else if (contentType == typeof(TimeSpanT))
      {
        iPDI = ParseTimeSpanT(processDataItemT);
        ((TimeSpanProcessDataItem)iPDI).Direction = direction;
      }

      else if (contentType == typeof(OctetStringT))
      {
        iPDI = ParseOctetStringT(processDataItemT);
        ((OctetStringProcessDataItem)iPDI).Direction = direction;
      }

      else if (contentType == typeof(StringT))
      {
        iPDI = ParseStringT(processDataItemT);
        ((StringProcessDataItem)iPDI).Direction = direction;
      }
      else
      {
        // Reached for any content type not listed above; the exception carries the whole
        // description.
        throw new InstantiatorException(processDataItemT);
      }

      // iPDI is assigned on every non-throwing branch, so the compiler's definite-assignment rule
      // holds here.
      return iPDI;
    }

    #endregion

    #region Private Methods

    /// <summary>
    /// Maps the stored direction to an access right: input data becomes ReadOnly, output data
    /// becomes WriteOnly. It reads the field, so the value depends on the most recent
    /// ParseProcessData call.
    /// </summary>
    AccessRight AccessRightRestrictions
    {
      get
      {
        return _isProcessDataIn ? AccessRight.ReadOnly : AccessRight.WriteOnly;
      }
    }

    /// <summary>
    /// Constant true; every simple item built here is marked as changeable by the device regardless
    /// of direction.
    /// </summary>
    static bool IsDynamic
    {
      get { return true; }
    }
    /// <summary>
    /// Builds a BooleanProcessDataItem holding a bool value, then applies the SingleValue entries
    /// as constraints.
    /// </summary>
    IProcessDataItem ParseBooleanT(ProcessDataItemT processDataItem)
    {
      if (processDataItem == null) { throw new ArgumentNullException("processDataItem"); }
      // Exact-type guard matching the dispatch in ParseProcessData; a mismatch raises
      // ArgumentException instead of a later InvalidCastException.
      if (processDataItem.Item.GetType() != typeof(BooleanT))
      {
        throw new ArgumentException("Wrong type passed.", "processDataItem");
      }

      string collectId = processDataItem.id;
      // Defaults to an empty key when the description has no Name element, so NameKey is never
      // null from that source; the textId is stored as a key, not resolved to text here.
      string collectName = string.Empty;
      if (processDataItem.Name != null)
      {
        collectName = processDataItem.Name.textId;
      }
      // The local shares the property's name and shadows it, so the property has to be read
      // through this.
      AccessRight AccessRightRestrictions = this.AccessRightRestrictions;
      bool CollectIsDynamic = IsDynamic;

      // The bit length of the process-data element itself, stored as ProcessDataBitLength.
      ushort bitLength = processDataItem.bitLength;
      // The declared single values are passed unchanged to the constraint helper.
      BooleanValueT[] collectValues = ((BooleanT)processDataItem.Item).SingleValue;

      BooleanProcessDataItem collectBooleanProcessDataItem = new BooleanProcessDataItem
       { Id = collectId
        , NameKey = collectName
        , AccessRight = AccessRightRestrictions
        , ProcessDataBitLength = bitLength
        , ValueChangeableByDevice = CollectIsDynamic
       };

      // The value holder is connected before the constraint helper runs, so the helper receives an
      // item that already has its value.
      collectBooleanProcessDataItem.ConnectValue(new PrimitiveValue<bool>()); // Set default PrimitiveValue
      InstantiationHelper_IODD_1_0_1.SetBoolProcessDataItemValueConstraints
                                      (collectValues, collectBooleanProcessDataItem);

      // DataPackageItem is checked only after the value is connected and the constraints are
      // applied. When it is null, the item is returned without a transmitter.
      if (collectBooleanProcessDataItem.DataPackageItem != null)
      {
        BooleanProcessDataItemTransmitter collectBooleanProcessDataItemTransmitter = new BooleanProcessDataItemTransmitter();
        // The session is set before InitializeMetaData, so the transmitter has its infrastructure
        // when it reads the item's metadata; the transmitter is assigned to the item only after
        // initialization.
        collectBooleanProcessDataItemTransmitter.SessionInfrastructure = _sessionInfrastructure;
        collectBooleanProcessDataItemTransmitter.InitializeMetaData(collectBooleanProcessDataItem);
        collectBooleanProcessDataItem.Transmitter = collectBooleanProcessDataItemTransmitter;
      }

      return collectBooleanProcessDataItem;
    }

    /// <summary>
    /// Builds a FloatProcessDataItem with a float value holder and applies single-precision value
    /// constraints from the content's Items.
    /// </summary>
    IProcessDataItem ParseFloat32T(ProcessDataItemT processDataItem)
    {
      if (processDataItem == null) { throw new ArgumentNullException("processDataItem"); }
      if (processDataItem.Item.GetType() != typeof(Float32T))
      {
        throw new ArgumentException("Wrong type passed.", "processDataItem");
      }

      string collectId = processDataItem.id;
      string collectName = string.Empty;
      if (processDataItem.Name != null)
      {
        collectName = processDataItem.Name.textId;
      }
      AccessRight AccessRightRestrictions = this.AccessRightRestrictions;
      bool CollectIsDynamic = IsDynamic;

      ushort bitLength = processDataItem.bitLength;
      // Items is typed as AbstractValueT, so it can hold more than one kind of value entry;
      // sorting them out is left to SetSingleProcessDataItemValueConstraints.
      AbstractValueT[] collectValues = ((Float32T)processDataItem.Item).Items;

      FloatProcessDataItem collectFloatProcessDataItem = new FloatProcessDataItem
       { Id = collectId
        , NameKey = collectName
        , AccessRight = AccessRightRestrictions
        , ProcessDataBitLength = bitLength
        , ValueChangeableByDevice = CollectIsDynamic
       };

      collectFloatProcessDataItem.ConnectValue(new PrimitiveValue<float>()); // Set default PrimitiveValue
      InstantiationHelper_IODD_1_0_1.SetSingleProcessDataItemValueConstraints
                                      (collectValues, collectFloatProcessDataItem);

      if (collectFloatProcessDataItem.DataPackageItem != null)
      {
        FloatProcessDataItemTransmitter collectFloatProcessDataItemTransmitter = new FloatProcessDataItemTransmitter();
        collectFloatProcessDataItemTransmitter.SessionInfrastructure = _sessionInfrastructure;
        collectFloatProcessDataItemTransmitter.InitializeMetaData(collectFloatProcessDataItem);
        collectFloatProcessDataItem.Transmitter = collectFloatProcessDataItemTransmitter;
      }

      return collectFloatProcessDataItem;
    }
    /// <summary>
    /// Builds an IntegerProcessDataItem with a long value holder and integer value constraints.
    /// </summary>
    IProcessDataItem ParseIntegerT(ProcessDataItemT processDataItem)
    {
      if (processDataItem == null) { throw new ArgumentNullException("processDataItem"); }
      if (processDataItem.Item.GetType() != typeof(IntegerT))
      {
        throw new ArgumentException("Wrong type passed.", "processDataItem");
      }

      string collectId = processDataItem.id;
      string collectName = string.Empty;
      if (processDataItem.Name != null)
      {
        collectName = processDataItem.Name.textId;
      }
      AccessRight AccessRightRestrictions = this.AccessRightRestrictions;
      bool CollectIsDynamic = IsDynamic;

      ushort bitLength = processDataItem.bitLength;
      IntegerT integerT = (IntegerT)processDataItem.Item;
      // Two bit lengths are kept apart. For example, an element bitLength of 16 with an IntegerT
      // bitLength of 8 gives ProcessDataBitLength 16 and BitLength 8.
      ushort collectBitLength = integerT.bitLength;
      AbstractValueT[] collectValues = integerT.Items;

      IntegerProcessDataItem collectIntegerProcessDataItem = new IntegerProcessDataItem
       { Id = collectId
        , NameKey = collectName
        , AccessRight = AccessRightRestrictions
        , ProcessDataBitLength = bitLength
        , BitLength = collectBitLength
        , ValueChangeableByDevice = CollectIsDynamic
       };

      // The value is held as a long whatever the declared BitLength.
      collectIntegerProcessDataItem.ConnectValue(new PrimitiveValue<long>()); // Set default PrimitiveValue
      InstantiationHelper_IODD_1_0_1.SetIntegerProcessDataItemValueConstraints
                                      (collectValues, collectIntegerProcessDataItem);

      if (collectIntegerProcessDataItem.DataPackageItem != null)
      {
        IntegerProcessDataItemTransmitter collectIntegerProcessDataItemTransmitter = new IntegerProcessDataItemTransmitter();
        collectIntegerProcessDataItemTransmitter.SessionInfrastructure = _sessionInfrastructure;
        collectIntegerProcessDataItemTransmitter.InitializeMetaData(collectIntegerProcessDataItem);
        collectIntegerProcessDataItem.Transmitter = collectIntegerProcessDataItemTransmitter;
      }

      return collectIntegerProcessDataItem;
    }

    /// <summary>
    /// Builds an OctetStringProcessDataItem with a binary value holder; no value constraints are
    /// applied for this type.
    /// </summary>
    IProcessDataItem ParseOctetStringT(ProcessDataItemT processDataItem)
    {
      if (processDataItem == null) { throw new ArgumentNullException("processDataItem"); }
      if (processDataItem.Item.GetType() != typeof(OctetStringT))
      {
        throw new ArgumentException("Amount != 0 expected.", "processDataItem");
      }

      string collectId = processDataItem.id;
      string collectName = string.Empty;
      if (processDataItem.Name != null)
      {
        collectName = processDataItem.Name.textId;
      }
      AccessRight AccessRightRestrictions = this.AccessRightRestrictions;
      bool CollectIsDynamic = IsDynamic;

      ushort bitLength = processDataItem.bitLength;
      OctetStringT octetStringT = (OctetStringT)processDataItem.Item;
      // fixedLength is a byte, so the Length set here is at most 255.
      byte collectLength = octetStringT.fixedLength;

      OctetStringProcessDataItem collectOctetStringProcessDataItem = new OctetStringProcessDataItem
       { Id = collectId
        , NameKey = collectName
        , AccessRight = AccessRightRestrictions
        , ProcessDataBitLength = bitLength
        , Length = collectLength
        , ValueChangeableByDevice = CollectIsDynamic
       };

      // Unlike the numeric and boolean parsers, no constraint helper call follows, so the item
      // carries only its length.
      collectOctetStringProcessDataItem.ConnectValue(new PrimitiveBinaryDataValue());

      if (collectOctetStringProcessDataItem.DataPackageItem != null)
      {
        OctetStringProcessDataItemTransmitter collectOctetStringProcessDataItemTransmitter = new OctetStringProcessDataItemTransmitter();
        collectOctetStringProcessDataItemTransmitter.SessionInfrastructure = _sessionInfrastructure;
        collectOctetStringProcessDataItemTransmitter.InitializeMetaData(collectOctetStringProcessDataItem);
        collectOctetStringProcessDataItem.Transmitter = collectOctetStringProcessDataItemTransmitter;
      }

      return collectOctetStringProcessDataItem;
    }

    /// <summary>
    /// Builds a StringProcessDataItem with a string value holder, its fixed length and its
    /// character encoding; no value constraints are applied.
    /// </summary>
    IProcessDataItem ParseStringT(ProcessDataItemT processDataItem)
    {
      if (processDataItem == null) { throw new ArgumentNullException("processDataItem"); }
      if (processDataItem.Item.GetType() != typeof(StringT))
      {
        throw new ArgumentException("Wrong type passed.", "processDataItem");
      }

      string collectId = processDataItem.id;
      string collectName = string.Empty;
      if (processDataItem.Name != null)
      {
        collectName = processDataItem.Name.textId;
      }
      AccessRight AccessRightRestrictions = this.AccessRightRestrictions;
      bool CollectIsDynamic = IsDynamic;

      ushort bitLength = processDataItem.bitLength;
      CharacterEncodingT characterEncoding = ((StringT)processDataItem.Item).encoding;
      // fixedLength is a byte, so Length ranges from 0 to 255.
      byte collectLength = ((StringT)processDataItem.Item).fixedLength;

      // The description's encoding enum is converted to the device model's Encoding type by the
      // helper; the fully qualified name avoids a clash with System.Text.Encoding, which is also
      // imported.
      DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter.Encoding collectCharacterEncoding = InstantiationHelper_IODD_1_0_1.GetEncoding(characterEncoding);
      StringProcessDataItem collectStringProcessDataItem = new StringProcessDataItem
       { Id = collectId
        , NameKey = collectName
        , AccessRight = AccessRightRestrictions
        , ProcessDataBitLength = bitLength
        , Encoding = collectCharacterEncoding
        , Length = collectLength
        , ValueChangeableByDevice = CollectIsDynamic
       };

      collectStringProcessDataItem.ConnectValue(new PrimitiveStringValue());

      if (collectStringProcessDataItem.DataPackageItem != null)
      {
        StringProcessDataItemTransmitter collectStringProcessDataItemTransmitter = new StringProcessDataItemTransmitter();
        collectStringProcessDataItemTransmitter.SessionInfrastructure = _sessionInfrastructure;
        collectStringProcessDataItemTransmitter.InitializeMetaData(collectStringProcessDataItem);
        collectStringProcessDataItem.Transmitter = collectStringProcessDataItemTransmitter;
      }

      return collectStringProcessDataItem;
    }

    /// <summary>
    /// Builds a TimeSpanProcessDataItem holding a HighGranularityTimeSpan; the content element
    /// supplies no length or constraints, so only the element's bit length is used.
    /// </summary>
    IProcessDataItem ParseTimeSpanT(ProcessDataItemT processDataItem)
    {
      if (processDataItem == null) { throw new ArgumentNullException("processDataItem"); }
      if (processDataItem.Item.GetType() != typeof(TimeSpanT))
      {
        throw new ArgumentException("Wrong type passed.", "processDataItem");
      }

      string collectId = processDataItem.id;
      string collectName = string.Empty;
      if (processDataItem.Name != null)
      {
        collectName = processDataItem.Name.textId;
      }
      AccessRight AccessRightRestrictions = this.AccessRightRestrictions;
      bool CollectIsDynamic = IsDynamic;

      ushort bitLength = processDataItem.bitLength;

      TimeSpanProcessDataItem collectTimeSpanProcessDataItem = new TimeSpanProcessDataItem
       { Id = collectId
        , NameKey = collectName
        , AccessRight = AccessRightRestrictions
        , ProcessDataBitLength = bitLength
        , ValueChangeableByDevice = CollectIsDynamic
       };

      // Default holder for a time span; no constraint step follows before the transmitter check.
      collectTimeSpanProcessDataItem.ConnectValue(new PrimitiveValue<BasicComponents.BasicDeviceModel.Datatypes.HighGranularityTimeSpan>()); // Set default PrimitiveValue

      if (collectTimeSpanProcessDataItem.DataPackageItem != null)
      {
        TimeSpanProcessDataItemTransmitter collectTimeSpanProcessDataItemTransmitter = new TimeSpanProcessDataItemTransmitter();
        collectTimeSpanProcessDataItemTransmitter.SessionInfrastructure = _sessionInfrastructure;
        collectTimeSpanProcessDataItemTransmitter.InitializeMetaData(collectTimeSpanProcessDataItem);
        collectTimeSpanProcessDataItem.Transmitter = collectTimeSpanProcessDataItemTransmitter;
      }

      return collectTimeSpanProcessDataItem;
    }

    /// <summary>
    /// Builds a TimeProcessDataItem holding a HighGranularityDateTime, using only the element's bit
    /// length and the common fields.
    /// </summary>
    IProcessDataItem ParseTimeT(ProcessDataItemT processDataItem)
    {
      if (processDataItem == null) { throw new ArgumentNullException("processDataItem"); }
      if (processDataItem.Item.GetType() != typeof(TimeT))
      {
        throw new ArgumentException("Wrong type passed.", "processDataItem");
      }

      string collectId = processDataItem.id;
      string collectName = string.Empty;
      if (processDataItem.Name != null)
      {
        collectName = processDataItem.Name.textId;
      }
      AccessRight AccessRightRestrictions = this.AccessRightRestrictions;
      bool CollectIsDynamic = IsDynamic;

      ushort bitLength = processDataItem.bitLength;

      TimeProcessDataItem collectTimeProcessDataItem = new TimeProcessDataItem
       { Id = collectId
        , NameKey = collectName
        , AccessRight = AccessRightRestrictions
        , ProcessDataBitLength = bitLength
        , ValueChangeableByDevice = CollectIsDynamic
       };

      // Default holder for a date-time; as with time spans, no value constraints are applied.
      collectTimeProcessDataItem.ConnectValue(new PrimitiveValue<BasicComponents.BasicDeviceModel.Datatypes.HighGranularityDateTime>()); // Set default PrimitiveValue

      if (collectTimeProcessDataItem.DataPackageItem != null)
      {
        TimeProcessDataItemTransmitter collectTimeProcessDataItemTransmitter = new TimeProcessDataItemTransmitter();
        collectTimeProcessDataItemTransmitter.SessionInfrastructure = _sessionInfrastructure;
        collectTimeProcessDataItemTransmitter.InitializeMetaData(collectTimeProcessDataItem);
        collectTimeProcessDataItem.Transmitter = collectTimeProcessDataItemTransmitter;
      }

      return collectTimeProcessDataItem;
    }

    /// <summary>
    /// Builds a UIntegerProcessDataItem with a ulong value holder and unsigned value constraints.
    /// It follows the same two-bit-length scheme as ParseIntegerT.
    /// </summary>
    IProcessDataItem ParseUIntegerT(ProcessDataItemT processDataItem)
    {
      if (processDataItem == null) { throw new ArgumentNullException("processDataItem"); }
      if (processDataItem.Item.GetType() != typeof(UIntegerT))
      {
        throw new ArgumentException("Wrong type passed.", "processDataItem");
      }

      string collectId = processDataItem.id;
      string collectName = string.Empty;
      if (processDataItem.Name != null)
      {
        collectName = processDataItem.Name.textId;
      }
      AccessRight AccessRightRestrictions = this.AccessRightRestrictions;
      bool CollectIsDynamic = IsDynamic;

      ushort bitLength = processDataItem.bitLength;
      UIntegerT uIntegerT = (UIntegerT)processDataItem.Item;
      // The unsigned type's own bit length becomes BitLength, separate from the element's
      // ProcessDataBitLength read just above.
      ushort collectBitLength = uIntegerT.bitLength;
      AbstractValueT[] collectValues = uIntegerT.Items;

      UIntegerProcessDataItem collectUIntegerProcessDataItem = new UIntegerProcessDataItem
       { Id = collectId
        , NameKey = collectName
        , AccessRight = AccessRightRestrictions
        , ProcessDataBitLength = bitLength
        , BitLength = collectBitLength
        , ValueChangeableByDevice = CollectIsDynamic
       };

      // Values are held as ulong, and the constraint helper runs after the holder is connected, in
      // the same order as the other constrained types.
      collectUIntegerProcessDataItem.ConnectValue(new PrimitiveValue<ulong>()); // Set default PrimitiveValue
      InstantiationHelper_IODD_1_0_1.SetUIntegerProcessDataItemValueConstraints
                                     (collectValues, collectUIntegerProcessDataItem);

      // The transmitter is created only when a DataPackageItem exists; otherwise the returned item
      // has no transmitter, and ParseProcessData still sets its Direction.
      if (collectUIntegerProcessDataItem.DataPackageItem != null)
      {
        UIntegerProcessDataItemTransmitter collectUIntegerProcessDataItemTransmitter = new UIntegerProcessDataItemTransmitter();
        collectUIntegerProcessDataItemTransmitter.SessionInfrastructure = _sessionInfrastructure;
        collectUIntegerProcessDataItemTransmitter.InitializeMetaData(collectUIntegerProcessDataItem);
        collectUIntegerProcessDataItem.Transmitter = collectUIntegerProcessDataItemTransmitter;
      }

      return collectUIntegerProcessDataItem;
    }

    #endregion
  }
}
