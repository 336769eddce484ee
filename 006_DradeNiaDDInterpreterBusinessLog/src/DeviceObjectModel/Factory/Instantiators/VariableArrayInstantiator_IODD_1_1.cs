/*
 * Builds an array variable and its per-element parameter objects from an IODD 1.1 VariableT whose
 * item is an ArrayT. ParseVariable checks the input, stores the session infrastructure in a field
 * and builds the array shell with ParseArrayVariable, which reads settings through that field. It
 * then picks one element parser by the exact runtime type of the array's element type. Each
 * element parser makes one element per array position, with a 1-based subindex, a running bit
 * offset, a default value, access rights and, where subindex access is on, its own transmitter.
 * When subindex access is off, ParseVariable gives the array and all its elements one shared block
 * transmitter instead.
 */
using System;
using InterfaceToSystem = DradeNia.DDInterpreter.BusinessLogic.ISessionInfrastructure;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Communication;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter;
using DradeNia.DDInterpreter.BusinessLogic.DDManagement.XSDObjectModel_IODD_1_1;
using Is = BasicComponents.BasicDeviceModel;
using BasicComponents.BasicDeviceModel.Parameter;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Factory.Instantiators
{
    /// <summary>
    /// Instantiator for arrays.
    /// </summary>
    sealed internal class VariableArrayInstantiator_IODD_1_1
    {
        /// <summary>
        /// Set on each ParseVariable call and read by ParseArrayVariable and every element parser,
        /// so those private methods rely on ParseVariable having stored it first; the last call's
        /// value stays on the instance.
        /// </summary>
        private ISessionInfrastructure _sessionInfrastructure;

        /// <summary>
        /// Parses the <see cref="VariableT"/> into a new instance of <see cref="IVariable"/>.
        /// </summary>
        /// <param name="variable"><c>VariableT</c> - Variable/variable type to parse.</param>
        /// <param name="defaultValueOfVariable">
        /// Default value of the variable.
        /// </param>
        /// <param name="sessionInfrastructure" >InterfaceToSystemParameter for external services.</param>
        /// <returns>
        /// New instance of <see cref="IVariable"/> with defined structure, not meta data.
        /// </returns>
        internal IVariable ParseVariable(VariableT variable, string defaultValueOfVariable, InterfaceToSystem sessionInfrastructure)
        {
            if (variable == null)
            {
                throw new ArgumentNullException("variable");
            }

            // The check compares exact types, so an Item whose type derives from ArrayT is
            // rejected as well.
            if (variable.Item.GetType() != typeof(ArrayT))
            {
                throw new ArgumentException("Wrong type passed.", "variable");
            }

            if (sessionInfrastructure == null)
            {
                throw new ArgumentNullException("sessionInfrastructure");
            }

            // Must be stored before ParseArrayVariable runs, because that method reads the
            // additional settings through this field.
            _sessionInfrastructure = sessionInfrastructure;

            var parsedArrayVariable = ParseArrayVariable(variable);
            // The element count and element type both come from the ArrayT; every element parser
            // throws when the count is zero.
            uint amountOfElements = ((ArrayT) variable.Item).count;
            Type arrayType = ((ArrayT) variable.Item).Item.GetType();

            IArrayElementCollection parsedElements;
            // Dispatch is by exact runtime type of the element definition, so each of the eight
            // supported types maps to exactly one parser.
            if (arrayType == typeof(UIntegerT))
            {
                parsedElements = ParseUIntegerTArrayElements(
                    amountOfElements, parsedArrayVariable, variable, defaultValueOfVariable);
            }
            else if (arrayType == typeof(IntegerT))
            {
                parsedElements = ParseIntegerTArrayElements(
                    amountOfElements, parsedArrayVariable, variable, defaultValueOfVariable);
            }
            else if (arrayType == typeof(Float32T))
            {
                parsedElements = ParseFloat32TArrayElements(
                    amountOfElements, parsedArrayVariable, variable, defaultValueOfVariable);
            }
            else if (arrayType == typeof(BooleanT))
            {
                parsedElements = ParseBooleanTArrayElements(
                    amountOfElements, parsedArrayVariable, variable, defaultValueOfVariable);
            }
            else if (arrayType == typeof(TimeT))
            {
                parsedElements = ParseTimeTArrayElements(
                    amountOfElements, parsedArrayVariable, variable, defaultValueOfVariable);
            }
            else if (arrayType == typeof(TimeSpanT))
            {
                parsedElements = ParseTimeSpanTArrayElements(
                    amountOfElements, parsedArrayVariable, variable, defaultValueOfVariable);
            }
            else if (arrayType == typeof(StringT))
            {
                parsedElements = ParseStringTArrayElements(
                    amountOfElements, parsedArrayVariable, variable, defaultValueOfVariable);
            }
            else if (arrayType == typeof(OctetStringT))
            {
                parsedElements = ParseOctetStringTArrayElements(
                    amountOfElements, parsedArrayVariable, variable, defaultValueOfVariable);
            }
            else
            {
                // Any other element type ends parsing here, and the exception carries the partly
                // built array variable.
                throw new InstantiatorException(parsedArrayVariable);
            }

            // Elements are attached to the array before the block transmitter below reads the
            // array variable's metadata.
            parsedArrayVariable.SetArrayElements(parsedElements);

            // If this array variable is not subindex accessible it will be block transmitted.
            // For this block transmitter the expected meta data are initialized here.
            if (!parsedArrayVariable.SubIndexAccessSupported)
            {
                // One block transmitter is shared by the array and every element, so a read or
                // write of any element goes through the same object.
                var blockTransmitter = new ArrayVariableBlockTransmitter();
                blockTransmitter.SessionInfrastructure = _sessionInfrastructure;
                blockTransmitter.InitializeMetaData(parsedArrayVariable);
                parsedArrayVariable.Transmitter = blockTransmitter;
                // Each element is cast to ParameterBase; this also replaces any per-element
                // transmitter an element parser set, which matters for Float32 elements, whose
                // parser attaches one without checking subindex support.
                foreach (ParameterBase parsedElement in parsedElements)
                {
                    parsedElement.Transmitter = blockTransmitter;
                }
            }

            return parsedArrayVariable;
        }

        /// <summary>
        /// Parses the <see cref="VariableT"/> into a new instance of <see cref="ArrayVariable"/>.
        /// </summary>
        /// <param name="variable"><c>VariableT</c> - Variable/variable type to parse.</param>
        /// <returns>
        /// New instance of <see cref="ArrayVariable"/> with defined structure, not meta data.
        /// </returns>
        private ArrayVariable ParseArrayVariable(VariableT variable)
        {
            if (variable == null)
            {
                throw new ArgumentNullException("variable");
            }

            bool subindexAccessSupported = ((ArrayT) variable.Item).subindexAccessSupported;
            // Starts as true, which disables subindex access; it only becomes false when the
            // setting exists and parses as false.
            bool value = true;

            if (_sessionInfrastructure.Settings.AdditionalSettings.Contains("Instantiators.DisableSubindexAccessSupport"))
            {
                // The setting is read as a string; a non-string value becomes null and fails
                // TryParse. Example: "false" or "False" keeps the ArrayT's own flag, "no" fails to
                // parse and disables access, and an absent setting leaves true and disables it
                // too.
                if (!Boolean.TryParse(_sessionInfrastructure.Settings.AdditionalSettings["Instantiators.DisableSubindexAccessSupport"]
                    as string, out value))
                {
                    value = true;
                }
            }

            if(value)
            {
                subindexAccessSupported = false;
            }

            //subindex access support is forbidden for SystemCommand Array variable with index 0x01
            if (variable.index == 0x01)
            {
                subindexAccessSupported = false;
            }

            string id = variable.id;
            ushort index = variable.index;
            // A missing Name leaves an empty name key rather than null.
            string name = string.Empty;
            if (variable.Name != null)
            {
                name = variable.Name.textId;
            }
            string descriptionKey = InstantiationHelper_IODD_1_1.GetVariableDescriptionKey(variable);
            bool isDynamic = InstantiationHelper_IODD_1_1.GetIsDynamic(variable);
            
            bool modifiesOtherParameters = variable.modifiesOtherVariables;

            var parsedVariable = new ArrayVariable { SubIndexAccessSupported = subindexAccessSupported };
            parsedVariable.Id = id;
            parsedVariable.Index = index;
            parsedVariable.NameKey = name;
            parsedVariable.DescriptionKey = descriptionKey;
            parsedVariable.IsDynamic = isDynamic;
            
            // The boolean from the IODD is mapped onto the two-valued enum the model uses.
            parsedVariable.IsExcludedFromDataStorage = variable.excludedFromDataStorage
                ? IsExcludedFromDataStorage.True
                : IsExcludedFromDataStorage.False;

            parsedVariable.ModifiesOtherParameters = modifiesOtherParameters;

            // Elements later copy these rights through ConvertAccessRights, so the array and its
            // elements share one access level.
            parsedVariable.AccessRight = InstantiationHelper_IODD_1_1.GetVariableAccessRights(variable);

            return parsedVariable;
        }

        /// <summary>
        /// Creates one BooleanArrayElement per position, each occupying a single bit.
        /// </summary>
        private IArrayElementCollection ParseBooleanTArrayElements(
            uint amountOfElements, 
            ArrayVariable arrayVariable, 
            AbstractVariableT variable,
            string defaultValueOfVariable)
        {
            // A zero count is rejected; the loop would otherwise return an empty collection.
            if (amountOfElements == 0)
            {
                throw new ArgumentException("Amount != 0 expected.", "variable");
            }

            if (arrayVariable == null)
            {
                throw new ArgumentNullException("variable");
            }

            if (variable == null)
            {
                throw new ArgumentNullException("variable");
            }

            var elements = new ArrayElementCollection();

            ushort arrayElementBitOffset = 0;
            // The loop runs 1 through the count, and i is reused as the 1-based subindex and in
            // the element id.
            for (int i = 1; i <= amountOfElements; i++)
            {
                var element = new BooleanArrayElement(arrayVariable)
                {
                    ValueChangeableByDevice = arrayVariable.IsDynamic
                };
                var arrayValue = new PrimitiveValue<bool>();

                element.ConnectValue(arrayValue);

                element.Id = IdHelper.CreateStructuredId(arrayVariable.Id, i);

                // A missing default makes every element start as false.
                string defaultOrValue = defaultValueOfVariable ?? "false";

                // Current value and default are both set from the same string, so a fresh element
                // reads its default.
                arrayValue.Value = InstantiationHelper_IODD_1_1.GetBooleanValue(defaultOrValue);
                element.DefaultValue = InstantiationHelper_IODD_1_1.GetBooleanValue(defaultOrValue);

                // Allowed values come from the SingleValue list of the BooleanT, and the same list
                // is applied to every element.
                BooleanValueT[] constraints = ((BooleanT)((ArrayT)variable.Item).Item).SingleValue;
                element.NameKey = "ArrayElement.StringFormat";

                element.SubIndex = (byte)i;
                InstantiationHelper_IODD_1_1.SetBoolArrayElementValueConstraints(constraints, element);
                element.AccessRights = InstantiationHelper_IODD_1_1.ConvertAccessRights(arrayVariable.AccessRight);

                // Offsets grow by one bit per element: three elements get offsets 0, 1 and 2.
                element.BitOffset = arrayElementBitOffset;
                arrayElementBitOffset++;

                elements.Add(element);

                // A per-element transmitter is only made when subindex access is on and the
                // element has a DataPackageItem; otherwise ParseVariable's block transmitter
                // covers it.
                if (arrayVariable.SubIndexAccessSupported && element.DataPackageItem != null)
                {
                    var transmitter = new BooleanVariableArrayElementTransmitter(arrayVariable.Index);
                    transmitter.SessionInfrastructure = _sessionInfrastructure;
                    transmitter.InitializeMetaData(element);
                    element.Transmitter = transmitter;
                }
            }

            return elements;
        }

        /// <summary>
        /// Creates one FloatArrayElement per position, each 32 bits wide.
        /// </summary>
        private IArrayElementCollection ParseFloat32TArrayElements(
            uint amountOfElements, 
            ArrayVariable arrayVariable, 
            AbstractVariableT variable,
            string defaultValueOfVariable)
        {
            if (amountOfElements == 0)
            {
                throw new ArgumentException("Amount != 0 expected.", "amountOfElements");
            }

            if (arrayVariable == null)
            {
                throw new ArgumentNullException("arrayVariable");
            }

            if (variable == null)
            {
                throw new ArgumentNullException("variable");
            }

            var elements = new ArrayElementCollection();

            ushort arrayElementBitOffset = 0;
            for (int i = 1; i <= amountOfElements; i++)
            {
                var element = new FloatArrayElement(arrayVariable)
                {
                    ValueChangeableByDevice = arrayVariable.IsDynamic
                };
                var arrayValue = new PrimitiveValue<float>();

                element.ConnectValue(arrayValue);

                element.Id = IdHelper.CreateStructuredId(arrayVariable.Id, i);

                // Without a default, every element starts at 0.0, parsed through the same helper
                // as a supplied value.
                string defaultOrValue = defaultValueOfVariable ?? "0.0";

                arrayValue.Value = InstantiationHelper_IODD_1_1.GetSingleFloatValue(defaultOrValue);
                element.DefaultValue = InstantiationHelper_IODD_1_1.GetSingleFloatValue(defaultOrValue);

                // Value constraints come from the Float32T Items list and are applied to each
                // element.
                AbstractValueT[] constraints = ((Float32T)((ArrayT)variable.Item).Item).Items;
                element.NameKey = "ArrayElement.StringFormat";

                element.SubIndex = (byte)i;
                InstantiationHelper_IODD_1_1.SetSingleArrayElementValueConstraints(constraints, element);
                element.AccessRights = InstantiationHelper_IODD_1_1.ConvertAccessRights(arrayVariable.AccessRight);

                element.BitOffset = arrayElementBitOffset;
                // Offsets step by 32: three elements get offsets 0, 32 and 64.
                arrayElementBitOffset += 32;

                elements.Add(element);

                // Unlike the other parsers, this test does not check SubIndexAccessSupported; when
                // access is off, ParseVariable later overwrites this transmitter with the block
                // transmitter.
                if (element.DataPackageItem != null)
                {
                    var transmitter = new FloatVariableArrayElementTransmitter(arrayVariable.Index);
                    transmitter.SessionInfrastructure = _sessionInfrastructure;
                    transmitter.InitializeMetaData(element);
                    element.Transmitter = transmitter;
                }
            }

            return elements;
        }

        /// <summary>
        /// Creates one IntegerArrayElement per position, its width taken from the IntegerT
        /// bitLength.
        /// </summary>
        private IArrayElementCollection ParseIntegerTArrayElements(
            uint amountOfElements,
            ArrayVariable arrayVariable,
            AbstractVariableT variable,
            string defaultValueOfVariable)
        {
            if (amountOfElements == 0)
            {
                throw new ArgumentException("Amount != 0 expected.", "amountOfElements");
            }

            if (arrayVariable == null)
            {
                throw new ArgumentNullException("arrayVariable");
            }

            if (variable == null)
            {
                throw new ArgumentNullException("variable");
            }

            var elements = new ArrayElementCollection();

            ushort arrayElementBitOffset = 0;
            for (int i = 1; i <= amountOfElements; i++)
            {
                var element = new IntegerArrayElement(arrayVariable)
                {
                    ValueChangeableByDevice = arrayVariable.IsDynamic
                };
                var arrayValue = new PrimitiveValue<long>();

                element.ConnectValue(arrayValue);

                element.Id = IdHelper.CreateStructuredId(arrayVariable.Id, i);

                // Every element reads the same bitLength from the shared element type, so all
                // elements have equal width.
                var bitLength = ((IntegerT)((ArrayT)variable.Item).Item).bitLength;
                element.BitLength = bitLength;

                // A missing default makes every element start at 0, held as a 64-bit signed value
                // whatever the bit length.
                string defaultOrValue = defaultValueOfVariable ?? "0";

                arrayValue.Value = InstantiationHelper_IODD_1_1.GetInteger64Value(defaultOrValue);
                element.DefaultValue = InstantiationHelper_IODD_1_1.GetInteger64Value(defaultOrValue);

                // Value constraints come from the IntegerT Items list and are applied to each
                // element.
                AbstractValueT[] constraints = ((IntegerT)((ArrayT)variable.Item).Item).Items;
                element.NameKey = "ArrayElement.StringFormat";

                element.SubIndex = (byte)i;
                InstantiationHelper_IODD_1_1.SetIntegerArrayElementValueConstraints(constraints, element);
                element.AccessRights = InstantiationHelper_IODD_1_1.ConvertAccessRights(arrayVariable.AccessRight);

                element.BitOffset = arrayElementBitOffset;
                // Offsets step by the bit length: with bitLength 8 and four elements the offsets
                // are 0, 8, 16 and 24.
                arrayElementBitOffset += bitLength;

                elements.Add(element);

                if (arrayVariable.SubIndexAccessSupported && element.DataPackageItem != null)
                {
                    var transmitter = new IntegerVariableArrayElementTransmitter(arrayVariable.Index);
                    transmitter.SessionInfrastructure = _sessionInfrastructure;
                    transmitter.InitializeMetaData(element);
                    element.Transmitter = transmitter;
                }
            }

            return elements;
        }

        /// <summary>
        /// Creates one OctetStringArrayElement per position, each holding fixedLength bytes.
        /// </summary>
        private IArrayElementCollection ParseOctetStringTArrayElements(
            uint amountOfElements,
            ArrayVariable arrayVariable,
            AbstractVariableT variable,
            string defaultValueOfVariable)
        {
            if (amountOfElements == 0)
            {
                throw new ArgumentException("Amount != 0 expected.", "amountOfElements");
            }

            if (arrayVariable == null)
            {
                throw new ArgumentNullException("arrayVariable");
            }

            if (variable == null)
            {
                throw new ArgumentNullException("variable");
            }

            // fixedLength is read once before the loop because it is the same for all elements.
            byte fixedLength = ((OctetStringT) ((ArrayT) variable.Item).Item).fixedLength;

            var elements = new ArrayElementCollection();

            ushort arrayElementBitOffset = 0;
            for (int i = 1; i <= amountOfElements; i++)
            {
                var element = new OctetStringArrayElement(arrayVariable)
                {
                    ValueChangeableByDevice = arrayVariable.IsDynamic
                };
                var arrayValue = new PrimitiveBinaryDataValue();

                element.ConnectValue(arrayValue);

                element.Id = IdHelper.CreateStructuredId(arrayVariable.Id, i);

                // Default value checked in validator.
                string defaultOrValue = defaultValueOfVariable ?? String.Empty;
                // Length is a byte count, unlike the bit lengths of the integer element types.
                element.Length = fixedLength;

                // The default string is converted by the hex helper together with fixedLength, and
                // an empty string is passed when no default was given.
                arrayValue.Value = InstantiationHelper_IODD_1_1.HexStringToByteArray(defaultOrValue, fixedLength);
                element.DefaultValue = InstantiationHelper_IODD_1_1.HexStringToByteArray(defaultOrValue, fixedLength);

                element.NameKey = "ArrayElement.StringFormat";

                element.SubIndex = (byte) i;
                element.AccessRights = InstantiationHelper_IODD_1_1.ConvertAccessRights(arrayVariable.AccessRight);

                element.BitOffset = arrayElementBitOffset;
                // Offsets step by fixedLength times 8: with fixedLength 4 the offsets are 0, 32,
                // 64.
                arrayElementBitOffset += (ushort) (fixedLength*8);

                elements.Add(element);

                if (arrayVariable.SubIndexAccessSupported && element.DataPackageItem != null)
                {
                    var transmitter = new OctetStringVariableArrayElementTransmitter(arrayVariable.Index);
                    transmitter.SessionInfrastructure = _sessionInfrastructure;
                    transmitter.InitializeMetaData(element);
                    element.Transmitter = transmitter;
                }
            }

            return elements;
        }

        /// <summary>
        /// Creates one StringArrayElement per position, each with the StringT fixed length and
        /// encoding.
        /// </summary>
        private IArrayElementCollection ParseStringTArrayElements(
            uint amountOfElements,
            ArrayVariable arrayVariable,
            AbstractVariableT variable,
            string defaultValueOfVariable)
        {
            if (amountOfElements == 0)
            {
                throw new ArgumentException("Amount != 0 expected.", "amountOfElements");
            }

            if (arrayVariable == null)
            {
                throw new ArgumentNullException("arrayVariable");
            }

            if (variable == null)
            {
                throw new ArgumentNullException("variable");
            }

            var elements = new ArrayElementCollection();

            ushort arrayElementBitOffset = 0;
            for (int i = 1; i <= amountOfElements; i++)
            {
                var element = new StringArrayElement(arrayVariable)
                {
                    ValueChangeableByDevice = arrayVariable.IsDynamic
                };
                var arrayValue = new PrimitiveStringValue();

                element.ConnectValue(arrayValue);

                // This id is built by plain concatenation rather than IdHelper: array id "V" with
                // i = 2 gives "V_2".
                element.Id = arrayVariable.Id + "_" + i;

                // fixedLength is read as a byte count and also drives the bit offset step below.
                byte length = ((StringT) ((ArrayT) variable.Item).Item).fixedLength;
                element.Length = length;

                // The IODD encoding attribute is turned into an Encoding by the helper and set on
                // every element.
                Encoding encoding = InstantiationHelper_IODD_1_1.GetEncoding(
                    ((StringT) ((ArrayT) variable.Item).Item).encoding);
                element.Encoding = encoding;

                // Default value checked in validator.
                string defaultOrValue = defaultValueOfVariable ?? String.Empty;

                // The default string is stored as given; no conversion or length handling happens
                // here.
                arrayValue.Value = defaultOrValue;
                element.DefaultValue = defaultOrValue;

                element.NameKey = "ArrayElement.StringFormat";

                element.SubIndex = (byte)i;
                element.AccessRights = InstantiationHelper_IODD_1_1.ConvertAccessRights(arrayVariable.AccessRight);

                element.BitOffset = arrayElementBitOffset;
                // Offsets step by length times 8: with length 10 the offsets are 0, 80 and 160.
                arrayElementBitOffset += (ushort)(length * 8);

                elements.Add(element);

                if (arrayVariable.SubIndexAccessSupported && element.DataPackageItem != null)
                {
                    var transmitter = new StringVariableArrayElementTransmitter(arrayVariable.Index);
                    transmitter.SessionInfrastructure = _sessionInfrastructure;
                    transmitter.InitializeMetaData(element);
                    element.Transmitter = transmitter;
                }
            }

            return elements;
        }

        /// <summary>
        /// Creates one TimeSpanArrayElement per position, each 64 bits wide.
        /// </summary>
        private IArrayElementCollection ParseTimeSpanTArrayElements(
            uint amountOfElements, 
            ArrayVariable arrayVariable, 
            AbstractVariableT variable,
            string defaultValueOfVariable)
        {
            if (amountOfElements == 0)
            {
                throw new ArgumentException("Amount != 0 expected.", "amountOfElements");
            }

            if (arrayVariable == null)
            {
                throw new ArgumentNullException("arrayVariable");
            }

            if (variable == null)
            {
                throw new ArgumentNullException("variable");
            }

            var elements = new ArrayElementCollection();

            ushort arrayElementBitOffset = 0;
            for (int i = 1; i <= amountOfElements; i++)
            {
                var element = new TimeSpanArrayElement(arrayVariable)
                {
                    ValueChangeableByDevice = arrayVariable.IsDynamic
                };
                var arrayValue = new PrimitiveValue<Is.Datatypes.HighGranularityTimeSpan>();

                element.ConnectValue(arrayValue);

                element.Id = IdHelper.CreateStructuredId(arrayVariable.Id, i);

                // Default value has been checked in validator.
                string defaultOrValue = defaultValueOfVariable ?? String.Empty;
                // With no default, an empty string goes to the helper, so the start value is
                // whatever it returns for empty input.
                arrayValue.Value = InstantiationHelper_IODD_1_1.GetHighGranularityTimeSpanValue(defaultOrValue);
                element.DefaultValue = InstantiationHelper_IODD_1_1.GetHighGranularityTimeSpanValue(defaultOrValue);

                element.NameKey = "ArrayElement.StringFormat";

                element.SubIndex = (byte)i;
                element.AccessRights = InstantiationHelper_IODD_1_1.ConvertAccessRights(arrayVariable.AccessRight);

                element.BitOffset = arrayElementBitOffset;
                // Offsets step by a fixed 64 bits: 0, 64, 128 for three elements.
                arrayElementBitOffset += 64;

                elements.Add(element);

                if (arrayVariable.SubIndexAccessSupported && element.DataPackageItem != null)
                {
                    var transmitter = new TimeSpanVariableArrayElementTransmitter(arrayVariable.Index);
                    transmitter.SessionInfrastructure = _sessionInfrastructure;
                    transmitter.InitializeMetaData(element);
                    element.Transmitter = transmitter;
                }
            }

            return elements;
        }

        /// <summary>
        /// Creates one TimeArrayElement per position, each 64 bits wide.
        /// </summary>
        private IArrayElementCollection ParseTimeTArrayElements(
            uint amountOfElements, 
            ArrayVariable arrayVariable, 
            AbstractVariableT variable,
            string defaultValueOfVariable)
        {
            if (amountOfElements == 0)
            {
                throw new ArgumentException("Amount != 0 expected.", "amountOfElements");
            }

            if (arrayVariable == null)
            {
                throw new ArgumentNullException("arrayVariable");
            }

            if (variable == null)
            {
                throw new ArgumentNullException("variable");
            }

            var elements = new ArrayElementCollection();

            ushort arrayElementBitOffset = 0;
            for (int i = 1; i <= amountOfElements; i++)
            {
                var element = new TimeArrayElement(arrayVariable) { ValueChangeableByDevice = arrayVariable.IsDynamic };
                var arrayValue = new PrimitiveValue<Is.Datatypes.HighGranularityDateTime>();
                element.ConnectValue(arrayValue);

                element.Id = IdHelper.CreateStructuredId(arrayVariable.Id, i);

                // Unlike the other parsers, no substitute string is used; a missing default falls
                // back to the element's own MinimumDate.
                if (defaultValueOfVariable != null)
                {
                    // Default value has been checked in validator.
                    arrayValue.Value = InstantiationHelper_IODD_1_1.GetHighGranularityDateTimeValue(defaultValueOfVariable);
                    element.DefaultValue = InstantiationHelper_IODD_1_1.GetHighGranularityDateTimeValue(defaultValueOfVariable);
                }
                else
                {
                    // Value and default are both set to MinimumDate, so a fresh element still
                    // reads its default.
                    arrayValue.Value = element.MinimumDate;
                    element.DefaultValue = element.MinimumDate;
                }

                element.NameKey = "ArrayElement.StringFormat";

                element.SubIndex = (byte)i;
                element.AccessRights = InstantiationHelper_IODD_1_1.ConvertAccessRights(arrayVariable.AccessRight);

                element.BitOffset = arrayElementBitOffset;
                // Offsets step by a fixed 64 bits, as for time spans.
                arrayElementBitOffset += 64;

                elements.Add(element);

                if (arrayVariable.SubIndexAccessSupported && element.DataPackageItem != null)
                {
                    var transmitter = new TimeVariableArrayElementTransmitter(arrayVariable.Index);
                    transmitter.SessionInfrastructure = _sessionInfrastructure;
                    transmitter.InitializeMetaData(element);
                    element.Transmitter = transmitter;
                }
            }

            return elements;
        }

        /// <summary>
        /// Creates one UIntegerArrayElement per position, its width taken from the UIntegerT
        /// bitLength.
        /// </summary>
        private IArrayElementCollection ParseUIntegerTArrayElements(
            uint amountOfElements, 
            ArrayVariable arrayVariable, 
            AbstractVariableT variable,
            string defaultValueOfVariable)
        {
            if (amountOfElements == 0)
            {
                throw new ArgumentException("Amount != 0 expected.", "amountOfElements");
            }

            if (arrayVariable == null)
            {
                throw new ArgumentNullException("arrayVariable");
            }

            if (variable == null)
            {
                throw new ArgumentNullException("variable");
            }

            var elements = new ArrayElementCollection();

            ushort arrayElementBitOffset = 0;
            for (int i = 1; i <= amountOfElements; i++)
            {
                var element = new UIntegerArrayElement(arrayVariable)
                {
                    ValueChangeableByDevice = arrayVariable.IsDynamic
                };
                var arrayValue = new PrimitiveValue<ulong>();
                element.ConnectValue(arrayValue);

                element.Id = IdHelper.CreateStructuredId(arrayVariable.Id, i);

                // Every element reads the same bitLength from the shared element type, so all
                // elements have equal width.
                ushort bitLength = ((UIntegerT) ((ArrayT) variable.Item).Item).bitLength;
                element.BitLength = bitLength;

                // A missing default makes every element start at 0, held as a 64-bit unsigned
                // value whatever the bit length.
                string defaultOrValue = defaultValueOfVariable ?? "0";
                
                arrayValue.Value = InstantiationHelper_IODD_1_1.GetUInteger64Value(defaultOrValue);
                element.DefaultValue = InstantiationHelper_IODD_1_1.GetUInteger64Value(defaultOrValue);

                AbstractValueT[] constraints = ((UIntegerT) ((ArrayT) variable.Item).Item).Items;
                element.NameKey = "ArrayElement.StringFormat";

                element.SubIndex = (byte) i;
                // Value constraints from the UIntegerT Items list are applied to each element
                // after its subindex is set.
                InstantiationHelper_IODD_1_1.SetUIntegerArrayElementValueConstraints(constraints, element);
                element.AccessRights = InstantiationHelper_IODD_1_1.ConvertAccessRights(arrayVariable.AccessRight);

                element.BitOffset = arrayElementBitOffset;
                // Offsets step by the bit length: with bitLength 16 and three elements the offsets
                // are 0, 16 and 32.
                arrayElementBitOffset += bitLength;

                elements.Add(element);

                // A per-element transmitter bound to the array's index is made only when subindex
                // access is on and a DataPackageItem exists.
                if (arrayVariable.SubIndexAccessSupported && element.DataPackageItem != null)
                {
                    var transmitter = new UIntegerVariableArrayElementTransmitter(arrayVariable.Index);
                    transmitter.SessionInfrastructure = _sessionInfrastructure;
                    transmitter.InitializeMetaData(element);
                    element.Transmitter = transmitter;
                }
            }

            return elements;
        }
    }
}
