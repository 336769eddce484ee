/*
 * Builds the menu-item presenter for one device variable, chosen by the variable's data type and
 * by the UI reference that points to it. CreateVariableRefMenuItem is the public entry: it casts
 * the variable to its concrete class and hands it to a private builder for that type. Record and
 * array variables become a container whose children come from the same builders, and every child
 * gets the parent's UI reference, so they share its display format, unit and button settings. The
 * bool, float, integer and unsigned builders first check whether the reference describes a button.
 * Unsupported types or items raise InstantiatorException.
 */
using System;
using System.Linq;
using System.Globalization;

using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Presentation;
using DradeNia.DDInterpreter.BusinessLogic.DDManagement;
using DradeNia.DDInterpreter.BusinessLogic.DDManagement.XSDObjectModel_IODD_1_1;
using NumberSystem = BasicComponents.BasicDeviceModel.Presentation.NumberSystem;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Factory.Instantiators
{
    /// <summary>
    /// This class instantiates <see cref="IMenuItem">IMenuItems</see> that display Variables.
    /// </summary>
    public static class MenuVariableRefInstantiator_IODD_1_1
    {
        /// <summary>
        /// Creates a variable ref menu item from the passed <see cref="UIVariableRefT"/>.
        /// </summary>
        /// <param name="uiVariableRefT">The <see cref="UIVariableRefT"/>.</param>
        /// <param name="variable">The <see cref="IVariable"/>.</param>
        /// <param name="eventInfoCollection">The collection of events</param>
        /// <param name="features">The Features</param>
        /// <returns></returns>
        public static IMenuItem CreateVariableRefMenuItem(UIVariableRefT uiVariableRefT, IVariable variable, IEventInfoCollection eventInfoCollection, IFeatures features)
        {
            // The variable is checked before the UI reference, so when both are null the exception
            // names "variable".
            if (variable == null)
                throw new ArgumentNullException("variable");

            if (uiVariableRefT == null)
                throw new ArgumentNullException("uiVariableRefT");

            // Only the type's Datatype is used for dispatch. The matching branch then casts the
            // variable itself, not its type, to the concrete class.
            IType variableType = variable.Type;
            IMenuItem result;

            // Each cast below assumes the variable object is of the class that matches its
            // Datatype. If it is not, the language throws InvalidCastException, and that exception
            // is not wrapped in InstantiatorException.
            if (variableType.Datatype == DataType.Bool)
            {
                BooleanType boolean = (BooleanType) variable;
                result = CreateBooleanPresenter(uiVariableRefT, boolean);
            }
            else if (variableType.Datatype == DataType.Float)
            {
                FloatType floatT = (FloatType) variable;
                result = CreateFloatPresenter(uiVariableRefT, floatT);
            }
            else if (variableType.Datatype == DataType.Integer)
            {
                IntegerType integerType = (IntegerType) variable;
                result = CreateIntegerPresenter(uiVariableRefT, integerType);
            }
            else if (variableType.Datatype == DataType.OctetString)
            {
                OctetStringType octetStringType = (OctetStringType) variable;
                result = CreateOctetStringPresenter(uiVariableRefT, octetStringType, eventInfoCollection, variable);
            }
            else if (variableType.Datatype == DataType.String)
            {
                StringType stringType = (StringType) variable;
                result = CreateStringPresenter(uiVariableRefT, stringType);
            }
            else if (variableType.Datatype == DataType.Time)
            {
                TimeType timeType = (TimeType) variable;
                result = CreateTimePresenter(uiVariableRefT, timeType);
            }
            else if (variableType.Datatype == DataType.TimeSpan)
            {
                TimeSpanType timeSpanType = (TimeSpanType) variable;
                result = CreateTimeSpanPresenter(uiVariableRefT, timeSpanType);
            }
            else if (variableType.Datatype == DataType.UInteger)
            {
                UIntegerType uintegerType = (UIntegerType) variable;
                result = CreateUIntegerPresenter(uiVariableRefT, uintegerType, eventInfoCollection, variable);
            }
            else if (variableType.Datatype == DataType.Record)
            {
                // Records are split by the referenced variable id. Only the id
                // "V_DeviceAccessLocks" takes the filtered path that consults the device features.
                // Every other record gets one child per item through the general record builder.
                if (uiVariableRefT.variableId == "V_DeviceAccessLocks")
                {
                    result = CreateRecordFromVariableRef12(uiVariableRefT, variable, features);
                }
                else
                {
                    result = CreateRecordFromVariableRef(uiVariableRefT, variable, eventInfoCollection);
                }
            }
            else if (variableType.Datatype == DataType.Array)
            {
                result = CreateArrayFromVariableRef(uiVariableRefT, variable, eventInfoCollection);
            }
            else
            {
                // Any Datatype not listed above, for example a new enum member, stops
                // instantiation here rather than returning null.
                throw new InstantiatorException(uiVariableRefT);
            }
            return result;
        }
        /// <summary>
        /// Builds a container presenter for an array and adds one child presenter per element, in
        /// the order ArrayElements enumerates them. All children are built with the same UI
        /// reference. For unsigned elements the whole array variable is passed on, so index checks
        /// in the unsigned builder see the array's index and a subindex of 0.
        /// </summary>
        private static IMenuItem CreateArrayFromVariableRef(UIVariableRefT uiVariableRefT, IVariable variable, IEventInfoCollection eventInfoCollection)
        {
            ArrayType arrayType = (ArrayType)variable;
            ArrayTypePresenter arrayTypePresenter = new ArrayTypePresenter(arrayType);

            foreach (object item in arrayType.ArrayElements)
            {
                IMenuItem subPresenter;
                // The comparisons test the exact runtime type with ==. A class derived from one of
                // these element types matches no branch and causes the exception below.
                Type type = item.GetType();
                if (type == typeof(BooleanArrayElement))
                {
                    subPresenter = CreateBooleanPresenter(uiVariableRefT, (BooleanType)item);
                }
                else if (type == typeof(FloatArrayElement))
                {
                    subPresenter = CreateFloatPresenter(uiVariableRefT, (FloatType)item);
                }
                else if (type == typeof(IntegerArrayElement))
                {
                    subPresenter = CreateIntegerPresenter(uiVariableRefT, (IntegerType)item);
                }
                else if (type == typeof(OctetStringArrayElement))
                {
                    subPresenter = CreateOctetStringPresenter(uiVariableRefT, (OctetStringType) item, eventInfoCollection, variable);
                }
                else if (type == typeof(StringArrayElement))
                {
                    subPresenter = CreateStringPresenter(uiVariableRefT, (StringType)item);
                }
                else if (type == typeof(TimeArrayElement))
                {
                    subPresenter = CreateTimePresenter(uiVariableRefT, (TimeType) item);
                }
                else if (type == typeof(TimeSpanArrayElement))
                {
                    subPresenter = CreateTimeSpanPresenter(uiVariableRefT, (TimeSpanType)item);
                }
                else if (type == typeof(UIntegerArrayElement))
                {
                    subPresenter = CreateUIntegerPresenter(uiVariableRefT, (UIntegerType)item, eventInfoCollection, variable);
                }
                else
                {
                    throw new InstantiatorException(uiVariableRefT);
                }

                // The child is cast to IItemPresenter at run time. A builder result that does not
                // implement that interface would throw InvalidCastException here.
                arrayTypePresenter.AddSubPresenter((BasicComponents.BasicDeviceModel.Presentation.IItemPresenter)subPresenter);
            }
            
            return arrayTypePresenter;
        }
        /// <summary>
        /// Returns a button presenter when the helper classifies the reference as a button, and a
        /// plain boolean presenter otherwise. Both get their display format from the reference's
        /// displayFormat and their access rights from the reference.
        /// </summary>
        private static IMenuItem CreateBooleanPresenter(UIVariableRefT uiVariableRefT, BooleanType booleanType)
        {
            IMenuItem result;
            // This button check comes first in every builder that has one, so a button reference
            // never gets the plain presenter, whatever its display format.
            if (InstantiationHelper_IODD_1_1.IsButton(uiVariableRefT))
            {
                BooleanTypeButtonPresenter presenter = new BooleanTypeButtonPresenter(booleanType, InstantiationHelper_IODD_1_1.GetBooleanDisplayFormat(uiVariableRefT.displayFormat));

                InstantiationHelper_IODD_1_1.SetAccessRights(uiVariableRefT, booleanType, presenter);

                // Everything that reads Button sits inside this try. Any failure while reading the
                // button value or message keys, including a null Button, surfaces as
                // InstantiatorException carrying the reference and the inner exception.
                try
                {
                    presenter.ButtonValue = InstantiationHelper_IODD_1_1.GetBooleanValue(uiVariableRefT.Button.buttonValue);

                    // The message and description are optional. When they are absent the presenter
                    // keys stay unset.
                    if (uiVariableRefT.Button.ActionStartedMessage != null)
                    {
                        presenter.ActionStartedMessageKey = uiVariableRefT.Button.ActionStartedMessage.textId;
                    }
                    if (uiVariableRefT.Button.Description != null)
                    {
                        presenter.DescriptionKey = uiVariableRefT.Button.Description.textId;
                    }
                }
                catch (Exception exception)
                {
                    // The original exception is kept as the inner exception, so the parse or null
                    // error stays visible to the caller.
                    throw new InstantiatorException(uiVariableRefT, exception);
                }
                result = presenter;
            }
            else
            {
                // Unlike the float and integer paths, the plain boolean presenter gets neither a
                // transformer nor a unit code.
                BooleanTypePresenter presenter = new BooleanTypePresenter(booleanType, InstantiationHelper_IODD_1_1.GetBooleanDisplayFormat(uiVariableRefT.displayFormat));
                InstantiationHelper_IODD_1_1.SetAccessRights(uiVariableRefT, booleanType, presenter);
                result = presenter;
            }
            return result;
        }
        /// <summary>
        /// Same button/plain split as the boolean builder. The plain float presenter also takes a
        /// number system, a transformer and the unit code from the reference.
        /// </summary>
        private static IMenuItem CreateFloatPresenter(UIVariableRefT uiVariableRefT, FloatType floatType)
        {
            IMenuItem result;
            if (InstantiationHelper_IODD_1_1.IsButton(uiVariableRefT))
            {
                FloatTypeButtonPresenter presenter = new FloatTypeButtonPresenter(floatType);

                InstantiationHelper_IODD_1_1.SetAccessRights(uiVariableRefT, floatType, presenter);

                try
                {
                    // The invariant culture makes "1.5" parse as 1.5 even on a machine whose
                    // locale uses a comma as decimal separator. Text that does not parse raises
                    // FormatException, which the catch below wraps.
                    float buttonValue = Convert.ToSingle(uiVariableRefT.Button.buttonValue, CultureInfo.InvariantCulture);
                    presenter.ButtonValue = buttonValue;

                    if (uiVariableRefT.Button.ActionStartedMessage != null)
                    {
                        presenter.ActionStartedMessageKey = uiVariableRefT.Button.ActionStartedMessage.textId;
                    }
                    if (uiVariableRefT.Button.Description != null)
                    {
                        presenter.DescriptionKey = uiVariableRefT.Button.Description.textId;
                    }

                }
                catch (Exception exception)
                {
                    throw new InstantiatorException(uiVariableRefT, exception);
                }
                result = presenter;
            }
            else
            {
                FloatTypePresenter floatPresenter = new FloatTypePresenter(floatType);

                InstantiationHelper_IODD_1_1.SetAccessRights(uiVariableRefT, floatType, floatPresenter);
                // Floats use their own number-system lookup, separate from the
                // GetNumberSystemFormat used for integers.
                floatPresenter.NumberSystem = InstantiationHelper_IODD_1_1.GetNumberSystemFormatForFloatPresenter(uiVariableRefT.displayFormat);
                InstantiationHelper_IODD_1_1.TrySetTransformer(uiVariableRefT, floatPresenter);
                floatPresenter.UnitCode = uiVariableRefT.unitCode;

                result = floatPresenter;            
            }
            return result;
        }
        /// <summary>
        /// Integer counterpart of the float builder. The button value is parsed as Int64, and the
        /// plain presenter's number system comes from the reference's displayFormat.
        /// </summary>
        private static IMenuItem CreateIntegerPresenter(UIVariableRefT uiVariableRefT, IntegerType integerType)
        {
            IMenuItem result;
            if (InstantiationHelper_IODD_1_1.IsButton(uiVariableRefT))
            {
                IntegerTypeButtonPresenter presenter = new IntegerTypeButtonPresenter(integerType);
                
                InstantiationHelper_IODD_1_1.SetAccessRights(uiVariableRefT, integerType, presenter);
                
                // The button presenter always shows hexadecimal, whatever displayFormat the
                // reference holds.
                presenter.NumberSystem = NumberSystem.Hexadecimal; //forced hex, no configuration in XSD


                try
                {
                    // Negative values are accepted here: "-5" becomes -5. A value outside the
                    // Int64 range raises OverflowException, which is wrapped below.
                    Int64 buttonValue = Convert.ToInt64(uiVariableRefT.Button.buttonValue, CultureInfo.InvariantCulture);
                    presenter.ButtonValue = buttonValue;

                    if (uiVariableRefT.Button.ActionStartedMessage != null)
                    {
                        presenter.ActionStartedMessageKey = uiVariableRefT.Button.ActionStartedMessage.textId;
                    }
                    if (uiVariableRefT.Button.Description != null)
                    {
                        presenter.DescriptionKey = uiVariableRefT.Button.Description.textId;
                    }

                }
                catch (Exception exception)
                {
                    throw new InstantiatorException(uiVariableRefT, exception);
                }
                result = presenter;
            }
            else
            {
                IntegerTypePresenter integerPresenter = new IntegerTypePresenter(integerType);

                InstantiationHelper_IODD_1_1.SetAccessRights(uiVariableRefT, integerType, integerPresenter);
                // Unlike the button path, the plain presenter's number system follows the
                // reference's displayFormat.
                integerPresenter.NumberSystem = InstantiationHelper_IODD_1_1.GetNumberSystemFormat(uiVariableRefT.displayFormat);
                InstantiationHelper_IODD_1_1.TrySetTransformer(uiVariableRefT, integerPresenter);
                integerPresenter.UnitCode = uiVariableRefT.unitCode;

                result = integerPresenter;            
            }
            return result;
        }
        /// <summary>
        /// Picks an event-capable presenter when the helper reports binary event data for the
        /// variable's Id and Index, and a plain octet-string presenter otherwise. For record or
        /// array items the parent variable is passed in, so every octet-string item of that
        /// container gets the same choice.
        /// </summary>
        private static IMenuItem CreateOctetStringPresenter(UIVariableRefT uiVariableRefT, OctetStringType octetStringType, IEventInfoCollection eventInfoCollection, IVariable variable)
        {
            OctetStringTypeEventPresenter eventOctetStringPresenter;

            bool binaryEventData = InstantiationHelper_IODD_1_1.IsBinaryEventData(variable.Id, variable.Index);

            if (binaryEventData)
            {
                eventOctetStringPresenter = new OctetStringTypeEventPresenter(octetStringType);
                // The collection is assigned as given, null included, before the access rights are
                // set.
                eventOctetStringPresenter.EventInfoCollection = eventInfoCollection;
                
                InstantiationHelper_IODD_1_1.SetAccessRights(uiVariableRefT, octetStringType, eventOctetStringPresenter);

                return eventOctetStringPresenter;
            }
            else
            {
                OctetStringTypePresenter octetStringTypePresenter = new OctetStringTypePresenter(octetStringType);
                InstantiationHelper_IODD_1_1.SetAccessRights(uiVariableRefT, octetStringType, octetStringTypePresenter);
                return octetStringTypePresenter;
            }
        }
        /// <summary>
        /// General record builder. It walks RecordItems in order, builds each item with the builder
        /// for its exact runtime type and adds the result as a child. One item of an unknown type
        /// aborts the whole record with InstantiatorException.
        /// </summary>
        private static IMenuItem CreateRecordFromVariableRef(UIVariableRefT uiVariableRefT, IVariable variable, IEventInfoCollection eventInfoCollection)
        {
            RecordType recordType = (RecordType)variable;
            RecordTypePresenter recordTypePresenter = new RecordTypePresenter(recordType);

            // Each item shares the record's UI reference, so a button or display-format setting on
            // the record reference applies to every item of its kind.
            foreach (object item in recordType.RecordItems)
            {
                IMenuItem subPresenter;
                Type type = item.GetType();
                if (type == typeof(BooleanRecordItem))
                {
                    subPresenter= CreateBooleanPresenter(uiVariableRefT, (BooleanType)item);
                }
                else if (type == typeof(FloatRecordItem))
                {
                    subPresenter = CreateFloatPresenter(uiVariableRefT, (FloatType)item);
                }
                else if (type == typeof(IntegerRecordItem))
                {
                    subPresenter = CreateIntegerPresenter(uiVariableRefT, (IntegerType)item);
                }
                else if (type == typeof(OctetStringRecordItem))
                {
                    subPresenter = CreateOctetStringPresenter(uiVariableRefT, (OctetStringType)item, eventInfoCollection, variable);
                }
                else if (type == typeof(StringRecordItem))
                {
                    subPresenter = CreateStringPresenter(uiVariableRefT, (StringType)item);
                }
                else if (type == typeof(TimeRecordItem))
                {
                    subPresenter = CreateTimePresenter(uiVariableRefT, (TimeType)item);
                }
                else if (type == typeof(TimeSpanRecordItem))
                {
                    subPresenter = CreateTimeSpanPresenter(uiVariableRefT, (TimeSpanType)item);
                }
                else if (type == typeof(UIntegerRecordItem))
                {
                    subPresenter= CreateUIntegerPresenter(uiVariableRefT, (UIntegerType)item, eventInfoCollection, variable);
                }
                else
                {
                    throw new InstantiatorException(uiVariableRefT);
                }

                recordTypePresenter.AddSubPresenter((BasicComponents.BasicDeviceModel.Presentation.IItemPresenter)subPresenter);
            }
            return recordTypePresenter;
        }
        /// <summary>
        /// Record builder for the "V_DeviceAccessLocks" reference. Every item must be a
        /// BooleanRecordItem, or the whole record fails. Items are kept only when the device
        /// features report the lock for that subindex. For example, a device that supports only
        /// parameter and data-storage locks yields a record presenter with the children for
        /// subindices 1 and 2.
        /// </summary>
        private static IMenuItem CreateRecordFromVariableRef12(UIVariableRefT uiVariableRefT, IVariable variable, IFeatures features)
        {
            // The record items of this record are boolean. Items whose lock is not supported by the device are ignored.

            RecordType recordType = (RecordType)variable;
            RecordTypePresenter recordTypePresenter = new RecordTypePresenter(recordType);

            // isSupported is reset for each item, so one supported lock cannot carry over to the
            // next item.
            foreach (object item in recordType.RecordItems)
            {
                bool isSupported = false;
                if (item.GetType() == typeof(BooleanRecordItem))
                {
                    IMenuItem subPresenter;

                    BooleanRecordItem recordItem = (BooleanRecordItem)item;
                    // Subindices 1 to 4 map to the four lock flags of features. Any other subindex
                    // matches no case, leaves isSupported false, and is skipped silently rather
                    // than raising an error.
                    switch (recordItem.SubIndex)
                    {
                        case 1:
                            if (features.IsParameterAccessLockSupported)
                                isSupported = true;
                            break;
                        case 2:
                            if (features.IsDataStorageAccessLockSupported)
                                isSupported = true;
                            break;
                        case 3:
                            if (features.IsLocalParameterizationAccessLockSupported)
                                isSupported = true;
                            break;
                        case 4:
                            if (features.IsLocalUserInterfaceAccessLockSupported)
                                isSupported = true;
                            break;
                    }
                    // Skipped items are left out of the presenter entirely, so the record can end
                    // up with zero children when no lock is supported.
                    if (isSupported)
                    {
                        subPresenter = CreateBooleanPresenter(uiVariableRefT, (BooleanType)item);
                        recordTypePresenter.AddSubPresenter((BasicComponents.BasicDeviceModel.Presentation.IItemPresenter)subPresenter);
                    }
                }
                else
                {
                    // Any non-boolean item in this record is rejected, even one whose subindex
                    // would not have been shown.
                    throw new InstantiatorException(uiVariableRefT);
                }
            }
            return recordTypePresenter;
        }
        /// <summary>
        /// String, time and time-span values have no button variant. They get a plain presenter
        /// with access rights from the reference.
        /// </summary>
        private static IMenuItem CreateStringPresenter(UIVariableRefT uiVariableRefT, StringType stringType)
        {
            StringTypePresenter presenter  = new StringTypePresenter(stringType);
            InstantiationHelper_IODD_1_1.SetAccessRights(uiVariableRefT, stringType, presenter);
            return presenter;
        }
        private static IMenuItem CreateTimePresenter(UIVariableRefT uiVariableRefT, TimeType timeType)
        {
            TimeTypePresenter presenter = new TimeTypePresenter(timeType);
            InstantiationHelper_IODD_1_1.SetAccessRights(uiVariableRefT, timeType, presenter);
            return presenter;
        }
        private static IMenuItem CreateTimeSpanPresenter(UIVariableRefT uiVariableRefT, TimeSpanType timeSpanType)
        {
            TimeSpanTypePresenter presenter = new TimeSpanTypePresenter(timeSpanType);
            InstantiationHelper_IODD_1_1.SetAccessRights(uiVariableRefT, timeSpanType, presenter);
            return presenter;
        }
        /// <summary>
        /// Chooses among nine presenter kinds for an unsigned value. The first matching check wins:
        /// button, event, cycle time, offset time, revision ID, process data in, process data out,
        /// M-sequence capability, and finally the generic presenter. Reordering the checks changes
        /// which presenter a variable matching two of them receives.
        /// </summary>
        private static IMenuItem CreateUIntegerPresenter(UIVariableRefT uiVariableRefT, UIntegerType uintegerType, IEventInfoCollection eventInfoCollection, IVariable variable)
        {
            IMenuItem result;

            // The index always comes from the variable passed in, which is the parent for record
            // and array items, not from the unsigned item itself.
            UInt16 index = variable.Index;
            byte subIndex = 0;
            // Only a record item supplies a subindex. A stand-alone variable or an array element
            // keeps subIndex 0 in the checks below.
            UIntegerRecordItem item = uintegerType as UIntegerRecordItem;
            if (item != null)
            {
                subIndex = item.SubIndex;
            }
            

            // Button values are parsed as UInt64, so "300" gives 300, while "-1" raises
            // OverflowException, which is wrapped as InstantiatorException.
            if (InstantiationHelper_IODD_1_1.IsButton(uiVariableRefT))
            {
                UIntegerTypeButtonPresenter presenter = new UIntegerTypeButtonPresenter(uintegerType);

                InstantiationHelper_IODD_1_1.SetAccessRights(uiVariableRefT, uintegerType, presenter);

                presenter.NumberSystem = NumberSystem.Hexadecimal; //forced hex, no configuration in XSD

                try
                {
                    UInt64 buttonValue = Convert.ToUInt64(uiVariableRefT.Button.buttonValue, CultureInfo.InvariantCulture);
                    presenter.ButtonValue = buttonValue;

                    if (uiVariableRefT.Button.ActionStartedMessage != null)
                    {
                        presenter.ActionStartedMessageKey = uiVariableRefT.Button.ActionStartedMessage.textId;
                    }
                    if (uiVariableRefT.Button.Description != null)
                    {
                        presenter.DescriptionKey = uiVariableRefT.Button.Description.textId;
                        // The query message key is filled only when a Description exists and the
                        // helper reports a query transmission message, and it reuses the
                        // description key. Without a Description it stays unset even for such
                        // buttons.
                        if (InstantiationHelper_IODD_1_1.IsButtonWithQueryTransmissionMessage(uiVariableRefT))
                        {
                            presenter.QueryActionStartMessageKey = presenter.DescriptionKey;
                        }
                    }

                }
                catch (Exception exception)
                {
                    throw new InstantiatorException(uiVariableRefT, exception);
                }
                result = presenter;
            }
            else if (InstantiationHelper_IODD_1_1.IsEvent(uiVariableRefT))
            {
                // An event reference needs an event collection. If the collection is null, the
                // method throws instead of falling through to a plain presenter.
                if (eventInfoCollection != null)
                {
                    UIntegerTypeEventPresenter events = new UIntegerTypeEventPresenter(uintegerType);

                    // set display format for event form
                    InstantiationHelper_IODD_1_1.TrySetTransformer(uiVariableRefT, events);
                    events.UnitCode = uiVariableRefT.unitCode;

                    // attach Event to EventPresenter
                    events.EventInfoCollection = eventInfoCollection;

                    
                    result =  events;
                }
                else
                {
                    throw new InstantiatorException(uiVariableRefT);
                }
            }
            else if (InstantiationHelper_IODD_1_1.IsCycleTime(uiVariableRefT.variableId, index, subIndex))
            {
                // The cycle-time check uses the variable id, index and subindex. The offset-time
                // check below uses only id and index, so it matches every subindex of its index.
                UIntegerTypeCycleTimePresenter presenter = new UIntegerTypeCycleTimePresenter(uintegerType);
                InstantiationHelper_IODD_1_1.SetAccessRights(uiVariableRefT, uintegerType, presenter);
                presenter.NumberSystem = NumberSystem.Hexadecimal; //forced hex, no configuration in XSD
                result = presenter;
            }
            else if (InstantiationHelper_IODD_1_1.IsOffsetTime(uiVariableRefT.variableId, index))
            {
                UIntegerTypeOffsetTimePresenter presenter = new UIntegerTypeOffsetTimePresenter(uintegerType);
                InstantiationHelper_IODD_1_1.SetAccessRights(uiVariableRefT, uintegerType, presenter);
                presenter.NumberSystem = NumberSystem.Hexadecimal; //forced hex, no configuration in XSD
                result = presenter;
            }
            else if (InstantiationHelper_IODD_1_1.IsRevisionId(uiVariableRefT.variableId, index, subIndex))
            {
                // The revision-ID and process-data presenters keep their own display. No number
                // system, transformer or unit code is applied here.
                UIntegerTypeRevisionIdPresenter presenter = new UIntegerTypeRevisionIdPresenter(uintegerType);
                InstantiationHelper_IODD_1_1.SetAccessRights(uiVariableRefT, uintegerType, presenter);
                result = presenter;
            }
            else if (InstantiationHelper_IODD_1_1.IsProcessDataIn(uiVariableRefT.variableId, index, subIndex))
            {
                // Process data in and out share one presenter class and differ only in the
                // direction argument. The in check runs first.
                UIntegerTypeProcessDataPresenter presenter = new UIntegerTypeProcessDataPresenter(uintegerType, ProcessDataDirection.In);
                InstantiationHelper_IODD_1_1.SetAccessRights(uiVariableRefT, uintegerType, presenter);
                result = presenter;
            }
            else if (InstantiationHelper_IODD_1_1.IsProcessDataOut(uiVariableRefT.variableId, index, subIndex))
            {
                UIntegerTypeProcessDataPresenter presenter = new UIntegerTypeProcessDataPresenter(uintegerType, ProcessDataDirection.Out);
                InstantiationHelper_IODD_1_1.SetAccessRights(uiVariableRefT, uintegerType, presenter);
                result = presenter;
            }
            else if (InstantiationHelper_IODD_1_1.IsMSequenceCapability(uiVariableRefT.variableId, index, subIndex))
            {
                UIntegerTypeMSequenceCapabilityPresenter presenter = new UIntegerTypeMSequenceCapabilityPresenter(uintegerType);
                InstantiationHelper_IODD_1_1.SetAccessRights(uiVariableRefT, uintegerType, presenter);
                result = presenter;
            }
            else
            {
                // Fallback for ordinary unsigned values. Number system, transformer and unit come
                // from the reference, as in the plain integer builder.
                UIntegerTypePresenter uintegerPresenter = new UIntegerTypePresenter(uintegerType);

                InstantiationHelper_IODD_1_1.SetAccessRights(uiVariableRefT, uintegerType, uintegerPresenter);
                uintegerPresenter.NumberSystem = InstantiationHelper_IODD_1_1.GetNumberSystemFormat(uiVariableRefT.displayFormat);
                InstantiationHelper_IODD_1_1.TrySetTransformer(uiVariableRefT, uintegerPresenter);
                uintegerPresenter.UnitCode = uiVariableRefT.unitCode;
                result = uintegerPresenter;            
            }
            // Every branch either assigns result or throws, so a non-null presenter is returned
            // whenever no exception occurs.
            return result;
        }
    }
}
