/*
 * Builds a device's user-interface menu tree from parsed IODD 1.1 menu definitions and wraps it,
 * with the role menu sets, in a UserInterfaceInfo. InstantiateMenus first indexes the definitions
 * by id. It then builds every menu recursively, resolving menu references at once and leaving
 * variable and record-item references as placeholders. Next it swaps each placeholder for a real
 * item built from the supplied variables, and finally attaches condition updaters so that variable
 * values can drive the referenced menus. All working state lives in instance fields that are reset
 * at the start of each call, so the steps only work in that order.
 */
using System;
using System.Collections.Generic;
using DradeNia.DDInterpreter.BusinessLogic;
using DradeNia.DDInterpreter.BusinessLogic.DDManagement.XSDObjectModel_IODD_1_1;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Presentation;
using BasicComponents.BasicDeviceModel;
using BasicComponents.BasicDeviceModel.Parameter;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Factory.Instantiators
{
    /// <summary>
    /// One instance can serve several InstantiateMenus calls in sequence, because each call starts
    /// from fresh menu collections; calls sharing one instance concurrently would share those
    /// fields.
    /// </summary>
    public class MenuInstantiator_IODD_1_1
    {
        #region Class implementation

        #region private member variables

        /// <summary>
        /// Menu definitions keyed by id, filled at the start of InstantiateMenus and read by
        /// InstantiateMenu when resolving references.
        /// </summary>
        private Dictionary<string, MenuT> _availableMenus;
        /// <summary>
        /// Mapped once from the session infrastructure and handed to every Menu this class creates.
        /// </summary>
        private readonly IDeviceModelInfrastructure _deviceModelInfrastructure;
        private IEventInfoCollection _eventInfoCollection;
        /// <summary>
        /// Menus built so far, keyed by id; a menu is added only after all of its items are
        /// processed.
        /// </summary>
        private MenuCollection _instantiatedMenus;
        private readonly ISessionInfrastructure _sessionInfrastructure;
        /// <summary>
        /// Replaced by the caller's collection on each call and used to resolve placeholders and
        /// condition variables.
        /// </summary>
        private VariableCollection _variableCollection;

        #endregion

        #region Constructor/Destructor

        /// <summary>
        /// Starts with empty collections so the fields are never null before the first
        /// InstantiateMenus call.
        /// </summary>
        public MenuInstantiator_IODD_1_1(ISessionInfrastructure sessionInfrastructure)
        {
            _sessionInfrastructure = sessionInfrastructure;
            _instantiatedMenus = new MenuCollection();
            _availableMenus = new Dictionary<string, MenuT>();
            _variableCollection = new VariableCollection();
            _eventInfoCollection = new EventInfoCollection();
            _deviceModelInfrastructure = InfrastructureMapper.Map(sessionInfrastructure);
        }

        #endregion

        #region public methods

        /// <summary>
        /// Requires device.ProfileBody.DeviceFunction.UserInterface and its MenuCollection to be
        /// present. Placeholders are replaced only after every menu exists, and condition updaters
        /// are built last because they look up target menus in the finished collection.
        /// </summary>
        public UserInterfaceInfo InstantiateMenus(IODevice device, VariableCollection variableCollection, IEventInfoCollection eventInfoCollection, IFeatures features)
        {
            if(device == null)
            {
                throw new ArgumentNullException("device");
            }

            // Resetting here discards menus from any earlier call, so results from two devices
            // never mix.
            _instantiatedMenus = new MenuCollection();
            _availableMenus = new Dictionary<string, MenuT>();
            _variableCollection = variableCollection;
            _eventInfoCollection = eventInfoCollection;

            foreach(MenuT menu in device.ProfileBody.DeviceFunction.UserInterface.MenuCollection.Menu)
            {
                // Dictionary.Add throws on a duplicate menu id, so two definitions sharing an id
                // abort the whole instantiation.
                _availableMenus.Add(menu.id, menu);
            }

            foreach(MenuT menu in _availableMenus.Values)
            {
                // Menus already built as children of an earlier menu are skipped inside
                // InstantiateMenu, so each id is built exactly once.
                InstantiateMenu(menu.id);
            }

            foreach(Menu instantiatedMenu in _instantiatedMenus)
            {
                ReplaceMenuItems(instantiatedMenu, features);
            }

            // Walks the definitions rather than the built menus, because conditions are stored on
            // the UIMenuRefT entries of each parent definition.
            foreach(MenuT menu in _availableMenus.Values)
            {
                CreateMenuConditionUpdaters(menu);
            }

            UserInterfaceT userInterfaceT = device.ProfileBody.DeviceFunction.UserInterface;
            return CreateUserInterfaceInfo(userInterfaceT);
        }

        #endregion

        #region private methods

        /// <summary>
        /// Returns null for a null reference or for an id that was never instantiated, so a role
        /// menu set can hold empty slots instead of failing.
        /// </summary>
        private IMenu CreateMenu(UIMenuRefSimpleT uiMenuRefSimpleT)
        {
            IMenu menu = null;

            if(uiMenuRefSimpleT != null)
            {
                string menuId = uiMenuRefSimpleT.menuId;

                if(_instantiatedMenus.ContainsKey(menuId))
                {
                    menu = _instantiatedMenus[menuId];
                }
            }

            return menu;
        }

        /// <summary>
        /// Picks the updater from the data type of the parameter the condition tests; only
        /// UInteger, Integer and Bool are supported, and any other type throws
        /// InstantiatorException.
        /// </summary>
        private static MenuConditionUpdaterBase CreateMenuConditionUpdater(IType valueType)
        {
            if(valueType == null)
            {
                throw new ArgumentNullException("valueType");
            }

            MenuConditionUpdaterBase menuConditionUpdater = null;

            if(valueType.Datatype == DataType.UInteger)
            {
                menuConditionUpdater = new UIntegerTypeMenuConditionUpdater();
            }
            else if(valueType.Datatype == DataType.Integer)
            {
                menuConditionUpdater = new IntegerTypeMenuConditionUpdater();
            }
            else if(valueType.Datatype == DataType.Bool)
            {
                menuConditionUpdater = new BooleanTypeMenuConditionUpdater();
            }
            else
            {
                throw new InstantiatorException("Reference to menu updater was not a UInteger, Integer or Boolean.");
            }

            return menuConditionUpdater;
        }

        /// <summary>
        /// Groups the parent's menu references by target menu id, so two references to menu X with
        /// conditions on different values end up in one list for X. One updater is shared per
        /// target: its type comes from whichever parameter matched first in that group, and later
        /// conditions in the group, even on other variables, reuse it.
        /// </summary>
        private void CreateMenuConditionUpdaters(MenuT menu)
        {
            List<UIMenuRefT> uiMenuRefTs = new List<UIMenuRefT>();

            foreach(object obj in menu.Items)
            {
                // An exact type comparison, so subclasses of UIMenuRefT are not collected.
                if(obj.GetType() == typeof(UIMenuRefT))
                {
                    uiMenuRefTs.Add((UIMenuRefT) obj);
                }
            }

            if(uiMenuRefTs.Count > 0)
            {
                Dictionary<string, List<ConditionT>> conditionPerUiMenu = new Dictionary<string, List<ConditionT>>();

                foreach(UIMenuRefT reference in uiMenuRefTs)
                {
                    if(conditionPerUiMenu.ContainsKey(reference.menuId))
                    {
                        conditionPerUiMenu[reference.menuId].Add(reference.Condition);
                    }
                    else
                    {
                        List<ConditionT> ctl = new List<ConditionT>();
                        // Null conditions are stored too; the loop below skips them, so an
                        // unconditional menu reference gets no updater.
                        ctl.Add(reference.Condition);
                        conditionPerUiMenu.Add(reference.menuId, ctl);
                    }
                }

                foreach(var kvp in conditionPerUiMenu)
                {
                    MenuConditionUpdaterBase mcub = null;

                    foreach(ConditionT cond in kvp.Value)
                    {
                        if(cond != null)
                        {
                            string variableId = cond.variableId;
                            // With a subindex, the condition targets one element of a record or
                            // array variable, matched by SubIndex; if no element matches, the
                            // condition is silently ignored.
                            if(cond.subindexSpecified)
                            {
                                byte subIndex = cond.subindex;
                                // Exact type checks, so a subclass of RecordVariable or
                                // ArrayVariable falls through to the exception branch.
                                if(_variableCollection[variableId].GetType() == typeof(RecordVariable))
                                {
                                    foreach(IRecordItem recordItem in ((RecordVariable) _variableCollection[variableId]).RecordItems)
                                    {
                                        if(recordItem.SubIndex == subIndex)
                                        {
                                            if(mcub == null)
                                            {
                                                mcub = CreateMenuConditionUpdater(recordItem.Type);
                                            }

                                            // Each matching condition registers its value and
                                            // target menu, then passes the shared updater to the
                                            // element's AddUpdater, so the same updater may be
                                            // passed to one parameter more than once.
                                            mcub.AddUpdateCondition(cond.value, (Menu) _instantiatedMenus[kvp.Key]);
                                            ((PrimitiveParameter) recordItem).AddUpdater(mcub);
                                        }
                                    }
                                }
                                else if(_variableCollection[variableId].GetType() == typeof(ArrayVariable))
                                {
                                    foreach(IArrayElement arrayElement in ((ArrayVariable) _variableCollection[variableId]).ArrayElements)
                                    {
                                        if(arrayElement.SubIndex == subIndex)
                                        {
                                            if(mcub == null)
                                            {
                                                mcub = CreateMenuConditionUpdater(arrayElement.Type);
                                            }

                                            mcub.AddUpdateCondition(cond.value, (Menu) _instantiatedMenus[kvp.Key]);
                                            ((PrimitiveParameter) arrayElement).AddUpdater(mcub);
                                        }
                                    }
                                }
                                else
                                {
                                    throw new InstantiatorException("The variable type was not a RecordVariable, or ArrayVariable.");
                                }
                            }
                            else
                            {
                                // Without a subindex, the whole variable is the condition source
                                // and must be castable to PrimitiveParameter.
                                IVariable variable = _variableCollection[variableId];
                                if(mcub == null)
                                {
                                    mcub = CreateMenuConditionUpdater(variable.Type);
                                }

                                mcub.AddUpdateCondition(cond.value, (Menu) _instantiatedMenus[kvp.Key]);
                                ((PrimitiveParameter) variable).AddUpdater(mcub);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Fills the four role slots independently; any slot whose reference is missing or
        /// unresolved stays null.
        /// </summary>
        private MenuSet CreateMenuSet(MenuSetT menuSetT)
        {
            return new MenuSet
            {
                DiagnosisMenu = CreateMenu(menuSetT.DiagnosisMenu),
                IdentificationMenu = CreateMenu(menuSetT.IdentificationMenu),
                ObservationMenu = CreateMenu(menuSetT.ObservationMenu),
                ParameterMenu = CreateMenu(menuSetT.ParameterMenu)
            };
        }

        /// <summary>
        /// The full menu collection is always set, but each of the three role menu sets is set only
        /// when the definition contains it, leaving absent roles untouched.
        /// </summary>
        private UserInterfaceInfo CreateUserInterfaceInfo(UserInterfaceT userInterfaceT)
        {
            UserInterfaceInfo userInterfaceInfo = new UserInterfaceInfo(_sessionInfrastructure);

            userInterfaceInfo.SetMenuCollection(_instantiatedMenus);

            MenuSetT menuSetT = userInterfaceT.MaintenanceRoleMenuSet;
            if(menuSetT != null)
            {
                MenuSet menuSet = CreateMenuSet(menuSetT);
                userInterfaceInfo.SetMaintenanceMenuSet(menuSet);
            }

            menuSetT = userInterfaceT.ObserverRoleMenuSet;
            if(menuSetT != null)
            {
                MenuSet menuSet = CreateMenuSet(menuSetT);
                userInterfaceInfo.SetObserverMenuSet(menuSet);
            }

            menuSetT = userInterfaceT.SpecialistRoleMenuSet;
            if(menuSetT != null)
            {
                MenuSet menuSet = CreateMenuSet(menuSetT);
                userInterfaceInfo.SetSpecialistMenuSet(menuSet);
            }

            return userInterfaceInfo;
        }

        /// <summary>
        /// Builds one menu and, depth first, any menus it references. A menu that is already built
        /// returns early, so a menu referenced by several parents becomes one shared instance.
        /// </summary>
        private void InstantiateMenu(string menuId)
        {
            if(_instantiatedMenus.ContainsKey(menuId))
            {
                return;
            }

            if(!_availableMenus.ContainsKey(menuId))
            {
                // Raised for a reference to an id with no definition; when reached through
                // recursion it is wrapped again by each parent's catch below.
                throw new InstantiatorException("Referenced menu not found: " + menuId);
            }

            MenuT menuT = _availableMenus[menuId];
            Menu menu = new Menu(_deviceModelInfrastructure);

            menu.Id = menuId;

            // Item types other than the three handled here are ignored and produce nothing in the
            // menu.
            foreach(object obj in menuT.Items)
            {
                Type objectType = obj.GetType();
                try
                {
                    if(objectType == typeof(UIVariableRefT))
                    {
                        // Variable references become placeholders because they are resolved later
                        // by ReplaceMenuItems against the variable collection.
                        InstantiationDummyMenuItem_IODD_1_1 dummy = new InstantiationDummyMenuItem_IODD_1_1();
                        dummy.UIVariableRefT = (UIVariableRefT) obj;
                        menu.AddMenuItemToCollection(dummy);
                    }
                    else if(objectType == typeof(UIRecordItemRefT))
                    {
                        InstantiationDummyMenuItem_IODD_1_1 dummy = new InstantiationDummyMenuItem_IODD_1_1();
                        dummy.UIRecordItemRefT = (UIRecordItemRefT) obj;
                        menu.AddMenuItemToCollection(dummy);
                    }
                    else if(objectType == typeof(UIMenuRefT))
                    {
                        string referencedMenuId = ((UIMenuRefT) obj).menuId;
                        if(!_instantiatedMenus.ContainsKey(referencedMenuId))
                        {
                            // Builds the child before it is attached, so the child's own items and
                            // sub-menus are complete by the time the parent adds it.
                            InstantiateMenu(referencedMenuId);
                        }

                        Menu referencedMenu = (Menu) _instantiatedMenus[referencedMenuId];
                        menu.AddMenuToCollection(referencedMenu);
                    }
                }
                catch(Exception ex)
                {
                    // Any failure while handling an item, including casts and nested
                    // instantiation, is rethrown as InstantiatorException carrying the offending
                    // item.
                    throw new InstantiatorException(obj, ex);
                }
            }

            // The display name key comes from the definition's Name textId, falling back to the
            // menu id when no Name is given.
            if(menuT.Name != null)
            {
                menu.NameKey = menuT.Name.textId;
            }
            else
            {
                menu.NameKey = menuT.id;
            }

            // The menu is added only here, after all of its items, so lookups by id see only
            // finished menus.
            _instantiatedMenus.Add(menu.Id, menu);
        }

        /// <summary>
        /// Resolves one placeholder against the variable collection and swaps it in place within
        /// the menu. A placeholder holding neither reference kind is left untouched and is caught
        /// by the second pass in ReplaceMenuItems.
        /// </summary>
        private void ReplaceMenuItem(IMenuItem menuItem, Menu menu, IFeatures features)
        {
            if(menuItem.GetType() != typeof(InstantiationDummyMenuItem_IODD_1_1))
            {
                throw new ArgumentException("Wrong type passed.", "menuItem");
            }

            if(menuItem == null)
            {
                throw new ArgumentNullException("menuItem");
            }

            if(menu == null)
            {
                throw new ArgumentNullException("menu");
            }

            InstantiationDummyMenuItem_IODD_1_1 dummy = (InstantiationDummyMenuItem_IODD_1_1) menuItem;

            if(dummy.IsUIVariableRefT)
            {
                UIVariableRefT uiVariableRefT = dummy.UIVariableRefT;
                string variableId = uiVariableRefT.variableId;
                if(_variableCollection.ContainsKey(variableId))
                {
                    IVariable variable = _variableCollection[variableId];
                    // Only variable references receive the features object when their real menu
                    // item is created.
                    IMenuItem newMenuItem = MenuVariableRefInstantiator_IODD_1_1.CreateVariableRefMenuItem(uiVariableRefT, variable, _eventInfoCollection, features);
                    menu.ReplaceMenuItemWithinCollection(dummy, newMenuItem);
                }
                else
                {
                    // A reference to a variable id absent from the supplied collection stops
                    // instantiation with InterpreterException.
                    throw new InterpreterException("Referenced variableId: " + variableId + " not found!");
                }
            }
            else if(dummy.IsUIRecordItemRefT)
            {
                UIRecordItemRefT recordItemRefT = dummy.UIRecordItemRefT;
                string variableRefId = recordItemRefT.variableId;
                if(_variableCollection.ContainsKey(variableRefId))
                {
                    IVariable variable = _variableCollection[variableRefId];
                    // Record-item references are built from the whole variable; the record-item
                    // instantiator receives the reference to select the element.
                    IMenuItem newMenuItem = MenuRecordItemRefInstantiator_IODD_1_1.CreateRecordItemRefMenuItem(recordItemRefT, variable, _eventInfoCollection);
                    menu.ReplaceMenuItemWithinCollection(dummy, newMenuItem);
                }
                else
                {
                    throw new InterpreterException("Referenced variableId: " + variableRefId + " not found!");
                }
            }
        }

        /// <summary>
        /// Expects every item in the menu to be a placeholder; any other item throws
        /// InstantiatorException, so running this a second time on an already processed menu fails.
        /// </summary>
        private void ReplaceMenuItems(Menu menu, IFeatures features)
        {
            for(int i = 0; i < menu.MenuItems.Count; i++)
            {
                IMenuItem menuItem = menu.MenuItems[i];
                // Items are visited by index and replaced during the loop, so the replacement must
                // keep the item at the same position for the count and order to stay valid.
                if(menuItem.GetType() == typeof(InstantiationDummyMenuItem_IODD_1_1))
                {
                    ReplaceMenuItem(menuItem, menu, features);
                }
                else
                {
                    throw new InstantiatorException(menuItem);
                }
            }

            // if type of menu item in collection is still InstantiationDummyMenuItem_IODD_1_1 throw an error.
            for(int i = 0; i < menu.MenuItems.Count; i++)
            {
                // The second pass confirms that no replacement left a null or an unresolved
                // placeholder behind.
                if(menu.MenuItems[i] == null)
                {
                    throw new InstantiatorException("Menu item was null!");
                }

                if(menu.MenuItems[i].GetType() == typeof(InstantiationDummyMenuItem_IODD_1_1))
                {
                    throw new InstantiatorException(menu.MenuItems[i]);
                }
            }
        }

        #endregion

        #endregion
    }
}
