/*
 * Builds a process-data menu tree from a collection of process-data entries. Each entry's input
 * item and output item become presenters in an input sub-menu or an output sub-menu, and each
 * sub-menu is attached to the root menu only when it holds items. The presenter class is chosen by
 * comparing each item's exact runtime type. Arrays and records get a container presenter with one
 * sub-presenter per element, built by a parallel set of item-presenter factories. Every presenter
 * gets its access rights through the shared conversion helper; signed and unsigned integers
 * display in hexadecimal and booleans as on/off.
 */
using System;
using DradeNia.DDInterpreter.BusinessLogic;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Presentation;
using BasicComponents.BasicDeviceModel.Presentation;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Factory;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel;
using BasicComponents.BasicDeviceModel;


namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Factory.Instantiators
{
    /// <summary>
    /// Holds only the infrastructure needed to construct menus; all presenter factories are static
    /// and depend solely on their argument.
    /// </summary>
    internal class ProcessDataMenuInstantiator_IODD_1_0_1
    {
        /// <summary>
        /// Derived once from the session infrastructure and handed to every menu this instance
        /// creates, so all menus built here share it.
        /// </summary>
        private readonly IDeviceModelInfrastructure _deviceModelInfrastructure;
        private readonly ISessionInfrastructure _sessionInfrastructure;

        public ProcessDataMenuInstantiator_IODD_1_0_1(ISessionInfrastructure sessionInfrastructure)
        {
            this._sessionInfrastructure = sessionInfrastructure;
            // The mapping runs in the constructor, so a call to InstantiateProcessDataMenu never
            // repeats it.
            this._deviceModelInfrastructure = InfrastructureMapper.Map(this._sessionInfrastructure);
        }

        /// <summary>
        /// Always returns a new root menu, even for an empty collection, in which case neither
        /// sub-menu is attached; a null collection fails in the foreach. One entry can feed both
        /// sub-menus. For example, entries A (input only) and B (input and output) give an input
        /// menu [A.in, B.in] and an output menu [B.out], in collection order.
        /// </summary>
        internal ProcessDataMenu InstantiateProcessDataMenu(ProcessDataCollection processDataCollection)
        {
            // Ids and name keys are fixed, so every call yields a tree with the same identifiers;
            // the three menus are new objects on each call.
            ProcessDataMenu processDataMenu = new ProcessDataMenu(_deviceModelInfrastructure) { Id = "ProcessDataMenu", NameKey = "STD_TI_Reserved" };
            Menu processDataInputMenu = new Menu(_deviceModelInfrastructure) { Id = "ProcessDataInput", NameKey = "STD_TI_ProcessDataIn" };
            Menu processDataOutputMenu = new Menu(_deviceModelInfrastructure) { Id = "ProcessDataOutput", NameKey = "STD_TI_ProcessDataOut" };
            foreach (ProcessData processData in processDataCollection)
            {
                // An entry may define only one direction, so each side is checked separately and a
                // missing side is skipped rather than passed to the factory.
                if(processData.InputProcessData != null)
                {
                    IMenuItem processDataItemPresenter = CreateProcessDataMenuItem(processData.InputProcessData);
                    processDataInputMenu.AddMenuItemToCollection(processDataItemPresenter);
                }
                if (processData.OutputProcessData != null)
                {
                    IMenuItem processDataItemPresenter = CreateProcessDataMenuItem(processData.OutputProcessData);
                    processDataOutputMenu.AddMenuItemToCollection(processDataItemPresenter);
                }
            }
                
            // An empty sub-menu is left unattached, so a device with only input data gets a root
            // menu without an output menu.
            if (processDataInputMenu.MenuItems.Count > 0)
            {
                processDataMenu.SetProcessDataInputMenu(processDataInputMenu);
            }

            if (processDataOutputMenu.MenuItems.Count > 0)
            {
                processDataMenu.SetProcessDataOutputMenu(processDataOutputMenu);
            }
            return processDataMenu;
        }

        /// <summary>
        /// Builds a container presenter whose children are created in the order of the array's
        /// elements. Element classes are matched by exact type, so a class derived from one of the
        /// listed element types does not match and raises NotImplementedException. The cast after
        /// each match assumes the element class is, or derives from, the value type the item
        /// factory takes.
        /// </summary>
        private static IMenuItem CreateArrayPresenter(ArrayType arrayType)
        {
            ArrayTypePresenter arrayTypePresenter = new ArrayTypePresenter(arrayType)
                                                        {
                                                            AccessRights =
                                                                InstantiationHelper_IODD_1_0_1.
                                                                ConvertParameterAccessRights(
                                                                    arrayType.AccessRights)
                                                        };
            // Elements are enumerated as object, so the branch is chosen with GetType() instead of
            // the static type.
            foreach (Object obj in arrayType.ArrayElements)
            {
                IItemPresenter item;
                Type arrayElementType = obj.GetType();
                if (arrayElementType == typeof(UIntegerArrayElement))
                    item = CreateUIntegerItemPresenter((UIntegerType)obj);
                else if (arrayElementType == typeof(IntegerArrayElement))
                    item = CreateIntegerItemPresenter((IntegerType)obj);
                else if (arrayElementType == typeof(BooleanArrayElement))
                    item = CreateBooleanItemPresenter((BooleanType)obj);
                else if (arrayElementType == typeof(StringArrayElement))
                    item = CreateStringItemPresenter((StringType)obj);
                else if (arrayElementType == typeof(OctetStringArrayElement))
                    item = CreateOctetStringItemPresenter((OctetStringType)obj);
                else if (arrayElementType == typeof(FloatArrayElement))
                    item = CreateFloatItemPresenter((FloatType)obj);
                else if (arrayElementType == typeof(TimeArrayElement))
                    item = CreateTimeItemPresenter((TimeType)obj);
                else if (arrayElementType == typeof(TimeSpanArrayElement))
                    item = CreateTimeSpanItemPresenter((TimeSpanType)obj);
                else
                    throw new NotImplementedException();
                // Children are appended one per element; an array with no elements yields a
                // presenter with no sub-presenters.
                arrayTypePresenter.AddSubPresenter(item);
            }
            return arrayTypePresenter;
        }

        #region Items presenters

        /// <summary>
        /// Builds the same presenter as CreateBooleanPresenter; only the declared return type
        /// differs. This form is used for children of arrays and records, the other for top-level
        /// menu items.
        /// </summary>
        private static IItemPresenter CreateBooleanItemPresenter(BooleanType booleanType)
        {
            return new BooleanTypePresenter(booleanType, BooleanDisplayFormat.OnOff)
                       {
                           AccessRights =
                               InstantiationHelper_IODD_1_0_1.ConvertParameterAccessRights(booleanType.AccessRights)
                       };
        }

        #endregion

        /// <summary>
        /// Menu-level counterpart of CreateBooleanItemPresenter, reached from
        /// CreateProcessDataMenuItem; values are displayed as on/off.
        /// </summary>
        private static IMenuItem CreateBooleanPresenter(BooleanType booleanType)
        {
            return new BooleanTypePresenter(booleanType, BooleanDisplayFormat.OnOff)
                       {
                           AccessRights =
                               InstantiationHelper_IODD_1_0_1.ConvertParameterAccessRights(booleanType.AccessRights)
                       };
        }

        #region Items presenters

        /// <summary>
        /// Child-element form of CreateFloatPresenter; no display option is set beyond access
        /// rights.
        /// </summary>
        private static IItemPresenter CreateFloatItemPresenter(FloatType floatType)
        {
            return new FloatTypePresenter(floatType)
                       {
                           AccessRights = InstantiationHelper_IODD_1_0_1.ConvertParameterAccessRights(floatType.AccessRights)
                       };
        }

        #endregion

        /// <summary>
        /// Menu-level float presenter; identical construction to CreateFloatItemPresenter.
        /// </summary>
        private static IMenuItem CreateFloatPresenter(FloatType floatType)
        {
            return new FloatTypePresenter(floatType)
                       {
                           AccessRights = InstantiationHelper_IODD_1_0_1.ConvertParameterAccessRights(floatType.AccessRights)
                       };
        }

        #region Items presenters

        /// <summary>
        /// Child-element form for signed integers; hexadecimal display matches the menu-level
        /// variant, so array and record children look the same as top-level items.
        /// </summary>
        private static IItemPresenter CreateIntegerItemPresenter(IntegerType integerType)
        {
            return new IntegerTypePresenter(integerType)
                       {
                           NumberSystem = NumberSystem.HEXADECIMAL,
                           AccessRights =
                               InstantiationHelper_IODD_1_0_1.ConvertParameterAccessRights(integerType.AccessRights)
                       };
        }

        #endregion

        /// <summary>
        /// Menu-level signed integer presenter, also forced to hexadecimal display.
        /// </summary>
        private static IMenuItem CreateIntegerPresenter(IntegerType integerType)
        {
            return new IntegerTypePresenter(integerType)
                       {
                           NumberSystem = NumberSystem.HEXADECIMAL,
                           AccessRights =
                               InstantiationHelper_IODD_1_0_1.ConvertParameterAccessRights(integerType.AccessRights)
                       };
        }

        #region Items presenters

        /// <summary>
        /// Child-element form of CreateOctetStringPresenter with the same access-rights conversion.
        /// </summary>
        private static IItemPresenter CreateOctetStringItemPresenter(OctetStringType octetStringType)
        {
            return new OctetStringTypePresenter(octetStringType)
                       {
                           AccessRights =
                               InstantiationHelper_IODD_1_0_1.ConvertParameterAccessRights(octetStringType.AccessRights)
                       };
        }

        #endregion

        /// <summary>
        /// Menu-level octet-string presenter; identical construction to the item form.
        /// </summary>
        private static IMenuItem CreateOctetStringPresenter(OctetStringType octetStringType)
        {
            return new OctetStringTypePresenter(octetStringType)
                       {
                           AccessRights =
                               InstantiationHelper_IODD_1_0_1.ConvertParameterAccessRights(octetStringType.AccessRights)
                       };
        }

        /// <summary>
        /// Dispatches one input or output item to its presenter factory by exact runtime type.
        /// Scalar kinds are cast to their value type, while arrays and records go to the container
        /// builders, which add one child per element. Any unlisted type throws
        /// NotImplementedException, which aborts the whole InstantiateProcessDataMenu call. A null
        /// item would fail at GetType, so the caller filters nulls first.
        /// </summary>
        private static IMenuItem CreateProcessDataMenuItem(IProcessDataItem processDataItem)
        {
            // Every branch below either assigns this variable or throws, so null is never
            // returned.
            IMenuItem menuItem = null;
            Type type = processDataItem.GetType();
            if (type == typeof(UIntegerProcessDataItem))
                menuItem = CreateUIntegerPresenter((UIntegerType)processDataItem);
            else if (type == typeof(IntegerProcessDataItem))
                menuItem = CreateIntegerPresenter((IntegerType)processDataItem);
            else if (type == typeof(BooleanProcessDataItem))
                menuItem = CreateBooleanPresenter((BooleanType)processDataItem);
            else if (type == typeof(StringProcessDataItem))
                menuItem = CreateStringPresenter((StringType)processDataItem);
            else if (type == typeof(OctetStringProcessDataItem))
                menuItem = CreateOctetStringPresenter((OctetStringType)processDataItem);
            else if (type == typeof(FloatProcessDataItem))
                menuItem = CreateFloatPresenter((FloatType)processDataItem);
            else if (type == typeof(TimeProcessDataItem))
                menuItem = CreateTimePresenter((TimeType)processDataItem);
            else if (type == typeof(TimeSpanProcessDataItem))
                menuItem = CreateTimeSpanPresenter((TimeSpanType)processDataItem);
            else if (type == typeof(ArrayProcessDataItem))
                menuItem = CreateArrayPresenter((ArrayProcessDataItem)processDataItem);
            else if (type == typeof(RecordProcessDataItem))
                menuItem = CreateRecordPresenter((RecordProcessDataItem)processDataItem);
            else
                throw new NotImplementedException();
            return menuItem;
        }

        /// <summary>
        /// Mirrors CreateArrayPresenter for records: one sub-presenter per record item, in the
        /// order of RecordItems, dispatched by exact type against the record-item classes.
        /// </summary>
        private static IMenuItem CreateRecordPresenter(RecordType recordType)
        {
            RecordTypePresenter recordTypePresenter = new RecordTypePresenter(recordType)
                                                          {
                                                              AccessRights =
                                                                  InstantiationHelper_IODD_1_0_1.
                                                                  ConvertParameterAccessRights(
                                                                      recordType.AccessRights)
                                                          };
            foreach (Object obj in recordType.RecordItems)
            {
                IItemPresenter item;
                Type recordElementType = obj.GetType();
                // An unlisted record-item class, including a subclass of a listed one, falls
                // through to NotImplementedException.
                if (recordElementType == typeof(UIntegerRecordItem))
                    item = CreateUIntegerItemPresenter((UIntegerType)obj);
                else if (recordElementType == typeof(IntegerRecordItem))
                    item = CreateIntegerItemPresenter((IntegerType)obj);
                else if (recordElementType == typeof(BooleanRecordItem))
                    item = CreateBooleanItemPresenter((BooleanType)obj);
                else if (recordElementType == typeof(StringRecordItem))
                    item = CreateStringItemPresenter((StringType)obj);
                else if (recordElementType == typeof(OctetStringRecordItem))
                    item = CreateOctetStringItemPresenter((OctetStringType)obj);
                else if (recordElementType == typeof(FloatRecordItem))
                    item = CreateFloatItemPresenter((FloatType)obj);
                else if (recordElementType == typeof(TimeRecordItem))
                    item = CreateTimeItemPresenter((TimeType)obj);
                else if (recordElementType == typeof(TimeSpanRecordItem))
                    item = CreateTimeSpanItemPresenter((TimeSpanType)obj);
                else
                    throw new NotImplementedException();
                // An empty record yields a presenter with no sub-presenters rather than an error.
                recordTypePresenter.AddSubPresenter(item);
            }
            return recordTypePresenter;
        }

        #region Items presenters

        /// <summary>
        /// Child-element form of CreateStringPresenter; the two build identical presenters.
        /// </summary>
        private static IItemPresenter CreateStringItemPresenter(StringType stringType)
        {
            return new StringTypePresenter(stringType)
                       {
                           AccessRights = InstantiationHelper_IODD_1_0_1.ConvertParameterAccessRights(stringType.AccessRights)
                       };
        }

        #endregion

        /// <summary>
        /// Menu-level string presenter, reached when an input or output item is a
        /// StringProcessDataItem.
        /// </summary>
        private static IMenuItem CreateStringPresenter(StringType stringType)
        {
            return new StringTypePresenter(stringType)
                       {
                           AccessRights = InstantiationHelper_IODD_1_0_1.ConvertParameterAccessRights(stringType.AccessRights)
                       };
        }

        #region Items presenters

        /// <summary>
        /// Child-element form of CreateTimePresenter with the same access-rights conversion.
        /// </summary>
        private static IItemPresenter CreateTimeItemPresenter(TimeType timeType)
        {
            return new TimeTypePresenter(timeType)
                       {
                           AccessRights = InstantiationHelper_IODD_1_0_1.ConvertParameterAccessRights(timeType.AccessRights)
                       };
        }

        #endregion

        /// <summary>
        /// Menu-level time presenter; identical construction to the item form.
        /// </summary>
        private static IMenuItem CreateTimePresenter(TimeType timeType)
        {
            return new TimeTypePresenter(timeType)
                       {
                           AccessRights = InstantiationHelper_IODD_1_0_1.ConvertParameterAccessRights(timeType.AccessRights)
                       };
        }

        #region Items presenters

        /// <summary>
        /// Child-element form of CreateTimeSpanPresenter.
        /// </summary>
        private static IItemPresenter CreateTimeSpanItemPresenter(TimeSpanType timeSpanType)
        {
            return new TimeSpanTypePresenter(timeSpanType)
                       {
                           AccessRights =
                               InstantiationHelper_IODD_1_0_1.ConvertParameterAccessRights(timeSpanType.AccessRights)
                       };
        }

        #endregion

        /// <summary>
        /// Menu-level time-span presenter; identical construction to the item form.
        /// </summary>
        private static IMenuItem CreateTimeSpanPresenter(TimeSpanType timeSpanType)
        {
            return new TimeSpanTypePresenter(timeSpanType)
                       {
                           AccessRights =
                               InstantiationHelper_IODD_1_0_1.ConvertParameterAccessRights(timeSpanType.AccessRights)
                       };
        }

        #region Items presenters

        /// <summary>
        /// Child-element form for unsigned integers; it uses hexadecimal display like the signed
        /// variants.
        /// </summary>
        private static IItemPresenter CreateUIntegerItemPresenter(UIntegerType integerType)
        {
            return new UIntegerTypePresenter(integerType)
                       {
                           NumberSystem = NumberSystem.HEXADECIMAL,
                           AccessRights =
                               InstantiationHelper_IODD_1_0_1.ConvertParameterAccessRights(integerType.AccessRights)
                       };
        }

        #endregion

        /// <summary>
        /// Menu-level unsigned integer presenter; also hexadecimal, so every integer kind, signed
        /// or unsigned and top-level or nested, uses the same number system.
        /// </summary>
        private static IMenuItem CreateUIntegerPresenter(UIntegerType integerType)
        {
            return new UIntegerTypePresenter(integerType)
                       {
                           NumberSystem = NumberSystem.HEXADECIMAL,
                           AccessRights =
                               InstantiationHelper_IODD_1_0_1.ConvertParameterAccessRights(integerType.AccessRights)
                       };
        }
    }
}
