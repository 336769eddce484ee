/*
 * Turns one IODD 1.1 process data description whose content is a record into a
 * RecordProcessDataItem with typed child items, and wires them for transmission. ParseRecord
 * stores its arguments in two instance fields, builds the parent record, then passes each
 * RecordItemT to ParseRecordItem. ParseRecordItem picks a per-type builder by the item's exact
 * runtime type. Every builder derives keys, subindex, structured id, bit offset and access right
 * in the same way, then attaches a fresh value holder. At the end, one block transmitter is
 * created and assigned to the record and to every child item.
 */
using System;
using System.Globalization;
using DradeNia.DDInterpreter.BusinessLogic.DDManagement.XSDObjectModel_IODD_1_1;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Communication;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter;

using BasicComponents.BasicDeviceModel.Parameter;


namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Factory.Instantiators {

	/// <summary>
	/// Creates <see cref="ProcessDataRecord"/> and all underlying objects from an instance of <see cref="ProcessDataCollectionT"/>.
	/// </summary>
	internal sealed class ProcessDataRecordInstantiator_IODD_1_1 {
		#region Fields
		
		/// <summary>
		/// Set by every ParseRecord call before any builder runs; ParseRecordDataItemT maps true to
		/// ReadOnly and false to ReadWrite for the parent record.
		/// </summary>
		private bool _isProcessDataIn;
		/// <summary>
		/// Replaced on each ParseRecord call; ParseRecordDataItemT reads its settings, and the
		/// transmitter receives the same instance.
		/// </summary>
		private ISessionInfrastructure _sessionInfrastructure;
		
		#endregion Fields
		#region Methods
		
		/// <summary>
		/// Creates <see cref="ProcessDataRecord"/> and all underlying objects from an instance of <see cref="ProcessDataCollectionT"/>.
		/// </summary>
		/// <param name="isProcessDataIn">Determines whether this instance of <see cref="ProcessDataItemT"/> is process data in or out. This value could be directly derived from the "id" attribute of <see cref="ProcessDataCollectionT"/>.</param>
		public RecordProcessDataItem ParseRecord(ProcessDataItemT processDataItemT, bool isProcessDataIn, ISessionInfrastructure sessionInfrastructure) {
			if (processDataItemT == null) {
				throw new ArgumentNullException("processDataItemT");
			}
			// The type match is exact, so a subclass of RecordT is rejected too; a null Item makes
			// GetType throw NullReferenceException before this ArgumentException can be raised.
			if (processDataItemT.Item.GetType() != typeof(RecordT)) {
				throw new ArgumentException("Wrong type passed.", "processDataItemT");
			}
			if (sessionInfrastructure == null) {
				throw new ArgumentNullException("sessionInfrastructure");
			}

			// Both fields must be assigned before ParseRecordDataItemT, which reads the settings
			// and the direction flag from them.
			_sessionInfrastructure = sessionInfrastructure;

			_isProcessDataIn = isProcessDataIn;

			// The parent is built first because every item builder takes it as its owner and
			// derives its Id and default access right from it.
			RecordProcessDataItem processDataRecord = ParseRecordDataItemT(processDataItemT);

			// Items are added in document order; an empty array gives a record with an empty item
			// collection.
			RecordItemT[] recordItems = ((RecordT)processDataItemT.Item).RecordItem;
			RecordItemCollection loadedRecordDataItems = new RecordItemCollection();
			foreach (RecordItemT recordItem in recordItems) {
				IRecordItem parameter = ParseRecordItem(recordItem, processDataRecord);
				loadedRecordDataItems.Add(parameter);
			}

			// Items are attached before the transmitter is created, so InitializeMetaData receives
			// a record that already holds its children.
			processDataRecord.SetRecordItems(loadedRecordDataItems);
			processDataRecord.ProcessDataBitLength = processDataItemT.bitLength;

			// One transmitter instance is shared by the record and all of its items.
			RecordProcessDataItemBlockTransmitter transmitter = new RecordProcessDataItemBlockTransmitter {
				SessionInfrastructure = _sessionInfrastructure
			};
			transmitter.InitializeMetaData(processDataRecord);

			processDataRecord.Transmitter = transmitter;
			// The loop casts each IRecordItem to ParameterBase, so an item type that does not
			// derive from ParameterBase would throw InvalidCastException here.
			foreach (ParameterBase parameter in loadedRecordDataItems) {
				parameter.Transmitter = transmitter;
			}

			return processDataRecord;
		}

		
		/// <summary>
		/// An explicit restriction on the item wins: ro, rw and wo map directly, and any other enum
		/// value falls back to ReadOnly. Without a restriction, the item inherits the parent's
		/// right. For example, an unrestricted item in process data out gets ReadWrite, and one in
		/// process data in gets ReadOnly.
		/// </summary>
		private static AccessRight GetAccessRightRestrictions(RecordItemT recordItemT, RecordProcessDataItem recordProcessDataItem) {
			if (recordItemT.accessRightRestrictionSpecified) {
				switch (recordItemT.accessRightRestriction) {
					case AccessRightsT.ro:
						return AccessRight.ReadOnly;
					case AccessRightsT.rw:
						return AccessRight.ReadWrite;
					case AccessRightsT.wo:
						return AccessRight.WriteOnly;
					default:
						return AccessRight.ReadOnly;
				}
			}

			return recordProcessDataItem.AccessRight;
		}

		private static ushort GetBitOffset(RecordItemT recordItem) {
			return recordItem.bitOffset;
		}

		/// <summary>
		/// Constant true, so the record and every item are marked as changeable by the device.
		/// </summary>
		private static bool GetDynamic() {
			return true;
		}

		/// <summary>
		/// Builds a boolean child. The name and description keys fall back to empty strings when
		/// the element is absent. The id joins the parent id with the subindex. Any single-value
		/// constraints are applied after the value holder is connected.
		/// </summary>
		private BooleanRecordItem ParseBooleanRecordItem(RecordItemT recordItem, RecordProcessDataItem recordProcessDataItem) {
			if (recordItem == null) {
				throw new ArgumentNullException("recordItem");
			}
			if (recordItem.Item.GetType() != typeof(BooleanT)) {
				throw new ArgumentException("Wrong type passed.", "recordItem");
			}

			// An absent Name element leaves the key empty instead of null; the same pattern is
			// used for the description in every builder.
			String nameKey = String.Empty;
			if (recordItem.Name != null) {
				nameKey = recordItem.Name.textId;
			}

			String descriptionKey = String.Empty;
			if (recordItem.Description != null) {
				descriptionKey = recordItem.Description.textId;
			}

			// The bit offset gives the item's position inside the record; it is copied unchanged
			// from the document.
			UInt16 bitOffset = GetBitOffset(recordItem);

			AccessRight accessRightRestriction = GetAccessRightRestrictions(recordItem, recordProcessDataItem);

			BooleanValueT[] valueConstraints = ((BooleanT)recordItem.Item).SingleValue;

			Byte recordItemSubIndex = recordItem.subindex;

			// The byte subindex (0 to 255) is formatted with invariant culture, so subindex 3
			// always yields "3" no matter what the current culture is.
			String recordDataItemSubIndexAsString = Convert.ToString(recordItemSubIndex, CultureInfo.InvariantCulture);
			String id = IdHelper.CreateStructuredId(recordProcessDataItem.Id, recordDataItemSubIndexAsString);

			BooleanRecordItem parameter = new BooleanRecordItem(recordProcessDataItem) {
					NameKey = nameKey,
					DescriptionKey = descriptionKey,
					SubIndex = recordItemSubIndex,
					Id = id,
					AccessRightRestriction = accessRightRestriction,
					ValueChangeableByDevice = GetDynamic(),
					BitOffset = bitOffset
				};

			// Each item gets its own new value holder, so items never share a value object.
			PrimitiveValue<Boolean> primitiveValue = new PrimitiveValue<Boolean>();
			parameter.ConnectValue(primitiveValue);

			InstantiationHelper_IODD_1_1.SetBoolRecordItemValueConstraints(valueConstraints, parameter);
			return parameter;
		}

		/// <summary>
		/// Builds a Float32 child using the same key, id and access-right derivation; the Float32T
		/// Items array carries the value constraints handed to the helper.
		/// </summary>
		private FloatRecordItem ParseFloatRecordItem(RecordItemT recordItem, RecordProcessDataItem recordProcessDataItem) {
			if (recordItem == null) {
				throw new ArgumentNullException("recordItem");
			}
			if (recordItem.Item.GetType() != typeof(Float32T)) {
				throw new ArgumentException("Wrong type passed.", "recordItem");
			}

			String nameKey = String.Empty;
			if (recordItem.Name != null) {
				nameKey = recordItem.Name.textId;
			}

			String descriptionKey = String.Empty;
			if (recordItem.Description != null) {
				descriptionKey = recordItem.Description.textId;
			}

			UInt16 bitOffset = GetBitOffset(recordItem);

			AccessRight accessRightRestriction = GetAccessRightRestrictions(recordItem, recordProcessDataItem);
			// These are the value constraints declared on the Float32 type element; the helper
			// applies them after the value is connected.
			AbstractValueT[] valueConstraints = ((Float32T)recordItem.Item).Items;

			Byte recordItemSubIndex = recordItem.subindex;

			String recordDataItemSubIndexAsString = Convert.ToString(recordItemSubIndex, CultureInfo.InvariantCulture);
			String id = IdHelper.CreateStructuredId(recordProcessDataItem.Id, recordDataItemSubIndexAsString);

			FloatRecordItem parameter = new FloatRecordItem(recordProcessDataItem) {
				 NameKey = nameKey,
				 DescriptionKey = descriptionKey,
				 SubIndex = recordItemSubIndex,
				 Id = id,
				 AccessRightRestriction = accessRightRestriction,
				 ValueChangeableByDevice = GetDynamic(),
				 BitOffset = bitOffset
			};

			PrimitiveValue<Single> primitiveValue = new PrimitiveValue<Single>();
			parameter.ConnectValue(primitiveValue);

			InstantiationHelper_IODD_1_1.SetSingleRecordItemValueConstraints(valueConstraints, parameter);

			return parameter;
		}


		/// <summary>
		/// Builds a signed integer child; it differs from the float builder by copying the type's
		/// bitLength and holding the value as Int64.
		/// </summary>
		private IntegerRecordItem ParseIntegerRecordItem(RecordItemT recordItem, RecordProcessDataItem recordProcessDataItem) {
			if (recordItem == null) {
				throw new ArgumentNullException("recordItem");
			}
			if (recordItem.Item.GetType() != typeof(IntegerT)) {
				throw new ArgumentException("Wrong type passed.", "recordItem");
			}

			// The bitLength is the width declared on the IntegerT element; it is separate from
			// BitOffset, which is the item's position inside the record.
			UInt16 length = ((IntegerT)recordItem.Item).bitLength;
			
			String nameKey = String.Empty;
			if (recordItem.Name != null) {
				nameKey = recordItem.Name.textId;
			}

			String descriptionKey = String.Empty;
			if (recordItem.Description != null) {
				descriptionKey = recordItem.Description.textId;
			}

			UInt16 bitOffset = GetBitOffset(recordItem);

			AccessRight accessRightRestriction = GetAccessRightRestrictions(recordItem, recordProcessDataItem);
			AbstractValueT[] valueConstraints = ((IntegerT)recordItem.Item).Items;

			Byte recordItemSubIndex = recordItem.subindex;

			String recordDataItemSubIndexAsString = Convert.ToString(recordItemSubIndex, CultureInfo.InvariantCulture);
			String id = IdHelper.CreateStructuredId(recordProcessDataItem.Id, recordDataItemSubIndexAsString);

			IntegerRecordItem parameter = new IntegerRecordItem(recordProcessDataItem) {
					BitLength = length,
					DescriptionKey = descriptionKey,
					NameKey = nameKey,
					SubIndex = recordItemSubIndex,
					Id = id,
					AccessRightRestriction = accessRightRestriction,
					ValueChangeableByDevice = GetDynamic(),
					BitOffset = bitOffset
				};

			// The value is held as a 64-bit signed integer whatever bitLength the type declares.
			PrimitiveValue<Int64> primitiveValue = new PrimitiveValue<Int64>();
			parameter.ConnectValue(primitiveValue);

			InstantiationHelper_IODD_1_1.SetIntegerRecordItemValueConstraints(valueConstraints, parameter);
			return parameter;
		}

		/// <summary>
		/// Builds an octet string child; unlike the numeric builders, it applies no value
		/// constraints and holds its content in a binary value holder.
		/// </summary>
		private OctetStringRecordItem ParseOctetStringRecordItem(RecordItemT recordItem, RecordProcessDataItem recordProcessDataItem) {
			if (recordItem == null) {
				throw new ArgumentNullException("recordItem");
			}
			if (recordItem.Item.GetType() != typeof(OctetStringT)) {
				throw new ArgumentException("Wrong type passed.", "recordItem");
			}

			String nameKey = String.Empty;
			if (recordItem.Name != null) {
				nameKey = recordItem.Name.textId;
			}

			String descriptionKey = String.Empty;
			if (recordItem.Description != null) {
				descriptionKey = recordItem.Description.textId;
			}

			AccessRight accessRightRestriction = GetAccessRightRestrictions(recordItem, recordProcessDataItem);

			Byte recordItemSubIndex = recordItem.subindex;

			String recordDataItemSubIndexAsString = Convert.ToString(recordItemSubIndex, CultureInfo.InvariantCulture);
			String id = IdHelper.CreateStructuredId(recordProcessDataItem.Id, recordDataItemSubIndexAsString);

			// The fixedLength is a byte, so a declared length can be at most 255.
			Byte length = ((OctetStringT)recordItem.Item).fixedLength;

			UInt16 bitOffset = GetBitOffset(recordItem);

			OctetStringRecordItem parameter = new OctetStringRecordItem(recordProcessDataItem) {
				NameKey = nameKey,
				DescriptionKey = descriptionKey,
				SubIndex = recordItemSubIndex,
				Id = id,
				AccessRightRestriction = accessRightRestriction,
				ValueChangeableByDevice = GetDynamic(),
				BitOffset = bitOffset,
				Length = length
			};
			
			PrimitiveBinaryDataValue primitiveValue = new PrimitiveBinaryDataValue();
			parameter.ConnectValue(primitiveValue);

			return parameter;
		}


		/// <summary>
		/// Builds the parent record from the process data element and the record type. It reads
		/// _sessionInfrastructure and _isProcessDataIn, so it must run after ParseRecord has set
		/// them.
		/// </summary>
		private RecordProcessDataItem ParseRecordDataItemT(ProcessDataItemT processDataItemT) {
			if (processDataItemT == null) {
				throw new ArgumentNullException("processDataItemT");
			}

			// This is the document's claim; the setting check below can force it to false.
			Boolean subindexAccessSupported = ((RecordT)processDataItemT.Item).subindexAccessSupported;

			// The flag starts as true, so subindex access is suppressed unless a setting turns it
			// off. If the key is absent, TryParse never runs and the flag stays true. A value of
			// "False" parses to false and keeps the document's value. A value such as "yes", or a
			// value that is not a string, fails TryParse and resets the flag to true.
			Boolean disableSubindexAccess = true;
			if (this._sessionInfrastructure.Settings.AdditionalSettings.Contains("Instantiators.DisableSubindexAccessSupport") &&
			    (!Boolean.TryParse(this._sessionInfrastructure.Settings.AdditionalSettings["Instantiators.DisableSubindexAccessSupport"] as String, out disableSubindexAccess))) {
				disableSubindexAccess = true;
			}
			if (disableSubindexAccess) {
				subindexAccessSupported = false;
			}

			String id = processDataItemT.id;

			String name = String.Empty;
			if (processDataItemT.Name != null) {
				name = processDataItemT.Name.textId;
			}

			UInt16 bitLength = processDataItemT.bitLength;

			// The direction decides the parent's right; items without their own restriction
			// inherit it through GetAccessRightRestrictions.
			AccessRight accessRight = _isProcessDataIn ? AccessRight.ReadOnly : AccessRight.ReadWrite;

			// ProcessDataBitLength comes from the process data element, while BitLength comes from
			// the nested RecordT; the two are read from different elements.
			RecordProcessDataItem processDataRecord = new RecordProcessDataItem {
				Id = id,
				NameKey = name,
				SubIndexAccessSupported = subindexAccessSupported,
				AccessRight = accessRight,
				ProcessDataBitLength = bitLength,
				BitLength = ((RecordT)processDataItemT.Item).bitLength,
				ValueChangeableByDevice = GetDynamic()
			};

			return processDataRecord;
		}

		/// <summary>
		/// Dispatches on the exact runtime type of the item's content, so a subclass of a listed
		/// type does not match any branch. Any unlisted type throws InstantiatorException with the
		/// offending item. Each builder checks the type again itself.
		/// </summary>
		private IRecordItem ParseRecordItem(RecordItemT recordItem, RecordProcessDataItem recordProcessDataItem) {
			Type itemType = recordItem.Item.GetType();
			if (itemType == typeof(UIntegerT)) {
				return ParseUIntegerRecordItem(recordItem, recordProcessDataItem);
			} else if (itemType == typeof(IntegerT)) {
				return ParseIntegerRecordItem(recordItem, recordProcessDataItem);
			} else if (itemType == typeof(Float32T)) {
				return ParseFloatRecordItem(recordItem, recordProcessDataItem);
			} else if (itemType == typeof(BooleanT)) {
				return ParseBooleanRecordItem(recordItem, recordProcessDataItem);
			} else if (itemType == typeof(TimeT)) {
				return ParseTimeRecordItem(recordItem, recordProcessDataItem);
			} else if (itemType == typeof(TimeSpanT)) {
				return ParseTimeSpanRecordItem(recordItem, recordProcessDataItem);
			} else if (itemType == typeof(StringT)) {
				return ParseStringRecordItem(recordItem, recordProcessDataItem);
			} else if (itemType == typeof(OctetStringT)) {
				return ParseOctetStringRecordItem(recordItem, recordProcessDataItem);
			} else {
				throw new InstantiatorException(recordItem);
			}
		}

		/// <summary>
		/// Builds a string child. The document's character encoding is mapped through the helper,
		/// and fixedLength is stored as the byte length.
		/// </summary>
		private StringRecordItem ParseStringRecordItem(RecordItemT recordItem, RecordProcessDataItem recordProcessDataItem) {
			if (recordItem == null) {
				throw new ArgumentNullException("recordItem");
			}
			if (recordItem.Item.GetType() != typeof(StringT)) {
				throw new ArgumentException("Wrong type passed.", "recordItem");
			}

			String nameKey = String.Empty;
			if (recordItem.Name != null) {
				nameKey = recordItem.Name.textId;
			}

			String descriptionKey = String.Empty;
			if (recordItem.Description != null) {
				descriptionKey = recordItem.Description.textId;
			}

			AccessRight accessRightRestriction = GetAccessRightRestrictions(recordItem, recordProcessDataItem);


			Byte recordItemSubIndex = recordItem.subindex;

			String recordDataItemSubIndexAsString = Convert.ToString(recordItemSubIndex, CultureInfo.InvariantCulture);
			String id = IdHelper.CreateStructuredId(recordProcessDataItem.Id, recordDataItemSubIndexAsString);

			// The encoding is read here and converted only when the parameter is initialised,
			// using InstantiationHelper_IODD_1_1.GetEncoding.
			CharacterEncodingT characterEncoding = ((StringT)recordItem.Item).encoding;

			Byte length = ((StringT)recordItem.Item).fixedLength;

			UInt16 bitOffset = GetBitOffset(recordItem);

			StringRecordItem parameter = new StringRecordItem(recordProcessDataItem) {
				NameKey = nameKey,
				DescriptionKey = descriptionKey,
				SubIndex = recordItemSubIndex,
				Id = id,
				AccessRightRestriction = accessRightRestriction,
				ValueChangeableByDevice = GetDynamic(),
				BitOffset = bitOffset,
				Encoding = InstantiationHelper_IODD_1_1.GetEncoding(characterEncoding),
				Length = length
			};


			PrimitiveStringValue value = new PrimitiveStringValue();
			parameter.ConnectValue(value);

			return parameter;
		}

		/// <summary>
		/// Builds a time child whose value is held as a HighGranularityDateTime; this builder
		/// applies no value constraints.
		/// </summary>
		private TimeRecordItem ParseTimeRecordItem(RecordItemT recordItem, RecordProcessDataItem recordProcessDataItem) {
			if (recordItem == null) {
				throw new ArgumentNullException("recordItem");
			}
			if (recordItem.Item.GetType() != typeof(TimeT)) {
				throw new ArgumentException("Wrong type passed.", "recordItem");
			}

			String nameKey = String.Empty;
			if (recordItem.Name != null) {
				nameKey = recordItem.Name.textId;
			}

			String descriptionKey = String.Empty;
			if (recordItem.Description != null) {
				descriptionKey = recordItem.Description.textId;
			}


			UInt16 bitOffset = GetBitOffset(recordItem);
			AccessRight accessRightRestriction = GetAccessRightRestrictions(recordItem, recordProcessDataItem);

			Byte recordItemSubIndex = recordItem.subindex;

			String recordDataItemSubIndexAsString = Convert.ToString(recordItemSubIndex, CultureInfo.InvariantCulture);
			String id = IdHelper.CreateStructuredId(recordProcessDataItem.Id, recordDataItemSubIndexAsString);

			TimeRecordItem parameter = new TimeRecordItem(recordProcessDataItem) {
				NameKey = nameKey,
				DescriptionKey = descriptionKey,
				SubIndex = recordItemSubIndex,
				Id = id,
				AccessRightRestriction = accessRightRestriction,
				ValueChangeableByDevice = GetDynamic(),
				BitOffset = bitOffset
			};

			PrimitiveValue<BasicComponents.BasicDeviceModel.Datatypes.HighGranularityDateTime> primitiveValue = new PrimitiveValue<BasicComponents.BasicDeviceModel.Datatypes.HighGranularityDateTime>();
			parameter.ConnectValue(primitiveValue);

			return parameter;
		}

		/// <summary>
		/// Builds a time span child whose value is held as a HighGranularityTimeSpan; this builder
		/// applies no value constraints.
		/// </summary>
		private TimeSpanRecordItem ParseTimeSpanRecordItem(RecordItemT recordItem, RecordProcessDataItem recordProcessDataItem) {
			if (recordItem == null) {
				throw new ArgumentNullException("recordItem");
			}
			if (recordItem.Item.GetType() != typeof(TimeSpanT)) {
				throw new ArgumentException("Wrong type passed.", "recordItem");
			}

			String nameKey = String.Empty;
			if (recordItem.Name != null) {
				nameKey = recordItem.Name.textId;
			}

			String descriptionKey = String.Empty;
			if (recordItem.Description != null) {
				descriptionKey = recordItem.Description.textId;
			}

			UInt16 bitOffset = GetBitOffset(recordItem);

			AccessRight accessRightRestriction = GetAccessRightRestrictions(recordItem, recordProcessDataItem);

			Byte recordItemSubIndex = recordItem.subindex;

			String recordDataItemSubIndexAsString = Convert.ToString(recordItemSubIndex, CultureInfo.InvariantCulture);
			String id = IdHelper.CreateStructuredId(recordProcessDataItem.Id, recordDataItemSubIndexAsString);

			TimeSpanRecordItem parameter = new TimeSpanRecordItem(recordProcessDataItem) {
				NameKey = nameKey,
				DescriptionKey = descriptionKey,
				SubIndex = recordItemSubIndex,
				Id = id,
				AccessRightRestriction = accessRightRestriction,
				ValueChangeableByDevice = GetDynamic(),
				BitOffset = bitOffset
			};

			PrimitiveValue<BasicComponents.BasicDeviceModel.Datatypes.HighGranularityTimeSpan> primitiveValue = new PrimitiveValue<BasicComponents.BasicDeviceModel.Datatypes.HighGranularityTimeSpan>();
			parameter.ConnectValue(primitiveValue);

			return parameter;
		}

		/// <summary>
		/// Builds an unsigned integer child. It mirrors the signed builder but holds the value as
		/// UInt64 and uses the unsigned constraint helper.
		/// </summary>
		private UIntegerRecordItem ParseUIntegerRecordItem(RecordItemT recordItem, RecordProcessDataItem recordProcessDataItem) {
			if (recordItem == null) {
				throw new ArgumentNullException("recordItem");
			}
			if (recordItem.Item.GetType() != typeof(UIntegerT)) {
				throw new ArgumentException("Wrong type passed.", "recordItem");
			}

			// The width comes from the UIntegerT element's bitLength; the value holder is always
			// 64 bits wide.
			UInt16 length = ((UIntegerT)recordItem.Item).bitLength;
			
			String nameKey = String.Empty;
			if (recordItem.Name != null) {
				nameKey = recordItem.Name.textId;
			}

			String descriptionKey = String.Empty;
			if (recordItem.Description != null) {
				descriptionKey = recordItem.Description.textId;
			}

			UInt16 bitOffset = GetBitOffset(recordItem);

			AccessRight accessRightRestriction = GetAccessRightRestrictions(recordItem, recordProcessDataItem);
			AbstractValueT[] valueConstraints = ((UIntegerT)recordItem.Item).Items;

			Byte recordItemSubIndex = recordItem.subindex;

			String recordDataItemSubIndexAsString = Convert.ToString(recordItemSubIndex, CultureInfo.InvariantCulture);
			String id = IdHelper.CreateStructuredId(recordProcessDataItem.Id, recordDataItemSubIndexAsString);

			UIntegerRecordItem parameter = new UIntegerRecordItem(recordProcessDataItem) {
					BitLength = length,
					DescriptionKey = descriptionKey,
					NameKey = nameKey,
					SubIndex = recordItemSubIndex,
					Id = id,
					AccessRightRestriction = accessRightRestriction,
					ValueChangeableByDevice = GetDynamic(),
					BitOffset = bitOffset
				};

			PrimitiveValue<UInt64> primitiveValue = new PrimitiveValue<UInt64>();
			parameter.ConnectValue(primitiveValue);

			// The constraints come from the UIntegerT Items array and are applied only after the
			// value holder is connected.
			InstantiationHelper_IODD_1_1.SetUIntegerRecordItemValueConstraints(valueConstraints, parameter);
			return parameter;
		}

		#endregion Methods
		
	}
}
