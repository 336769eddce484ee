/*
 * Rewrites a parsed device description so that each standard reference to the input or output
 * process data variable becomes one concrete variable per process data entry.
 * RemoveProcessDataInOut first strips those standard references and reports which of the two were
 * present. CreateProcessDataInOutVariables then builds the replacement variables together with a
 * map from variable id to the entry's condition. Finally every menu item that points at the
 * removed ids is spliced out. In its place go one conditional menu reference per matching
 * replacement variable, and each of those references targets a new single-item menu appended to
 * the menu collection.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using DradeNia.DDInterpreter.BusinessLogic.DDManagement.XSDObjectModel_IODD_1_0_1;

namespace DradeNia.DDInterpreter.BusinessLogic.DDManagement
{
    internal class ProcessDataUnionReplacer_IODD_1_0_1
    {
        /// <summary>
        /// Runs in a fixed order: the standard references are removed and the new variables
        /// appended before menus are scanned, because ResolveVariableRef reads the new variables'
        /// ids and items.
        /// </summary>
        public void ReplaceProcessDataUnions(IODevice device)
        {
            if (device == null) {
                throw new ArgumentNullException("device");
            }
            DradeNia.DDInterpreter.BusinessLogic.DDManagement.XSDObjectModel_IODD_1_0_1.ProcessDataT[] processData = device.ProfileBody.DeviceFunction.ProcessDataCollection.ProcessData;
            DradeNia.DDInterpreter.BusinessLogic.DDManagement.XSDObjectModel_IODD_1_0_1.VariableCollectionT variables = device.ProfileBody.DeviceFunction.VariableCollection;
            // Without any process data entries there is nothing to expand, so the device is left
            // untouched.
            if (((processData != null) 
                        && ((variables != null) 
                        && (processData.Length != 0)))) {
                bool processDataInVariableExists;
                bool processDataOutVariableExists;
                // A direction's variables are only created when its standard reference was listed,
                // so a direction that was not listed yields an empty list.
                RemoveProcessDataInOut(variables, out processDataInVariableExists, out processDataOutVariableExists);
                List<DradeNia.DDInterpreter.BusinessLogic.DDManagement.XSDObjectModel_IODD_1_0_1.VariableT> processDataInVariables = new List<DradeNia.DDInterpreter.BusinessLogic.DDManagement.XSDObjectModel_IODD_1_0_1.VariableT>();
                List<DradeNia.DDInterpreter.BusinessLogic.DDManagement.XSDObjectModel_IODD_1_0_1.VariableT> processDataOutVariables = new List<DradeNia.DDInterpreter.BusinessLogic.DDManagement.XSDObjectModel_IODD_1_0_1.VariableT>();
                // Relies on the lists being filled by this call; the returned map feeds the
                // conditions of the menu references built below.
                Dictionary<string, DradeNia.DDInterpreter.BusinessLogic.DDManagement.XSDObjectModel_IODD_1_0_1.ConditionT> idToProcessDataCondition = CreateProcessDataInOutVariables(processData, processDataInVariableExists, processDataInVariables, processDataOutVariableExists, processDataOutVariables);
                if (((processDataInVariables.Count > 0) 
                            || (processDataOutVariables.Count > 0))) {
                    List<DradeNia.DDInterpreter.BusinessLogic.DDManagement.XSDObjectModel_IODD_1_0_1.VariableT> newVariables = new List<DradeNia.DDInterpreter.BusinessLogic.DDManagement.XSDObjectModel_IODD_1_0_1.VariableT>();
                    // Existing variables keep their positions, and the new input variables come
                    // before the new output variables.
                    if ((variables.Variable != null)) {
                        newVariables.AddRange(variables.Variable);
                    }
                    newVariables.AddRange(processDataInVariables);
                    newVariables.AddRange(processDataOutVariables);
                    variables.Variable = newVariables.ToArray();
                }
                // Counts replaced references across all menus, not per menu, so new menu ids stay
                // unique for the whole device.
                int menuIndexCounter = 0;
                List<DradeNia.DDInterpreter.BusinessLogic.DDManagement.XSDObjectModel_IODD_1_0_1.MenuT> newMenus = new List<DradeNia.DDInterpreter.BusinessLogic.DDManagement.XSDObjectModel_IODD_1_0_1.MenuT>();
                DradeNia.DDInterpreter.BusinessLogic.DDManagement.XSDObjectModel_IODD_1_0_1.MenuT[] menus = device.ProfileBody.DeviceFunction.UserInterface.MenuCollection.Menu;
                foreach (DradeNia.DDInterpreter.BusinessLogic.DDManagement.XSDObjectModel_IODD_1_0_1.MenuT menu in menus) {
                    // Keys are positions in menu.Items; they are added in ascending order, and the
                    // splice below depends on visiting them in that order.
                    Dictionary<int, DradeNia.DDInterpreter.BusinessLogic.DDManagement.XSDObjectModel_IODD_1_0_1.UIDataItemRefT> foundProcessDataRefs = FindRefToProcessDataInOut(menu);
                    if ((foundProcessDataRefs.Count > 0)) {
                        List<object> items = new List<object>(menu.Items);
                        int lastCopyPosition = 0;
                        List<object> newItems = new List<object>();
                        foreach (KeyValuePair<int, DradeNia.DDInterpreter.BusinessLogic.DDManagement.XSDObjectModel_IODD_1_0_1.UIDataItemRefT> referencePair in foundProcessDataRefs) {
                            // Copies the untouched items before the reference. Example: items [A,
                            // R, B] with R at 1 copies A via GetRange(0, 1), adds R's
                            // replacements, sets lastCopyPosition to 2, and the tail step copies
                            // B.
                            newItems.AddRange(items.GetRange(lastCopyPosition, (referencePair.Key - lastCopyPosition)));
                            bool isRefToProcessDataIn = IsRefToVProcessDataIn(referencePair.Value.variableId);
                            List<DradeNia.DDInterpreter.BusinessLogic.DDManagement.XSDObjectModel_IODD_1_0_1.VariableT> processDataVariables = (isRefToProcessDataIn ? processDataInVariables : processDataOutVariables);
                            // If the direction has no new variables this returns an empty list, so
                            // the original reference is dropped from the menu without a
                            // replacement.
                            List<object> variableRefs = this.ResolveVariableRef(newMenus, menuIndexCounter++, referencePair.Value, isRefToProcessDataIn, processDataVariables, idToProcessDataCondition);
                            newItems.AddRange(variableRefs);
                            lastCopyPosition = (referencePair.Key + 1);
                        }
                        // Copies whatever follows the last replaced reference.
                        if ((lastCopyPosition < items.Count)) {
                            newItems.AddRange(items.GetRange(lastCopyPosition, (items.Count - lastCopyPosition)));
                        }
                        menu.Items = newItems.ToArray();
                    }
                }
                // New menus go after the existing ones; they are not rescanned because their items
                // already carry the new ids.
                if ((newMenus.Count > 0)) {
                    List<DradeNia.DDInterpreter.BusinessLogic.DDManagement.XSDObjectModel_IODD_1_0_1.MenuT> menusList = new List<DradeNia.DDInterpreter.BusinessLogic.DDManagement.XSDObjectModel_IODD_1_0_1.MenuT>(menus);
                    menusList.AddRange(newMenus);
                    device.ProfileBody.DeviceFunction.UserInterface.MenuCollection.Menu = menusList.ToArray();
                }
            }
        }
        
        /// <summary>
        /// Produces an independent copy through an XML serializer round trip, so each new menu owns
        /// its own reference object whose variableId can be changed without touching the original.
        /// </summary>
        private static DradeNia.DDInterpreter.BusinessLogic.DDManagement.XSDObjectModel_IODD_1_0_1.UIDataItemRefT CloneUiDataItemRef(DradeNia.DDInterpreter.BusinessLogic.DDManagement.XSDObjectModel_IODD_1_0_1.UIDataItemRefT originalDataItemRef)
        {
            if ((originalDataItemRef == null)) {
                throw new ArgumentNullException("originalDataItemRef");
            }
            using (MemoryStream ms = new MemoryStream()) {
                // Using the runtime type keeps the fields of the concrete subtype, such as a
                // record item reference's subindex.
                XmlSerializer serializer = new XmlSerializer(originalDataItemRef.GetType());
                serializer.Serialize(ms, originalDataItemRef);
                ms.Seek(0, SeekOrigin.Begin);
                // The as cast yields null if the round trip returns another type; the caller
                // checks for that.
                return (serializer.Deserialize(ms) as DradeNia.DDInterpreter.BusinessLogic.DDManagement.XSDObjectModel_IODD_1_0_1.UIDataItemRefT);
            }
        }
        
        /// <summary>
        /// Walks the process data entries once, adding an input and/or output variable per entry
        /// when that direction was requested, and records each entry's condition (null if it has
        /// none) under the new variable id.
        /// </summary>
        private static Dictionary<string, DradeNia.DDInterpreter.BusinessLogic.DDManagement.XSDObjectModel_IODD_1_0_1.ConditionT> CreateProcessDataInOutVariables(DradeNia.DDInterpreter.BusinessLogic.DDManagement.XSDObjectModel_IODD_1_0_1.ProcessDataT[] processData, bool createProcessDataInVariables, List<DradeNia.DDInterpreter.BusinessLogic.DDManagement.XSDObjectModel_IODD_1_0_1.VariableT> processDataInVariables, bool createProcessDataOutVariables, List<DradeNia.DDInterpreter.BusinessLogic.DDManagement.XSDObjectModel_IODD_1_0_1.VariableT> processDataOutVariables)
        {
            if ((processDataInVariables == null)) {
                throw new ArgumentNullException("processDataInVariables");
            }
            if ((processDataOutVariables == null)) {
                throw new ArgumentNullException("processDataOutVariables");
            }
            // Shared by both directions, so an entry's input and output variables carry the same
            // number. Example: for entries [in+out, out, in] the ids are In_[0], Out_[0], Out_[1],
            // In_[2].
            uint processDataIndex = 0;
            Dictionary<string, DradeNia.DDInterpreter.BusinessLogic.DDManagement.XSDObjectModel_IODD_1_0_1.ConditionT> idToProcessDataCondition = new Dictionary<string, DradeNia.DDInterpreter.BusinessLogic.DDManagement.XSDObjectModel_IODD_1_0_1.ConditionT>();
            foreach (DradeNia.DDInterpreter.BusinessLogic.DDManagement.XSDObjectModel_IODD_1_0_1.ProcessDataT processData_Item in processData) {
                if (((processData_Item.ProcessDataIn != null) 
                            && createProcessDataInVariables)) {
                    DradeNia.DDInterpreter.BusinessLogic.DDManagement.XSDObjectModel_IODD_1_0_1.VariableT variable = new DradeNia.DDInterpreter.BusinessLogic.DDManagement.XSDObjectModel_IODD_1_0_1.VariableT();
                    variable.id = string.Format("V_ProcessDataIn_[{0}]", processDataIndex);
                    variable.Item = processData_Item.ProcessDataIn.Item;
                    variable.Name = processData_Item.ProcessDataIn.Name;
                    // Every input variable gets the same index constant, and every output variable
                    // gets the output constant.
                    variable.index = Constants.VariableIndexVProcessDataInput;
                    variable.@dynamic = true;
                    processDataInVariables.Add(variable);
                    // Ids are unique per index and direction, so Add never meets a duplicate key
                    // here.
                    idToProcessDataCondition.Add(variable.id, processData_Item.Condition);
                }
                if (((processData_Item.ProcessDataOut != null) 
                            && createProcessDataOutVariables)) {
                    DradeNia.DDInterpreter.BusinessLogic.DDManagement.XSDObjectModel_IODD_1_0_1.VariableT variable = new DradeNia.DDInterpreter.BusinessLogic.DDManagement.XSDObjectModel_IODD_1_0_1.VariableT();
                    variable.id = string.Format("V_ProcessDataOut_[{0}]", processDataIndex);
                    variable.Item = processData_Item.ProcessDataOut.Item;
                    variable.Name = processData_Item.ProcessDataOut.Name;
                    variable.index = Constants.VariableIndexVProcessDataOutput;
                    variable.@dynamic = true;
                    processDataOutVariables.Add(variable);
                    idToProcessDataCondition.Add(variable.id, processData_Item.Condition);
                }
                processDataIndex++;
            }
            return idToProcessDataCondition;
        }
        
        /// <summary>
        /// Returns the positions of plain variable references and record item references whose
        /// variableId is exactly one of the two standard process data ids; other item types are
        /// skipped.
        /// </summary>
        private static Dictionary<int, DradeNia.DDInterpreter.BusinessLogic.DDManagement.XSDObjectModel_IODD_1_0_1.UIDataItemRefT> FindRefToProcessDataInOut(DradeNia.DDInterpreter.BusinessLogic.DDManagement.XSDObjectModel_IODD_1_0_1.MenuT menu)
        {
            if ((menu == null)) {
                throw new ArgumentNullException("menu");
            }
            int itemIndex = 0;
            Dictionary<int, DradeNia.DDInterpreter.BusinessLogic.DDManagement.XSDObjectModel_IODD_1_0_1.UIDataItemRefT> foundProcessDataRefs = new Dictionary<int, DradeNia.DDInterpreter.BusinessLogic.DDManagement.XSDObjectModel_IODD_1_0_1.UIDataItemRefT>();
            foreach (object item in menu.Items) {
                DradeNia.DDInterpreter.BusinessLogic.DDManagement.XSDObjectModel_IODD_1_0_1.UIDataItemRefT uiDataItemRef = (item as DradeNia.DDInterpreter.BusinessLogic.DDManagement.XSDObjectModel_IODD_1_0_1.UIDataItemRefT);
                // The as cast on the previous line only gets used after the type test passes, so
                // the variableId access never sees null from the cast.
                if ((((item is UIVariableRefT) 
                            || (item is UIRecordItemRefT)) 
                            && (IsRefToVProcessDataIn(uiDataItemRef.variableId) || IsRefToVProcessDataOut(uiDataItemRef.variableId)))) {
                    foundProcessDataRefs.Add(itemIndex, uiDataItemRef);
                }
                itemIndex++;
            }
            return foundProcessDataRefs;
        }
        
        /// <summary>
        /// Exact, case-sensitive comparison against the standard input id.
        /// </summary>
        private static bool IsRefToVProcessDataIn(string id)
        {
            return (id == "V_ProcessDataIn");
        }
        
        private static bool IsRefToVProcessDataOut(string id)
        {
            return (id == "V_ProcessDataOut");
        }
        
        /// <summary>
        /// A plain variable reference fits any variable. A record item reference fits only a
        /// variable whose type is a record that contains an item with the same subindex; otherwise
        /// it returns false, so variants lacking that subindex get no menu.
        /// </summary>
        private static bool IsUiDataItemRefUsageValid(DradeNia.DDInterpreter.BusinessLogic.DDManagement.XSDObjectModel_IODD_1_0_1.UIDataItemRefT uiDataItemRef, object variableItem)
        {
            if ((uiDataItemRef is UIVariableRefT)) {
                return true;
            }
            UIRecordItemRefT recordItemRef = (uiDataItemRef as UIRecordItemRefT);
            if ((recordItemRef != null)) {
                DradeNia.DDInterpreter.BusinessLogic.DDManagement.XSDObjectModel_IODD_1_0_1.RecordT recordType = (variableItem as DradeNia.DDInterpreter.BusinessLogic.DDManagement.XSDObjectModel_IODD_1_0_1.RecordT);
                if ((recordType != null)) {
                    foreach (DradeNia.DDInterpreter.BusinessLogic.DDManagement.XSDObjectModel_IODD_1_0_1.RecordItemT recordItem in recordType.RecordItem) {
                        if ((recordItem.subindex == recordItemRef.subindex)) {
                            return true;
                        }
                    }
                }
            }
            else {
                // Any other reference type is rejected; the finder above only passes the two
                // handled types.
                throw new ArgumentOutOfRangeException("uiDataItemRef");
            }
            return false;
        }
        
        /// <summary>
        /// Filters the standard variable references, removing every occurrence of either process
        /// data id and setting the matching flag.
        /// </summary>
        private static void RemoveProcessDataInOut(DradeNia.DDInterpreter.BusinessLogic.DDManagement.XSDObjectModel_IODD_1_0_1.VariableCollectionT variables, out bool processDataInVariableExists, out bool processDataOutVariableExists)
        {
            if ((variables == null)) {
                throw new ArgumentNullException("variables");
            }
            processDataInVariableExists = false;
            processDataOutVariableExists = false;
            List<DradeNia.DDInterpreter.BusinessLogic.DDManagement.XSDObjectModel_IODD_1_0_1.StdVariableRefT> newVariables = new List<DradeNia.DDInterpreter.BusinessLogic.DDManagement.XSDObjectModel_IODD_1_0_1.StdVariableRefT>();
            foreach (DradeNia.DDInterpreter.BusinessLogic.DDManagement.XSDObjectModel_IODD_1_0_1.StdVariableRefT refT in variables.StdVariableRef) {
                if (IsRefToVProcessDataIn(refT.id)) {
                    processDataInVariableExists = true;
                    continue;
                }
                if (IsRefToVProcessDataOut(refT.id)) {
                    processDataOutVariableExists = true;
                    continue;
                }
                newVariables.Add(refT);
            }
            // The array is only replaced when something was removed, otherwise the original
            // instance stays in place.
            if ((processDataInVariableExists | processDataOutVariableExists)) {
                variables.StdVariableRef = newVariables.ToArray();
            }
        }
        
        /// <summary>
        /// Expands one menu reference into a list of menu references, one per process data variable
        /// that the reference can apply to.
        /// </summary>
        private List<object> ResolveVariableRef(List<DradeNia.DDInterpreter.BusinessLogic.DDManagement.XSDObjectModel_IODD_1_0_1.MenuT> newMenus, int newMenuIndex, DradeNia.DDInterpreter.BusinessLogic.DDManagement.XSDObjectModel_IODD_1_0_1.UIDataItemRefT originalDataItemRef, bool isRefToProcessDataIn, List<DradeNia.DDInterpreter.BusinessLogic.DDManagement.XSDObjectModel_IODD_1_0_1.VariableT> processDataVariables, Dictionary<string, DradeNia.DDInterpreter.BusinessLogic.DDManagement.XSDObjectModel_IODD_1_0_1.ConditionT> idToProcessDataCondition)
        {
            if ((newMenus == null)) {
                throw new ArgumentNullException("newMenus");
            }
            if ((originalDataItemRef == null)) {
                throw new ArgumentNullException("originalDataItemRef");
            }
            // Advances only for variables that produce a menu, so the second number in the ids has
            // no gaps.
            int variableIndex = 0;
            List<object> variables = new List<object>();
            foreach (DradeNia.DDInterpreter.BusinessLogic.DDManagement.XSDObjectModel_IODD_1_0_1.VariableT variable in processDataVariables) {
                // A fresh clone per variable keeps each new menu's item separate from the others.
                DradeNia.DDInterpreter.BusinessLogic.DDManagement.XSDObjectModel_IODD_1_0_1.UIDataItemRefT copyOfOriginalRefT = CloneUiDataItemRef(originalDataItemRef);
                if (((copyOfOriginalRefT != null) 
                            && ((variable != null) 
                            && IsUiDataItemRefUsageValid(copyOfOriginalRefT, variable.Item)))) {
                    copyOfOriginalRefT.variableId = variable.id;
                    DradeNia.DDInterpreter.BusinessLogic.DDManagement.XSDObjectModel_IODD_1_0_1.MenuT newMenu = new DradeNia.DDInterpreter.BusinessLogic.DDManagement.XSDObjectModel_IODD_1_0_1.MenuT();
                    // Example: the third replaced reference overall (index 2), resolved for input
                    // with two valid variables, gives ids V_ProcessDataInMenu_[2]_[0] and
                    // V_ProcessDataInMenu_[2]_[1].
                    newMenu.id = string.Format((isRefToProcessDataIn ? "V_ProcessDataInMenu_[{0}]_[{1}]" : "V_ProcessDataOutMenu_[{0}]_[{1}]"), newMenuIndex, variableIndex++);
                    newMenu.Items = new object[] {
                            copyOfOriginalRefT};
                    newMenu.Name = new DradeNia.DDInterpreter.BusinessLogic.DDManagement.XSDObjectModel_IODD_1_0_1.TextRefT();
                    newMenu.Name.textId = (isRefToProcessDataIn ? "STD_TI_ProcessDataInput" : "STD_TI_ProcessDataOutput");
                    newMenus.Add(newMenu);
                    UIMenuRefT refToMenu = new DradeNia.DDInterpreter.BusinessLogic.DDManagement.XSDObjectModel_IODD_1_0_1.UIMenuRefT();
                    refToMenu.menuId = newMenu.id;
                    // The condition of the process data entry becomes the menu reference's
                    // condition; the lookup cannot miss because every variable passed in was added
                    // to the map together with its id.
                    refToMenu.Condition = idToProcessDataCondition[variable.id];
                    variables.Add(refToMenu);
                }
            }
            return variables;
        }
    }
}
