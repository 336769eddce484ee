/*
 * Builds a read-only process data information menu from a process data collection. It reuses the
 * inherited process data menu construction, then makes the items of the input and output menus
 * read-only in place, and optionally adds a read-only display item for the value that controls
 * visibility. SetMenuReadOnly handles only flat menus, and SetMenuItemReadOnly recurses into array
 * and record presenters. A submenu or an unhandled presenter type raises InterpreterException, and
 * an unsupported controller type raises InstantiatorException.
 */
using System;
using BasicComponents.BasicDeviceModel;
using BasicComponents.BasicDeviceModel.Presentation;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Presentation;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Factory.Instantiators
{
    internal class ProcessDataInfoMenuInstantiator_IODD_1_1 : ProcessDataMenuInstantiator_IODD_1_1
    {
        #region Fields

        /// <summary>
        /// Derived once from the session infrastructure and handed to each ProcessDataInfoMenu this
        /// instance creates.
        /// </summary>
        private readonly IDeviceModelInfrastructure _deviceModelInfrastructure;
        private readonly ISessionInfrastructure _sessionInfrastructure;

        #endregion

        #region Construction

        internal ProcessDataInfoMenuInstantiator_IODD_1_1(ISessionInfrastructure sessionInfrastructure)
            : base(sessionInfrastructure)
        {
            _sessionInfrastructure = sessionInfrastructure;
            // Reads the field set on the previous line, so these two assignments must stay in this
            // order.
            _deviceModelInfrastructure = InfrastructureMapper.Map(_sessionInfrastructure);
        }

        #endregion

        #region Internal Methods

        /// <summary>
        /// The input and output menus come from the base class's InstantiateProcessDataMenu and are
        /// changed in place, not copied. A null conditionController simply yields a menu without a
        /// condition item.
        /// </summary>
        internal ProcessDataInfoMenu InstantiateProcessDataInfoMenu(ProcessDataCollection processDataCollection, ISimpleType conditionController)
        {
            ProcessDataInfoMenu processDataInfoMenu = new ProcessDataInfoMenu(_deviceModelInfrastructure);

            //
            // ProcessData Input/Output
            //

            ProcessDataMenu processDataMenu = InstantiateProcessDataMenu(processDataCollection);

            // Either direction may be missing; a null menu is skipped and never set on the info
            // menu.
            if (processDataMenu.ProcessDataInputMenu != null)
            {
                // SetMenuReadOnly returns the very instance it was given, so this cast holds
                // whenever the base class built a Menu.
                Menu inputMenu = (Menu)SetMenuReadOnly(processDataMenu.ProcessDataInputMenu); // cast should never fail
                processDataInfoMenu.SetProcessDataInputMenu(inputMenu);
            }

            // Handled the same way as the input menu: skipped when null, otherwise made read-only
            // before it is attached.
            if (processDataMenu.ProcessDataOutputMenu != null)
            {
                Menu outputMenu = (Menu)SetMenuReadOnly(processDataMenu.ProcessDataOutputMenu); // cast should never fail
                processDataInfoMenu.SetProcessDataOutputMenu(outputMenu);
            }

            //
            // Dradenia.dtd V 1.1 new in Version 1.1, surprise, surprise!
            // Information about the entity controlling the visibility of PD information
            //

            if (conditionController != null)
            {
                // The controller's type is tested as UInteger, then Integer, then Boolean. Numeric
                // controllers are shown in decimal, and a Boolean controller is shown as On/Off;
                // every case is read-only.
                IMenuItem conditionItem = null;

                UIntegerType unsignedTypeController = conditionController as UIntegerType;
                if (unsignedTypeController != null)
                {
                    conditionItem = new UIntegerTypePresenter(unsignedTypeController)
                    {
                        AccessRights = ItemAccessRights.ReadOnly,
                        NumberSystem = NumberSystem.Decimal
                    };
                }
                else
                {
                    IntegerType integerTypeController = conditionController as IntegerType;
                    if (integerTypeController != null)
                    {
                        conditionItem = new IntegerTypePresenter(integerTypeController)
                        {
                            AccessRights = ItemAccessRights.ReadOnly,
                            NumberSystem = NumberSystem.Decimal
                        };
                    }
                    else
                    {
                        BooleanType booleanTypeController = conditionController as BooleanType;
                        if (booleanTypeController != null)
                        {
                            conditionItem = new BooleanTypePresenter(booleanTypeController, BooleanDisplayFormat.OnOff)
                            {
                                AccessRights = ItemAccessRights.ReadOnly
                            };
                        }
                        else
                        {
                            // Any other controller type aborts construction of the whole info
                            // menu, even though the input and output menus were already made
                            // read-only.
                            throw new InstantiatorException("Reference to process data updater was not a UInteger, Integer or Boolean.");
                        }
                    }
                }

                // Reached only when one of the three type branches produced an item, so
                // conditionItem is never null here.
                processDataInfoMenu.SetConditionItem(conditionItem);
            }

            return processDataInfoMenu;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Marks arrays and records read-only and then recurses into each of their sub presenters.
        /// For example, a record holding a UInteger and an array of two Booleans ends with five
        /// presenters set read-only: the record, the UInteger, the array and both Booleans.
        /// </summary>
        private static void SetMenuItemReadOnly(IMenuItem item)
        {
            ArrayTypePresenter arrayItem = item as ArrayTypePresenter;
            if (arrayItem != null)
            {
                arrayItem.AccessRights = ItemAccessRights.ReadOnly;

                foreach (IMenuItem subItem in arrayItem.SubPresenters)
                {
                    SetMenuItemReadOnly(subItem);
                }
                return;
            }

            RecordTypePresenter recordItem = item as RecordTypePresenter;
            if (recordItem != null)
            {
                recordItem.AccessRights = ItemAccessRights.ReadOnly;

                foreach (IMenuItem subItem in recordItem.SubPresenters)
                {
                    SetMenuItemReadOnly(subItem);
                }
                return;
            }

            BooleanTypePresenter booleanItem = item as BooleanTypePresenter;
            if (booleanItem != null)
            {
                booleanItem.AccessRights = ItemAccessRights.ReadOnly;
                return;
            }

            IntegerTypePresenter integerItem = item as IntegerTypePresenter;
            if (integerItem != null)
            {
                integerItem.AccessRights = ItemAccessRights.ReadOnly;
                return;
            }

            UIntegerTypePresenter uintegerItem = item as UIntegerTypePresenter;
            if (uintegerItem != null)
            {
                uintegerItem.AccessRights = ItemAccessRights.ReadOnly;
                return;
            }

            // Leaf presenter types have no sub presenters, so each branch only sets the access
            // right and returns.
            FloatTypePresenter floatItem = item as FloatTypePresenter;
            if (floatItem != null)
            {
                floatItem.AccessRights = ItemAccessRights.ReadOnly;
                return;
            }

            TimeSpanTypePresenter timeSpanItem = item as TimeSpanTypePresenter;
            if (timeSpanItem != null)
            {
                timeSpanItem.AccessRights = ItemAccessRights.ReadOnly;
                return;
            }

            TimeTypePresenter timeItem = item as TimeTypePresenter;
            if (timeItem != null)
            {
                timeItem.AccessRights = ItemAccessRights.ReadOnly;
                return;
            }

            OctetStringTypePresenter octetStringItem = item as OctetStringTypePresenter;
            if (octetStringItem != null)
            {
                octetStringItem.AccessRights = ItemAccessRights.ReadOnly;
                return;
            }

            StringTypePresenter stringItem = item as StringTypePresenter;
            if (stringItem != null)
            {
                stringItem.AccessRights = ItemAccessRights.ReadOnly;
                return;
            }

            // Any presenter type not tested above throws, including one nested inside an array or
            // record. Supporting a new presenter type needs a new branch in this method.
            throw new InterpreterException("ProcessData menu contained an item that is not handled.");
        }

        /// <summary>
        /// Changes the menu's items in place and returns the same instance, which the caller casts
        /// back to Menu.
        /// </summary>
        private static IMenu SetMenuReadOnly(IMenu menu)
        {
            // Only flat menus are supported. A menu with any submenu throws before any item is
            // touched, so such a menu stays unchanged.
            if (menu.SubMenus.Count > 0)
            {
                throw new InterpreterException("ProcessData menu contained a submenu! This is not implemented!");
            }

            //
            // Process just the items of the menu, but not the menu itself!
            //

            foreach (IMenuItem item in menu.MenuItems)
            {
                // The menu object itself keeps its access rights; only its items are changed.
                SetMenuItemReadOnly(item);
            }

            return menu;
        }

        #endregion
    }
}
