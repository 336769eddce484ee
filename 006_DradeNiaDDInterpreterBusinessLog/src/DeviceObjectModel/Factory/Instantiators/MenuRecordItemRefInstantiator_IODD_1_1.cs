/*
 * Builds the menu item (presenter) for a UI reference to one item inside a record variable. The
 * concrete presenter is chosen from the runtime type of the record item whose subindex the
 * reference names. CreateRecordItemRefMenuItem finds that item through GetRecordItem and hands off
 * to one private factory per data kind. Each factory finds the item again, casts it to its value
 * type, builds a button or a plain presenter, and applies access rights through
 * InstantiationHelper_IODD_1_1. Unsigned integers also branch into event, cycle time, revision id,
 * process data and M-sequence capability presenters. No state is kept between calls.
 */
using System;
using System.Linq;
using DradeNia.DDInterpreter.BusinessLogic.DDManagement.XSDObjectModel_IODD_1_1;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Presentation;
using BasicComponents.BasicDeviceModel.Presentation;
using System.Globalization;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Factory.Instantiators
{
    public static class MenuRecordItemRefInstantiator_IODD_1_1
    {

        #region Interface Methods

        /// <summary>
        /// Entry point for one record item reference. The variable is treated as a record by
        /// GetRecordItem, so passing a non-record variable fails there. The event collection is
        /// only forwarded to the octet string and unsigned integer factories; the other kinds
        /// ignore it.
        /// </summary>
        public static IMenuItem CreateRecordItemRefMenuItem(UIRecordItemRefT uiRecordItemRefT, IVariable variable, IEventInfoCollection eventInfoCollection)
        {
            if (uiRecordItemRefT == null)
            {
                throw new ArgumentNullException("uiRecordItemRefT");
            }

            IMenuItem returnValue;
            // GetType gives the exact runtime type, and the branches compare with ==, not is. An
            // item of a class derived from one of the listed record item classes matches no branch
            // and reaches the InstantiatorException at the end. For example, a reference with
            // subindex 3 that resolves to an IntegerRecordItem goes to the integer factory.
            Type recordItemType = GetRecordItem(uiRecordItemRefT.subindex, variable).GetType();
            if(recordItemType == typeof(BooleanRecordItem))
            {
                returnValue = CreateBooleanPresenterFromRecordRef(uiRecordItemRefT, variable);
            }
            else if (recordItemType == typeof(FloatRecordItem))
            {
                returnValue = CreateFloatPresenterFromRecordItemRef(uiRecordItemRefT, variable);
            }
            else if (recordItemType == typeof(IntegerRecordItem))
            {
                returnValue = CreateIntegerPresenterFromRecordItemRef(uiRecordItemRefT, variable);
            }
            else if (recordItemType == typeof(OctetStringRecordItem))
            {
                returnValue = CreateOctetStringPresenterFromRecordItemRef(uiRecordItemRefT, variable, eventInfoCollection);
            }
            else if (recordItemType == typeof(StringRecordItem))
            {
                returnValue = CreateStringPresenterFromRecordItemRef(uiRecordItemRefT, variable);
            }
            else if (recordItemType == typeof(TimeRecordItem))
            {
                returnValue = CreateTimePresenterFromRecordItemRef(uiRecordItemRefT, variable);
            }
            else if (recordItemType == typeof(TimeSpanRecordItem))
            {
                returnValue = CreateTimeSpanPresenterFromRecordItemRef(uiRecordItemRefT, variable);
            }
            else if (recordItemType == typeof(UIntegerRecordItem))
            {
                returnValue = CreateUIntegerPresenterFromRecordItemRef(uiRecordItemRefT, variable, eventInfoCollection);
            }
            else
            {
                // Reached for any record item type without a factory here. The exception carries
                // the offending reference.
                throw new InstantiatorException(uiRecordItemRefT);
            }

            return returnValue;
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Chooses between a button presenter and a check box style presenter for a boolean item.
        /// Both use the display format converted by the helper.
        /// </summary>
        private static IMenuItem CreateBooleanPresenterFromRecordRef(UIRecordItemRefT uiRecordItemRefT, IVariable variable)
        {
            IMenuItem returnValue;
            // The dispatcher has only checked that the item is a BooleanRecordItem. This cast
            // additionally requires it to be a BooleanType, or an InvalidCastException is thrown.
            BooleanType presenterValue = (BooleanType)GetRecordItem(uiRecordItemRefT.subindex, variable);
            if (InstantiationHelper_IODD_1_1.IsButton(uiRecordItemRefT))
            {
                BooleanTypeButtonPresenter buttonPresenter = new BooleanTypeButtonPresenter(presenterValue, InstantiationHelper_IODD_1_1.GetBooleanDisplayFormat(uiRecordItemRefT.displayFormat));
                // Access rights are applied outside the try block, so an exception from
                // SetAccessRights is not wrapped in InstantiatorException.
                InstantiationHelper_IODD_1_1.SetAccessRights(uiRecordItemRefT, presenterValue, buttonPresenter);
                // Everything read from Button sits inside this block. A missing Button element or
                // an unconvertible buttonValue surfaces as an InstantiatorException that carries
                // the reference and the original exception.
                try
                {
                    buttonPresenter.ButtonValue = InstantiationHelper_IODD_1_1.GetBooleanValue(uiRecordItemRefT.Button.buttonValue);
                    // The started message and the description are optional in the reference. When
                    // absent, the presenter keeps whatever keys it had by default.
                    if (uiRecordItemRefT.Button.ActionStartedMessage != null)
                    {
                        buttonPresenter.ActionStartedMessageKey = uiRecordItemRefT.Button.ActionStartedMessage.textId;
                    }
                    if (uiRecordItemRefT.Button.Description != null)
                    {
                        buttonPresenter.DescriptionKey = uiRecordItemRefT.Button.Description.textId;
                    }
                }
                catch (Exception exception)
                {
                    throw new InstantiatorException(uiRecordItemRefT, exception);
                }
                returnValue = buttonPresenter;
            }
            else
            {
                BooleanTypePresenter checkBoxPresenter = new BooleanTypePresenter(presenterValue, InstantiationHelper_IODD_1_1.GetBooleanDisplayFormat(uiRecordItemRefT.displayFormat));
                InstantiationHelper_IODD_1_1.SetAccessRights(uiRecordItemRefT, presenterValue, checkBoxPresenter);
                returnValue = checkBoxPresenter;
            }

            return returnValue;
        }


        /// <summary>
        /// Same button or plain split as the boolean case. The plain float presenter also gets a
        /// number system, an optional transformer and the unit code from the reference.
        /// </summary>
        private static IMenuItem CreateFloatPresenterFromRecordItemRef(UIRecordItemRefT uiRecordItemRefT, IVariable variable)
        {
            IMenuItem returnValue;
            FloatType presenterValue = (FloatType)GetRecordItem(uiRecordItemRefT.subindex, variable);
            if (InstantiationHelper_IODD_1_1.IsButton(uiRecordItemRefT))
            {
                FloatTypeButtonPresenter buttonPresenter = new FloatTypeButtonPresenter(presenterValue);
                InstantiationHelper_IODD_1_1.SetAccessRights(uiRecordItemRefT, presenterValue, buttonPresenter);
                try
                {
                    // Invariant culture means a button value such as "1.5" is read as 1.5 on every
                    // machine locale. It is not reinterpreted by a locale that uses a comma as the
                    // decimal separator.
                    float value = Convert.ToSingle(
                            uiRecordItemRefT.Button.buttonValue,
                            System.Globalization.CultureInfo.InvariantCulture);
                    buttonPresenter.ButtonValue = value;
                    if (uiRecordItemRefT.Button.ActionStartedMessage != null)
                    {
                        buttonPresenter.ActionStartedMessageKey =
                            uiRecordItemRefT.Button.ActionStartedMessage.textId;
                    }
                    if (uiRecordItemRefT.Button.Description != null)
                    {
                        buttonPresenter.DescriptionKey =
                            uiRecordItemRefT.Button.Description.textId;
                    }
                }
                catch (Exception exception)
                {
                    throw new InstantiatorException(uiRecordItemRefT, exception);
                }
                returnValue = buttonPresenter;
            }
            else
            {
                FloatTypePresenter textboxPresenter = new FloatTypePresenter(presenterValue);
                InstantiationHelper_IODD_1_1.SetAccessRights(uiRecordItemRefT, presenterValue, textboxPresenter);
                // Floats use their own number-system helper, separate from the one the integer
                // presenters use.
                textboxPresenter.NumberSystem =
                    InstantiationHelper_IODD_1_1.GetNumberSystemFormatForFloatPresenter(uiRecordItemRefT.displayFormat);
                InstantiationHelper_IODD_1_1.TrySetTransformer(uiRecordItemRefT, textboxPresenter);
                textboxPresenter.UnitCode = uiRecordItemRefT.unitCode;
                returnValue = textboxPresenter;
            }

            return returnValue;
        }


        /// <summary>
        /// Integer counterpart of the float factory. The button value is parsed as a signed 64-bit
        /// number.
        /// </summary>
        private static IMenuItem CreateIntegerPresenterFromRecordItemRef(UIRecordItemRefT uiRecordItemRefT, IVariable variable)
        {
            IMenuItem returnValue;
            IntegerType presenterValue = (IntegerType)GetRecordItem(uiRecordItemRefT.subindex, variable);
            if (InstantiationHelper_IODD_1_1.IsButton(uiRecordItemRefT))
            {
                IntegerTypeButtonPresenter buttonPresenter = new IntegerTypeButtonPresenter(presenterValue);
                InstantiationHelper_IODD_1_1.SetAccessRights(uiRecordItemRefT, presenterValue, buttonPresenter);
                // Integer buttons are always shown in hexadecimal. The displayFormat of the
                // reference is only consulted for the non-button presenter.
                buttonPresenter.NumberSystem = NumberSystem.Hexadecimal;
                try
                {
                    // Convert.ToInt64 with a format provider reads decimal text only. "-5" gives
                    // -5, while "0x10" throws a FormatException, which the catch below wraps.
                    Int64 value = Convert.ToInt64(
                            uiRecordItemRefT.Button.buttonValue,
                            System.Globalization.CultureInfo.InvariantCulture);
                    buttonPresenter.ButtonValue = value;
                    if (uiRecordItemRefT.Button.ActionStartedMessage != null)
                    {
                        buttonPresenter.ActionStartedMessageKey =
                            uiRecordItemRefT.Button.ActionStartedMessage.textId;
                    }
                    if (uiRecordItemRefT.Button.Description != null)
                    {
                        buttonPresenter.DescriptionKey =
                            uiRecordItemRefT.Button.Description.textId;
                    }
                }
                catch (Exception exception)
                {
                    throw new InstantiatorException(uiRecordItemRefT, exception);
                }
                returnValue = buttonPresenter;
            }
            else
            {
                IntegerTypePresenter textboxPresenter = new IntegerTypePresenter(presenterValue);
                InstantiationHelper_IODD_1_1.SetAccessRights(uiRecordItemRefT, presenterValue, textboxPresenter);
                textboxPresenter.NumberSystem =
                    InstantiationHelper_IODD_1_1.GetNumberSystemFormat(uiRecordItemRefT.displayFormat);
                InstantiationHelper_IODD_1_1.TrySetTransformer(uiRecordItemRefT, textboxPresenter);
                textboxPresenter.UnitCode = uiRecordItemRefT.unitCode;
                returnValue = textboxPresenter;
            }
            return returnValue;
        }


        /// <summary>
        /// Octet strings get either an event presenter or a plain one. Neither has a button
        /// variant.
        /// </summary>
        private static IMenuItem CreateOctetStringPresenterFromRecordItemRef(UIRecordItemRefT uiRecordItemRefT, IVariable variable, IEventInfoCollection eventInfoCollection)
        {
            OctetStringType presenterValue = (OctetStringType)GetRecordItem(uiRecordItemRefT.subindex, variable);

            // The test uses only the record's id and index, not the subindex. So every octet
            // string item of a record identified as binary event data gets the event presenter.
            if (InstantiationHelper_IODD_1_1.IsBinaryEventData(variable.Id, variable.Index))
            {
                // The event collection is assigned as passed, without the null check that the
                // unsigned integer event path makes.
                var presenter = new OctetStringTypeEventPresenter(presenterValue){EventInfoCollection = eventInfoCollection};
                InstantiationHelper_IODD_1_1.SetAccessRights(uiRecordItemRefT, presenterValue, presenter);
                return presenter;
            }

            OctetStringTypePresenter octetStringPresenter = new OctetStringTypePresenter(presenterValue);
            InstantiationHelper_IODD_1_1.SetAccessRights(uiRecordItemRefT, presenterValue, octetStringPresenter);
            return octetStringPresenter;
        }


        /// <summary>
        /// Strings, times and time spans get a single presenter type each. They have no button,
        /// format, unit or transformer handling; only access rights are applied.
        /// </summary>
        private static IMenuItem CreateStringPresenterFromRecordItemRef(UIRecordItemRefT uiRecordItemRefT, IVariable variable)
        {
            StringType presenterValue = (StringType)GetRecordItem(uiRecordItemRefT.subindex, variable);
            StringTypePresenter textBoxPresenter = new StringTypePresenter(presenterValue);
            InstantiationHelper_IODD_1_1.SetAccessRights(uiRecordItemRefT, presenterValue, textBoxPresenter);

            return textBoxPresenter;
        }


        private static IMenuItem CreateTimePresenterFromRecordItemRef(UIRecordItemRefT uiRecordItemRefT, IVariable variable)
        {
            TimeType presenterValue = (TimeType)GetRecordItem(uiRecordItemRefT.subindex, variable);
            TimeTypePresenter textBoxPresenter = new TimeTypePresenter(presenterValue);
            InstantiationHelper_IODD_1_1.SetAccessRights(uiRecordItemRefT, presenterValue, textBoxPresenter);

            return textBoxPresenter;
        }


        private static IMenuItem CreateTimeSpanPresenterFromRecordItemRef(UIRecordItemRefT uiRecordItemRefT, IVariable variable)
        {
            TimeSpanType presenterValue = (TimeSpanType)GetRecordItem(uiRecordItemRefT.subindex, variable);
            TimeSpanTypePresenter textBoxPresenter = new TimeSpanTypePresenter(presenterValue);
            InstantiationHelper_IODD_1_1.SetAccessRights(uiRecordItemRefT, presenterValue, textBoxPresenter);

            return textBoxPresenter;
        }


        /// <summary>
        /// The checks run in a fixed order and the first match wins: button, event, cycle time,
        /// revision id, process data in, process data out, M-sequence capability, then the default
        /// text box. For example, a button reference on the cycle time item still yields a button
        /// presenter.
        /// </summary>
        private static IMenuItem CreateUIntegerPresenterFromRecordItemRef(UIRecordItemRefT uiRecordItemRefT, IVariable variable, IEventInfoCollection eventInfoCollection)
        {
            IMenuItem returnValue;
            // The subindex is kept in a local because it is reused for the lookup and for every
            // identification check below.
            byte tempSubindex = uiRecordItemRefT.subindex;
            UIntegerType presenterValue = (UIntegerType)GetRecordItem(tempSubindex, variable);
            if (InstantiationHelper_IODD_1_1.IsButton(uiRecordItemRefT))
            {
                UIntegerTypeButtonPresenter buttonPresenter = new UIntegerTypeButtonPresenter(presenterValue);
                InstantiationHelper_IODD_1_1.SetAccessRights(uiRecordItemRefT, presenterValue, buttonPresenter);
                buttonPresenter.NumberSystem = NumberSystem.Hexadecimal;
                try
                {
                    // Parsed as an unsigned 64-bit decimal with invariant culture. A negative text
                    // such as "-1" raises an exception that is wrapped as an
                    // InstantiatorException.
                    UInt64 value = Convert.ToUInt64(
                            uiRecordItemRefT.Button.buttonValue,
                            System.Globalization.CultureInfo.InvariantCulture);
                    buttonPresenter.ButtonValue = value;
                    if (uiRecordItemRefT.Button.ActionStartedMessage != null)
                    {
                        buttonPresenter.ActionStartedMessageKey = uiRecordItemRefT.Button.ActionStartedMessage.textId;
                    }
                    if (uiRecordItemRefT.Button.Description != null)
                    {
                        buttonPresenter.DescriptionKey = uiRecordItemRefT.Button.Description.textId;
                    }
                }
                catch (Exception exception)
                {
                    throw new InstantiatorException(uiRecordItemRefT, exception);
                }
                returnValue = buttonPresenter;
            }
            else if (InstantiationHelper_IODD_1_1.IsEvent(uiRecordItemRefT))
            {
                // An event presenter cannot be built without event information. A null collection
                // makes this reference fail with an InstantiatorException instead of producing a
                // presenter.
                if (eventInfoCollection != null)
                {
                    UIntegerTypeEventPresenter eventPresenter = new UIntegerTypeEventPresenter(presenterValue);
                    InstantiationHelper_IODD_1_1.TrySetTransformer(uiRecordItemRefT, eventPresenter);
                    eventPresenter.UnitCode = uiRecordItemRefT.unitCode;
                    eventPresenter.EventInfoCollection = eventInfoCollection;
                    returnValue = eventPresenter;
                }
                else
                {
                    throw new InstantiatorException(uiRecordItemRefT);
                }
            }
            else if (InstantiationHelper_IODD_1_1.IsCycleTime(uiRecordItemRefT.variableId, variable.Index, tempSubindex))
            {
                UIntegerTypeCycleTimePresenter cycleTimePresenter = new UIntegerTypeCycleTimePresenter(presenterValue);
                InstantiationHelper_IODD_1_1.SetAccessRights(uiRecordItemRefT, presenterValue, cycleTimePresenter);
                // Cycle time presenters are fixed to hexadecimal, like the numeric buttons.
                cycleTimePresenter.NumberSystem = NumberSystem.Hexadecimal;
                returnValue = cycleTimePresenter;
            }
            else if (InstantiationHelper_IODD_1_1.IsRevisionId(uiRecordItemRefT.variableId, variable.Index, tempSubindex))
            {
                UIntegerTypeRevisionIdPresenter revisionIdPresenter = new UIntegerTypeRevisionIdPresenter(presenterValue);
                InstantiationHelper_IODD_1_1.SetAccessRights(uiRecordItemRefT, presenterValue, revisionIdPresenter);
                returnValue = revisionIdPresenter;
            }
            else if (InstantiationHelper_IODD_1_1.IsProcessDataIn(uiRecordItemRefT.variableId, variable.Index, tempSubindex))
            {
                // Process data in and process data out share one presenter class and differ only
                // in the direction argument.
                UIntegerTypeProcessDataPresenter processDataPresenter =
                    new UIntegerTypeProcessDataPresenter(presenterValue, ProcessDataDirection.In);
                InstantiationHelper_IODD_1_1.SetAccessRights(uiRecordItemRefT, presenterValue, processDataPresenter);
                returnValue = processDataPresenter;
            }
            else if (InstantiationHelper_IODD_1_1.IsProcessDataOut(uiRecordItemRefT.variableId, variable.Index, tempSubindex))
            {
                UIntegerTypeProcessDataPresenter processDataPresenter =
                    new UIntegerTypeProcessDataPresenter(presenterValue, ProcessDataDirection.Out);
                InstantiationHelper_IODD_1_1.SetAccessRights(uiRecordItemRefT, presenterValue, processDataPresenter);
                returnValue = processDataPresenter;
            }
            else if (InstantiationHelper_IODD_1_1.IsMSequenceCapability(uiRecordItemRefT.variableId, variable.Index, tempSubindex))
            {
                UIntegerTypeMSequenceCapabilityPresenter mSequenceCapabilityPresenter = new UIntegerTypeMSequenceCapabilityPresenter(presenterValue);
                InstantiationHelper_IODD_1_1.SetAccessRights(uiRecordItemRefT, presenterValue, mSequenceCapabilityPresenter);
                returnValue = mSequenceCapabilityPresenter;
            }
            else
            {
                // Fallback for ordinary unsigned integers. The unit code is set in the
                // initializer, then access rights, the number system from displayFormat and the
                // optional transformer are applied.
                UIntegerTypePresenter textboxPresenter = new UIntegerTypePresenter(presenterValue)
                {
                    UnitCode = uiRecordItemRefT.unitCode
                };
                InstantiationHelper_IODD_1_1.SetAccessRights(uiRecordItemRefT, presenterValue, textboxPresenter);
                textboxPresenter.NumberSystem =
                    InstantiationHelper_IODD_1_1.GetNumberSystemFormat(uiRecordItemRefT.displayFormat);
                InstantiationHelper_IODD_1_1.TrySetTransformer(uiRecordItemRefT, textboxPresenter);
                returnValue = textboxPresenter;
            }
            return returnValue;
        }
        /// <summary>
        /// Finds the record item whose SubIndex equals the given subindex by scanning all items.
        /// The loop does not stop at the first hit, so if two items share a subindex the last one
        /// is returned. When nothing matches, it throws an InstantiatorException naming the
        /// subindex and the record id. For example, asking for subindex 4 on a record with items 1
        /// to 3 fails this way.
        /// </summary>
        private static IRecordItem GetRecordItem(byte subindex, IVariable variable)
        {
            IRecordItem returnValue = null;
            // A direct cast: a variable that is not a RecordType throws an InvalidCastException
            // here, not an InstantiatorException.
            RecordType recordType = (RecordType)variable;
            foreach (IRecordItem recordItem in recordType.RecordItems)
            {
                if(recordItem.SubIndex == subindex)
                {
                    returnValue = recordItem;
                }
            }
            if (returnValue == null)
            {
                throw new InstantiatorException(string.Format("Invalid reference to record item: Subindex {0} does not exist on record {1}!", subindex, variable.Id));
            }
            return returnValue;
        }
        #endregion
    }
}
