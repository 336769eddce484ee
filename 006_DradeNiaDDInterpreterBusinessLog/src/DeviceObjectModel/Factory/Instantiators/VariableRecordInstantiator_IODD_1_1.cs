using System;
using System.Globalization;
using BasicComponents.BasicDeviceModel.Communication;
using BasicComponents.BasicDeviceModel.Datatypes;
using BasicComponents.BasicDeviceModel.Parameter;
using DradeNia.DDInterpreter;
using DradeNia.DDInterpreter.BusinessLogic.DDManagement.XSDObjectModel_IODD_1_1;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Communication;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Factory.Instantiators
{
    /// <summary>
    /// Instantiates a <see cref="RecordVariable" />.
    /// </summary>
    public sealed class VariableRecordInstantiator_IODD_1_1
    {
        private readonly ISessionInfrastructure _sessionInfrastructure;

        /// <summary>
        /// Initializes a new instance of the VariableRecordInstantiator_IODD_1_1 class.
        /// </summary>
        /// <param name="sessionInfrastructure"> Provides access to the services of the device interpreter's session infrastructure. </param>
        public VariableRecordInstantiator_IODD_1_1(
            ISessionInfrastructure sessionInfrastructure )
        {
            _sessionInfrastructure = sessionInfrastructure;
        }

        /// <summary>
        /// Instantiates a <see cref="RecordVariable" /> and its item parameters.
        /// The <see cref="RecordVariable" />'s <see cref="ITransmitter" />
        /// and its item <see cref="IParameter" />s' <see cref="ITransmitter" />s
        /// are set. If subindex access is not supported, a block <see cref="ITransmitter" /> is assigned
        /// to the <see cref="RecordVariable" /> and to each of its item <see cref="IParameter" />s.
        /// </summary>
        /// <param name="variable"> RecordT variable instance will be transformed to a Variable-instance. </param>
        /// <returns> A <see cref="RecordVariable" />. </returns>
        /// <exception cref="ArgumentNullException"><paramref name="variable" /> is <see langword="null" />.</exception>
        /// <exception cref="ArgumentException"><paramref name="variable" />'s DataType element must be of type RecordT.</exception>
        /// <exception cref="InterpreterException"> The method "ParseRecordItem" throws an <see cref="InterpreterException" />.</exception>
        public IVariable ParseRecord( VariableT variable )
        {
            if( variable == null )
            {
                throw new ArgumentNullException( "variable" );
            }
            // An exact type match is required, so a subclass of RecordT is rejected. A null Item
            // throws NullReferenceException here rather than ArgumentException.
            if( variable.Item.GetType() != typeof( RecordT ) )
            {
                throw new ArgumentException( "Wrong type passed.", "variable" );
            }

            // The record is built first because every item needs its Id, Index, access right,
            // IsDynamic and SubIndexAccessSupported flag.
            RecordVariable result = ParseRecordVariable( variable );

            RecordItemT[] recordItems = ( (RecordT)variable.Item ).RecordItem;
            RecordItemCollection recordItemCollection = new RecordItemCollection();
            RecordItemInfoT[] recordItemInfos = variable.RecordItemInfo;
            // A null item array throws NullReferenceException here. An empty one yields a record
            // with an empty item collection. Items are added in the order they appear in the file.
            foreach( RecordItemT recordItem in recordItems )
            {
                // Each item gets the full info array and looks up its own entry by subindex.
                IRecordItem recordItemResult = ParseRecordItem( recordItem, result, recordItemInfos );
                recordItemCollection.Add( recordItemResult );
            }

            // The items are attached before the block transmitter is created, because the
            // transmitter initializes its metadata from the finished record.
            result.SetRecordItems( recordItemCollection );

            // When subindex access is off, one block transmitter is shared by the record and every
            // item, so any item read or write goes through the whole record at the record's index.
            // Items parsed earlier got no transmitter of their own in this case, because their own
            // check on SubIndexAccessSupported failed.
            if( !result.SubIndexAccessSupported )
            {
                RecordVariableBlockTransmitter rvbt = new RecordVariableBlockTransmitter
                {
                    SessionInfrastructure = _sessionInfrastructure
                };

                rvbt.InitializeMetaData( result );
                result.Transmitter = rvbt;
                // Every item is cast to ParameterBase here. A new item type that does not derive
                // from it would throw InvalidCastException at this point.
                foreach( ParameterBase recordItem in recordItemCollection )
                {
                    recordItem.Transmitter = rvbt;
                }
            }

            return result;
        }

        /// <summary>
        /// The file's 16-bit offset is widened to uint at each call site to match the BitOffset
        /// property.
        /// </summary>
        private static ushort GetBitOffset( RecordItemT recordItem )
        {
            return recordItem.bitOffset;
        }

        /// <summary>
        /// Instantiates a <see cref="BooleanT" /> RecordItem and connects it with the parent <see cref="RecordVariable" />.
        /// The <see cref="BitOffset" /> is also set in this case. In opposite to a "normal" <see cref="BooleanVariable" />
        /// the recordItem itself holds the value, because it can be read or written without affecting the other
        /// <see cref="RecordItem" />s of the <see cref="RecordVariable" />.
        /// </summary>
        /// <param name="recordItem"> RecordT item instance. </param>
        /// <param name="recordVariable"> Parent of the <see cref="RecordItem" />. </param>
        /// <param name="recordItemInfos"> Recordinfo element from xml file. </param>
        /// <returns>Instance of BooleanRecordItem.</returns>
        private IRecordItem ParseBooleanTRecordItem( RecordItemT recordItem, RecordVariable recordVariable,
            RecordItemInfoT[] recordItemInfos )
        {
            if( recordItem.Item.GetType() != typeof( BooleanT ) )
            {
                throw new ArgumentException( "variable" );
            }

            string nameKey = string.Empty;
            if( recordItem.Name != null )
            {
                nameKey = recordItem.Name.textId;
            }

            string descriptionKey = string.Empty;
            if( recordItem.Description != null )
            {
                descriptionKey = recordItem.Description.textId;
            }
            uint bitOffset = GetBitOffset( recordItem );
            byte subindex = InstantiationHelper_IODD_1_1.GetSubindex( recordItem );
            // The subindex is formatted with the invariant culture so the item id is the same on
            // every machine; subindex 3 gives "3".
            string subIndex = Convert.ToString( subindex, CultureInfo.InvariantCulture );

            // The item id is derived from the record id and the subindex, so two items with the
            // same subindex in one record would get the same id.
            string recordItemId = IdHelper.CreateStructuredId( recordVariable.Id, subIndex );

            BooleanValueT[] singleValue = ( (BooleanT)recordItem.Item ).SingleValue;

            bool modifiesOtherVariables = InstantiationHelper_IODD_1_1.GetModifiesOtherVariables( recordItemInfos,
                InstantiationHelper_IODD_1_1.GetSubindex( recordItem ) );

            // ValueChangeableByDevice mirrors the parent record's dynamic flag, because the item
            // has no flag of its own for this.
            BooleanRecordItem booleanRecordItem = new BooleanRecordItem( recordVariable )
            {
                DescriptionKey = descriptionKey,
                SubIndex = subindex,
                Id = recordItemId,
                NameKey = nameKey,
                BitOffset = bitOffset,
                ModifiesOtherParameters = modifiesOtherVariables,
                ValueChangeableByDevice = recordVariable.IsDynamic
            };

            PrimitiveValue<bool> primitiveValue = new PrimitiveValue<bool>();

            // The value container is connected before the default is written, so the default lands
            // in the connected value.
            booleanRecordItem.ConnectValue( primitiveValue );

            string defaultValueString = InstantiationHelper_IODD_1_1.GetDefaultValue( recordItemInfos,
                InstantiationHelper_IODD_1_1.GetSubindex( recordItem ) );

            // The current value and DefaultValue are each parsed separately from the same string,
            // so both start out equal.
            primitiveValue.Value = InstantiationHelper_IODD_1_1.GetBooleanValue( defaultValueString );
            booleanRecordItem.DefaultValue = InstantiationHelper_IODD_1_1.GetBooleanValue( defaultValueString );

            // Allowed values from the file's single-value entries are applied as constraints after
            // the default is set.
            InstantiationHelper_IODD_1_1.SetBoolRecordItemValueConstraints( singleValue, booleanRecordItem );

            // An item-level restriction from the description file takes precedence. Otherwise the
            // item inherits the record's access right, which ParseRecordVariable must already have
            // set.
            booleanRecordItem.AccessRightRestriction = recordItem.accessRightRestrictionSpecified
                ? InstantiationHelper_IODD_1_1.ConvertAccessRights( recordItem.accessRightRestriction )
                : recordVariable.AccessRight;

            // A per-item transmitter is built only when the item has a data package item and the
            // record allows subindex access. Otherwise ParseRecord assigns the block transmitter,
            // or the item is left without its own.
            if( booleanRecordItem.DataPackageItem != null && recordVariable.SubIndexAccessSupported )
            {
                // Create Transmitter
                BooleanVariableRecordItemTransmitter bVRecordItemTransmitter =
                    new BooleanVariableRecordItemTransmitter( recordVariable.Index )
                    {
                        SessionInfrastructure = _sessionInfrastructure
                    };

                bVRecordItemTransmitter.InitializeMetaData( booleanRecordItem );
                booleanRecordItem.Transmitter = bVRecordItemTransmitter;
            }

            return booleanRecordItem;
        }

        /// <summary>
        /// Instantiates a <see cref="Float32T" /> RecordItem and connects it with the parent <see cref="RecordVariable" />.
        /// The <see cref="BitOffset" /> is also set in this case. In opposite to a "normal" <see cref="FloatVariable" />
        /// the recordItem itself holds the value, because it can be read or written without affecting the other
        /// <see cref="RecordItem" />s of the <see cref="RecordVariable" />.
        /// </summary>
        /// <param name="recordItem"> RecordT item instance. </param>
        /// <param name="recordVariable"> Parent of the <see cref="RecordItem" />. </param>
        /// <param name="recordItemInfos"> Recordinfo element from xml file. </param>
        /// <returns>Instance of FloatRecordItem.</returns>
        private IRecordItem ParseFloat32TRecordItem( RecordItemT recordItem, RecordVariable recordVariable,
            RecordItemInfoT[] recordItemInfos )
        {
            if( recordItem.Item.GetType() != typeof( Float32T ) )
            {
                throw new ArgumentException( "variable" );
            }

            string nameKey = string.Empty;
            if( recordItem.Name != null )
            {
                nameKey = recordItem.Name.textId;
            }

            string descriptionKey = string.Empty;
            if( recordItem.Description != null )
            {
                descriptionKey = recordItem.Description.textId;
            }
            uint bitOffset = GetBitOffset( recordItem );
            byte subindex = InstantiationHelper_IODD_1_1.GetSubindex( recordItem );
            string subIndex = Convert.ToString( subindex, CultureInfo.InvariantCulture );

            string recordItemId = IdHelper.CreateStructuredId( recordVariable.Id, subIndex );

            AbstractValueT[] singleValueItems = ( (Float32T)recordItem.Item ).Items;

            bool modifiesOtherVariables = InstantiationHelper_IODD_1_1.GetModifiesOtherVariables( recordItemInfos,
                InstantiationHelper_IODD_1_1.GetSubindex( recordItem ) );

            FloatRecordItem floatRecordItem = new FloatRecordItem( recordVariable )
            {
                DescriptionKey = descriptionKey,
                SubIndex = subindex,
                Id = recordItemId,
                NameKey = nameKey,
                BitOffset = bitOffset,
                ModifiesOtherParameters = modifiesOtherVariables,
                ValueChangeableByDevice = recordVariable.IsDynamic
            };

            PrimitiveValue<float> primitiveValue = new PrimitiveValue<float>();

            floatRecordItem.ConnectValue( primitiveValue );

            string defaultValueString = InstantiationHelper_IODD_1_1.GetDefaultValue( recordItemInfos,
                InstantiationHelper_IODD_1_1.GetSubindex( recordItem ) );

            // The current value and DefaultValue are each parsed separately from the same string,
            // so both start out equal.
            primitiveValue.Value = InstantiationHelper_IODD_1_1.GetSingleFloatValue( defaultValueString );
            floatRecordItem.DefaultValue = InstantiationHelper_IODD_1_1.GetSingleFloatValue( defaultValueString );

            // Constraints come from the file's value entries and are applied after the default is
            // set.
            InstantiationHelper_IODD_1_1.SetSingleRecordItemValueConstraints( singleValueItems, floatRecordItem );

            floatRecordItem.AccessRightRestriction = recordItem.accessRightRestrictionSpecified
                ? InstantiationHelper_IODD_1_1.ConvertAccessRights( recordItem.accessRightRestriction )
                : recordVariable.AccessRight;

            // A per-item transmitter exists only with a data package item and subindex access;
            // otherwise ParseRecord supplies the shared block transmitter.
            if( floatRecordItem.DataPackageItem != null && recordVariable.SubIndexAccessSupported )
            {
                // Create Transmitter
                FloatVariableRecordItemTransmitter fVRecordItemTransmitter =
                    new FloatVariableRecordItemTransmitter( recordVariable.Index )
                    {
                        SessionInfrastructure = _sessionInfrastructure
                    };

                fVRecordItemTransmitter.InitializeMetaData( floatRecordItem );
                floatRecordItem.Transmitter = fVRecordItemTransmitter;
            }

            return floatRecordItem;
        }

        /// <summary>
        /// Instantiates a <see cref="IntegerT" /> RecordItem and connects it with the parent <see cref="RecordVariable" />.
        /// The <see cref="BitOffset" /> is also set in this case. In opposite to a "normal" <see cref="IntegerVariable" />
        /// the recordItem itself holds the value, because it can be read or written without affecting the other
        /// <see cref="RecordItem" />s of the <see cref="RecordVariable" />.
        /// </summary>
        /// <param name="recordItem"> RecordT item instance. </param>
        /// <param name="recordVariable"> Parent of the <see cref="RecordItem" />. </param>
        /// <param name="recordItemInfos"> Recordinfo element from xml file. </param>
        /// <returns>Instance of IntegerRecordItem.</returns>
        private IRecordItem ParseIntegerTRecordItem( RecordItemT recordItem, RecordVariable recordVariable,
            RecordItemInfoT[] recordItemInfos )
        {
            if( recordItem.Item.GetType() != typeof( IntegerT ) )
            {
                throw new ArgumentException( "variable" );
            }

            string nameKey = string.Empty;
            if( recordItem.Name != null )
            {
                nameKey = recordItem.Name.textId;
            }

            string descriptionKey = string.Empty;
            if( recordItem.Description != null )
            {
                descriptionKey = recordItem.Description.textId;
            }
            byte subindex = InstantiationHelper_IODD_1_1.GetSubindex( recordItem );
            string subIndex = Convert.ToString( subindex, CultureInfo.InvariantCulture );

            string recordItemId = IdHelper.CreateStructuredId( recordVariable.Id, subIndex );

            // The item's bit length is taken from its own type declaration, not from the record,
            // and is stored with the offset to locate the item inside the record.
            ushort bitLength = ( (IntegerT)recordItem.Item ).bitLength;
            uint bitOffset = GetBitOffset( recordItem );
            AbstractValueT[] singleValueItems = ( (IntegerT)recordItem.Item ).Items;

            bool modifiesOtherVariables = InstantiationHelper_IODD_1_1.GetModifiesOtherVariables( recordItemInfos,
                InstantiationHelper_IODD_1_1.GetSubindex( recordItem ) );

            IntegerRecordItem integerRecordItem = new IntegerRecordItem( recordVariable )
            {
                DescriptionKey = descriptionKey,
                SubIndex = subindex,
                Id = recordItemId,
                NameKey = nameKey,
                BitOffset = bitOffset,
                BitLength = bitLength,
                ValueChangeableByDevice = recordVariable.IsDynamic,
                ModifiesOtherParameters = modifiesOtherVariables
            };

            PrimitiveValue<long> primitiveValue = new PrimitiveValue<long>();

            integerRecordItem.ConnectValue( primitiveValue );

            string defaultValueString = InstantiationHelper_IODD_1_1.GetDefaultValue( recordItemInfos,
                InstantiationHelper_IODD_1_1.GetSubindex( recordItem ) );

            // The value is held as a 64-bit signed integer whatever the declared bit length.
            primitiveValue.Value = InstantiationHelper_IODD_1_1.GetInteger64Value( defaultValueString );
            integerRecordItem.DefaultValue = InstantiationHelper_IODD_1_1.GetInteger64Value( defaultValueString );

            InstantiationHelper_IODD_1_1.SetIntegerRecordItemValueConstraints( singleValueItems,
                integerRecordItem );

            integerRecordItem.AccessRightRestriction = recordItem.accessRightRestrictionSpecified
                ? InstantiationHelper_IODD_1_1.ConvertAccessRights( recordItem.accessRightRestriction )
                : recordVariable.AccessRight;

            // A per-item transmitter exists only with a data package item and subindex access;
            // otherwise ParseRecord supplies the shared block transmitter.
            if( integerRecordItem.DataPackageItem != null && recordVariable.SubIndexAccessSupported )
            {
                // Create Transmitter
                IntegerVariableRecordItemTransmitter iVRecordItemTransmitter =
                    new IntegerVariableRecordItemTransmitter( recordVariable.Index )
                    {
                        SessionInfrastructure = _sessionInfrastructure
                    };

                iVRecordItemTransmitter.InitializeMetaData( integerRecordItem );
                integerRecordItem.Transmitter = iVRecordItemTransmitter;
            }

            return integerRecordItem;
        }

        /// <summary>
        /// Instantiates a <see cref="OctetStringT" /> RecordItem and connects it with the parent <see cref="RecordVariable" />.
        /// The <see cref="BitOffset" /> is also set in this case. In opposite to a "normal" <see cref="OctetStringVariable" />
        /// the recordItem itself holds the value, because it can be read or written without affecting the other
        /// <see cref="RecordItem" />s of the <see cref="RecordVariable" />.
        /// </summary>
        /// <param name="recordItem"> RecordT item instance. </param>
        /// <param name="recordVariable"> Parent of the <see cref="RecordItem" />. </param>
        /// <param name="recordItemInfos"> Recordinfo element from xml file. </param>
        /// <returns>Instance of OctetStringRecordItem.</returns>
        private IRecordItem ParseOctetStringTRecordItem( RecordItemT recordItem, RecordVariable recordVariable,
            RecordItemInfoT[] recordItemInfos )
        {
            if( recordItem.Item.GetType() != typeof( OctetStringT ) )
            {
                throw new ArgumentException( "variable" );
            }

            string nameKey = string.Empty;
            if( recordItem.Name != null )
            {
                nameKey = recordItem.Name.textId;
            }

            string descriptionKey = string.Empty;
            if( recordItem.Description != null )
            {
                descriptionKey = recordItem.Description.textId;
            }
            byte subindex = InstantiationHelper_IODD_1_1.GetSubindex( recordItem );
            string subIndex = Convert.ToString( subindex, CultureInfo.InvariantCulture );

            string recordItemId = IdHelper.CreateStructuredId( recordVariable.Id, subIndex );

            // The fixed length is in bytes and is also passed to the hex conversion of the default
            // value.
            byte fixedLength = ( (OctetStringT)recordItem.Item ).fixedLength;
            uint bitOffset = GetBitOffset( recordItem );
            bool modifiesOtherVariables = InstantiationHelper_IODD_1_1.GetModifiesOtherVariables( recordItemInfos,
                InstantiationHelper_IODD_1_1.GetSubindex( recordItem ) );

            OctetStringRecordItem octetstringRecordItem = new OctetStringRecordItem( recordVariable )
            {
                DescriptionKey = descriptionKey,
                SubIndex = subindex,
                Id = recordItemId,
                NameKey = nameKey,
                BitOffset = bitOffset,
                Length = fixedLength,
                ModifiesOtherParameters = modifiesOtherVariables,
                ValueChangeableByDevice = recordVariable.IsDynamic
            };

            PrimitiveBinaryDataValue primitiveValue = new PrimitiveBinaryDataValue();

            octetstringRecordItem.ConnectValue( primitiveValue );

            string defaultValueString = InstantiationHelper_IODD_1_1.GetDefaultValue( recordItemInfos,
                InstantiationHelper_IODD_1_1.GetSubindex( recordItem ) );

            // With a null or empty default, neither the current value nor DefaultValue is set, so
            // both keep whatever the new container holds.
            if( !string.IsNullOrEmpty( defaultValueString ) )
            {
                byte[] octetStringValue =
                    InstantiationHelper_IODD_1_1.HexStringToByteArray( defaultValueString, fixedLength );
                // The same byte array is assigned both as the current value and as DefaultValue.
                primitiveValue.Value = octetStringValue;
                octetstringRecordItem.DefaultValue = octetStringValue;
            }

            octetstringRecordItem.AccessRightRestriction = recordItem.accessRightRestrictionSpecified
                ? InstantiationHelper_IODD_1_1.ConvertAccessRights( recordItem.accessRightRestriction )
                : recordVariable.AccessRight;

            // A per-item transmitter exists only with a data package item and subindex access;
            // otherwise ParseRecord supplies the shared block transmitter.
            if( octetstringRecordItem.DataPackageItem != null && recordVariable.SubIndexAccessSupported )
            {
                // Create Transmitter
                OctetStringVariableRecordItemTransmitter osVRecordItemTransmitter =
                    new OctetStringVariableRecordItemTransmitter( recordVariable.Index )
                    {
                        SessionInfrastructure = _sessionInfrastructure
                    };

                osVRecordItemTransmitter.InitializeMetaData( octetstringRecordItem );
                octetstringRecordItem.Transmitter = osVRecordItemTransmitter;
            }

            return octetstringRecordItem;
        }

        /// <summary>
        /// Instantiates a <see cref="RecordItemT" /> and connects it with the parent <see cref="RecordVariable" /> and the
        /// record item info from xml file.
        /// </summary>
        /// <param name="recordItem"> RecordT item instance. </param>
        /// <param name="recordVariable"> Parent of the <see cref="RecordItem" />. </param>
        /// <param name="recordItemInfos"> Recordinfo element from xml file. </param>
        /// <returns>Instance of the record item matching the item's data type.</returns>
        private IRecordItem ParseRecordItem( RecordItemT recordItem, RecordVariable recordVariable,
            RecordItemInfoT[] recordItemInfos )
        {
            // Only InterpreterException is caught and rethrown with the record id, index and
            // subindex added to the message. The new exception carries just the text, not the
            // original as inner exception. ArgumentException and other exceptions pass through
            // unchanged.
            try
            {
                Type recordDataType = recordItem.Item.GetType();

                //Parse concrete variable and call concrete methods
                if( recordDataType == typeof( UIntegerT ) )
                {
                    return ParseUIntegerTRecordItem( recordItem, recordVariable, recordItemInfos );
                }
                if( recordDataType == typeof( IntegerT ) )
                {
                    return ParseIntegerTRecordItem( recordItem, recordVariable, recordItemInfos );
                }
                if( recordDataType == typeof( Float32T ) )
                {
                    return ParseFloat32TRecordItem( recordItem, recordVariable, recordItemInfos );
                }
                if( recordDataType == typeof( BooleanT ) )
                {
                    return ParseBooleanTRecordItem( recordItem, recordVariable, recordItemInfos );
                }
                if( recordDataType == typeof( TimeT ) )
                {
                    return ParseTimeTRecordItem( recordItem, recordVariable, recordItemInfos );
                }
                if( recordDataType == typeof( TimeSpanT ) )
                {
                    return ParseTimeSpanTRecordItem( recordItem, recordVariable, recordItemInfos );
                }
                if( recordDataType == typeof( StringT ) )
                {
                    return ParseStringTRecordItem( recordItem, recordVariable, recordItemInfos );
                }
                if( recordDataType == typeof( OctetStringT ) )
                {
                    return ParseOctetStringTRecordItem( recordItem, recordVariable, recordItemInfos );
                }

                // Reached for any item data type not listed above, so a new data type needs its
                // own branch here.
                throw new InstantiatorException( recordItem );
            }
            catch( InterpreterException ex )
            {
                throw new InterpreterException(
                    string.Format( "Invalid record item! Id = {0}  Index = {1}  Subindex = {2}    {3}",
                        recordVariable.Id, recordVariable.Index, recordItem.subindex, ex.Message ) );
            }
        }

        /// <summary>
        /// Instantiation of a single <see cref="RecordVariable" /> which has some data connection from
        /// IODD but neither the <see cref="ITransmitter" /> and the <see cref="IDataPackageItem" />.
        /// </summary>
        /// <param name="variable"> This must be the xml-type variable with all its item parameters. </param>
        /// <returns> A <see cref="RecordVariable" />. </returns>
        /// <exception cref="ArgumentNullException">if <paramref name="variable" /> is <see langword="null" />.</exception>
        private RecordVariable ParseRecordVariable( VariableT variable )
        {
            // This method casts Item to RecordT without checking, so it relies on ParseRecord
            // having validated the type.
            if( variable == null )
            {
                throw new ArgumentNullException( "variable" );
            }

            // This is the flag as declared in the description file. The settings check and the
            // index check below can only clear it, never set it.
            bool subIndexAccessSupported = ( (RecordT)variable.Item ).subindexAccessSupported;

            bool disableSubindexSupport = true;
            // The override is read only when the setting key is present and its value parses as a
            // boolean. A missing key, a non-string value or unparsable text all leave subindex
            // access disabled. So the declared subindexAccessSupported flag takes effect only when
            // the setting is explicitly "false".
            if( _sessionInfrastructure.Settings.AdditionalSettings.Contains(
                "Instantiators.DisableSubindexAccessSupport" ) &&
                !bool.TryParse(
                    _sessionInfrastructure.Settings.AdditionalSettings[
                        "Instantiators.DisableSubindexAccessSupport"] as string,
                    out disableSubindexSupport ) )
            {
                // TryParse sets its out value to false when it fails, so this reassignment is what
                // keeps a bad setting value from turning subindex access on.
                disableSubindexSupport = true;
            }

            if( disableSubindexSupport )
            {
                subIndexAccessSupported = false;
            }

            // This check runs after the settings override, so index 1 loses subindex access
            // whatever the setting says.
            if( variable.index == 1 )
            {
                subIndexAccessSupported = false; // index 0x01 (device version) is accessed without subindex transfer
            }

            // Hier you connect all elements of the xml technolog type variable
            string id = variable.id;
            ushort index = variable.index;
            string nameKey = string.Empty;
            if( variable.Name != null )
            {
                nameKey = variable.Name.textId;
            }
            // Unlike the items, the record's description key comes from a helper rather than a
            // direct null check.
            string descriptionKey = InstantiationHelper_IODD_1_1.GetVariableDescriptionKey( variable );
            bool isDynamic = InstantiationHelper_IODD_1_1.GetIsDynamic( variable );
            bool modifiesOtherVariables = variable.modifiesOtherVariables;

            // The record's bit length is the total size of the record; each item locates itself
            // inside it through its bit offset.
            RecordVariable result = new RecordVariable
            {
                SubIndexAccessSupported = subIndexAccessSupported,
                BitLength = ( (RecordT)variable.Item ).bitLength
            };

            result.Id = id;
            result.Index = index;
            result.NameKey = nameKey;
            result.DescriptionKey = descriptionKey;
            result.IsDynamic = isDynamic;
            // The boolean from the file is mapped to the two-valued enum.
            result.IsExcludedFromDataStorage = variable.excludedFromDataStorage
                ? IsExcludedFromDataStorage.True
                : IsExcludedFromDataStorage.False;
            result.ModifiesOtherParameters = modifiesOtherVariables;

            // Record items without their own restriction inherit this value.
            AccessRight accessRight = InstantiationHelper_IODD_1_1.GetVariableAccessRights( variable );

            result.AccessRight = accessRight;

            return result;
        }

        /// <summary>
        /// Instantiates a <see cref="StringT" /> RecordItem and connects it with the parent <see cref="RecordVariable" />.
        /// The <see cref="BitOffset" /> is also set in this case. In opposite to a "normal" <see cref="StringVariable" />
        /// the recordItem itself holds the value, because it can be read or written without affecting the other
        /// <see cref="RecordItem" />s of the <see cref="RecordVariable" />.
        /// </summary>
        /// <param name="recordItem"> RecordT item instance. </param>
        /// <param name="recordVariable"> Parent of the <see cref="RecordItem" />. </param>
        /// <param name="recordItemInfos"> Recordinfo element from xml file. </param>
        /// <returns>Instance of StringRecordItem.</returns>
        private IRecordItem ParseStringTRecordItem( RecordItemT recordItem, RecordVariable recordVariable,
            RecordItemInfoT[] recordItemInfos )
        {
            if( recordItem.Item.GetType() != typeof( StringT ) )
            {
                throw new ArgumentException( "variable" );
            }

            string nameKey = string.Empty;
            if( recordItem.Name != null )
            {
                nameKey = recordItem.Name.textId;
            }

            string descriptionKey = string.Empty;
            if( recordItem.Description != null )
            {
                descriptionKey = recordItem.Description.textId;
            }
            byte subindex = InstantiationHelper_IODD_1_1.GetSubindex( recordItem );
            string subIndex = Convert.ToString( subindex, CultureInfo.InvariantCulture );

            string recordItemId = IdHelper.CreateStructuredId( recordVariable.Id, subIndex );

            // The fixed length and the encoding are both stored on the item, so the transmitter
            // can size and decode the text.
            byte fixedLength = ( (StringT)recordItem.Item ).fixedLength;
            uint bitOffset = GetBitOffset( recordItem );
            Encoding encoding =
                InstantiationHelper_IODD_1_1.GetEncoding( ( (StringT)recordItem.Item ).encoding );

            bool modifiesOtherVariables = InstantiationHelper_IODD_1_1.GetModifiesOtherVariables( recordItemInfos,
                InstantiationHelper_IODD_1_1.GetSubindex( recordItem ) );

            StringRecordItem stringRecordItem = new StringRecordItem( recordVariable )
            {
                DescriptionKey = descriptionKey,
                SubIndex = subindex,
                Id = recordItemId,
                NameKey = nameKey,
                BitOffset = bitOffset,
                Length = fixedLength,
                Encoding = encoding,
                ModifiesOtherParameters = modifiesOtherVariables,
                ValueChangeableByDevice = recordVariable.IsDynamic
            };

            PrimitiveStringValue primitiveValue = new PrimitiveStringValue();

            stringRecordItem.ConnectValue( primitiveValue );

            string defaultValueString = InstantiationHelper_IODD_1_1.GetDefaultValue( recordItemInfos,
                InstantiationHelper_IODD_1_1.GetSubindex( recordItem ) );

            // With a null or empty default, the string value and DefaultValue are left unset,
            // unlike the numeric items, which always call their parse helper.
            if( !string.IsNullOrEmpty( defaultValueString ) )
            {
                primitiveValue.Value = defaultValueString;
                stringRecordItem.DefaultValue = defaultValueString;
            }

            stringRecordItem.AccessRightRestriction = recordItem.accessRightRestrictionSpecified
                ? InstantiationHelper_IODD_1_1.ConvertAccessRights( recordItem.accessRightRestriction )
                : recordVariable.AccessRight;

            // A per-item transmitter exists only with a data package item and subindex access;
            // otherwise ParseRecord supplies the shared block transmitter.
            if( stringRecordItem.DataPackageItem != null && recordVariable.SubIndexAccessSupported )
            {
                // Create Transmitter
                StringVariableRecordItemTransmitter sVRecordItemTransmitter =
                    new StringVariableRecordItemTransmitter( recordVariable.Index )
                    {
                        SessionInfrastructure = _sessionInfrastructure
                    };

                sVRecordItemTransmitter.InitializeMetaData( stringRecordItem );
                stringRecordItem.Transmitter = sVRecordItemTransmitter;
            }

            return stringRecordItem;
        }

        /// <summary>
        /// Instantiates a <see cref="TimeSpanT" /> RecordItem and connects it with the parent <see cref="RecordVariable" />.
        /// The <see cref="BitOffset" /> is also set in this case. In opposite to a "normal" <see cref="TimeSpanVariable" />
        /// the recordItem itself holds the value, because it can be read or written without affecting the other
        /// <see cref="RecordItem" />s of the <see cref="RecordVariable" />.
        /// </summary>
        /// <param name="recordItem"> RecordT item instance. </param>
        /// <param name="recordVariable"> Parent of the <see cref="RecordItem" />. </param>
        /// <param name="recordItemInfos"> Recordinfo element from xml file. </param>
        /// <returns>Instance of TimeSpanRecordItem.</returns>
        private IRecordItem ParseTimeSpanTRecordItem( RecordItemT recordItem, RecordVariable recordVariable,
            RecordItemInfoT[] recordItemInfos )
        {
            if( recordItem.Item.GetType() != typeof( TimeSpanT ) )
            {
                throw new ArgumentException( "variable" );
            }

            string nameKey = string.Empty;
            if( recordItem.Name != null )
            {
                nameKey = recordItem.Name.textId;
            }

            string descriptionKey = string.Empty;
            if( recordItem.Description != null )
            {
                descriptionKey = recordItem.Description.textId;
            }
            uint bitOffset = GetBitOffset( recordItem );
            byte subindex = InstantiationHelper_IODD_1_1.GetSubindex( recordItem );
            string subIndex = Convert.ToString( subindex, CultureInfo.InvariantCulture );

            string recordItemId = IdHelper.CreateStructuredId( recordVariable.Id, subIndex );

            bool modifiesOtherVariables = InstantiationHelper_IODD_1_1.GetModifiesOtherVariables( recordItemInfos,
                InstantiationHelper_IODD_1_1.GetSubindex( recordItem ) );

            TimeSpanRecordItem timeSpanRecordItem = new TimeSpanRecordItem( recordVariable )
            {
                DescriptionKey = descriptionKey,
                SubIndex = subindex,
                Id = recordItemId,
                NameKey = nameKey,
                BitOffset = bitOffset,
                ModifiesOtherParameters = modifiesOtherVariables,
                ValueChangeableByDevice = recordVariable.IsDynamic
            };

            PrimitiveValue<HighGranularityTimeSpan> primitiveValue = new PrimitiveValue<HighGranularityTimeSpan>();

            timeSpanRecordItem.ConnectValue( primitiveValue );

            string defaultValueString = InstantiationHelper_IODD_1_1.GetDefaultValue( recordItemInfos,
                InstantiationHelper_IODD_1_1.GetSubindex( recordItem ) );

            // The default string is passed to the helper even when it is empty, unlike the time
            // item, which checks for that first.
            primitiveValue.Value = InstantiationHelper_IODD_1_1.GetHighGranularityTimeSpanValue( defaultValueString );
            timeSpanRecordItem.DefaultValue = InstantiationHelper_IODD_1_1.GetHighGranularityTimeSpanValue( defaultValueString );

            timeSpanRecordItem.AccessRightRestriction = recordItem.accessRightRestrictionSpecified
                ? InstantiationHelper_IODD_1_1.ConvertAccessRights( recordItem.accessRightRestriction )
                : recordVariable.AccessRight;

            // A per-item transmitter exists only with a data package item and subindex access;
            // otherwise ParseRecord supplies the shared block transmitter.
            if( timeSpanRecordItem.DataPackageItem != null && recordVariable.SubIndexAccessSupported )
            {
                // Create Transmitter
                TimeSpanVariableRecordItemTransmitter tsVRecordItemTransmitter =
                    new TimeSpanVariableRecordItemTransmitter( recordVariable.Index )
                    {
                        SessionInfrastructure = _sessionInfrastructure
                    };

                tsVRecordItemTransmitter.InitializeMetaData( timeSpanRecordItem );
                timeSpanRecordItem.Transmitter = tsVRecordItemTransmitter;
            }

            return timeSpanRecordItem;
        }

        /// <summary>
        /// Instantiates a <see cref="TimeT" /> RecordItem and connects it with the parent <see cref="RecordVariable" />.
        /// The <see cref="BitOffset" /> is also set in this case. In opposite to a "normal" <see cref="TimeVariable" />
        /// the recordItem itself holds the value, because it can be read or written without affecting the other
        /// <see cref="RecordItem" />s of the <see cref="RecordVariable" />.
        /// </summary>
        /// <param name="recordItem"> RecordT item instance. </param>
        /// <param name="recordVariable"> Parent of the <see cref="RecordItem" />. </param>
        /// <param name="recordItemInfos"> Recordinfo element from xml file. </param>
        /// <returns>Instance of TimeRecordItem.</returns>
        private IRecordItem ParseTimeTRecordItem( RecordItemT recordItem, RecordVariable recordVariable,
            RecordItemInfoT[] recordItemInfos )
        {
            if( recordItem.Item.GetType() != typeof( TimeT ) )
            {
                throw new ArgumentException( "variable" );
            }

            string nameKey = string.Empty;
            if( recordItem.Name != null )
            {
                nameKey = recordItem.Name.textId;
            }

            string descriptionKey = string.Empty;
            if( recordItem.Description != null )
            {
                descriptionKey = recordItem.Description.textId;
            }
            uint bitOffset = GetBitOffset( recordItem );
            byte subindex = InstantiationHelper_IODD_1_1.GetSubindex( recordItem );
            string subIndex = Convert.ToString( subindex, CultureInfo.InvariantCulture );

            string recordItemId = IdHelper.CreateStructuredId( recordVariable.Id, subIndex );

            bool modifiesOtherVariables = InstantiationHelper_IODD_1_1.GetModifiesOtherVariables( recordItemInfos,
                InstantiationHelper_IODD_1_1.GetSubindex( recordItem ) );

            TimeRecordItem timeRecordItem = new TimeRecordItem( recordVariable )
            {
                DescriptionKey = descriptionKey,
                SubIndex = subindex,
                Id = recordItemId,
                NameKey = nameKey,
                BitOffset = bitOffset,
                ModifiesOtherParameters = modifiesOtherVariables,
                ValueChangeableByDevice = recordVariable.IsDynamic
            };

            PrimitiveValue<HighGranularityDateTime> primitiveValue = new PrimitiveValue<HighGranularityDateTime>();

            timeRecordItem.ConnectValue( primitiveValue );

            string defaultValueString = InstantiationHelper_IODD_1_1.GetDefaultValue( recordItemInfos,
                InstantiationHelper_IODD_1_1.GetSubindex( recordItem ) );

            // Time items never keep an unset value: a missing default falls back to the item's
            // minimum date.
            if( !string.IsNullOrEmpty( defaultValueString ) )
            {
                primitiveValue.Value = InstantiationHelper_IODD_1_1.GetHighGranularityDateTimeValue( defaultValueString );
                timeRecordItem.DefaultValue = InstantiationHelper_IODD_1_1.GetHighGranularityDateTimeValue( defaultValueString );
            }
            else
            {
                primitiveValue.Value = timeRecordItem.MinimumDate; //for preventing null reference exception,
                timeRecordItem.DefaultValue = timeRecordItem.MinimumDate; // use minimum value as a valid dummy date
            }

            timeRecordItem.AccessRightRestriction = recordItem.accessRightRestrictionSpecified
                ? InstantiationHelper_IODD_1_1.ConvertAccessRights( recordItem.accessRightRestriction )
                : recordVariable.AccessRight;

            // A per-item transmitter exists only with a data package item and subindex access;
            // otherwise ParseRecord supplies the shared block transmitter.
            if( timeRecordItem.DataPackageItem != null && recordVariable.SubIndexAccessSupported )
            {
                // Create Transmitter
                TimeVariableRecordItemTransmitter tVRecordItemTransmitter =
                    new TimeVariableRecordItemTransmitter( recordVariable.Index )
                    {
                        SessionInfrastructure = _sessionInfrastructure
                    };

                tVRecordItemTransmitter.InitializeMetaData( timeRecordItem );
                timeRecordItem.Transmitter = tVRecordItemTransmitter;
            }

            return timeRecordItem;
        }

        /// <summary>
        /// Instantiates a <see cref="UIntegerT" /> RecordItem and connects it with the parent <see cref="RecordVariable" />.
        /// The <see cref="BitOffset" /> is also set in this case. In opposite to a "normal" <see cref="UIntegerVariable" />
        /// the recordItem itself holds the value, because it can be read or written without affecting the other
        /// <see cref="RecordItem" />s of the <see cref="RecordVariable" />.
        /// </summary>
        /// <param name="recordItem"> RecordT item instance. </param>
        /// <param name="recordVariable"> Parent of the <see cref="RecordItem" />. </param>
        /// <param name="recordItemInfos"> Recordinfo element from xml file. </param>
        /// <returns>Instance of UIntegerRecordItem.</returns>
        private IRecordItem ParseUIntegerTRecordItem( RecordItemT recordItem, RecordVariable recordVariable,
            RecordItemInfoT[] recordItemInfos )
        {
            if( recordItem.Item.GetType() != typeof( UIntegerT ) )
            {
                throw new ArgumentException( "variable" );
            }

            string nameKey = string.Empty;
            if( recordItem.Name != null )
            {
                nameKey = recordItem.Name.textId;
            }

            string descriptionKey = string.Empty;
            if( recordItem.Description != null )
            {
                descriptionKey = recordItem.Description.textId;
            }
            byte subindex = InstantiationHelper_IODD_1_1.GetSubindex( recordItem );

            string subIndex = Convert.ToString( subindex, CultureInfo.InvariantCulture );

            string recordItemId = IdHelper.CreateStructuredId( recordVariable.Id, subIndex );

            AbstractValueT[] singleValueItems = ( (UIntegerT)recordItem.Item ).Items;
            // The bit length is stored alongside the offset so the unsigned value can be located
            // inside the record.
            ushort bitLength = ( (UIntegerT)recordItem.Item ).bitLength;
            uint bitOffset = GetBitOffset( recordItem );
            bool modifiesOtherVariables = InstantiationHelper_IODD_1_1.GetModifiesOtherVariables( recordItemInfos,
                InstantiationHelper_IODD_1_1.GetSubindex( recordItem ) );

            UIntegerRecordItem uintegerRecordItem = new UIntegerRecordItem( recordVariable )
            {
                DescriptionKey = descriptionKey,
                SubIndex = subindex,
                Id = recordItemId,
                NameKey = nameKey,
                BitOffset = bitOffset,
                BitLength = bitLength,
                ValueChangeableByDevice = recordVariable.IsDynamic,
                ModifiesOtherParameters = modifiesOtherVariables
            };

            PrimitiveValue<ulong> primitiveValue = new PrimitiveValue<ulong>();

            uintegerRecordItem.ConnectValue( primitiveValue );

            string defaultValueString = InstantiationHelper_IODD_1_1.GetDefaultValue( recordItemInfos,
                InstantiationHelper_IODD_1_1.GetSubindex( recordItem ) );

            // The value is held as a 64-bit unsigned integer whatever the declared bit length.
            primitiveValue.Value = InstantiationHelper_IODD_1_1.GetUInteger64Value( defaultValueString );
            uintegerRecordItem.DefaultValue = InstantiationHelper_IODD_1_1.GetUInteger64Value( defaultValueString );

            // Constraints are applied after the default is set.
            InstantiationHelper_IODD_1_1.SetUIntegerRecordItemValueConstraints( singleValueItems,
                uintegerRecordItem );

            uintegerRecordItem.AccessRightRestriction = recordItem.accessRightRestrictionSpecified
                ? InstantiationHelper_IODD_1_1.ConvertAccessRights( recordItem.accessRightRestriction )
                : recordVariable.AccessRight;

            // A per-item transmitter exists only with a data package item and subindex access;
            // otherwise ParseRecord supplies the shared block transmitter.
            if( uintegerRecordItem.DataPackageItem != null && recordVariable.SubIndexAccessSupported )
            {
                // Create Transmitter
                UIntegerVariableRecordItemTransmitter uVRecordItemTransmitter =
                    new UIntegerVariableRecordItemTransmitter( recordVariable.Index )
                    {
                        SessionInfrastructure = _sessionInfrastructure
                    };

                uVRecordItemTransmitter.InitializeMetaData( uintegerRecordItem );
                uintegerRecordItem.Transmitter = uVRecordItemTransmitter;
            }

            return uintegerRecordItem;
        }
    }
}
