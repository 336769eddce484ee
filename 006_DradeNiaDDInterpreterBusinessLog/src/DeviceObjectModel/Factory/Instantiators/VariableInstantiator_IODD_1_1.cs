/*
 * Turns IODD 1.1 variable descriptions (VariableT) into typed device-model variables.
 * ParseVariable checks the runtime type of the variable's Item and passes it to one of eight
 * private Parse methods. Each of these follows the same steps: check the argument again, read
 * index, id, name text id, description key and flags, build the typed variable, connect a value
 * object, fill the current and default value from the optional default text, apply value
 * constraints where the type has them, set access rights, and attach a transmitter. The only
 * shared state is the session infrastructure given to the constructor, which every transmitter
 * built here receives.
 */
using System;
using System.Linq;
using BasicComponents.BasicDeviceModel.Parameter;
using DradeNia.DDInterpreter.BusinessLogic.DDManagement.XSDObjectModel_IODD_1_1;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Factory.Instantiators
{
    /// <summary>
    /// The main purpose of this class is to parse variables:
    /// <br />
    /// Variable - IO-Link-related description of a process-relevant quantity - <see cref="VariableT"/>
    /// 
    /// A variable is an IO-Link-related description of a process-relevant quantity. From the point of view of meta data, all of the variables together yield the data of a device.
    /// 
    /// Each Variable has its own index in the array of variables.
    /// 
    /// It defines its data type (BooleanT, UIntegerT, IntegerT, Float32T, StringT, OctetStringT, TimeT, TimeSpanT) - see <see cref="AbstractValueT"/>
    /// 
    /// </summary>
    public sealed class VariableInstantiator_IODD_1_1
    {
        /// <summary>
        /// Shared by every transmitter this instance creates, in the Parse methods and in
        /// CreateCopyOfUIntegerVariable. It is set only in the constructor, and since the
        /// constructor does no null check, a null passed there reaches each transmitter as null.
        /// </summary>
        private readonly ISessionInfrastructure _sessionInfrastructure = null;

        /// <summary>
        /// The instance keeps no other state, so one instantiator can parse any number of variables
        /// in sequence, all tied to the same session infrastructure.
        /// </summary>
        public VariableInstantiator_IODD_1_1(ISessionInfrastructure sessionInfrastructure)
        {
            _sessionInfrastructure = sessionInfrastructure;
        }

        /// <summary>
        /// This method is the entry for parsing all kind of variables. Inside this parsing-method the needed type (Mapping-Values are described in<see cref="BasicDataTypes"/>)
        /// of the variable is detected and the corresponding parsing method is called.
        /// </summary>
        /// <param name="variable">the variable to be parsed</param>
        /// <param name="defaultValueOfVariable">Default value of the variable as text. Pass null if you don't have any value.</param>
        /// <returns>If the variable is successfully parsed the parsed representation of the variable/parameter will be returned.</returns>
        /// <exception cref="ArgumentNullException">Thrown when <paramref name="variable"/> is null.</exception>
        /// <exception cref="InstantiatorException">Thrown when unknown variable is passed.</exception>
        public IVariable ParseVariable(VariableT variable, string defaultValueOfVariable)
        {
            // Checked before the dispatch so a missing variable gives ArgumentNullException rather
            // than failing on the Item access below.
            if (variable == null)
            {
                throw new ArgumentNullException("variable");
            }

            // The match uses the exact runtime type of Item, not assignability. A type derived
            // from one of the eight listed types matches none of the branches and falls through to
            // InstantiatorException. For example, an Item of type IntegerT skips the UIntegerT
            // test and is handled by ParseIntegerT.
            Type type = variable.Item.GetType();
            if (type == typeof(UIntegerT))
            {
                return ParseUIntegerT(variable, defaultValueOfVariable);
            }

            if (type == typeof(IntegerT))
            {
                return ParseIntegerT(variable, defaultValueOfVariable);
            }

            if (type == typeof(Float32T))
            {
                return ParseFloat32T(variable, defaultValueOfVariable);
            }

            if (type == typeof(BooleanT))
            {
                return ParseBooleanT(variable, defaultValueOfVariable);
            }

            if (type == typeof(TimeT))
            {
                return ParseTimeT(variable, defaultValueOfVariable);
            }

            if (type == typeof(TimeSpanT))
            {
                return ParseTimeSpanT(variable, defaultValueOfVariable);
            }

            if (type == typeof(OctetStringT))
            {
                return ParseOctetStringT(variable, defaultValueOfVariable);
            }

            if (type == typeof(StringT))
            {
                return ParseStringT(variable, defaultValueOfVariable);
            }

            // Reached when Item is none of the eight supported IODD data types. The failing
            // VariableT is passed to the exception so the caller can report which variable was
            // rejected.
            throw new InstantiatorException(variable);
        }

        /// <summary>
        /// Builds a new unsigned-integer variable from an existing one. It copies index, id, name
        /// and description keys, the dynamic and data-storage flags, bit length and access right.
        /// Only those listed properties are copied; everything else on the new variable is whatever
        /// a freshly constructed UIntegerVariable holds.
        /// </summary>
        internal UIntegerVariable CreateCopyOfUIntegerVariable(UIntegerVariable sourceUIntegerVariable)
        {
            UIntegerVariable tmpVariable = new UIntegerVariable
            {
                Index = sourceUIntegerVariable.Index,
                Id = sourceUIntegerVariable.Id,
                NameKey = sourceUIntegerVariable.NameKey,
                DescriptionKey = sourceUIntegerVariable.DescriptionKey,
                IsDynamic = sourceUIntegerVariable.IsDynamic,
                IsExcludedFromDataStorage = sourceUIntegerVariable.IsExcludedFromDataStorage,
                BitLength = sourceUIntegerVariable.BitLength,
                AccessRight = sourceUIntegerVariable.AccessRight
            };
            // The copy gets its own new value object rather than the source's. The source's
            // current value is not carried over here.
            tmpVariable.ConnectValue(new PrimitiveValue<ulong>());
            // Unlike ParseUIntegerT, this path builds the transmitter without checking
            // DataPackageItem. InitializeMetaData runs only after all copied metadata is in place.
            Communication.UIntegerVariableTransmitter transmitter = new Communication.UIntegerVariableTransmitter
            {
                SessionInfrastructure = _sessionInfrastructure
            };
            transmitter.InitializeMetaData(tmpVariable);
            tmpVariable.Transmitter = transmitter;

            return tmpVariable;
        }

        #region all kind of Parse-Methods

        /// <summary>
        /// Builds a BooleanVariable. Its allowed values come from the SingleValue list of the
        /// BooleanT item rather than from a general constraint list.
        /// </summary>
        private IVariable ParseBooleanT(VariableT variable, string defaultValueOfVariable)
        {
            if (variable == null)
            {
                throw new ArgumentNullException("variable");
            }
            // Repeats the type test from ParseVariable, so a direct call with a mismatched Item
            // fails with ArgumentException instead of an invalid cast further down.
            if (variable.Item.GetType() != typeof(BooleanT))
            {
                throw new ArgumentException("Wrong type passed.", "variable");
            }

            UInt16 index = variable.index;
            string id = variable.id;
            // Without a Name element the name key stays an empty string, not null, so later
            // lookups by key always get a string.
            string nameKey = string.Empty;
            if (variable.Name != null)
            {
                nameKey = variable.Name.textId;
            }
            // The description key and the dynamic flag are worked out by shared helpers, so every
            // Parse method reads them from the VariableT in the same way.
            string descriptionKey = InstantiationHelper_IODD_1_1.GetVariableDescriptionKey(variable);
            bool isDynamic = InstantiationHelper_IODD_1_1.GetIsDynamic(variable);
            // These single values are passed to SetBoolVariableValueConstraints below, once the
            // default has been set.
            BooleanValueT[] singleValueList = ((BooleanT)variable.Item).SingleValue;
            bool modifiesOtherParameters = variable.modifiesOtherVariables;
            //--

            BooleanVariable booleanVariable = new BooleanVariable
            {
                Index = index,
                Id = id,
                NameKey = nameKey,
                DescriptionKey = descriptionKey,
                IsDynamic = isDynamic,
                IsExcludedFromDataStorage = variable.excludedFromDataStorage ? IsExcludedFromDataStorage.True : IsExcludedFromDataStorage.False,
                ModifiesOtherParameters = modifiesOtherParameters,
            };
            var value = new PrimitiveValue<bool>();
            booleanVariable.ConnectValue(value);

            // Only null is replaced here. With null, "false" is parsed, so both the value and the
            // default come from GetBooleanValue("false"). An empty string is not replaced and is
            // passed to the helper as it is.
            string nonNullDefaultValue = defaultValueOfVariable ?? "false";
            value.Value = InstantiationHelper_IODD_1_1.GetBooleanValue(nonNullDefaultValue);
            // The helper is called a second time instead of reusing value.Value, so the current
            // value and DefaultValue are each set from their own call on the same text.
            booleanVariable.DefaultValue = InstantiationHelper_IODD_1_1.GetBooleanValue(nonNullDefaultValue);
            //--

            InstantiationHelper_IODD_1_1.SetBoolVariableValueConstraints(singleValueList, booleanVariable);

            //--

            AccessRight accessRights = InstantiationHelper_IODD_1_1.GetVariableAccessRights(variable);

            booleanVariable.AccessRight = accessRights;

            // The transmitter is attached only when DataPackageItem is non-null at this point,
            // which is after the value is connected and access rights are set. If DataPackageItem
            // is null, the variable is returned with no transmitter.
            if (booleanVariable.DataPackageItem != null)
            {
                Communication.BooleanVariableTransmitter transmitter = new Communication.BooleanVariableTransmitter
                {
                    SessionInfrastructure = _sessionInfrastructure
                };
                transmitter.InitializeMetaData(booleanVariable);
                booleanVariable.Transmitter = transmitter;
            }

            return booleanVariable;
        }

        /// <summary>
        /// Builds a FloatVariable backed by a Single value. The Items list of the Float32T item is
        /// read as its type constraints.
        /// </summary>
        private IVariable ParseFloat32T(VariableT variable, string defaultValueOfVariable)
        {
            if (variable == null)
            {
                throw new ArgumentNullException("variable");
            }
            if (variable.Item.GetType() != typeof(Float32T))
            {
                throw new ArgumentException("Wrong type passed.", "variable");
            }

            UInt16 index = variable.index;
            string id = variable.id;
            string nameKey = string.Empty;
            if (variable.Name != null)
            {
                nameKey = variable.Name.textId;
            }
            string descriptionKey = InstantiationHelper_IODD_1_1.GetVariableDescriptionKey(variable);
            bool isDynamic = InstantiationHelper_IODD_1_1.GetIsDynamic(variable);
            // These are the AbstractValueT entries of the Float32T item.
            // SetSingleVariableValueConstraints applies them after the default value is in place.
            AbstractValueT[] typeConstraintList = ((Float32T)variable.Item).Items;
            bool modifiesOtherParameters = variable.modifiesOtherVariables;
            //--

            FloatVariable floatVariable = new FloatVariable
            {
                Index = index,
                Id = id,
                NameKey = nameKey,
                DescriptionKey = descriptionKey,
                IsDynamic = isDynamic,
                IsExcludedFromDataStorage = variable.excludedFromDataStorage ? IsExcludedFromDataStorage.True : IsExcludedFromDataStorage.False,
                ModifiesOtherParameters = modifiesOtherParameters,
            };
            var value = new PrimitiveValue<Single>();
            floatVariable.ConnectValue(value);

            // A null default becomes "0.0" before parsing. An empty string is passed through
            // unchanged, just as in the boolean case.
            string nonNullDefaultValue = defaultValueOfVariable ?? "0.0";
            value.Value = InstantiationHelper_IODD_1_1.GetSingleFloatValue(nonNullDefaultValue);
            floatVariable.DefaultValue = InstantiationHelper_IODD_1_1.GetSingleFloatValue(nonNullDefaultValue);
            //--

            InstantiationHelper_IODD_1_1.SetSingleVariableValueConstraints(typeConstraintList, floatVariable);

            //--

            AccessRight accessRights = InstantiationHelper_IODD_1_1.GetVariableAccessRights(variable);

            floatVariable.AccessRight = accessRights;

            // Same rule as in the other Parse methods: with no DataPackageItem, the FloatVariable
            // keeps no transmitter.
            if (floatVariable.DataPackageItem != null)
            {
                Communication.FloatVariableTransmitter transmitter = new Communication.FloatVariableTransmitter
                {
                    SessionInfrastructure = _sessionInfrastructure
                };
                transmitter.InitializeMetaData(floatVariable);
                floatVariable.Transmitter = transmitter;
            }

            return floatVariable;
        }

        /// <summary>
        /// Builds an IntegerVariable backed by an Int64 value. The bit length comes from the
        /// IntegerT item, while the value type stays 64 bits wide whatever that length is.
        /// </summary>
        private IVariable ParseIntegerT(VariableT variable, string defaultValueOfVariable)
        {
            if (variable == null)
            {
                throw new ArgumentNullException("variable");
            }
            if (variable.Item.GetType() != typeof(IntegerT))
            {
                throw new ArgumentException("Wrong type passed.", "variable");
            }

            UInt16 index = variable.index;
            string id = variable.id;
            string nameKey = string.Empty;
            if (variable.Name != null)
            {
                nameKey = variable.Name.textId;
            }
            string descriptionKey = InstantiationHelper_IODD_1_1.GetVariableDescriptionKey(variable);
            bool isDynamic = InstantiationHelper_IODD_1_1.GetIsDynamic(variable);
            AbstractValueT[] typeConstraintList = ((IntegerT)variable.Item).Items;
            bool modifiesOtherParameters = variable.modifiesOtherVariables;
            //--

            IntegerVariable integerVariable = new IntegerVariable
            {
                Index = index,
                Id = id,
                NameKey = nameKey,
                DescriptionKey = descriptionKey,
                IsDynamic = isDynamic,
                IsExcludedFromDataStorage = variable.excludedFromDataStorage ? IsExcludedFromDataStorage.True : IsExcludedFromDataStorage.False,
                ModifiesOtherParameters = modifiesOtherParameters,
            };
            // The bit length is set after the initializer and before ConnectValue. It is read from
            // the IntegerT item and not from VariableT.
            UInt16 bitLength = ((IntegerT)variable.Item).bitLength;
            integerVariable.BitLength = bitLength;
            var value = new PrimitiveValue<Int64>();
            integerVariable.ConnectValue(value);

            // A null default becomes "0". With null, GetInteger64Value("0") supplies both the
            // current value and DefaultValue.
            string nonNullDefaultValue = defaultValueOfVariable ?? "0";
            value.Value = InstantiationHelper_IODD_1_1.GetInteger64Value(nonNullDefaultValue);
            integerVariable.DefaultValue = InstantiationHelper_IODD_1_1.GetInteger64Value(nonNullDefaultValue);
            //--

            InstantiationHelper_IODD_1_1.SetIntegerVariableValueConstraints(typeConstraintList, integerVariable);

            //--

            AccessRight accessRights = InstantiationHelper_IODD_1_1.GetVariableAccessRights(variable);

            integerVariable.AccessRight = accessRights;

            // The transmitter is created and given its metadata only after every field above,
            // including AccessRight, has been set.
            if (integerVariable.DataPackageItem != null)
            {
                Communication.IntegerVariableTransmitter transmitter = new Communication.IntegerVariableTransmitter
                {
                    SessionInfrastructure = _sessionInfrastructure
                };
                transmitter.InitializeMetaData(integerVariable);
                integerVariable.Transmitter = transmitter;
            }

            return integerVariable;
        }

        /// <summary>
        /// Builds an OctetStringVariable whose Length is the fixedLength byte of the OctetStringT
        /// item. No value constraints are applied to this type.
        /// </summary>
        private IVariable ParseOctetStringT(VariableT variable, string defaultValueOfVariable)
        {
            if (variable == null)
            {
                throw new ArgumentNullException("variable");
            }
            if (variable.Item.GetType() != typeof(OctetStringT))
            {
                throw new ArgumentException("Wrong type passed.", "variable");
            }

            UInt16 index = variable.index;
            string id = variable.id;
            string nameKey = string.Empty;
            if (variable.Name != null)
            {
                nameKey = variable.Name.textId;
            }
            string descriptionKey = InstantiationHelper_IODD_1_1.GetVariableDescriptionKey(variable);
            bool isDynamic = InstantiationHelper_IODD_1_1.GetIsDynamic(variable);
            // fixedLength is a byte, so Length can be 0 to 255. The same number is also passed to
            // HexStringToByteArray when the default text is converted.
            byte fixedLength = ((OctetStringT)variable.Item).fixedLength;
            bool modifiesOtherParameters = variable.modifiesOtherVariables;
            //--

            OctetStringVariable octetStringVariable = new OctetStringVariable
            {
                Index = index,
                Id = id,
                NameKey = nameKey,
                DescriptionKey = descriptionKey,
                IsDynamic = isDynamic,
                IsExcludedFromDataStorage = variable.excludedFromDataStorage ? IsExcludedFromDataStorage.True : IsExcludedFromDataStorage.False,
                // fixedLength
                Length = fixedLength,
                ModifiesOtherParameters = modifiesOtherParameters,
            };
            var value = new PrimitiveBinaryDataValue();
            octetStringVariable.ConnectValue(value);

            // Unlike the numeric methods, both null and empty text lead to an empty byte array,
            // and the hex helper is skipped. Any other text is converted by HexStringToByteArray
            // with fixedLength as its second argument.
            byte[] arrayData = string.IsNullOrEmpty(defaultValueOfVariable) ? new byte[0] : InstantiationHelper_IODD_1_1.HexStringToByteArray(defaultValueOfVariable, fixedLength);
            // The single arrayData result is handed to both the value and DefaultValue, so the hex
            // text is converted only once here.
            value.Value = arrayData;
            octetStringVariable.DefaultValue = arrayData;
            //--

            AccessRight accessRights = InstantiationHelper_IODD_1_1.GetVariableAccessRights(variable);

            octetStringVariable.AccessRight = accessRights;

            // As in the other Parse methods, a variable without DataPackageItem is returned with
            // no transmitter.
            if (octetStringVariable.DataPackageItem != null)
            {
                Communication.OctetStringVariableTransmitter transmitter = new Communication.OctetStringVariableTransmitter
                {
                    SessionInfrastructure = _sessionInfrastructure
                };
                transmitter.InitializeMetaData(octetStringVariable);
                octetStringVariable.Transmitter = transmitter;
            }

            return octetStringVariable;
        }

        /// <summary>
        /// Builds a StringVariable that carries the encoding and the fixed length from the StringT
        /// item. No value constraints are applied.
        /// </summary>
        private IVariable ParseStringT(VariableT variable, string defaultValueOfVariable)
        {
            if (variable == null)
            {
                throw new ArgumentNullException("variable");
            }
            if (variable.Item.GetType() != typeof(StringT))
            {
                throw new ArgumentException("Wrong type passed.", "variable");
            }

            UInt16 index = variable.index;
            string id = variable.id;
            string nameKey = string.Empty;
            if (variable.Name != null)
            {
                nameKey = variable.Name.textId;
            }
            string descriptionKey = InstantiationHelper_IODD_1_1.GetVariableDescriptionKey(variable);
            bool isDynamic = InstantiationHelper_IODD_1_1.GetIsDynamic(variable);
            // Like the octet string, the length is a byte, so at most 255.
            byte fixedLength = ((StringT)variable.Item).fixedLength;
            // The raw encoding attribute of the StringT item is converted by GetEncoding and
            // stored on the variable's Encoding property.
            Encoding encoding = InstantiationHelper_IODD_1_1.GetEncoding(((StringT)variable.Item).encoding);
            bool modifiesOtherParameters = variable.modifiesOtherVariables;
            //--

            StringVariable stringVariable = new StringVariable
            {
                Index = index,
                Id = id,
                NameKey = nameKey,
                DescriptionKey = descriptionKey,
                IsDynamic = isDynamic,
                IsExcludedFromDataStorage = variable.excludedFromDataStorage ? IsExcludedFromDataStorage.True : IsExcludedFromDataStorage.False,
                Encoding = encoding,
                // fixedLength
                Length = fixedLength,
                ModifiesOtherParameters = modifiesOtherParameters,
            };
            var value = new PrimitiveStringValue();
            stringVariable.ConnectValue(value);

            // A null default becomes an empty string and is stored unparsed as both the current
            // value and DefaultValue. It is not checked against Length or encoding here.
            string nonNullDefaultValue = defaultValueOfVariable ?? string.Empty;
            value.Value = nonNullDefaultValue;
            stringVariable.DefaultValue = nonNullDefaultValue;
            //--

            AccessRight accessRights = InstantiationHelper_IODD_1_1.GetVariableAccessRights(variable);

            stringVariable.AccessRight = accessRights;

            // The transmitter is created last, once Encoding, Length and AccessRight are set, and
            // only if DataPackageItem is non-null.
            if (stringVariable.DataPackageItem != null)
            {
                Communication.StringVariableTransmitter transmitter = new Communication.StringVariableTransmitter
                {
                    SessionInfrastructure = _sessionInfrastructure
                };
                transmitter.InitializeMetaData(stringVariable);
                stringVariable.Transmitter = transmitter;
            }

            return stringVariable;
        }

        /// <summary>
        /// Builds a TimeSpanVariable backed by HighGranularityTimeSpan. There are no constraints,
        /// and no extra fields are read from the TimeSpanT item.
        /// </summary>
        private IVariable ParseTimeSpanT(VariableT variable, string defaultValueOfVariable)
        {
            if (variable == null)
            {
                throw new ArgumentNullException("variable");
            }
            if (variable.Item.GetType() != typeof(TimeSpanT))
            {
                throw new ArgumentException("Wrong type passed.", "variable");
            }

            UInt16 index = variable.index;
            string id = variable.id;
            string nameKey = string.Empty;
            if (variable.Name != null)
            {
                nameKey = variable.Name.textId;
            }
            string descriptionKey = InstantiationHelper_IODD_1_1.GetVariableDescriptionKey(variable);
            bool isDynamic = InstantiationHelper_IODD_1_1.GetIsDynamic(variable);
            bool modifiesOtherParameters = variable.modifiesOtherVariables;
            //--

            TimeSpanVariable timeSpanVariable = new TimeSpanVariable
            {
                Index = index,
                Id = id,
                NameKey = nameKey,
                DescriptionKey = descriptionKey,
                IsDynamic = isDynamic,
                IsExcludedFromDataStorage = variable.excludedFromDataStorage ? IsExcludedFromDataStorage.True : IsExcludedFromDataStorage.False,
                ModifiesOtherParameters = modifiesOtherParameters,
            };
            var value = new PrimitiveValue<BasicComponents.BasicDeviceModel.Datatypes.HighGranularityTimeSpan>();
            timeSpanVariable.ConnectValue(value);

            // Unlike ParseTimeT, null is turned into an empty string and that empty text is still
            // passed to GetHighGranularityTimeSpanValue. How empty text is handled is therefore up
            // to that helper.
            string nonNullDefaultValue = defaultValueOfVariable ?? string.Empty;
            value.Value = InstantiationHelper_IODD_1_1.GetHighGranularityTimeSpanValue(nonNullDefaultValue);
            timeSpanVariable.DefaultValue = InstantiationHelper_IODD_1_1.GetHighGranularityTimeSpanValue(nonNullDefaultValue);
            //--

            AccessRight accessRights = InstantiationHelper_IODD_1_1.GetVariableAccessRights(variable);

            timeSpanVariable.AccessRight = accessRights;

            // Same rule as the other Parse methods: the transmitter is attached only when
            // DataPackageItem exists.
            if (timeSpanVariable.DataPackageItem != null)
            {
                Communication.TimeSpanVariableTransmitter transmitter = new Communication.TimeSpanVariableTransmitter
                {
                    SessionInfrastructure = _sessionInfrastructure
                };
                transmitter.InitializeMetaData(timeSpanVariable);
                timeSpanVariable.Transmitter = transmitter;
            }

            return timeSpanVariable;
        }

        /// <summary>
        /// Builds a TimeVariable backed by HighGranularityDateTime. There are no constraints, and
        /// no extra fields are read from the TimeT item.
        /// </summary>
        private IVariable ParseTimeT(VariableT variable, string defaultValueOfVariable)
        {
            if (variable == null)
            {
                throw new ArgumentNullException("variable");
            }
            if (variable.Item.GetType() != typeof(TimeT))
            {
                throw new ArgumentException("Wrong type passed.", "variable");
            }

            UInt16 index = variable.index;
            string id = variable.id;
            string nameKey = string.Empty;
            if (variable.Name != null)
            {
                nameKey = variable.Name.textId;
            }
            string descriptionKey = InstantiationHelper_IODD_1_1.GetVariableDescriptionKey(variable);
            bool isDynamic = InstantiationHelper_IODD_1_1.GetIsDynamic(variable);
            bool modifiesOtherParameters = variable.modifiesOtherVariables;
            //--

            TimeVariable timeVariable = new TimeVariable
            {
                Index = index,
                Id = id,
                NameKey = nameKey,
                DescriptionKey = descriptionKey,
                IsDynamic = isDynamic,
                IsExcludedFromDataStorage = variable.excludedFromDataStorage ? IsExcludedFromDataStorage.True : IsExcludedFromDataStorage.False,
                ModifiesOtherParameters = modifiesOtherParameters,
            };
            var value = new PrimitiveValue<BasicComponents.BasicDeviceModel.Datatypes.HighGranularityDateTime>();
            timeVariable.ConnectValue(value);

            // Null and empty text both skip the parser and use the variable's own MinimumDate as
            // the current value and the default. Only non-empty text is passed to
            // GetHighGranularityDateTimeValue.
            if (string.IsNullOrEmpty(defaultValueOfVariable))
            {
                // MinimumDate is read from the TimeVariable after it has been built and connected
                // to its value.
                value.Value = timeVariable.MinimumDate;
                timeVariable.DefaultValue = timeVariable.MinimumDate;
            }
            else
            {
                value.Value = InstantiationHelper_IODD_1_1.GetHighGranularityDateTimeValue(defaultValueOfVariable);
                timeVariable.DefaultValue = InstantiationHelper_IODD_1_1.GetHighGranularityDateTimeValue(defaultValueOfVariable);
            }

            AccessRight accessRights = InstantiationHelper_IODD_1_1.GetVariableAccessRights(variable);

            timeVariable.AccessRight = accessRights;

            // The transmitter is built only when DataPackageItem is non-null, with all metadata
            // already set.
            if (timeVariable.DataPackageItem != null)
            {
                Communication.TimeVariableTransmitter transmitter = new Communication.TimeVariableTransmitter
                {
                    SessionInfrastructure = _sessionInfrastructure
                };
                transmitter.InitializeMetaData(timeVariable);
                timeVariable.Transmitter = transmitter;
            }

            return timeVariable;
        }

        /// <summary>
        /// Builds a UIntegerVariable backed by a UInt64 value. The bit length is taken from the
        /// UIntegerT item, and the constraints from its Items list.
        /// </summary>
        private IVariable ParseUIntegerT(VariableT variable, string defaultValueOfVariable)
        {
            if (variable == null)
            {
                throw new ArgumentNullException("variable");
            }
            if (variable.Item.GetType() != typeof(UIntegerT))
            {
                throw new ArgumentException("Wrong type passed.", "variable");
            }

            UInt16 index = variable.index;
            string id = variable.id;
            string nameKey = string.Empty;
            if (variable.Name != null)
            {
                nameKey = variable.Name.textId;
            }
            string descriptionKey = InstantiationHelper_IODD_1_1.GetVariableDescriptionKey(variable);
            bool isDynamic = InstantiationHelper_IODD_1_1.GetIsDynamic(variable);
            AbstractValueT[] typeConstraintList = ((UIntegerT)variable.Item).Items;
            bool modifiesOtherParameters = variable.modifiesOtherVariables;
            //--

            UIntegerVariable uIntegerVariable = new UIntegerVariable
            {
                Index = index,
                Id = id,
                NameKey = nameKey,
                DescriptionKey = descriptionKey,
                IsDynamic = isDynamic,
                IsExcludedFromDataStorage = variable.excludedFromDataStorage ? IsExcludedFromDataStorage.True : IsExcludedFromDataStorage.False,
                ModifiesOtherParameters = modifiesOtherParameters,
            };
            // The bit length is stored apart from the value type: a variable declared with bit
            // length 8 is still held in a UInt64 value.
            UInt16 bitLength = ((UIntegerT)variable.Item).bitLength;
            uIntegerVariable.BitLength = bitLength;
            var value = new PrimitiveValue<UInt64>();
            uIntegerVariable.ConnectValue(value);

            // A null default becomes "0". With null, GetUInteger64Value("0") is called separately
            // for the current value and for DefaultValue. An empty string is passed through
            // unparsed.
            string nonNullDefaultValue = defaultValueOfVariable ?? "0";
            value.Value = InstantiationHelper_IODD_1_1.GetUInteger64Value(nonNullDefaultValue);
            uIntegerVariable.DefaultValue = InstantiationHelper_IODD_1_1.GetUInteger64Value(nonNullDefaultValue);
            //--

            InstantiationHelper_IODD_1_1.SetUIntegerVariableValueConstraints(typeConstraintList, uIntegerVariable);

            //--

            AccessRight accessRights = InstantiationHelper_IODD_1_1.GetVariableAccessRights(variable);

            uIntegerVariable.AccessRight = accessRights;

            // This guarded creation differs from CreateCopyOfUIntegerVariable, which always
            // attaches a transmitter. Here a variable without DataPackageItem has none.
            if (uIntegerVariable.DataPackageItem != null)
            {
                Communication.UIntegerVariableTransmitter transmitter = new Communication.UIntegerVariableTransmitter
                {
                    SessionInfrastructure = _sessionInfrastructure
                };
                transmitter.InitializeMetaData(uIntegerVariable);
                uIntegerVariable.Transmitter = transmitter;
            }

            return uIntegerVariable;
        }

        #endregion
    }
}
