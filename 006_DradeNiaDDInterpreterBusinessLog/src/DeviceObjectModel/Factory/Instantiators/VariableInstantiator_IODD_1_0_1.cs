/*
 * Turns IODD 1.0.1 variable definitions from the XSD object model into typed device-model
 * variables. ParseVariable looks at the exact runtime type of variable.Item and hands the whole
 * VariableT to one of eight private builders. Each builder follows the same sequence: copy index,
 * id, name key, description key and isDynamic; connect a backend value holder; write the default
 * value into both the backend and DefaultValue; apply value constraints where the type has them;
 * set access rights; and finally attach a transmitter. The transmitter is attached only when
 * DataPackageItem is non-null, and it receives the session infrastructure held by this instance.
 */
using System;
using System.Windows;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Communication;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter;
using DradeNia.DDInterpreter.BusinessLogic.DDManagement.XSDObjectModel_IODD_1_0_1;
using BasicComponents.BasicDeviceModel.Parameter;
using BasicComponents.BasicDeviceModel.Datatypes;


namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Factory.Instantiators
{
    /// <summary>
    /// Has no state of its own beyond the session infrastructure, so one instance can build any
    /// number of variables, each independent of the others.
    /// </summary>
    public sealed class VariableInstantiator_IODD_1_0_1
    {
        /// <summary>
        /// Given to every transmitter this instance creates, so all variables built here talk
        /// through the same session infrastructure.
        /// </summary>
        private readonly ISessionInfrastructure _sessionInfrastructure;

        /// <summary>
        /// The argument is stored as given with no check; a null here only shows up later, when a
        /// transmitter is created and uses it.
        /// </summary>
        public VariableInstantiator_IODD_1_0_1(ISessionInfrastructure sessionInfrastructure)
        {
            _sessionInfrastructure = sessionInfrastructure;
        }


        /// <summary>
        /// Entry point for callers. Returns a fully wired IVariable whose concrete class matches
        /// the item type, e.g. an Item of type IntegerT yields an IntegerVariable backed by an
        /// Int64 value.
        /// </summary>
        public IVariable ParseVariable(VariableT variable)
        {
            if (variable == null)
                throw new ArgumentNullException("variable");

            // variable.Item must be non-null; otherwise GetType throws a NullReferenceException
            // here, before any type is tested.
            var variableType = variable.Item.GetType(); // get actual variable type 
            // Comparisons use exact type equality, so an instance of a subclass of one of these
            // types matches none of the branches and ends at the exception below.
            if (variableType == typeof(UIntegerT))
                return ParseUIntegerT(variable);
            if (variableType == typeof(IntegerT))
                return ParseIntegerT(variable);
            if (variableType == typeof(Float32T))
                return ParseFloat32T(variable);
            if (variableType == typeof(BooleanT))
                return ParseBooleanT(variable);
            if (variableType == typeof(TimeT))
                return ParseTimeT(variable);
            if (variableType == typeof(TimeSpanT))
                return ParseTimeSpanT(variable);
            if (variableType == typeof(OctetStringT))
                return ParseOctetStringT(variable);
            if (variableType == typeof(StringT))
                return ParseStringT(variable);
            // Reached for any item type outside the eight handled above.
            throw new InstantiatorException(variable);
        }

        // Parses a BooleanT type variable
        private IVariable ParseBooleanT(VariableT variable)
        {
            // Repeats the guards from ParseVariable because each builder can be reached on its own
            // within the class.
            if (variable == null)
                throw new ArgumentNullException("variable");

            // Makes sure the cast of variable.Item to BooleanT further down cannot fail.
            if (variable.Item.GetType() != typeof(BooleanT))
                throw new ArgumentException("Wrong type passed.", "variable");

            var index = variable.index;
            var id = variable.id;
            // When the definition has no Name element, the name key stays as the empty string
            // instead of null.
            var name = string.Empty;
            if (variable.Name != null)
                name = variable.Name.textId;

            // extract descriptions
            var description = InstantiationHelper_IODD_1_0_1.GetVariableDescriptionKey(variable);

            // extract isDynamic
            var isDynamic = InstantiationHelper_IODD_1_0_1.GetIsDynamic(variable);

            // extract values
            var booleanValues = ((BooleanT)variable.Item).SingleValue;

            // build parameter
            var booleanVariable = new BooleanVariable
                {
                    Index = index,
                    Id = id,
                    NameKey = name,
                    DescriptionKey = description,
                    IsDynamic = isDynamic
                };

            // connect backend
            var backend = new PrimitiveValue<Boolean>();
            // The backend is connected before its Value is assigned, and the same backend instance
            // then receives the default on the next lines.
            booleanVariable.ConnectValue(backend);

            // set default value
            var defaultValue = (variable.defaultValue) ?? "false";
            // An absent defaultValue falls back to the text "false". Because ?? only catches null,
            // an empty string is still passed on to GetBooleanValue. The text is parsed twice, so
            // the current value and DefaultValue start out equal.
            backend.Value = InstantiationHelper_IODD_1_0_1.GetBooleanValue(defaultValue);
            booleanVariable.DefaultValue = InstantiationHelper_IODD_1_0_1.GetBooleanValue(defaultValue);

            // set value constraints
            InstantiationHelper_IODD_1_0_1.SetBoolVariableValueConstraints(booleanValues, booleanVariable);

            // extract access rights
            var accessRight = InstantiationHelper_IODD_1_0_1.GetVariableAccessRights(variable);
            // Access rights are set before the transmitter is created, so InitializeMetaData below
            // sees them along with index, id and the other fields.
            booleanVariable.AccessRight = accessRight;
            
            // connect transmitter 
            // connect only when we do NOT deal with a "Dummy" antity  
            if (booleanVariable.DataPackageItem != null)
            {
                // Without a DataPackageItem this branch is skipped and the variable is returned
                // with Transmitter left unset.
                var transmitter = new BooleanVariableTransmitter {SessionInfrastructure = _sessionInfrastructure};
                // Metadata is initialized from the fully configured variable before the
                // transmitter is attached to it.
                transmitter.InitializeMetaData(booleanVariable);
                booleanVariable.Transmitter = transmitter;
            }

            // The caller receives the variable through the IVariable interface only.
            return booleanVariable;
        }

        // Parses a Float32T type variable
        private IVariable ParseFloat32T(VariableT variable)
        {
            // Same guards as the other builders, protecting the cast to Float32T below.
            if (variable == null)
                throw new ArgumentNullException("variable");

            if (variable.Item.GetType() != typeof(Float32T))
                throw new ArgumentException("Wrong type passed.", "variable");

            // Index and id are copied unchanged from the definition.
            var index = variable.index;
            var id = variable.id;
            var name = string.Empty;
            // Same name handling as the other builders: empty string when Name is missing.
            if (variable.Name != null)
                name = variable.Name.textId;

            // extract descriptions
            var description = InstantiationHelper_IODD_1_0_1.GetVariableDescriptionKey(variable);

            // extract isDynamic
            var isDynamic = InstantiationHelper_IODD_1_0_1.GetIsDynamic(variable);

            // extract values
            var floatValues = ((Float32T)variable.Item).Items;

            // build parameter
            var floatVariable = new FloatVariable
                {
                    Index = index,
                    Id = id,
                    NameKey = name,
                    DescriptionKey = description,
                    IsDynamic = isDynamic
                };


            // connect backend
            var backend = new PrimitiveValue<Single>();
            // Backend holds a Single, so values parsed from the default text are stored at 32-bit
            // float precision.
            floatVariable.ConnectValue(backend);

            // set default value
            var defaultValue = (variable.defaultValue) ?? "0.0";
            // A missing defaultValue becomes "0.0". An empty string is not replaced and goes
            // straight to GetSingleFloatValue.
            backend.Value = InstantiationHelper_IODD_1_0_1.GetSingleFloatValue(defaultValue);
            floatVariable.DefaultValue = InstantiationHelper_IODD_1_0_1.GetSingleFloatValue(defaultValue);

            // set value constraints
            InstantiationHelper_IODD_1_0_1.SetSingleVariableValueConstraints(floatValues, floatVariable);

            // extract access rights
            var accessRight = InstantiationHelper_IODD_1_0_1.GetVariableAccessRights(variable);
            // The constraints from Float32T.Items are already applied at this point; only the
            // access right remains before the transmitter.
            floatVariable.AccessRight = accessRight;

            // connect transmitter 
            // connect only when we do NOT deal with a "Dummy" antity  
            if (floatVariable.DataPackageItem != null)
            {
                // Skipped when DataPackageItem is null, in which case no transmitter exists for
                // this variable.
                var transmitter = new FloatVariableTransmitter {SessionInfrastructure = _sessionInfrastructure};
                transmitter.InitializeMetaData(floatVariable);
                floatVariable.Transmitter = transmitter;
            }

            // Returns the configured FloatVariable.
            return floatVariable;
        }

        // Parses a IntegerT type variable
        private IVariable ParseIntegerT(VariableT variable)
        {
            // Guards the IntegerT cast used for both Items and bitLength.
            if (variable == null)
                throw new ArgumentNullException("variable");

            if (variable.Item.GetType() != typeof(IntegerT))
                throw new ArgumentException("Wrong type passed.", "variable");

            // Index and id are copied unchanged from the definition.
            var index = variable.index;
            var id = variable.id;
            var name = string.Empty;
            // Name key defaults to the empty string when Name is absent.
            if (variable.Name != null)
                name = variable.Name.textId;

            // extract descriptions
            var description = InstantiationHelper_IODD_1_0_1.GetVariableDescriptionKey(variable);

            // extract isDynamic
            var isDynamic = InstantiationHelper_IODD_1_0_1.GetIsDynamic(variable);

            // extract values
            var integerValues = ((IntegerT)variable.Item).Items;

            // build parameter
            var integerVariable = new IntegerVariable
                {
                    Index = index,
                    Id = id,
                    NameKey = name,
                    DescriptionKey = description,
                    IsDynamic = isDynamic
                };

            // setup variable length 
            UInt16 bitLength = ((IntegerT)variable.Item).bitLength;
            // BitLength is taken from the IntegerT definition and set before the backend is
            // connected and the default is written.
            integerVariable.BitLength = bitLength;


            // connect backend
            var backend = new PrimitiveValue<Int64>();
            // Signed values of any bit length are held in an Int64 backend.
            integerVariable.ConnectValue(backend);

            // set default value
            var defaultValue = (variable.defaultValue) ?? "0";
            // A missing defaultValue becomes "0"; the text is parsed separately for the backend
            // value and for DefaultValue.
            backend.Value = InstantiationHelper_IODD_1_0_1.GetInteger64Value(defaultValue);
            integerVariable.DefaultValue = InstantiationHelper_IODD_1_0_1.GetInteger64Value(defaultValue);

            // set value constraints
            InstantiationHelper_IODD_1_0_1.SetIntegerVariableValueConstraints(integerValues, integerVariable);

            // extract access rights
            var accessRight = InstantiationHelper_IODD_1_0_1.GetVariableAccessRights(variable);
            // Access right is assigned before the transmitter below reads the variable's metadata.
            integerVariable.AccessRight = accessRight;

            // connect transmitter 
            // connect only when we do NOT deal with a "Dummy" antity  
            if (integerVariable.DataPackageItem != null)
            {
                // Created only when DataPackageItem is non-null; it shares the session
                // infrastructure passed to the constructor.
                var transmitter = new IntegerVariableTransmitter {SessionInfrastructure = _sessionInfrastructure};
                transmitter.InitializeMetaData(integerVariable);
                integerVariable.Transmitter = transmitter;
            }

            // Returns the configured IntegerVariable.
            return integerVariable;
        }

        // Parses a OctetStringT type variable
        private IVariable ParseOctetStringT(VariableT variable)
        {
            // Guards the OctetStringT cast that reads fixedLength below.
            if (variable == null)
                throw new ArgumentNullException("variable");

            if (variable.Item.GetType() != typeof(OctetStringT))
                throw new ArgumentException("Wrong type passed.", "variable");

            // Index and id are copied unchanged from the definition.
            var index = variable.index;
            var id = variable.id;
            var name = string.Empty;
            // Name key defaults to the empty string when Name is absent.
            if (variable.Name != null)
                name = variable.Name.textId;

            // extract descriptions
            var description = InstantiationHelper_IODD_1_0_1.GetVariableDescriptionKey(variable);

            // extract isDynamic
            var isDynamic = InstantiationHelper_IODD_1_0_1.GetIsDynamic(variable);

            // extract length of the parameter
            var length = ((OctetStringT)variable.Item).fixedLength;

            // build parameter
            var octetStringVariable = new OctetStringVariable
                {
                    Index = index,
                    Id = id,
                    NameKey = name,
                    DescriptionKey = description,
                    IsDynamic = isDynamic,
                    Length = length
                };

            // connect backend
            var backend = new PrimitiveBinaryDataValue();
            // The binary backend is connected before it receives the default byte array.
            octetStringVariable.ConnectValue(backend);

            // set default value
            var defaultValue = !string.IsNullOrEmpty(variable.defaultValue) ? InstantiationHelper_IODD_1_0_1.HexStringToByteArray(variable.defaultValue, length) : new Byte[] {};
            // HexStringToByteArray is called only for a non-empty default and also receives the
            // declared length. A null or empty default produces a zero-length array whatever
            // Length is.
            backend.Value = defaultValue;
            // The same array object is assigned to both the backend value and DefaultValue.
            octetStringVariable.DefaultValue = defaultValue;
            
            // extract access rights
            var accessRight = InstantiationHelper_IODD_1_0_1.GetVariableAccessRights(variable);
            // Octet strings get no value constraints; access rights are the only restriction
            // applied.
            octetStringVariable.AccessRight = accessRight;

            // connect transmitter 
            // connect only when we do NOT deal with a "Dummy" antity  
            if (octetStringVariable.DataPackageItem != null)
            {
                // Attached only when DataPackageItem is non-null.
                var transmitter = new OctetStringVariableTransmitter {SessionInfrastructure = _sessionInfrastructure};
                transmitter.InitializeMetaData(octetStringVariable);
                octetStringVariable.Transmitter = transmitter;
            }

            // Returns the configured OctetStringVariable.
            return octetStringVariable;
        }

        // Parses a StringT type variable
        private IVariable ParseStringT(VariableT variable)
        {
            // Guards the StringT casts that read fixedLength and encoding below.
            if (variable == null)
                throw new ArgumentNullException("variable");

            if (variable.Item.GetType() != typeof(StringT))
                throw new ArgumentException("Wrong type passed.", "variable");

            // Index and id are copied unchanged from the definition.
            var index = variable.index;
            var id = variable.id;
            var name = string.Empty;
            // Name key defaults to the empty string when Name is absent.
            if (variable.Name != null)
                name = variable.Name.textId;

            // extract descriptions
            var description = InstantiationHelper_IODD_1_0_1.GetVariableDescriptionKey(variable);

            // extract isDynamic
            var isDynamic = InstantiationHelper_IODD_1_0_1.GetIsDynamic(variable);

            // length und encoding 
            var length = ((StringT)variable.Item).fixedLength;
            // The encoding value from the definition is translated by GetEncoding before it is
            // stored on the variable.
            var encoding = InstantiationHelper_IODD_1_0_1.GetEncoding(((StringT)variable.Item).encoding);


            // build parameter
            var stringVariable = new StringVariable()
                {
                    Index = index,
                    Id = id,
                    NameKey = name,
                    DescriptionKey = description,
                    IsDynamic = isDynamic,
                    Encoding = encoding,
                    Length = length
                };

            // connect backend
            var backend = new PrimitiveStringValue();
            // String variables use a dedicated string backend rather than PrimitiveValue.
            stringVariable.ConnectValue(backend);

            // set default value
            var defaultValue = (variable.defaultValue) ?? String.Empty;
            // A missing default becomes the empty string, which is assigned as is, with no parsing
            // and no check against Length.
            backend.Value = defaultValue;
            stringVariable.DefaultValue = defaultValue;

            // extract access rights
            var accessRight = InstantiationHelper_IODD_1_0_1.GetVariableAccessRights(variable);
            // No value constraints are applied to strings; only access rights.
            stringVariable.AccessRight = accessRight;

            // connect transmitter 
            // connect only when we do NOT deal with a "Dummy" antity  
            if (stringVariable.DataPackageItem != null)
            {
                // Attached only when DataPackageItem is non-null.
                var transmitter = new StringVariableTransmitter {SessionInfrastructure = _sessionInfrastructure};
                transmitter.InitializeMetaData(stringVariable);
                stringVariable.Transmitter = transmitter;
            }

            // Returns the configured StringVariable.
            return stringVariable;
        }

        // Parses a TimeSpanT type variable
        private IVariable ParseTimeSpanT(VariableT variable)
        {
            // Same guards as the other builders, protecting the TimeSpanT type check.
            if (variable == null)
                throw new ArgumentNullException("variable");

            // Only the type is checked; the builder reads nothing else from the TimeSpanT item.
            if (variable.Item.GetType() != typeof(TimeSpanT))
                throw new ArgumentException("Wrong type passed.", "variable");

            // Index and id are copied unchanged from the definition.
            var index = variable.index;
            var id = variable.id;
            var name = string.Empty;
            // Name key defaults to the empty string when Name is absent.
            if (variable.Name != null)
                name = variable.Name.textId;

            // extract descriptions
            var description = InstantiationHelper_IODD_1_0_1.GetVariableDescriptionKey(variable);

            // extract isDynamic
            var isDynamic = InstantiationHelper_IODD_1_0_1.GetIsDynamic(variable);

            // build parameter
            var timeSpanVariable = new TimeSpanVariable()
                {
                    Index = index,
                    Id = id,
                    NameKey = name,
                    DescriptionKey = description,
                    IsDynamic = isDynamic,
                };

            // connect backend
            var backend = new PrimitiveValue<HighGranularityTimeSpan>();
            // The backend holds a HighGranularityTimeSpan.
            timeSpanVariable.ConnectValue(backend);

            // set default value
            var defaultValue = (variable.defaultValue) ?? String.Empty;
            // There is no literal fallback here: a missing default becomes the empty string, and
            // GetHighGranularityTimeSpanValue decides what that text yields.
            backend.Value = InstantiationHelper_IODD_1_0_1.GetHighGranularityTimeSpanValue(defaultValue);
            timeSpanVariable.DefaultValue = InstantiationHelper_IODD_1_0_1.GetHighGranularityTimeSpanValue(defaultValue);
           

            // extract access rights
            var accessRight = InstantiationHelper_IODD_1_0_1.GetVariableAccessRights(variable);
            // Time spans get no value constraints; access rights are applied directly.
            timeSpanVariable.AccessRight = accessRight;

            // connect transmitter 
            // connect only when we do NOT deal with a "Dummy" antity  
            if (timeSpanVariable.DataPackageItem != null)
            {
                // Attached only when DataPackageItem is non-null.
                var transmitter = new TimeSpanVariableTransmitter {SessionInfrastructure = _sessionInfrastructure};
                transmitter.InitializeMetaData(timeSpanVariable);
                timeSpanVariable.Transmitter = transmitter;
            }

            // Returns the configured TimeSpanVariable.
            return timeSpanVariable;
        }

        // Parses a TimeT type variable
        private IVariable ParseTimeT(VariableT variable)
        {
            // Same guards as the other builders, protecting the TimeT type check.
            if (variable == null)
                throw new ArgumentNullException("variable");

            // Only the type is checked; nothing else is read from the TimeT item.
            if (variable.Item.GetType() != typeof(TimeT))
                throw new ArgumentException("Wrong type passed.", "variable");

            // Index and id are copied unchanged from the definition.
            var index = variable.index;
            var id = variable.id;
            var name = string.Empty;
            // Name key defaults to the empty string when Name is absent.
            if (variable.Name != null)
                name = variable.Name.textId;

            // extract descriptions
            var description = InstantiationHelper_IODD_1_0_1.GetVariableDescriptionKey(variable);

            // extract isDynamic
            var isDynamic = InstantiationHelper_IODD_1_0_1.GetIsDynamic(variable);

            // build parameter
            var timeVariable = new TimeVariable()
                {
                    Index = index,
                    Id = id,
                    NameKey = name,
                    DescriptionKey = description,
                    IsDynamic = isDynamic,
                };

            // connect backend
            var backend = new PrimitiveValue<HighGranularityDateTime>();
            // The backend holds a HighGranularityDateTime.
            timeVariable.ConnectValue(backend);

            // set default value
            
            if (!string.IsNullOrEmpty(variable.defaultValue))
            {
                // Unlike the ?? fallbacks elsewhere, both null and empty defaults are caught by
                // the test above, so only non-empty text reaches the parser.
                var defaultValue = variable.defaultValue;
                // Parsed twice, so the backend value and DefaultValue start out equal.
                backend.Value = InstantiationHelper_IODD_1_0_1.GetHighGranularityDateTimeValue(defaultValue);
                timeVariable.DefaultValue = InstantiationHelper_IODD_1_0_1.GetHighGranularityDateTimeValue(defaultValue);
            }
            else
            {
                // Without a usable default, both the current value and DefaultValue take the
                // variable's own MinimumDate.
                backend.Value = timeVariable.MinimumDate;
                timeVariable.DefaultValue = timeVariable.MinimumDate;
            }

            // extract access rights
            var accessRight = InstantiationHelper_IODD_1_0_1.GetVariableAccessRights(variable);
            // Access right is assigned before the transmitter reads the metadata.
            timeVariable.AccessRight = accessRight;

            // connect transmitter 
            // connect only when we do NOT deal with a "Dummy" antity  
            if (timeVariable.DataPackageItem != null)
            {
                // Attached only when DataPackageItem is non-null.
                var transmitter = new TimeVariableTransmitter {SessionInfrastructure = _sessionInfrastructure};
                transmitter.InitializeMetaData(timeVariable);
                timeVariable.Transmitter = transmitter;
            }

            // Returns the configured TimeVariable.
            return timeVariable;
        }

        // Parses a UIntegerT type variable
        private IVariable ParseUIntegerT(VariableT variable)
        {
            // Guards the UIntegerT cast used for both Items and bitLength.
            if (variable == null)
                throw new ArgumentNullException("variable");

            if (variable.Item.GetType() != typeof(UIntegerT))
                throw new ArgumentException("Wrong type passed.", "variable");

            // Index and id are copied unchanged from the definition.
            var index = variable.index;
            var id = variable.id;
            var name = string.Empty;
            // Name key defaults to the empty string when Name is absent.
            if (variable.Name != null)
                name = variable.Name.textId;

            // extract descriptions
            var description = InstantiationHelper_IODD_1_0_1.GetVariableDescriptionKey(variable);

            // extract isDynamic
            var isDynamic = InstantiationHelper_IODD_1_0_1.GetIsDynamic(variable);

            // extract values
            var uintegerValues = ((UIntegerT)variable.Item).Items;

            // build parameter
            var uintegerVariable = new UIntegerVariable
                {
                    Index = index,
                    Id = id,
                    NameKey = name,
                    DescriptionKey = description,
                    IsDynamic = isDynamic
                };

            // setup variable length 
            UInt16 bitLength = ((UIntegerT)variable.Item).bitLength;
            // BitLength comes from the UIntegerT definition and is set before the backend value
            // and the constraints.
            uintegerVariable.BitLength = bitLength;


            // connect backend
            var backend = new PrimitiveValue<UInt64>();
            // Unsigned values of any bit length are held in a UInt64 backend.
            uintegerVariable.ConnectValue(backend);

            // set default value
            var defaultValue = (variable.defaultValue) ?? "0";
            // A missing defaultValue becomes "0", parsed separately for the backend value and for
            // DefaultValue.
            backend.Value = InstantiationHelper_IODD_1_0_1.GetUInteger64Value(defaultValue);
            uintegerVariable.DefaultValue = InstantiationHelper_IODD_1_0_1.GetUInteger64Value(defaultValue);

            // set value constraints
            InstantiationHelper_IODD_1_0_1.SetUIntegerVariableValueConstraints(uintegerValues, uintegerVariable);

            // extract access rights
            var accessRight = InstantiationHelper_IODD_1_0_1.GetVariableAccessRights(variable);
            // The constraints from UIntegerT.Items are already applied at this point; the access
            // right completes the metadata.
            uintegerVariable.AccessRight = accessRight;

            // connect transmitter 
            // connect only when we do NOT deal with a "Dummy" antity  
            if (uintegerVariable.DataPackageItem != null)
            {
                // Attached only when DataPackageItem is non-null, sharing this instance's session
                // infrastructure.
                var transmitter = new UIntegerVariableTransmitter {SessionInfrastructure = _sessionInfrastructure};
                transmitter.InitializeMetaData(uintegerVariable);
                uintegerVariable.Transmitter = transmitter;
            }

            // Returns the configured UIntegerVariable.
            return uintegerVariable;
        }
    }
}
