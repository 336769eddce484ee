/*
 * Builds the menu presenter for a UI reference that points at one item inside a record variable.
 * The public entry finds the item by its subindex among the record's items and picks a builder
 * from the item's exact runtime type. Each builder casts the item to its typed form and wraps it
 * in a matching presenter. Every builder that sets access rights uses the reference's restriction
 * when one is specified, and otherwise maps the item's own access rights. Numeric builders also
 * read button values, display format, unit code and gradient/offset scaling from the reference. An
 * unknown item type, a missing subindex or an unreadable button value ends in an
 * InstantiatorException.
 */
using System;
using DradeNia.DDInterpreter.BusinessLogic.DDManagement.XSDObjectModel_IODD_1_0_1;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Presentation;
using BasicComponents.BasicDeviceModel.Parameter;
using BasicComponents.BasicDeviceModel.Presentation;
using System.Globalization;


namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Factory.Instantiators
{
    /// <summary>
    /// Holds no fields and only static members, so its methods share no state and can be called in
    /// any order.
    /// </summary>
    public static class MenuRecordItemRefInstantiator_IODD_1_0_1
    {
        public static IMenuItem CreateRecordItemRefMenuItem(UIRecordItemRefT uiRecordItemRefT, IVariable variable, IEventInfoCollection eventInfoCollection)
        {
            // Only the reference is null-checked here; a null variable is not caught until
            // GetRecordItem reads its record items.
            if (uiRecordItemRefT == null)
            {
                throw new ArgumentNullException("uiRecordItemRefT");
            }

            IMenuItem presenter;

            // The item is fetched here only to choose a builder, and each builder looks it up
            // again by the same subindex. The comparisons below test exact type equality, so a
            // subclass of one of the listed record item types does not match its base and reaches
            // the final exception.
            var recordItemType = GetRecordItem(uiRecordItemRefT.subindex, variable).GetType();

            if (recordItemType == typeof(BooleanRecordItem))
            {
                presenter = CreateBooleanPresenterFromRecordRef(uiRecordItemRefT, variable);
            }
            else if (recordItemType == typeof(FloatRecordItem))
            {
                presenter = CreateFloatPresenterFromRecordItemRef(uiRecordItemRefT, variable);
            }
            else if (recordItemType == typeof(IntegerRecordItem))
            {
                presenter = CreateIntegerPresenterFromRecordItemRef(uiRecordItemRefT, variable);
            }
            else if (recordItemType == typeof(OctetStringRecordItem))
            {
                presenter = CreateOctetStringPresenterFromRecordItemRef(uiRecordItemRefT, variable);
            }
            else if (recordItemType == typeof(StringRecordItem))
            {
                presenter = CreateStringPresenterFromRecordItemRef(uiRecordItemRefT, variable);
            }
            else if (recordItemType == typeof(TimeRecordItem))
            {
                presenter = CreateTimePresenterFromRecordItemRef(uiRecordItemRefT, variable);
            }
            else if (recordItemType == typeof(TimeSpanRecordItem))
            {
                presenter = CreateTimeSpanPresenterFromRecordItemRef(uiRecordItemRefT, variable);
            }
            else if (recordItemType == typeof(UIntegerRecordItem))
            {
                // Only the unsigned integer builder receives the event collection, because only
                // its event branch uses it.
                presenter = CreateUIntegerPresenterFromRecordItemRef(uiRecordItemRefT, variable, eventInfoCollection);
            }
            else
            {
                // Any record item type not listed above has no presenter here and is reported
                // against this reference.
                throw new InstantiatorException(uiRecordItemRefT);
            }

            return presenter;
        }

        private static IMenuItem CreateBooleanPresenterFromRecordRef(UIRecordItemRefT uiRecordItemRefT, IVariable variable)
        {
            IMenuItem presenter;

            // The cast relies on the item found for this subindex being a BooleanType; the
            // dispatcher calls this method only after it has found a BooleanRecordItem.
            var recordItem = (BooleanType)GetRecordItem(uiRecordItemRefT.subindex, variable);

            // A button reference gets a presenter that carries a fixed value to apply; any other
            // reference gets a plain presenter bound to the item.
            if (InstantiationHelper_IODD_1_0_1.IsButton(uiRecordItemRefT))
            {
                // Booleans are shown in true/false form in both branches; the reference supplies
                // no display format for them.
                var booleanTypeButtonPresenter = new BooleanTypeButtonPresenter(recordItem, BooleanDisplayFormat.TrueFalse);

                // A restriction on the reference takes priority. Without one, the presenter takes
                // the record item's own parameter access rights, translated into item access
                // rights. Every builder in this class that sets access rights makes the same
                // choice.
                if (uiRecordItemRefT.accessRightRestrictionSpecified)
                {
                    booleanTypeButtonPresenter.AccessRights = InstantiationHelper_IODD_1_0_1.GetItemAccessRights(uiRecordItemRefT.accessRightRestriction);
                }
                else
                {
                    booleanTypeButtonPresenter.AccessRights = InstantiationHelper_IODD_1_0_1.MapParameterAccessRightsToItemAccessRights(recordItem.AccessRights);
                }

                // Any failure while reading the button value is rethrown as an
                // InstantiatorException that names this reference and keeps the original as its
                // inner exception, so callers only need to handle one exception type.
                try
                {
                    booleanTypeButtonPresenter.ButtonValue = InstantiationHelper_IODD_1_0_1.GetBooleanValue(uiRecordItemRefT.buttonValue);
                }
                catch (Exception ex)
                {
                    throw new InstantiatorException(uiRecordItemRefT, ex);
                }

                presenter = booleanTypeButtonPresenter;
            }
            else // non-ButtonPresenter
            {
                var booleanTypePresenter = new BooleanTypePresenter(recordItem, BooleanDisplayFormat.TrueFalse);

                if (uiRecordItemRefT.accessRightRestrictionSpecified)
                {
                    booleanTypePresenter.AccessRights = InstantiationHelper_IODD_1_0_1.GetItemAccessRights(uiRecordItemRefT.accessRightRestriction);
                }
                else
                {
                    booleanTypePresenter.AccessRights = InstantiationHelper_IODD_1_0_1.MapParameterAccessRightsToItemAccessRights(recordItem.AccessRights);
                }

                presenter = booleanTypePresenter;
            }
            
            return presenter;
        }

        private static IMenuItem CreateFloatPresenterFromRecordItemRef(UIRecordItemRefT uiRecordItemRefT, IVariable variable)
        {
            IMenuItem presenter;

            var recordItem = (FloatType)GetRecordItem(uiRecordItemRefT.subindex, variable);

            if (InstantiationHelper_IODD_1_0_1.IsButton(uiRecordItemRefT))
            {
                // A float button presenter gets access rights and a button value only; the
                // reference's scaling and unit are not applied to it.
                var floatTypeButtonPresenter = new FloatTypeButtonPresenter(recordItem);

                if (uiRecordItemRefT.accessRightRestrictionSpecified)
                {
                    floatTypeButtonPresenter.AccessRights = InstantiationHelper_IODD_1_0_1.GetItemAccessRights(uiRecordItemRefT.accessRightRestriction);
                }
                else
                {
                    floatTypeButtonPresenter.AccessRights = InstantiationHelper_IODD_1_0_1.MapParameterAccessRightsToItemAccessRights(recordItem.AccessRights);
                }

                try
                {
                    // Invariant culture makes the period the decimal point whatever the machine's
                    // locale, so the text 2.5 reads as 2.5 everywhere. Text that cannot be read as
                    // a float is wrapped by the catch below.
                    float buttonValue = Convert.ToSingle(uiRecordItemRefT.buttonValue, CultureInfo.InvariantCulture);
                    floatTypeButtonPresenter.ButtonValue = buttonValue;
                }
                catch (Exception ex)
                {
                    throw new InstantiatorException(uiRecordItemRefT, ex);
                }
                
                presenter = floatTypeButtonPresenter;
            }
            else // non-ButtonPresenter
            {
                // Floats have no display-format option. Only scaling and the unit code come from
                // the reference besides access rights.
                var floatTypePresenter = new FloatTypePresenter(recordItem);

                if (uiRecordItemRefT.accessRightRestrictionSpecified)
                {
                    floatTypePresenter.AccessRights = InstantiationHelper_IODD_1_0_1.GetItemAccessRights(uiRecordItemRefT.accessRightRestriction);
                }
                else
                {
                    floatTypePresenter.AccessRights = InstantiationHelper_IODD_1_0_1.MapParameterAccessRightsToItemAccessRights(recordItem.AccessRights);
                }

                // A transformer is attached only when at least one of gradient or offset is given.
                // When neither is given, ValueTransformer is left as the presenter set it.
                if (uiRecordItemRefT.gradientSpecified ||
                    uiRecordItemRefT.offsetSpecified)
                {
                    var linearTransformer = new LinearTransformer();
                    if (uiRecordItemRefT.gradientSpecified)
                    {
                        linearTransformer.ScalingFactor = uiRecordItemRefT.gradient;
                    }
                    else
                    {
                        // Gradient defaults to one, so an offset-only reference shifts the value
                        // without scaling it. For example, offset 5 alone gives ScalingFactor 1
                        // and Offset 5, while gradient 0.1 alone gives ScalingFactor 0.1.
                        linearTransformer.ScalingFactor = decimal.One;
                    }
                    // Offset is assigned only when it is specified; otherwise the transformer
                    // keeps the Offset it was created with.
                    if (uiRecordItemRefT.offsetSpecified)
                    {
                        linearTransformer.Offset = uiRecordItemRefT.offset;
                    }

                    floatTypePresenter.ValueTransformer = linearTransformer;
                }
                
                // The unit code is copied whether or not the reference sets one.
                floatTypePresenter.UnitCode = uiRecordItemRefT.unitCode;

                presenter = floatTypePresenter;
            }

            return presenter;
        }

        private static IMenuItem CreateIntegerPresenterFromRecordItemRef(UIRecordItemRefT uiRecordItemRefT, IVariable variable)
        {
            IMenuItem presenter;

            var recordItem = (IntegerType)GetRecordItem(uiRecordItemRefT.subindex, variable);

            if (InstantiationHelper_IODD_1_0_1.IsButton(uiRecordItemRefT))
            {
                var integerTypeButtonPresenter = new IntegerTypeButtonPresenter(recordItem);

                if (uiRecordItemRefT.accessRightRestrictionSpecified)
                {
                    integerTypeButtonPresenter.AccessRights = InstantiationHelper_IODD_1_0_1.GetItemAccessRights(uiRecordItemRefT.accessRightRestriction);
                }
                else
                {
                    integerTypeButtonPresenter.AccessRights = InstantiationHelper_IODD_1_0_1.MapParameterAccessRightsToItemAccessRights(recordItem.AccessRights);
                }

                // Button presenters always display in decimal, and displayFormat is not read for
                // them.
                integerTypeButtonPresenter.NumberSystem =  NumberSystem.Decimal;

                try
                {
                    // The text is read as a signed 64-bit value. Text such as -12 is accepted,
                    // while 1.5 or a number outside the long range fails and is wrapped below.
                    long buttonValue = Convert.ToInt64(uiRecordItemRefT.buttonValue, CultureInfo.InvariantCulture);
                    integerTypeButtonPresenter.ButtonValue = buttonValue;
                }
                catch (Exception ex)
                {
                    throw new InstantiatorException(uiRecordItemRefT, ex);
                }

                presenter = integerTypeButtonPresenter;
            }
            else // non-ButtonPresenter
            {
                var integerTypePresenter = new IntegerTypePresenter(recordItem);

                if (uiRecordItemRefT.accessRightRestrictionSpecified)
                {
                    integerTypePresenter.AccessRights = InstantiationHelper_IODD_1_0_1.GetItemAccessRights(uiRecordItemRefT.accessRightRestriction);
                }
                else
                {
                    integerTypePresenter.AccessRights = InstantiationHelper_IODD_1_0_1.MapParameterAccessRightsToItemAccessRights(recordItem.AccessRights);
                }

                // Decimal is the default, and a specified displayFormat replaces it. This has to
                // happen before the scaling check, which reads the final number system.
                integerTypePresenter.NumberSystem = NumberSystem.Decimal;
                if (uiRecordItemRefT.displayFormatSpecified)
                {
                    integerTypePresenter.NumberSystem = InstantiationHelper_IODD_1_0_1.GetNumberSystemFormat(uiRecordItemRefT.displayFormat);
                }

                if (uiRecordItemRefT.gradientSpecified ||
                    uiRecordItemRefT.offsetSpecified)
                {
                    // Scaling applies only to decimal display. If displayFormat maps to another
                    // number system, gradient and offset are ignored and no transformer is set.
                    if (integerTypePresenter.NumberSystem == NumberSystem.Decimal)
                    {
                        var linearTransformer = new LinearTransformer();
                        if (uiRecordItemRefT.gradientSpecified)
                        {
                            linearTransformer.ScalingFactor = uiRecordItemRefT.gradient;
                        }
                        else
                        {
                            linearTransformer.ScalingFactor = decimal.One;
                        }
                        if (uiRecordItemRefT.offsetSpecified)
                        {
                            linearTransformer.Offset = uiRecordItemRefT.offset;
                        }

                        integerTypePresenter.ValueTransformer = linearTransformer;
                    }
                }
                
                integerTypePresenter.UnitCode = uiRecordItemRefT.unitCode;

                presenter = integerTypePresenter;
            }

            return presenter;
        }

        private static IMenuItem CreateOctetStringPresenterFromRecordItemRef(UIRecordItemRefT uiRecordItemRefT, IVariable variable)
        {
            // Octet strings get access rights only; the reference's gradient, unit, display format
            // and button fields are not read.
            var recordItem = (OctetStringType)GetRecordItem(uiRecordItemRefT.subindex, variable);

            var presenter = new OctetStringTypePresenter(recordItem);

            if (uiRecordItemRefT.accessRightRestrictionSpecified)
            {
                presenter.AccessRights = InstantiationHelper_IODD_1_0_1.GetItemAccessRights(uiRecordItemRefT.accessRightRestriction);
            }
            else
            {
                presenter.AccessRights = InstantiationHelper_IODD_1_0_1.MapParameterAccessRightsToItemAccessRights(recordItem.AccessRights);
            }

            return presenter;
        }

        private static IMenuItem CreateStringPresenterFromRecordItemRef(UIRecordItemRefT uiRecordItemRefT, IVariable variable)
        {
            // Strings follow the octet-string pattern: access rights are the only setting taken
            // from the reference.
            var recordItem = (StringType)GetRecordItem(uiRecordItemRefT.subindex, variable);

            var presenter = new StringTypePresenter(recordItem);      

            if (uiRecordItemRefT.accessRightRestrictionSpecified)
            {
                presenter.AccessRights = InstantiationHelper_IODD_1_0_1.GetItemAccessRights(uiRecordItemRefT.accessRightRestriction);
            }
            else
            {
                presenter.AccessRights = InstantiationHelper_IODD_1_0_1.MapParameterAccessRightsToItemAccessRights(recordItem.AccessRights);
            }

            return presenter;
        }

        private static IMenuItem CreateTimePresenterFromRecordItemRef(UIRecordItemRefT uiRecordItemRefT, IVariable variable)
        {
            // Time items also get access rights only.
            var recordItem = (TimeType)GetRecordItem(uiRecordItemRefT.subindex, variable);

            var presenter = new TimeTypePresenter(recordItem);        

            if (uiRecordItemRefT.accessRightRestrictionSpecified)
            {
                presenter.AccessRights = InstantiationHelper_IODD_1_0_1.GetItemAccessRights(uiRecordItemRefT.accessRightRestriction);
            }
            else
            {
                presenter.AccessRights = InstantiationHelper_IODD_1_0_1.MapParameterAccessRightsToItemAccessRights(recordItem.AccessRights);
            }

            return presenter;
        }

        private static IMenuItem CreateTimeSpanPresenterFromRecordItemRef(UIRecordItemRefT uiRecordItemRefT, IVariable variable)
        {
            // Time-span items also get access rights only; no scaling or unit is applied.
            var recordItem = (TimeSpanType)GetRecordItem(uiRecordItemRefT.subindex, variable);

            var presenter = new TimeSpanTypePresenter(recordItem);

            if (uiRecordItemRefT.accessRightRestrictionSpecified)
            {
                presenter.AccessRights = InstantiationHelper_IODD_1_0_1.GetItemAccessRights(uiRecordItemRefT.accessRightRestriction);
            }
            else
            {
                presenter.AccessRights = InstantiationHelper_IODD_1_0_1.MapParameterAccessRightsToItemAccessRights(recordItem.AccessRights);
            }

            return presenter;
        }

        /// <summary>
        /// Unsigned integer references can take four forms: button, event, cycle time or normal.
        /// The checks run in that order and the first match wins, so a reference the helpers
        /// classify as both button and event becomes a button.
        /// </summary>
        private static IMenuItem CreateUIntegerPresenterFromRecordItemRef(UIRecordItemRefT uiRecordItemRefT, IVariable variable, IEventInfoCollection eventInfoCollection)
        {
            IMenuItem presenter;

            var recordItem = (UIntegerType)GetRecordItem(uiRecordItemRefT.subindex, variable);

            if (InstantiationHelper_IODD_1_0_1.IsButton(uiRecordItemRefT))
            {
                var uintegerTypeButtonPresenter = new UIntegerTypeButtonPresenter(recordItem);

                if (uiRecordItemRefT.accessRightRestrictionSpecified)
                {
                    uintegerTypeButtonPresenter.AccessRights = InstantiationHelper_IODD_1_0_1.GetItemAccessRights(uiRecordItemRefT.accessRightRestriction);
                }
                else
                {
                    uintegerTypeButtonPresenter.AccessRights = InstantiationHelper_IODD_1_0_1.MapParameterAccessRightsToItemAccessRights(recordItem.AccessRights);
                }

                uintegerTypeButtonPresenter.NumberSystem = NumberSystem.Decimal;

                try
                {
                    // The text is read as an unsigned 64-bit value. Text such as -1 overflows and
                    // 42.5 is a format error; both come out as an InstantiatorException.
                    ulong buttonValue = Convert.ToUInt64(uiRecordItemRefT.buttonValue, CultureInfo.InvariantCulture);
                    uintegerTypeButtonPresenter.ButtonValue = buttonValue;
                }
                catch (Exception ex)
                {
                    throw new InstantiatorException(uiRecordItemRefT, ex);
                }

                presenter = uintegerTypeButtonPresenter;
            }
            else if (InstantiationHelper_IODD_1_0_1.IsEvent(uiRecordItemRefT))
            {
                // An event presenter cannot be built without the event collection, so a null
                // collection throws for this reference. This branch sets no access rights and no
                // number system; it applies only scaling, the unit code and the collection.
                if (eventInfoCollection != null)
                {
                    var uintegerTypeEventPresenter = new UIntegerTypeEventPresenter(recordItem);

                    // The scaling rule matches the other numeric builders, but it does not depend
                    // on a number system, because none is set for event presenters.
                    if (uiRecordItemRefT.gradientSpecified ||
                        uiRecordItemRefT.offsetSpecified)
                    {
                        var linearTransformer = new LinearTransformer();
                        if (uiRecordItemRefT.gradientSpecified)
                        {
                            linearTransformer.ScalingFactor = uiRecordItemRefT.gradient;
                        }
                        else
                        {
                            linearTransformer.ScalingFactor = decimal.One;
                        }
                        if (uiRecordItemRefT.offsetSpecified)
                        {
                            linearTransformer.Offset = uiRecordItemRefT.offset;
                        }

                        uintegerTypeEventPresenter.ValueTransformer = linearTransformer;
                    }

                    uintegerTypeEventPresenter.UnitCode = uiRecordItemRefT.unitCode;
                    uintegerTypeEventPresenter.EventInfoCollection = eventInfoCollection;

                    presenter = uintegerTypeEventPresenter;
                }
                else
                {
                    throw new InstantiatorException(uiRecordItemRefT);
                }
            }
            else if (InstantiationHelper_IODD_1_0_1.IsCycleTime(uiRecordItemRefT))
            {
                // Cycle-time presenters get access rights and decimal display only. Unit code,
                // display format and gradient/offset from the reference are not applied.
                var uintegerTypeCycleTimePresenter = new UIntegerTypeCycleTimePresenter(recordItem);

                if (uiRecordItemRefT.accessRightRestrictionSpecified)
                {
                    uintegerTypeCycleTimePresenter.AccessRights = InstantiationHelper_IODD_1_0_1.GetItemAccessRights(uiRecordItemRefT.accessRightRestriction);
                }
                else
                {
                    uintegerTypeCycleTimePresenter.AccessRights = InstantiationHelper_IODD_1_0_1.MapParameterAccessRightsToItemAccessRights(recordItem.AccessRights);
                }

                uintegerTypeCycleTimePresenter.NumberSystem = NumberSystem.Decimal;

                presenter = uintegerTypeCycleTimePresenter;
            }
            else // Normal
            {
                var uintegerTypePresenter = new UIntegerTypePresenter(recordItem);
                // The normal branch is the only unsigned branch that sets the unit code before
                // access rights and number system.
                uintegerTypePresenter.UnitCode = uiRecordItemRefT.unitCode;

                if (uiRecordItemRefT.accessRightRestrictionSpecified)
                {
                    uintegerTypePresenter.AccessRights = InstantiationHelper_IODD_1_0_1.GetItemAccessRights(uiRecordItemRefT.accessRightRestriction);
                }
                else
                {
                    uintegerTypePresenter.AccessRights = InstantiationHelper_IODD_1_0_1.MapParameterAccessRightsToItemAccessRights(recordItem.AccessRights);
                }

                // This uses the same rule as signed integers: decimal by default, replaced by a
                // specified displayFormat, and scaling applied only when the resulting system is
                // Decimal.
                uintegerTypePresenter.NumberSystem = NumberSystem.Decimal;
                if (uiRecordItemRefT.displayFormatSpecified)
                {
                    uintegerTypePresenter.NumberSystem = InstantiationHelper_IODD_1_0_1.GetNumberSystemFormat(uiRecordItemRefT.displayFormat);
                }

                if (uiRecordItemRefT.gradientSpecified ||
                    uiRecordItemRefT.offsetSpecified)
                {
                    if (uintegerTypePresenter.NumberSystem == NumberSystem.Decimal)
                    {
                        var linearTransformer = new LinearTransformer();
                        if (uiRecordItemRefT.gradientSpecified)
                        {
                            linearTransformer.ScalingFactor = uiRecordItemRefT.gradient;
                        }
                        else
                        {
                            linearTransformer.ScalingFactor = decimal.One;
                        }
                        if (uiRecordItemRefT.offsetSpecified)
                        {
                            linearTransformer.Offset = uiRecordItemRefT.offset;
                        }

                        uintegerTypePresenter.ValueTransformer = linearTransformer;
                    }
                }

                presenter = uintegerTypePresenter;
            }

            return presenter;
        }

        /// <summary>
        /// Finds the record item with the given subindex. The subindex is a byte, so it ranges from
        /// 0 to 255. The variable is cast to RecordType, so a variable that is not a record throws
        /// InvalidCastException, and a null variable fails when RecordItems is read.
        /// </summary>
        private static IRecordItem GetRecordItem(byte subindex, IVariable variable)
        {
            IRecordItem recordItem = null;
            // The loop scans every item and does not stop at the first hit. If two items share a
            // subindex, the later one is returned.
            foreach (IRecordItem item in ((RecordType)variable).RecordItems)
            {
                if (item.SubIndex == subindex)
                {
                    recordItem = item;
                }
            }

            // When no item matches, the exception message carries the subindex and the variable's
            // Id. For example, subindex 3 on a record whose items use subindices 1 and 2 reports
            // that subindex 3 does not exist on that record.
            if (recordItem == null)
            {
                throw new InstantiatorException(
                    string.Format("Invalid reference to record item: Subindex {0} does not exist on record {1}!", subindex, variable.Id));
            }

            return recordItem;
        }
    }
}
