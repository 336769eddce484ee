/*
 * Rewrites a deserialized 1.1 device description in place so that the generic process data
 * references become one variable per process data variant. ReplaceProcessDataUnions first removes
 * the standard V_ProcessDataIn/Out references and records which of them existed. It then builds
 * one variable for each side of each variant, appends them to the variable collection and keeps
 * each variable's condition in idToCondition. Finally it walks every menu and swaps each reference
 * to a generic variable for links to new one-item submenus, one per fitting variant, with each
 * link carrying that variant's condition.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using DradeNia.DDInterpreter.BusinessLogic.DDManagement.XSDObjectModel_IODD_1_1;

namespace DradeNia.DDInterpreter.BusinessLogic.DDManagement
{
    /// <summary>
    /// Replaces the generic process data references (V_ProcessDataIn / V_ProcessDataOut) of a
    /// 1.1 device description: one variable per process data variant, and menu references to them
    /// by links to generated submenus that carry the variant's condition.
    /// </summary>
    internal class ProcessDataUnionReplacer_IODD_1_1
    {
        private const string ProcessDataInId = "V_ProcessDataIn";
        private const string ProcessDataOutId = "V_ProcessDataOut";

        public void ReplaceProcessDataUnions(IODevice device)
        {
            if (device == null) {
                throw new ArgumentNullException("device");
            }
            ProcessDataT[] processData = device.ProfileBody.DeviceFunction.ProcessDataCollection.ProcessData;
            VariableCollectionT variables = device.ProfileBody.DeviceFunction.VariableCollection;
            // Without variants or a variable collection the document is left untouched, including
            // its standard references.
            if (processData == null || variables == null || processData.Length == 0) {
                return;
            }
            bool processDataInVariableExists;
            bool processDataOutVariableExists;
            // A side only gets per-variant variables when the document referenced its standard
            // variable; otherwise its list stays empty.
            RemoveProcessDataInOut(variables, out processDataInVariableExists, out processDataOutVariableExists);
            var inVariables = new List<VariableCollectionTVariable>();
            var outVariables = new List<VariableCollectionTVariable>();
            var idToCondition = new Dictionary<string, ConditionT>();
            // Ids use the variant's position in the ProcessData array, so if variants 0 and 2 have
            // input data, the ids are V_ProcessDataIn_[0] and V_ProcessDataIn_[2].
            for (int i = 0; i < processData.Length; i++) {
                if (processData[i].ProcessDataIn != null && processDataInVariableExists) {
                    inVariables.Add(CreateVariable(string.Format("V_ProcessDataIn_[{0}]", i), Constants.VariableIndexVProcessDataInput, processData[i].ProcessDataIn, processData[i].Condition, idToCondition));
                }
                if (processData[i].ProcessDataOut != null && processDataOutVariableExists) {
                    outVariables.Add(CreateVariable(string.Format("V_ProcessDataOut_[{0}]", i), Constants.VariableIndexVProcessDataOutput, processData[i].ProcessDataOut, processData[i].Condition, idToCondition));
                }
            }
            if (inVariables.Count > 0 || outVariables.Count > 0) {
                var newVariables = new List<VariableCollectionTVariable>();
                if (variables.Variable != null) {
                    newVariables.AddRange(variables.Variable);
                }
                newVariables.AddRange(inVariables);
                newVariables.AddRange(outVariables);
                variables.Variable = newVariables.ToArray();
            }
            // Counts replaced references over all menus, so each replaced reference gets a
            // distinct first number in its submenu ids.
            int menuIndexCounter = 0;
            var newMenus = new List<MenuT>();
            MenuT[] menus = device.ProfileBody.DeviceFunction.UserInterface.MenuCollection.Menu;
            foreach (MenuT menu in menus) {
                if (menu.Items == null) {
                    continue;
                }
                var newItems = new List<object>();
                bool replaced = false;
                foreach (object item in menu.Items) {
                    UIDataItemRefT reference = item as UIDataItemRefT;
                    if (reference == null || (reference.variableId != ProcessDataInId && reference.variableId != ProcessDataOutId)) {
                        newItems.Add(item);
                        continue;
                    }
                    bool isIn = reference.variableId == ProcessDataInId;
                    // One reference may become several menu links; when the side has no variables,
                    // or none fits, the reference is removed from the menu and nothing takes its
                    // place.
                    newItems.AddRange(ResolveVariableRef(newMenus, menuIndexCounter++, reference, isIn, isIn ? inVariables : outVariables, idToCondition));
                    replaced = true;
                }
                if (replaced) {
                    menu.Items = newItems.ToArray();
                }
            }
            // Generated submenus are appended after all original menus and are not scanned
            // themselves, because the loop ran over the original array.
            if (newMenus.Count > 0) {
                var menusList = new List<MenuT>(menus);
                menusList.AddRange(newMenus);
                device.ProfileBody.DeviceFunction.UserInterface.MenuCollection.Menu = menusList.ToArray();
            }
        }

        /// <summary>
        /// Every input variable gets the standard input index and every output variable the
        /// standard output index. The id must be new, since Dictionary.Add throws on a duplicate;
        /// the condition may be null, and then the later menu link carries none.
        /// </summary>
        private static VariableCollectionTVariable CreateVariable(string id, ushort index, ProcessDataItemT item, ConditionT condition, Dictionary<string, ConditionT> idToCondition)
        {
            // Shares the datatype object with the process-data entry rather than copying it.
            var variable = new VariableCollectionTVariable { id = id, Item = item.Item, Name = item.Name, index = index, @dynamic = true };
            idToCondition.Add(id, condition);
            return variable;
        }

        /// <summary>
        /// Strips both standard references from the collection and reports each one found; the
        /// other references keep their order. A null list leaves both flags false, so no
        /// per-variant variables are made.
        /// </summary>
        private static void RemoveProcessDataInOut(VariableCollectionT variables, out bool processDataInVariableExists, out bool processDataOutVariableExists)
        {
            processDataInVariableExists = false;
            processDataOutVariableExists = false;
            if (variables.StdVariableRef == null) {
                return;
            }
            var remaining = new List<StdVariableRefT>();
            foreach (StdVariableRefT refT in variables.StdVariableRef) {
                if (refT.id == ProcessDataInId) {
                    processDataInVariableExists = true;
                } else if (refT.id == ProcessDataOutId) {
                    processDataOutVariableExists = true;
                } else {
                    remaining.Add(refT);
                }
            }
            variables.StdVariableRef = remaining.ToArray();
        }

        /// <summary>
        /// A variable reference fits any variant. A record item reference fits only a variant whose
        /// datatype is a record with an item of the same subindex: subindex 3 fits a record with
        /// items 1 to 4 but not an integer type. A DatatypeRef still in Item never matches.
        /// </summary>
        private static bool IsUsageValid(UIDataItemRefT reference, object variableItem)
        {
            UIRecordItemRefT recordItemRef = reference as UIRecordItemRefT;
            if (recordItemRef == null) {
                return true;
            }
            RecordT recordType = variableItem as RecordT;
            if (recordType != null) {
                foreach (RecordItemT recordItem in recordType.RecordItem) {
                    if (recordItem.subindex == recordItemRef.subindex) {
                        return true;
                    }
                }
            }
            return false;
        }

        private static List<object> ResolveVariableRef(List<MenuT> newMenus, int newMenuIndex, UIDataItemRefT originalRef, bool isIn, List<VariableCollectionTVariable> variables, Dictionary<string, ConditionT> idToCondition)
        {
            int variableIndex = 0;
            var links = new List<object>();
            foreach (VariableCollectionTVariable variable in variables) {
                if (!IsUsageValid(originalRef, variable.Item)) {
                    continue;
                }
                UIDataItemRefT copy;
                // The XmlSerializer round trip gives each submenu its own copy of the reference,
                // using the reference's runtime type, with attributes such as subindex, gradient,
                // offset, unit and display format kept; only variableId is changed afterwards.
                using (var ms = new MemoryStream()) {
                    var serializer = new XmlSerializer(originalRef.GetType());
                    serializer.Serialize(ms, originalRef);
                    ms.Seek(0, SeekOrigin.Begin);
                    copy = (UIDataItemRefT)serializer.Deserialize(ms);
                }
                copy.variableId = variable.id;
                // The second number counts only fitting variables: for the first replaced input
                // reference with two fitting variants, the ids are V_ProcessDataInMenu_[0]_[0] and
                // V_ProcessDataInMenu_[0]_[1].
                var newMenu = new MenuT {
                    id = string.Format(isIn ? "V_ProcessDataInMenu_[{0}]_[{1}]" : "V_ProcessDataOutMenu_[{0}]_[{1}]", newMenuIndex, variableIndex++),
                    Items = new object[] { copy },
                    Name = new TextRefT { textId = isIn ? "STD_TI_ProcessDataInput" : "STD_TI_ProcessDataOutput" }
                };
                newMenus.Add(newMenu);
                // The lookup cannot miss, since every variable in the list was registered by
                // CreateVariable.
                links.Add(new UIMenuRefT { menuId = newMenu.id, Condition = idToCondition[variable.id] });
            }
            return links;
        }
    }
}
