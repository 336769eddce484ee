// ReSharper disable once CheckNamespace
using System;
using System.Text;
using BasicComponents.BasicDeviceModel.Parameter;
using DradeNia.DDInterpreter.BusinessLogic;
using DradeNia.DDInterpreter.BusinessLogic.DDManagement.XSDObjectModel_IODD_1_1;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Communication;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter;
using ArrayT = DradeNia.DDInterpreter.BusinessLogic.DDManagement.XSDObjectModel_IODD_1_1.ArrayT;
using UIntegerT = DradeNia.DDInterpreter.BusinessLogic.DDManagement.XSDObjectModel_IODD_1_1.UIntegerT;
using RecordT = DradeNia.DDInterpreter.BusinessLogic.DDManagement.XSDObjectModel_IODD_1_1.RecordT;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Factory.Instantiators
{
    /// <summary>
    /// Turns one IODD 1.1 ProcessDataItemT into an IProcessDataItem. Records and arrays are handed
    /// to their own instantiators, and the primitive types are built by the private Parse methods
    /// below. The direction flag and session infrastructure are held in fields, and each
    /// ParseProcessData call overwrites them, so the private methods always see the values of the
    /// most recent call.
    /// </summary>
    internal sealed class ProcessDataItemInstantiator_IODD_1_1
    {
        /// <summary>
        /// Set by ParseProcessData and read through AccessRightRestrictions. It is also passed on
        /// to the record and array instantiators.
        /// </summary>
        private bool _isProcessDataIn;
        /// <summary>
        /// Given to every transmitter created in this class, so all items built in one
        /// ParseProcessData call share the same session infrastructure.
        /// </summary>
        private ISessionInfrastructure _sessionInfrastructure;
        /// <summary>
        /// Dispatches on the exact runtime type of processDataItemT.Item, using == typeof rather
        /// than is. An Item whose type derives from one of the listed types matches no branch and
        /// ends in InstantiatorException. After each branch, Direction is set through a cast to the
        /// concrete item class, which assumes that branch's parser returned that class; otherwise
        /// the cast throws InvalidCastException.
        /// </summary>
        public IProcessDataItem ParseProcessData(ProcessDataItemT processDataItemT, bool isProcessDataIn, ISessionInfrastructure sessionInfrastructure)
        {
            // Both null checks run before the fields are assigned, so a rejected call leaves the
            // state from the previous call in place.
            if (processDataItemT == null)
                throw new ArgumentNullException("processDataItemT");
            if (sessionInfrastructure == null)
                throw new ArgumentNullException("sessionInfrastructure");

            // Stored before dispatch because the private Parse methods read these fields rather
            // than taking them as parameters.
            _sessionInfrastructure = sessionInfrastructure;
            _isProcessDataIn = isProcessDataIn;

            IProcessDataItem returnValue;
            // If Item is null, GetType throws NullReferenceException here, before any branch is
            // tried.
            var typeObject = processDataItemT.Item.GetType();
            // Worked example: isProcessDataIn = true gives Direction In and, through
            // AccessRightRestrictions, ReadOnly; false gives Out and ReadWrite.
            var direction = (isProcessDataIn) ? ProcessDataDirection.In : ProcessDataDirection.Out;
            if (typeObject == typeof (RecordT))
            {
                // A new record instantiator is created for each record. It receives the flag and
                // infrastructure as arguments instead of sharing this object's fields.
                var instantiator = new ProcessDataRecordInstantiator_IODD_1_1();
                // Direction is still assigned below, after the record instantiator returns, so it
                // is set even though the flag was already passed in.
                returnValue = instantiator.ParseRecord(processDataItemT, _isProcessDataIn, _sessionInfrastructure);
                ((RecordProcessDataItem)returnValue).Direction = direction;
            }
            else if (typeObject == typeof (ArrayT))
            {
                // Arrays follow the same delegation as records: a fresh instantiator receives the
                // same flag and infrastructure.
                var instantiator = new ProcessDataArrayInstantiator_IODD_1_1();
                returnValue = instantiator.ParseArray(processDataItemT, _isProcessDataIn, _sessionInfrastructure);
                ((ArrayProcessDataItem)returnValue).Direction = direction;
            }
            else if (typeObject == typeof (UIntegerT))
            {
                // UIntegerT, ArrayT and RecordT resolve to the IODD 1.1 XSD types through the
                // using aliases at the top, so other imported namespaces cannot supply a different
                // type with the same name.
                returnValue = ParseUIntegerT(processDataItemT);
                ((UIntegerProcessDataItem)returnValue).Direction = direction;
            }
            else if (typeObject == typeof (IntegerT))
            {
                returnValue = ParseIntegerT(processDataItemT);
                ((IntegerProcessDataItem)returnValue).Direction = direction;
            }
            else if (typeObject == typeof (Float32T))
            {
                returnValue = ParseFloat32T(processDataItemT);
                ((FloatProcessDataItem)returnValue).Direction = direction;
            }
            else if (typeObject == typeof (BooleanT))
            {
                returnValue = ParseBooleanT(processDataItemT);
                ((BooleanProcessDataItem)returnValue).Direction = direction;
            }
            else if (typeObject == typeof (TimeT))
            {
                returnValue = ParseTimeT(processDataItemT);
                ((TimeProcessDataItem)returnValue).Direction = direction;
            }
            else if (typeObject == typeof (TimeSpanT))
            {
                returnValue = ParseTimeSpanT(processDataItemT);
                ((TimeSpanProcessDataItem)returnValue).Direction = direction;
            }
            else if (typeObject == typeof (OctetStringT))
            {
                returnValue = ParseOctetStringT(processDataItemT);
                ((OctetStringProcessDataItem)returnValue).Direction = direction;
            }
            else if (typeObject == typeof (StringT))
            {
                returnValue = ParseStringT(processDataItemT);
                ((StringProcessDataItem)returnValue).Direction = direction;
            }
            else
            {
                // Reached for any Item type not compared above. The exception receives the whole
                // ProcessDataItemT, not only the Item.
                throw new InstantiatorException(processDataItemT);
            }
            // Exactly one branch assigns returnValue before this point; every other path has
            // already thrown.
            return returnValue;
        }
        /// <summary>
        /// The restriction depends only on the flag stored by ParseProcessData. Process data in
        /// items are ReadOnly; the others get NoRestriction. Reading this before ParseProcessData
        /// has run gives NoRestriction, because the flag still defaults to false.
        /// </summary>
        private AccessRight AccessRightRestrictions
        {
            // Recomputed on every read from the current field value; nothing is cached.
            get 
            {
                if (_isProcessDataIn)
                    return AccessRight.ReadOnly;
                // Every item whose stored flag is false gets ReadWrite here.
                return AccessRight.ReadWrite;
            }
        }
        /// <summary>
        /// A constant, so every item built by the private Parse methods gets
        /// ValueChangeableByDevice = true, whatever its direction.
        /// </summary>
        private static bool IsDynamic
        {
            get { return true; }
        }
        /// <summary>
        /// Shared by all primitive parsers: validate, read id and name key, build the item with
        /// access right and bit length, connect a value holder, apply constraints where the type
        /// has them, and attach a transmitter only when DataPackageItem is non-null.
        /// </summary>
        private IProcessDataItem ParseBooleanT(ProcessDataItemT processDataItem)
        {
            if (processDataItem == null)
                throw new ArgumentNullException("processDataItem");
            // Repeats the dispatch check from ParseProcessData, so a direct call from inside this
            // class with the wrong Item type fails with ArgumentException instead of an
            // InvalidCastException at the cast below.
            if (processDataItem.Item.GetType() != typeof(BooleanT))
                throw new ArgumentException("Wrong type passed.", "processDataItem");

            var id = processDataItem.id;
            // With no Name element the key stays the empty string rather than null. When Name is
            // present, a null textId is passed on as is.
            string nameKey = String.Empty;
            if (processDataItem.Name != null) 
                nameKey = processDataItem.Name.textId;
            var accessRight = AccessRightRestrictions;
            var allowValueChangesFromDevice = IsDynamic;
            // This is the bit length of the whole process data item, stored as
            // ProcessDataBitLength; boolean items take no separate element bit length.
            var pdItemBitLength = processDataItem.bitLength;

            // The SingleValue entries of the boolean type are passed unchanged to the helper that
            // sets the item's value constraints.
            var singleValues = ((BooleanT)processDataItem.Item).SingleValue;

            var pd = new BooleanProcessDataItem {
                                                    Id = id,
                                                    NameKey = nameKey,
                                                    AccessRight = accessRight,
                                                    ProcessDataBitLength = pdItemBitLength,
                                                    ValueChangeableByDevice = allowValueChangesFromDevice,
                                                };
            // The value holder is connected before the constraints are applied and before
            // DataPackageItem is checked, so both later steps work on an item that already has a
            // value.
            var value = new PrimitiveValue<bool>();
            pd.ConnectValue(value);

            // Receives the item after ConnectValue, so it acts on a fully constructed item with a
            // value attached.
            InstantiationHelper_IODD_1_1.SetBoolProcessDataItemValueConstraints(singleValues, pd);

            // Add transmitter
            if (pd.DataPackageItem != null)
            {
                // Uses the field rather than a parameter, so the transmitter is bound to the
                // infrastructure of the ParseProcessData call in progress.
                var transmitter = new BooleanProcessDataItemTransmitter
                                        {
                                            SessionInfrastructure = _sessionInfrastructure,
                                        };
                // InitializeMetaData reads the item before the transmitter is assigned to it. When
                // DataPackageItem is null, this block is skipped and Transmitter stays unset.
                transmitter.InitializeMetaData(pd);
                pd.Transmitter = transmitter;
            }
            return pd;
        }
        /// <summary>
        /// Same sequence as ParseBooleanT, but the value is a float and constraints come from the
        /// Float32T Items collection.
        /// </summary>
        private IProcessDataItem ParseFloat32T(ProcessDataItemT processDataItem)
        {
            if (processDataItem == null)
                throw new ArgumentNullException("processDataItem");
            if (processDataItem.Item.GetType() != typeof(Float32T))
                throw new ArgumentException("Wrong type passed.", "processDataItem");

            var id = processDataItem.id;
            string nameKey = String.Empty;
            if (processDataItem.Name != null) 
                nameKey = processDataItem.Name.textId;
            var accessRight = AccessRightRestrictions;
            var allowValueChangesFromDevice = IsDynamic;
            var pdItemBitLength = processDataItem.bitLength;
            // Items may mix value ranges and single values; the constraint helper interprets them,
            // not this method.
            var valueRanges = ((Float32T)processDataItem.Item).Items;
            var pd = new FloatProcessDataItem {
                                                  Id = id,
                                                  NameKey = nameKey,
                                                  AccessRight = accessRight,
                                                  ProcessDataBitLength = pdItemBitLength,
                                                  ValueChangeableByDevice = allowValueChangesFromDevice,
                                              };

            // Holds the value as float.
            var value = new PrimitiveValue<float>();
            pd.ConnectValue(value);

            // Constraints are applied after ConnectValue, in the same order as in the other
            // parsers that use the helper.
            InstantiationHelper_IODD_1_1.SetSingleProcessDataItemValueConstraints(valueRanges, pd);
            // Add transmitter
            if (pd.DataPackageItem != null)
            {
                var transmitter = new FloatProcessDataItemTransmitter
                                        {
                                            SessionInfrastructure = _sessionInfrastructure,
                                        };
                transmitter.InitializeMetaData(pd);
                pd.Transmitter = transmitter;
            }
            return pd;
        }
        /// <summary>
        /// Integer items carry two bit lengths. For example, a ProcessDataItemT with bitLength 16
        /// whose IntegerT has bitLength 8 gives ProcessDataBitLength 16 and BitLength 8.
        /// </summary>
        private IProcessDataItem ParseIntegerT(ProcessDataItemT processDataItem)
        {
            if (processDataItem == null)
                throw new ArgumentNullException("processDataItem");
            if (processDataItem.Item.GetType() != typeof(IntegerT))
                throw new ArgumentException("Wrong type passed.", "processDataItem");

            var id = processDataItem.id;
            string nameKey = String.Empty;
            if (processDataItem.Name != null) 
                nameKey = processDataItem.Name.textId;
            var accessRight = AccessRightRestrictions;
            var allowValueChangesFromDevice = IsDynamic;
            var pdItemBitLength = processDataItem.bitLength;
            // The element bit length comes from the IntegerT itself, not from the enclosing
            // process data item.
            var elementBitLength = ((IntegerT)processDataItem.Item).bitLength;
            var valueRanges = ((IntegerT)processDataItem.Item).Items;
            var pd = new IntegerProcessDataItem {
                                                    Id = id,
                                                    NameKey = nameKey,
                                                    AccessRight = accessRight,
                                                    ProcessDataBitLength = pdItemBitLength,
                                                    BitLength = elementBitLength,
                                                    ValueChangeableByDevice = allowValueChangesFromDevice,
                                                };

            // Always holds a long, whatever the element bit length; the bit length is stored
            // separately on the item.
            var value = new PrimitiveValue<long>();
            pd.ConnectValue(value);

            // Value ranges come from IntegerT.Items and are applied after the value holder is
            // attached.
            InstantiationHelper_IODD_1_1.SetIntegerProcessDataItemValueConstraints(valueRanges, pd);
            // Add transmitter
            if (pd.DataPackageItem != null)
            {
                var transmitter = new IntegerProcessDataItemTransmitter
                                        {
                                            SessionInfrastructure = _sessionInfrastructure,
                                        };
                transmitter.InitializeMetaData(pd);
                pd.Transmitter = transmitter;
            }
            return pd;
        }
        /// <summary>
        /// Octet strings get no value constraints; their only type-specific setting is the fixed
        /// length, stored as Length.
        /// </summary>
        private IProcessDataItem ParseOctetStringT(ProcessDataItemT processDataItem)
        {
            if (processDataItem == null)
                throw new ArgumentNullException("processDataItem");
            if (processDataItem.Item.GetType() != typeof(OctetStringT))
                throw new ArgumentException("Wrong type passed.", "processDataItem");
            
            var id = processDataItem.id;
            string nameKey = String.Empty;
            if (processDataItem.Name != null) 
                nameKey = processDataItem.Name.textId;
            var accessRight = AccessRightRestrictions;
            var allowValueChangesFromDevice = IsDynamic;
            var pdItemBitLength = processDataItem.bitLength;
            // fixedLength from OctetStringT is copied unchanged into Length.
            var valueLength = ((OctetStringT) processDataItem.Item).fixedLength;

            var pd = new OctetStringProcessDataItem {
                                                        Id = id,
                                                        NameKey = nameKey,
                                                        AccessRight = accessRight,
                                                        ProcessDataBitLength = pdItemBitLength,
                                                        Length = valueLength,
                                                        ValueChangeableByDevice = allowValueChangesFromDevice,
                                                    };
            // A binary value holder is used instead of PrimitiveValue<T>.
            var binaryDataValue = new PrimitiveBinaryDataValue();
            pd.ConnectValue(binaryDataValue);
            // Add transmitter
            if (pd.DataPackageItem != null)
            {
                var transmitter = new OctetStringProcessDataItemTransmitter
                                        {
                                            SessionInfrastructure = _sessionInfrastructure,
                                        };
                transmitter.InitializeMetaData(pd);
                pd.Transmitter = transmitter;
            }
            return pd;
        }
        /// <summary>
        /// Strings carry a fixed length and an encoding. The XSD encoding value is converted by the
        /// helper before it is stored on the item.
        /// </summary>
        private IProcessDataItem ParseStringT(ProcessDataItemT processDataItem)
        {
            if (processDataItem == null)
                throw new ArgumentNullException("processDataItem");
            if (processDataItem.Item.GetType() != typeof(StringT))
                throw new ArgumentException("Wrong type passed.", "processDataItem");

            var id = processDataItem.id;
            string nameKey = String.Empty;
            if (processDataItem.Name != null) 
                nameKey = processDataItem.Name.textId;
            var accessRight = AccessRightRestrictions;
            var allowValueChangesFromDevice = IsDynamic;
            var pdItemBitLength = processDataItem.bitLength;
            // Converted with InstantiationHelper_IODD_1_1.GetEncoding inside the initializer
            // below; the raw XSD value is not kept on the item.
            var valueEncoding = ((StringT) processDataItem.Item).encoding;
            var valueLength = ((StringT) processDataItem.Item).fixedLength;

            var pd = new StringProcessDataItem {
                                                   Id = id,
                                                   NameKey = nameKey,
                                                   AccessRight = accessRight,
                                                   ProcessDataBitLength = pdItemBitLength,
                                                   Encoding = InstantiationHelper_IODD_1_1.GetEncoding(valueEncoding),
                                                   Length = valueLength,
                                                   ValueChangeableByDevice = allowValueChangesFromDevice,
                                               };
            // A string value holder is used instead of PrimitiveValue<T>.
            var stringDataValue = new PrimitiveStringValue();
            pd.ConnectValue(stringDataValue);

            // Add transmitter
            if (pd.DataPackageItem != null)
            {
                var transmitter = new StringProcessDataItemTransmitter
                                        {
                                            SessionInfrastructure = _sessionInfrastructure,
                                        };
                transmitter.InitializeMetaData(pd);
                pd.Transmitter = transmitter;
            }
            return pd;
        }
        /// <summary>
        /// Time spans get no value constraints and no type-specific length; the item's bit length
        /// is the only size it carries.
        /// </summary>
        private IProcessDataItem ParseTimeSpanT(ProcessDataItemT processDataItem)
        {
            if (processDataItem == null)
                throw new ArgumentNullException("processDataItem");
            if (processDataItem.Item.GetType() != typeof(TimeSpanT))
                throw new ArgumentException("Wrong type passed.", "processDataItem");

            var id = processDataItem.id;
            string nameKey = String.Empty;
            if (processDataItem.Name != null) 
                nameKey = processDataItem.Name.textId;
            var accessRight = AccessRightRestrictions;
            var allowValueChangesFromDevice = IsDynamic;
            var pdItemBitLength = processDataItem.bitLength;

            var pd = new TimeSpanProcessDataItem {
                                                   Id = id,
                                                   NameKey = nameKey,
                                                   AccessRight = accessRight,
                                                   ProcessDataBitLength = pdItemBitLength,
                                                   ValueChangeableByDevice = allowValueChangesFromDevice,
                                               };

            // Holds a HighGranularityTimeSpan.
            var value = new PrimitiveValue<BasicComponents.BasicDeviceModel.Datatypes.HighGranularityTimeSpan>();
            pd.ConnectValue(value);

            // Add transmitter
            if (pd.DataPackageItem != null)
            {
                var transmitter = new TimeSpanProcessDataItemTransmitter
                                        {
                                            SessionInfrastructure = _sessionInfrastructure,
                                        };
                transmitter.InitializeMetaData(pd);
                pd.Transmitter = transmitter;
            }
            return pd;
        }
        /// <summary>
        /// Same shape as ParseTimeSpanT, but the value is a point in time.
        /// </summary>
        private IProcessDataItem ParseTimeT(ProcessDataItemT processDataItem)
        {
            if (processDataItem == null)
                throw new ArgumentNullException("processDataItem");
            if (processDataItem.Item.GetType() != typeof(TimeT))
                throw new ArgumentException("Wrong type passed.", "processDataItem");

            var id = processDataItem.id;
            string nameKey = String.Empty;
            if (processDataItem.Name != null) 
                nameKey = processDataItem.Name.textId;
            var accessRight = AccessRightRestrictions;
            var allowValueChangesFromDevice = IsDynamic;
            var pdItemBitLength = processDataItem.bitLength;
            var pd = new TimeProcessDataItem {
                                                   Id = id,
                                                   NameKey = nameKey,
                                                   AccessRight = accessRight,
                                                   ProcessDataBitLength = pdItemBitLength,
                                                   ValueChangeableByDevice = allowValueChangesFromDevice,
                                               };
            // Holds a HighGranularityDateTime.
            var value = new PrimitiveValue<BasicComponents.BasicDeviceModel.Datatypes.HighGranularityDateTime>();
            pd.ConnectValue(value);

            // Add transmitter
            if (pd.DataPackageItem != null)
            {
                var transmitter = new TimeProcessDataItemTransmitter
                                        {
                                            SessionInfrastructure = _sessionInfrastructure,
                                        };
                transmitter.InitializeMetaData(pd);
                pd.Transmitter = transmitter;
            }
            return pd;
        }
        /// <summary>
        /// Mirrors ParseIntegerT for unsigned values: two bit lengths, ranges from UIntegerT.Items,
        /// and a ulong value holder.
        /// </summary>
        private IProcessDataItem ParseUIntegerT(ProcessDataItemT processDataItem)
        {
            if (processDataItem == null)
                throw new ArgumentNullException("processDataItem");
            if (processDataItem.Item.GetType() != typeof(UIntegerT))
                throw new ArgumentException("Wrong type passed.", "processDataItem");

            var id = processDataItem.id;
            string nameKey = String.Empty;
            if (processDataItem.Name != null) 
                nameKey = processDataItem.Name.textId;
            var accessRight = AccessRightRestrictions;
            var allowValueChangesFromDevice = IsDynamic;
            var pdItemBitLength = processDataItem.bitLength;
            // The element bit length comes from the UIntegerT resolved through the using alias,
            // separate from the process data item's bitLength.
            var elementBitLength = ((UIntegerT) processDataItem.Item).bitLength;
            var valueRanges = ((UIntegerT)processDataItem.Item).Items;
            var pd = new UIntegerProcessDataItem {
                                                     Id = id,
                                                     NameKey = nameKey,
                                                     AccessRight = accessRight,
                                                     ProcessDataBitLength = pdItemBitLength,
                                                     BitLength = elementBitLength,
                                                     ValueChangeableByDevice = allowValueChangesFromDevice,
                                                 };

            // Always holds a ulong, whatever the element bit length.
            var value = new PrimitiveValue<ulong>();
            pd.ConnectValue(value);

            // Applied after ConnectValue and before the DataPackageItem check, the same order as
            // in the other parsers.
            InstantiationHelper_IODD_1_1.SetUIntegerProcessDataItemValueConstraints(valueRanges, pd);

            // Add transmitter
            if (pd.DataPackageItem != null)
            {
                var transmitter = new UIntegerProcessDataItemTransmitter
                                        {
                                            SessionInfrastructure = _sessionInfrastructure,
                                        };
                transmitter.InitializeMetaData(pd);
                pd.Transmitter = transmitter;
            }
            return pd;
        }
    }
}
