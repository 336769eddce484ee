/*
 * Builds the read-only process data view of an IODD 1.0.1 device. InstantiateProcessDataInfoMenu
 * lets the inherited InstantiateProcessDataMenu build the input and output menus. It then walks
 * each menu with SetMenuReadOnly and SetMenuItemReadOnly, switching every presenter, including
 * nested array and record members, to read-only, and hands the menus to a new ProcessDataInfoMenu.
 * An optional condition controller variable is wrapped in a read-only presenter and attached as
 * the condition item. Menus with sub menus, unsupported presenters or an unsupported controller
 * type abort with an exception.
 */
using System;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Presentation;
using BasicComponents.BasicDeviceModel;
using BasicComponents.BasicDeviceModel.Presentation;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Factory.Instantiators
{
    /// <summary>
    /// Instantiates an <see cref="Presentation.ProcessDataMenu"/> object for IODD version 1.0.1.
    /// </summary>
    internal class ProcessDataInfoMenuInstantiator_IODD_1_0_1 : ProcessDataMenuInstantiator_IODD_1_0_1
    {
        #region fields
        /// <summary>
        /// Device-model view of the session infrastructure, mapped once in the constructor and
        /// passed to every ProcessDataInfoMenu this instance creates.
        /// </summary>
        private readonly BasicComponents.BasicDeviceModel.IDeviceModelInfrastructure _deviceModelInfrastructure;
        private readonly ISessionInfrastructure _sessionInfrastructure;
        #endregion


        #region construction
        internal ProcessDataInfoMenuInstantiator_IODD_1_0_1 (ISessionInfrastructure sessionInfrastructure)
            : base (sessionInfrastructure)
        {
            // Kept in addition to the base constructor call because the device-model
            // infrastructure below is derived from it.
            _sessionInfrastructure = sessionInfrastructure;
            _deviceModelInfrastructure = InfrastructureMapper.Map(_sessionInfrastructure);
        }
        #endregion

        #region methods
        /// <summary>
        /// Returns a new ProcessDataInfoMenu on every call. The input and output menus are the
        /// objects produced by InstantiateProcessDataMenu, modified in place, so any other
        /// reference to them also sees the read-only rights. A missing input or output menu is
        /// simply not set on the result.
        /// </summary>
        internal Presentation.ProcessDataInfoMenu InstantiateProcessDataInfoMenu(ProcessDataCollection processDataCollection, ISimpleType conditionController)
        {
            var profile = new Presentation.ProcessDataInfoMenu(_deviceModelInfrastructure);
            var procDataMenu = InstantiateProcessDataMenu (processDataCollection);

            if (procDataMenu.ProcessDataInputMenu != null)
            {
                var inputMenu = SetMenuReadOnly(procDataMenu.ProcessDataInputMenu);
                // The setter takes a concrete Menu, so the IMenu from the base menu must be of
                // that type; otherwise the cast throws InvalidCastException.
                profile.SetProcessDataInputMenu ((Menu)inputMenu);
            }

            if (procDataMenu.ProcessDataOutputMenu != null)
            {
                var outputMenu = SetMenuReadOnly(procDataMenu.ProcessDataOutputMenu);
                profile.SetProcessDataOutputMenu((Menu)outputMenu);
            }

            // No controller means no condition item is set. Otherwise the controller is matched as
            // UIntegerType, then IntegerType, then BooleanType; numbers are shown read-only in
            // decimal and booleans as Yes/No. Any other type throws InstantiatorException.
            if (conditionController != null)
            {
                IMenuItem conditionItem;
                var conditionControllerUI = conditionController as UIntegerType;
                if (conditionControllerUI != null)
                {
                    conditionItem = new UIntegerTypePresenter (conditionControllerUI) { AccessRights = ItemAccessRights.ReadOnly, NumberSystem = NumberSystem.Decimal };
                }
                else
                {
                    var conditionControllerI = conditionController as IntegerType;
                    if (conditionControllerI != null)
                    {
                        conditionItem = new IntegerTypePresenter(conditionControllerI) { AccessRights = ItemAccessRights.ReadOnly, NumberSystem = NumberSystem.Decimal };
                    }
                    else
                    {
                        var conditionControllerB = conditionController as BooleanType;
                        if (conditionControllerB != null)
                        {
                            conditionItem = new BooleanTypePresenter(conditionControllerB, BooleanDisplayFormat.YesNo) { AccessRights = ItemAccessRights.ReadOnly };
                        }
                        else
                        {
                            throw (new InstantiatorException("Reference to process data updater was not a UInteger, Integer or Boolean."));
                        }
                    }
                }
                profile.SetConditionItem(conditionItem);
            }

            return profile;
        }

        /// <summary>
        /// Sets read-only rights by concrete presenter type. Arrays and records are marked and then
        /// recursed into through SubPresenters, so a record nested inside an array is handled at
        /// every level. Leaf presenters of the eight listed kinds are marked directly. Any other
        /// IMenuItem throws InterpreterException and aborts the whole instantiation.
        /// </summary>
        private static void SetMenuItemReadOnly(IMenuItem item)
        {
            var menuItemOnly = item as ArrayTypePresenter;
            if (menuItemOnly != null)
            {
                menuItemOnly.AccessRights = ItemAccessRights.ReadOnly;
                // Recursion depth follows the nesting of the data structure; an empty
                // SubPresenters list marks only the container itself.
                foreach (IMenuItem arraySubItem in menuItemOnly.SubPresenters)
                {
                    SetMenuItemReadOnly(arraySubItem);
                }
            }
            else
            {
                var recordItemOnly = item as RecordTypePresenter;
                if (recordItemOnly != null)
                {
                    recordItemOnly.AccessRights = ItemAccessRights.ReadOnly;
                    foreach (IMenuItem recordSubItem in recordItemOnly.SubPresenters)
                    {
                        SetMenuItemReadOnly(recordSubItem);
                    }
                }
                else
                {
                    var element = item as BooleanTypePresenter;
                    if (element != null)
                    {
                        element.AccessRights = ItemAccessRights.ReadOnly;
                    }
                    else
                    {
                        var element1 = item as IntegerTypePresenter;
                        if (element1 != null)
                        {
                            element1.AccessRights = ItemAccessRights.ReadOnly;
                        }
                        else
                        {
                            var element2 = item as UIntegerTypePresenter;
                            if (element2 != null)
                            {
                                element2.AccessRights = ItemAccessRights.ReadOnly;
                            }
                            else
                            {
                                var element3 = item as FloatTypePresenter;
                                if (element3 != null)
                                {
                                    element3.AccessRights = ItemAccessRights.ReadOnly;
                                }
                                else
                                {
                                    var element4 = item as TimeSpanTypePresenter;
                                    if (element4 != null)
                                    {
                                        element4.AccessRights = ItemAccessRights.ReadOnly;
                                    }
                                    else
                                    {
                                        var element5 = item as TimeTypePresenter;
                                        if (element5 != null)
                                        {
                                            element5.AccessRights = ItemAccessRights.ReadOnly;
                                        }
                                        else
                                        {
                                            var element6 = item as OctetStringTypePresenter;
                                            if (element6 != null)
                                            {
                                                element6.AccessRights = ItemAccessRights.ReadOnly;
                                            }
                                            else
                                            {
                                                var element7 = item as StringTypePresenter;
                                                if (element7 != null)
                                                {
                                                    element7.AccessRights = ItemAccessRights.ReadOnly;
                                                }
                                                else
                                                {
                                                    throw (new InterpreterException("ProcessData menu contained an item that is not handled."));
                                                }
                                            }                                    
                                        }                                    
                                    }                                
                                }                            
                            }                        
                        }                    
                    }                
                }            
            }        
        }

        /// <summary>
        /// Only flat menus are accepted: a sub menu throws before any item is touched, so that menu
        /// is left unchanged. Items are processed in MenuItems order, so an unsupported item can
        /// leave earlier items already read-only. The same menu instance is returned, not a copy.
        /// </summary>
        private static Presentation.IMenu SetMenuReadOnly(Presentation.IMenu menu)
        {
            if (menu.SubMenus.Count > 0)
            {
                throw (new InterpreterException("ProcessData menu contained a sub menu! This is not implemented!"));
            }

            foreach (IMenuItem item in menu.MenuItems)
            {
                SetMenuItemReadOnly (item);
            }

            return menu;
        }
        #endregion
    }
}
