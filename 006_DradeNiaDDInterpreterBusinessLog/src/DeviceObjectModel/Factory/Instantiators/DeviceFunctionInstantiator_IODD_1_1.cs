/*
 * Builds the runtime DeviceFunction model for one IODD 1.1 device description, drawing on a set of
 * standard definitions. Instantiate calls InstantiateVariables, which fills one combined scope in
 * a fixed order: features, variables, process data, the process data condition updater, events,
 * error types, menus and process data menus. Standard variable references are matched to the
 * standard definitions by id. Their fixed lengths, value restrictions and record item defaults are
 * written onto those definition objects before the variables are parsed. When the first process
 * data entry names a condition variable, an updater keyed by condition value is attached to that
 * variable, and every process data entry gets a wrapper around it. The helper instantiators are
 * created once in the constructor and reused for every call.
 */
namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Factory.Instantiators
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using BasicComponents.BasicDeviceModel.Parameter;

    using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter;
    using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Presentation;
    using DradeNia.DDInterpreter.BusinessLogic.DDManagement.XSDObjectModel_IODD_1_1;

    /// <summary>
    /// Holds one helper instantiator per part of the model, and runs them in the order that their
    /// dependencies need.
    /// </summary>
    internal sealed class DeviceFunctionInstantiator_IODD_1_1
    {
        private readonly VariableArrayInstantiator_IODD_1_1 _arrayInstantiator;
        private readonly ErrorTypeInfoCollectionInstantiator_IODD_1_1 _errorTypeInfoCollectionInstantiator;
        private readonly EventInfoCollectionInstantiator_IODD_1_1 _eventInfoCollectionInstantiator;
        private readonly FeaturesInstantiator_IODD_1_1 _featuresInstantiator;
        private readonly MenuInstantiator_IODD_1_1 _menuInstantiator;
        private readonly ProcessDataInfoMenuInstantiator_IODD_1_1 _processDataInfoMenuInstantiator;
        private readonly ProcessDataItemInstantiator_IODD_1_1 _processDataItemInstantiator;
        private readonly ProcessDataMenuInstantiator_IODD_1_1 _processDataMenuInstantiator;
        private readonly VariableRecordInstantiator_IODD_1_1 _recordInstantiator;
        /// <summary>
        /// The session is handed to the DeviceFunction, to every helper built with it, and at call
        /// time to the process data item and array instantiators.
        /// </summary>
        private readonly ISessionInfrastructure _sessionInfrastructure;
        private readonly VariableInstantiator_IODD_1_1 _variableInstantiator;

        /// <summary>
        /// Helpers that take the session get it here. The array, process data item and features
        /// instantiators are built without it; the first two receive it as a call argument instead.
        /// </summary>
        public DeviceFunctionInstantiator_IODD_1_1(ISessionInfrastructure sessionInfrastructure)
        {
            var variableInstantiator = new VariableInstantiator_IODD_1_1(sessionInfrastructure);
            var variableRecordInstantiator = new VariableRecordInstantiator_IODD_1_1(sessionInfrastructure);
            var variableArrayInstantiator = new VariableArrayInstantiator_IODD_1_1();
            var processDataItemInstantiator = new ProcessDataItemInstantiator_IODD_1_1();
            var menuInstantiator = new MenuInstantiator_IODD_1_1(sessionInfrastructure);
            var processDataMenuInstantiator = new ProcessDataMenuInstantiator_IODD_1_1(sessionInfrastructure);
            var processDataInfoMenuInstantiator = new ProcessDataInfoMenuInstantiator_IODD_1_1(sessionInfrastructure);
            var errorTypeInfoCollectionInstantiator = new ErrorTypeInfoCollectionInstantiator_IODD_1_1(sessionInfrastructure);
            var eventInfoCollectionInstantiator = new EventInfoCollectionInstantiator_IODD_1_1(sessionInfrastructure);
            var featuresInstantiator = new FeaturesInstantiator_IODD_1_1();
            _sessionInfrastructure = sessionInfrastructure;
            _featuresInstantiator = featuresInstantiator;
            _variableInstantiator = variableInstantiator;
            _recordInstantiator = variableRecordInstantiator;
            _arrayInstantiator = variableArrayInstantiator;
            _processDataItemInstantiator = processDataItemInstantiator;
            _menuInstantiator = menuInstantiator;
            _processDataMenuInstantiator = processDataMenuInstantiator;
            _processDataInfoMenuInstantiator = processDataInfoMenuInstantiator;
            _errorTypeInfoCollectionInstantiator = errorTypeInfoCollectionInstantiator;
            _eventInfoCollectionInstantiator = eventInfoCollectionInstantiator;
        }

        /// <summary>
        /// The combined scope is registered for persistence only after InstantiateVariables has set
        /// every collection and menu on it, so registration sees the fully populated scope.
        /// </summary>
        internal DeviceFunction Instantiate(IODevice deviceToInstantiate,
                                            IODDStandardDefinitionsT standardDefinitions)
        {
            DeviceFunction deviceFunction = InstantiateVariables(deviceToInstantiate,
                                                                 standardDefinitions);
            deviceFunction.RegisterCombinedScopeForPersistence();
            return deviceFunction;
        }

        /// <summary>
        /// Assigns the values and/or ranges to the datatypes of the given variable (only for simple datatypes).
        /// </summary>
        /// <param name="values">A collection of values and/or ranges.</param>
        /// <param name="dataType">The datatype.</param>
        private static void AssignSingleValuesAndRanges(List<AbstractValueT> values, object dataType)
        {
            // Types are compared exactly, so a subclass of one of the supported types does not
            // match any branch and falls through to the NotSupportedException. A null dataType
            // throws NullReferenceException here.
            Type dataTypeType = dataType.GetType();
            if (dataTypeType == typeof(BooleanT))
            {
                List<BooleanValueT> booleanValues = new List<BooleanValueT>();
                foreach (AbstractValueT abstractValue in values)
                {
                    // A single value taken directly from the reference is converted to a bool with
                    // GetBooleanValue and rebuilt as a BooleanValueT with the same name.
                    var booleanValue = abstractValue as StdDataItemRefTSingleValue;
                    if (booleanValue != null)
                    {
                        bool value = InstantiationHelper_IODD_1_1.GetBooleanValue(booleanValue.value);
                        var bValue = new BooleanValueT { Name = booleanValue.Name, value = value };
                        booleanValues.Add(bValue);
                    }
                    else
                    {
                        // A boolean cannot hold a value range, so a range restriction on a
                        // BooleanT stops instantiation.
                        if (abstractValue is StdDataItemRefTValueRange)
                        {
                            throw new NotSupportedException("A StdDataItemRefTValueRange is not supported for BooleanValueT.");
                        }

                        // Any other entry is cast to BooleanValueT, for example a value resolved
                        // from a standard single value reference by GetSingleValue. An entry of
                        // another type makes the cast throw InvalidCastException.
                        var bValue = new BooleanValueT { Name = abstractValue.Name, value = ((BooleanValueT)abstractValue).value };
                        booleanValues.Add(bValue);
                    }
                }
                ((BooleanT)dataType).SingleValue = booleanValues.ToArray();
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
                // Only BooleanT, UIntegerT, IntegerT and Float32T are handled. A string type, for
                // example, ends up here.
                throw new NotSupportedException("Unsupported data type found: " + dataTypeType.Name);
            }
        }

        /// <summary>
        /// Builds one ProcessData per process data entry of the device, keyed by its id, and parses
        /// the input and output items separately.
        /// </summary>
        private ProcessDataCollection CreateProcessDataCollection(IODevice deviceToInstantiate)
        {
            var processDataCollection = new ProcessDataCollection();

            // A device without a process data collection yields an empty collection rather than
            // null, so later loops over it simply do nothing.
            if (deviceToInstantiate.ProfileBody.DeviceFunction.ProcessDataCollection == null)
            {
                return processDataCollection;
            }

            // Entries are added in document order. CreateProcessDataItemConditionUpdater later
            // looks them up by these same ids, so this collection must be built before it runs.
            foreach (ProcessDataT process in deviceToInstantiate.ProfileBody.DeviceFunction.ProcessDataCollection.ProcessData)
            {
                string id = process.id;
                var parsedProcessData = new ProcessData { Id = id };
                IProcessDataItem inputProcessData = null;
                IProcessDataItem outputProcessData = null;
                // The boolean argument marks the direction: true for ProcessDataIn, false for
                // ProcessDataOut.
                if (process.ProcessDataIn != null)
                {
                    inputProcessData = _processDataItemInstantiator.ParseProcessData(process.ProcessDataIn,
                                                                                     true,
                                                                                     _sessionInfrastructure);
                }

                if (process.ProcessDataOut != null)
                {
                    outputProcessData = _processDataItemInstantiator.ParseProcessData(process.ProcessDataOut,
                                                                                      false,
                                                                                      _sessionInfrastructure);
                }

                // A direction that the entry does not define stays null on the resulting
                // ProcessData.
                parsedProcessData.InputProcessData = inputProcessData;
                parsedProcessData.OutputProcessData = outputProcessData;
                processDataCollection.Add(parsedProcessData.Id, parsedProcessData);
            }

            return processDataCollection;
        }

        /// <summary>
        /// Picks the updater class from the datatype of the condition variable, then maps each
        /// entry's condition value to the already built ProcessData with that id.
        /// </summary>
        private static UpdaterBase CreateProcessDataItemConditionUpdater(ProcessDataCollectionT processDataCollectionT,
                                                                         ref ProcessDataCollection processDataCollection,
                                                                         IType valueType)
        {
            if (valueType == null)
            {
                throw new ArgumentNullException("valueType");
            }

            ProcessDataItemConditionUpdaterBase updater = null;
            // Only UInteger, Integer and Bool condition variables are accepted. Any other datatype
            // throws InstantiatorException, which the array and record callers wrap in a further
            // InstantiatorException.
            if (valueType.Datatype == DataType.UInteger)
            {
                updater = new UIntegerTypeProcessDataItemConditionUpdater();
            }
            else if (valueType.Datatype == DataType.Integer)
            {
                updater = new IntegerTypeProcessDataItemConditionUpdater();
            }
            else if (valueType.Datatype == DataType.Bool)
            {
                updater = new BooleanTypeProcessDataItemConditionUpdater();
            }
            else
            {
                throw new InstantiatorException("Reference to process data updater was not a UInteger, Integer or Boolean.");
            }

            // Every process data entry is registered. For example, entries "PD1" with condition
            // value 0 and "PD2" with value 1 give an updater that maps 0 to PD1 and 1 to PD2.
            foreach (ProcessDataT process in processDataCollectionT.ProcessData)
            {
                string id = process.id;
                // The condition value is read as a byte, so each entry here is expected to carry a
                // Condition.
                byte value = process.Condition.value;

                IProcessData pd = processDataCollection[id];
                updater.AddUpdateCondition(value,
                                           (ProcessData)pd);
            }

            return updater;
        }

        /// <summary>
        /// Only the first process data entry's Condition is read to find the controlling variable
        /// and subindex. The updater built from it then covers all entries. The result is the
        /// simple-typed parameter that received the updater, or null.
        /// </summary>
        private static ISimpleType CreateProcessDataUpdater(ProcessDataCollectionT processDataCollectionT,
                                                            ref VariableCollection variableCollection,
                                                            ref ProcessDataCollection processDataCollection)
        {
            ISimpleType conditionalVariable = null;
            // When there is no process data collection, or the first entry has no condition,
            // nothing is attached and null is returned.
            if (processDataCollectionT != null &&
                processDataCollectionT.ProcessData[0].Condition != null)
            {
                string variableId = processDataCollectionT.ProcessData[0].Condition.variableId;
                // The condition variable is looked up in the finished variable collection, so
                // CreateVariableCollection must have run first.
                IVariable variable = variableCollection[variableId];
                // With a subindex, the condition refers to one element of an array or one item of
                // a record rather than to the whole variable.
                if (processDataCollectionT.ProcessData[0].Condition.subindexSpecified)
                {
                    byte subIndex = processDataCollectionT.ProcessData[0].Condition.subindex;
                    // An exact ArrayVariable type is searched through its elements. Any other
                    // variable type is cast to RecordVariable in the else branch.
                    if (variable.GetType() == typeof(ArrayVariable))
                    {
                        foreach (IArrayElement arrayElement in ((ArrayVariable)variable).ArrayElements)
                        {
                            if (arrayElement.SubIndex == subIndex)
                            {
                                // Failures while building or attaching the updater, including the
                                // cast to PrimitiveParameter, are rethrown as
                                // InstantiatorException with the original as inner exception.
                                try
                                {
                                    UpdaterBase updater = CreateProcessDataItemConditionUpdater(processDataCollectionT,
                                                                                                ref processDataCollection,
                                                                                                arrayElement.Type);

                                    var p = (PrimitiveParameter)arrayElement;
                                    p.AddUpdater(updater);

                                    conditionalVariable = (ISimpleType)arrayElement;
                                    // Only the first element with a matching subindex gets the
                                    // updater. If none matches, conditionalVariable stays null.
                                    break;
                                }
                                catch (Exception ex)
                                {
                                    throw new InstantiatorException("Reference to process data updater was not a UInteger.",
                                                                    ex);
                                }
                            }
                        }
                    }
                    else
                    {
                        foreach (IRecordItem recordItem in ((RecordVariable)variable).RecordItems)
                        {
                            if (recordItem.SubIndex == subIndex)
                            {
                                try
                                {
                                    UpdaterBase updater = CreateProcessDataItemConditionUpdater(processDataCollectionT,
                                                                                                ref processDataCollection,
                                                                                                recordItem.Type);

                                    var p = (PrimitiveParameter)recordItem;
                                    p.AddUpdater(updater);

                                    conditionalVariable = (ISimpleType)recordItem;
                                    // As with arrays, the search stops at the first record item
                                    // whose subindex matches.
                                    break;
                                }
                                catch (Exception ex)
                                {
                                    throw new InstantiatorException("Reference to process data updater was not a UInteger.",
                                                                    ex);
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Without a subindex the whole variable is the condition source. It must be a
                    // PrimitiveParameter and an ISimpleType for the casts to succeed.
                    UpdaterBase updater = CreateProcessDataItemConditionUpdater(processDataCollectionT,
                                                                                ref processDataCollection,
                                                                                variable.Type);
                    var p = (PrimitiveParameter)variable;
                    p.AddUpdater(updater);
                    conditionalVariable = (ISimpleType)variable;
                }
            }
            return conditionalVariable;
        }

        /// <summary>
        /// Variables are added in three passes: referenced standard variables, then the direct
        /// parameter overlay, then the device's own variables. The collection keeps insertion order
        /// for these passes.
        /// </summary>
        private VariableCollection CreateVariableCollection(IODevice deviceToInstantiate,
            IODDStandardDefinitionsT standardDefinitions)
        {
            if (deviceToInstantiate == null)
            {
                throw new ArgumentNullException("deviceToInstantiate");
            }

            if (standardDefinitions == null)
            {
                throw new ArgumentNullException("standardDefinitions");
            }

            var variableCollection = new VariableCollection();

            // The device's VariableCollection is dereferenced without a null check, so a device
            // description must provide one.
            StdVariableRefT[] standardVariables = deviceToInstantiate.ProfileBody.DeviceFunction.VariableCollection.StdVariableRef;
            if (standardVariables != null)
            {
                foreach (StdVariableRefT standardSelection in standardVariables)
                {
                    // Every standard definition is scanned for each reference without breaking on
                    // a match. If several definitions share an id, each of them is adjusted and
                    // parsed.
                    for (int i = 0; i < standardDefinitions.VariableCollection.Variable.Length; i++)
                    {
                        IODDStandardVariableT ddStandardVariable = standardDefinitions.VariableCollection.Variable[i];
                        if (standardSelection.id != ddStandardVariable.id)
                        {
                            continue;
                        }

                        // The default value comes from the device's reference, not from the
                        // standard definition. It is applied only when the variable is parsed
                        // below.
                        string valueToBeAssignedToDefaultValue = standardSelection.defaultValue;

                        // The fixed length restriction is written directly onto the shared
                        // standard definition object. Strings and octet strings get it as
                        // fixedLength; arrays get it as their element count.
                        if (standardSelection.fixedLengthRestrictionSpecified)
                        {
                            var type = ddStandardVariable.Item.GetType();
                            if (type == typeof(StringT))
                            {
                                ((StringT)ddStandardVariable.Item).fixedLength = standardSelection.fixedLengthRestriction;
                            }
                            else if (type == typeof(OctetStringT))
                            {
                                ((OctetStringT)ddStandardVariable.Item).fixedLength = standardSelection.fixedLengthRestriction;
                            }
                            else if (type == typeof(ArrayT))
                            {
                                ((ArrayT)ddStandardVariable.Item).count = standardSelection.fixedLengthRestriction;
                            }
                            else
                            {
                                // Any other data type with a fixed length restriction stops
                                // instantiation.
                                throw new InstantiatorException("Fixed length for datatype found which is not StringT or OctetStringT. Not implemented.");
                            }
                        }

                        // With this you will overwrite the values of the standard variable if the configuration of the
                        // standard variables definition is not empty.
                        if (standardSelection.Items != null)
                        {
                            // Restrictions are resolved against the standard variable's own data
                            // type, so references to standard single values yield values of that
                            // type.
                            List<AbstractValueT> foundValues = ReadDefinedSingleValuesOrRanges(standardSelection.Items, ddStandardVariable.Item);

                            // Only simple types receive the restrictions. For records and arrays
                            // the resolved list is discarded.
                            if (InstantiationHelper_IODD_1_1.IsSimpleVariableType(ddStandardVariable))
                            {
                                AssignSingleValuesAndRanges(foundValues, ddStandardVariable.Item);
                            }
                        }

                        // Record item references adjust the standard record's item defaults and
                        // restrictions before parsing, so that the parsed record reflects them.
                        if ((standardSelection.StdRecordItemRef != null))
                        {
                            HandleStdRecordItemRef(ddStandardVariable, standardSelection);
                        }

                        ParseVariableIntoCollection(ddStandardVariable,
                            valueToBeAssignedToDefaultValue,
                            variableCollection);
                    }
                }
            }

            // The direct parameter overlay is copied into a plain VariableT with index fixed to 1
            // and parsed without a default value.
            VariableCollectionTVariable directParamOverlay = deviceToInstantiate.ProfileBody.DeviceFunction.VariableCollection.DirectParameterOverlay;
            if (directParamOverlay != null)
            {
                var variableFormDirectParameter = new VariableT();
                variableFormDirectParameter.id = directParamOverlay.id;
                variableFormDirectParameter.Item = directParamOverlay.Item;
                variableFormDirectParameter.RecordItemInfo = directParamOverlay.RecordItemInfo;
                variableFormDirectParameter.Name = directParamOverlay.Name;
                variableFormDirectParameter.Description = directParamOverlay.Description;
                variableFormDirectParameter.accessRights = directParamOverlay.accessRights;
                variableFormDirectParameter.@dynamic = directParamOverlay.@dynamic;
                variableFormDirectParameter.index = 1;

                ParseVariableIntoCollection(variableFormDirectParameter, null, variableCollection);
            }

            // The device's own variables are parsed last, each with its own defaultValue.
            VariableCollectionTVariable[] variables = deviceToInstantiate.ProfileBody.DeviceFunction.VariableCollection.Variable;
            if (variables != null)
            {
                foreach (VariableCollectionTVariable o in variables)
                {
                    string valueToBeAssignedToDefaultValue = o.defaultValue;
                    ParseVariableIntoCollection(o,
                                                valueToBeAssignedToDefaultValue,
                                                variableCollection);
                }
            }
            return variableCollection;
        }

        /// <summary>
        /// Applies each record item reference of a standard variable to the matching item of that
        /// variable's RecordT. It changes the item defaults in RecordItemInfo and the item value
        /// restrictions in place.
        /// </summary>
        private static void HandleStdRecordItemRef(IODDStandardVariableT variable, StdVariableRefT stdVariableRef)
        {
            // Only record-typed standard variables can carry record item references. Any other
            // type throws NotImplementedException.
            var record = variable.Item as RecordT;
            if (record == null)
            {
                throw new NotImplementedException();
            }

            foreach (StdRecordItemRefT recordItemRef in stdVariableRef.StdRecordItemRef)
            {
                RecordItemT recordItemFound = null;
                // The first record item with the referenced subindex is used. A subindex that the
                // record lacks throws InstantiatorException.
                foreach (RecordItemT recordItem in record.RecordItem)
                {
                    if (recordItem.subindex == recordItemRef.subindex)
                    {
                        recordItemFound = recordItem;
                        break;
                    }
                }

                if (recordItemFound == null)
                {
                    throw new InstantiatorException(string.Format("Couldn't find RecordItem with the subindex: {0} in standard variable with the id {2} and index {1}",
                        recordItemRef.subindex, variable.index, variable.id));
                }

                if (recordItemRef.defaultValue != null)
                {
                    // RecordItemInfo is copied into a list, starting from an empty one when it is
                    // null, so that a new entry can be appended.
                    var tmpRecordItemInfoList = new List<RecordItemInfoT>(variable.RecordItemInfo ?? new RecordItemInfoT[0]);
                    RecordItemInfoT foundRecordItemInfo = null;
                    // The loop does not stop early, so if several infos share the subindex, the
                    // last one is the one updated.
                    foreach (RecordItemInfoT recordItemInfo in tmpRecordItemInfoList)
                    {
                        if (recordItemInfo.subindex == recordItemRef.subindex)
                        {
                            foundRecordItemInfo = recordItemInfo;
                        }
                    }

                    // An existing info gets the new default. Otherwise one is appended: infos for
                    // subindexes 1 and 2 plus a reference to subindex 3 with default "5" give
                    // three infos.
                    if (foundRecordItemInfo != null)
                    {
                        foundRecordItemInfo.defaultValue = recordItemRef.defaultValue;
                    }
                    else
                    {
                        tmpRecordItemInfoList.Add(new RecordItemInfoT() { defaultValue = recordItemRef.defaultValue, subindex = recordItemRef.subindex });
                    }

                    // The array is replaced even when an info was only changed in place.
                    variable.RecordItemInfo = tmpRecordItemInfoList.ToArray();
                }

                if (recordItemRef.Items != null)
                {
                    // The item's restrictions are resolved and assigned against the record item's
                    // own data type, not the record's.
                    AssignSingleValuesAndRanges(ReadDefinedSingleValuesOrRanges(recordItemRef.Items, recordItemFound.Item), recordItemFound.Item);
                }
            }
        }

        /// <summary>
        /// Fills the combined scope step by step. Later steps use earlier results: menus need the
        /// variables, events and features, and the condition updater needs both the variables and
        /// the process data.
        /// </summary>
        private DeviceFunction InstantiateVariables(IODevice deviceToInstantiate,
                                                    IODDStandardDefinitionsT standardDefinitions)
        {
            if (deviceToInstantiate == null)
            {
                throw new ArgumentNullException("deviceToInstantiate");
            }

            if (standardDefinitions == null)
            {
                throw new ArgumentNullException("standardDefinitions");
            }

            // Features are set on the DeviceFunction before the combined scope is created.
            var deviceFunction = new DeviceFunction(_sessionInfrastructure);
            Features features = _featuresInstantiator.InstantiateFeatures(deviceToInstantiate);
            deviceFunction.SetFeatures(features);

            DeviceFunctionScope scope = deviceFunction.CreateCombinedScope();

            VariableCollection variableCollection = CreateVariableCollection(deviceToInstantiate,
                                                                             standardDefinitions);

            scope.SetVariableCollection(variableCollection);

            // Process data is built after the variables because CreateProcessDataUpdater looks up
            // the condition variable in the variable collection.
            ProcessDataCollection processDataCollection = CreateProcessDataCollection(deviceToInstantiate);
            scope.SetProcessDataCollection(processDataCollection);

            ISimpleType conditionalVariable = CreateProcessDataUpdater(deviceToInstantiate.ProfileBody.DeviceFunction.
                                                                           ProcessDataCollection,
                                                                       ref variableCollection,
                                                                       ref processDataCollection);

            // When no condition exists, conditionalVariable is null and the cast passes null into
            // the Variable constructor.
            var v = new Variable((ParameterBase)conditionalVariable);

            // Every process data entry receives the same condition wrapper.
            foreach (ProcessData processData in processDataCollection)
            {
                processData.SetCondition(v);
            }

            EventInfoCollection eventInfoCollection = _eventInfoCollectionInstantiator.Instantiate(deviceToInstantiate, standardDefinitions);
            scope.SetEventInfoCollection(eventInfoCollection);

            ErrorTypeInfoCollection faultStateInfoCollection = _errorTypeInfoCollectionInstantiator.Instantiate(deviceToInstantiate, standardDefinitions);
            scope.SetErrorTypeInfoCollection(faultStateInfoCollection);

            // Menus are built from the already populated variable collection, event infos and
            // features.
            UserInterfaceInfo menu = _menuInstantiator.InstantiateMenus(deviceToInstantiate, variableCollection, eventInfoCollection, features);

            scope.SetUserInterfaceInfo(menu);

            ProcessDataMenu processDataMenu = _processDataMenuInstantiator.InstantiateProcessDataMenu(deviceToInstantiate, processDataCollection);
            scope.SetProcessDataMenu(processDataMenu);

            // The info menu receives the raw condition parameter, which can be null.
            ProcessDataInfoMenu processDataInfoMenu = _processDataInfoMenuInstantiator.InstantiateProcessDataInfoMenu(processDataCollection, conditionalVariable);
            scope.SetProcessDataInfoMenu(processDataInfoMenu);

            return deviceFunction;
        }

        /// <summary>
        /// Parses one variable definition into its runtime form by data type and adds it to the
        /// collection under the parsed parameter's Id.
        /// </summary>
        private void ParseVariableIntoCollection(VariableT variable, string defaultValueOfVariable, VariableCollection variableCollection)
        {
            if (variable == null)
            {
                throw new ArgumentNullException("variable");
            }

            if (variableCollection == null)
            {
                throw new ArgumentNullException("variableCollection");
            }

            IVariable parsedVariable = null;
            // Simple types take the default value. Records ignore it. Arrays take it along with
            // the session infrastructure.
            if (InstantiationHelper_IODD_1_1.IsSimpleVariableType(variable))
            {
                parsedVariable = _variableInstantiator.ParseVariable(variable, defaultValueOfVariable);
            }
            else if (InstantiationHelper_IODD_1_1.IsComplexType(variable))
            {
                Type complexTypeType = variable.Item.GetType();
                if (complexTypeType == typeof(RecordT))
                {
                    parsedVariable = _recordInstantiator.ParseRecord(variable);
                }
                else if (complexTypeType == typeof(ArrayT))
                {
                    parsedVariable = _arrayInstantiator.ParseVariable(variable, defaultValueOfVariable, _sessionInfrastructure);
                }
                else
                {
                    // A complex type other than RecordT or ArrayT throws an InstantiatorException
                    // built from the variable itself.
                    throw new InstantiatorException(variable);
                }
            }

            // A variable that is neither simple nor complex leaves parsedVariable null and ends up
            // here, as does a helper that returns null.
            if (parsedVariable == null)
            {
                throw new InstantiatorException("Parsed variable was null!");
            }

            // The key is the Id of the parsed parameter, not read directly from the source
            // definition.
            string variableId = ((ParameterBase)parsedVariable).Id;
            variableCollection.Add(variableId, parsedVariable);
        }

        /// <summary>
        /// Turns the restriction items of a reference into value objects, kept in their original
        /// order. Direct single values and ranges are kept as they are, and references to standard
        /// single values are resolved.
        /// </summary>
        private static List<AbstractValueT> ReadDefinedSingleValuesOrRanges(IEnumerable<object> valueRestrictions, object dataType)
        {
            var ranges = new List<AbstractValueT>();
            foreach (object valueRestriction in valueRestrictions)
            {
                Type valueRestrictionType = valueRestriction.GetType();
                // Exact type comparisons are used, so only these three item types are recognised;
                // any other type throws NotImplementedException.
                if (valueRestrictionType == typeof(StdDataItemRefTSingleValue))
                {
                    // The item is added only if it is also a SingleValueT. Otherwise it is skipped
                    // without error.
                    var singleValue = valueRestriction as SingleValueT;
                    if (singleValue != null)
                    {
                        ranges.Add(singleValue);
                    }
                }
                else if (valueRestrictionType == typeof(StdDataItemRefTValueRange))
                {
                    // The same holds for ranges: an item that is not a ValueRangeT is skipped.
                    var valueRange = valueRestriction as ValueRangeT;
                    if (valueRange != null)
                    {
                        ranges.Add(valueRange);
                    }
                }
                else if (valueRestrictionType == typeof(StdSingleValueRefT))
                {
                    // The referenced value is resolved through GetSingleValue using the target
                    // data type, so the resulting value object matches that type.
                    AbstractValueT valueRangeResolved = InstantiationHelper_IODD_1_1.GetSingleValue(((StdSingleValueRefT)valueRestriction).value, dataType);
                    ranges.Add(valueRangeResolved);
                }
                else
                {
                    throw new NotImplementedException("Item contains a Single or ValueRange value or reference that is not supported!");
                }
            }
            return ranges;
        }
    }
}
