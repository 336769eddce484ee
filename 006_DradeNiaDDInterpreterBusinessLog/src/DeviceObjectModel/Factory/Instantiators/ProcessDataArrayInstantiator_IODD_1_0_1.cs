/*
 * Builds the device-model form of an IODD 1.0.1 process data item whose type is an array.
 * ParseArray checks the XML-derived item, stores the session and direction in fields, and has
 * ParseArrayProcessDataItem create the array parameter with its id, name key, access right and
 * subindex setting. It then picks one element builder by the runtime type of the array's element
 * type; each builder creates count elements with 1-based subindices and consecutive bit offsets
 * starting at 0. The elements are attached to the array, and one block transmitter, initialized
 * from the finished array, is assigned to the array and to every element.
 * ParseArrayProcessDataItem reads the two fields, so it depends on ParseArray having set them for
 * the current call.
 */
using System;
using System.Xml.Serialization;
using System.Windows.Forms;

using iDev = DradeNia.DDInterpreter.BusinessLogic.DDManagement.XSDObjectModel_IODD_1_0_1;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Factory.Instantiators
{
	/// <summary>
	/// Keeps per-call state in two fields that every ParseArray call overwrites; all element
	/// builders are static and receive everything they need as arguments.
	/// </summary>
	public sealed class ProcessDataArrayInstantiator_IODD_1_0_1
	{
        /// <summary>
        /// True for input process data; ParseArrayProcessDataItem uses it to choose the array's
        /// access right.
        /// </summary>
        private bool _isProcessDataIn;
        /// <summary>
        /// Session read for the subindex-access setting and handed to the transmitter; replaced by
        /// every ParseArray call.
        /// </summary>
        private ISessionInfrastructure _sessionInfrastructure;

        /// <summary>
        /// Entry point. A null item or session throws ArgumentNullException, and an item whose Item
        /// is not exactly an ArrayT throws ArgumentException. The check compares types for
        /// equality, so a subclass of ArrayT is rejected too. The returned array has its elements
        /// attached and its transmitters set.
        /// </summary>
        public Parameter.ArrayProcessDataItem ParseArray(iDev.ProcessDataItemT processDataItemT, bool isProcessDataIn,
            ISessionInfrastructure sessionInfrastructure)
        {
            if (processDataItemT == null)
            {
                throw new ArgumentNullException("processDataItemT");
            }

            if (processDataItemT.Item.GetType() != typeof(iDev.ArrayT))
            {
                throw new ArgumentException("Wrong type passed.", "processDataItemT");
            }

            if (sessionInfrastructure == null)
            {
                throw new ArgumentNullException("sessionInfrastructure");
            }

            // Both fields must be stored before ParseArrayProcessDataItem runs, because that
            // method reads them.
            _sessionInfrastructure = sessionInfrastructure;
            _isProcessDataIn = isProcessDataIn;

            Parameter.ArrayProcessDataItem arrayProcessDataItem = ParseArrayProcessDataItem(processDataItemT);

            // The XML count gives the number of elements. A count of 0 makes every element builder
            // throw ArgumentException.
            uint amountOfElements = ((iDev.ArrayT)processDataItemT.Item).count;
            Parameter.IArrayElementCollection arrayElements;
            // Dispatch is on the exact runtime type of the array's element type, and each branch
            // calls the builder for that type.
            Type datatype = ((iDev.ArrayT)processDataItemT.Item).Item.GetType();
            if (datatype == typeof(iDev.UIntegerT))
            {
                arrayElements = ParseUIntegerTArrayElements(amountOfElements, arrayProcessDataItem, processDataItemT);
            }
            else if (datatype == typeof(iDev.IntegerT))
            {
                arrayElements = ParseIntegerTArrayElements(amountOfElements, arrayProcessDataItem, processDataItemT);
            }
            else if (datatype == typeof(iDev.Float32T))
            {
                arrayElements = ParseFloat32TArrayElements(amountOfElements, arrayProcessDataItem, processDataItemT);
            }
            else if (datatype == typeof(iDev.BooleanT))
            {
                arrayElements = ParseBooleanTArrayElements(amountOfElements, arrayProcessDataItem, processDataItemT);
            }
            else if (datatype == typeof(iDev.TimeT))
            {
                arrayElements = ParseTimeTArrayElements(amountOfElements, arrayProcessDataItem, processDataItemT);
            }
            else if (datatype == typeof(iDev.TimeSpanT))
            {
                arrayElements = ParseTimeSpanTArrayElements(amountOfElements, arrayProcessDataItem, processDataItemT);
            }
            else if (datatype == typeof(iDev.StringT))
            {
                arrayElements = ParseStringTArrayElements(amountOfElements, arrayProcessDataItem, processDataItemT);
            }
            else if (datatype == typeof(iDev.OctetStringT))
            {
                arrayElements = ParseOctetStringTArrayElements(amountOfElements, arrayProcessDataItem, processDataItemT);
            }
            else
            {
                // Any element type outside the eight branches above is reported with the whole
                // item.
                throw new InstantiatorException(processDataItemT);
            }
            // Elements are attached before the transmitter is created, so InitializeMetaData is
            // given the array with its elements already in place.
            arrayProcessDataItem.SetArrayElements(arrayElements);

            // One transmitter instance serves the array and all its elements, so they share one
            // session.
            Communication.ArrayProcessDataItemBlockTransmitter transmitter = new Communication.ArrayProcessDataItemBlockTransmitter()
                {
                    SessionInfrastructure = _sessionInfrastructure
                };

            transmitter.InitializeMetaData(arrayProcessDataItem);
            arrayProcessDataItem.Transmitter = transmitter;

            // The foreach casts each element to ParameterBase, so an element of another type would
            // throw InvalidCastException here.
            foreach (BasicComponents.BasicDeviceModel.Parameter.ParameterBase param in arrayElements)
            {
                param.Transmitter = transmitter;
            }
            return arrayProcessDataItem;
        }

        /// <summary>
        /// Always returns true, so every array built here is marked as changeable by the device.
        /// </summary>
        private static bool GetDynamic()
        {
            return true;
        }

        /// <summary>
        /// Builds the array parameter itself, without elements. It reads _sessionInfrastructure and
        /// _isProcessDataIn, so it only gives correct results after ParseArray has set them.
        /// </summary>
        private Parameter.ArrayProcessDataItem ParseArrayProcessDataItem(iDev.ProcessDataItemT processDataItemT)
        {
            if (processDataItemT == null)
            {
                throw new ArgumentNullException("processDataItemT");
            }

            // Starts from the subindexAccessSupported flag in the XML. The setting below can only
            // turn this flag off, never on.
            bool useSubindexAccessSupport = ((iDev.ArrayT)processDataItemT.Item).subindexAccessSupported;

            // Subindex access is disabled by default. When the key is missing, the flag stays
            // true. When the value is not a string that parses as a bool, TryParse leaves false in
            // the out variable, so it is reset to true. Only a stored value that parses as false,
            // in any letter case, keeps the XML flag. For example, a stored "false" with
            // subindexAccessSupported true gives true, while a missing key gives false.
            bool disableSubindexAccess = true;
            if (_sessionInfrastructure.Settings.AdditionalSettings.Contains("Instantiators.DisableSubindexAccessSupport")
                && !bool.TryParse(_sessionInfrastructure.Settings.AdditionalSettings["Instantiators.DisableSubindexAccessSupport"] as string, out disableSubindexAccess))
            {
                disableSubindexAccess = true;
            }

            if (disableSubindexAccess)
            {
                useSubindexAccessSupport = false;
            }

            // A missing Name leaves the name key as an empty string rather than null.
            string id = processDataItemT.id;
            string nameKey = string.Empty;
            if (processDataItemT.Name != null)
            {
                nameKey = processDataItemT.Name.textId;
            }
            ushort bitLength = processDataItemT.bitLength;
            Parameter.AccessRight accessRight;
            // Input process data gets NoAccess and output process data gets ReadWrite. The
            // elements' access rights are later converted from this value.
            if (_isProcessDataIn)
            {
                accessRight = Parameter.AccessRight.NoAccess;
            }
            else
            {
                accessRight = Parameter.AccessRight.ReadWrite;
            }

            Parameter.ArrayProcessDataItem arrayProcessDataItem = new Parameter.ArrayProcessDataItem
                {
                    SubIndexAccessSupported = useSubindexAccessSupport
                };

            arrayProcessDataItem.Id = id;
            arrayProcessDataItem.NameKey = nameKey;
            arrayProcessDataItem.AccessRight = accessRight;
            arrayProcessDataItem.ProcessDataBitLength = bitLength;
            arrayProcessDataItem.ValueChangeableByDevice = GetDynamic();
            // The array itself sits at bit 0. Each element builder also counts its element offsets
            // from 0.
            arrayProcessDataItem.BitOffset = 0;

            return arrayProcessDataItem;
        }

        /// <summary>
        /// Builds one boolean element per subindex, each one bit wide. With count 3, the elements
        /// get subindices 1, 2, 3 and bit offsets 0, 1, 2. A count of 0 throws ArgumentException
        /// and a null argument throws ArgumentNullException.
        /// </summary>
        private static Parameter.IArrayElementCollection ParseBooleanTArrayElements(
            uint amountOfElements,
            Parameter.ArrayProcessDataItem arrayProcessDataItem,
            iDev.DataItemT processDataItemT)
        {
            if (amountOfElements == 0)
            {
                throw new ArgumentException("Amount != 0 expected.", "amountOfElements");
            }

            if (arrayProcessDataItem == null)
            {
                throw new ArgumentNullException("arrayProcessDataItem");
            }

            if (processDataItemT == null)
            {
                throw new ArgumentNullException("processDataItemT");
            }

            Parameter.ArrayElementCollection elements = new Parameter.ArrayElementCollection();
            ushort bitOffset = 0;
            // Subindices run from 1 to count inclusive. The cast to byte below keeps only the low
            // 8 bits, so subindex 256 would get the value 0.
            for (int subindex = 1; subindex <= amountOfElements; ++subindex)
            {
                Parameter.BooleanArrayElement arrayElement = new Parameter.BooleanArrayElement(arrayProcessDataItem);
                // Each element gets its own value holder, connected before any other property is
                // set.
                BasicComponents.BasicDeviceModel.Parameter.PrimitiveValue<bool> value = new BasicComponents.BasicDeviceModel.Parameter.PrimitiveValue<bool>();
                arrayElement.ConnectValue(value);
                // The id is derived from the array id and the subindex, so element ids follow the
                // array id set in ParseArrayProcessDataItem.
                arrayElement.Id = BasicComponents.BasicDeviceModel.Parameter.IdHelper.CreateStructuredId(arrayProcessDataItem.Id, subindex);
                // The same SingleValue list of the element type is read for every element, so all
                // elements get the same allowed values.
                iDev.BooleanValueT[] boolValues =
                    ((iDev.BooleanT)((iDev.ArrayT)processDataItemT.Item).Item).SingleValue;
                // Every element gets the same name key: the full name of the ArrayElement type
                // followed by ".StringFormat".
                arrayElement.NameKey = string.Format("{0}.StringFormat",
                    typeof(Parameter.ArrayElement).FullName);
                // Element rights are converted from the array's access right, so they follow the
                // process data direction chosen in ParseArrayProcessDataItem.
                arrayElement.AccessRights = InstantiationHelper_IODD_1_0_1.ConvertAccessRights(arrayProcessDataItem.AccessRight);
                arrayElement.SubIndex = (byte)subindex;
                InstantiationHelper_IODD_1_0_1.SetBoolArrayElementValueConstraints(boolValues, arrayElement);
                arrayElement.BitOffset = bitOffset;
                // Booleans advance the offset by one bit.
                ++bitOffset;
                elements.Add(arrayElement);
            }

            return elements;
        }

        /// <summary>
        /// Builds one float element per subindex, each 32 bits wide, so count 3 gives offsets 0,
        /// 32, 64. Value constraints come from the Items of the Float32T element type, and all
        /// elements share them.
        /// </summary>
        private static Parameter.IArrayElementCollection ParseFloat32TArrayElements(uint amountOfElements,
            Parameter.ArrayProcessDataItem arrayProcessDataItem,
            iDev.DataItemT processDataItemT)
        {
            if (amountOfElements == 0)
            {
                throw new ArgumentException("Amount != 0 expected.", "amountOfElements");
            }

            if (arrayProcessDataItem == null)
            {
                throw new ArgumentNullException("arrayProcessDataItem");
            }

            if (processDataItemT == null)
            {
                throw new ArgumentNullException("processDataItemT");
            }

            Parameter.ArrayElementCollection elements = new Parameter.ArrayElementCollection();
            ushort bitOffset = 0;
            for (int subindex = 1; subindex <= amountOfElements; ++subindex)
            {
                Parameter.FloatArrayElement arrayElement = new Parameter.FloatArrayElement(arrayProcessDataItem);
                BasicComponents.BasicDeviceModel.Parameter.PrimitiveValue<float> value = new BasicComponents.BasicDeviceModel.Parameter.PrimitiveValue<float>();
                arrayElement.ConnectValue(value);
                arrayElement.Id = BasicComponents.BasicDeviceModel.Parameter.IdHelper.CreateStructuredId(arrayProcessDataItem.Id, subindex);
                iDev.AbstractValueT[] values =
                    ((iDev.Float32T)((iDev.ArrayT)processDataItemT.Item).Item).Items;
                arrayElement.NameKey = string.Format("{0}.StringFormat",
                    typeof(Parameter.ArrayElement).FullName);
                arrayElement.AccessRights = InstantiationHelper_IODD_1_0_1.ConvertAccessRights(arrayProcessDataItem.AccessRight);
                arrayElement.SubIndex = (byte)subindex;
                InstantiationHelper_IODD_1_0_1.SetSingleArrayElementValueConstraints(values, arrayElement);
                arrayElement.BitOffset = bitOffset;
                // bitOffset is a ushort and wraps past 65535, so 2048 float elements would bring
                // it back to 0.
                bitOffset += 32;
                elements.Add(arrayElement);
            }

            return elements;
        }

        /// <summary>
        /// Builds one signed integer element per subindex. The bitLength of the IntegerT element
        /// type sets both the element width and the offset step, so bitLength 12 with count 3 gives
        /// offsets 0, 12, 24. Values are held as long.
        /// </summary>
        private static Parameter.IArrayElementCollection ParseIntegerTArrayElements(uint amountOfElements,
            Parameter.ArrayProcessDataItem arrayProcessDataItem,
            iDev.DataItemT processDataItemT)
        {
            if (amountOfElements == 0)
            {
                throw new ArgumentException("Amount != 0 expected.", "amountOfElements");
            }

            if (arrayProcessDataItem == null)
            {
                throw new ArgumentNullException("arrayProcessDataItem");
            }

            if (processDataItemT == null)
            {
                throw new ArgumentNullException("processDataItemT");
            }

            Parameter.ArrayElementCollection elements = new Parameter.ArrayElementCollection();
            ushort bitOffset = 0;
            for (int subindex = 1; subindex <= amountOfElements; ++subindex)
            {
                Parameter.IntegerArrayElement arrayElement = new Parameter.IntegerArrayElement(arrayProcessDataItem);
                BasicComponents.BasicDeviceModel.Parameter.PrimitiveValue<long> value = new BasicComponents.BasicDeviceModel.Parameter.PrimitiveValue<long>();
                arrayElement.ConnectValue(value);
                arrayElement.Id = BasicComponents.BasicDeviceModel.Parameter.IdHelper.CreateStructuredId(arrayProcessDataItem.Id, subindex);
                // The length is read inside the loop, but it is the same for every element because
                // it comes from the shared element type.
                ushort length =
                    ((iDev.IntegerT)((iDev.ArrayT)processDataItemT.Item).Item).bitLength;
                arrayElement.BitLength = length;
                iDev.AbstractValueT[] intValues =
                    ((iDev.IntegerT)((iDev.ArrayT)processDataItemT.Item).Item).Items;
                arrayElement.NameKey = string.Format("{0}.StringFormat",
                    typeof(Parameter.ArrayElement).FullName);
                arrayElement.AccessRights = InstantiationHelper_IODD_1_0_1.ConvertAccessRights(arrayProcessDataItem.AccessRight);
                arrayElement.SubIndex = (byte)subindex;
                InstantiationHelper_IODD_1_0_1.SetIntegerArrayElementValueConstraints(intValues, arrayElement);
                arrayElement.BitOffset = bitOffset;
                // The offset step equals the declared bit length, so elements follow each other
                // with no gap.
                bitOffset += length;
                elements.Add(arrayElement);
            }

            return elements;
        }

        /// <summary>
        /// Builds one octet string element per subindex, each fixedLength bytes long and placed
        /// fixedLength * 8 bits apart. With fixedLength 4 and count 2, the offsets are 0 and 32. No
        /// value constraints are set for this type.
        /// </summary>
        private static Parameter.IArrayElementCollection ParseOctetStringTArrayElements(uint amountOfElements,
            Parameter.ArrayProcessDataItem arrayProcessDataItem,
            iDev.DataItemT processDataItemT)
        {
            if (amountOfElements == 0)
            {
                throw new ArgumentException("Amount != 0 expected.", "amountOfElements");
            }

            if (arrayProcessDataItem == null)
            {
                throw new ArgumentNullException("arrayProcessDataItem");
            }

            if (processDataItemT == null)
            {
                throw new ArgumentNullException("processDataItemT");
            }

            // fixedLength is read once before the loop because all elements share it.
            byte fixedLength = ((iDev.OctetStringT)((iDev.ArrayT)processDataItemT.Item).Item).fixedLength;

            ushort bitOffset = 0;
            Parameter.ArrayElementCollection elements = new Parameter.ArrayElementCollection();
            for (int subindex = 1; subindex <= amountOfElements; ++subindex)
            {
                Parameter.OctetStringArrayElement arrayElement = new Parameter.OctetStringArrayElement(arrayProcessDataItem);
                BasicComponents.BasicDeviceModel.Parameter.PrimitiveBinaryDataValue value = new BasicComponents.BasicDeviceModel.Parameter.PrimitiveBinaryDataValue();
                arrayElement.ConnectValue(value);
                arrayElement.Id = BasicComponents.BasicDeviceModel.Parameter.IdHelper.CreateStructuredId(arrayProcessDataItem.Id, subindex);
                arrayElement.Length = fixedLength;
                arrayElement.NameKey = string.Format("{0}.StringFormat",
                    typeof(Parameter.ArrayElement).FullName);
                arrayElement.AccessRights = InstantiationHelper_IODD_1_0_1.ConvertAccessRights(arrayProcessDataItem.AccessRight);
                arrayElement.SubIndex = (byte)subindex;
                arrayElement.BitOffset = bitOffset;
                // fixedLength * 8 is computed as an int, at most 255 * 8 = 2040, then cast back to
                // ushort for the addition.
                bitOffset += (ushort)(fixedLength * 8);
                elements.Add(arrayElement);
            }

            return elements;
        }

        /// <summary>
        /// Builds one string element per subindex, using the encoding and fixedLength of the
        /// StringT element type. Like octet strings, each element takes fixedLength * 8 bits, and
        /// no value constraints are set.
        /// </summary>
        private static Parameter.IArrayElementCollection ParseStringTArrayElements(uint amountOfElements,
            Parameter.ArrayProcessDataItem arrayProcessDataItem,
            iDev.DataItemT processDataItemT)
        {
            if (amountOfElements == 0)
            {
                throw new ArgumentException("Amount != 0 expected.", "amountOfElements");
            }

            if (arrayProcessDataItem == null)
            {
                throw new ArgumentNullException("arrayProcessDataItem");
            }

            if (processDataItemT == null)
            {
                throw new ArgumentNullException("processDataItemT");
            }

            byte fixedLength = ((iDev.StringT)((iDev.ArrayT)processDataItemT.Item).Item).fixedLength;

            Parameter.ArrayElementCollection elements = new Parameter.ArrayElementCollection();
            ushort bitOffset = 0;
            for (int subindex = 1; subindex <= amountOfElements; ++subindex)
            {
                Parameter.StringArrayElement arrayElement = new Parameter.StringArrayElement(arrayProcessDataItem);
                BasicComponents.BasicDeviceModel.Parameter.PrimitiveStringValue value = new BasicComponents.BasicDeviceModel.Parameter.PrimitiveStringValue();
                arrayElement.ConnectValue(value);
                // The id here is formed by plain concatenation instead of IdHelper, so array id
                // "PdOut" with subindex 2 gives "PdOut_2".
                arrayElement.Id = arrayProcessDataItem.Id + "_" + subindex;
                // The encoding is converted again for each element from the same StringT value, so
                // all elements get the same encoding.
                Parameter.Encoding encoding = InstantiationHelper_IODD_1_0_1.GetEncoding(((iDev.StringT)((iDev.ArrayT)processDataItemT.Item).Item).encoding);
                arrayElement.Encoding = encoding;
                arrayElement.Length = fixedLength;
                arrayElement.NameKey = string.Format("{0}.StringFormat",
                    typeof(Parameter.ArrayElement).FullName);
                arrayElement.AccessRights = InstantiationHelper_IODD_1_0_1.ConvertAccessRights(arrayProcessDataItem.AccessRight);
                arrayElement.SubIndex = (byte)subindex;
                arrayElement.BitOffset = bitOffset;
                bitOffset += (ushort)(fixedLength * 8);
                elements.Add(arrayElement);
            }

            return elements;
        }

        /// <summary>
        /// Builds one time span element per subindex with a fixed step of 64 bits, so count 2 gives
        /// offsets 0 and 64. Values are held as HighGranularityTimeSpan, and no value constraints
        /// are set.
        /// </summary>
        private static Parameter.IArrayElementCollection ParseTimeSpanTArrayElements(uint amountOfElements,
            Parameter.ArrayProcessDataItem arrayProcessDataItem, iDev.ProcessDataItemT processDataItemT)
        {
            if (amountOfElements == 0)
            {
                throw new ArgumentException("Amount != 0 expected.", "amountOfElements");
            }

            if (arrayProcessDataItem == null)
            {
                throw new ArgumentNullException("arrayProcessDataItem");
            }

            if (processDataItemT == null)
            {
                throw new ArgumentNullException("processDataItemT");
            }

            Parameter.ArrayElementCollection elements = new Parameter.ArrayElementCollection();
            ushort bitOffset = 0;
            for (int subindex = 1; subindex <= amountOfElements; ++subindex)
            {
                Parameter.TimeSpanArrayElement arrayElement = new Parameter.TimeSpanArrayElement(arrayProcessDataItem);
                BasicComponents.BasicDeviceModel.Parameter.PrimitiveValue<BasicComponents.BasicDeviceModel.Datatypes.HighGranularityTimeSpan> value = new BasicComponents.BasicDeviceModel.Parameter.PrimitiveValue<BasicComponents.BasicDeviceModel.Datatypes.HighGranularityTimeSpan>();
                arrayElement.ConnectValue(value);
                arrayElement.Id = BasicComponents.BasicDeviceModel.Parameter.IdHelper.CreateStructuredId(arrayProcessDataItem.Id, subindex);
                arrayElement.NameKey = string.Format("{0}.StringFormat",
                    typeof(Parameter.ArrayElement).FullName);
                arrayElement.AccessRights = InstantiationHelper_IODD_1_0_1.ConvertAccessRights(arrayProcessDataItem.AccessRight);
                arrayElement.SubIndex = (byte)subindex;
                arrayElement.BitOffset = bitOffset;
                bitOffset += 64;
                elements.Add(arrayElement);
            }

            return elements;
        }

        /// <summary>
        /// Uses the same layout as the time span builder, 64 bits per element, but creates
        /// TimeArrayElement objects with HighGranularityDateTime values and no value constraints.
        /// </summary>
        private static Parameter.IArrayElementCollection ParseTimeTArrayElements(uint amountOfElements,
            Parameter.ArrayProcessDataItem arrayProcessDataItem,
            iDev.ProcessDataItemT processDataItemT)
        {
            if (amountOfElements == 0)
            {
                throw new ArgumentException("Amount != 0 expected.", "amountOfElements");
            }

            if (arrayProcessDataItem == null)
            {
                throw new ArgumentNullException("arrayProcessDataItem");
            }

            if (processDataItemT == null)
            {
                throw new ArgumentNullException("processDataItemT");
            }

            Parameter.ArrayElementCollection elements = new Parameter.ArrayElementCollection();
            ushort bitOffset = 0;
            for (int subindex = 1; subindex <= amountOfElements; ++subindex)
            {
                Parameter.TimeArrayElement arrayElement = new Parameter.TimeArrayElement(arrayProcessDataItem);
                BasicComponents.BasicDeviceModel.Parameter.PrimitiveValue<BasicComponents.BasicDeviceModel.Datatypes.HighGranularityDateTime> value = new BasicComponents.BasicDeviceModel.Parameter.PrimitiveValue<BasicComponents.BasicDeviceModel.Datatypes.HighGranularityDateTime>();
                arrayElement.ConnectValue(value);
                arrayElement.Id = BasicComponents.BasicDeviceModel.Parameter.IdHelper.CreateStructuredId(arrayProcessDataItem.Id, subindex);
                arrayElement.NameKey = string.Format("{0}.StringFormat",
                    typeof(Parameter.ArrayElement).FullName);
                arrayElement.AccessRights = InstantiationHelper_IODD_1_0_1.ConvertAccessRights(arrayProcessDataItem.AccessRight);
                arrayElement.SubIndex = (byte)subindex;
                arrayElement.BitOffset = bitOffset;
                bitOffset += 64;
                elements.Add(arrayElement);
            }

            return elements;
        }

        /// <summary>
        /// Builds one unsigned integer element per subindex, the same way as the signed builder.
        /// The UIntegerT bitLength sets the width and the offset step, so bitLength 8 with count 4
        /// gives offsets 0, 8, 16, 24. Values are held as ulong, and a count of 0 throws
        /// ArgumentException.
        /// </summary>
        private static Parameter.IArrayElementCollection ParseUIntegerTArrayElements(uint amountOfElements,
            Parameter.ArrayProcessDataItem arrayProcessDataItem, iDev.DataItemT processDataItemT)
        {
            if (amountOfElements == 0)
            {
                throw new ArgumentException("variable");
            }

            if (arrayProcessDataItem == null)
            {
                throw new ArgumentNullException("arrayProcessDataItem");
            }

            if (processDataItemT == null)
            {
                throw new ArgumentNullException("processDataItemT");
            }

            Parameter.ArrayElementCollection elements = new Parameter.ArrayElementCollection();
            ushort bitOffset = 0;
            for (int subindex = 1; subindex <= amountOfElements; ++subindex)
            {
                Parameter.UIntegerArrayElement arrayElement = new Parameter.UIntegerArrayElement(arrayProcessDataItem);
                BasicComponents.BasicDeviceModel.Parameter.PrimitiveValue<ulong> value = new BasicComponents.BasicDeviceModel.Parameter.PrimitiveValue<ulong>();
                arrayElement.ConnectValue(value);
                arrayElement.Id = BasicComponents.BasicDeviceModel.Parameter.IdHelper.CreateStructuredId(arrayProcessDataItem.Id, subindex);
                // The width comes from the shared element type, so it is the same for every
                // element in the array.
                ushort length =
                    ((iDev.UIntegerT)((iDev.ArrayT)processDataItemT.Item).Item).bitLength;
                arrayElement.BitLength = length;
                iDev.AbstractValueT[] uintValues =
                    ((iDev.UIntegerT)((iDev.ArrayT)processDataItemT.Item).Item).Items;
                arrayElement.NameKey = string.Format("{0}.StringFormat",
                    typeof(Parameter.ArrayElement).FullName);
                arrayElement.SubIndex = (byte)subindex;
                arrayElement.AccessRights = InstantiationHelper_IODD_1_0_1.ConvertAccessRights(arrayProcessDataItem.AccessRight);
                // Constraints come from the Items of the shared UIntegerT, the same list for every
                // element.
                InstantiationHelper_IODD_1_0_1.SetUIntegerArrayElementValueConstraints(uintValues, arrayElement);
                arrayElement.BitOffset = bitOffset;
                // Adding the declared bit length places the next element right after this one.
                bitOffset += length;
                elements.Add(arrayElement);
            }

            return elements;
        }
	}
}
