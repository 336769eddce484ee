/*
 * Builds an ArrayProcessDataItem from an IODD 1.1 process data item whose content is an array,
 * with one typed element for each array entry. ParseArray validates its input and stores the
 * direction and session services in fields. ParseArrayProcessDataItem then creates the array
 * parameter from the item's id, name and bit length, plus a subindex flag that depends on the
 * settings. Next, ParseArray dispatches on the exact type of the array's element description to
 * one of eight static parsers. Each parser produces count elements with 1-based subindices and
 * consecutive bit offsets starting at 0. Finally, a single block transmitter is created and
 * attached to the array and to every element.
 */
using System;

using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Communication;
using DradeNia.DDInterpreter.BusinessLogic.DDManagement.XSDObjectModel_IODD_1_1;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Factory.Instantiators
{
	/// <summary>
	/// Parses a ProcessDataArray Tag into a <see cref="ArrayProcessDataItem"/>.
	/// </summary>
	public sealed class ProcessDataArrayInstantiator_IODD_1_1
	{
		#region Fields

        /// <summary>
        /// Direction of the item being parsed. ParseArray writes it before
        /// ParseArrayProcessDataItem reads it to choose ReadOnly or WriteOnly access. It keeps the
        /// value of the latest call, so concurrent calls on one instance share it.
        /// </summary>
        private bool _isProcessDataIn;
        /// <summary>
        /// Session services from the latest ParseArray call. They are read for the subindex setting
        /// and handed to the block transmitter, so this must be set before either use.
        /// </summary>
        private ISessionInfrastructure _sessionInfrastructure;

		#endregion

		#region Methods/P

		/// <summary>
		/// Parses the referenced array configuration.
		/// </summary>
		/// <param name="processDataItemT"> <see cref="ProcessDataItemT"/> containing an <see cref="ArrayT"/> mapped onto a ProcessDataArray Element.</param>
		/// <param name="isProcessDataIn">True indicates that <paramref name="processDataItemT"/> represents a process data in, false a process data out.</param>
        /// <param name="sessionInfrastructure">Required global services.</param>
        /// <returns>Composite parameter that represents a process data array.</returns>
        /// <remarks>Throws an <see cref="ArgumentNullException"/> when <paramref name="processDataItemT"/> equals null.</remarks>
		/// <remarks>Throws an <see cref="ArgumentException"/> when <paramref name="processDataItemT"/> does not contain an <see cref="ArrayT"/> (should not happen case since checks are performed before using).</remarks>
		/// <remarks>Throws an <see cref="InstantiatorException"/> when the array configuration is invalid or not implemented yet.</remarks>
        public ArrayProcessDataItem ParseArray(ProcessDataItemT processDataItemT, bool isProcessDataIn, ISessionInfrastructure sessionInfrastructure)
        {
            // The null item is rejected first because the type check below dereferences its Item.
            if (processDataItemT == null)
            {
                throw new ArgumentNullException("processDataItemT");
            }

            // This is an exact type comparison, not an "is" test, so a type derived from ArrayT is
            // rejected as well. Every later cast to ArrayT in this class relies on this check
            // having passed.
            if (processDataItemT.Item.GetType() != typeof(ArrayT))
            {
                throw new ArgumentException("Wrong type passed.", "processDataItemT");
            }

            if (sessionInfrastructure == null)
            {
                throw new ArgumentNullException("sessionInfrastructure");
            }

            // Both fields must be set before ParseArrayProcessDataItem runs, since it reads the
            // settings and the direction from them instead of taking parameters.
            _sessionInfrastructure = sessionInfrastructure;

            _isProcessDataIn = isProcessDataIn;

            ArrayProcessDataItem arrayProcessDataItem = this.ParseArrayProcessDataItem(processDataItemT);

            // Number of elements to create. A count of 0 passes here, but every element parser
            // then throws ArgumentException, so ParseArray fails for empty arrays.
            uint amount = ((ArrayT)processDataItemT.Item).count;

            IArrayElementCollection arrayElementCollection;

            // Dispatch uses the exact runtime type of the array's element description. Each parser
            // casts that same object to the type matched here, so the branch and the cast inside
            // the parser must stay in step.
            Type subType = ((ArrayT)processDataItemT.Item).Item.GetType();
            if (subType == typeof(UIntegerT))
            {
                arrayElementCollection = ParseUIntegerTArrayElements(amount, arrayProcessDataItem, processDataItemT);
            }
            else if (subType == typeof(IntegerT))
            {
                arrayElementCollection = ParseIntegerTArrayElements(amount, arrayProcessDataItem, processDataItemT);
            }
            else if (subType == typeof(Float32T))
            {
                arrayElementCollection = ParseFloat32TArrayElements(amount, arrayProcessDataItem, processDataItemT);
            }
            else if (subType == typeof(BooleanT))
            {
                arrayElementCollection = ParseBooleanTArrayElements(amount, arrayProcessDataItem, processDataItemT);
            }
            else if (subType == typeof(TimeT))
            {
                arrayElementCollection = ParseTimeTArrayElements(amount, arrayProcessDataItem, processDataItemT);
            }
            else if (subType == typeof(TimeSpanT))
            {
                arrayElementCollection = ParseTimeSpanTArrayElements(amount, arrayProcessDataItem, processDataItemT);
            }
            else if (subType == typeof(StringT))
            {
                arrayElementCollection = ParseStringTArrayElements(amount, arrayProcessDataItem, processDataItemT);
            }
            else if (subType == typeof(OctetStringT))
            {
                arrayElementCollection = ParseOctetStringTArrayElements(amount, arrayProcessDataItem, processDataItemT);
            }
            else
            {
                // Any other element type, including a type derived from one listed above, ends
                // here with an InstantiatorException carrying the source item.
                throw new InstantiatorException(processDataItemT);
            }

            // Elements are attached before the transmitter is built, so InitializeMetaData
            // receives an array that already holds all its elements.
            arrayProcessDataItem.SetArrayElements(arrayElementCollection);

            // One transmitter instance serves the array and every element, so transfers for any of
            // them go through the same block object. Its SessionInfrastructure is assigned before
            // InitializeMetaData is called.
            ArrayProcessDataItemBlockTransmitter commBlock = new ArrayProcessDataItemBlockTransmitter(); 
            commBlock.SessionInfrastructure = this._sessionInfrastructure;
            commBlock.InitializeMetaData(arrayProcessDataItem);

            arrayProcessDataItem.Transmitter = commBlock;

            // The foreach converts each element explicitly to ParameterBase. Every element created
            // by the parsers below receives the shared transmitter.
            foreach (BasicComponents.BasicDeviceModel.Parameter.ParameterBase arrayElement in arrayElementCollection)
            {
                arrayElement.Transmitter = commBlock;
            }

            return arrayProcessDataItem;
        }
        #endregion

		#region Methods/S

        /// <summary>
        /// Returns a constant true, so every array built here is marked ValueChangeableByDevice.
        /// </summary>
        private static bool GetDynamic()
        {
            return true;
        }

        /// <summary>
        /// Builds the array parameter without elements; ParseArray adds the elements and the
        /// transmitter afterwards. This method relies on _sessionInfrastructure and
        /// _isProcessDataIn having been set by ParseArray. It casts Item to ArrayT without checking
        /// because ParseArray already verified the type.
        /// </summary>
        private ArrayProcessDataItem ParseArrayProcessDataItem(ProcessDataItemT processDataItemT)
        {
            if (processDataItemT == null)
            {
                throw new ArgumentNullException("processDataItemT");
            }

            // The starting value is the IODD's subindexAccessSupported flag. The steps below can
            // only clear it, never set it.
            bool subindexAccessSupported = ((ArrayT)processDataItemT.Item).subindexAccessSupported;

            // Subindex access stays enabled only if the setting
            // "Instantiators.DisableSubindexAccessSupport" exists and parses as false. If the
            // setting is missing, this stays true and the flag is cleared. If the value is
            // "False", TryParse yields false and the IODD flag is kept. If the value is "no", or
            // is not a string (the as cast gives null), TryParse fails and the flag is cleared.
            bool disableSubindexAccessSupport = true;
            if (this._sessionInfrastructure.Settings.AdditionalSettings.Contains("Instantiators.DisableSubindexAccessSupport"))
            {
                if (!Boolean.TryParse(this._sessionInfrastructure.Settings.AdditionalSettings["Instantiators.DisableSubindexAccessSupport"] as String, out disableSubindexAccessSupport))
                {
                    // TryParse sets its out value to false on failure. Resetting it here makes an
                    // unparsable setting disable support rather than enable it.
                    disableSubindexAccessSupport = true;
                }
            }

            if (disableSubindexAccessSupport)
            {
                subindexAccessSupported = false;
            }

            string id = processDataItemT.id;
            // Stays empty when the item has no Name element, so NameKey is never null here.
            string nameKey = String.Empty;
            if (processDataItemT.Name != null)
            {
                nameKey = processDataItemT.Name.textId;
            }

            ushort bitLength = processDataItemT.bitLength;
            // Process data in can only be read and process data out can only be written. The
            // element parsers copy this right to each element through ConvertAccessRights.
            AccessRight accessRight = this._isProcessDataIn ? AccessRight.ReadOnly : AccessRight.WriteOnly;

            ArrayProcessDataItem arrayProcessDataItem = new ArrayProcessDataItem() { SubIndexAccessSupported = subindexAccessSupported };
            arrayProcessDataItem.Id = id;
            arrayProcessDataItem.NameKey = nameKey;
            arrayProcessDataItem.AccessRight = accessRight;
            arrayProcessDataItem.ProcessDataBitLength = bitLength;
            arrayProcessDataItem.ValueChangeableByDevice = GetDynamic();
            // The array starts at bit 0 of its process data, and the element offsets computed by
            // the parsers are relative to this start.
            arrayProcessDataItem.BitOffset = 0;

            return arrayProcessDataItem;
        }

        /// <summary>
        /// Creates amountOfElements boolean elements of one bit each, at offsets 0, 1, 2 and so on.
        /// For example, a count of 3 gives subindices 1 to 3 at bits 0, 1 and 2. Value constraints
        /// come from the BooleanT's SingleValue entries and are applied identically to every
        /// element.
        /// </summary>
        private static IArrayElementCollection ParseBooleanTArrayElements(uint amountOfElements, ArrayProcessDataItem arrayProcessDataItem, DataItemT processDataItemT)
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

            ArrayElementCollection arrayElementCollection = new ArrayElementCollection();

            ushort bitOffset = 0;
            // The loop counter starts at 1 and supplies both the element's subindex and the suffix
            // of its structured id.
            for (int i = 1; i <= amountOfElements; i++)
            {
                // Each element is constructed with the array as its owner, then receives its own
                // value object through ConnectValue.
                BooleanArrayElement booleanArrayElement = new BooleanArrayElement(arrayProcessDataItem);

                BasicComponents.BasicDeviceModel.Parameter.PrimitiveValue<bool> value = new BasicComponents.BasicDeviceModel.Parameter.PrimitiveValue<bool>();
                booleanArrayElement.ConnectValue(value);

                booleanArrayElement.Id = BasicComponents.BasicDeviceModel.Parameter.IdHelper.CreateStructuredId(arrayProcessDataItem.Id, i);

                // The same SingleValue array is read on every pass, so all elements share one set
                // of allowed values.
                BooleanValueT[] booleanValueTCollection = ((BooleanT)(((ArrayT)processDataItemT.Item).Item)).SingleValue;

                // Every element gets the same name key: the full type name of ArrayElement
                // followed by ".StringFormat", rather than a per-element text id.
                booleanArrayElement.NameKey = string.Format("{0}.StringFormat", typeof(ArrayElement).FullName);

                // The array's AccessRight was set from the direction flag in
                // ParseArrayProcessDataItem and is mapped here to the element's AccessRights.
                booleanArrayElement.AccessRights = InstantiationHelper_IODD_1_1.ConvertAccessRights(arrayProcessDataItem.AccessRight);

                booleanArrayElement.SubIndex = ((byte)(i));

                InstantiationHelper_IODD_1_1.SetBoolArrayElementValueConstraints(booleanValueTCollection, booleanArrayElement);

                booleanArrayElement.BitOffset = bitOffset;

                bitOffset++;

                arrayElementCollection.Add(booleanArrayElement);
            }

            return arrayElementCollection;
        }

        /// <summary>
        /// Float32 elements are laid out in fixed 32-bit steps, so a count of 3 gives bits 0, 32
        /// and 64. The Float32T's Items supply the value constraints for every element.
        /// </summary>
        private static IArrayElementCollection ParseFloat32TArrayElements(uint amountOfElements, ArrayProcessDataItem arrayProcessDataItem, DataItemT processDataItemT)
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

            ArrayElementCollection arrayElementCollection = new ArrayElementCollection();

            ushort bitOffset = 0;
            for (int i = 1; i <= amountOfElements; i++)
            {
                FloatArrayElement floatArrayElement = new FloatArrayElement(arrayProcessDataItem);

                BasicComponents.BasicDeviceModel.Parameter.PrimitiveValue<float> value = new BasicComponents.BasicDeviceModel.Parameter.PrimitiveValue<float>();
                floatArrayElement.ConnectValue(value);

                floatArrayElement.Id = BasicComponents.BasicDeviceModel.Parameter.IdHelper.CreateStructuredId(arrayProcessDataItem.Id, i);

                // The Float32T's Items hold the value constraint descriptions, and the same array
                // goes to every element.
                AbstractValueT[] abstractValueTCollection = ((Float32T)(((ArrayT)processDataItemT.Item).Item)).Items;

                floatArrayElement.NameKey = string.Format("{0}.StringFormat", typeof(ArrayElement).FullName);

                floatArrayElement.AccessRights = InstantiationHelper_IODD_1_1.ConvertAccessRights(arrayProcessDataItem.AccessRight);

                floatArrayElement.SubIndex = ((byte)(i));

                InstantiationHelper_IODD_1_1.SetSingleArrayElementValueConstraints(abstractValueTCollection, floatArrayElement);

                floatArrayElement.BitOffset = bitOffset;

                // 32 = size of float
                bitOffset += 32;

                arrayElementCollection.Add(floatArrayElement);
            }

            return arrayElementCollection;
        }

        /// <summary>
        /// Integer elements take their width from the IntegerT's bitLength, so offsets step by that
        /// width. For example, bitLength 16 and a count of 3 give offsets 0, 16 and 32. Constraints
        /// come from the IntegerT's Items.
        /// </summary>
        private static IArrayElementCollection ParseIntegerTArrayElements(uint amountOfElements, ArrayProcessDataItem arrayProcessDataItem, DataItemT processDataItemT)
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

            ArrayElementCollection arrayElementCollection = new ArrayElementCollection();

            ushort bitOffset = 0;
            for (int i = 1; i <= amountOfElements; i++)
            {
                IntegerArrayElement integerArrayElement = new IntegerArrayElement(arrayProcessDataItem);

                BasicComponents.BasicDeviceModel.Parameter.PrimitiveValue<long> value = new BasicComponents.BasicDeviceModel.Parameter.PrimitiveValue<long>();
                integerArrayElement.ConnectValue(value);

                integerArrayElement.Id = BasicComponents.BasicDeviceModel.Parameter.IdHelper.CreateStructuredId(arrayProcessDataItem.Id, i);

                // The width is read from the shared element description on each pass, so all
                // elements get the same BitLength.
                ushort bitLength = ((IntegerT)(((ArrayT)processDataItemT.Item).Item)).bitLength;

                integerArrayElement.BitLength = bitLength;

                AbstractValueT[] abstractValueTCollection = ((IntegerT)(((ArrayT)processDataItemT.Item).Item)).Items;

                integerArrayElement.NameKey = string.Format("{0}.StringFormat", typeof(ArrayElement).FullName);

                integerArrayElement.AccessRights = InstantiationHelper_IODD_1_1.ConvertAccessRights(arrayProcessDataItem.AccessRight);

                integerArrayElement.SubIndex = ((byte)(i));

                InstantiationHelper_IODD_1_1.SetIntegerArrayElementValueConstraints(abstractValueTCollection, integerArrayElement);

                integerArrayElement.BitOffset = bitOffset;

                // The next element starts directly after this one, so elements are packed with no
                // gaps.
                bitOffset += bitLength;

                arrayElementCollection.Add(integerArrayElement);
            }

            return arrayElementCollection;
        }

        /// <summary>
        /// Every octet string element gets the OctetStringT's fixedLength in bytes, and offsets
        /// advance by eight bits per byte. For example, fixedLength 4 and a count of 2 give offsets
        /// 0 and 32. No value constraints are set for these elements.
        /// </summary>
        private static IArrayElementCollection ParseOctetStringTArrayElements(uint amountOfElements, ArrayProcessDataItem arrayProcessDataItem, DataItemT processDataItemT)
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

            // Read once before the loop because every element shares the same fixed length.
            byte bufferSize = ((OctetStringT)(((ArrayT)processDataItemT.Item).Item)).fixedLength;

            ushort bitOffset = 0;
            ArrayElementCollection arrayElementCollection = new ArrayElementCollection();
            for (int i = 1; i <= amountOfElements; i++)
            {
                OctetStringArrayElement octetStringArrayElement = new OctetStringArrayElement(arrayProcessDataItem);

                BasicComponents.BasicDeviceModel.Parameter.PrimitiveBinaryDataValue value = new BasicComponents.BasicDeviceModel.Parameter.PrimitiveBinaryDataValue();
                octetStringArrayElement.ConnectValue(value);

                octetStringArrayElement.Id = BasicComponents.BasicDeviceModel.Parameter.IdHelper.CreateStructuredId(arrayProcessDataItem.Id, i);

                // ArrayT's OctetStringT has no <MaxSizeOctets> tag
                // -> The size is fixed, so there is no Size Property -> must always be BufferSize
                octetStringArrayElement.Length = bufferSize;

                octetStringArrayElement.NameKey = string.Format("{0}.StringFormat", typeof(ArrayElement).FullName);

                octetStringArrayElement.AccessRights = InstantiationHelper_IODD_1_1.ConvertAccessRights(arrayProcessDataItem.AccessRight);

                octetStringArrayElement.SubIndex = ((byte)(i));

                octetStringArrayElement.BitOffset = bitOffset;

                // Converts bytes to bits; the product is computed as int and narrowed back to
                // ushort.
                bitOffset += (ushort)(bufferSize * 8);

                arrayElementCollection.Add(octetStringArrayElement);
            }

            return arrayElementCollection;
        }

        /// <summary>
        /// String elements follow the octet string layout: a fixed byte length per element and
        /// offsets advancing by fixedLength × 8 bits. For example, fixedLength 10 gives offsets 0,
        /// 80 and 160. Each element also gets the encoding named by the StringT.
        /// </summary>
        private static IArrayElementCollection ParseStringTArrayElements(uint amountOfElements, ArrayProcessDataItem arrayProcessDataItem, DataItemT processDataItemT)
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

            byte bufferSize = ((StringT)(((ArrayT)processDataItemT.Item).Item)).fixedLength;

            ArrayElementCollection arrayElementCollection = new ArrayElementCollection();

            ushort bitOffset = 0;
            for (int i = 1; i <= amountOfElements; i++)
            {
                StringArrayElement stringArrayElement = new StringArrayElement(arrayProcessDataItem);

                BasicComponents.BasicDeviceModel.Parameter.PrimitiveStringValue value = new BasicComponents.BasicDeviceModel.Parameter.PrimitiveStringValue();
                stringArrayElement.ConnectValue(value);

                // Unlike the other parsers, this id joins the array id, an underscore and the
                // subindex instead of calling CreateStructuredId. For example, array id "A" with i
                // = 2 gives "A_2".
                stringArrayElement.Id = arrayProcessDataItem.Id + "_" + i;

                // The encoding lookup repeats on every pass but gives the same result for all
                // elements, since it reads the one shared StringT.
                Encoding encoding = InstantiationHelper_IODD_1_1.GetEncoding(((StringT)(((ArrayT)(processDataItemT.Item)).Item)).encoding);
                stringArrayElement.Encoding = encoding;

                // ArrayT's StringT has no <MaxSizeOctets> tag
                // -> The size is fixed, so there is no Size Property -> must always be BufferSize
                stringArrayElement.Length = bufferSize;

                stringArrayElement.NameKey = string.Format("{0}.StringFormat", typeof(ArrayElement).FullName);

                stringArrayElement.AccessRights = InstantiationHelper_IODD_1_1.ConvertAccessRights(arrayProcessDataItem.AccessRight);

                stringArrayElement.SubIndex = ((byte)(i));

                stringArrayElement.BitOffset = bitOffset;

                bitOffset += (ushort)(bufferSize * 8);

                arrayElementCollection.Add(stringArrayElement);
            }

            return arrayElementCollection;
        }

        /// <summary>
        /// Time span elements occupy 64 bits each, so a count of 2 gives offsets 0 and 64. Only the
        /// common fields are set: no value constraints, and nothing from the element description
        /// beyond the count.
        /// </summary>
        private static IArrayElementCollection ParseTimeSpanTArrayElements(uint amountOfElements, ArrayProcessDataItem arrayProcessDataItem, ProcessDataItemT processDataItemT)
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

            ArrayElementCollection arrayElementCollection = new ArrayElementCollection();

            ushort bitOffset = 0;
            for (int i = 1; i <= amountOfElements; i++)
            {
                TimeSpanArrayElement timeSpanArrayElement = new TimeSpanArrayElement(arrayProcessDataItem);

                BasicComponents.BasicDeviceModel.Parameter.PrimitiveValue<BasicComponents.BasicDeviceModel.Datatypes.HighGranularityTimeSpan> value = new BasicComponents.BasicDeviceModel.Parameter.PrimitiveValue<BasicComponents.BasicDeviceModel.Datatypes.HighGranularityTimeSpan>();
                timeSpanArrayElement.ConnectValue(value);

                timeSpanArrayElement.Id = BasicComponents.BasicDeviceModel.Parameter.IdHelper.CreateStructuredId(arrayProcessDataItem.Id, i);

                timeSpanArrayElement.NameKey = string.Format("{0}.StringFormat", typeof(ArrayElement).FullName);

                timeSpanArrayElement.AccessRights = InstantiationHelper_IODD_1_1.ConvertAccessRights(arrayProcessDataItem.AccessRight);

                timeSpanArrayElement.SubIndex = ((byte)(i));

                timeSpanArrayElement.BitOffset = bitOffset;

                // Time is a 64 Bit structure
                bitOffset += 64;

                arrayElementCollection.Add(timeSpanArrayElement);
            }

            return arrayElementCollection;
        }

        /// <summary>
        /// Uses the same layout as the time span parser: 64 bits per element, giving offsets 0, 64
        /// and 128 for a count of 3, with no value constraints.
        /// </summary>
        private static IArrayElementCollection ParseTimeTArrayElements(uint amountOfElements, ArrayProcessDataItem arrayProcessDataItem, ProcessDataItemT processDataItemT)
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

            ArrayElementCollection arrayElementCollection = new ArrayElementCollection();

            ushort bitOffset = 0;
            for (int i = 1; i <= amountOfElements; i++)
            {
                TimeArrayElement timeArrayElement = new TimeArrayElement(arrayProcessDataItem);

                BasicComponents.BasicDeviceModel.Parameter.PrimitiveValue<BasicComponents.BasicDeviceModel.Datatypes.HighGranularityDateTime> value = new BasicComponents.BasicDeviceModel.Parameter.PrimitiveValue<BasicComponents.BasicDeviceModel.Datatypes.HighGranularityDateTime>();
                timeArrayElement.ConnectValue(value);

                timeArrayElement.Id = BasicComponents.BasicDeviceModel.Parameter.IdHelper.CreateStructuredId(arrayProcessDataItem.Id, i);

                timeArrayElement.NameKey = string.Format("{0}.StringFormat", typeof(ArrayElement).FullName);

                timeArrayElement.AccessRights = InstantiationHelper_IODD_1_1.ConvertAccessRights(arrayProcessDataItem.AccessRight);

                timeArrayElement.SubIndex = ((byte)(i));

                timeArrayElement.BitOffset = bitOffset;

                // Time is a 64 Bit structure
                bitOffset += 64;

                arrayElementCollection.Add(timeArrayElement);
            }

            return arrayElementCollection;
        }

        /// <summary>
        /// Unsigned integer elements follow the integer parser: width from the UIntegerT's
        /// bitLength, offsets in steps of that width, and constraints from its Items. For example,
        /// bitLength 8 and a count of 4 give offsets 0, 8, 16 and 24.
        /// </summary>
        private static IArrayElementCollection ParseUIntegerTArrayElements(uint amountOfElements, ArrayProcessDataItem arrayProcessDataItem, DataItemT processDataItemT)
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

            ArrayElementCollection arrayElementCollection = new ArrayElementCollection();

            ushort bitOffset = 0;
            for (int i = 1; i <= amountOfElements; i++)
            {
                UIntegerArrayElement uIntegerArrayElement = new UIntegerArrayElement(arrayProcessDataItem);

                BasicComponents.BasicDeviceModel.Parameter.PrimitiveValue<ulong> value = new BasicComponents.BasicDeviceModel.Parameter.PrimitiveValue<ulong>();
                uIntegerArrayElement.ConnectValue(value);

                uIntegerArrayElement.Id = BasicComponents.BasicDeviceModel.Parameter.IdHelper.CreateStructuredId(arrayProcessDataItem.Id, i);

                // The same bitLength applies to every element, since it is read from the one
                // element description the array shares.
                ushort bitLength = ((UIntegerT)(((ArrayT)processDataItemT.Item).Item)).bitLength;

                uIntegerArrayElement.BitLength = bitLength;

                AbstractValueT[] abstractValueTCollection = ((UIntegerT)(((ArrayT)processDataItemT.Item).Item)).Items;

                uIntegerArrayElement.NameKey = string.Format("{0}.StringFormat", typeof(ArrayElement).FullName);

                uIntegerArrayElement.SubIndex = ((byte)(i));

                uIntegerArrayElement.AccessRights = InstantiationHelper_IODD_1_1.ConvertAccessRights(arrayProcessDataItem.AccessRight);

                InstantiationHelper_IODD_1_1.SetUIntegerArrayElementValueConstraints(abstractValueTCollection, uIntegerArrayElement);

                uIntegerArrayElement.BitOffset = bitOffset;

                // The next element starts directly after this one, so the unsigned elements are
                // packed back to back from bit 0.
                bitOffset += bitLength;

                arrayElementCollection.Add(uIntegerArrayElement);
            }

            return arrayElementCollection;
        }
        #endregion
	}
}
