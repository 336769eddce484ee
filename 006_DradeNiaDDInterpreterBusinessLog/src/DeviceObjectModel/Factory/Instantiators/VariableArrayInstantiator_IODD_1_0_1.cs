/*
 * Builds an array variable and its typed elements from a parsed device description entry whose
 * item is an ArrayT. ParseVariable stores the session infrastructure, lets ParseArrayVariable
 * decide whether subindex access stays enabled, then hands off to one element parser chosen by the
 * exact runtime type of the array's item. Each element parser creates one element per array slot,
 * fills in its value, default value, constraints and bit offset, and can attach a per-element
 * transmitter. If subindex access ends up disabled, ParseVariable then gives the array and all of
 * its elements one shared block transmitter.
 */
using System;
using BasicComponents.BasicDeviceModel.Datatypes;
using BasicComponents.BasicDeviceModel.Parameter;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Communication;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter;
using DradeNia.DDInterpreter.BusinessLogic.DDManagement.XSDObjectModel_IODD_1_0_1;
using PrimitiveStringValue = BasicComponents.BasicDeviceModel.Parameter.PrimitiveStringValue;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Factory.Instantiators
{
    /// <summary>
    /// Holds the session infrastructure passed to the latest ParseVariable call in a field, so one
    /// instance handles one ParseVariable call at a time.
    /// </summary>
    internal sealed class VariableArrayInstantiator_IODD_1_0_1
    {
        #region private fields
        /// <summary>
        /// Set at the start of ParseVariable and read by ParseArrayVariable and by every element
        /// parser for settings and transmitter setup; the private methods depend on ParseVariable
        /// assigning it first.
        /// </summary>
        private ISessionInfrastructure _sessionInfrastructure;
        #endregion

        #region internal methods
        /// <summary>
        /// Returns the fully built ArrayVariable with its element collection and transmitters in
        /// place; throws InstantiatorException when the array item type has no matching parser
        /// below.
        /// </summary>
        internal IVariable ParseVariable(VariableT variable,
                                         ISessionInfrastructure sessionInfrastructure)
        {
            Type itemType;
            ArrayVariable arrayVariable;
            IArrayElementCollection arrayElements;

            #region condition checks

            if (variable == null) throw new ArgumentNullException("variable");
            // Compares exact runtime types, so only an ArrayT item passes, and the casts to ArrayT
            // further down depend on this check.
            if (variable.Item.GetType() != typeof(ArrayT)) throw new ArgumentException("Wrong type passed.", "variable");
            if (sessionInfrastructure == null) throw new ArgumentNullException("sessionInfrastructure");

            // Must be assigned before ParseArrayVariable runs, because that method reads the
            // settings from this field rather than from the argument.
            _sessionInfrastructure = sessionInfrastructure;

            #endregion

            #region get variable
            // The array variable is built first because every element parser takes its Id, Index,
            // IsDynamic, AccessRight and SubIndexAccessSupported from it.
            arrayVariable = ParseArrayVariable(variable);
            #endregion

            // The declared element count becomes the loop bound in each parser; every parser
            // rejects a count of zero with ArgumentException.
            uint elementAmount = ((ArrayT) variable.Item).count;

            itemType = ((ArrayT)variable.Item).Item.GetType();

            #region get primitive array elements
            // Dispatch uses exact type equality, so an item whose runtime type is a subclass of
            // one of these matches none of them and ends in the exception branch.
            if (itemType == typeof(UIntegerT))
            {
                arrayElements = ParseUIntegerTArrayElements(elementAmount, arrayVariable, variable);
            }
            else if (itemType == typeof(IntegerT))
            {
                arrayElements = ParseIntegerTArrayElements(elementAmount, arrayVariable, variable);
            }
            else if (itemType == typeof(Float32T))
            {
                arrayElements = ParseFloat32TArrayElements(elementAmount, arrayVariable, variable);
            }
            else if (itemType == typeof(BooleanT))
            {
                arrayElements = ParseBooleanTArrayElements(elementAmount, arrayVariable, variable);
            }
            else if (itemType == typeof(TimeT))
            {
                arrayElements = ParseTimeTArrayElements(elementAmount, arrayVariable, variable);
            }
            else if (itemType == typeof(TimeSpanT))
            {
                arrayElements = ParseTimeSpanTArrayElements(elementAmount, arrayVariable, variable);
            }
            else if (itemType == typeof(StringT))
            {
                arrayElements = ParseStringTArrayElements(elementAmount, arrayVariable, variable);
            }
            else if (itemType == typeof(OctetStringT))
            {
                arrayElements = ParseOctetStringTArrayElements(elementAmount, arrayVariable, variable);
            }
            else
            {
                // Raised for any array item type other than the eight handled above, with the
                // half-built array variable passed along.
                throw new InstantiatorException(arrayVariable);
            }
            #endregion

            // The element collection is attached before the transmitter step so that the block
            // transmitter loop below runs over the same elements the array owns.
            arrayVariable.SetArrayElements(arrayElements);

            #region if the variable is not to be accessed via subindex access

            // When subindex access is off, one block transmitter is initialised from the whole
            // array and then shared by the array and all of its elements, replacing any
            // per-element transmitter set during element parsing.
            if (arrayVariable.SubIndexAccessSupported == false)
            {
                ArrayVariableBlockTransmitter transmitter;
                transmitter = new ArrayVariableBlockTransmitter();
                transmitter.SessionInfrastructure = _sessionInfrastructure;
                transmitter.InitializeMetaData(arrayVariable);

                arrayVariable.Transmitter = transmitter;

                // Every element is given the same transmitter instance.
                foreach (ParameterBase arrayElement in arrayElements) arrayElement.Transmitter = transmitter;
            }
            #endregion

            return arrayVariable;
        }
        #endregion

        #region private methods

        /// <summary>
        /// Copies id, index, name key, description key, dynamic flag and access rights from the
        /// document entry and decides whether subindex access stays enabled.
        /// </summary>
        private ArrayVariable ParseArrayVariable(VariableT variable)
        {
            if (variable == null) throw new ArgumentNullException("variable");

            bool subindexAccessSupported;

            #region obtain subindex support

            // Starts from the flag declared on the ArrayT item; the two checks below can only turn
            // it off, never on.
            subindexAccessSupported = ((ArrayT)variable.Item).subindexAccessSupported;

            // Starts as true, so if the setting is absent subindex access is disabled.
            bool defaultSubIndexValue = true;

            // The setting is read as a string; only a value that parses to false keeps the
            // declared flag. For example "False" leaves it unchanged, while "true", "yes" or a
            // missing key all lead to false.
            if (_sessionInfrastructure.Settings.AdditionalSettings.Contains("Instantiators.DisableSubindexAccessSupport"))
            {
                // A failed parse makes TryParse write false into the out variable, so it is reset
                // to true here, which again disables subindex access.
                if (Boolean.TryParse(_sessionInfrastructure.Settings.AdditionalSettings["Instantiators.DisableSubindexAccessSupport"] as string, out defaultSubIndexValue) == false)
                {
                    defaultSubIndexValue = true;
                }
            }
                
            if (defaultSubIndexValue) subindexAccessSupported = false;

            #endregion

            // An array at index 1 never uses subindex access, whatever the declaration or settings
            // say.
            if (variable.index == 1) {
                subindexAccessSupported = false;
            }

            var id = variable.id;
            var index = variable.index;
            var name = string.Empty;
            // With no Name element the name key stays an empty string rather than null.
            if (variable.Name != null) {
                name = variable.Name.textId;
            }

            
            // Description key, dynamic flag and access rights are worked out by the shared IODD
            // 1.0.1 helper, so array variables follow the same rules as the other variable kinds.
            var descriptionKey = InstantiationHelper_IODD_1_0_1.GetVariableDescriptionKey(variable);
            var isDynamic = InstantiationHelper_IODD_1_0_1.GetIsDynamic(variable);


            // Only SubIndexAccessSupported is set in the initializer; the remaining properties are
            // assigned one by one just after.
            ArrayVariable arrayVariable = new ArrayVariable
            {

	            SubIndexAccessSupported =subindexAccessSupported
            };
            arrayVariable.Id = id; 
            arrayVariable.Index =index; 
            arrayVariable.NameKey =name; 
            arrayVariable.DescriptionKey =descriptionKey; 
            arrayVariable.IsDynamic =isDynamic;
            arrayVariable.AccessRight = InstantiationHelper_IODD_1_0_1.GetVariableAccessRights(variable);

            return arrayVariable;
        }

        /// <summary>
        /// Builds the boolean elements, one bit each; the shared default value and the SingleValue
        /// constraints of the BooleanT item are applied to every element.
        /// </summary>
        private IArrayElementCollection ParseBooleanTArrayElements(uint amountOfElements,
                                                                   ArrayVariable arrayVariable,
                                                                   AbstractVariableT variable)
        {
            BooleanArrayElement booleanArrayElement;
            PrimitiveValue<bool> value;

            if (amountOfElements == 0) throw new ArgumentException("Amount != 0 expected.", "variable");
            if (arrayVariable == null) throw new ArgumentNullException("variable");
            if (variable == null) throw new ArgumentNullException("variable");

            ArrayElementCollection arrayElements = new ArrayElementCollection();
            // Running bit position inside the packed array data; it grows by one per boolean
            // element, so three elements get offsets 0, 1 and 2.
            ushort bitOffset = 0;

            // Counts from 1 because the counter is used both as the suffix of the element id and
            // as its subindex, so the first element has subindex 1.
            for (int count = 1; count <= amountOfElements; ++count)
            {
                booleanArrayElement = new BooleanArrayElement(arrayVariable);
                // Elements inherit the array's dynamic flag, so a dynamic array marks every
                // element as changeable by the device.
                booleanArrayElement.ValueChangeableByDevice = arrayVariable.IsDynamic;
                BooleanArrayElement element = booleanArrayElement;

                value = new PrimitiveValue<bool>();
                // A fresh value object is created for each element and connected before any value
                // is written into it.
                element.ConnectValue(value);

                // The element id is built from the array id and the 1-based position.
                element.Id = IdHelper.CreateStructuredId(arrayVariable.Id, count);

                // With no default in the declaration every element starts as "false"; a declared
                // default is applied to every element alike.
                string defaultValue = variable.defaultValue ?? "false";

                value.Value           = InstantiationHelper_IODD_1_0_1.GetBooleanValue(defaultValue);
                // The helper is called twice, once for the live value and once for the default
                // value.
                element.DefaultValue  = InstantiationHelper_IODD_1_0_1.GetBooleanValue(defaultValue);

                // Read through the ArrayT item, which ParseVariable has already matched as
                // BooleanT.
                BooleanValueT[] valueConstraints = ((BooleanT)((ArrayT)variable.Item).Item).SingleValue;

                // Every element gets the same fixed name key no matter its position.
                element.NameKey = "ArrayElement.StringFormat";
                element.SubIndex = (byte) count;

                // Adds the allowed boolean values from the document to the element.
                InstantiationHelper_IODD_1_0_1.SetBoolArrayElementValueConstraints(valueConstraints, element);

                // Element access rights are converted from the array's access right, so all
                // elements share one access level.
                element.AccessRights = InstantiationHelper_IODD_1_0_1.ConvertAccessRights(arrayVariable.AccessRight);
                element.BitOffset = bitOffset;
                bitOffset++;

                arrayElements.Add(element);

                // A per-element transmitter is set only when subindex access is on and the element
                // has a DataPackageItem; otherwise the element waits for the block transmitter or
                // stays without one.
                if (arrayVariable.SubIndexAccessSupported && element.DataPackageItem != null)
                {
                    BooleanVariableArrayElementTransmitter booleanArrayElementTransmitter;
                    // The transmitter is built with the array's index and then initialised with
                    // this one element.
                    booleanArrayElementTransmitter = new BooleanVariableArrayElementTransmitter(arrayVariable.Index);

                    booleanArrayElementTransmitter.SessionInfrastructure = _sessionInfrastructure;
                    booleanArrayElementTransmitter.InitializeMetaData(element);
                    element.Transmitter = booleanArrayElementTransmitter;
                }
            }

            return arrayElements;
        }

        /// <summary>
        /// Builds 32-bit float elements; each one defaults to "0.0" when no default is declared and
        /// gets the value constraints of the Float32T item.
        /// </summary>
        private IArrayElementCollection ParseFloat32TArrayElements(uint amountOfElements, 
                                                                   ArrayVariable arrayVariable, 
                                                                   AbstractVariableT variable)
        {
            PrimitiveValue<float> primitiveValue;

            if (amountOfElements == 0) throw new ArgumentException("Amount != 0 expected.", "amountOfElements");
            if (arrayVariable == null) throw new ArgumentNullException("arrayVariable");
            if (variable == null) throw new ArgumentNullException("variable");

            FloatArrayElement floatArrayElement;
            ArrayElementCollection arrayElements = new ArrayElementCollection();
            ushort bitOffset = 0;

            for (int item = 1; item <= amountOfElements; ++item)
            {
                floatArrayElement = new FloatArrayElement(arrayVariable);
                floatArrayElement.ValueChangeableByDevice = arrayVariable.IsDynamic;
                FloatArrayElement element = floatArrayElement;

                primitiveValue = new PrimitiveValue<float>();
                element.ConnectValue(primitiveValue);

                element.Id = IdHelper.CreateStructuredId(arrayVariable.Id, item);

                // The same default string is applied to every element of the array.
                string defaultValue = variable.defaultValue ?? "0.0";

                primitiveValue.Value = InstantiationHelper_IODD_1_0_1.GetSingleFloatValue(defaultValue);
                element.DefaultValue =  InstantiationHelper_IODD_1_0_1.GetSingleFloatValue(defaultValue);

                // The Float32T item carries its constraints in Items, which are passed on to the
                // helper below.
                AbstractValueT[] valueConstraints = ((Float32T)((ArrayT)variable.Item).Item).Items;

                element.NameKey = "ArrayElement.StringFormat";
                element.SubIndex = (byte)item;

                InstantiationHelper_IODD_1_0_1.SetSingleArrayElementValueConstraints(valueConstraints, element);

                element.AccessRights = InstantiationHelper_IODD_1_0_1.ConvertAccessRights(arrayVariable.AccessRight);
                element.BitOffset = bitOffset;
                // Each float takes 32 bits, so offsets run 0, 32, 64 for a three-element array.
                bitOffset += 32;

                arrayElements.Add(element);

                // This check looks only at DataPackageItem, not at SubIndexAccessSupported; when
                // subindex access is off, ParseVariable later replaces this transmitter with the
                // block transmitter.
                if (element.DataPackageItem != null)
                {
                    FloatVariableArrayElementTransmitter floatArrayElementTransmitter;
                    floatArrayElementTransmitter = new FloatVariableArrayElementTransmitter(arrayVariable.Index);

                    floatArrayElementTransmitter.SessionInfrastructure = _sessionInfrastructure;
                    floatArrayElementTransmitter.InitializeMetaData(element);
                    element.Transmitter = floatArrayElementTransmitter;
                }
            }

            return arrayElements;
        }

        /// <summary>
        /// Builds signed integer elements whose bit width comes from the IntegerT item; values are
        /// held as Int64 whatever the declared width.
        /// </summary>
        private IArrayElementCollection ParseIntegerTArrayElements(uint amountOfElements, 
                                                                   ArrayVariable arrayVariable,
                                                                   AbstractVariableT variable)
        {
            IntegerArrayElement integerArrayElement;
            PrimitiveValue<Int64> primitiveValue;

            if (amountOfElements == 0) throw new ArgumentException("Amount != 0 expected.", "amountOfElements");
            if (arrayVariable == null) throw new ArgumentNullException("arrayVariable");
            if (variable == null) throw new ArgumentNullException("variable");

            ArrayElementCollection arrayElements = new ArrayElementCollection();
            ushort bitOffset = 0;

            for (int item = 1; item <= amountOfElements; ++item)
            {
                integerArrayElement = new IntegerArrayElement(arrayVariable);
                integerArrayElement.ValueChangeableByDevice = arrayVariable.IsDynamic;
                IntegerArrayElement element = integerArrayElement;

                primitiveValue = new PrimitiveValue<Int64>();
                element.ConnectValue(primitiveValue);

                element.Id = IdHelper.CreateStructuredId(arrayVariable.Id, item);

                // The declared bit length is the same for every element, and the offsets below
                // depend on it.
                ushort bitLength = ((IntegerT)((ArrayT)variable.Item).Item).bitLength;
                element.BitLength = bitLength;

                // Falls back to the string "0" when no default is declared.
                string defaultValue = variable.defaultValue ?? string.Format("{0}", 0);

                primitiveValue.Value = InstantiationHelper_IODD_1_0_1.GetInteger64Value(defaultValue);
                element.DefaultValue = InstantiationHelper_IODD_1_0_1.GetInteger64Value(defaultValue);

                // Value constraints come from the IntegerT item's Items array and are shared by
                // every element.
                AbstractValueT[] valueConstraints = ((IntegerT)((ArrayT)variable.Item).Item).Items;

                element.NameKey = "ArrayElement.StringFormat";
                element.SubIndex = (byte)item;

                InstantiationHelper_IODD_1_0_1.SetIntegerArrayElementValueConstraints(valueConstraints, element);

                element.AccessRights = InstantiationHelper_IODD_1_0_1.ConvertAccessRights(arrayVariable.AccessRight);
                element.BitOffset = bitOffset;
                // Offsets advance by the declared width, so 16-bit elements sit at 0, 16 and 32.
                bitOffset += bitLength;

                arrayElements.Add(element);

                // A per-element integer transmitter is created only when subindex access is on and
                // a DataPackageItem exists.
                if (arrayVariable.SubIndexAccessSupported && element.DataPackageItem != null)
                {
                    IntegerVariableArrayElementTransmitter integerArrayElementTransmitter;
                    integerArrayElementTransmitter = new IntegerVariableArrayElementTransmitter(arrayVariable.Index);

                    integerArrayElementTransmitter.SessionInfrastructure = _sessionInfrastructure;
                    integerArrayElementTransmitter.InitializeMetaData(element);
                    element.Transmitter = integerArrayElementTransmitter;
                }
            }

            return arrayElements;
        }

        /// <summary>
        /// Builds octet string elements of fixed byte length; no value constraints are set for this
        /// type.
        /// </summary>
        private IArrayElementCollection ParseOctetStringTArrayElements(uint amountOfElements,
                                                                       ArrayVariable arrayVariable,
                                                                       AbstractVariableT variable)
        {
            byte fixedLength;
            PrimitiveBinaryDataValue primitiveValue;

            if (amountOfElements == 0) throw new ArgumentException("Amount != 0 expected.", "amountOfElements");
            if (arrayVariable == null) throw new ArgumentNullException("arrayVariable");
            if (variable == null) throw new ArgumentNullException("variable");

            // Read once before the loop, since the fixed length is the same for every element.
            fixedLength = ((OctetStringT) ((ArrayT) variable.Item).Item).fixedLength;

            OctetStringArrayElement octetStringArrayElement;
            ArrayElementCollection arrayElements = new ArrayElementCollection();
            ushort bitOffset = 0;

            for (int item = 1; item <= amountOfElements; ++item)
            {
                octetStringArrayElement = new OctetStringArrayElement(arrayVariable);
                octetStringArrayElement.ValueChangeableByDevice = arrayVariable.IsDynamic;
                OctetStringArrayElement element = octetStringArrayElement;

                primitiveValue = new PrimitiveBinaryDataValue();
                element.ConnectValue(primitiveValue);

                element.Id = IdHelper.CreateStructuredId(arrayVariable.Id, item);

                // An empty string stands for the default when none is declared, and the helper
                // below receives it together with the fixed length.
                string defaultValue = variable.defaultValue ?? string.Empty;

                element.Length = fixedLength;
                // The default hex text is turned into a byte array sized by fixedLength, once for
                // the live value and once for the default value.
                primitiveValue.Value = InstantiationHelper_IODD_1_0_1.HexStringToByteArray(defaultValue, fixedLength);
                element.DefaultValue = InstantiationHelper_IODD_1_0_1.HexStringToByteArray(defaultValue, fixedLength);

                element.NameKey = "ArrayElement.StringFormat";
                element.SubIndex = (byte)item;
                element.AccessRights = InstantiationHelper_IODD_1_0_1.ConvertAccessRights(arrayVariable.AccessRight);
                element.BitOffset = bitOffset;
                // The offset moves by the byte length times eight; with fixedLength 4 the offsets
                // are 0, 32 and 64.
                bitOffset += (ushort)(fixedLength * 8);

                arrayElements.Add(element);

                // Each element's transmitter is built from the array index and initialised with
                // this element only.
                if (arrayVariable.SubIndexAccessSupported && element.DataPackageItem != null)
                {
                    OctetStringVariableArrayElementTransmitter octetStringArrayElementTransmitter;
                    octetStringArrayElementTransmitter = new OctetStringVariableArrayElementTransmitter(arrayVariable.Index);

                    octetStringArrayElementTransmitter.SessionInfrastructure = _sessionInfrastructure;
                    octetStringArrayElementTransmitter.InitializeMetaData(element);
                    element.Transmitter = octetStringArrayElementTransmitter;
                }
            }

            return arrayElements;
        }

        /// <summary>
        /// Builds fixed-length string elements with the encoding declared on the StringT item; the
        /// default text is stored directly without conversion.
        /// </summary>
        private IArrayElementCollection ParseStringTArrayElements(uint amountOfElements, 
                                                                  ArrayVariable arrayVariable,
                                                                  AbstractVariableT variable)
        {
            byte fixedLength;
            PrimitiveStringValue value;
            Encoding encoding;

            if (amountOfElements == 0) throw new ArgumentException("Amount != 0 expected.", "amountOfElements");
            if (arrayVariable == null) throw new ArgumentNullException("arrayVariable");
            if (variable == null) throw new ArgumentNullException("variable");

            StringArrayElement stringArrayElement;
            ArrayElementCollection arrayElements = new ArrayElementCollection();
            ushort bitOffset = 0;

            for (int count = 1; count <= amountOfElements; ++count)
            {
                stringArrayElement = new StringArrayElement(arrayVariable);
                stringArrayElement.ValueChangeableByDevice = arrayVariable.IsDynamic;
                StringArrayElement element = stringArrayElement;

                value = new PrimitiveStringValue();
                element.ConnectValue(value);

                // Unlike the other element kinds, the id is formatted here as array id, underscore
                // and 1-based position rather than through IdHelper.
                element.Id = string.Format("{0}_{1}", arrayVariable.Id, count);

                // Length and encoding are read again on each pass, but they come from the same
                // StringT item, so every element gets the same values.
                fixedLength = ((StringT)((ArrayT)variable.Item).Item).fixedLength;
                element.Length = fixedLength;

                // The helper turns the declared encoding of the StringT item into the Encoding
                // object stored on the element.
                encoding = InstantiationHelper_IODD_1_0_1.GetEncoding(((StringT)((ArrayT)variable.Item).Item).encoding);
                element.Encoding = encoding;

                string defaultValue = variable.defaultValue ?? string.Empty;

                // The declared default, or an empty string, becomes both the live value and the
                // default value with no parsing.
                value.Value                     = defaultValue;
                element.DefaultValue            = defaultValue;
                element.NameKey                 = "ArrayElement.StringFormat";
                element.SubIndex                = (byte)count;
                element.AccessRights            = InstantiationHelper_IODD_1_0_1.ConvertAccessRights(arrayVariable.AccessRight);
                element.BitOffset               = bitOffset;
                // The offset moves by the fixed length in bytes times eight, so 10-character
                // strings sit at 0, 80 and 160.
                bitOffset += (ushort)(fixedLength * 8);

                arrayElements.Add(element);

                // As with the other kinds, a per-element transmitter needs both subindex access
                // and a DataPackageItem.
                if (arrayVariable.SubIndexAccessSupported && element.DataPackageItem != null)
                {
                    StringVariableArrayElementTransmitter stringArrayElementTransmitter;
                    stringArrayElementTransmitter = new StringVariableArrayElementTransmitter(arrayVariable.Index);

                    stringArrayElementTransmitter.SessionInfrastructure = _sessionInfrastructure;
                    stringArrayElementTransmitter.InitializeMetaData(element);
                    element.Transmitter = stringArrayElementTransmitter;
                }
            }

            return arrayElements;
        }

        /// <summary>
        /// Builds time span elements held as HighGranularityTimeSpan, each given a fixed 64-bit
        /// slot.
        /// </summary>
        private IArrayElementCollection ParseTimeSpanTArrayElements(uint amountOfElements,
                                                                 ArrayVariable arrayVariable,
                                                                 AbstractVariableT variable)
        {
            PrimitiveValue<HighGranularityTimeSpan> primitiveValue;
            TimeSpanArrayElement timeSpanArrayElement;

            if (amountOfElements == 0) throw new ArgumentException("Amount != 0 expected.", "amountOfElements");
            if (arrayVariable == null) throw new ArgumentNullException("arrayVariable");
            if (variable == null) throw new ArgumentNullException("variable");

            ArrayElementCollection arrayElements = new ArrayElementCollection();
            ushort bitOffset = 0;

            for (int item = 1; item <= amountOfElements; ++item)
            {
                timeSpanArrayElement = new TimeSpanArrayElement(arrayVariable);
                timeSpanArrayElement.ValueChangeableByDevice = arrayVariable.IsDynamic;

                TimeSpanArrayElement element = timeSpanArrayElement;

                primitiveValue = new PrimitiveValue<HighGranularityTimeSpan>();
                element.ConnectValue(primitiveValue);

                element.Id = IdHelper.CreateStructuredId(arrayVariable.Id, item);

                // A missing default becomes an empty string, and the helper below turns that into
                // the value.
                string defaultValue = variable.defaultValue ?? string.Empty;

                // The helper is called separately for the live value and for the default value.
                primitiveValue.Value = InstantiationHelper_IODD_1_0_1.GetHighGranularityTimeSpanValue(defaultValue);
                element.DefaultValue = InstantiationHelper_IODD_1_0_1.GetHighGranularityTimeSpanValue(defaultValue);

                element.NameKey = "ArrayElement.StringFormat";
                element.SubIndex = (byte)item;
                element.AccessRights = InstantiationHelper_IODD_1_0_1.ConvertAccessRights(arrayVariable.AccessRight);
                element.BitOffset = bitOffset;
                // Each time span takes 64 bits, so the second element starts at bit 64.
                bitOffset += 64;

                arrayElements.Add(element);

                // A per-element time span transmitter is attached only when subindex access is on
                // and a DataPackageItem exists.
                if (arrayVariable.SubIndexAccessSupported && element.DataPackageItem != null)
                {
                    TimeSpanVariableArrayElementTransmitter timeSpanArrayElementTransmitter;
                    timeSpanArrayElementTransmitter = new TimeSpanVariableArrayElementTransmitter(arrayVariable.Index);

                    timeSpanArrayElementTransmitter.SessionInfrastructure = _sessionInfrastructure;
                    timeSpanArrayElementTransmitter.InitializeMetaData(element);
                    element.Transmitter = timeSpanArrayElementTransmitter;
                }
            }

            return arrayElements;
        }

        /// <summary>
        /// Builds time-of-day elements held as HighGranularityDateTime, each given a fixed 64-bit
        /// slot.
        /// </summary>
        private IArrayElementCollection ParseTimeTArrayElements(uint amountOfElements,
                                                                ArrayVariable arrayVariable,
                                                                AbstractVariableT variable)
        {
            PrimitiveValue<HighGranularityDateTime> primitiveValue;
            TimeArrayElement timeArrayElement;

            if (amountOfElements == 0) throw new ArgumentException("Amount != 0 expected.", "amountOfElements");
            if (arrayVariable == null) throw new ArgumentNullException("arrayVariable");
            if (variable == null) throw new ArgumentNullException("variable");

            ArrayElementCollection arrayElements = new ArrayElementCollection();
            ushort bitOffset = 0;

            for (int item = 1; item <= amountOfElements; ++item)
            {
                timeArrayElement = new TimeArrayElement(arrayVariable);
                timeArrayElement.ValueChangeableByDevice = arrayVariable.IsDynamic;
                TimeArrayElement element = timeArrayElement;

                primitiveValue = new PrimitiveValue<HighGranularityDateTime>();
                element.ConnectValue(primitiveValue);

                element.Id = IdHelper.CreateStructuredId(arrayVariable.Id, item);

                // Unlike the other parsers, a missing default is not replaced by a string; the
                // element's own minimum date is used instead.
                if (variable.defaultValue != null)
                {
                    string defaultValue = variable.defaultValue;

                    primitiveValue.Value = InstantiationHelper_IODD_1_0_1.GetHighGranularityDateTimeValue(defaultValue);
                    element.DefaultValue = InstantiationHelper_IODD_1_0_1.GetHighGranularityDateTimeValue(defaultValue);
                }
                else
                {
                    // Live value and default value both start at the element's MinimumDate when
                    // the declaration gives no default.
                    primitiveValue.Value = element.MinimumDate;
                    element.DefaultValue = element.MinimumDate;
                }

                element.NameKey = "ArrayElement.StringFormat";
                element.SubIndex = (byte)item;
                element.AccessRights = InstantiationHelper_IODD_1_0_1.ConvertAccessRights(arrayVariable.AccessRight);
                element.BitOffset = bitOffset;
                // Each time element takes 64 bits, like the time span elements.
                bitOffset += 64;

                arrayElements.Add(element);

                // The per-element transmitter is built from the array index and this element, only
                // when subindex access is on and a DataPackageItem exists.
                if (arrayVariable.SubIndexAccessSupported && element.DataPackageItem != null)
                {
                    TimeVariableArrayElementTransmitter timeArrayElementTransmitter;
                    timeArrayElementTransmitter = new TimeVariableArrayElementTransmitter(arrayVariable.Index);

                    timeArrayElementTransmitter.SessionInfrastructure = _sessionInfrastructure;
                    timeArrayElementTransmitter.InitializeMetaData(element);
                    element.Transmitter = timeArrayElementTransmitter;
                }
            }//for item

            return arrayElements;
        }

        /// <summary>
        /// Builds unsigned integer elements whose bit width comes from the UIntegerT item; values
        /// are held as UInt64 whatever the declared width.
        /// </summary>
        private IArrayElementCollection ParseUIntegerTArrayElements(uint amountOfElements,
                                                                    ArrayVariable arrayVariable,
                                                                    AbstractVariableT variable)
        {
            PrimitiveValue<UInt64> primitiveValue;
            UIntegerArrayElement uintegerArrayElement;

            #region checks
            if (amountOfElements == 0) throw new ArgumentException("Amount != 0 expected.", "amountOfElements");
            if (arrayVariable == null) throw new ArgumentNullException("arrayVariable");
            if (variable == null) throw new ArgumentNullException("variable");
            #endregion

            ArrayElementCollection arrayElements = new ArrayElementCollection();
            ushort bitOffset = 0;

            for (int item = 1; item <= amountOfElements; ++item)
            {
                uintegerArrayElement = new UIntegerArrayElement(arrayVariable);                
                uintegerArrayElement.ValueChangeableByDevice = arrayVariable.IsDynamic;
                UIntegerArrayElement element = uintegerArrayElement;

                primitiveValue = new PrimitiveValue<UInt64>();
                element.ConnectValue(primitiveValue);

                element.Id = IdHelper.CreateStructuredId(arrayVariable.Id, item);

                // The bit length from the UIntegerT item is applied to every element and decides
                // the offset step below.
                ushort bitLength = ((UIntegerT)((ArrayT)variable.Item).Item).bitLength;
                element.BitLength = bitLength;

                // Falls back to the string "0" when no default is declared, and the same default
                // is applied to every element.
                string defaultValue = variable.defaultValue ?? string.Format("{0}", 0);

                primitiveValue.Value = InstantiationHelper_IODD_1_0_1.GetUInteger64Value(defaultValue);
                element.DefaultValue = InstantiationHelper_IODD_1_0_1.GetUInteger64Value(defaultValue);

                // The constraints are taken from the UIntegerT item's Items and are shared by
                // every element.
                AbstractValueT[] valueConstraints = ((UIntegerT) ((ArrayT)variable.Item).Item).Items;
                
                element.NameKey = "ArrayElement.StringFormat";
                element.SubIndex = (byte)item;

                // The helper adds the allowed unsigned values or ranges from the document to the
                // element.
                InstantiationHelper_IODD_1_0_1.SetUIntegerArrayElementValueConstraints(valueConstraints, element);

                element.AccessRights = InstantiationHelper_IODD_1_0_1.ConvertAccessRights(arrayVariable.AccessRight);
                element.BitOffset = bitOffset;
                // With an 8-bit item, elements sit at offsets 0, 8, 16 and so on.
                bitOffset += bitLength;

                arrayElements.Add(element);

                // A per-element transmitter is attached only when subindex access is on and a
                // DataPackageItem exists; otherwise ParseVariable assigns the shared block
                // transmitter.
                if (arrayVariable.SubIndexAccessSupported && element.DataPackageItem != null)
                {
                    UIntegerVariableArrayElementTransmitter uintegerArrayElementTransmitter;
                    uintegerArrayElementTransmitter = new UIntegerVariableArrayElementTransmitter(arrayVariable.Index);

                    uintegerArrayElementTransmitter.SessionInfrastructure = _sessionInfrastructure;
                    uintegerArrayElementTransmitter.InitializeMetaData(element);
                    element.Transmitter = uintegerArrayElementTransmitter;
                }
            }
            
            // The collection keeps the elements in subindex order starting at 1, which is the
            // order ParseVariable sees them when it assigns the block transmitter.
            return arrayElements;
        }
        #endregion
    }
}
