/*
 * Builds a ProcessDataMenu from IODD 1.1 device data. The menu has an input submenu and an output
 * submenu, each filled with menu items for the process data. The device-level entry point chooses
 * a layout. If the user interface declares ProcessDataRef entries, those entries set the order and
 * content of the items, and two other instantiators build the items. If not, every input and
 * output process data item in the collection becomes one presenter, chosen by its exact runtime
 * type. Array and record items get a parent presenter with one sub-presenter per element. All
 * menus share the device model infrastructure mapped once in the constructor.
 */
using System;
using DradeNia.DDInterpreter.BusinessLogic.DDManagement.XSDObjectModel_IODD_1_1;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Presentation;

using BasicComponents.BasicDeviceModel;
using BasicComponents.BasicDeviceModel.Presentation;


namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Factory.Instantiators
{
    
/// <summary>
/// Turns the process data definitions of one device into a menu tree. Only the constructor and the
/// two instantiation methods use instance state; every presenter factory is static.
/// </summary>
internal class ProcessDataMenuInstantiator_IODD_1_1
{
    #region Fields

    /// <summary>
    /// Mapped from the session infrastructure at construction and passed to every ProcessDataMenu
    /// and Menu built here.
    /// </summary>
    private readonly IDeviceModelInfrastructure _deviceModelInfrastructure;
    /// <summary>
    /// Kept only as the source for the mapping; no method reads it afterwards.
    /// </summary>
    private readonly ISessionInfrastructure _sessionInfrastructure;

    #endregion

    #region Construction

    internal ProcessDataMenuInstantiator_IODD_1_1(ISessionInfrastructure sessionInfrastructure)
    {
        _sessionInfrastructure = sessionInfrastructure;
        // Mapped once, so every menu built by this instance shares the same infrastructure object.
        _deviceModelInfrastructure = InfrastructureMapper.Map(_sessionInfrastructure);
    }

    #endregion

    #region Methods

    /// <summary>
    /// Picks the layout. A non-null ProcessDataRef array selects the ref-driven overload; otherwise
    /// the whole collection is listed.
    /// </summary>
    internal ProcessDataMenu InstantiateProcessDataMenu(IODevice device, ProcessDataCollection processDataCollection)
    {
        var processDataRefTArray = device.ProfileBody.DeviceFunction.UserInterface.ProcessDataRefCollection;

        // An empty array is not null, so it still takes the ref-driven path. No ref means no
        // items, and the result is a ProcessDataMenu with neither submenu set.
        if (processDataRefTArray is not null)
        {
            return InstantiateProcessDataMenu(processDataRefTArray, processDataCollection);
        }

        return InstantiateProcessDataMenu(processDataCollection);
    }

    /// <summary>
    /// Fallback layout. It follows the enumeration order of the collection and creates one
    /// presenter per input or output item, with no filtering.
    /// </summary>
    internal ProcessDataMenu InstantiateProcessDataMenu(ProcessDataCollection processDataCollection)
    {
        // The same Id and NameKey as the ref-driven overload, so both layouts produce a root menu
        // with the same identity.
        var processDataMenu = new ProcessDataMenu(_deviceModelInfrastructure)
        {
            Id = "ProcessDataMenu",
            NameKey = "STD_TN_Reserved"
        };

        var processDataInputMenu = new Menu(_deviceModelInfrastructure);
        var processDataOutputMenu = new Menu(_deviceModelInfrastructure);

        processDataInputMenu.Id = "ProcessDataInput";
        processDataInputMenu.NameKey = "STD_TN_ProcessDataIn";

        processDataOutputMenu.Id = "ProcessDataOutput";
        processDataOutputMenu.NameKey = "STD_TN_ProcessDataOut";

        // One entry can carry both directions. An entry with input and output adds one item to
        // each submenu, and an entry with neither adds nothing.
        foreach (IProcessData processData in processDataCollection)
        {
            if (processData.InputProcessData is not null)
            {
                // Throws NotImplementedException for an item type not listed in
                // CreateProcessDataMenuItem, which aborts the whole menu.
                var processDataMenuItem = CreateProcessDataMenuItem(processData.InputProcessData);
                processDataInputMenu.AddMenuItemToCollection(processDataMenuItem);
            }

            if (processData.OutputProcessData is not null)
            {
                var processDataMenuItem = CreateProcessDataMenuItem(processData.OutputProcessData);
                processDataOutputMenu.AddMenuItemToCollection(processDataMenuItem);
            }
        }

        // Empty submenus are not attached. For example, a device with only input data gets a
        // ProcessDataMenu whose output submenu is never set.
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
    /// Builds a parent presenter for an array and one sub-presenter for each element, added in
    /// element order. Array and record element types are not handled here, so nested arrays or
    /// records reach the exception.
    /// </summary>
    static IMenuItem CreateArrayPresenter(ArrayType arrayType)
    {
        var arrayTypePresenter = new ArrayTypePresenter(arrayType)
        {
            AccessRights = InstantiationHelper_IODD_1_1.ConvertParameterAccessRights(arrayType.AccessRights),
        };
        foreach (var arrayElement in arrayType.ArrayElements)
        {
            IItemPresenter arrayElementPresenter;

            // Compares exact runtime types, so a subclass of a listed element class does not match
            // and falls through to the exception.
            var arrayElementType = arrayElement.GetType();
            if (arrayElementType == typeof(UIntegerArrayElement))
            {
                // Each element class is passed to the factory for its base data type. The Item
                // variant is used because sub-presenters must be IItemPresenter.
                arrayElementPresenter = CreateUIntegerItemPresenter((UIntegerType)arrayElement);
            }
            else if (arrayElementType == typeof(IntegerArrayElement))
            {
                arrayElementPresenter = CreateIntegerItemPresenter((IntegerType)arrayElement);
            }
            else if (arrayElementType == typeof(BooleanArrayElement))
            {
                arrayElementPresenter = CreateBooleanItemPresenter((BooleanType)arrayElement);
            }
            else if (arrayElementType == typeof(StringArrayElement))
            {
                arrayElementPresenter = CreateStringItemPresenter((StringType)arrayElement);
            }
            else if (arrayElementType == typeof(OctetStringArrayElement))
            {
                arrayElementPresenter = CreateOctetStringItemPresenter((OctetStringType)arrayElement);
            }
            else if (arrayElementType == typeof(FloatArrayElement))
            {
                arrayElementPresenter = CreateFloatItemPresenter((FloatType)arrayElement);
            }
            else if (arrayElementType == typeof(TimeArrayElement))
            {
                arrayElementPresenter = CreateTimeItemPresenter((TimeType)arrayElement);
            }
            else if (arrayElementType == typeof(TimeSpanArrayElement))
            {
                arrayElementPresenter = CreateTimeSpanItemPresenter((TimeSpanType)arrayElement);
            }
            else
            {
                // One unsupported element stops the whole array, and with it the menu build that
                // called this method.
                throw new NotImplementedException();
            }

            // Sub-presenters keep the order of ArrayElements.
            arrayTypePresenter.AddSubPresenter(arrayElementPresenter);
        }
        return arrayTypePresenter;
    }

    /// <summary>
    /// The Item and plain variants of each factory build the same presenter with the same settings
    /// and differ only in return type. Item variants feed array and record sub-presenters; plain
    /// variants feed top-level menu items.
    /// </summary>
    static IItemPresenter CreateBooleanItemPresenter(BooleanType booleanType)
    {
        return new BooleanTypePresenter(booleanType, BooleanDisplayFormat.UseTextOrIndicatorElement)
        {
            AccessRights = InstantiationHelper_IODD_1_1.ConvertParameterAccessRights(booleanType.AccessRights)
        };
    }

    /// <summary>
    /// Used for top-level boolean process data. Like its Item twin, it uses the text-or-indicator
    /// display format.
    /// </summary>
    static IMenuItem CreateBooleanPresenter(BooleanType booleanType)
    {
        return new BooleanTypePresenter(booleanType, BooleanDisplayFormat.UseTextOrIndicatorElement)
        {
            AccessRights = InstantiationHelper_IODD_1_1.ConvertParameterAccessRights(booleanType.AccessRights)
        };
    }

    /// <summary>
    /// Floats are shown in decimal; this is the only factory here that sets NumberSystem to
    /// Decimal.
    /// </summary>
    static IItemPresenter CreateFloatItemPresenter(FloatType floatType)
    {
        return new FloatTypePresenter(floatType)
        {
            NumberSystem = NumberSystem.Decimal,
            AccessRights = InstantiationHelper_IODD_1_1.ConvertParameterAccessRights(floatType.AccessRights)
        };
    }

    static IMenuItem CreateFloatPresenter(FloatType floatType)
    {
        return new FloatTypePresenter(floatType)
        {
            NumberSystem = NumberSystem.Decimal,
            AccessRights = InstantiationHelper_IODD_1_1.ConvertParameterAccessRights(floatType.AccessRights)
        };
    }

    /// <summary>
    /// Signed integer elements are shown in hex, matching CreateIntegerPresenter and the unsigned
    /// factories.
    /// </summary>
    static IItemPresenter CreateIntegerItemPresenter(IntegerType integerType)
    {
        return new IntegerTypePresenter(integerType)
        {
            NumberSystem = NumberSystem.Hex, AccessRights = InstantiationHelper_IODD_1_1.ConvertParameterAccessRights(integerType.AccessRights)
        };
    }

    /// <summary>
    /// Top-level signed integers are also shown in hex, so a value reads the same in a menu and
    /// inside a record.
    /// </summary>
    static IMenuItem CreateIntegerPresenter(IntegerType integerType)
    {
        return new IntegerTypePresenter(integerType)
        {
            NumberSystem = NumberSystem.Hex,
            AccessRights = InstantiationHelper_IODD_1_1.ConvertParameterAccessRights(integerType.AccessRights)
        };
    }

    /// <summary>
    /// Sets only AccessRights; display settings stay at the presenter's defaults.
    /// </summary>
    static IItemPresenter CreateOctetStringItemPresenter(OctetStringType octetStringType)
    {
        return new OctetStringTypePresenter(octetStringType)
        {
            AccessRights = InstantiationHelper_IODD_1_1.ConvertParameterAccessRights(octetStringType.AccessRights)
        };
    }

    static IMenuItem CreateOctetStringPresenter(OctetStringType octetStringType)
    {
        return new OctetStringTypePresenter(octetStringType)
        {
            AccessRights = InstantiationHelper_IODD_1_1.ConvertParameterAccessRights(octetStringType.AccessRights)
        };
    }

    /// <summary>
    /// Creates the process data menu item.
    /// </summary>
    static IMenuItem CreateProcessDataMenuItem(IProcessDataItem processDataItem)
    {
        // Unlike the element dispatchers, this one also accepts array and record items. Those
        // delegate to presenters that expand their elements one level deep.
        IMenuItem menuItem;

        // Exact type match, as in the array and record dispatchers; derived item types are not
        // recognised.
        var itemType = processDataItem.GetType();
        if (itemType == typeof(UIntegerProcessDataItem))
        {
            menuItem = CreateUIntegerPresenter((UIntegerType)processDataItem);
        }
        else if (itemType == typeof(IntegerProcessDataItem))
        {
            menuItem = CreateIntegerPresenter((IntegerType)processDataItem);
        }
        else if (itemType == typeof(BooleanProcessDataItem))
        {
            menuItem = CreateBooleanPresenter((BooleanType)processDataItem);
        }
        else if (itemType == typeof(StringProcessDataItem))
        {
            menuItem = CreateStringPresenter((StringType)processDataItem);
        }
        else if (itemType == typeof(OctetStringProcessDataItem))
        {
            menuItem = CreateOctetStringPresenter((OctetStringType)processDataItem);
        }
        else if (itemType == typeof(FloatProcessDataItem))
        {
            menuItem = CreateFloatPresenter((FloatType)processDataItem);
        }
        else if (itemType == typeof(TimeProcessDataItem))
        {
            menuItem = CreateTimePresenter((TimeType)processDataItem);
        }
        else if (itemType == typeof(TimeSpanProcessDataItem))
        {
            menuItem = CreateTimeSpanPresenter((TimeSpanType)processDataItem);
        }
        else if (itemType == typeof(ArrayProcessDataItem))
        {
            // The array presenter is returned as IMenuItem directly, with its elements already
            // attached as sub-presenters.
            menuItem = CreateArrayPresenter((ArrayType)processDataItem);
        }
        else if (itemType == typeof(RecordProcessDataItem))
        {
            menuItem = CreateRecordPresenter((RecordType)processDataItem);
        }
        else
        {
            // Reached for any process data item type outside the ten listed, and aborts the
            // calling menu build.
            throw new NotImplementedException();
        }

        return menuItem;
    }

    /// <summary>
    /// Builds a record presenter and attaches one sub-presenter per RecordItems entry, in
    /// declaration order, using the same element-type dispatch as arrays.
    /// </summary>
    static IMenuItem CreateRecordPresenter(RecordType recordType)
    {
        var recordTypePresenter = new RecordTypePresenter(recordType)
        {
            AccessRights = InstantiationHelper_IODD_1_1.ConvertParameterAccessRights(recordType.AccessRights)
        };
        foreach (var recordItem in recordType.RecordItems)
        {
            IItemPresenter recordItemPresenter;

            // Record items that are themselves arrays or records are not in this list and end at
            // the exception.
            var recordItemType = recordItem.GetType();
            if (recordItemType == typeof(UIntegerRecordItem))
            {
                recordItemPresenter = CreateUIntegerItemPresenter((UIntegerType)recordItem);
            }
            else if (recordItemType == typeof(IntegerRecordItem))
            {
                recordItemPresenter = CreateIntegerItemPresenter((IntegerType)recordItem);
            }
            else if (recordItemType == typeof(BooleanRecordItem))
            {
                recordItemPresenter = CreateBooleanItemPresenter((BooleanType)recordItem);
            }
            else if (recordItemType == typeof(StringRecordItem))
            {
                recordItemPresenter = CreateStringItemPresenter((StringType)recordItem);
            }
            else if (recordItemType == typeof(OctetStringRecordItem))
            {
                recordItemPresenter = CreateOctetStringItemPresenter((OctetStringType)recordItem);
            }
            else if (recordItemType == typeof(FloatRecordItem))
            {
                recordItemPresenter = CreateFloatItemPresenter((FloatType)recordItem);
            }
            else if (recordItemType == typeof(TimeRecordItem))
            {
                recordItemPresenter = CreateTimeItemPresenter((TimeType)recordItem);
            }
            else if (recordItemType == typeof(TimeSpanRecordItem))
            {
                recordItemPresenter = CreateTimeSpanItemPresenter((TimeSpanType)recordItem);
            }
            else
            {
                // One unsupported record item fails the whole record rather than skipping that
                // item.
                throw new NotImplementedException();
            }

            recordTypePresenter.AddSubPresenter(recordItemPresenter);
        }
        return recordTypePresenter;
    }

    /// <summary>
    /// Both string factories set only AccessRights; length and encoding come from the presenter's
    /// handling of the StringType.
    /// </summary>
    static IItemPresenter CreateStringItemPresenter(StringType stringType)
    {
        return new StringTypePresenter(stringType) { AccessRights = InstantiationHelper_IODD_1_1.ConvertParameterAccessRights(stringType.AccessRights) };
    }

    static IMenuItem CreateStringPresenter(StringType stringType)
    {
        return new StringTypePresenter(stringType) { AccessRights = InstantiationHelper_IODD_1_1.ConvertParameterAccessRights(stringType.AccessRights) };
    }

    /// <summary>
    /// Time values get no NumberSystem; only access rights are converted.
    /// </summary>
    static IItemPresenter CreateTimeItemPresenter(TimeType timeType)
    {
        return new TimeTypePresenter(timeType)
        {
            AccessRights = InstantiationHelper_IODD_1_1.ConvertParameterAccessRights(timeType.AccessRights)
        };
    }

    static IMenuItem CreateTimePresenter(TimeType timeType)
    {
        return new TimeTypePresenter(timeType)
        {
            AccessRights = InstantiationHelper_IODD_1_1.ConvertParameterAccessRights(timeType.AccessRights)
        };
    }

    /// <summary>
    /// Time spans are configured the same way as time values: access rights only.
    /// </summary>
    static IItemPresenter CreateTimeSpanItemPresenter(TimeSpanType timeSpanType)
    {
        return new TimeSpanTypePresenter(timeSpanType)
        {
            AccessRights = InstantiationHelper_IODD_1_1.ConvertParameterAccessRights(timeSpanType.AccessRights)
        };
    }

    static IMenuItem CreateTimeSpanPresenter(TimeSpanType timeSpanType)
    {
        return new TimeSpanTypePresenter(timeSpanType)
        {
            AccessRights = InstantiationHelper_IODD_1_1.ConvertParameterAccessRights(timeSpanType.AccessRights)
        };
    }

    /// <summary>
    /// Unsigned integer elements are shown in hex, like the signed ones.
    /// </summary>
    static IItemPresenter CreateUIntegerItemPresenter(UIntegerType integerType)
    {
        return new UIntegerTypePresenter(integerType)
        {
            NumberSystem = NumberSystem.Hex,
            AccessRights = InstantiationHelper_IODD_1_1.ConvertParameterAccessRights(integerType.AccessRights)
        };
    }

    /// <summary>
    /// Top-level unsigned integers are shown in hex, consistent with the record and array element
    /// view.
    /// </summary>
    static IMenuItem CreateUIntegerPresenter(UIntegerType integerType)
    {
        return new UIntegerTypePresenter(integerType) 
        { 
            NumberSystem = NumberSystem.Hex, 
            AccessRights = InstantiationHelper_IODD_1_1.ConvertParameterAccessRights(integerType.AccessRights) 
        };
    }

    /// <summary>
    /// Ref-driven layout. The items come from the ProcessDataRef entries, not from the process data
    /// structure, so the menu shows only what the refs list and in their order.
    /// </summary>
    ProcessDataMenu InstantiateProcessDataMenu(ProcessDataRefT[] processDataRefs, ProcessDataCollection processDataCollection)
    {
        var processDataMenu = new ProcessDataMenu(_deviceModelInfrastructure)
        {
            Id = "ProcessDataMenu",
            NameKey = "STD_TN_Reserved"
        };

        var processDataInputMenu = new Menu(_deviceModelInfrastructure);
        var processDataOutputMenu = new Menu(_deviceModelInfrastructure);

        processDataInputMenu.Id = "ProcessDataInput";
        processDataInputMenu.NameKey = "STD_TN_ProcessDataIn";

        processDataOutputMenu.Id = "ProcessDataOutput";
        processDataOutputMenu.NameKey = "STD_TN_ProcessDataOut";
        
        
        // ProcessData in the order defined by the ProcessDataRef elements.
        foreach (var processDataRef in processDataRefs)
        {
            // Each ref scans the whole collection. A ref whose processDataId matches nothing adds
            // nothing, and a ref matching several entries adds its items once for each match.
            foreach (IProcessData processData in processDataCollection)
            {
                // Input and output ids are checked separately. If an entry's input and output
                // share an id, the same ref fills both submenus with items built against the
                // respective direction.
                if (processData.InputProcessData is not null &&
                    processData.InputProcessData.Id == processDataRef.processDataId)
                {
                    // One menu item is created per entry in the ref's Items, not per field of the
                    // process data. For example, a ref with three entries yields three items under
                    // the input submenu.
                    foreach (var processDataRefItem in processDataRef.Items)
                    {
                        IMenuItem processDataMenuItem;
                        
                        // Record item info entries are built by the record-item instantiator,
                        // which is given the whole input process data to look up the referenced
                        // record item. Every other entry type goes to the generic info
                        // instantiator.
                        if (processDataRefItem is ProcessDataRecordItemInfoT processDataRecordItemInfoT)
                        {
                            processDataMenuItem = 
                                MenuProcessDataRecordItemInfoInstantiator_IODD_1_1.CreateProcessDataRecordItemInfoMenuItem(processDataRecordItemInfoT, processData.InputProcessData);
                        }
                        else
                        {
                            processDataMenuItem =
                                MenuProcessDataInfoInstantiator_IODD_1_1.CreateProcessDataInfoMenuItem(processDataRefItem, processData.InputProcessData);
                        }
                        
                        processDataInputMenu.AddMenuItemToCollection(processDataMenuItem);
                    }
                }

                // The output check mirrors the input branch and appends to the output submenu.
                if (processData.OutputProcessData is not null &&
                    processData.OutputProcessData.Id == processDataRef.processDataId)
                {
                    foreach (var processDataRefItem in processDataRef.Items)
                    {
                        IMenuItem processDataMenuItem;
                        
                        // The same split as for input: record item info goes to the record-item
                        // instantiator, and anything else to the generic one, here bound to the
                        // output process data.
                        if (processDataRefItem is ProcessDataRecordItemInfoT processDataRecordItemInfoT)
                        {
                            processDataMenuItem = 
                                MenuProcessDataRecordItemInfoInstantiator_IODD_1_1.CreateProcessDataRecordItemInfoMenuItem(processDataRecordItemInfoT, processData.OutputProcessData);
                        }
                        else
                        {
                            processDataMenuItem =
                                MenuProcessDataInfoInstantiator_IODD_1_1.CreateProcessDataInfoMenuItem(processDataRefItem, processData.OutputProcessData);
                        }
                        
                        processDataOutputMenu.AddMenuItemToCollection(processDataMenuItem);
                    }
                }
            }
        }

        // As in the fallback layout, a submenu that got no items is left unset on the
        // ProcessDataMenu.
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

    #endregion
}
}
