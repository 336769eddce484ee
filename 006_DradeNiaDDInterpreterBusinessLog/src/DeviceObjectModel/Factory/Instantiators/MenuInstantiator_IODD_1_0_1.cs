/*
 * Builds a UserInterfaceInfo from the menu section of an IODD 1.0.1 device description.
 * InstantiateMenus first indexes the raw MenuT definitions by id, then builds every Menu,
 * recursing into referenced submenus; variable and record-item references become placeholder items
 * at first. A second pass swaps each placeholder for a real menu item built from the caller's
 * variable collection. A third pass attaches condition updaters to the variables that conditional
 * menu references depend on, and finally the role-based menu sets are assembled. The passes share
 * the fields as per-call state, so they must run in this order.
 */
using System;
using System.Collections.Generic;

using DradeNia.DDInterpreter.BusinessLogic.DDManagement;
using DradeNia.DDInterpreter.BusinessLogic.DDManagement.XSDObjectModel_IODD_1_0_1;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Presentation;

using BasicComponents.BasicDeviceModel;
using BasicComponents.BasicDeviceModel.Parameter;



namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Factory.Instantiators
{
	/// <summary>
	/// Instantiation of a complete <see cref="UserInterfaceInfo"/>.
	/// </summary>
	public class MenuInstantiator_IODD_1_0_1
	{
		#region fields

		/// <summary>
		/// Raw menu definitions keyed by id, filled before any menu is built so that a reference to
		/// a menu defined later in the device can still be resolved.
		/// </summary>
		Dictionary<string, MenuT> _availableMenus;
		readonly IDeviceModelInfrastructure _deviceModelInfrastructure;
		IEventInfoCollection _eventInfoCollection;
		/// <summary>
		/// Built menus keyed by id; an entry here marks a menu as finished, so a menu referenced
		/// from several places is built only once and shared.
		/// </summary>
		MenuCollection _instantiatedMenus;
		readonly ISessionInfrastructure _sessionInfrastructure;
		/// <summary>
		/// Set by the caller on each InstantiateMenus call; the empty collection from the
		/// constructor is replaced there.
		/// </summary>
		VariableCollection _variableCollection;
		#endregion fields


		/// <summary>
		/// Initializes a new instance of the <see cref="MenuInstantiator_IODD_1_0_1"/> class.
		/// </summary>
		/// <param name="sessionInfrastructure">
		/// The session infrastructure.
		/// </param>
		public MenuInstantiator_IODD_1_0_1(ISessionInfrastructure sessionInfrastructure)
		{
			_sessionInfrastructure = sessionInfrastructure;
			_instantiatedMenus = new MenuCollection();
			_availableMenus = new Dictionary<string, MenuT>();
			_variableCollection = new VariableCollection();
			_eventInfoCollection = new EventInfoCollection();

			// This must be done last - one constructor must not reference things not already constructed...
			_deviceModelInfrastructure = InfrastructureMapper.Map(sessionInfrastructure);
		}


		/// <summary>
		/// Instantiates all menus in an IODD device.
		/// </summary>
		public UserInterfaceInfo InstantiateMenus(IODevice device, VariableCollection variableCollection, IEventInfoCollection eventInfoCollection)
		{
			// Only device is checked; a null variableCollection fails later, when a placeholder is
			// replaced or an updater is created.
			if (device == null) // #typecheck
			{
				throw new ArgumentNullException("device"); // #exceptionoptout
			} // #typecheck


			// All per-call state is reset, so calling again on the same instance starts empty; a
			// duplicate menu id in the device makes the Add in the following loop throw
			// ArgumentException.
			_instantiatedMenus = new MenuCollection();
			_availableMenus = new Dictionary<string, MenuT>();
			_variableCollection = variableCollection;
			_eventInfoCollection = eventInfoCollection;


			//
			//	Find all menus in the device and collect their ids in a collection for easy acces by menu id.
			//
			foreach (MenuT menuT in device.ProfileBody.DeviceFunction.UserInterface.MenuCollection.Menu)
			{
				// #menunameunique
				_availableMenus.Add(menuT.id, menuT);
			}

			// Make sure all menus are in the instantiated menu collection.
			foreach (MenuT menuT in _availableMenus.Values)
			{
				// Menus already built as a submenu of an earlier menu return early inside
				// InstantiateMenu.
				InstantiateMenu(menuT.id);
			}

			// Replace all dummy menu items with actual menu items.
			foreach (Menu menu in _instantiatedMenus)
			{
				// Runs only after all menus exist; ReplaceMenuItems throws for any item in
				// MenuItems that is not a placeholder.
				ReplaceMenuItems(menu);
			}

			// Create condition based menu updaters
			foreach (MenuT menuT in _availableMenus.Values)
			{
				// Must follow instantiation, because each updater looks up its target Menu by id
				// in _instantiatedMenus.
				CreateMenuConditionUpdaters(menuT);
			}

			UserInterfaceT uiT = device.ProfileBody.DeviceFunction.UserInterface;
			return CreateUserInterfaceInfo(uiT);
		}


		/// <summary>
		/// Returns null when the reference is absent or names a menu that was not built, so a
		/// MenuSet slot may stay null.
		/// </summary>
		IMenu CreateMenu(UIMenuRefSimpleT uiMenuRefSimpleT)
		{
			IMenu instantiatedMenu = null; // #notnull

			if (uiMenuRefSimpleT != null) // #nullcheck
			{
				string menuId = uiMenuRefSimpleT.menuId;
				if (_instantiatedMenus.ContainsKey(menuId)) // #nullcheck
				{
					instantiatedMenu = _instantiatedMenus[menuId];
				}
			}
			return instantiatedMenu;
		}


		/// <summary>
		/// Chooses the updater from the datatype of the value the condition tests; for example, a
		/// condition on a UInteger variable gets a UIntegerTypeMenuConditionUpdater, while a
		/// string-typed variable throws.
		/// </summary>
		static MenuConditionUpdaterBase CreateMenuConditionUpdater(IType valueType)
		{
			if (valueType == null) // #typecheck #notnull
			{
				throw new ArgumentNullException("valueType"); // #exceptionoptout
			} // #typecheck #notnull

			MenuConditionUpdaterBase updater;
			if (valueType.Datatype == DataType.UInteger)
			{
				updater = new UIntegerTypeMenuConditionUpdater();
			}
			else if (valueType.Datatype == DataType.Integer)
			{
				updater = new IntegerTypeMenuConditionUpdater();
			}
			else if (valueType.Datatype == DataType.Bool)
			{
				updater = new BooleanTypeMenuConditionUpdater();
			}
			else
			{
				throw new InstantiatorException("Reference to menu updater was not a UInteger, Integer or Boolean."); // #exceptionoptout
			}

			return updater;
		}


		/// <summary>
		/// Groups the conditional submenu references of one menu by target menu id, then gives each
		/// target one updater and registers that updater on every variable or subelement its
		/// conditions read.
		/// </summary>
		void CreateMenuConditionUpdaters(MenuT menu)
		{
			// Get a filtered collection with UIMenuRefT objects.
			List<UIMenuRefT> uiMenuRefTs = new List<UIMenuRefT>();

			// Exact type comparison, so only items whose runtime type is UIMenuRefT are collected;
			// variable and record-item references are ignored here.
			foreach (Object item in menu.Items)
			{
				if (item.GetType() == typeof(UIMenuRefT))
				{
					uiMenuRefTs.Add((UIMenuRefT)item);
				}
			}

			// Create menu updaters
			if (uiMenuRefTs.Count > 0)
			{
				// Condition lists for different menus
				Dictionary<string, List<ConditionT>> conditionLists = new Dictionary<string, List<ConditionT>>();

				// Populate different condition lists
				foreach (UIMenuRefT uiMenuRefT in uiMenuRefTs)
				{
					// Two references to menu "M2" with conditions value 1 and value 2 end up in
					// one list under key "M2", and so share one updater.
					if (conditionLists.ContainsKey(uiMenuRefT.menuId))
					{
						conditionLists[uiMenuRefT.menuId].Add(uiMenuRefT.Condition);
					}
					else
					{
						List<ConditionT> conditions = new List<ConditionT>();
						conditions.Add(uiMenuRefT.Condition);
						conditionLists.Add(uiMenuRefT.menuId, conditions);
					}
				}

				// Create updaters
				foreach (KeyValuePair<string, List<ConditionT>> conditionList in conditionLists)
				{
					// Created lazily from the type of the first matching variable or subelement;
					// later conditions in the same group only add their value and target menu to
					// it.
					MenuConditionUpdaterBase updater = null;

					foreach (ConditionT condition in conditionList.Value)
					{
						// Check for null references.
						if (condition != null)
						{
							// References without a condition are skipped and get no updater.
							string variableId = condition.variableId;

							// Check if we have to select subindex
							if (condition.subindexSpecified)
							{
								byte subIndex = condition.subindex;
								// Exact type comparison, so a subclass of RecordVariable or
								// ArrayVariable reaches the exception branch.
								Type variableType = _variableCollection[variableId].GetType();

								if ((variableType == typeof(RecordVariable)))
								{
									// Every record item with the matching subindex receives the
									// updater; when none matches, nothing is attached and no error
									// is raised.
									foreach (IRecordItem recordItem in ((RecordVariable)_variableCollection[variableId]).RecordItems)
									{
										if (recordItem.SubIndex == subIndex)
										{
											if (updater == null)
											{
												updater = CreateMenuConditionUpdater(recordItem.Type);
											}

											// Add updater conditions
											updater.AddUpdateCondition(condition.value, (Menu)_instantiatedMenus[conditionList.Key]);

											// Add updater
											((PrimitiveParameter)recordItem).AddUpdater(updater);
										}
									}
								}
								else if ((variableType == typeof(ArrayVariable)))
								{
									foreach (IArrayElement arrayElement in ((ArrayVariable)_variableCollection[variableId]).ArrayElements)
									{
										if (arrayElement.SubIndex == subIndex)
										{
											if (updater == null)
											{
												updater = CreateMenuConditionUpdater(arrayElement.Type);
											}

											// Add updater conditions
											updater.AddUpdateCondition(condition.value, (Menu)_instantiatedMenus[conditionList.Key]);

											// Add updater
											((PrimitiveParameter)arrayElement).AddUpdater(updater);
										}
									}
								}
								else
								{
									// A subindex condition is only valid on a record or array
									// variable.
									throw new InstantiatorException("The variable type was not a RecordVariable, or ArrayVariable."); // #exceptionoptout
								}
							}
							else // Do not take subindex, but the whole object
							{
								// The whole-variable case casts the variable to
								// PrimitiveParameter, so a variable of any other kind throws
								// InvalidCastException.
								IVariable variable = _variableCollection[variableId];
								if (updater == null)
								{
									updater = CreateMenuConditionUpdater(variable.Type);
								}

								// Add updater conditions
								updater.AddUpdateCondition(condition.value, (Menu)_instantiatedMenus[conditionList.Key]);

								// Add updater
								((PrimitiveParameter)variable).AddUpdater(updater);
							}

						}
					}
				}
			}
		}


		/// <summary>
		/// Each of the four slots is filled independently and is null when its reference is missing
		/// or unresolved.
		/// </summary>
		MenuSet CreateMenuSet(MenuSetT menuSetT)
		{
			return new MenuSet
				{
					DiagnosisMenu = CreateMenu(menuSetT.DiagnosisMenu),
					IdentificationMenu = CreateMenu(menuSetT.IdentificationMenu),
					ObservationMenu = CreateMenu(menuSetT.ObservationMenu),
					ParameterMenu = CreateMenu(menuSetT.ParameterMenu)
				};
		}


		UserInterfaceInfo CreateUserInterfaceInfo(UserInterfaceT userInterfaceT)
		{
			UserInterfaceInfo userInterfaceInfo = new UserInterfaceInfo(_sessionInfrastructure);
			// The full collection is handed over, including menus not referenced by any role set.
			userInterfaceInfo.SetMenuCollection(_instantiatedMenus);

			// #hassetter // #hasgetter
			MenuSetT maintenanceMenuSetT = userInterfaceT.MaintenanceRoleMenuSet;
			// A role set absent from the device leaves the matching setter uncalled.
			if (maintenanceMenuSetT != null)
			{
				MenuSet maintenanceMenuSet = CreateMenuSet(maintenanceMenuSetT);
				userInterfaceInfo.SetMaintenanceMenuSet(maintenanceMenuSet);
			}

			// #hassetter // #hasgetter
			MenuSetT observerMenuSetT = userInterfaceT.ObserverRoleMenuSet;
			if (observerMenuSetT != null)
			{
				MenuSet observerMenuSet = CreateMenuSet(observerMenuSetT);
				userInterfaceInfo.SetObserverMenuSet(observerMenuSet);
			}

			// #hassetter // #hasgetter
			MenuSetT specialistMenuSetT = userInterfaceT.SpecialistRoleMenuSet;
			if (specialistMenuSetT != null)
			{
				MenuSet specialistMenuSet = CreateMenuSet(specialistMenuSetT);
				userInterfaceInfo.SetSpecialistMenuSet(specialistMenuSet);
			}

			return userInterfaceInfo;
		}


		/// <summary>
		/// Builds one menu and, recursively, every submenu it references; the menu is registered
		/// only after its items are processed, so referenced submenus are always registered before
		/// the menus that contain them.
		/// </summary>
		void InstantiateMenu(string menuId)
		{
			if (_instantiatedMenus.ContainsKey(menuId)) // #duplicatecheck
			{
				return;
			}

			// Reached when a menu reference names an id that does not exist in the device.
			if (!_availableMenus.ContainsKey(menuId)) // #duplicatecheck
			{
				throw new InstantiatorException("Referenced menu not found: " + menuId);
			}
			MenuT menuT = _availableMenus[menuId];

			// #idunique
			Menu menu = new Menu(_deviceModelInfrastructure) { Id = menuId };

			// Add all menu items
			foreach (Object menuItem in menuT.Items)
			{
				// Exact type comparison; items of any other type are silently left out of the
				// menu.
				Type itemType = menuItem.GetType();
				try
				{
					if (itemType == typeof(UIVariableRefT))
					{
						// The placeholder keeps the item at its position in the menu until
						// ReplaceMenuItems swaps in the real item.
						InstantiationDummyMenuItem_IODD_1_0_1 instantiationDummyMenuItem = new InstantiationDummyMenuItem_IODD_1_0_1();
						instantiationDummyMenuItem.UIVariableRefT = (UIVariableRefT)menuItem;
						menu.AddMenuItemToCollection(instantiationDummyMenuItem);
					}
					else if (itemType == typeof(UIRecordItemRefT))
					{
						InstantiationDummyMenuItem_IODD_1_0_1 instantiationDummyMenuItem = new InstantiationDummyMenuItem_IODD_1_0_1();
						instantiationDummyMenuItem.UIRecordItemRefT = (UIRecordItemRefT)menuItem;
						menu.AddMenuItemToCollection(instantiationDummyMenuItem);
					}
					else if (itemType == typeof(UIMenuRefT))
					{
						string menuRefId = ((UIMenuRefT)menuItem).menuId;

						// Make sure the menu has been instantiated.
						if (!_instantiatedMenus.ContainsKey(menuRefId))
						{
							InstantiateMenu(menuRefId);
						}

						// Add menu ref to this menu
						Menu referencedMenu = (Menu)_instantiatedMenus[menuRefId];
						menu.AddMenuToCollection(referencedMenu);
					}
				}
				catch (Exception exception)
				{
					// Wraps every failure, including one from a nested InstantiateMenu call, so a
					// failure deep in a submenu chain is wrapped once per level.
					throw new InstantiatorException(menuItem, exception);
				}
			}

			// Add menu to collection of instantiated menus.
			if (menuT.Name != null)
			{
				// Without a Name, the menu id serves as the name key.
				menu.NameKey = menuT.Name.textId;
			}
			else
			{
				menu.NameKey = menuT.id;
			}
			_instantiatedMenus.Add(menu.Id, menu);
		}


		void ReplaceMenuItem(IMenuItem menuItem, Menu menu)
		{
			if (menuItem.GetType() != typeof(InstantiationDummyMenuItem_IODD_1_0_1))
			{
				throw new ArgumentException("Wrong type passed", "menuItem"); // #typecheck // #exceptionoptout
			}


			if (menuItem == null) // #notnull
			{
				throw new ArgumentNullException("menuItem"); // #exceptionoptout
			} // #notnull
			if (menu == null) // #notnull
			{
				throw new ArgumentNullException("menu"); // #exceptionoptout
			} // #notnull

			InstantiationDummyMenuItem_IODD_1_0_1 instantiationDummyMenuItem = (InstantiationDummyMenuItem_IODD_1_0_1)menuItem;
			// A placeholder carries either a variable reference or a record-item reference; if
			// neither flag is set, nothing is replaced and the second loop of ReplaceMenuItems
			// throws for the leftover placeholder.
			if (instantiationDummyMenuItem.IsUIVariableRefT)
			{
				// Make sure we replace dummy menu item with actual instantiation result
				UIVariableRefT uiVariableRef = instantiationDummyMenuItem.UIVariableRefT;
				string variableId = uiVariableRef.variableId;
				if (_variableCollection.ContainsKey(variableId)) // #nullcheck
				{
					IVariable variable = _variableCollection[variableId];
					// The placeholder is replaced in place, so the item keeps its position in the
					// menu.
					IMenuItem instantiatedMenuItem = MenuVariableRefInstantiator_IODD_1_0_1.CreateVariableRefMenuItem(uiVariableRef, variable, _eventInfoCollection);
					menu.ReplaceMenuItemWithinCollection(instantiationDummyMenuItem, instantiatedMenuItem);
				}
				else
				{
					throw new InterpreterException("Referenced variableId: " + variableId + " not found!"); // #exceptionoptout
				}
			}
			else if (instantiationDummyMenuItem.IsUIRecordItemRefT)
			{
				// Make sure we replace dummy menu item with actual instantiation result
				UIRecordItemRefT uiRecordItemRef = instantiationDummyMenuItem.UIRecordItemRefT;
				string variableId = uiRecordItemRef.variableId;
				if (_variableCollection.ContainsKey(variableId)) // #nullcheck
				{
					IVariable variable = _variableCollection[variableId];
					IMenuItem instantiatedMenuItem = MenuRecordItemRefInstantiator_IODD_1_0_1.CreateRecordItemRefMenuItem(uiRecordItemRef, variable, _eventInfoCollection);
					menu.ReplaceMenuItemWithinCollection(instantiationDummyMenuItem, instantiatedMenuItem);
				}
				else
				{
					throw new InterpreterException("Referenced variableId: " + variableId + " not found!"); // #exceptionoptout
				}
			}
		}


		void ReplaceMenuItems(Menu menu)
		{
			// An indexed loop is used because ReplaceMenuItem changes the collection while the
			// loop walks it.
			for (int index = 0; index < menu.MenuItems.Count; index++) // #collectioncontainschangedcheck
			{
				IMenuItem menuItem = menu.MenuItems[index];
				if (menuItem.GetType() == typeof(InstantiationDummyMenuItem_IODD_1_0_1))
				{
					ReplaceMenuItem(menuItem, menu);
				}
				else
				{
					throw new InstantiatorException(menuItem);
				}
			}

			// Verification pass: after replacement no entry may be null or still be a placeholder.
			for (int index = 0; index < menu.MenuItems.Count; index++) // #collectioncontainschangedcheck
			{
				if (menu.MenuItems[index] == null) // #notnull
				{
					throw new InstantiatorException("Menu item was null!"); // #notnull
				} // #nullcheck

				if (menu.MenuItems[index].GetType() == typeof(InstantiationDummyMenuItem_IODD_1_0_1))
				{
					throw new InstantiatorException(menu.MenuItems[index]); // #treecheck
				}
			}
		}
	}
}
