using System;
using System.Globalization;
using DradeNia.DDInterpreter.BusinessLogic.DDManagement.XSDObjectModel_IODD_1_0_1;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Communication;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Factory.Instantiators
{

    /// <summary>
    /// Instantiator for process data records. 
    /// </summary>
    /// <remarks>
    /// @req DINT_fr_182
    /// @req IODD_fr_345
    /// @spec IO-Link Device Description V1.1, Appendix B.2
    /// 
    /// @design
    ///   Scope: implementation, BL
    ///   Constraints: none
    /// 
    /// @remarks
    ///   Note: Instantiator for process data records having component process data in or out. The device object 
    ///   model element "RecordProcessDataItem" contains a collection of record items ("IRecordItem"), which 
    ///   share the process data transmitter of the record.
    /// </remarks>
    internal sealed class ProcessDataRecordInstantiator_IODD_1_0_1
    {
        //private members

        /// <summary>
        /// Whether the process data record is in or out
        /// </summary>
        private Boolean _isProcessDataIn;

        /// <summary>
        /// The required session infrastructure.
        /// </summary>
        private ISessionInfrastructure _sessionInfrastructure;


        //public members


        /// <summary>
        /// Parses a process data XSD element.
        /// </summary>
        /// <param name="processDataItemT">Process data element.</param>
        /// <param name="isProcessDataIn">True if process data in, false otherwise.</param>
        /// <param name="sessionInfrastructure">Session infrastructure.</param>
        /// <returns>The newly created device record collection model.</returns>
        public RecordProcessDataItem ParseRecord(ProcessDataItemT processDataItemT, Boolean isProcessDataIn, ISessionInfrastructure sessionInfrastructure)
        {
            if (processDataItemT == null) throw new ArgumentNullException("processDataItemT");

            // The check requires the element to be exactly RecordT, because ParseRecordDataItemT
            // and the item loop cast to RecordT without checking again.
            if (processDataItemT.Item.GetType() != typeof(RecordT))
            {
                throw new ArgumentException("Wrong type passed.", "processDataItemT");
            }

            if (sessionInfrastructure == null) throw new ArgumentNullException("sessionInfrastructure");
            // These fields must be assigned before ParseRecordDataItemT runs, because that method
            // reads the settings from _sessionInfrastructure and derives the record's access right
            // from _isProcessDataIn. Each call overwrites both fields, so one instance must not
            // parse two records at the same time.
            _sessionInfrastructure = sessionInfrastructure;

            _isProcessDataIn = isProcessDataIn;

            // The record is built before its items because each item takes the record as its
            // parent. The items also use the record's Id and AccessRight when they build their own
            // ids and default rights.
            RecordProcessDataItem returnValue = ParseRecordDataItemT(processDataItemT);

            RecordItemT[] recordItemTs = ((RecordT)processDataItemT.Item).RecordItem;

            RecordItemCollection recordItems = new RecordItemCollection();

            // Items are added in the order the device description lists them. With an empty item
            // array the record gets an empty collection.
            foreach (RecordItemT recordItemT in recordItemTs)
            {
                IRecordItem recordItem = ParseRecordItem(recordItemT, returnValue);

                recordItems.Add(recordItem);
            }

            // The items are attached before the transmitter is created, so InitializeMetaData sees
            // the complete record and its full item set.
            returnValue.SetRecordItems(recordItems);

            //Bit length
            returnValue.ProcessDataBitLength = processDataItemT.bitLength;

            // The record and all of its items share one transmitter instance, so reading or
            // writing any item goes through the record's process data block.
            RecordProcessDataItemBlockTransmitter recordProcessDataItemBlockTransmitter = new RecordProcessDataItemBlockTransmitter();
            recordProcessDataItemBlockTransmitter.SessionInfrastructure = _sessionInfrastructure;
            recordProcessDataItemBlockTransmitter.InitializeMetaData(returnValue);

            returnValue.Transmitter = recordProcessDataItemBlockTransmitter;
            // Every record item returned by ParseRecordItem is cast to ParameterBase here, and the
            // cast throws for any item that does not derive from it.
            foreach (BasicComponents.BasicDeviceModel.Parameter.ParameterBase item in recordItems)
            {
                item.Transmitter = recordProcessDataItemBlockTransmitter;
            }

            return returnValue;
        }


        //private static members


        /// <summary>
        /// Gets the access right restrictions of a record item.
        /// </summary>
        /// <param name="recordItemT">Record item.</param>
        /// <param name="recordProcessDataItem">Record process data item.</param>
        /// <returns>Access rights.</returns>
        private static AccessRight GetAccessRightRestrictions(RecordItemT recordItemT, RecordProcessDataItem recordProcessDataItem)
        {
            // An item without its own restriction inherits the record's right. That right is
            // ReadOnly for process data in and ReadWrite for process data out.
            if (recordItemT.accessRightRestrictionSpecified)
            {
                switch (recordItemT.accessRightRestriction)
                {
                    case AccessRightsT.ro:
                        return AccessRight.ReadOnly;
                    case AccessRightsT.rw:
                        return AccessRight.ReadWrite;
                    case AccessRightsT.wo:
                        return AccessRight.WriteOnly;
                    // Any enum value not handled above falls back to the most restrictive right,
                    // ReadOnly.
                    default:
                        return AccessRight.ReadOnly;
                }
            }
            return recordProcessDataItem.AccessRight;
        }

        /// <summary>
        /// Gets bitOffset for a record item.
        /// </summary>
        /// <param name="recordItem">The record item.</param>
        /// <returns>Found bitOffset.</returns>
        private static UInt16 GetBitOffset(RecordItemT recordItem)
        {
            return recordItem.bitOffset;
        }

        /// <summary>
        /// Every item and the record itself are marked as changeable by the device, because their
        /// values come from the cyclic process data and not from user edits.
        /// </summary>
        private static Boolean GetDynamic()
        {
            /* Process data records are always dynamic */
            return true;
        }


        //private members


        /// <summary>
        /// Parses a boolean record item XSD element.
        /// </summary>
        /// <param name="recordItem">Boolean record item element to parse.</param>
        /// <param name="recordProcessDataItem">Recordprocess data item of the boolean record item.</param>
        /// <returns>The newly created devie boolean record item model.</returns>
        private BooleanRecordItem ParseBooleanRecordItem(RecordItemT recordItem, RecordProcessDataItem recordProcessDataItem)
        {
            if (recordItem == null) throw new ArgumentNullException("recordItem");

            if (recordItem.Item.GetType() != typeof(BooleanT))
            {
                throw new ArgumentException("Wrong type passed.", "recordItem");
            }


            /* Name */
            String nameKey = String.Empty;
            if (recordItem.Name != null)
            {
                nameKey = recordItem.Name.textId;
            }

            UInt16 bitOffset = GetBitOffset(recordItem);
            AccessRight accessRightRestriction = GetAccessRightRestrictions(recordItem, recordProcessDataItem);
            BooleanValueT[] valueTs = ((BooleanT)recordItem.Item).SingleValue;

            Byte subIndexNumberValue = recordItem.subindex;
            String subIndex = Convert.ToString(subIndexNumberValue, CultureInfo.InvariantCulture);
            // The item id combines the record id with the subindex, formatted with the invariant
            // culture so it does not depend on the machine's locale. For example, subindex 3
            // always gives "3", whatever the culture.
            String id = BasicComponents.BasicDeviceModel.Parameter.IdHelper.CreateStructuredId(recordProcessDataItem.Id, subIndex);

            BooleanRecordItem returnValue = new BooleanRecordItem(recordProcessDataItem);
            returnValue.NameKey = nameKey;
            returnValue.SubIndex = subIndexNumberValue;
            returnValue.Id = id;
            returnValue.AccessRightRestriction = accessRightRestriction;
            returnValue.ValueChangeableByDevice = GetDynamic();
            returnValue.BitOffset = bitOffset;

            BasicComponents.BasicDeviceModel.Parameter.PrimitiveValue<bool> value = new BasicComponents.BasicDeviceModel.Parameter.PrimitiveValue<bool>();
            returnValue.ConnectValue(value);

            // Value constraints are applied after ConnectValue, so the helper works on an item
            // that already has its value holder.
            InstantiationHelper_IODD_1_0_1.SetBoolRecordItemValueConstraints(valueTs, returnValue);

            return returnValue;
        }

        /// <summary>
        /// Parses a float record item XSD element.
        /// </summary>
        /// <param name="recordItem">Float record item element to parse.</param>
        /// <param name="recordProcessDataItem">Record process data item of the float record item.</param>
        /// <returns>The newly created devie float record item model.</returns>
        private FloatRecordItem ParseFloatRecordItem(RecordItemT recordItem, RecordProcessDataItem recordProcessDataItem)
        {
            if (recordItem == null) throw new ArgumentNullException("recordItem");

            if (recordItem.Item.GetType() != typeof(Float32T))
            {
                throw new ArgumentException("Wrong type passed.", "recordItem");
            }


            /* Name */
            String nameKey = String.Empty;
            if (recordItem.Name != null)
            {
                nameKey = recordItem.Name.textId;
            }

            UInt16 bitOffset = GetBitOffset(recordItem);
            AccessRight accessRightRestriction = GetAccessRightRestrictions(recordItem, recordProcessDataItem);
            AbstractValueT[] valueTs = ((Float32T)recordItem.Item).Items;

            Byte subIndexNumberValue = recordItem.subindex;
            String subIndex = Convert.ToString(subIndexNumberValue, CultureInfo.InvariantCulture);
            String id = BasicComponents.BasicDeviceModel.Parameter.IdHelper.CreateStructuredId(recordProcessDataItem.Id, subIndex);

            FloatRecordItem returnValue = new FloatRecordItem(recordProcessDataItem);
            returnValue.NameKey = nameKey;
            returnValue.SubIndex = subIndexNumberValue;
            returnValue.Id = id;
            returnValue.AccessRightRestriction = accessRightRestriction;
            returnValue.ValueChangeableByDevice = GetDynamic();
            returnValue.BitOffset = bitOffset;

            BasicComponents.BasicDeviceModel.Parameter.PrimitiveValue<float> value = new BasicComponents.BasicDeviceModel.Parameter.PrimitiveValue<float>();
            returnValue.ConnectValue(value);

            InstantiationHelper_IODD_1_0_1.SetSingleRecordItemValueConstraints(valueTs, returnValue);

            return returnValue;
        }

        /// <summary>
        /// Parses a integer record item XSD element.
        /// </summary>
        /// <param name="recordItem">Integer record item element to parse.</param>
        /// <param name="recordProcessDataItem">Record process data item.</param>
        /// <returns>The newly created devie integer record item model.</returns>
        private IntegerRecordItem ParseIntegerRecordItem(RecordItemT recordItem, RecordProcessDataItem recordProcessDataItem)
        {
            if (recordItem == null) throw new ArgumentNullException("recordItem");

            if (recordItem.Item.GetType() != typeof(IntegerT))
            {
                throw new ArgumentException("Wrong type passed.", "recordItem");
            }

            // The bit length comes from the integer type element and not from the record item.
            UInt16 bitLength = ((IntegerT)recordItem.Item).bitLength;

            /* Name */
            String nameKey = String.Empty;
            if (recordItem.Name != null)
            {
                nameKey = recordItem.Name.textId;
            }

            UInt16 bitOffset = GetBitOffset(recordItem);
            AccessRight accessRightRestriction = GetAccessRightRestrictions(recordItem, recordProcessDataItem);
            AbstractValueT[] valueTs = ((IntegerT)recordItem.Item).Items;

            Byte subIndexNumberValue = recordItem.subindex;
            String subIndex = Convert.ToString(subIndexNumberValue, CultureInfo.InvariantCulture);
            String id = BasicComponents.BasicDeviceModel.Parameter.IdHelper.CreateStructuredId(recordProcessDataItem.Id, subIndex);

            IntegerRecordItem returnValue = new IntegerRecordItem(recordProcessDataItem);
            returnValue.BitLength = bitLength;
            returnValue.NameKey = nameKey;
            returnValue.SubIndex = subIndexNumberValue;
            returnValue.Id = id;
            returnValue.AccessRightRestriction = accessRightRestriction;
            returnValue.ValueChangeableByDevice = GetDynamic();
            returnValue.BitOffset = bitOffset;

            // Signed items are always held as Int64, whatever their bit length. The range allowed
            // by BitLength is kept separately from the storage type.
            BasicComponents.BasicDeviceModel.Parameter.PrimitiveValue<Int64> value = new BasicComponents.BasicDeviceModel.Parameter.PrimitiveValue<Int64>();
            returnValue.ConnectValue(value);

            // Only the integer, unsigned integer, float and boolean items receive value
            // constraints. The string, octet string, time and time span items get none.
            InstantiationHelper_IODD_1_0_1.SetIntegerRecordItemValueConstraints(valueTs, returnValue);

            return returnValue;
        }

        /// <summary>
        /// Parses a octet string record item XSD element.
        /// </summary>
        /// <param name="recordItem">Octet string record item element to parse.</param>
        /// <param name="recordProcessDataItem">Record process data item of the octet string record item.</param>
        /// <returns>The newly created devie oct string record item model.</returns>
        private OctetStringRecordItem ParseOctetStringRecordItem(RecordItemT recordItem, RecordProcessDataItem recordProcessDataItem)
        {
            if (recordItem == null) throw new ArgumentNullException("recordItem");

            if (recordItem.Item.GetType() != typeof(OctetStringT))
            {
                throw new ArgumentException("Wrong type passed.", "recordItem");
            }


            /* Name */
            String nameKey = String.Empty;
            if (recordItem.Name != null)
            {
                nameKey = recordItem.Name.textId;
            }

            AccessRight accessRightRestriction = GetAccessRightRestrictions(recordItem, recordProcessDataItem);

            Byte subIndexNumberValue = recordItem.subindex;
            String subIndex = Convert.ToString(subIndexNumberValue, CultureInfo.InvariantCulture);
            String id = BasicComponents.BasicDeviceModel.Parameter.IdHelper.CreateStructuredId(recordProcessDataItem.Id, subIndex);

            // The fixed length is a Byte, so the item Length can be at most 255.
            Byte fixedLength = ((OctetStringT)recordItem.Item).fixedLength;
            UInt16 bitOffset = GetBitOffset(recordItem);

            OctetStringRecordItem returnValue = new OctetStringRecordItem(recordProcessDataItem);
            returnValue.NameKey = nameKey;
            returnValue.SubIndex = subIndexNumberValue;
            returnValue.Id = id;
            returnValue.AccessRightRestriction = accessRightRestriction;
            returnValue.ValueChangeableByDevice = GetDynamic();
            returnValue.BitOffset = bitOffset;
            // For octet strings, Length holds the fixed byte count given in the device
            // description.
            returnValue.Length = fixedLength;

            BasicComponents.BasicDeviceModel.Parameter.PrimitiveBinaryDataValue value = new BasicComponents.BasicDeviceModel.Parameter.PrimitiveBinaryDataValue();
            returnValue.ConnectValue(value);

            return returnValue;
        }

        /// <summary>
        /// Parses a record element.
        /// </summary>
        /// <param name="processDataItemT">Record element to parse.</param>
        /// <returns>The newly created RecordProcessDataItem.</returns>
        private RecordProcessDataItem ParseRecordDataItemT(ProcessDataItemT processDataItemT)
        {
            if (processDataItemT == null) throw new ArgumentNullException("processDataItemT");

            // The device description's flag is only a starting value and may be overridden by the
            // session setting below.
            Boolean subindexAccessSupported = ((RecordT)processDataItemT.Item).subindexAccessSupported;

            Boolean disableSubindexAccessSupport = true;
            // The setting is read only when present. If it is absent or its value does not parse
            // as a Boolean, subindex access is disabled, so a setting of "false" is the only way
            // to keep the device description's subindexAccessSupported flag.
            if (this._sessionInfrastructure.Settings.AdditionalSettings.Contains("Instantiators.DisableSubindexAccessSupport"))
            {
                if (!Boolean.TryParse(this._sessionInfrastructure.Settings.AdditionalSettings["Instantiators.DisableSubindexAccessSupport"] as String, out disableSubindexAccessSupport))
                {
                    disableSubindexAccessSupport = true;
                }
            }

            // Workaround: not all vendors follow strictly the IODD schema and/or the IOL guidelines,
            // that's why sometimes subIndexAccessSupported == true even if not valid (some vendors fix this later...)
            // -> specified in the settings
            if (disableSubindexAccessSupport)
            {
                subindexAccessSupported = false;
            }

            String id = processDataItemT.id;

            /* Name */
            String nameKey = String.Empty;
            if (processDataItemT.Name != null)
            {
                nameKey = processDataItemT.Name.textId;
            }


            // This is the bit length of the whole process data element. The record's own BitLength
            // comes from the RecordT element instead.
            UInt16 bitLength = processDataItemT.bitLength;

            // Process data in is read from the device only, so its record is ReadOnly. Process
            // data out can be written, so its record is ReadWrite.
            AccessRight accessRight = AccessRight.ReadOnly;
            if (!this._isProcessDataIn)
            {
                accessRight = AccessRight.ReadWrite;
            }

            RecordProcessDataItem returnValue = new RecordProcessDataItem();
            returnValue.SubIndexAccessSupported = subindexAccessSupported;
            returnValue.BitLength = ((RecordT)processDataItemT.Item).bitLength;
            returnValue.Id = id;
            returnValue.NameKey = nameKey;
            returnValue.AccessRight = accessRight;
            returnValue.ProcessDataBitLength = bitLength;
            returnValue.ValueChangeableByDevice = GetDynamic();

            return returnValue;
        }

        /// <summary>
        /// Parses single record item XSD element.
        /// </summary>
        /// <param name="recordItem">Record item to parse.</param>
        /// <param name="recordProcessDataItem">Record process data item of the record item.</param>
        /// <returns>The newly created Record item model.</returns>
        private IRecordItem ParseRecordItem(RecordItemT recordItem, RecordProcessDataItem recordProcessDataItem)
        {
            // Dispatch compares exact runtime types, so a subclass of one of these element types
            // is not matched and ends in the exception below.
            Type recordItemType = recordItem.Item.GetType();

            if (recordItemType == typeof(UIntegerT))
            {
                return ParseUIntegerRecordItem(recordItem, recordProcessDataItem);
            }
            else if (recordItemType == typeof(IntegerT))
            {
                return ParseIntegerRecordItem(recordItem, recordProcessDataItem);
            }
            else if (recordItemType == typeof(Float32T))
            {
                return ParseFloatRecordItem(recordItem, recordProcessDataItem);
            }
            else if (recordItemType == typeof(BooleanT))
            {
                return ParseBooleanRecordItem(recordItem, recordProcessDataItem);
            }
            else if (recordItemType == typeof(TimeT))
            {
                return ParseTimeRecordItem(recordItem, recordProcessDataItem);
            }
            else if (recordItemType == typeof(TimeSpanT))
            {
                return ParseTimeSpanRecordItem(recordItem, recordProcessDataItem);
            }
            else if (recordItemType == typeof(StringT))
            {
                return ParseStringRecordItem(recordItem, recordProcessDataItem);
            }
            else if (recordItemType == typeof(OctetStringT))
            {
                return ParseOctetStringRecordItem(recordItem, recordProcessDataItem);
            }

            // This is reached by any record item type not listed above, and it aborts parsing of
            // the whole record.
            throw new InstantiatorException(recordItem);
        }

        /// <summary>
        /// Parses a string record item XSD element.
        /// </summary>
        /// <param name="recordItem">String record item element to parse.</param>
        /// <param name="recordProcessDataItem">Record process data item of the string record item.</param>
        /// <returns>The newly created devie string record item model.</returns>
        private StringRecordItem ParseStringRecordItem(RecordItemT recordItem, RecordProcessDataItem recordProcessDataItem)
        {
            if (recordItem == null) throw new ArgumentNullException("recordItem");

            if (recordItem.Item.GetType() != typeof(StringT))
            {
                throw new ArgumentException("Wrong type passed.", "recordItem");
            }


            /* Name */
            String nameKey = String.Empty;
            if (recordItem.Name != null)
            {
                nameKey = recordItem.Name.textId;
            }

            AccessRight accessRightRestriction = GetAccessRightRestrictions(recordItem, recordProcessDataItem);

            Byte subIndexNumberValue = recordItem.subindex;
            String subIndex = Convert.ToString(subIndexNumberValue, CultureInfo.InvariantCulture);
            String id = BasicComponents.BasicDeviceModel.Parameter.IdHelper.CreateStructuredId(recordProcessDataItem.Id, subIndex);

            // The encoding is converted to the model's encoding through the helper. Length holds
            // the fixed string length from the device description.
            CharacterEncodingT characterEncoding = ((StringT)recordItem.Item).encoding;
            Byte fixedLength = ((StringT)recordItem.Item).fixedLength;
            UInt16 bitOffset = GetBitOffset(recordItem);

            StringRecordItem returnValue = new StringRecordItem(recordProcessDataItem);
            returnValue.NameKey = nameKey;
            returnValue.SubIndex = subIndexNumberValue;
            returnValue.Id = id;
            returnValue.AccessRightRestriction = accessRightRestriction;
            returnValue.ValueChangeableByDevice = GetDynamic();
            returnValue.BitOffset = bitOffset;
            returnValue.Encoding = InstantiationHelper_IODD_1_0_1.GetEncoding(characterEncoding);
            returnValue.Length = fixedLength;

            BasicComponents.BasicDeviceModel.Parameter.PrimitiveStringValue value = new BasicComponents.BasicDeviceModel.Parameter.PrimitiveStringValue();
            returnValue.ConnectValue(value);

            return returnValue;
        }

        /// <summary>
        /// Parses a time record item XSD element.
        /// </summary>
        /// <param name="recordItem">Time record item element to parse.</param>
        /// <param name="recordProcessDataItem">Process data item of the time record item.</param>
        /// <returns>The newly created device time record item model.</returns>
        private TimeRecordItem ParseTimeRecordItem(RecordItemT recordItem, RecordProcessDataItem recordProcessDataItem)
        {
            if (recordItem == null) throw new ArgumentNullException("recordItem");

            if (recordItem.Item.GetType() != typeof(TimeT))
            {
                throw new ArgumentException("Wrong type passed.", "recordItem");
            }


            /* Name */
            String nameKey = String.Empty;
            if (recordItem.Name != null)
            {
                nameKey = recordItem.Name.textId;
            }

            UInt16 bitOffset = GetBitOffset(recordItem);
            AccessRight accessRightRestriction = GetAccessRightRestrictions(recordItem, recordProcessDataItem);

            Byte subIndexNumberValue = recordItem.subindex;
            String subIndex = Convert.ToString(subIndexNumberValue, CultureInfo.InvariantCulture);
            String id = BasicComponents.BasicDeviceModel.Parameter.IdHelper.CreateStructuredId(recordProcessDataItem.Id, subIndex);

            TimeRecordItem returnValue = new TimeRecordItem(recordProcessDataItem);
            returnValue.NameKey = nameKey;
            returnValue.SubIndex = subIndexNumberValue;
            returnValue.Id = id;
            returnValue.AccessRightRestriction = accessRightRestriction;
            returnValue.ValueChangeableByDevice = GetDynamic();
            returnValue.BitOffset = bitOffset;

            // Time items are held as HighGranularityDateTime values and are given no value
            // constraints.
            BasicComponents.BasicDeviceModel.Parameter.PrimitiveValue<BasicComponents.BasicDeviceModel.Datatypes.HighGranularityDateTime> value = new BasicComponents.BasicDeviceModel.Parameter.PrimitiveValue<BasicComponents.BasicDeviceModel.Datatypes.HighGranularityDateTime>();
            returnValue.ConnectValue(value);

            return returnValue;
        }

        /// <summary>
        /// Parses a time span record item XSD element.
        /// </summary>
        /// <param name="recordItem">Time span record item element to parse.</param>
        /// <param name="recordProcessDataItem">Process data item of the time span record item.</param>
        /// <returns>The newly created device time span record item model.</returns>
        private TimeSpanRecordItem ParseTimeSpanRecordItem(RecordItemT recordItem, RecordProcessDataItem recordProcessDataItem)
        {
            if (recordItem == null) throw new ArgumentNullException("recordItem");

            if (recordItem.Item.GetType() != typeof(TimeSpanT))
            {
                throw new ArgumentException("Wrong type passed.", "recordItem");
            }


            /* Name */
            String nameKey = String.Empty;
            if (recordItem.Name != null)
            {
                nameKey = recordItem.Name.textId;
            }

            UInt16 bitOffset = GetBitOffset(recordItem);
            AccessRight accessRightRestriction = GetAccessRightRestrictions(recordItem, recordProcessDataItem);

            Byte subIndexNumberValue = recordItem.subindex;
            String subIndex = Convert.ToString(subIndexNumberValue, CultureInfo.InvariantCulture);
            String id = BasicComponents.BasicDeviceModel.Parameter.IdHelper.CreateStructuredId(recordProcessDataItem.Id, subIndex);

            TimeSpanRecordItem returnValue = new TimeSpanRecordItem(recordProcessDataItem);
            returnValue.NameKey = nameKey;
            returnValue.SubIndex = subIndexNumberValue;
            returnValue.Id = id;
            returnValue.AccessRightRestriction = accessRightRestriction;
            returnValue.ValueChangeableByDevice = GetDynamic();
            returnValue.BitOffset = bitOffset;

            // Time span items are held as HighGranularityTimeSpan values and are given no value
            // constraints.
            BasicComponents.BasicDeviceModel.Parameter.PrimitiveValue<BasicComponents.BasicDeviceModel.Datatypes.HighGranularityTimeSpan> value = new BasicComponents.BasicDeviceModel.Parameter.PrimitiveValue<BasicComponents.BasicDeviceModel.Datatypes.HighGranularityTimeSpan>();
            returnValue.ConnectValue(value);

            return returnValue;
        }

        /// <summary>
        /// Parses a unsigned integer record item XSD element.
        /// </summary>
        /// <param name="recordItem">Unsigned integer record item element to parse.</param>
        /// <param name="recordProcessDataItem">Record process data item of the unsigned integer record item.</param>
        /// <returns>The newly created device unsigned integer record item model.</returns>
        private UIntegerRecordItem ParseUIntegerRecordItem(RecordItemT recordItem, RecordProcessDataItem recordProcessDataItem)
        {
            if (recordItem == null) throw new ArgumentNullException("recordItem");

            if (recordItem.Item.GetType() != typeof(UIntegerT))
            {
                throw new ArgumentException("Wrong type passed.", "recordItem");
            }

            // The bit length comes from the unsigned integer type element. The value is always
            // held as UInt64, whatever this length is.
            UInt16 bitLength = ((UIntegerT)recordItem.Item).bitLength;

            /* Name */
            String nameKey = String.Empty;
            if (recordItem.Name != null)
            {
                nameKey = recordItem.Name.textId;
            }

            UInt16 bitOffset = GetBitOffset(recordItem);
            AccessRight accessRightRestriction = GetAccessRightRestrictions(recordItem, recordProcessDataItem);
            AbstractValueT[] valueTs = ((UIntegerT)recordItem.Item).Items;

            Byte subIndexNumberValue = recordItem.subindex;
            String subIndex = Convert.ToString(subIndexNumberValue, CultureInfo.InvariantCulture);
            String id = BasicComponents.BasicDeviceModel.Parameter.IdHelper.CreateStructuredId(recordProcessDataItem.Id, subIndex);

            UIntegerRecordItem returnValue = new UIntegerRecordItem(recordProcessDataItem);
            returnValue.BitLength = bitLength;
            returnValue.NameKey = nameKey;
            returnValue.SubIndex = subIndexNumberValue;
            returnValue.Id = id;
            returnValue.AccessRightRestriction = accessRightRestriction;
            returnValue.ValueChangeableByDevice = GetDynamic();
            returnValue.BitOffset = bitOffset;

            BasicComponents.BasicDeviceModel.Parameter.PrimitiveValue<UInt64> value = new BasicComponents.BasicDeviceModel.Parameter.PrimitiveValue<UInt64>();
            returnValue.ConnectValue(value);

            InstantiationHelper_IODD_1_0_1.SetUIntegerRecordItemValueConstraints(valueTs, returnValue);

            return returnValue;
        }
    }
}
