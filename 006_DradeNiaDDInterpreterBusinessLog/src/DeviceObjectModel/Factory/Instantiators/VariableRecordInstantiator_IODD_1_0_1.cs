/*
 * Builds a record variable and its typed record items from an IODD 1.0.1 XML variable element,
 * then attaches communication transmitters to them. ParseRecord is the only public entry point. It
 * first builds the RecordVariable header, then walks the record's items and dispatches each one,
 * by the runtime type of its XML data type, to one of eight item parsers, and finally attaches the
 * finished item collection. Every item parser reads the variable's Id, Index, IsDynamic,
 * AccessRight and SubIndexAccessSupported, so the header must exist before any item is parsed. The
 * only shared state is the session infrastructure passed to the constructor: it supplies settings
 * and is handed to every transmitter created here.
 */
using DradeNia.DDInterpreter.BusinessLogic.DDManagement.XSDObjectModel_IODD_1_0_1;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Communication;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter;
using BasicComponents.BasicDeviceModel.Communication;
using BasicComponents.BasicDeviceModel.Datatypes;
using BasicComponents.BasicDeviceModel.Parameter;
using System;
using System.Globalization;
using System.Linq;
using RecordItemT = DradeNia.DDInterpreter.BusinessLogic.DDManagement.XSDObjectModel_IODD_1_0_1.RecordItemT;
using UIntegerT = DradeNia.DDInterpreter.BusinessLogic.DDManagement.XSDObjectModel_IODD_1_0_1.UIntegerT;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Factory.Instantiators
{
    /// <summary>
    /// Supports the instantiation of <see cref="VariableT"/> Device objects
    /// </summary>
    public sealed class VariableRecordInstantiator_IODD_1_0_1
    {
        /// <summary>
        /// The session infrastructure is read once per variable for its additional settings and is
        /// assigned to every transmitter built here, both block and per-item, so all of them share
        /// one session.
        /// </summary>
        private readonly ISessionInfrastructure _sessionInfrastructure;

        /// <summary>
        /// Initializes a new instance of the <see cref="VariableRecordInstantiator_IODD_1_0_1"/>.
        /// </summary>
        /// <param name="sessionInfrastructure"><see cref="ISessionInfrastructure"/> object to use.</param>
        public VariableRecordInstantiator_IODD_1_0_1(ISessionInfrastructure sessionInfrastructure)
        {
            // The argument is stored without a null check. A null value surfaces later, as a
            // NullReferenceException, when ParseRecordVariable reads Settings.
            _sessionInfrastructure = sessionInfrastructure;
        }

        /// <summary>
        /// Instantiates a new <see cref="IVariable"/> object from an XMLObject
        /// </summary>
        /// <param name="variable">VariableT XML Object containing the variable data</param>
        /// <returns><see cref="IVariable"/> with its member properties initialized</returns>
        public IVariable ParseRecord(VariableT variable)
        {
            // This is the entry point. The argument is checked here, and ParseRecordVariable
            // checks it again because it also guards itself.
            if (variable == null) {
                throw new ArgumentNullException("variable");
            }

            // The comparison uses the exact runtime type, so only an Item whose type is RecordT
            // itself passes, and a class derived from it would be rejected. The casts to RecordT
            // below depend on this check.
            if (variable.Item.GetType() != typeof(RecordT)) {
                throw new ArgumentException("Wrong type passed.", "variable");
            }

            // The header is built before the items because every item parser reads the variable's
            // Id, Index, access right, IsDynamic flag and final SubIndexAccessSupported value.
            RecordVariable returnVariable = ParseRecordVariable(variable);

            // The items are parsed in the order the XML lists them. The record-wide RecordItemInfo
            // array is passed to each parser so it can look up that item's default value by
            // subindex.
            var recordItems = ((RecordT)variable.Item).RecordItem;
            var recordItemCollection = new RecordItemCollection();
            var recordItemInfos = variable.RecordItemInfo;

            // An item whose data type has no parser, or whose parser throws, ends the whole
            // record: the exception escapes and no variable is returned. An empty item array
            // yields a variable with an empty collection.
            foreach (var recordItem in recordItems) {
                var newRecordItem = ParseRecordItem(recordItem, returnVariable, recordItemInfos);
                recordItemCollection.Add(newRecordItem);
            }

            // The collection is attached only after every item has parsed successfully, so the
            // variable never holds a partly filled set.
            returnVariable.SetRecordItems(recordItemCollection);

            // When subindex access is off, which is the default unless a setting re-enables it,
            // the whole record is moved as one block. A single RecordVariableBlockTransmitter is
            // shared by the variable and all of its items. The item parsers create no per-item
            // transmitters in this case, because they also test SubIndexAccessSupported.
            if (returnVariable.SubIndexAccessSupported == false) {
                var blockWithoutSubIndexAccessTransmitter = new RecordVariableBlockTransmitter();
                blockWithoutSubIndexAccessTransmitter.SessionInfrastructure = _sessionInfrastructure;
                // The block transmitter is initialized with the variable only after SetRecordItems
                // has attached the items.
                blockWithoutSubIndexAccessTransmitter.InitializeMetaData(returnVariable);

                returnVariable.Transmitter = blockWithoutSubIndexAccessTransmitter;
                // The foreach loop casts each entry to ParameterBase, so every item returned by
                // the parsers must derive from it or this loop throws an InvalidCastException.
                foreach (ParameterBase item in recordItemCollection) {
                    item.Transmitter = blockWithoutSubIndexAccessTransmitter;
                }
            }

            return returnVariable;
        }

        /// <summary>
        /// This returns the item's bitOffset attribute unchanged, as a ushort. Callers that store
        /// it as uint widen it implicitly.
        /// </summary>
        private static ushort GetBitOffset(RecordItemT recordItem)
        {
            return recordItem.bitOffset;
        }

        /// <summary>
        /// This builds a boolean item. The steps are shared with the other item parsers: the type
        /// check, the name key, the structured Id from the variable Id and subindex, a connected
        /// primitive value, the default value, constraints, the access right, and an optional
        /// per-item transmitter.
        /// </summary>
        private IRecordItem ParseBooleanTRecordItem(RecordItemT recordItem, RecordVariable recordVariable, RecordItemInfoT[] recordItemInfos)
        {
            #region check

            // This repeats the dispatcher's exact-type test so the method also guards its own cast
            // to BooleanT below.
            if (recordItem.Item.GetType() != typeof(BooleanT)) {
                throw new ArgumentException("variable");
            }

            #endregion

            // A record item without a Name element gets an empty NameKey instead of null.
            string idRecordItemName = string.Empty;
            if (recordItem.Name != null) {
                idRecordItemName = recordItem.Name.textId;
            }

            var bitOffset = GetBitOffset(recordItem);
            var subIndex = InstantiationHelper_IODD_1_0_1.GetSubindex(recordItem);

            // The subindex is formatted with the invariant culture so the Id never depends on the
            // machine's locale. For example, subindex 3 becomes "3", which is then combined with
            // the variable's Id.
            string subIndexString = Convert.ToString(subIndex, CultureInfo.InvariantCulture);
            string id = IdHelper.CreateStructuredId(recordVariable.Id, subIndexString);
            var booleanTAbstractValues = ((BooleanT)recordItem.Item).SingleValue;

            var booleanRecordItem = new BooleanRecordItem(recordVariable) {
                Id = id,
                NameKey = idRecordItemName,
                BitOffset = bitOffset,
                SubIndex = subIndex
            };

            // The primitive value is connected before the default is written into it, so the
            // assignment below lands in the value that the item actually exposes.
            var booleanValue = new PrimitiveValue<bool>();
            booleanRecordItem.ConnectValue(booleanValue);

            // The default text is looked up in the record's RecordItemInfo entries by this item's
            // subindex. It is converted twice, once for the live value and once for DefaultValue,
            // and both start equal.
            string defaultValueAsString = InstantiationHelper_IODD_1_0_1.GetDefaultValue(recordItemInfos, InstantiationHelper_IODD_1_0_1.GetSubindex(recordItem));
            booleanValue.Value = InstantiationHelper_IODD_1_0_1.GetBooleanValue(defaultValueAsString);
            booleanRecordItem.DefaultValue = InstantiationHelper_IODD_1_0_1.GetBooleanValue(defaultValueAsString);
            booleanRecordItem.ValueChangeableByDevice = recordVariable.IsDynamic;
            // The allowed single values from the BooleanT element become the item's value
            // constraints.
            InstantiationHelper_IODD_1_0_1.SetBoolRecordItemValueConstraints(booleanTAbstractValues, booleanRecordItem);

            // An item-level accessRightRestriction overrides the variable's access right only when
            // the XML sets it; otherwise the item inherits the variable's right.
            booleanRecordItem.AccessRightRestriction = recordItem.accessRightRestrictionSpecified
                                                           ? InstantiationHelper_IODD_1_0_1.ConvertAccessRights(recordItem.accessRightRestriction)
                                                           : recordVariable.AccessRight;

            // A per-item transmitter is created only when the item has a DataPackageItem and the
            // record allows subindex access. It addresses the device by the parent variable's
            // Index. If either condition fails, the item has no transmitter from this method, and
            // the block transmitter in ParseRecord covers the no-subindex case.
            if (booleanRecordItem.DataPackageItem != null && recordVariable.SubIndexAccessSupported) {
                var booleanVariableRecordItemTransmitter = new BooleanVariableRecordItemTransmitter(recordVariable.Index);
                booleanVariableRecordItemTransmitter.SessionInfrastructure = _sessionInfrastructure;
                booleanVariableRecordItemTransmitter.InitializeMetaData(booleanRecordItem);
                booleanRecordItem.Transmitter = booleanVariableRecordItemTransmitter;
            }

            return booleanRecordItem;
        }

        /// <summary>
        /// This builds a 32-bit float item. It follows the same steps as the boolean parser, but
        /// the value is a PrimitiveValue of float and the constraints come from the Float32T Items.
        /// </summary>
        private IRecordItem ParseFloat32TRecordItem(RecordItemT recordItem, RecordVariable recordVariable, RecordItemInfoT[] recordItemInfos)
        {
            #region check

            if (recordItem.Item.GetType() != typeof(Float32T)) {
                throw new ArgumentException("variable");
            }

            #endregion

            string idRecordItemName = string.Empty;
            if (recordItem.Name != null) {
                idRecordItemName = recordItem.Name.textId;
            }

            // GetBitOffset returns a ushort. It is widened to uint here to match the BitOffset
            // property.
            uint bitOffset = GetBitOffset(recordItem);
            var subIndex = InstantiationHelper_IODD_1_0_1.GetSubindex(recordItem);

            string subIndexString = Convert.ToString(subIndex, CultureInfo.InvariantCulture);
            string id = IdHelper.CreateStructuredId(recordVariable.Id, subIndexString);
            var floatTAbstractValues = ((Float32T)recordItem.Item).Items;

            var floatRecordItem = new FloatRecordItem(recordVariable) {
                Id = id,
                NameKey = idRecordItemName,
                BitOffset = bitOffset,
                SubIndex = subIndex
            };

            var floatValue = new PrimitiveValue<float>();
            floatRecordItem.ConnectValue(floatValue);

            string defaultValueAsString = InstantiationHelper_IODD_1_0_1.GetDefaultValue(recordItemInfos, InstantiationHelper_IODD_1_0_1.GetSubindex(recordItem));
            // The default text is converted to a single-precision float for both the live value
            // and DefaultValue.
            floatValue.Value = InstantiationHelper_IODD_1_0_1.GetSingleFloatValue(defaultValueAsString);
            floatRecordItem.DefaultValue = InstantiationHelper_IODD_1_0_1.GetSingleFloatValue(defaultValueAsString);
            floatRecordItem.ValueChangeableByDevice = recordVariable.IsDynamic;
            // The Float32T Items are passed on so the helper can derive value constraints for this
            // item.
            InstantiationHelper_IODD_1_0_1.SetSingleRecordItemValueConstraints(floatTAbstractValues, floatRecordItem);

            floatRecordItem.AccessRightRestriction = recordItem.accessRightRestrictionSpecified
                                                         ? InstantiationHelper_IODD_1_0_1.ConvertAccessRights(recordItem.accessRightRestriction)
                                                         : recordVariable.AccessRight;

            if (floatRecordItem.DataPackageItem != null && recordVariable.SubIndexAccessSupported) {
                var floatVariableRecordItemTransmitter = new FloatVariableRecordItemTransmitter(recordVariable.Index);
                floatVariableRecordItemTransmitter.SessionInfrastructure = _sessionInfrastructure;
                floatVariableRecordItemTransmitter.InitializeMetaData(floatRecordItem);
                floatRecordItem.Transmitter = floatVariableRecordItemTransmitter;
            }

            return floatRecordItem;
        }

        /// <summary>
        /// This builds a signed integer item. Unlike the boolean and float items, it also carries
        /// the BitLength declared on the IntegerT element, and its value is held as a 64-bit long
        /// whatever that bit length is.
        /// </summary>
        private IRecordItem ParseIntegerTRecordItem(RecordItemT recordItem, RecordVariable recordVariable, RecordItemInfoT[] recordItemInfos)
        {
            #region check

            if (recordItem.Item.GetType() != typeof(IntegerT)) {
                throw new ArgumentException("variable");
            }

            #endregion

            string idRecordItemName = string.Empty;
            if (recordItem.Name != null) {
                idRecordItemName = recordItem.Name.textId;
            }

            var subIndex = InstantiationHelper_IODD_1_0_1.GetSubindex(recordItem);

            string subIndexString = Convert.ToString(subIndex, CultureInfo.InvariantCulture);
            string id = IdHelper.CreateStructuredId(recordVariable.Id, subIndexString);
            // The bit length comes from the data type element, while the bit offset comes from the
            // record item, which gives this item's position within the record.
            ushort bitLength = ((IntegerT)recordItem.Item).bitLength;
            uint bitOffset = GetBitOffset(recordItem);
            var integerTAbstractValues = ((IntegerT)recordItem.Item).Items;

            // Here ValueChangeableByDevice is set in the object initializer, whereas the boolean
            // and float parsers assign it after the value is connected.
            var integerRecordItem = new IntegerRecordItem(recordVariable) {
                Id = id,
                NameKey = idRecordItemName,
                BitOffset = bitOffset,
                BitLength = bitLength,
                SubIndex = subIndex,
                ValueChangeableByDevice = recordVariable.IsDynamic
            };

            var integerValue = new PrimitiveValue<long>();
            integerRecordItem.ConnectValue(integerValue);

            string defaultValueAsString = InstantiationHelper_IODD_1_0_1.GetDefaultValue(recordItemInfos, InstantiationHelper_IODD_1_0_1.GetSubindex(recordItem));
            // The default text is converted to a 64-bit signed integer for both the live value and
            // DefaultValue.
            integerValue.Value = InstantiationHelper_IODD_1_0_1.GetInteger64Value(defaultValueAsString);
            integerRecordItem.DefaultValue = InstantiationHelper_IODD_1_0_1.GetInteger64Value(defaultValueAsString);

            // The IntegerT Items are turned into this item's value constraints before the access
            // right is resolved.
            InstantiationHelper_IODD_1_0_1.SetIntegerRecordItemValueConstraints(integerTAbstractValues, integerRecordItem);
            integerRecordItem.AccessRightRestriction = recordItem.accessRightRestrictionSpecified
                                                           ? InstantiationHelper_IODD_1_0_1.ConvertAccessRights(recordItem.accessRightRestriction)
                                                           : recordVariable.AccessRight;

            if (integerRecordItem.DataPackageItem != null && recordVariable.SubIndexAccessSupported) {
                var integerVariableRecordItemTransmitter = new IntegerVariableRecordItemTransmitter(recordVariable.Index);
                integerVariableRecordItemTransmitter.SessionInfrastructure = _sessionInfrastructure;
                integerVariableRecordItemTransmitter.InitializeMetaData(integerRecordItem);
                integerRecordItem.Transmitter = integerVariableRecordItemTransmitter;
            }

            return integerRecordItem;
        }

        /// <summary>
        /// This builds an octet string item with a fixed byte Length taken from the OctetStringT
        /// element. The default is applied only when one is present.
        /// </summary>
        private IRecordItem ParseOctetStringTRecordItem(RecordItemT recordItem, RecordVariable recordVariable, RecordItemInfoT[] recordItemInfos)
        {
            #region check

            if (recordItem.Item.GetType() != typeof(OctetStringT)) {
                throw new ArgumentException("variable");
            }

            #endregion

            string idRecordItemName = string.Empty;
            if (recordItem.Name != null) {
                idRecordItemName = recordItem.Name.textId;
            }

            var subIndex = InstantiationHelper_IODD_1_0_1.GetSubindex(recordItem);

            string subIndexString = Convert.ToString(subIndex, CultureInfo.InvariantCulture);
            string id = IdHelper.CreateStructuredId(recordVariable.Id, subIndexString);
            // fixedLength is a byte, so the declared length is at most 255 octets. It is used both
            // as the item's Length and as the target length for converting the default.
            byte stringLength = ((OctetStringT)recordItem.Item).fixedLength;
            uint bitOffset = GetBitOffset(recordItem);

            var octetStringRecordItem = new OctetStringRecordItem(recordVariable) {
                Id = id,
                NameKey = idRecordItemName,
                BitOffset = bitOffset,
                Length = stringLength,
                SubIndex = subIndex
            };
            var octetStringValue = new PrimitiveBinaryDataValue();
            octetStringRecordItem.ConnectValue(octetStringValue);

            //Check default value
            string defaultValueAsString = InstantiationHelper_IODD_1_0_1.GetDefaultValue(recordItemInfos, InstantiationHelper_IODD_1_0_1.GetSubindex(recordItem));
            // The default is applied only when the lookup returns a non-empty string. Otherwise
            // both Value and DefaultValue keep whatever the new PrimitiveBinaryDataValue and the
            // item start with.
            if (!string.IsNullOrEmpty(defaultValueAsString)) {
                // The hex text is converted once, using the declared length, and the resulting
                // array is assigned to both the value and DefaultValue.
                byte[] tempByteArray = InstantiationHelper_IODD_1_0_1.HexStringToByteArray(defaultValueAsString, stringLength);
                octetStringValue.Value = tempByteArray;
                octetStringRecordItem.DefaultValue = tempByteArray;
            }
            // This is set after the default handling, but nothing between the two steps reads it,
            // so the order is not significant here.
            octetStringRecordItem.ValueChangeableByDevice = recordVariable.IsDynamic;

            octetStringRecordItem.AccessRightRestriction = recordItem.accessRightRestrictionSpecified
                                                               ? InstantiationHelper_IODD_1_0_1.ConvertAccessRights(recordItem.accessRightRestriction)
                                                               : recordVariable.AccessRight;

            if (octetStringRecordItem.DataPackageItem != null && recordVariable.SubIndexAccessSupported) {
                var octetStringVariableRecordItemTransmitter = new OctetStringVariableRecordItemTransmitter(recordVariable.Index);
                octetStringVariableRecordItemTransmitter.SessionInfrastructure = _sessionInfrastructure;
                octetStringVariableRecordItemTransmitter.InitializeMetaData(octetStringRecordItem);
                octetStringRecordItem.Transmitter = octetStringVariableRecordItemTransmitter;
            }

            return octetStringRecordItem;
        }

        #region RecordItem

        /// <summary>
        /// This dispatches on the exact runtime type of the item's data type element to one of
        /// eight parsers. A type outside that list raises an InstantiatorException.
        /// </summary>
        private IRecordItem ParseRecordItem(RecordItemT recordItem, RecordVariable recordVariable, RecordItemInfoT[] recordItemInfos)
        {
            try {
                // This comparison is exact, the same as in the individual parsers, so subclasses
                // of these XSD types do not match any branch.
                Type recordItemType = recordItem.Item.GetType();

                if (recordItemType == typeof(UIntegerT)) {
                    return ParseUIntegerTRecordItem(recordItem, recordVariable, recordItemInfos);
                }
                if (recordItemType == typeof(IntegerT)) {
                    return ParseIntegerTRecordItem(recordItem, recordVariable, recordItemInfos);
                }
                if (recordItemType == typeof(Float32T)) {
                    return ParseFloat32TRecordItem(recordItem, recordVariable, recordItemInfos);
                }
                if (recordItemType == typeof(BooleanT)) {
                    return ParseBooleanTRecordItem(recordItem, recordVariable, recordItemInfos);
                }
                if (recordItemType == typeof(TimeT)) {
                    return ParseTimeTRecordItem(recordItem, recordVariable, recordItemInfos);
                }
                if (recordItemType == typeof(TimeSpanT)) {
                    return ParseTimeSpanTRecordItem(recordItem, recordVariable, recordItemInfos);
                }
                if (recordItemType == typeof(StringT)) {
                    return ParseStringTRecordItem(recordItem, recordVariable, recordItemInfos);
                }
                if (recordItemType == typeof(OctetStringT)) {
                    return ParseOctetStringTRecordItem(recordItem, recordVariable, recordItemInfos);
                }

                // This is reached only when none of the eight supported data types matched.
                throw new InstantiatorException(recordItem);
            }
            catch (InterpreterException ex) {
                // An InterpreterException from any parser is rethrown as a new
                // InterpreterException that carries the variable Id, Index and raw subindex ahead
                // of the original message. For example, it reads "Invalid record item! Id = V_X
                // Index = 64  Subindex = 2    <message>". Only the message is carried over.
                // Exceptions of other types, such as the parsers' ArgumentException, pass through
                // unchanged.
                throw new InterpreterException(string.Format(
                    "Invalid record item! Id = {0}  Index = {1}  Subindex = {2}    {3}",
                    recordVariable.Id, recordVariable.Index, recordItem.subindex, ex.Message));
            }
        }

        /// <summary>
        /// This builds the record variable header without its items. It decides whether subindex
        /// access is enabled, and copies over the Id, Index, name and description keys, the dynamic
        /// flag, the bit length and the access right.
        /// </summary>
        private RecordVariable ParseRecordVariable(VariableT variable)
        {
            if (variable == null) {
                throw new ArgumentNullException("variable");
            }

            // The XML flag is only a starting point. Both the session setting and the index rule
            // below can turn it off, but neither can turn it on.
            bool subIndexAccessSupported = ((RecordT)variable.Item).subindexAccessSupported;
            // Subindex access is disabled by default. It stays enabled only when the setting
            // exists and parses as false.
            var disableSubIndex = true;

            // Here is a worked example of the setting. If it is missing, disableSubIndex stays
            // true. If it is "False", TryParse succeeds and stores false, so the XML flag is kept.
            // If it is "yes", or a value that is not a string (the "as" cast then gives null),
            // TryParse fails and stores false, and the next line restores true.
            if (_sessionInfrastructure.Settings.AdditionalSettings.Contains("Instantiators.DisableSubindexAccessSupport")) {
                if (bool.TryParse(_sessionInfrastructure.Settings.AdditionalSettings["Instantiators.DisableSubindexAccessSupport"] as string, out disableSubIndex) == false) {
                    disableSubIndex = true;
                }
            }

            // When the setting disables subindex access, the decision applies to every record
            // variable in the session, whatever its XML says.
            if (disableSubIndex) {
                subIndexAccessSupported = false;
            }

            // Direct parameters has subindex access not support
            if (variable.index == 1) {
                // This override applies regardless of the session setting.
                subIndexAccessSupported = false;
            }

            string returnVariableId = variable.id;
            ushort returnVariableIndex = variable.index;
            // A variable without a Name element gets an empty NameKey.
            string returnVariableIdName = string.Empty;
            if (variable.Name != null) {
                returnVariableIdName = variable.Name.textId;
            }

            string returnVariableDescriptionKey = InstantiationHelper_IODD_1_0_1.GetVariableDescriptionKey(variable);
            bool returnVariableDynamic = InstantiationHelper_IODD_1_0_1.GetIsDynamic(variable);

            // SubIndexAccessSupported is fixed here, before any item is parsed. Both the item
            // parsers and ParseRecord read this value to choose between per-item transmitters and
            // the block transmitter.
            var returnVariable = new RecordVariable {
                Id = returnVariableId,
                Index = returnVariableIndex,
                NameKey = returnVariableIdName,
                DescriptionKey = returnVariableDescriptionKey,
                IsDynamic = returnVariableDynamic,
                SubIndexAccessSupported = subIndexAccessSupported,
                BitLength = ((RecordT)variable.Item).bitLength
            };

            // The access right is set after construction. The item parsers later copy it to every
            // item that lacks its own restriction.
            AccessRight returnVariableAccessRight = InstantiationHelper_IODD_1_0_1.GetVariableAccessRights(variable);
            returnVariable.AccessRight = returnVariableAccessRight;

            return returnVariable;
        }

        /// <summary>
        /// This builds a string item with a fixed byte Length and a text encoding, both taken from
        /// the StringT element.
        /// </summary>
        private IRecordItem ParseStringTRecordItem(RecordItemT recordItem, RecordVariable recordVariable, RecordItemInfoT[] recordItemInfos)
        {
            #region check

            if (recordItem.Item.GetType() != typeof(StringT)) {
                throw new ArgumentException("variable");
            }

            #endregion

            string idRecordItemName = string.Empty;
            if (recordItem.Name != null) {
                idRecordItemName = recordItem.Name.textId;
            }

            var subIndex = InstantiationHelper_IODD_1_0_1.GetSubindex(recordItem);

            string subIndexString = Convert.ToString(subIndex, CultureInfo.InvariantCulture);
            string id = IdHelper.CreateStructuredId(recordVariable.Id, subIndexString);
            byte stringLength = ((StringT)recordItem.Item).fixedLength;
            uint bitOffset = GetBitOffset(recordItem);
            // The encoding attribute is mapped by the helper to the Encoding the item uses for its
            // text.
            Encoding encoding = InstantiationHelper_IODD_1_0_1.GetEncoding(((StringT)recordItem.Item).encoding);

            var stringRecordItem = new StringRecordItem(recordVariable) {
                Id = id,
                NameKey = idRecordItemName,
                BitOffset = bitOffset,
                Length = stringLength,
                SubIndex = subIndex,
                Encoding = encoding
            };
            var stringValue = new PrimitiveStringValue();
            stringRecordItem.ConnectValue(stringValue);
            //Check default value
            string defaultValueAsString = InstantiationHelper_IODD_1_0_1.GetDefaultValue(recordItemInfos, InstantiationHelper_IODD_1_0_1.GetSubindex(recordItem));
            // A present default is stored as-is, with no length check against Length. An empty or
            // missing default leaves the new PrimitiveStringValue and DefaultValue untouched.
            if (!string.IsNullOrEmpty(defaultValueAsString)) {
                stringValue.Value = defaultValueAsString;
                stringRecordItem.DefaultValue = defaultValueAsString;
            }
            stringRecordItem.ValueChangeableByDevice = recordVariable.IsDynamic;

            stringRecordItem.AccessRightRestriction = recordItem.accessRightRestrictionSpecified
                                                          ? InstantiationHelper_IODD_1_0_1.ConvertAccessRights(recordItem.accessRightRestriction)
                                                          : recordVariable.AccessRight;

            if (stringRecordItem.DataPackageItem != null && recordVariable.SubIndexAccessSupported) {
                var stringVariableRecordItemTransmitter = new StringVariableRecordItemTransmitter(recordVariable.Index);
                stringVariableRecordItemTransmitter.SessionInfrastructure = _sessionInfrastructure;
                stringVariableRecordItemTransmitter.InitializeMetaData(stringRecordItem);
                stringRecordItem.Transmitter = stringVariableRecordItemTransmitter;
            }

            return stringRecordItem;
        }

        /// <summary>
        /// This builds a time span item. Its value type is HighGranularityTimeSpan, and no value
        /// constraints are applied because the element supplies no value list here.
        /// </summary>
        private IRecordItem ParseTimeSpanTRecordItem(RecordItemT recordItem, RecordVariable recordVariable, RecordItemInfoT[] recordItemInfos)
        {
            #region check

            if (recordItem.Item.GetType() != typeof(TimeSpanT)) {
                throw new ArgumentException("variable");
            }

            #endregion

            string idRecordItemName = string.Empty;
            if (recordItem.Name != null) {
                idRecordItemName = recordItem.Name.textId;
            }

            uint bitOffset = GetBitOffset(recordItem);
            var subIndex = InstantiationHelper_IODD_1_0_1.GetSubindex(recordItem);

            string subIndexString = Convert.ToString(subIndex, CultureInfo.InvariantCulture);
            string id = IdHelper.CreateStructuredId(recordVariable.Id, subIndexString);

            var timeSpanRecordItem = new TimeSpanRecordItem(recordVariable) {
                Id = id,
                NameKey = idRecordItemName,
                BitOffset = bitOffset,
                SubIndex = subIndex
            };

            var timeSpanValue = new PrimitiveValue<HighGranularityTimeSpan>();
            timeSpanRecordItem.ConnectValue(timeSpanValue);

            string defaultValueAsString = InstantiationHelper_IODD_1_0_1.GetDefaultValue(recordItemInfos, InstantiationHelper_IODD_1_0_1.GetSubindex(recordItem));
            // Unlike the string, octet string and time parsers, this one always calls the
            // converter, even when the default text is empty. What an empty input yields is
            // decided by GetHighGranularityTimeSpanValue.
            timeSpanValue.Value = InstantiationHelper_IODD_1_0_1.GetHighGranularityTimeSpanValue(defaultValueAsString);
            timeSpanRecordItem.DefaultValue = InstantiationHelper_IODD_1_0_1.GetHighGranularityTimeSpanValue(defaultValueAsString);
            timeSpanRecordItem.ValueChangeableByDevice = recordVariable.IsDynamic;

            timeSpanRecordItem.AccessRightRestriction = recordItem.accessRightRestrictionSpecified
                                                            ? InstantiationHelper_IODD_1_0_1.ConvertAccessRights(recordItem.accessRightRestriction)
                                                            : recordVariable.AccessRight;

            if (timeSpanRecordItem.DataPackageItem != null && recordVariable.SubIndexAccessSupported) {
                var timeSpanVariableRecordItemTransmitter = new TimeSpanVariableRecordItemTransmitter(recordVariable.Index);
                timeSpanVariableRecordItemTransmitter.SessionInfrastructure = _sessionInfrastructure;
                timeSpanVariableRecordItemTransmitter.InitializeMetaData(timeSpanRecordItem);
                timeSpanRecordItem.Transmitter = timeSpanVariableRecordItemTransmitter;
            }

            return timeSpanRecordItem;
        }

        /// <summary>
        /// This builds a point-in-time item that holds a HighGranularityDateTime. It is the only
        /// parser that substitutes a fallback when no default is given.
        /// </summary>
        private IRecordItem ParseTimeTRecordItem(RecordItemT recordItem, RecordVariable recordVariable, RecordItemInfoT[] recordItemInfos)
        {
            #region check

            if (recordItem.Item.GetType() != typeof(TimeT)) {
                throw new ArgumentException("variable");
            }

            #endregion

            string idRecordItemName = string.Empty;
            if (recordItem.Name != null) {
                idRecordItemName = recordItem.Name.textId;
            }

            uint bitOffset = GetBitOffset(recordItem);
            var subIndex = InstantiationHelper_IODD_1_0_1.GetSubindex(recordItem);

            string subIndexString = Convert.ToString(subIndex, CultureInfo.InvariantCulture);
            string id = IdHelper.CreateStructuredId(recordVariable.Id, subIndexString);

            var timeRecordItem = new TimeRecordItem(recordVariable) {
                Id = id,
                NameKey = idRecordItemName,
                BitOffset = bitOffset,
                SubIndex = subIndex
            };

            var timeValue = new PrimitiveValue<HighGranularityDateTime>();
            timeRecordItem.ConnectValue(timeValue);

            string defaultValueAsString = InstantiationHelper_IODD_1_0_1.GetDefaultValue(recordItemInfos, InstantiationHelper_IODD_1_0_1.GetSubindex(recordItem));
            // A non-empty default is converted twice, once for the live value and once for
            // DefaultValue.
            if (!string.IsNullOrEmpty(defaultValueAsString)) {
                timeValue.Value = InstantiationHelper_IODD_1_0_1.GetHighGranularityDateTimeValue(defaultValueAsString);
                timeRecordItem.DefaultValue = InstantiationHelper_IODD_1_0_1.GetHighGranularityDateTimeValue(defaultValueAsString);
            }
            else {
                // Without a default, both the live value and DefaultValue start at the item's
                // MinimumDate rather than at the type's default value.
                timeValue.Value = timeRecordItem.MinimumDate;
                timeRecordItem.DefaultValue = timeRecordItem.MinimumDate;
            }

            timeRecordItem.ValueChangeableByDevice = recordVariable.IsDynamic;

            timeRecordItem.AccessRightRestriction = recordItem.accessRightRestrictionSpecified
                                                        ? InstantiationHelper_IODD_1_0_1.ConvertAccessRights(recordItem.accessRightRestriction)
                                                        : recordVariable.AccessRight;

            if (timeRecordItem.DataPackageItem != null && recordVariable.SubIndexAccessSupported) {
                var timeVariableRecordItemTransmitter = new TimeVariableRecordItemTransmitter(recordVariable.Index);
                timeVariableRecordItemTransmitter.SessionInfrastructure = _sessionInfrastructure;
                timeVariableRecordItemTransmitter.InitializeMetaData(timeRecordItem);
                timeRecordItem.Transmitter = timeVariableRecordItemTransmitter;
            }

            return timeRecordItem;
        }

        /// <summary>
        /// This builds an unsigned integer item. It mirrors the signed integer parser, but holds
        /// its value as a 64-bit ulong, and its constraints come from the UIntegerT Items.
        /// </summary>
        private IRecordItem ParseUIntegerTRecordItem(RecordItemT recordItem, RecordVariable recordVariable, RecordItemInfoT[] recordItemInfos)
        {
            #region check

            if (recordItem.Item.GetType() != typeof(UIntegerT)) {
                throw new ArgumentException("variable");
            }

            #endregion

            string idRecordItemName = string.Empty;
            if (recordItem.Name != null) {
                idRecordItemName = recordItem.Name.textId;
            }

            var subIndex = InstantiationHelper_IODD_1_0_1.GetSubindex(recordItem);

            string subIndexString = Convert.ToString(subIndex, CultureInfo.InvariantCulture);
            string id = IdHelper.CreateStructuredId(recordVariable.Id, subIndexString);
            var uIntegerTAbstractValues = ((UIntegerT)recordItem.Item).Items;
            // The bit length declared on the UIntegerT element is stored on the item together with
            // the record-relative bit offset.
            ushort bitLength = ((UIntegerT)recordItem.Item).bitLength;
            uint bitOffset = GetBitOffset(recordItem);

            var uIntegerRecordItem = new UIntegerRecordItem(recordVariable) {
                Id = id,
                NameKey = idRecordItemName,
                BitOffset = bitOffset,
                BitLength = bitLength,
                SubIndex = subIndex,
                ValueChangeableByDevice = recordVariable.IsDynamic
            };

            var uintValue = new PrimitiveValue<ulong>();
            uIntegerRecordItem.ConnectValue(uintValue);

            string defaultValueAsString = InstantiationHelper_IODD_1_0_1.GetDefaultValue(recordItemInfos, InstantiationHelper_IODD_1_0_1.GetSubindex(recordItem));
            // The default text is converted to a 64-bit unsigned integer for both the live value
            // and DefaultValue.
            uintValue.Value = InstantiationHelper_IODD_1_0_1.GetUInteger64Value(defaultValueAsString);
            uIntegerRecordItem.DefaultValue = InstantiationHelper_IODD_1_0_1.GetUInteger64Value(defaultValueAsString);
            // Constraints are applied after the default has been assigned, and the parser does not
            // recheck the default against them.
            InstantiationHelper_IODD_1_0_1.SetUIntegerRecordItemValueConstraints(uIntegerTAbstractValues, uIntegerRecordItem);
            uIntegerRecordItem.AccessRightRestriction = recordItem.accessRightRestrictionSpecified
                ? InstantiationHelper_IODD_1_0_1.ConvertAccessRights(recordItem.accessRightRestriction)
                : recordVariable.AccessRight;

            // As in the other parsers, this transmitter exists only with subindex access and a
            // DataPackageItem, and it addresses the parent variable's Index.
            if (uIntegerRecordItem.DataPackageItem != null && recordVariable.SubIndexAccessSupported) {
                var uIntegerVariableRecordItemTransmitter = new UIntegerVariableRecordItemTransmitter(recordVariable.Index);
                uIntegerVariableRecordItemTransmitter.SessionInfrastructure = _sessionInfrastructure;
                uIntegerVariableRecordItemTransmitter.InitializeMetaData(uIntegerRecordItem);
                uIntegerRecordItem.Transmitter = uIntegerVariableRecordItemTransmitter;
            }

            return uIntegerRecordItem;
        }

        #endregion
    }
}
