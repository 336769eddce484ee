/*
 * Turns a user-interface variable reference from an IODD 1.0.1 device description into a menu item
 * presenter for the referenced device variable. The public entry point picks a builder by the
 * variable's data type. Records and arrays get a container presenter filled with one sub-presenter
 * per member, and the members are built by the same scalar builders. Every builder takes access
 * rights from the reference's restriction when one is given, and otherwise maps the variable's own
 * parameter rights. Numeric builders also read the button value, display format, gradient, offset
 * and unit code from the reference. Unsigned integers can also become event or cycle-time
 * presenters.
 */
using System;
using System.Globalization;

using DradeNia.DDInterpreter.BusinessLogic.DDManagement.XSDObjectModel_IODD_1_0_1;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Presentation;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter;
using BasicComponents.BasicDeviceModel.Presentation;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Factory.Instantiators
{
	/// <summary>
	/// Stateless: every method builds a fresh presenter from its arguments, so calls need no
	/// particular order and share nothing between them.
	/// </summary>
	public static class MenuVariableRefInstantiator_IODD_1_0_1
	{
		/// <summary>
		/// Returns a presenter for the variable described by the reference, or throws
		/// InstantiatorException when its data type has no builder here. eventInfoCollection is
		/// only used by unsigned integer event presenters, including those nested in records and
		/// arrays.
		/// </summary>
		public static IMenuItem CreateVariableRefMenuItem(UIVariableRefT uiVariableRefT, IVariable variable, IEventInfoCollection eventInfoCollection)
		{
			// Only the variable is checked here; the reference and the event collection are passed
			// on to the builders unchecked.
			if (variable == null)
			{
				throw new ArgumentNullException("variable");
			}
			// Dispatch is on the variable's type descriptor, but each branch then casts the
			// variable object itself, so it must be of the matching concrete class or the cast
			// throws InvalidCastException.
			IType variableType = variable.Type;

			IMenuItem menuItem = null;
			if (variableType.Datatype == DataType.Bool)
			{
				BooleanType booleanType = (BooleanType)variable;
				menuItem = CreateBooleanPresenter(uiVariableRefT, booleanType);
			}
			else if (variableType.Datatype == DataType.Float)
			{
				FloatType floatType = (FloatType)variable;
				menuItem = CreateFloatPresenter(uiVariableRefT, floatType);
			}
			else if (variableType.Datatype == DataType.Integer)
			{
				IntegerType integerType = (IntegerType)variable;
				menuItem = CreateIntegerPresenter(uiVariableRefT, integerType);
			}
			else if (variableType.Datatype == DataType.OctetString)
			{
				OctetStringType octetStringType = (OctetStringType)variable;
				menuItem = CreateOctetStringPresenter(uiVariableRefT, octetStringType);
			}
			else if (variableType.Datatype == DataType.String)
			{
				StringType stringType = (StringType)variable;
				menuItem = CreateStringPresenter(uiVariableRefT, stringType);
			}
			else if (variableType.Datatype == DataType.Time)
			{
				TimeType timeType = (TimeType)variable;
				menuItem = CreateTimePresenter(uiVariableRefT, timeType);
			}
			else if (variableType.Datatype == DataType.TimeSpan)
			{
				TimeSpanType timeSpanType = (TimeSpanType)variable;
				menuItem = CreateTimeSpanPresenter(uiVariableRefT, timeSpanType);
			}
			else if (variableType.Datatype == DataType.UInteger)
			{
				UIntegerType uintegerType = (UIntegerType)variable;
				menuItem = CreateUIntegerPresenter(uiVariableRefT, uintegerType, eventInfoCollection);
			}
			else if (variableType.Datatype == DataType.Record)
			{
				// Records and arrays reuse the same reference for every member, so its access
				// restriction, button flag, gradient, offset and unit code apply to each member
				// presenter alike.
				menuItem = CreateRecordFromVariableRef(uiVariableRefT, variable, eventInfoCollection);
			}
			else if (variableType.Datatype == DataType.Array)
			{
				menuItem = CreateArrayFromVariableRef(uiVariableRefT, variable, eventInfoCollection);
			}
			else
			{
				// Any other data type value ends here, reported together with the reference that
				// could not be turned into a menu item.
				throw new InstantiatorException(uiVariableRefT);
			}

			return menuItem;
		}

		#region Private Methods

		private static IMenuItem CreateArrayFromVariableRef(UIVariableRefT uiVariableRefT, IVariable variable, IEventInfoCollection eventInfoCollection)
		{
			// The container is created first and filled in element order, so sub-presenters keep
			// the order of ArrayElements; an empty array yields a container with no
			// sub-presenters.
			ArrayType arrayType = (ArrayType)variable;
			ArrayTypePresenter arrayTypePresenter = new ArrayTypePresenter(arrayType);

			foreach (object obj in arrayType.ArrayElements)
			{
				IMenuItem subMenuItem = null;
	
				// Matching compares exact runtime types with ReferenceEquals, so a class derived
				// from one of the listed element types does not match and falls through to the
				// exception. Each cast then needs the element class to be, or derive from, the
				// corresponding scalar type.
				Type t = obj.GetType();
                if(object.ReferenceEquals(t,typeof(BooleanArrayElement)))
                {
                    subMenuItem = CreateBooleanPresenter(uiVariableRefT, (BooleanType)obj);
                }
                else if(object.ReferenceEquals(t,typeof(FloatArrayElement)))
                {
                    subMenuItem = CreateFloatPresenter(uiVariableRefT, (FloatType)obj);
                }
                else if (object.ReferenceEquals(t,typeof(IntegerArrayElement)))
                {
                    subMenuItem = CreateIntegerPresenter(uiVariableRefT, (IntegerType)obj);
                }
                else if (object.ReferenceEquals(t,typeof(OctetStringArrayElement)))
                {
                    subMenuItem = CreateOctetStringPresenter(uiVariableRefT, (OctetStringType)obj);
                }
                else if(object.ReferenceEquals(t,typeof(StringArrayElement)))
                {
                    subMenuItem = CreateStringPresenter(uiVariableRefT, (StringType)obj);
                }
                else if(object.ReferenceEquals(t,typeof(TimeArrayElement)))
                {
                    subMenuItem = CreateTimePresenter(uiVariableRefT, (TimeType)obj);
                }
                else if(object.ReferenceEquals(t,typeof(TimeSpanArrayElement)))
                {
                    subMenuItem = CreateTimeSpanPresenter(uiVariableRefT, (TimeSpanType)obj);
                }
                else if(object.ReferenceEquals(t,typeof(UIntegerArrayElement)))
                {
                    subMenuItem = CreateUIntegerPresenter(uiVariableRefT, (UIntegerType)obj, eventInfoCollection);
                }
				else
				{
					throw new InstantiatorException(uiVariableRefT);
				}
				
				// The cast to IItemPresenter throws InvalidCastException for a builder result that
				// does not implement it; the add order is the display order.
				arrayTypePresenter.AddSubPresenter((IItemPresenter)subMenuItem);
			}
			
			return arrayTypePresenter;
		}

		/// <summary>
		/// Create a menu item based on a boolean type.
		/// </summary>
		private static IMenuItem CreateBooleanPresenter(UIVariableRefT uiVariableRefT, BooleanType booleanType)
		{
			// A reference the helper flags as a button becomes a button presenter carrying a fixed
			// value; otherwise a plain value presenter is built. Both use the TrueFalse display
			// format.
			if (InstantiationHelper_IODD_1_0_1.IsButton(uiVariableRefT))
			{
				BooleanTypeButtonPresenter booleanTypeButtonPresenter = new BooleanTypeButtonPresenter(booleanType, BooleanDisplayFormat.TrueFalse);

				// An explicit restriction on the reference overrides the rights the variable
				// itself declares; without one, the parameter rights are mapped to item rights.
				// Every builder in this class makes the same choice.
				if (uiVariableRefT.accessRightRestrictionSpecified == true)
				{
					booleanTypeButtonPresenter.AccessRights = InstantiationHelper_IODD_1_0_1.GetItemAccessRights(uiVariableRefT.accessRightRestriction);
				}
				else
				{
					booleanTypeButtonPresenter.AccessRights = InstantiationHelper_IODD_1_0_1.MapParameterAccessRightsToItemAccessRights(booleanType.AccessRights);
				}

				try
				{
					// GetBooleanValue reads the reference's button value; whatever it throws is
					// caught below.
					booleanTypeButtonPresenter.ButtonValue = InstantiationHelper_IODD_1_0_1.GetBooleanValue(uiVariableRefT.buttonValue);
				}
				catch (Exception exception)
				{
					// Rethrown as InstantiatorException with the original exception inside, so
					// callers see one exception type tied to the failing reference.
					throw new InstantiatorException(uiVariableRefT, exception);
				}

				return booleanTypeButtonPresenter;
			}
			else
			{
				BooleanTypePresenter booleanTypePresenter = new BooleanTypePresenter(booleanType, BooleanDisplayFormat.TrueFalse);

				if (uiVariableRefT.accessRightRestrictionSpecified == true)
				{
					booleanTypePresenter.AccessRights = InstantiationHelper_IODD_1_0_1.GetItemAccessRights(uiVariableRefT.accessRightRestriction);
				}
				else
				{
					booleanTypePresenter.AccessRights = InstantiationHelper_IODD_1_0_1.MapParameterAccessRightsToItemAccessRights(booleanType.AccessRights);
				}

				return booleanTypePresenter;
			}
		}

		/// <summary>
		/// Create a menu item (button, presenter) based on a float type.
		/// </summary>
		private static IMenuItem CreateFloatPresenter(UIVariableRefT uiVariableRefT, FloatType floatType)
		{
			if (InstantiationHelper_IODD_1_0_1.IsButton(uiVariableRefT))
			{
				// Float buttons follow the boolean pattern, except that the value is converted
				// here instead of by a helper.
				FloatTypeButtonPresenter floatTypeButtonPresenter = new FloatTypeButtonPresenter(floatType);

				if (uiVariableRefT.accessRightRestrictionSpecified == true)
				{
					floatTypeButtonPresenter.AccessRights = InstantiationHelper_IODD_1_0_1.GetItemAccessRights(uiVariableRefT.accessRightRestriction);
				}
				else
				{
					floatTypeButtonPresenter.AccessRights = InstantiationHelper_IODD_1_0_1.MapParameterAccessRightsToItemAccessRights(floatType.AccessRights);
				}

				try
				{
					// InvariantCulture makes the period the decimal separator on every machine, so
					// "2.5" gives 2.5 whatever the user's locale. A null button value converts to
					// 0 rather than failing.
					float value = Convert.ToSingle(uiVariableRefT.buttonValue, CultureInfo.InvariantCulture);
					floatTypeButtonPresenter.ButtonValue = value;
				}
				catch (Exception exception)
				{
					throw new InstantiatorException(uiVariableRefT, exception);
				}

				return floatTypeButtonPresenter;
			}
			else
			{
				// The plain float presenter has no display format option, so the transformer check
				// below needs no number-system test, unlike the integer builders.
				FloatTypePresenter floatTypePresenter = new FloatTypePresenter(floatType);

				if (uiVariableRefT.accessRightRestrictionSpecified == true)
				{
					floatTypePresenter.AccessRights = InstantiationHelper_IODD_1_0_1.GetItemAccessRights(uiVariableRefT.accessRightRestriction);
				}
				else
				{
					floatTypePresenter.AccessRights = InstantiationHelper_IODD_1_0_1.MapParameterAccessRightsToItemAccessRights(floatType.AccessRights);
				}

				// Check, if a value transformer must be set.
                if (uiVariableRefT.gradientSpecified == true || uiVariableRefT.offsetSpecified == true)
				{
					// A transformer is attached only when a gradient or an offset is given. A
					// missing gradient becomes a scaling factor of 1, and a missing offset is left
					// at the transformer's default, so offset 5 alone gives factor 1 with offset
					// 5.
					LinearTransformer transfomer = new LinearTransformer();
                    if (uiVariableRefT.gradientSpecified == true)
                    {
                        transfomer.ScalingFactor = uiVariableRefT.gradient;
                    }
                    else
                    {
                        transfomer.ScalingFactor = 1;
                    }

                    if (uiVariableRefT.offsetSpecified == true)
                    {
                        transfomer.Offset = uiVariableRefT.offset;
                    }

					floatTypePresenter.ValueTransformer = transfomer;
				}

				// The unit code is copied whether or not the reference carries one, and only the
				// non-button presenter receives it.
				floatTypePresenter.UnitCode = uiVariableRefT.unitCode;
                
                return floatTypePresenter;
			}
		}

		/// <summary>
		/// Create a menu item based on an integer type.
		/// </summary>
		private static IMenuItem CreateIntegerPresenter(UIVariableRefT uiVariableRefT, IntegerType integerType)
		{
			if (InstantiationHelper_IODD_1_0_1.IsButton(uiVariableRefT))
			{
				// Signed integer buttons are built like float buttons, with the number system
				// fixed to decimal.
				IntegerTypeButtonPresenter integerTypeButtonPresenter = new IntegerTypeButtonPresenter(integerType);

				if (uiVariableRefT.accessRightRestrictionSpecified == true)
				{
					integerTypeButtonPresenter.AccessRights = InstantiationHelper_IODD_1_0_1.GetItemAccessRights(uiVariableRefT.accessRightRestriction);
				}
				else
				{
					integerTypeButtonPresenter.AccessRights = InstantiationHelper_IODD_1_0_1.MapParameterAccessRightsToItemAccessRights(integerType.AccessRights);
				}
                integerTypeButtonPresenter.NumberSystem = NumberSystem.Decimal; //according to IODD-Standard (table A.26)

				try
				{
					// Signed button values are parsed as 64-bit, so "-3" becomes -3. Text outside
					// the long range fails with OverflowException, which is wrapped below like any
					// other parse failure.
					long value = Convert.ToInt64(uiVariableRefT.buttonValue, CultureInfo.InvariantCulture);
					integerTypeButtonPresenter.ButtonValue = value;
				}
				catch (Exception exception)
				{
					throw new InstantiatorException(uiVariableRefT, exception);
				}

				return integerTypeButtonPresenter;
			}
			else
			{
				IntegerTypePresenter integerTypePresenter = new IntegerTypePresenter(integerType);

				if (uiVariableRefT.accessRightRestrictionSpecified == true)
				{
					integerTypePresenter.AccessRights = InstantiationHelper_IODD_1_0_1.GetItemAccessRights(uiVariableRefT.accessRightRestriction);
				}
				else
				{
					integerTypePresenter.AccessRights = InstantiationHelper_IODD_1_0_1.MapParameterAccessRightsToItemAccessRights(integerType.AccessRights);
				}

                // according to IODD-Standard (table A.26)
                //default value
                integerTypePresenter.NumberSystem = NumberSystem.Decimal;
                //or formatted:
				if (uiVariableRefT.displayFormatSpecified == true)
				{
					// The reference's display format replaces the decimal default set just above.
					// The order matters because the transformer check below reads the final number
					// system.
					integerTypePresenter.NumberSystem = InstantiationHelper_IODD_1_0_1.GetNumberSystemFormat(uiVariableRefT.displayFormat);
				}

				// Check, if a value transformer must be set.
				if (uiVariableRefT.gradientSpecified == true || uiVariableRefT.offsetSpecified == true)
				{
					// Scaling and offset apply only to decimal display, so a reference that asks
					// for any non-decimal format has its gradient and offset ignored.
					if (integerTypePresenter.NumberSystem == NumberSystem.Decimal)
					{
						LinearTransformer transfomer = new LinearTransformer();
						
						if (uiVariableRefT.gradientSpecified == true)
						{
							transfomer.ScalingFactor = uiVariableRefT.gradient;
						}
						else
						{
							transfomer.ScalingFactor = 1;
						}
						
						if (uiVariableRefT.offsetSpecified == true)
						{
							transfomer.Offset = uiVariableRefT.offset;
						}
						
						integerTypePresenter.ValueTransformer = transfomer;
					}
				}

				// As with floats, the unit code is copied unconditionally, even when no
				// transformer was attached.
				integerTypePresenter.UnitCode = uiVariableRefT.unitCode;

				return integerTypePresenter;
			}
		}

		/// <summary>
		/// Create a menu item based on an octet string.
		/// </summary>
		private static IMenuItem CreateOctetStringPresenter(UIVariableRefT uiVariableRefT, OctetStringType octetStringType)
		{
			// Octet strings, strings, times and time spans never check for a button, display
			// format or transformer; only the access rights come from the reference.
			OctetStringTypePresenter octetStringTypePresenter = new OctetStringTypePresenter(octetStringType);
			
			if (uiVariableRefT.accessRightRestrictionSpecified == true)
			{
				octetStringTypePresenter.AccessRights = InstantiationHelper_IODD_1_0_1.GetItemAccessRights(uiVariableRefT.accessRightRestriction);
			}
			else
			{
				octetStringTypePresenter.AccessRights = InstantiationHelper_IODD_1_0_1.MapParameterAccessRightsToItemAccessRights(octetStringType.AccessRights);
			}

			return octetStringTypePresenter;
		}

		/// <summary>
		/// Create a menu item based on a record.
		/// </summary>
		private static IMenuItem CreateRecordFromVariableRef(UIVariableRefT uiVariableRefT, IVariable variable, IEventInfoCollection eventInfoCollection)
		{
			// Mirrors the array builder: members are added in RecordItems order, each matched by
			// exact runtime type against the record item classes. Anything else aborts the whole
			// record with InstantiatorException.
			RecordType recordType = (RecordType)variable;
			RecordTypePresenter recordTypePresenter = new RecordTypePresenter(recordType);

			foreach (object obj in recordType.RecordItems)
			{
				IMenuItem menuItem = null;
				Type t = obj.GetType();
                if(object.ReferenceEquals(t,typeof(BooleanRecordItem)))
				{
					menuItem = CreateBooleanPresenter(uiVariableRefT, (BooleanType)obj);
				}
                else if(object.ReferenceEquals(t,typeof(FloatRecordItem)))
				{
					menuItem = CreateFloatPresenter(uiVariableRefT, (FloatType)obj);
				}
                else if(object.ReferenceEquals(t,typeof(IntegerRecordItem)))
				{
					menuItem = CreateIntegerPresenter(uiVariableRefT, (IntegerType)obj);
				}
                else if(object.ReferenceEquals(t,typeof(OctetStringRecordItem)))
				{
					menuItem = CreateOctetStringPresenter(uiVariableRefT, (OctetStringType)obj);
				}
                else if(object.ReferenceEquals(t,typeof(StringRecordItem)))
				{
					menuItem = CreateStringPresenter(uiVariableRefT, (StringType)obj);
				}
                else if(object.ReferenceEquals(t,typeof(TimeRecordItem)))
				{
					menuItem = CreateTimePresenter(uiVariableRefT, (TimeType)obj);
				}
                else if(object.ReferenceEquals(t,typeof(TimeSpanRecordItem)))
				{
					menuItem = CreateTimeSpanPresenter(uiVariableRefT, (TimeSpanType)obj);
				}
                else if(object.ReferenceEquals(t,typeof(UIntegerRecordItem)))
				{
					menuItem = CreateUIntegerPresenter(uiVariableRefT, (UIntegerType)obj, eventInfoCollection);
				}
				else
				{
					throw new InstantiatorException(uiVariableRefT);
				}

				// As with arrays, an empty record yields a container with no sub-presenters.
				recordTypePresenter.AddSubPresenter((IItemPresenter)menuItem);
			}
			
			return recordTypePresenter;
		}

		/// <summary>
		/// Create a menu item based onn a string type.
		/// </summary>
		private static IMenuItem CreateStringPresenter(UIVariableRefT uiVariableRefT, StringType stringType)
		{
			// Any button value, gradient or unit code on the reference is not read for strings.
			StringTypePresenter stringTypePresenter = new StringTypePresenter(stringType);
			if (uiVariableRefT.accessRightRestrictionSpecified == true)
			{
				stringTypePresenter.AccessRights = InstantiationHelper_IODD_1_0_1.GetItemAccessRights(uiVariableRefT.accessRightRestriction);
			}
			else
			{
				stringTypePresenter.AccessRights = InstantiationHelper_IODD_1_0_1.MapParameterAccessRightsToItemAccessRights(stringType.AccessRights);
			}
            
            return stringTypePresenter;
		}

		/// <summary>
		/// Create a menu item based on a time type.
		/// </summary>
		private static IMenuItem CreateTimePresenter(UIVariableRefT uiVariableRefT, TimeType timeType)
		{
			// Times follow the same access-rights rule as strings, and nothing else from the
			// reference is used.
			TimeTypePresenter timeTypePresenter = new TimeTypePresenter(timeType);
			if (uiVariableRefT.accessRightRestrictionSpecified == true)
			{
				timeTypePresenter.AccessRights = InstantiationHelper_IODD_1_0_1.GetItemAccessRights(uiVariableRefT.accessRightRestriction);
			}
			else
			{
				timeTypePresenter.AccessRights = InstantiationHelper_IODD_1_0_1.MapParameterAccessRightsToItemAccessRights(timeType.AccessRights);
			}
            
            return timeTypePresenter;
		}

		/// <summary>
		/// Create a menu item based on a time span type.
		/// </summary>
		private static IMenuItem CreateTimeSpanPresenter(UIVariableRefT uiVariableRefT, TimeSpanType timeSpanType)
		{
			// Time spans likewise take only their access rights from the reference.
			TimeSpanTypePresenter timeSpanTypePresenter = new TimeSpanTypePresenter(timeSpanType);
			if (uiVariableRefT.accessRightRestrictionSpecified == true)
			{
				timeSpanTypePresenter.AccessRights = InstantiationHelper_IODD_1_0_1.GetItemAccessRights(uiVariableRefT.accessRightRestriction);
			}
			else
			{
				timeSpanTypePresenter.AccessRights = InstantiationHelper_IODD_1_0_1.MapParameterAccessRightsToItemAccessRights(timeSpanType.AccessRights);
			}
            
            return timeSpanTypePresenter;
		}

		/// <summary>
		/// Create a menu item based on a uinteger type.
		/// </summary>
		private static IMenuItem CreateUIntegerPresenter(UIVariableRefT uiVariableRefT, UIntegerType uintegerType, IEventInfoCollection eventInfoCollection)
		{
			// Branches are tested in the order button, event, cycle time, so a reference that
			// matches more than one of these helpers takes the first. Only the final branch
			// honours a display format.
			if (InstantiationHelper_IODD_1_0_1.IsButton(uiVariableRefT))
			{
				UIntegerTypeButtonPresenter uintergerTypeButtonPresenter = new UIntegerTypeButtonPresenter(uintegerType);

				if (uiVariableRefT.accessRightRestrictionSpecified == true)
				{
					uintergerTypeButtonPresenter.AccessRights = InstantiationHelper_IODD_1_0_1.GetItemAccessRights(uiVariableRefT.accessRightRestriction);
				}
				else
				{
					uintergerTypeButtonPresenter.AccessRights = InstantiationHelper_IODD_1_0_1.MapParameterAccessRightsToItemAccessRights(uintegerType.AccessRights);
				}
                uintergerTypeButtonPresenter.NumberSystem = NumberSystem.Decimal; //according to IODD-Standard (table A.26)
                
                try
				{
					// Unsigned button values are parsed as 64-bit unsigned, so "-1" fails with
					// OverflowException and is rethrown wrapped with the reference.
					ulong value = Convert.ToUInt64(uiVariableRefT.buttonValue, CultureInfo.InvariantCulture);
					uintergerTypeButtonPresenter.ButtonValue = value;
				}
				catch (Exception exception)
				{
					throw new InstantiatorException(uiVariableRefT, exception);
				}

				return uintergerTypeButtonPresenter;
			}
			else if (InstantiationHelper_IODD_1_0_1.IsEvent(uiVariableRefT))
			{
				// An event presenter needs the collection of event descriptions, so a null
				// collection is reported as InstantiatorException with no inner exception.
				if (eventInfoCollection == null)
				{
					throw new InstantiatorException(uiVariableRefT);
				}
				else
				{
					// This branch assigns no access rights or number system; it sets only the
					// transformer, the unit code and the event collection.
					UIntegerTypeEventPresenter uintergerTypeEventPresenter = new UIntegerTypeEventPresenter(uintegerType);

					// Check, if a value transformer must be set.
                    if (uiVariableRefT.gradientSpecified == true || uiVariableRefT.offsetSpecified == true)
					{
						// Unlike the plain unsigned branch, this transformer is attached without
						// any number-system check. With only a gradient of 2, the factor is 2 and
						// the offset keeps its default.
						LinearTransformer transfomer = new LinearTransformer();
                        if (uiVariableRefT.gradientSpecified == true)
                        {
                            transfomer.ScalingFactor = uiVariableRefT.gradient;
                        }
                        else
                        {
                            transfomer.ScalingFactor = 1;
                        }

                        if (uiVariableRefT.offsetSpecified == true)
                        {
                            transfomer.Offset = uiVariableRefT.offset;
                        }

						uintergerTypeEventPresenter.ValueTransformer = transfomer;
					}

					uintergerTypeEventPresenter.UnitCode = uiVariableRefT.unitCode;
					// This is the collection passed to the entry point, carried unchanged through
					// the record and array builders when the variable is nested.
					uintergerTypeEventPresenter.EventInfoCollection = eventInfoCollection;

					return uintergerTypeEventPresenter;
				}
			}
			else if (InstantiationHelper_IODD_1_0_1.IsCycleTime(uiVariableRefT))
			{
				// Cycle-time presenters get access rights and a fixed decimal number system, but
				// no transformer or unit code, even when the reference specifies them.
				UIntegerTypeCycleTimePresenter uintergerTypeCycleTimePresenter = new UIntegerTypeCycleTimePresenter(uintegerType);

				if (uiVariableRefT.accessRightRestrictionSpecified == true)
				{
					uintergerTypeCycleTimePresenter.AccessRights = InstantiationHelper_IODD_1_0_1.GetItemAccessRights(uiVariableRefT.accessRightRestriction);
				}
				else
				{
					uintergerTypeCycleTimePresenter.AccessRights = InstantiationHelper_IODD_1_0_1.MapParameterAccessRightsToItemAccessRights(uintegerType.AccessRights);
				}
                uintergerTypeCycleTimePresenter.NumberSystem = NumberSystem.Decimal; //according to IODD-Standard (table A.26)

				return uintergerTypeCycleTimePresenter;
			}
			else
			{
				// The fallback presenter follows the signed integer rules: decimal by default, the
				// display format overrides it, and a transformer is attached only for decimal
				// display.
				UIntegerTypePresenter uintergerTypePresenter = new UIntegerTypePresenter(uintegerType);

				if (uiVariableRefT.accessRightRestrictionSpecified == true)
				{
					uintergerTypePresenter.AccessRights = InstantiationHelper_IODD_1_0_1.GetItemAccessRights(uiVariableRefT.accessRightRestriction);
				}
				else
				{
					uintergerTypePresenter.AccessRights = InstantiationHelper_IODD_1_0_1.MapParameterAccessRightsToItemAccessRights(uintegerType.AccessRights);
				}

                // according to IODD-Standard (table A.26)
                //default value
                uintergerTypePresenter.NumberSystem = NumberSystem.Decimal;
                if (uiVariableRefT.displayFormatSpecified == true)
                {
                    uintergerTypePresenter.NumberSystem = InstantiationHelper_IODD_1_0_1.GetNumberSystemFormat(uiVariableRefT.displayFormat);
                }

				// Check, if a value transformer must be set.
                if (uiVariableRefT.gradientSpecified == true || uiVariableRefT.offsetSpecified == true)
				{
					// With gradient 2 and decimal display, a transformer with factor 2 is
					// attached; with the same gradient and a non-decimal format, none is attached
					// and values show unscaled.
					if (uintergerTypePresenter.NumberSystem == NumberSystem.Decimal)
					{
						LinearTransformer transfomer = new LinearTransformer();
                        if (uiVariableRefT.gradientSpecified == true)
                        {
                            transfomer.ScalingFactor = uiVariableRefT.gradient;
                        }
                        else
                        {
                            transfomer.ScalingFactor = 1;
                        }

                        if (uiVariableRefT.offsetSpecified == true)
                        {
                            transfomer.Offset = uiVariableRefT.offset;
                        }

						uintergerTypePresenter.ValueTransformer = transfomer;
					}
				}

				// Copied even when the transformer was skipped because of a non-decimal display
				// format.
				uintergerTypePresenter.UnitCode = uiVariableRefT.unitCode;

				return uintergerTypePresenter;
			}
		}

		#endregion
	}
}
