using System;
using System.Collections.Generic;
using DradeNia.DDInterpreter.BusinessLogic.DDManagement.XSDObjectModel_IODD_1_0_1;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Presentation;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Factory.Instantiators
{
	/// <summary>
	/// Represents a device function instantiator.
	/// </summary>
	internal sealed class DeviceFunctionInstantiator_IODD_1_0_1
	{
		private readonly VariableArrayInstantiator_IODD_1_0_1 _arrayInstantiator;
		private readonly EventInfoCollectionInstantiator_IODD_1_0_1 _eventInfoCollectionInstantiator;
		private readonly MenuInstantiator_IODD_1_0_1 _menuInstantiator;
		private readonly ProcessDataInfoMenuInstantiator_IODD_1_0_1 _processDataInfoMenuInstantiator;
		private readonly ProcessDataItemInstantiator_IODD_1_0_1 _processDataItemInstantiator;
		private readonly ProcessDataMenuInstantiator_IODD_1_0_1 _processDataMenuInstantiator;
		private readonly VariableRecordInstantiator_IODD_1_0_1 _recordInstantiator;
		private readonly ISessionInfrastructure _sessionInfrastructure;
		private readonly VariableInstantiator_IODD_1_0_1 _variableInstantiator;

		/// <summary>
		/// Initializes a new instance of the <see cref="DeviceFunctionInstantiator_IODD_1_0_1"/> class.
		/// </summary>
		/// <param name="sessionInfrastructure">The session information structure.</param>
		public DeviceFunctionInstantiator_IODD_1_0_1(ISessionInfrastructure sessionInfrastructure)
		{
			VariableInstantiator_IODD_1_0_1 variableInstantiator = new VariableInstantiator_IODD_1_0_1(sessionInfrastructure);
			VariableRecordInstantiator_IODD_1_0_1 recordInstantiator = new VariableRecordInstantiator_IODD_1_0_1(sessionInfrastructure);
			VariableArrayInstantiator_IODD_1_0_1 arrayInstantiator = new VariableArrayInstantiator_IODD_1_0_1();
			ProcessDataItemInstantiator_IODD_1_0_1 processDataItemInstantiator = new ProcessDataItemInstantiator_IODD_1_0_1();
			MenuInstantiator_IODD_1_0_1 menuInstantiator = new MenuInstantiator_IODD_1_0_1(sessionInfrastructure);
			ProcessDataMenuInstantiator_IODD_1_0_1 processDataMenuInstantiator = new ProcessDataMenuInstantiator_IODD_1_0_1(sessionInfrastructure);
			ProcessDataInfoMenuInstantiator_IODD_1_0_1 processDataInfoMenuInstantiator = new ProcessDataInfoMenuInstantiator_IODD_1_0_1(sessionInfrastructure);
			EventInfoCollectionInstantiator_IODD_1_0_1 eventInfoCollectionInstantiator = new EventInfoCollectionInstantiator_IODD_1_0_1(sessionInfrastructure);

			_sessionInfrastructure = sessionInfrastructure;
			_variableInstantiator = variableInstantiator;
			_recordInstantiator = recordInstantiator;
			_arrayInstantiator = arrayInstantiator;
			_processDataItemInstantiator = processDataItemInstantiator;
			_menuInstantiator = menuInstantiator;
			_processDataMenuInstantiator = processDataMenuInstantiator;
			_processDataInfoMenuInstantiator = processDataInfoMenuInstantiator;
			_eventInfoCollectionInstantiator = eventInfoCollectionInstantiator;
		}

		/// <summary>
		/// Instantiates from the specified device to instantiate.
		/// </summary>
		/// <param name="deviceToInstantiate">The device to instantiate.</param>
		/// <param name="standardDefinitions">The standard definitions.</param>
		/// <returns>The instantiated device function.</returns>
		/// <remarks>Instantiates the DeviceFunction by calling InstantiateVariables and then registers its combined scope for persistence.</remarks>
		internal DeviceFunction Instantiate(IODevice deviceToInstantiate, IODDStandardDefinitionsT standardDefinitions)
		{
			DeviceFunction retVal = this.InstantiateVariables(deviceToInstantiate, standardDefinitions);

			//Register CombinedScope to AutoPersistence manager
			retVal.RegisterCombinedScopeForPersistence();
			return retVal;
		}

		/// <summary>
		/// Assigns the single values and ranges to the specified data types.
		/// </summary>
		/// <param name="values">The values.</param>
		/// <param name="dataType">Type of the data.</param>
		private static void AssignSingleValuesAndRanges(List<AbstractValueT> values, object dataType)
		{
			Type dataTypeType = dataType.GetType();

			if (dataTypeType == typeof(BooleanT))
			{
				List<BooleanValueT> newValues = new List<BooleanValueT>();
				foreach (AbstractValueT valueOrRef in values)
				{
					// A single-value reference holds its value as text and is converted to a
					// boolean. Plain values are copied into new BooleanValueT objects so each has
					// its own Name and value.
					StdDataItemRefTSingleValue singleValueRef = valueOrRef as StdDataItemRefTSingleValue;
					if (singleValueRef != null)
					{
						Boolean tmp = InstantiationHelper_IODD_1_1.GetBooleanValue(singleValueRef.value);
						BooleanValueT tmpValue = new BooleanValueT();
						tmpValue.Name = singleValueRef.Name;
						tmpValue.value = tmp;
						newValues.Add(tmpValue);
					}
					else if (valueOrRef is StdDataItemRefTValueRange)
					{
						// A boolean type cannot hold a range, so any range reference stops
						// instantiation.
						throw new NotSupportedException("A StdDataItemRefTValueRange is not supported for BooleanValueT.");
					}
					else
					{
						BooleanValueT tmpValue = new BooleanValueT();
						tmpValue.Name = valueOrRef.Name;
						// Any other entry is assumed to be a BooleanValueT. A different value type
						// throws InvalidCastException.
						tmpValue.value = ((BooleanValueT)valueOrRef).value;
						newValues.Add(tmpValue);
					}
				}
				((BooleanT)dataType).SingleValue = newValues.ToArray();
			}
			else if (dataTypeType == typeof(UIntegerT))
			{
				((UIntegerT)dataType).Items = values.ToArray();
			}
			else if (dataTypeType == typeof(IntegerT))
			{
				((IntegerT)dataType).Items = values.ToArray();
			}
			else if (dataTypeType == typeof(Float32T))
			{
				((Float32T)dataType).Items = values.ToArray();
			}
			else
			{
				// Any data type other than Boolean, UInteger, Integer or Float32 is rejected. This
				// includes strings, even when they have value restrictions.
				throw new NotSupportedException("Unsupported data type found: " + dataTypeType.Name);
			}
		}

		/// <summary>
		/// Creates the given processDataCollectionT from the device.
		/// </summary>
		/// <param name="deviceToInstantiate">The device to instantiate.</param>
		/// <returns>The created process data collection.</returns>
		private ProcessDataCollection CreateProcessDataCollection(IODevice deviceToInstantiate)
		{
			ProcessDataCollection processDataCollection = new ProcessDataCollection();

			foreach (ProcessDataT processData in deviceToInstantiate.ProfileBody.DeviceFunction.ProcessDataCollection.ProcessData)
			{
				//Read the process data's id.
				string id = processData.id;

				ProcessData processDataT = new ProcessData { Id = id };

				IProcessDataItem input = null;
				IProcessDataItem output = null;

				if (processData.ProcessDataIn != null)
				{
					// The boolean marks direction: true for the input item, false for the output
					// item. An entry without in or out keeps null for that side.
					input = this._processDataItemInstantiator.ParseProcessData(processData.ProcessDataIn, true, this._sessionInfrastructure);
				}
				if (processData.ProcessDataOut != null)
				{
					output = this._processDataItemInstantiator.ParseProcessData(processData.ProcessDataOut, false, this._sessionInfrastructure);
				}
				processDataT.InputProcessData = input;
				processDataT.OutputProcessData = output;
				// Ids must be unique across ProcessData entries because they become collection
				// keys.
				processDataCollection.Add(processDataT.Id, processDataT);
			}
			return processDataCollection;
		}

		/// <summary>
		/// Creates the process data item condition updater.
		/// </summary>
		/// <param name="processDataCollectionT">The process data collection T.</param>
		/// <param name="processDataCollection">The process data collection.</param>
		/// <param name="valueType">Type of the value.</param>
		/// <returns>The created process data item condition updater.</returns>
		private static BasicComponents.BasicDeviceModel.Parameter.UpdaterBase CreateProcessDataItemConditionUpdater(ProcessDataCollectionT processDataCollectionT, ref ProcessDataCollection processDataCollection, IType valueType)
		{
			if (valueType == null)
			{
				throw new ArgumentNullException("valueType");
			}

			ProcessDataItemConditionUpdaterBase processUpdater = null;
			if (valueType.Datatype == DataType.UInteger)
			{
				processUpdater = new UIntegerTypeProcessDataItemConditionUpdater();
			}
			else if (valueType.Datatype == DataType.Integer)
			{
				processUpdater = new IntegerTypeProcessDataItemConditionUpdater();
			}
			else if (valueType.Datatype == DataType.Bool)
			{
				processUpdater = new BooleanTypeProcessDataItemConditionUpdater();
			}
			else
			{
				throw new InstantiatorException("Reference to process data updater was not a UInteger, Integer or Boolean.");
			}

			foreach (var dataT in processDataCollectionT.ProcessData)
			{
				string singleId = dataT.id;
				// Each entry must carry a Condition. A missing one throws NullReferenceException,
				// because only the first entry was checked before this method was called.
				byte conditionValue = dataT.Condition.value;

				// Looks up by the id used as the key in CreateProcessDataCollection, so ids must
				// match one to one. Duplicate ids would already have failed on Add there.
				IProcessData processData = processDataCollection[singleId];

				//According to the existing model, we need to add a dependent condition value here
				processUpdater.AddUpdateCondition(conditionValue, (ProcessData)processData);
			}
			return processUpdater;
		}

		/// <summary>
		/// Creates the process data updater.
		/// </summary>
		/// <param name="processDataCollectionT">The process data collection T.</param>
		/// <param name="variableCollection">The variable collection.</param>
		/// <param name="processDataCollection">The process data collection.</param>
		/// <returns>The created process data updater.</returns>
		private static ISimpleType CreateProcessDataUpdater(ProcessDataCollectionT processDataCollectionT, ref VariableCollection variableCollection, ref ProcessDataCollection processDataCollection)
		{
			ISimpleType processDataUpdater = null;
			// Only the first process data entry's Condition is checked. If it is null, no updater
			// is built and the method returns null, even when later entries carry conditions.
			if ((processDataCollectionT != null) && (processDataCollectionT.ProcessData[0].Condition != null))
			{
				string variableId = processDataCollectionT.ProcessData[0].Condition.variableId;

				IVariable variable = variableCollection[variableId];

				if (processDataCollectionT.ProcessData[0].Condition.subindexSpecified)
				{
					byte subIndex = processDataCollectionT.ProcessData[0].Condition.subindex;
					// Any variable that is not exactly an ArrayVariable is cast to RecordVariable,
					// so a subindex condition on a simple variable fails with an
					// InvalidCastException.
					if (variable.GetType() == typeof(ArrayVariable))
					{
						foreach (IArrayElement element in ((ArrayVariable)variable).ArrayElements)
						{
							if (element.SubIndex == subIndex)
							{
								try
								{
									var processUpdater = CreateProcessDataItemConditionUpdater(processDataCollectionT, ref processDataCollection, element.Type);
									((BasicComponents.BasicDeviceModel.Parameter.PrimitiveParameter)element).AddUpdater(processUpdater);
									// If no array element or record item matches the subindex,
									// processDataUpdater stays null and no updater is attached.
									processDataUpdater = (ISimpleType)element;
									break;
								}
								catch (Exception ex)
								{
									throw new InstantiatorException("Reference to process data updater was not a UInteger.", ex);
								}
							}
						}
					}
					else
					{
						foreach (IRecordItem element in ((RecordVariable)variable).RecordItems)
						{
							if (element.SubIndex == subIndex)
							{
								try
								{
									var processUpdater = CreateProcessDataItemConditionUpdater(processDataCollectionT, ref processDataCollection, element.Type);
									((BasicComponents.BasicDeviceModel.Parameter.PrimitiveParameter)element).AddUpdater(processUpdater);
									processDataUpdater = (ISimpleType)element;
									break;
								}
								catch (Exception ex)
								{
									throw new InstantiatorException("Reference to process data updater was not a UInteger.", ex);
								}
							}
						}
					}
				}
				else
				{
					var processUpdater = CreateProcessDataItemConditionUpdater(processDataCollectionT, ref processDataCollection, variable.Type);
					((BasicComponents.BasicDeviceModel.Parameter.PrimitiveParameter)variable).AddUpdater(processUpdater);
					processDataUpdater = (ISimpleType)variable;
				}
			}
			return processDataUpdater;
		}

		/// <summary>
		/// Creates the variable collection for the device.
		/// </summary>
		/// <param name="deviceToInstantiate">The device to instantiate.</param>
		/// <param name="standardDefinitions">The standard definitions.</param>
		/// <returns>The created variable collection.</returns>
		private DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter.VariableCollection CreateVariableCollection(IODevice deviceToInstantiate, IODDStandardDefinitionsT standardDefinitions)
		{
			if (deviceToInstantiate == null)
			{
				throw new ArgumentNullException("deviceToInstantiate");
			}
			if (standardDefinitions == null)
			{
				throw new ArgumentNullException("standardDefinitions");
			}

			DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter.VariableCollection deviceVariableCollection = new DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter.VariableCollection();

			StdVariableRefT[] stdVariableRefs = deviceToInstantiate.ProfileBody.DeviceFunction.VariableCollection.StdVariableRef;
			if (stdVariableRefs != null)
			{
				foreach (StdVariableRefT standardVariableRef in stdVariableRefs)
				{
					for (int j = 0; j < standardDefinitions.VariableCollection.Variable.Length; j++)
					{
						IODDStandardVariableT stdeDefVariable = standardDefinitions.VariableCollection.Variable[j];
						// The inner loop does not stop at the first match, so every standard
						// variable whose id matches the reference is parsed and added to the
						// collection.
						if (standardVariableRef.id != stdeDefVariable.id)
						{
							continue;
						}
						// Writes the reference's default value into the shared
						// standard-definitions object itself, so the same standardDefinitions
						// instance carries these overrides into every later use.
						stdeDefVariable.defaultValue = standardVariableRef.defaultValue;
						if (standardVariableRef.fixedLengthRestrictionSpecified)
						{
							// A fixed length can only be applied to string and octet string types.
							Type itemType = stdeDefVariable.Item.GetType();
							if (itemType == typeof(StringT))
							{
								((StringT)stdeDefVariable.Item).fixedLength = standardVariableRef.fixedLengthRestriction;
							}
							else if (itemType == typeof(OctetStringT))
							{
								((OctetStringT)stdeDefVariable.Item).fixedLength = standardVariableRef.fixedLengthRestriction;
							}
							else
							{
								throw new InstantiatorException("Fixed length for datatype found which is not StringT or OctetStringT. Not implemented.");
							}
						}

						if (standardVariableRef.Items != null)
						{
							//Here we see overriding of ValueTypes(DataItems) from ref and set it to Std-Variables
							List<AbstractValueT> valuesFromReferencies = ReadDefinedSingleValuesOrRanges(standardVariableRef.Items, stdeDefVariable.Item);
							// Value restrictions are read for every reference but assigned only to
							// simple types. For complex items they are silently dropped.
							if (InstantiationHelper_IODD_1_0_1.IsSimpleVariableType(stdeDefVariable))
							{
								AssignSingleValuesAndRanges(valuesFromReferencies, stdeDefVariable.Item);
							}
						}

						if (standardVariableRef.StdRecordItemRef != null)
						{
							// Record item restrictions are applied before parsing, so the parsed
							// record sees the overridden values.
							HandleStdRecordItemRef(stdeDefVariable, standardVariableRef);
						}
						ParseVariableIntoCollection(stdeDefVariable, deviceVariableCollection);
					}
				}
			}
			// The direct parameter is added after the standard variables and before the device's
			// own variables. Any id clash then fails on Add in whichever comes later.
			AbstractVariableT stdDirectParameter = deviceToInstantiate.ProfileBody.DeviceFunction.VariableCollection.StdDirectParameterRef;
			if (stdDirectParameter != null)
			{
				//Here we have to handle StdDirectParameterRef special
				//Im the spec the index-attribute is required for StdDirectParameterRef-Tags. Because that some
				//IODDs do not declare the index, we add it here manually.
				VariableT directParameter = new VariableT();
				directParameter.id = stdDirectParameter.id;
				directParameter.Item = stdDirectParameter.Item;
				directParameter.RecordItemInfo = stdDirectParameter.RecordItemInfo;
				directParameter.Name = stdDirectParameter.Name;
				directParameter.Description = stdDirectParameter.Description;
				directParameter.accessRights = stdDirectParameter.accessRights;
				directParameter.defaultValue = stdDirectParameter.defaultValue;
				directParameter.dynamic = stdDirectParameter.dynamic;
				// The index is always forced to 1 here, whatever the source element carried,
				// because some description files leave it out although it is required.
				directParameter.index = 1; //As described above

				ParseVariableIntoCollection(directParameter, deviceVariableCollection);
			}

			VariableT[] variables = deviceToInstantiate.ProfileBody.DeviceFunction.VariableCollection.Variable;
			if (variables != null)
			{
				foreach (VariableT variableToParse in variables)
				{
					ParseVariableIntoCollection(variableToParse, deviceVariableCollection);
				}
			}

			return deviceVariableCollection;
		}

		/// <summary>
		/// Handles the StdRecordItemRef-Elements of the current variable-reference
		/// </summary>
		/// <param name="variable"></param>
		/// <param name="stdVariableRef"></param>
		private static void HandleStdRecordItemRef(IODDStandardVariableT variable, StdVariableRefT stdVariableRef)
		{
			// A reference to record items is valid only when the standard variable is a record.
			RecordT recordT = variable.Item as RecordT;
			if (recordT == null)
			{
				throw new NotSupportedException("StdRecordItemRef is only supported for record variables.");
			}

			//One RecordItem can reference 0..n StdRecordItemRef-Elements
			//E. g.: For the Marker_Take_Over_Recipe_Number the StdVariableRef element
			//       references to RecordItem with subindex 4 and one to the subindex 5.
			foreach (StdVariableRefTStdRecordItemRef stdRecordItemRef in stdVariableRef.StdRecordItemRef)
			{
				RecordItemT recordItem = null;
				// The first record item whose subindex matches is used.
				foreach (RecordItemT recordItems in recordT.RecordItem)
				{
					if (recordItems.subindex == stdRecordItemRef.subindex)
					{
						recordItem = recordItems;
						break;
					}
				}

				if (recordItem == null)
				{
					// The placeholders are ordered so the message reads subindex, then id {2},
					// then index {1}.
					throw new InstantiatorException(string.Format("Couldn't find RecordItem with the subindex: {0} in standard variable with the id {2} and index {1}", stdRecordItemRef.subindex, variable.index, variable.id));
				}

				//Now we have the referenced RecordItem. Now we can assign the Single-Values and Ranges to the referenced DataItem
				if (stdRecordItemRef.Items != null)
				{
					// Ranges and single values are resolved against the record item's own data
					// type, not the whole record.
					List<AbstractValueT> values = ReadDefinedSingleValuesOrRanges(stdRecordItemRef.Items, recordItem.Item);
					AssignSingleValuesAndRanges(values, recordItem.Item);
				}
			}
		}

		/// <summary>
		/// Instantiates the variables.
		/// </summary>
		/// <param name="deviceToInstantiate">The device to instantiate.</param>
		/// <param name="standardDefinitions">The standard definitions.</param>
		/// <returns>The instantiated device function.</returns>
		private DeviceFunction InstantiateVariables(IODevice deviceToInstantiate, IODDStandardDefinitionsT standardDefinitions)
		{
			if (deviceToInstantiate == null)
			{
				throw new ArgumentNullException("deviceToInstantiate");
			}
			if (standardDefinitions == null)
			{
				throw new ArgumentNullException("standardDefinitions");
			}

			DeviceFunction deviceFunction = new DeviceFunction(_sessionInfrastructure);
			// The scope must exist before the collections are set on it. Instantiate registers it
			// for persistence only after everything is filled.
			DeviceFunctionScope combinedScope = deviceFunction.CreateCombinedScope(); //We now need to create a new CombinedScope manually because we don't use the constructor-injection anymore.

			DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter.VariableCollection variableCollection = CreateVariableCollection(deviceToInstantiate, standardDefinitions);
			combinedScope.SetVariableCollection(variableCollection);

			// Process data is built after variables because the condition updater looks up its
			// variable in the finished variable collection.
			ProcessDataCollection processDataCollection = CreateProcessDataCollection(deviceToInstantiate);
			combinedScope.SetProcessDataCollection(processDataCollection);

			ISimpleType processDataUpdater = CreateProcessDataUpdater(deviceToInstantiate.ProfileBody.DeviceFunction.ProcessDataCollection, ref variableCollection, ref processDataCollection);
			// processDataUpdater is null when there is no condition. The Variable is built and
			// handed to every process data entry regardless.
			Variable variableCondition = new Variable((BasicComponents.BasicDeviceModel.Parameter.ParameterBase)processDataUpdater);

			// Every process data entry shares the same condition variable. The condition value for
			// each entry is registered in the updater by id.
			foreach (ProcessData singleProcessData in processDataCollection)
			{
				singleProcessData.SetCondition(variableCondition);
			}

			//Create presentation model - no new data
			DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Presentation.EventInfoCollection eventInfoCollection = this._eventInfoCollectionInstantiator.Instantiate(deviceToInstantiate);
			combinedScope.SetEventInfoCollection(eventInfoCollection);

			// Menus reference variables and events, so both collections must be complete before
			// this call.
			UserInterfaceInfo userInterfaceInfo = this._menuInstantiator.InstantiateMenus(deviceToInstantiate, variableCollection, eventInfoCollection);
			combinedScope.SetUserInterfaceInfo(userInterfaceInfo);

			ProcessDataMenu processDataMenu = this._processDataMenuInstantiator.InstantiateProcessDataMenu(processDataCollection);
			combinedScope.SetProcessDataMenu(processDataMenu);

			// Receives the condition parameter, which may be null when no process data condition
			// exists.
			ProcessDataInfoMenu processDataInfoMenu = this._processDataInfoMenuInstantiator.InstantiateProcessDataInfoMenu(processDataCollection, processDataUpdater);
			combinedScope.SetProcessDataInfoMenu(processDataInfoMenu);

			return deviceFunction;
		}

		/// <summary>
		/// Parses the variable into collection.
		/// </summary>
		/// <param name="variable">The variable.</param>
		/// <param name="variableCollection">The variable collection.</param>
		/// <exception cref="InstantiatorException">Thrown if the complex variable has no complex subtype.</exception>
		/// <exception cref="ArgumentNullException">Thrown if the parameter is null.</exception>
		private void ParseVariableIntoCollection(VariableT variable, VariableCollection variableCollection)
		{
			if (variable == null)
			{
				throw new ArgumentNullException("variable");
			}
			if (variableCollection == null)
			{
				throw new ArgumentNullException("variableCollection");
			}

			IVariable newVariable = null;

			// A variable that is neither simple nor complex leaves newVariable null and throws
			// below.
			if (InstantiationHelper_IODD_1_0_1.IsSimpleVariableType(variable))
			{
				newVariable = _variableInstantiator.ParseVariable(variable);
			}
			else if (InstantiationHelper_IODD_1_0_1.IsComplexType(variable))
			{
				Type itemType = variable.Item.GetType();
				if (itemType == typeof(RecordT))
				{
					newVariable = _recordInstantiator.ParseRecord(variable);
				}
				else if (itemType == typeof(ArrayT))
				{
					newVariable = _arrayInstantiator.ParseVariable(variable, _sessionInfrastructure);
				}
				else
				{
					// A complex type that is neither a record nor an array cannot be instantiated.
					throw new InstantiatorException(variable);
				}
			}
			if (newVariable == null)
			{
				throw new InstantiatorException("Parsed variable was null!");
			}
			//Do not dispose newVariable here because it will done in Scope-class when the variable was inserted to the collection (variableCollection.Add)
			string variableId = ((BasicComponents.BasicDeviceModel.Parameter.ParameterBase)newVariable).Id;
			// Add throws if the id is already present, so duplicate variable ids in the
			// description file stop instantiation.
			variableCollection.Add(variableId, newVariable);
		}

		/// <summary>
		/// Reads the defined single values or ranges.
		/// </summary>
		/// <param name="valueRestrictions">The value restrictions.</param>
		/// <param name="dataType">Type of the data.</param>
		/// <returns>The values/ranges as AbstractValueT.</returns>
		/// <exception cref="NotImplementedException">Thrown if a reference is not supported.</exception>
		private static List<AbstractValueT> ReadDefinedSingleValuesOrRanges(IEnumerable<object> valueRestrictions, object dataType)
		{
			List<AbstractValueT> parsedValues = new List<AbstractValueT>();

			foreach (object valueOrRef in valueRestrictions)
			{
				Type valueOrRefType = valueOrRef.GetType();

				// Exact type checks are used, so subclasses of these types fall through to the
				// NotImplementedException.
				if (valueOrRefType == typeof(StdDataItemRefTSingleValue))
				{
					// Added only if the reference also derives from SingleValueT. Otherwise it is
					// silently skipped.
					SingleValueT singleValueRef = valueOrRef as SingleValueT;
					if (singleValueRef != null)
					{
						parsedValues.Add(singleValueRef);
					}
				}
				else if (valueOrRefType == typeof(StdDataItemRefTValueRange))
				{
					ValueRangeT valueRange = valueOrRef as ValueRangeT;
					if (valueRange != null)
					{
						parsedValues.Add(valueRange);
					}
				}
				else if (valueOrRefType == typeof(StdSingleValueRefT))
				{
					// Reference values are text and are converted using the target data type. For
					// example, "5" against a UIntegerT gives a numeric single value.
					AbstractValueT singleValue = InstantiationHelper_IODD_1_0_1.GetSingleValue(((StdSingleValueRefT)valueOrRef).value, dataType);
					parsedValues.Add(singleValue);
				}
				else if (valueOrRefType == typeof(StdValueRangeRefT))
				{
					StdValueRangeRefT valueRangeRef = (StdValueRangeRefT)valueOrRef;
					string lowerValue = valueRangeRef.lowerValue;
					string upperValue = valueRangeRef.upperValue;
					// Both bounds are converted with the same data type, so they must both parse
					// for it.
					AbstractValueT valueRange = InstantiationHelper_IODD_1_0_1.GetValueRange(lowerValue, upperValue, dataType);
					parsedValues.Add(valueRange);
				}
				else
				{
					throw new NotImplementedException("Item contains a Single or ValueRange value or reference that is not supported!");
				}
			}
			return parsedValues;
		}
	}
}
