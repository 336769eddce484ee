/*
 * Converts IODD 1.1 schema objects and their raw attribute strings into the values, enumerations
 * and allowed-value constraints that the device object model and its presenters use. Every member
 * is static and the class keeps no state of its own; GetSingleValue does write
 * UIntegerT.BackupOfItems on its first call for a given UIntegerT. The string readers such as
 * GetBooleanValue, GetInteger64Value, GetUInteger64Value and GetSingleFloatValue turn null or
 * empty input into a zero-like default and wrap parse failures in InterpreterException. The
 * constraint setters walk an AbstractValueT array and pass each single value or range, with the
 * text key from GetAbstractValueTTextKey, to the target's AddAllowedValue or AddAllowedValueRange.
 * Access rights move through a chain of enum mappings, from AccessRightsT through AccessRight and
 * ParameterAccessRights to ItemAccessRights, and SetAccessRights chooses between a UI restriction
 * and the parameter's own rights.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;

using BasicComponents.BasicDeviceModel.Datatypes;
using DradeNia.DDInterpreter.BusinessLogic.DDManagement.XSDObjectModel_IODD_1_1;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter;

using Resources = DradeNia.DDInterpreter.BusinessLogic.Resources;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Factory.Instantiators
{
    /// <summary>
    /// Offers methods to help with instantion.
    /// </summary>
    // This class encapsulates IODD_1_1 specific information required by the Instantiators.
    public static class InstantiationHelper_IODD_1_1
    {

        #region public methods

        /// <summary>
        /// Converts <see cref="DradeNia.DDInterpreter.BusinessLogic.DDManagement.XSDObjectModel_IODD_1_1.AccessRightsT"/> to <see cref="DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter.AccessRight"/>.
        /// </summary>
        /// <param name="accessRightsT"><see cref="DradeNia.DDInterpreter.BusinessLogic.DDManagement.XSDObjectModel_IODD_1_1.AccessRightsT"/></param>
        /// <returns><see cref="DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter.AccessRight"/></returns>
        public static DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter.AccessRight ConvertAccessRights(DradeNia.DDInterpreter.BusinessLogic.DDManagement.XSDObjectModel_IODD_1_1.AccessRightsT accessRightsT)
        {
            // NoAccess is the fallback result: an AccessRightsT value that matches none of the
            // four cases, for example an integer cast to the enum, leaves this initial value in
            // place and is returned unchanged.
            AccessRight accessRights = AccessRight.NoAccess;

            // Maps one to one by name, so ro gives ReadOnly, rw gives ReadWrite and wo gives
            // WriteOnly; GetVariableAccessRights reaches this overload by passing a VariableT's
            // accessRights.
            switch (accessRightsT)
            {
                case AccessRightsT.none:
                    accessRights = AccessRight.NoAccess;
                    break;
                case AccessRightsT.ro:
                    accessRights = AccessRight.ReadOnly;
                    break;
                case AccessRightsT.rw:
                    accessRights = AccessRight.ReadWrite;
                    break;
                case AccessRightsT.wo:
                    accessRights = AccessRight.WriteOnly;
                    break;
            }

            // Only one case can match, so the returned value is the one assigned in that case, or
            // the NoAccess fallback if no case matched.
            return accessRights;
        }

        /// <summary>
        /// Converts <see cref="DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter.AccessRight"/> to <see cref="BasicComponents.BasicDeviceModel.Parameter.ParameterAccessRights"/>.
        /// </summary>
        /// <param name="accessRight"><see cref="DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter.AccessRight"/></param>
        /// <returns><see cref="BasicComponents.BasicDeviceModel.Parameter.ParameterAccessRights"/></returns>
        public static BasicComponents.BasicDeviceModel.Parameter.ParameterAccessRights ConvertAccessRights(DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter.AccessRight accessRight)
        {
            // As in the AccessRightsT overload, NoAccess is kept for any AccessRight value outside
            // the four handled members.
            BasicComponents.BasicDeviceModel.Parameter.ParameterAccessRights accessRights = BasicComponents.BasicDeviceModel.Parameter.ParameterAccessRights.NoAccess;

            // The member names are the same on both sides, so the mapping is by name: ReadOnly
            // gives ParameterAccessRights.ReadOnly, and so on for the other three.
            switch (accessRight)
            {
                case AccessRight.NoAccess:
                    accessRights = BasicComponents.BasicDeviceModel.Parameter.ParameterAccessRights.NoAccess;
                    break;
                case AccessRight.ReadOnly:
                    accessRights = BasicComponents.BasicDeviceModel.Parameter.ParameterAccessRights.ReadOnly;
                    break;
                case AccessRight.ReadWrite:
                    accessRights = BasicComponents.BasicDeviceModel.Parameter.ParameterAccessRights.ReadWrite;
                    break;
                case AccessRight.WriteOnly:
                    accessRights = BasicComponents.BasicDeviceModel.Parameter.ParameterAccessRights.WriteOnly;
                    break;
            }

            // The result is in the BasicComponents parameter model, one step closer to the
            // presentation layer than the AccessRight input.
            return accessRights;
        }

        /// <summary>
        /// Converts <see cref="BasicComponents.BasicDeviceModel.Parameter.ParameterAccessRights"/> to <see cref="BasicComponents.BasicDeviceModel.Presentation.ItemAccessRights"/>.
        /// </summary>
        /// <param name="parameterAccessRights"><see cref="BasicComponents.BasicDeviceModel.Parameter.ParameterAccessRights"/></param>
        /// <returns><see cref="BasicComponents.BasicDeviceModel.Presentation.ItemAccessRights"/></returns>
        public static BasicComponents.BasicDeviceModel.Presentation.ItemAccessRights ConvertParameterAccessRights(BasicComponents.BasicDeviceModel.Parameter.ParameterAccessRights parameterAccessRights)
        {
            // An input outside the four listed members leaves the result at NoAccess, the most
            // restrictive presenter setting.
            BasicComponents.BasicDeviceModel.Presentation.ItemAccessRights itemAccessRights = BasicComponents.BasicDeviceModel.Presentation.ItemAccessRights.NoAccess;

            // Produces the same mapping as MapParameterAccessRightsToItemAccessRights further
            // down; both turn each ParameterAccessRights member into the ItemAccessRights member
            // with the same name.
            switch (parameterAccessRights)
            {
                case BasicComponents.BasicDeviceModel.Parameter.ParameterAccessRights.NoAccess:
                    itemAccessRights = BasicComponents.BasicDeviceModel.Presentation.ItemAccessRights.NoAccess;
                    break;
                case BasicComponents.BasicDeviceModel.Parameter.ParameterAccessRights.ReadOnly:
                    itemAccessRights = BasicComponents.BasicDeviceModel.Presentation.ItemAccessRights.ReadOnly;
                    break;
                case BasicComponents.BasicDeviceModel.Parameter.ParameterAccessRights.ReadWrite:
                    itemAccessRights = BasicComponents.BasicDeviceModel.Presentation.ItemAccessRights.ReadWrite;
                    break;
                case BasicComponents.BasicDeviceModel.Parameter.ParameterAccessRights.WriteOnly:
                    itemAccessRights = BasicComponents.BasicDeviceModel.Presentation.ItemAccessRights.WriteOnly;
                    break;
            }

            return itemAccessRights;
        }

        /// <summary>
        /// Gets the abstractValue.Name.textId of the abstractValueT object.
        /// </summary>
        /// <param name="abstractValue"><see cref="AbstractValueT"/> object.</param>
        /// <returns>A string containing the abstractValue.Name.textId or String.Empty if Name is null.</returns>
        public static string GetAbstractValueTTextKey(AbstractValueT abstractValue)
        {
            // A null AbstractValueT is rejected at once; a present value whose Name is missing is
            // not an error and yields an empty key instead.
            if (abstractValue == null)
            {
                throw new ArgumentNullException("abstractValue");
            }

            // The empty string is the result whenever no text id is present, so callers that add
            // allowed values always pass a non-null key.
            string textKey = String.Empty;
            // Both levels are checked because a Name element can exist without a textId; either
            // gap leaves the empty default.
            if (abstractValue.Name != null && abstractValue.Name.textId != null)
            {
                // The text id is returned as stored, not resolved to display text; callers pass it
                // on as the label key for an allowed value or range.
                textKey = abstractValue.Name.textId;
            }
            return textKey;
        }

        /// <summary>
        /// Returns the bitOffset of the given RecordItem.
        /// </summary>
        /// <param name="recordItem">The <see cref="RecordItemT"/> object to get the bitOffset from.</param>
        /// <returns>The bitOffset.</returns>
        /// <exception cref="ArgumentNullException">An ArgumentNullException is thrown if <paramref name="recordItem"/> is null.</exception>
        public static uint GetBitOffset(RecordItemT recordItem)
        {
            // A null record item throws here instead of surfacing later as a
            // NullReferenceException on the property read.
            if (recordItem == null)
            {
                throw new ArgumentNullException("recordItem");
            }

            // The offset is read directly from the schema object with no check against the
            // record's total bit length.
            return recordItem.bitOffset;
        }

        /// <summary>
        /// Returns the corresponding <see cref="BasicComponents.BasicDeviceModel.Presentation.BooleanDisplayFormat"/> enumeration member.
        /// </summary>
        /// <param name="refDisplayFormat">A string value specifying the display format, possible values are: "TrueFalse", "Dec".</param>
        /// <returns>The corresponding <see cref="BasicComponents.BasicDeviceModel.Presentation.BooleanDisplayFormat"/> enumeration member.</returns>
        public static BasicComponents.BasicDeviceModel.Presentation.BooleanDisplayFormat GetBooleanDisplayFormat(String refDisplayFormat)
        {
            // TrueFalse is the result for every input except the exact string "Dec", including
            // null, empty text and other casings such as "dec".
            BasicComponents.BasicDeviceModel.Presentation.BooleanDisplayFormat booleanDisplayFormat = BasicComponents.BasicDeviceModel.Presentation.BooleanDisplayFormat.TrueFalse;
            // The comparison is ordinal and case-sensitive, so only "Dec" selects BinaryDecimal.
            if (refDisplayFormat == "Dec")
            {
                booleanDisplayFormat = BasicComponents.BasicDeviceModel.Presentation.BooleanDisplayFormat.BinaryDecimal;
            }

            return booleanDisplayFormat;
        }

        /// <summary>
        /// Returns an appropriate default <see cref="Boolean"/> value.
        /// If the value is empty, null, or nothing then <c>false</c> is returned.
        /// If the value cannot be converted to a <see cref="Boolean"/>, an <see cref="DradeNia.DDInterpreter.InterpreterException"/> is thrown.
        /// </summary>
        /// <param name="value">The <see cref="String"/> value to convert.</param>
        /// <returns>The default <see cref="Boolean"/> value.</returns>
        /// <exception cref="IO_Link.DDInterpreter.InterpreterException">An InterpreterException is thrown, if the provided value cannot be converted to a <see cref="Boolean"/>.</exception>
        public static bool GetBooleanValue(String value)
        {
            bool booleanValue;
            // Null and empty both skip parsing and end at false; whitespace-only text is not empty
            // and goes on to be parsed.
            if (!String.IsNullOrEmpty(value))
            {
                try
                {
                    // The digits "1" and "0" are checked first because Convert.ToBoolean accepts
                    // only the words true and false, not numeric text.
                    if (value == "1")
                    {
                        booleanValue = true;
                    }
                    else if (value == "0")
                    {
                        booleanValue = false;
                    }
                    else
                    {
                        // Convert.ToBoolean accepts "true" and "false" in any letter case, with
                        // surrounding whitespace; anything else, such as "yes" or "2", throws
                        // FormatException.
                        booleanValue = Convert.ToBoolean(value, CultureInfo.InvariantCulture);
                    }
                }
                catch (FormatException e)
                {
                    // The failing text is put into the message and the original exception is kept
                    // as the inner exception.
                    throw new InterpreterException("Invalid value: " + value, e);
                }
                catch (Exception e)
                {
                    // Any other exception from the conversion is wrapped the same way, so callers
                    // only need to handle InterpreterException for bad input.
                    throw new InterpreterException("Invalid value: " + value, e);
                }

            }
            else
            {
                // An empty or null attribute counts as false, so a missing default value behaves
                // like an explicit "0".
                booleanValue = false;
            }
            return booleanValue;
        }

        /// <summary>
        /// To get Default value of a recordItem.
        /// </summary>
        /// <param name="recordItemInfos">RecordItemInfoT[]</param>
        /// <param name="subIndex">byte - subindex of the record Item</param>
        /// <returns>String - DefaultValue if the given subIndex maps to one of the recordItemInfos.DefaultValue else returns String.empty</returns>
        public static string GetDefaultValue(RecordItemInfoT[] recordItemInfos, byte subIndex)
        {
            // Empty is the result when the array is null or empty or when no entry carries the
            // requested subindex.
            String defaultValue = String.Empty;
            // The null check keeps a record without any RecordItemInfo entries from throwing; such
            // a record simply has no stored defaults.
            if (recordItemInfos != null && recordItemInfos.Length != 0)
            {
                foreach (RecordItemInfoT recordItemInfo in recordItemInfos)
                {
                    // A linear search on subindex; for example, with entries for subindexes 1 and
                    // 3, asking for 3 returns the second entry's default value and asking for 2
                    // returns empty.
                    if (recordItemInfo.subindex == subIndex)
                    {
                        defaultValue = recordItemInfo.defaultValue;
                        // The loop stops at the first match, so if two entries share a subindex,
                        // the earlier one in the array wins.
                        break;
                    }
                }
            }
            return defaultValue;
        }

        /// <summary>
        /// Converts <see cref="CharacterEncodingT"/> to <see cref="Encoding"/>.
        /// </summary>
        /// <param name="encoding"><see cref="CharacterEncodingT"/> to convert.</param>
        /// <returns>Corresponding <see cref="Encoding"/> value.</returns>
        public static DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter.Encoding GetEncoding(DradeNia.DDInterpreter.BusinessLogic.DDManagement.XSDObjectModel_IODD_1_1.CharacterEncodingT encoding)
        {
            // USASCII is the only member that maps to ASCII.
            if (encoding == CharacterEncodingT.USASCII)
            {
                return DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter.Encoding.ASCII;
            }

            // Every CharacterEncodingT value other than USASCII yields UTF8, including any member
            // added to the schema enum later.
            return DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter.Encoding.UTF8;
        }

        /// <summary>
        /// Returns an appropriate default <see cref="HighGranularityDateTime"/> value.
        /// If the value is empty, null, or nothing then <see cref="HighGranularityDateTime.Empty"/>  is returned.
        /// If the value cannot be converted to a <see cref="HighGranularityDateTime"/>, an <see cref="DradeNia.DDInterpreter.InterpreterException"/> is thrown.
        /// </summary>
        /// <param name="value">The <see cref="String"/> to convert.</param>
        /// <returns>The default <see cref="HighGranularityDateTime"/> value.</returns>
        public static HighGranularityDateTime GetHighGranularityDateTimeValue(String value)
        {
            // These defaults, 1 January of year 1 at midnight, are what a null, empty or
            // non-matching value produces, because each field is overwritten only when its regex
            // group matched.
            int year = 1;
            int month = 1;
            int day = 1;
            int hour = 0;
            int minute = 0;
            int second = 0;
            int fraction = 0;

            // Parsing happens only for non-empty text; the date part of the pattern is required,
            // while the time and fraction parts are optional, so both "2003-02-01" and a full
            // timestamp are accepted.
            if (!String.IsNullOrEmpty(value))
            {
                //Altova XML gives us: "2003-02-01", but spec says it has the form: "yyyy-mm-ddThh:mm:ss.fffffffff"

                System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex(@"((?<year>\d{4})\-(?<month>\d{2})\-(?<day>\d{2}))(T(?<hour>\d{2}):(?<minute>\d{2}):(?<second>\d{2})(\.(?<fraction>\d{1,3}))?)?");
                // The pattern is not anchored, so it matches at the first place in the string
                // where a date appears; if no date is found, every group reports failure and the
                // defaults above remain.
                System.Text.RegularExpressions.Match match = regex.Match(value);
                // Each group is checked for Success before conversion; year, month and day are
                // always exactly four or two digits, so Convert.ToInt32 cannot overflow here.
                System.Text.RegularExpressions.Group group = match.Groups["year"];
                if (group.Success == true)
                {
                    year = Convert.ToInt32(group.Value, CultureInfo.InvariantCulture);
                }

                // Month and day are taken as digits only, with no range check here, so
                // "2003-13-40" gives month 13 and day 40 to the HighGranularityDateTime
                // constructor.
                group = match.Groups["month"];
                if (group.Success == true)
                {
                    month = Convert.ToInt32(group.Value, CultureInfo.InvariantCulture);
                }

                group = match.Groups["day"];
                if (group.Success == true)
                {
                    day = Convert.ToInt32(group.Value, CultureInfo.InvariantCulture);
                }

                // Hour, minute and second exist only when a "T" followed by hh:mm:ss follows the
                // date; for "2003-02-01" they stay at 0.
                group = match.Groups["hour"];
                if (group.Success == true)
                {
                    hour = Convert.ToInt32(group.Value, CultureInfo.InvariantCulture);
                }

                group = match.Groups["minute"];
                if (group.Success == true)
                {
                    minute = Convert.ToInt32(group.Value, CultureInfo.InvariantCulture);
                }

                group = match.Groups["second"];
                if (group.Success == true)
                {
                    second = Convert.ToInt32(group.Value, CultureInfo.InvariantCulture);
                }

                // The fraction group takes at most three digits after the dot, so "30.1234"
                // captures "123" and the rest of the text is not part of the match.
                group = match.Groups["fraction"];
                if (group.Success == true)
                {
                    String tempValue = group.Value;
                    // Right-padding scales the captured digits to a fixed nine-digit width: "5"
                    // becomes "500000000" and "123" becomes "123000000", so the position of each
                    // digit after the dot is kept.
                    while(tempValue.Length < 9)
                    {
                        tempValue = tempValue + "0";
                    }
                    // Nine digits always fit in an Int32, so this conversion cannot overflow.
                    fraction = Convert.ToInt32(tempValue, CultureInfo.InvariantCulture);
                }
            }

            // Example: "2003-02-01T10:20:30.5" gives year 2003, month 2, day 1, hour 10, minute
            // 20, second 30 and fraction 500000000.
            return new HighGranularityDateTime(year, month, day, hour, minute, second, fraction);
        }

        /// <summary>
        /// Returns an appropriate default <see cref="HighGranularityTimeSpan"/> value.
        /// If the value is empty, null, or nothing then <see cref="HighGranularityDateTime.Empty"/>  is returned.
        /// If the value cannot be converted to a <see cref="HighGranularityTimeSpan"/>, an <see cref="DradeNia.DDInterpreter.InterpreterException"/> is thrown.
        /// </summary>
        /// <param name="value">The <see cref="String"/> to convert.</param>
        /// <returns>The default <see cref="HighGranularityTimeSpan"/> value.</returns>
        public static HighGranularityTimeSpan GetHighGranularityTimeSpanValue(String value)
        {
            // A null, empty or non-matching value leaves both parts at 0, giving a zero time span.
            int seconds = 0;
            int fractionSeconds = 0;
            if (!String.IsNullOrEmpty(value))
            {
                // Anchored at the start and requiring a closing "S", so only a signed or unsigned
                // seconds form such as "PT12S" or "-PT2.5S" matches; forms with minutes or hours,
                // or a fraction longer than three digits, do not match and give 0.
                System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex(@"(?<value>^((?<sign>[+-])?PT(?<seconds>\d+)(\.(?<fraction>\d{1,3}))?)S)");
                System.Text.RegularExpressions.Match match = regex.Match(value);
                // The sign is captured once and then applied to both the whole seconds and the
                // fraction, so both parts always carry the same sign.
                bool isNegative = false;

                // A plus sign or no sign at all leaves isNegative false; only "-" sets it.
                System.Text.RegularExpressions.Group group = match.Groups["sign"];
                if (group.Success == true)
                {
                    if (group.Value.Equals("-"))
                    {
                        isNegative = true;
                    }
                }

                // Convert.ToInt32 is not wrapped here, so a seconds figure beyond the Int32 range
                // throws its OverflowException directly to the caller.
                group = match.Groups["seconds"];
                if (group.Success == true)
                {
                    seconds = Convert.ToInt32(group.Value, CultureInfo.InvariantCulture);
                    if (isNegative == true)
                    {
                        // Negation happens after parsing because the group holds digits only.
                        seconds = seconds * (-1);
                    }
                }

                // Up to three digits are taken after the dot; they are padded to exactly three, so
                // the fraction is stored as a count of thousandths.
                group = match.Groups["fraction"];
                if (group.Success == true)
                {
                    String tempValue = group.Value;
                    // Padding on the right keeps the digit positions: "5" becomes "500" and "25"
                    // becomes "250".
                    while (tempValue.Length < 3)
                    {
                        tempValue = tempValue + "0";
                    }
                    fractionSeconds = Convert.ToInt32(tempValue, CultureInfo.InvariantCulture);
                    if (isNegative == true)
                    {
                        // Example: "-PT2.5S" gives seconds -2 and fractionSeconds -500.
                        fractionSeconds = fractionSeconds * (-1);
                    }
                }
            }

            // The two parts go to the HighGranularityTimeSpan constructor separately; no carry
            // from fraction to seconds happens here.
            return new HighGranularityTimeSpan(seconds, fractionSeconds);
        }

        /// <summary>
        /// Returns an appropriate default <see cref="Int64"/> value.
        /// If the value is empty, null, or nothing then <c>0</c>  is returned.
        /// If the value cannot be converted to an <see cref="Int64"/>, an <see cref="DradeNia.DDInterpreter.InterpreterException"/> is thrown.
        /// </summary>
        /// <param name="value">The <see cref="String"/> to convert.</param>
        /// <returns>The default <see cref="Int64"/> value.</returns>
        /// <exception cref="IO_Link.DDInterpreter.InterpreterException">An InterpreterException is thrown, if the provided value cannot be converted to an <see cref="Int64"/>.</exception>
        public static Int64 GetInteger64Value(String value)
        {
            // Zero is returned for null or empty input, so a missing default value reads as 0.
            Int64 int64Value = 0;
            // Whitespace-only text is not treated as empty and is passed to Convert.ToInt64, which
            // throws for it.
            if (!String.IsNullOrEmpty(value))
            {
                try
                {
                    // The invariant culture fixes the number format regardless of the machine's
                    // regional settings; for example "-42" gives -42.
                    int64Value = Convert.ToInt64(value, CultureInfo.InvariantCulture);
                }
                catch (Exception e)
                {
                    // Both malformed text and values outside the Int64 range end up here, wrapped
                    // with the offending text in the message.
                    throw new InterpreterException("Invalid value: " + value, e);
                }
            }
            return int64Value;
        }

        /// <summary>
        /// Returns the dynamic attribute value.
        /// </summary>
        /// <param name="variable"><see cref="VariableT"/></param>
        /// <returns><see cref="Boolean"/></returns>
        public static bool GetIsDynamic(VariableT variable)
        {
            // A null variable is rejected up front, matching the other VariableT accessors in this
            // class.
            if (variable == null)
            {
                throw new ArgumentNullException("variable");
            }

            // The attribute value is returned as the schema object holds it, with no further
            // interpretation.
            return variable.dynamic;
        }

        /// <summary>
        /// Converts <see cref="DradeNia.DDInterpreter.BusinessLogic.DDManagement.XSDObjectModel_IODD_1_1.AccessRightsT"/> to <see cref="BasicComponents.BasicDeviceModel.Presentation.ItemAccessRights"/>.
        /// </summary>
        /// <param name="accessRightsT"><see cref="DradeNia.DDInterpreter.BusinessLogic.DDManagement.XSDObjectModel_IODD_1_1.AccessRightsT"/></param>
        /// <returns><see cref="BasicComponents.BasicDeviceModel.Presentation.ItemAccessRights"/></returns>
        public static BasicComponents.BasicDeviceModel.Presentation.ItemAccessRights GetItemAccessRights(DradeNia.DDInterpreter.BusinessLogic.DDManagement.XSDObjectModel_IODD_1_1.AccessRightsT accessRightsT)
        {
            // NoAccess stays as the result for any AccessRightsT value outside the four cases.
            BasicComponents.BasicDeviceModel.Presentation.ItemAccessRights accessRights = BasicComponents.BasicDeviceModel.Presentation.ItemAccessRights.NoAccess;

            // Produces the same result as calling ConvertAccessRights, then the
            // AccessRight-to-ParameterAccessRights overload, then
            // MapParameterAccessRightsToItemAccessRights, but in one step; SetAccessRights uses it
            // for UI access-right restrictions.
            switch (accessRightsT)
            {
                case AccessRightsT.none:
                    accessRights = BasicComponents.BasicDeviceModel.Presentation.ItemAccessRights.NoAccess;
                    break;
                case AccessRightsT.ro:
                    accessRights = BasicComponents.BasicDeviceModel.Presentation.ItemAccessRights.ReadOnly;
                    break;
                case AccessRightsT.rw:
                    accessRights = BasicComponents.BasicDeviceModel.Presentation.ItemAccessRights.ReadWrite;
                    break;
                case AccessRightsT.wo:
                    accessRights = BasicComponents.BasicDeviceModel.Presentation.ItemAccessRights.WriteOnly;
                    break;
            }

            return accessRights;
        }

        /// <summary>
        /// To get ModifiesOtherVariables value of a recordItem.
        /// </summary>
        /// <param name="recordItemInfos">RecordItemInfoT[]</param>
        /// <param name="subIndex">byte - subindex of the record Item</param>
        /// <returns>Boolean - ModifiesOtherVariables if the given subIndex maps to one of the recordItemInfos.ModifiesOtherVariables else returns false</returns>
        public static bool GetModifiesOtherVariables(RecordItemInfoT[] recordItemInfos, byte subIndex)
        {
            // False is returned when the array is null or empty or no entry has the requested
            // subindex.
            bool modifiesOtherVariables = false; //Default is false as per the spec
            // Same lookup as GetDefaultValue, so both read the same RecordItemInfo entry for a
            // given subindex.
            if (recordItemInfos != null && recordItemInfos.Length != 0)
            {
                foreach (RecordItemInfoT recordItemInfo in recordItemInfos)
                {
                    // Matching is on subindex only; for example, with one entry for subindex 2
                    // marked true, subindex 2 returns true and every other subindex returns false.
                    if (recordItemInfo.subindex == subIndex)
                    {
                        modifiesOtherVariables = recordItemInfo.modifiesOtherVariables;
                        // The first entry with the subindex decides the result when duplicates
                        // exist.
                        break;
                    }
                }
            }
            return modifiesOtherVariables;
        }

        /// <summary>
        /// Returns the corresponding <see cref="BasicComponents.BasicDeviceModel.Presentation.NumberSystem"/> enumeration member.
        /// </summary>
        /// <param name="refDisplayFormat">A string value specifying the display format, possible values are: "Bin", "Hex", "Dec", "Dec.0" - "Dec.9".</param>
        /// <returns>The corresponding <see cref="BasicComponents.BasicDeviceModel.Presentation.NumberSystem"/> enumeration member.</returns>
        public static BasicComponents.BasicDeviceModel.Presentation.NumberSystem GetNumberSystemFormat(String refDisplayFormat)
        {
            // Dec is the result for null, empty and any unrecognised string, so an unknown format
            // falls back to plain decimal.
            BasicComponents.BasicDeviceModel.Presentation.NumberSystem numberSystem = BasicComponents.BasicDeviceModel.Presentation.NumberSystem.Dec;

            // Matching uses exact, case-sensitive string comparison, so "hex" or "Dec.10" are not
            // recognised and give Dec.
            if (refDisplayFormat == "Bin")
            {
                numberSystem = BasicComponents.BasicDeviceModel.Presentation.NumberSystem.Bin;
            }
            else if (refDisplayFormat == "Hex")
            {
                numberSystem = BasicComponents.BasicDeviceModel.Presentation.NumberSystem.Hex;
            }
            else if (refDisplayFormat == "Dec")
            {
                numberSystem = BasicComponents.BasicDeviceModel.Presentation.NumberSystem.Dec;
            }
            else if (refDisplayFormat == "Dec.0")
            {
                // "Dec.0" to "Dec.9" each select the member with the same digit, Dec0 to Dec9; the
                // digit is not parsed, each string has its own branch.
                numberSystem = BasicComponents.BasicDeviceModel.Presentation.NumberSystem.Dec0;
            }
            else if (refDisplayFormat == "Dec.1")
            {
                numberSystem = BasicComponents.BasicDeviceModel.Presentation.NumberSystem.Dec1;
            }
            else if (refDisplayFormat == "Dec.2")
            {
                numberSystem = BasicComponents.BasicDeviceModel.Presentation.NumberSystem.Dec2;
            }
            else if (refDisplayFormat == "Dec.3")
            {
                numberSystem = BasicComponents.BasicDeviceModel.Presentation.NumberSystem.Dec3;
            }
            else if (refDisplayFormat == "Dec.4")
            {
                numberSystem = BasicComponents.BasicDeviceModel.Presentation.NumberSystem.Dec4;
            }
            else if (refDisplayFormat == "Dec.5")
            {
                numberSystem = BasicComponents.BasicDeviceModel.Presentation.NumberSystem.Dec5;
            }
            else if (refDisplayFormat == "Dec.6")
            {
                numberSystem = BasicComponents.BasicDeviceModel.Presentation.NumberSystem.Dec6;
            }
            else if (refDisplayFormat == "Dec.7")
            {
                numberSystem = BasicComponents.BasicDeviceModel.Presentation.NumberSystem.Dec7;
            }
            else if (refDisplayFormat == "Dec.8")
            {
                numberSystem = BasicComponents.BasicDeviceModel.Presentation.NumberSystem.Dec8;
            }
            else if (refDisplayFormat == "Dec.9")
            {
                numberSystem = BasicComponents.BasicDeviceModel.Presentation.NumberSystem.Dec9;
            }



            // Exactly one branch can match, so the returned member is either the matched one or
            // the Dec fallback.
            return numberSystem;
        }

        /// <summary>
        /// Returns the corresponding <see cref="BasicComponents.BasicDeviceModel.Presentation.NumberSystem"/> enumeration member.
        /// </summary>
        /// <param name="refDisplayFormat">A string value specifying the display format, possible values are: "Bin", "Hex", "Dec", "Dec.0" - "Dec.9".</param>
        /// <returns>The corresponding <see cref="BasicComponents.BasicDeviceModel.Presentation.NumberSystem"/> enumeration member.</returns>
        public static BasicComponents.BasicDeviceModel.Presentation.NumberSystem GetNumberSystemFormatForFloatPresenter(String refDisplayFormat)
        {
            // Reuses the general mapping and then adjusts only the plain Dec result.
            BasicComponents.BasicDeviceModel.Presentation.NumberSystem numberSystemFormat = GetNumberSystemFormat(refDisplayFormat);
            // Because unknown strings also map to Dec, they too become DecINF here; for example
            // "Hex" stays Hex, "Dec.2" stays Dec2, and "foo" ends as DecINF.
            if (numberSystemFormat == BasicComponents.BasicDeviceModel.Presentation.NumberSystem.Dec)
            {
                // Only Dec is replaced; the fixed Dec0 to Dec9 members are kept unchanged for
                // float presenters.
                numberSystemFormat = BasicComponents.BasicDeviceModel.Presentation.NumberSystem.DecINF;
            }

            return numberSystemFormat;
        }

        /// <summary>
        /// Returns an appropriate default <see cref="Single"/> value.
        /// If the value is empty, null, or nothing then <c>0</c> is returned.
        /// If the value cannot be converted to a <see cref="Single"/>, an <see cref="DradeNia.DDInterpreter.InterpreterException"/> is thrown.
        /// </summary>
        /// <param name="value">The <see cref="String"/>value to convert.</param>
        /// <returns>The default <see cref="Single"/> value.</returns>
        public static Single GetSingleFloatValue(String value)
        {
            // Zero is returned for null or empty input.
            float floatValue = 0;
            if (!String.IsNullOrEmpty(value))
            {
                // The literal strings "INF" and "-INF" are handled before conversion and mapped to
                // the matching Single infinity.
                switch (value)
                {
                    // The comparison is exact, so other spellings go to Convert.ToSingle, which
                    // parses them with its own rules and throws for anything it does not accept.
                    case "-INF":
                        floatValue = Single.NegativeInfinity;
                        break;
                    case "INF":
                        floatValue = Single.PositiveInfinity;
                        break;
                    default:
                        try
                        {
                            // The invariant culture makes "." the decimal separator, so "1.5"
                            // gives 1.5 on any machine.
                            floatValue = Convert.ToSingle(value, CultureInfo.InvariantCulture);
                        }
                        catch (Exception e)
                        {
                            // Any conversion error, including a format error, is wrapped with the
                            // offending text in the message.
                            throw new InterpreterException("Invalid value: " + value, e);
                        }

                        break;
                }
            }

            return floatValue;
        }

        /// <summary>
        /// Returns a corresponding AbstractValueT for a given primitive value.
        /// </summary>
        /// <param name="value">The primitive value.</param>
        /// <param name="dataType"><see cref="Object.GetType"/> can be used to determine the type.</param>
        /// <returns>An AbstractValueT matching the value.</returns>
        /// <exception cref="DradeNia.DDInterpreter.InstantiatorException">An InstantiatorException is thrown when no corresponding AbstractValueT is found.</exception>
        public static AbstractValueT GetSingleValue(String value, object dataType)
        {
            // Only the data-type object is checked for null; a null value string is passed on to
            // the parsers below.
            if (dataType == null)
            {
                throw new ArgumentNullException("dataType");
            }

            // Stays null until an item matches; each typed branch throws when it finds nothing,
            // and the final check covers data types that no branch handles.
            AbstractValueT abstractValueT = null;

            // Dispatch is on the exact runtime type, so a subclass of one of the four schema types
            // is not recognised and ends at the NotImplementedException below.
            System.Type type = dataType.GetType();
            if (type == typeof(BooleanT))
            {
                // GetBooleanValue turns null or empty into false and "1" or "0" into true or false
                // before the search.
                bool rawValue = GetBooleanValue(value);
                // The candidate list for Boolean types is SingleValue, not Items as in the numeric
                // branches.
                foreach (AbstractValueT abstractValue in ((BooleanT)dataType).SingleValue)
                {
                    // A BooleanValueT item is compared with the parsed value; on a match that same
                    // item object is returned, not a copy.
                    if (abstractValue.GetType() == typeof(BooleanValueT))
                    {
                        // A non-matching boolean item moves the loop on to the next entry.
                        if (((BooleanValueT)abstractValue).value != rawValue)
                        {
                            continue;
                        }

                        abstractValueT = abstractValue;
                        break;
                    }

                    // Reached only for an item that is not a BooleanValueT; such an item ends the
                    // search with an InstantiatorException built from the data-type object, even
                    // if a later item would match.
                    throw new InstantiatorException(dataType);
                }

                // If the loop finished with no match, for example "1" against a list containing
                // only false, the same exception is thrown.
                if (abstractValueT == null)
                {
                    throw new InstantiatorException(dataType);
                }
            }
            else if (type == typeof(UIntegerT))
            {
                // The cast is safe because the exact type was checked just above.
                UIntegerT uintegerData = ((UIntegerT)dataType);
                // The backup is filled only once per UIntegerT; later calls keep searching the
                // backup even if Items is later replaced, so the original value list stays
                // available.
                if (uintegerData.BackupOfItems == null)
                {
                    // take a backup of the items as we normalize the UInteger type into an Enum if Enum
                    // element is present
                    uintegerData.BackupOfItems = uintegerData.Items;
                }

                // This conversion is not wrapped, so malformed or negative text throws
                // FormatException or OverflowException directly; a null string converts to 0.
                UInt64 rawValue = Convert.ToUInt64(value, CultureInfo.InvariantCulture);
                // Single values and ranges are tested in list order and the first item that fits
                // wins.
                foreach (AbstractValueT abstractValue in uintegerData.BackupOfItems)
                {
                    // An exact single value returns the existing schema item itself.
                    if (abstractValue.GetType() == typeof(UIntegerValueT))
                    {
                        if (((UIntegerValueT)abstractValue).value != rawValue)
                        {
                            continue;
                        }

                        // Example: with a single value 3 in the list, "3" returns that stored
                        // item.
                        abstractValueT = abstractValue;
                        break;
                    }
                    else if (abstractValue.GetType() == typeof(UIntegerValueRangeT))
                    {
                        // A range item is tested by bounds instead of equality.
                        UIntegerValueRangeT uInteverValueRange = ((UIntegerValueRangeT)abstractValue);
                        // Both bounds are inclusive; for example, a range 10 to 20 accepts "10",
                        // "15" and "20" but not "21".
                        if (uInteverValueRange.lowerValue <= rawValue && uInteverValueRange.upperValue >= rawValue)
                        {
                            // A new single-value item is created for a range hit, so the returned
                            // object carries the actual value, not the range.
                            UIntegerValueT uIntegerValue = new UIntegerValueT();
                            uIntegerValue.value = rawValue;

                            // The range's Name, and with it its text key, is copied to the new
                            // item so the value shows the range's label; without a Name the new
                            // item has none.
                            if(uInteverValueRange.Name != null)
                            {
                                uIntegerValue.Name = uInteverValueRange.Name;
                            }
                            // Example: "15" against a range 10 to 20 named N returns a new
                            // UIntegerValueT with value 15 and Name N.
                            abstractValueT = uIntegerValue;
                            break;
                        }
                    }
                }

                // No single value or range in the list fitted, so the data type cannot represent
                // this value.
                if (abstractValueT == null)
                {
                    throw new InstantiatorException(dataType);
                }
            }
            else if (type == typeof(IntegerT))
            {
                // Signed values are parsed as Int64 and, unlike the UInteger branch, searched in
                // Items directly with no backup copy.
                Int64 rawValue = Convert.ToInt64(value, CultureInfo.InvariantCulture);
                // Same first-match order as the UInteger branch: single values by equality, ranges
                // by inclusive bounds.
                foreach (AbstractValueT abstractValue in ((IntegerT)dataType).Items)
                {
                    if (abstractValue.GetType() == typeof(IntegerValueT))
                    {
                        if (((IntegerValueT)abstractValue).value != rawValue)
                        {
                            continue;
                        }

                        abstractValueT = abstractValue;
                        break;
                    }
                    else if (abstractValue.GetType() == typeof(IntegerValueRangeT))
                    {
                        IntegerValueRangeT integerValueRange = ((IntegerValueRangeT)abstractValue);
                        // Example: a range -5 to 5 accepts "-5" and "0" and rejects "6".
                        if (integerValueRange.lowerValue <= rawValue && integerValueRange.upperValue >= rawValue)
                        {
                            // As for unsigned ranges, a range hit returns a new IntegerValueT that
                            // holds the parsed value and the range's Name.
                            IntegerValueT integerValue = new IntegerValueT();
                            integerValue.value = rawValue;

                            if (integerValueRange.Name != null)
                            {
                                integerValue.Name = integerValueRange.Name;
                            }
                            abstractValueT = integerValue;
                            break;
                        }
                    }
                }

                if (abstractValueT == null)
                {
                    throw new InstantiatorException(dataType);
                }
            }
            else if (type == typeof(Float32T))
            {
                // The float text is parsed with the invariant culture, and failures are not
                // wrapped here.
                float rawValue = Convert.ToSingle(value, CultureInfo.InvariantCulture);
                foreach (AbstractValueT abstractValue in ((Float32T)dataType).Items)
                {
                    if (abstractValue.GetType() == typeof(Float32ValueT))
                    {
                        // Single values are compared with exact float equality after parsing, so a
                        // stored value matches only when the parsed text gives the identical
                        // float.
                        if (((Float32ValueT)abstractValue).value != rawValue)
                        {
                            continue;
                        }

                        abstractValueT = abstractValue;
                        break;
                    }
                    else if (abstractValue.GetType() == typeof(Float32ValueRangeT))
                    {
                        Float32ValueRangeT floatValueRange = ((Float32ValueRangeT)abstractValue);
                        // Range tests use inclusive bounds, as in the integer branches.
                        if (floatValueRange.lowerValue <= rawValue && floatValueRange.upperValue >= rawValue)
                        {
                            // A range hit again produces a new single-value item holding the
                            // parsed float and the range's Name.
                            Float32ValueT floatValue = new Float32ValueT();
                            floatValue.value = rawValue;

                            if (floatValueRange.Name != null)
                            {
                                floatValue.Name = floatValueRange.Name;
                            }
                            abstractValueT = floatValue;
                            break;
                        }
                    }
                }

                if (abstractValueT == null)
                {
                    throw new InstantiatorException(dataType);
                }
            }

            // Reached only for a data type other than BooleanT, UIntegerT, IntegerT and Float32T,
            // since each of those branches throws on its own when nothing matches.
            if(abstractValueT == null)
            {
                throw new System.NotImplementedException("AbstractValueT was empty. Should contain a value range or single value!");
            }

            // The result is either an item taken from the schema list or a new single-value item
            // built from a matching range.
            return abstractValueT;
        }

        /// <summary>
        /// Returns the subIndex of a given RecordItem.
        /// </summary>
        /// <param name="recordItem">The <see cref="RecordItemT"/> object to get the subindex from.</param>
        /// <returns>The subindex.</returns>
        /// <exception cref="ArgumentNullException">An ArgumentNullException is thrown if <paramref name="recordItem"/> is null.</exception>
        public static byte GetSubindex(RecordItemT recordItem)
        {
            // A null record item is rejected before the property read.
            if (recordItem == null)
            {
                throw new ArgumentNullException("recordItem");
            }
            // The subindex is returned as stored in the schema object; GetDefaultValue and
            // GetModifiesOtherVariables match RecordItemInfo entries against values of this kind.
            return recordItem.subindex;
        }

        /// <summary>
        /// Returns an appropriate default <see cref="UInt64"/> value.
        /// If the value is empty, null, or nothing then <c>0</c>  is returned.
        /// If the value cannot be converted to an <see cref="UInt64"/>, an <see cref="DradeNia.DDInterpreter.InterpreterException"/> is thrown.
        /// </summary>
        /// <param name="value">The <see cref="String"/> to convert.</param>
        /// <returns>The default <see cref="UInt64"/> value.</returns>
        /// <exception cref="IO_Link.DDInterpreter.InterpreterException">An InterpreterException is thrown, if the provided value cannot be converted to an <see cref="UInt64"/>.</exception>
        public static UInt64 GetUInteger64Value(String value)
        {
            // Zero is returned for null or empty input.
            UInt64 uInt64Value = 0;
            // Negative text such as "-1" is not empty, so it goes to Convert.ToUInt64, which
            // rejects it with an OverflowException.
            if (!String.IsNullOrEmpty(value))
            {
                try
                {
                    // The invariant culture fixes the format; for example "255" gives 255.
                    uInt64Value = Convert.ToUInt64(value, CultureInfo.InvariantCulture);
                }
                catch (Exception e)
                {
                    // Format and overflow errors are wrapped together with the offending text in
                    // the message.
                    throw new InterpreterException("Invalid value: " + value, e);
                }
            }
            return uInt64Value;
        }

        /// <summary>
        /// Returns a corresponding AbstractValueT for a given range.
        /// </summary>
        /// <param name="lowerValue">The lower range value.</param>
        /// <param name="upperValue">The upper range value.</param>
        /// <param name="variableT">The variable used to determine the type of the value.</param>
        /// <returns>An AbstractValueT matching the value.</returns>
        /// <exception cref="DradeNia.DDInterpreter.InstantiatorException">An InstantiatorException is thrown when no corresponding AbstractValueT is found.</exception>
        public static AbstractValueT GetValueRange(String lowerValue, String upperValue, IODDStandardVariableT variableT)
        {
            // Only the variable is checked for null; the bound strings go to Convert unchecked.
            if (variableT == null)
            {
                throw new ArgumentNullException("variableT");
            }

            AbstractValueT abstractValueT = null;

            // The variable's Item holds the data type; dispatch is on its exact runtime type, as
            // in GetSingleValue.
            System.Type type = variableT.Item.GetType();
            if (type == typeof(UIntegerT))
            {
                // Both bounds are parsed before the search, without wrapping, so a malformed bound
                // throws the Convert exception directly.
                UInt64 rawLowerValue = Convert.ToUInt64(lowerValue, CultureInfo.InvariantCulture);
                UInt64 rawUpperValue = Convert.ToUInt64(upperValue, CultureInfo.InvariantCulture);
                // Only range items are considered; single values in the list are skipped, so a
                // variable with only single values never yields a range here.
                foreach (AbstractValueT abstractValue in ((UIntegerT)variableT.Item).Items)
                {
                    if (abstractValue.GetType() == typeof(UIntegerValueRangeT))
                    {
                        UIntegerValueRangeT uInteverValueRange = ((UIntegerValueRangeT)abstractValue);
                        // The requested range must lie entirely inside a declared range; for
                        // example, declared 0 to 100 accepts "10" to "20" and rejects "50" to
                        // "150".
                        if (uInteverValueRange.lowerValue <= rawLowerValue && uInteverValueRange.upperValue >= rawUpperValue)
                        {
                            // A new range object with the requested bounds is returned, not the
                            // declared one, so callers get the narrower range.
                            UIntegerValueRangeT uIntegerValueRange = new UIntegerValueRangeT();
                            uIntegerValueRange.lowerValue = rawLowerValue;
                            uIntegerValueRange.upperValue = rawUpperValue;

                            // The declared range's Name is carried over so the narrower range
                            // keeps the same label.
                            if (uInteverValueRange.Name != null)
                            {
                                uIntegerValueRange.Name = uInteverValueRange.Name;
                            }
                            abstractValueT = uIntegerValueRange;
                            break;
                        }
                    }
                }

                // No declared range contains the requested one, so the exception is built from the
                // variable.
                if (abstractValueT == null)
                {
                    throw new InstantiatorException(variableT);
                }
            }
            else if (type == typeof(IntegerT))
            {
                // Signed bounds follow the same containment rule; for example, declared -10 to 10
                // accepts "-5" to "5".
                Int64 rawLowerValue = Convert.ToInt64(lowerValue, CultureInfo.InvariantCulture);
                Int64 rawUpperValue = Convert.ToInt64(upperValue, CultureInfo.InvariantCulture);
                foreach (AbstractValueT abstractValue in ((IntegerT)variableT.Item).Items)
                {
                    if (abstractValue.GetType() == typeof(IntegerValueRangeT))
                    {
                        IntegerValueRangeT integerValueRange = ((IntegerValueRangeT)abstractValue);
                        // The lower bound is compared with the lower bound and the upper with the
                        // upper; a requested range given upside down is not rejected by this test
                        // alone.
                        if (integerValueRange.lowerValue <= rawLowerValue && integerValueRange.upperValue >= rawUpperValue)
                        {
                            IntegerValueRangeT newIntegerValueRange = new IntegerValueRangeT();
                            newIntegerValueRange.lowerValue = rawLowerValue;
                            newIntegerValueRange.upperValue = rawUpperValue;

                            if (integerValueRange.Name != null)
                            {
                                newIntegerValueRange.Name = integerValueRange.Name;
                            }
                            abstractValueT = newIntegerValueRange;
                            break;
                        }
                    }
                }

                if (abstractValueT == null)
                {
                    throw new InstantiatorException(variableT);
                }
            }
            else if (type == typeof(Float32T))
            {
                // Float bounds are parsed with the invariant culture and compared directly, so the
                // declared range must contain both parsed floats.
                float rawLowerValue = Convert.ToSingle(lowerValue, CultureInfo.InvariantCulture);
                float rawUpperValue = Convert.ToSingle(upperValue, CultureInfo.InvariantCulture);
                foreach (AbstractValueT abstractValue in ((Float32T)variableT.Item).Items)
                {
                    if (abstractValue.GetType() == typeof(Float32ValueRangeT))
                    {
                        Float32ValueRangeT floatValueRange = ((Float32ValueRangeT)abstractValue);
                        // Containment is inclusive at both ends, so requesting exactly the
                        // declared range succeeds.
                        if (floatValueRange.lowerValue <= rawLowerValue && floatValueRange.upperValue >= rawUpperValue)
                        {
                            Float32ValueRangeT newFloatValueRange = new Float32ValueRangeT();
                            newFloatValueRange.lowerValue = rawLowerValue;
                            newFloatValueRange.upperValue = rawUpperValue;

                            if (floatValueRange.Name != null)
                            {
                                newFloatValueRange.Name = floatValueRange.Name;
                            }
                            abstractValueT = newFloatValueRange;
                            break;
                        }
                    }
                }

                if (abstractValueT == null)
                {
                    throw new InstantiatorException(variableT);
                }
            }

            // Reached only when the variable's data type is not UIntegerT, IntegerT or Float32T.
            if (abstractValueT == null)
            {
                throw new System.NotImplementedException("AbstractValueT was empty. Should contain a value range or single value!");
            }

            return abstractValueT;
        }

        /// <summary>
        /// Returns the <see cref="AccessRight"/> enumeration member for a given <see cref="VariableT"/> instance.
        /// </summary>
        /// <param name="variable"><see cref="VariableT"/></param>
        /// <returns><see cref="AccessRight"/></returns>
        public static AccessRight GetVariableAccessRights(VariableT variable)
        {
            // Null is rejected here rather than inside the conversion.
            if (variable == null)
            {
                throw new ArgumentNullException("variable");
            }

            // Delegates to the AccessRightsT overload, so unmatched values also come back as
            // NoAccess.
            return ConvertAccessRights(variable.accessRights);
        }

        /// <summary>
        /// Returns the corresponding textId key for a given <see cref="VariableT"/> instance.
        /// </summary>
        /// <param name="variable"><see cref="VariableT"/></param>
        /// <returns><see cref="String"/></returns>
        public static string GetVariableDescriptionKey(VariableT variable)
        {
            // A null variable is rejected; a variable without a Description is not an error.
            if (variable == null)
            {
                throw new ArgumentNullException("variable");
            }

            string textKey = String.Empty;
            // Without a Description element the key is the empty string.
            if (variable.Description != null)
            {
                // Unlike GetAbstractValueTTextKey, the textId is not checked for null here, so a
                // Description without a textId returns whatever the schema object holds.
                textKey = variable.Description.textId;
            }

            return textKey;
        }

        /// <summary>
        /// Helper fcty to produce a byte array from a Hexstring.
        /// </summary>
        /// <param name="hexString">The Hexstring to convert</param>
        /// <param name="fixedLength">The length of the resulting array</param>
        /// <returns>The byte array</returns>
        public static byte[] HexStringToByteArray(string hexString, byte fixedLength)
        {
            // Assigned on each path below; the length is at least fixedLength in both cases.
            byte[] element;
            // Null or empty input gives an array of fixedLength zero bytes, and an empty array if
            // fixedLength is 0.
            if (String.IsNullOrEmpty(hexString))
            {
                element = new byte[fixedLength];
            }
            else
            {
                // Removal is case-sensitive, so "0x" prefixes disappear but "0X" stays and then
                // fails validation because "X" is not a hex digit.
                hexString = hexString.Replace("0x", String.Empty);
                hexString = hexString.Replace(" ", String.Empty);
                hexString = hexString.Replace(",", String.Empty);

                // validate hex String
                System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex(@"^([0-9a-fA-F][0-9a-fA-F])*[0-9a-fA-F][0-9a-fA-F]$");
                // After cleanup the text must be a non-empty, even-length run of hex digits; "123"
                // or "1G" fail and throw ArgumentException with the localised message.
                if (!regex.IsMatch(hexString))
                {
                    throw new ArgumentException(Resources.HexStringInvalid, hexString);
                }

                int elementLength;
                // The array is as long as the larger of fixedLength and the number of parsed
                // bytes, so input longer than fixedLength is not truncated.
                if (fixedLength >= hexString.Length / 2)
                {
                    elementLength = fixedLength;
                }
                else
                {
                    elementLength = hexString.Length / 2;
                }

                // Extra slots beyond the parsed bytes stay zero; for example "0x12, 0x34" with
                // fixedLength 4 gives 12 34 00 00 in hex.
                element = new byte[elementLength];
                // One iteration per two hex digits; the regex check guarantees an even length, so
                // the loop ends exactly at the last pair.
                for (int j = 0; j != hexString.Length / 2; ++j)
                {
                    // Each pair is parsed as one byte and stored from the front, so the first pair
                    // in the text becomes element 0.
                    element[j] = byte.Parse(hexString.Substring(j * 2, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture);
                }
            }

            return element;
        }

        /// <summary>
        /// Validate whether the Parameter is defined by IODD Standard or not
        /// </summary>
        /// <param name="variable ID"></param>
        /// <param name="index"></param>
        /// <returns></returns>
        public static bool IsBinaryEventData(string variableId, UInt16 index)
        {
            // Both the exact variable id and the index from Constants must match; the id
            // comparison is case-sensitive.
            if(variableId == "V_DetailedDeviceStatus" && index == Constants.VariableIndexVDetailedDeviceStatus)
            {
                return true;
            }
            // Any other id or index combination is not treated as binary event data.
            return false;
        }

        /// <summary>
        /// Returns whether the given UIVariableRefT is a Button or not.
        /// </summary>
        /// <param name="uiVariableRefT"><see cref="UIVariableRefT"/></param>
        /// <returns>true if the given <see cref="UIVariableRefT"/> represents a button, otherwise false</returns>
        public static bool IsButton(UIDataItemRefT uiVariableRefT)
        {
            // Null is rejected here, which also protects IsButtonWithQueryTransmissionMessage,
            // since it calls this method first.
            if (uiVariableRefT == null)
            {
                throw new ArgumentNullException("uiVariableRefT");
            }

            // Only the presence of a Button element matters; its content is not inspected.
            return (uiVariableRefT.Button != null);
        }

        /// <summary>
        /// Returns whether the given UIVariableRefT is a parameter having Button attribute and a Default QueryTransmissonMessage
        /// or not.
        /// </summary>
        /// <param name="uiVariableRefT"><see cref="UIVariableRefT"/></param>
        /// <returns>true if the given <see cref="UIVariableRefT"/> represents a parameter having Button attribute and a Default QueryTransmissonMessage, otherwise false</returns>
        public static bool IsButtonWithQueryTransmissionMessage(UIDataItemRefT uiVariableRefT)
        {
            // The button check comes first so that Button is known to be non-null before its
            // buttonValue is read below.
            if (!IsButton(uiVariableRefT))
            {
                return false;
            }
            else if (uiVariableRefT.variableId != "V_SystemCommand")
            {
                // Only references to the variable id "V_SystemCommand" qualify; other buttons
                // return false here.
                return false;
            }
            else if (!Constants.IsVSystemCommandStandardValue(Byte.Parse(uiVariableRefT.Button.buttonValue)))
            {
                // Byte.Parse is not guarded, so a buttonValue that is not a decimal number from 0
                // to 255 throws instead of returning false.
                return false;
            }

            // True only when all three checks passed: a button, on V_SystemCommand, with a value
            // the Constants check accepts.
            return true;
        }

        /// <summary>
        /// To check whether the variable type is Complex Type or not.
        /// <see cref="VariableT"/>
        /// </summary>
        /// <param name="variable"></param>
        /// <returns>true if variable type is Complex Type like Record/Array, otherwise false</returns>
        public static bool IsComplexType(VariableT variable)
        {
            // Null is rejected; IsSimpleVariableType relies on this method for its result.
            if (variable == null)
            {
                throw new ArgumentNullException("variable");
            }
            // The data type lives in the variable's Item; its exact runtime type is compared, so
            // subclasses of RecordT or ArrayT would not count.
            System.Type type = variable.Item.GetType();

            // Records and arrays are the two complex kinds; every other data type is treated as
            // simple.
            if (type == typeof(RecordT))
            {
                return true;
            }
            else if (type == typeof(ArrayT))
            {
                return true;
            }

            // Any Item type other than RecordT and ArrayT falls through to false.
            return false;
        }

        /// <summary>
        /// To check whether the variable type is Complex Type or not.
        /// <see cref="VariableT"/>
        /// </summary>
        /// <param name="variable"></param>
        /// <returns>true if variable type is Complex Type like Record/Array, otherwise false</returns>
        public static bool IsComplexType(IVariable variable)
        {
            // Null is rejected before GetType is called.
            if (variable == null)
            {
                throw new ArgumentNullException("variable");
            }

            // Here the object-model variable itself is tested, not a schema Item, against the
            // concrete RecordVariable and ArrayVariable classes.
            System.Type type = variable.GetType();

            // Exact type comparison, so a class derived from RecordVariable or ArrayVariable is
            // reported as not complex.
            if (type == typeof(RecordVariable))
            {
                return true;
            }
            else if (type == typeof(ArrayVariable))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Validate whether the Parameter is defined by IODD Standard or not
        /// </summary>
        /// <param name="variable ID"></param>
        /// <param name="index"></param>
        /// <param name="sub index"></param>
        /// <returns></returns>
        public static bool IsCycleTime(string variableId, UInt16 index, byte subIndex)
        {
            // Matches only index 0 with subindex 2 under the exact id "V_DirectParameters_1".
            if (variableId == "V_DirectParameters_1" && index == 0 && subIndex == 2)
            {
                return true;
            }

            // Subindex 3 under the same id and index also qualifies, so two subindexes give true.
            if (variableId == "V_DirectParameters_1" && index == 0 && subIndex == 3)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns whether the UIVariableRefT is an Event or not.
        /// </summary>
        /// <param name="uiVariableRefT"><see cref="UIVariableRefT"/></param>
        /// <returns>true if the given <see cref="UIVariableRefT"/> represents an Event, otherwise false</returns>
        public static bool IsEvent(UIDataItemRefT uiVariableRefT)
        {
            // The argument is not inspected; every reference, including null, gives false.
            return false;
        }

        /// <summary>
        /// Validate whether the Parameter is defined by IODD Standard or not
        /// </summary>
        /// <param name="variable ID"></param>
        /// <param name="index"></param>
        /// <param name="sub index"></param>
        /// <returns></returns>
        public static bool IsMSequenceCapability(string variableId, UInt16 index, byte subIndex)
        {
            // True only for id "V_DirectParameters_1", index 0 and subindex 4.
            if (variableId == "V_DirectParameters_1" && index == 0 && subIndex == 4)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Validate whether the Parameter is defined by IODD Standard or not
        /// </summary>
        /// <param name="variable ID"></param>
        /// <param name="index"></param>
        /// <returns></returns>
        public static bool IsOffsetTime(string variableId, UInt16 index)
        {
            // The index is compared with the value from Constants rather than a literal, and the
            // id must match exactly.
            if (variableId == "V_OffsetTime" && index == Constants.VariableIndexVOffsetTime)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Validate whether the Parameter is defined by IODD Standard or not
        /// </summary>
        /// <param name="variable ID"></param>
        /// <param name="index"></param>
        /// <param name="sub index"></param>
        /// <returns></returns>
        public static bool IsProcessDataIn(string variableId, UInt16 index, byte subIndex)
        {
            // True only for id "V_DirectParameters_1", index 0 and subindex 6.
            if (variableId == "V_DirectParameters_1" && index == 0 && subIndex == 6)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Validate whether the Parameter is defined by IODD Standard or not
        /// </summary>
        /// <param name="variable ID"></param>
        /// <param name="index"></param>
        /// <param name="sub index"></param>
        /// <returns></returns>
        public static bool IsProcessDataOut(string variableId, UInt16 index, byte subIndex)
        {
            // True only for id "V_DirectParameters_1", index 0 and subindex 7.
            if (variableId == "V_DirectParameters_1" && index == 0 && subIndex == 7)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Validate whether the Parameter is defined by IODD Standard or not
        /// </summary>
        /// <param name="variable ID"></param>
        /// <param name="index"></param>
        /// <param name="sub index"></param>
        /// <returns></returns>
        public static bool IsRevisionId(string variableId, UInt16 index, byte subIndex)
        {
            // True only for id "V_DirectParameters_1", index 0 and subindex 5.
            if (variableId == "V_DirectParameters_1" && index == 0 && subIndex == 5)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// To check whether the variable type is Simple Type or not.
        /// <see cref="VariableT"/>
        /// </summary>
        /// <param name="variable"></param>
        /// <returns>true if variable type is Simple Type like Boolean / Enum / Integer, otherwise false</returns>
        public static bool IsSimpleVariableType(VariableT variable)
        {
            // The null check here makes the parameter name in the exception match this method's
            // own argument.
            if (variable == null)
            {
                throw new ArgumentNullException("variable");
            }

            // Simple is defined as not complex, so any data type other than a record or array
            // counts as simple.
            return !IsComplexType(variable);
        }

        /// <summary>
        /// To check whether the variable type is Simple Type or not.
        /// <see cref="VariableT"/>
        /// </summary>
        /// <param name="variable"></param>
        /// <returns>true if variable type is Simple Type like Boolean / Enum / Integer, otherwise false</returns>
        public static bool IsSimpleVariableType(IVariable variable)
        {
            // The object-model variant follows the same rule as the schema variant above.
            if (variable == null)
            {
                throw new ArgumentNullException("variable");
            }

            // Any IVariable that is not exactly a RecordVariable or ArrayVariable is simple.
            return !IsComplexType(variable);
        }

        /// <summary>
        /// Returns the corresponding <see cref="BasicComponents.BasicDeviceModel.Presentation.ItemAccessRights"/> to the given <see cref="BasicComponents.BasicDeviceModel.Parameter.ParameterAccessRights"/>
        /// </summary>
        /// <param name="parameterAccessRights"></param>
        /// <returns>corresponding Items.Presentation.ItemAccessRights</returns>
        public static BasicComponents.BasicDeviceModel.Presentation.ItemAccessRights MapParameterAccessRightsToItemAccessRights(BasicComponents.BasicDeviceModel.Parameter.ParameterAccessRights parameterAccessRights)
        {
            // NoAccess is kept for any value outside the four listed members.
            BasicComponents.BasicDeviceModel.Presentation.ItemAccessRights itemAccessRights = BasicComponents.BasicDeviceModel.Presentation.ItemAccessRights.NoAccess;

            // The member names match on both sides, so each ParameterAccessRights value maps to
            // the ItemAccessRights value with the same name.
            switch (parameterAccessRights)
            {
                case BasicComponents.BasicDeviceModel.Parameter.ParameterAccessRights.NoAccess:
                    itemAccessRights = BasicComponents.BasicDeviceModel.Presentation.ItemAccessRights.NoAccess;
                    break;
                case BasicComponents.BasicDeviceModel.Parameter.ParameterAccessRights.ReadOnly:
                    itemAccessRights = BasicComponents.BasicDeviceModel.Presentation.ItemAccessRights.ReadOnly;
                    break;
                case BasicComponents.BasicDeviceModel.Parameter.ParameterAccessRights.ReadWrite:
                    itemAccessRights = BasicComponents.BasicDeviceModel.Presentation.ItemAccessRights.ReadWrite;
                    break;
                case BasicComponents.BasicDeviceModel.Parameter.ParameterAccessRights.WriteOnly:
                    itemAccessRights = BasicComponents.BasicDeviceModel.Presentation.ItemAccessRights.WriteOnly;
                    break;
            }

            return itemAccessRights;
        }

        /// <summary>
        /// This function is used to assign accessright to the presenter based on the access rights defined in the given UIVariableRefT object
        /// If Variable's UIVariableRefT have attribute <see cref="StdDataItemRefT.accessRightRestrictionSpecified"/> true 
        /// Then use <see cref="StdDataItemRefT.accessRightRestriction"/> else use the Parameter's Accessright
        /// </summary>
        /// <param name="uiDataItemRefT"></param>
        /// <param name="parameter"></param>
        /// <param name="presenter"></param>
        public static void SetAccessRights(UIDataItemRefT uiDataItemRefT, BasicComponents.BasicDeviceModel.Parameter.IParameter parameter, BasicComponents.BasicDeviceModel.Presentation.PresenterBase presenter)
        {
            // All three arguments are required; each null one throws before the presenter is
            // touched.
            if (uiDataItemRefT == null)
            {
                throw new ArgumentNullException("uiDataItemRefT");
            }

            if (parameter == null)
            {
                throw new ArgumentNullException("parameter");
            }

            if (presenter == null)
            {
                throw new ArgumentNullException("presenter");
            }

            // When the UI reference specifies a restriction, it replaces the parameter's rights
            // completely; for example a read-write parameter with an ro restriction shows as
            // ReadOnly.
            if (uiDataItemRefT.accessRightRestrictionSpecified)
            {
                presenter.AccessRights = GetItemAccessRights(uiDataItemRefT.accessRightRestriction);
            }
            else
            {
                // Without a restriction the presenter mirrors the parameter's own access rights.
                presenter.AccessRights = MapParameterAccessRightsToItemAccessRights(parameter.AccessRights);
            }
        }

        /// <summary>
        /// Sets Boolean value constraints.
        /// </summary>
        /// <param name="abstractValueArray">The <see cref="AbstractValueT"/> array to use as the input for constraint setting.</param>
        /// <param name="booleanArrayElement">The <see cref="DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter.BooleanArrayElement"/> to set allowed values and allowed value ranges on.</param>
        public static void SetBoolArrayElementValueConstraints(AbstractValueT[] abstractValueArray, BooleanArrayElement booleanArrayElement)
        {
            // The target must exist; a null value array is allowed and simply adds nothing.
            if (booleanArrayElement == null)
            {
                throw new ArgumentNullException("booleanArrayElement");
            }

            // Entries are added in array order, so the target sees allowed values in the same
            // order as the schema.
            if (abstractValueArray != null)
            {
                foreach (AbstractValueT abstractValue in abstractValueArray)
                {
                    // Only BooleanValueT entries count; any other entry type is skipped without an
                    // error.
                    if(abstractValue.GetType() == typeof(BooleanValueT))
                    {
                        bool value = ((BooleanValueT)abstractValue).value;
                        // The key is empty when the entry has no Name, so an allowed value is
                        // still added without a label.
                        string textKey = GetAbstractValueTTextKey(abstractValue);
                        // Each boolean entry becomes one allowed value with its label key; ranges
                        // do not exist for booleans.
                        booleanArrayElement.AddAllowedValue(value, textKey);
                    }
                }
            }
        }

        /// <summary>
        /// Sets Boolean value constraints.
        /// </summary>
        /// <param name="abstractValueArray">The <see cref="AbstractValueT"/> array to use as the input for constraint setting.</param>
        /// <param name="booleanProcessDataItem">The <see cref="DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter.BooleanProcessDataItem"/> to set allowed values on.</param>
        public static void SetBoolProcessDataItemValueConstraints(AbstractValueT[] abstractValueArray, BooleanProcessDataItem booleanProcessDataItem)
        {
            // Same loop as the array-element variant, but the allowed values go to a process data
            // item.
            if (booleanProcessDataItem == null)
            {
                throw new ArgumentNullException("booleanProcessDataItem");
            }

            if (abstractValueArray != null)
            {
                foreach (AbstractValueT abstractValue in abstractValueArray)
                {
                    // Entries that are not BooleanValueT are skipped.
                    if(abstractValue.GetType() == typeof(BooleanValueT))
                    {
                        bool value = ((BooleanValueT)abstractValue).value;
                        string textKey = GetAbstractValueTTextKey(abstractValue);
                        booleanProcessDataItem.AddAllowedValue(value, textKey);
                    }
                }
            }
        }

        /// <summary>
        /// Sets Boolean value constraints.
        /// </summary>
        /// <param name="abstractValueArray">The <see cref="AbstractValueT"/> array to use as the input for constraint setting.</param>
        /// <param name="booleanRecordItem">The <see cref="DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter.BooleanRecordItem"/> to set allowed values and allowed value ranges on.</param>
        public static void SetBoolRecordItemValueConstraints(AbstractValueT[] abstractValueArray, BooleanRecordItem booleanRecordItem)
        {
            // Record items receive boolean allowed values in the same way as array elements and
            // process data items.
            if (booleanRecordItem == null)
            {
                throw new ArgumentNullException("booleanRecordItem");
            }

            if (abstractValueArray != null)
            {
                foreach (AbstractValueT abstractValue in abstractValueArray)
                {
                    if(abstractValue.GetType() == typeof(BooleanValueT))
                    {
                        bool value = ((BooleanValueT)abstractValue).value;
                        string textKey = GetAbstractValueTTextKey(abstractValue);
                        booleanRecordItem.AddAllowedValue(value, textKey);
                    }
                }
            }
        }

        /// <summary>
        /// Sets Boolean value constraints.
        /// </summary>
        /// <param name="abstractValueArray">The <see cref="AbstractValueT"/> array to use as the input for constraint setting.</param>
        /// <param name="booleanVariable">The <see cref="DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter.BooleanVariable"/> to set allowed values and allowed value ranges on.</param>
        public static void SetBoolVariableValueConstraints(AbstractValueT[] abstractValueArray, BooleanVariable booleanVariable)
        {
            // Variables receive boolean allowed values in the same way as the other boolean
            // setters.
            if (booleanVariable == null)
            {
                throw new ArgumentNullException("booleanVariable");
            }

            if (abstractValueArray != null)
            {
                foreach (AbstractValueT abstractValue in abstractValueArray)
                {
                    if(abstractValue.GetType() == typeof(BooleanValueT))
                    {
                        bool value = ((BooleanValueT)abstractValue).value;
                        string textKey = GetAbstractValueTTextKey(abstractValue);
                        booleanVariable.AddAllowedValue(value, textKey);
                    }
                }
            }
        }

        /// <summary>
        /// Sets Integer value constraints.
        /// </summary>
        /// <param name="abstractValueArray">The <see cref="AbstractValueT"/> array to use as the input for constraint setting.</param>
        /// <param name="integerArrayElement">The <see cref="DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter.IntegerArrayElement"/> to set allowed values and allowed value ranges on.</param>
        public static void SetIntegerArrayElementValueConstraints(AbstractValueT[] abstractValueArray, IntegerArrayElement integerArrayElement)
        {
            // A null target throws; a null array adds nothing.
            if (integerArrayElement == null)
            {
                throw new ArgumentNullException("integerArrayElement");
            }

            // Entries are processed in array order and each one adds at most one constraint.
            if (abstractValueArray != null)
            {
                foreach (AbstractValueT abstractValue in abstractValueArray)
                {
                    // Exact type dispatch: schema value types hold typed numbers, while
                    // StdDataItemRefT entries hold strings that must be parsed.
                    System.Type type = abstractValue.GetType();
                    // A typed range is added as an inclusive lower and upper pair, with its label
                    // key.
                    if (type == typeof(IntegerValueRangeT))
                    {
                        IntegerValueRangeT integerValueRange = (IntegerValueRangeT)abstractValue;
                        Int64 lowerValue = integerValueRange.lowerValue;
                        Int64 upperValue = integerValueRange.upperValue;
                        string textKey = GetAbstractValueTTextKey(abstractValue);
                        // The bounds are passed as stored, with no check here that lower does not
                        // exceed upper.
                        integerArrayElement.AddAllowedValueRange(lowerValue, upperValue, textKey);
                    }
                    else if (type == typeof(IntegerValueT))
                    {
                        Int64 value = ((IntegerValueT)abstractValue).value;
                        string textKey = GetAbstractValueTTextKey(abstractValue);
                        integerArrayElement.AddAllowedValue(value, textKey);
                    }
                    else if (type == typeof(StdDataItemRefTSingleValue))
                    {
                        // A single value from a standard data item reference is text and is
                        // converted before it is added.
                        String stringValue = ((StdDataItemRefTSingleValue)abstractValue).value;
                        Int64 value;
                        try
                        {
                            // The invariant culture fixes the number format; a null string
                            // converts to 0 rather than failing.
                            value = Convert.ToInt64(stringValue, CultureInfo.InvariantCulture);
                        }
                        catch (Exception e)
                        {
                            // The failing schema entry goes into the InstantiatorException, so the
                            // error identifies the exact constraint that could not be read.
                            throw new InstantiatorException(abstractValue, e);
                        }

                        string textKey = GetAbstractValueTTextKey(abstractValue);
                        integerArrayElement.AddAllowedValue(value, textKey);
                    }
                    else if (type == typeof(StdDataItemRefTValueRange))
                    {
                        // A range from a standard data item reference carries both bounds as text.
                        StdDataItemRefTValueRange stdDataItemRefTValueRange = (StdDataItemRefTValueRange)abstractValue;
                        String stringLowerValue = stdDataItemRefTValueRange.lowerValue;
                        String stringUpperValue = stdDataItemRefTValueRange.upperValue;
                        Int64 lowerValue;
                        Int64 upperValue;
                        // Both bounds share one try block, so a bad lower or upper bound raises
                        // the same exception and nothing is added for that entry.
                        try
                        {
                            lowerValue = Convert.ToInt64(stringLowerValue, CultureInfo.InvariantCulture);
                            upperValue = Convert.ToInt64(stringUpperValue, CultureInfo.InvariantCulture);
                        }
                        catch (Exception e)
                        {
                            // Constraints added before the failing entry stay on the target,
                            // because each entry is added as soon as it is read.
                            throw new InstantiatorException(abstractValue, e);
                        }

                        string textKey = GetAbstractValueTTextKey(abstractValue);
                        integerArrayElement.AddAllowedValueRange(lowerValue, upperValue, textKey);
                    }

                }
            }
        }

        /// <summary>
        /// Sets Integer value constraints.
        /// </summary>
        /// <param name="abstractValueArray">The <see cref="AbstractValueT"/> array to use as the input for constraint setting.</param>
        /// <param name="integerProcessDataItem">The <see cref="DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter.IntegerProcessDataItem"/> to set allowed values and allowed value ranges on.</param>
        public static void SetIntegerProcessDataItemValueConstraints(AbstractValueT[] abstractValueArray, IntegerProcessDataItem integerProcessDataItem)
        {
            // Same rules as the other integer setters, written with an early return for a null
            // array.
            if (integerProcessDataItem == null)
            {
                throw new ArgumentNullException("integerProcessDataItem");
            }

            // A null array is allowed and leaves the target without constraints.
            if (abstractValueArray == null)
            {
                return;
            }

            // Entries of any type other than the four handled below are skipped.
            foreach (AbstractValueT abstractValue in abstractValueArray)
            {
                System.Type type = abstractValue.GetType();
                if (type == typeof(IntegerValueRangeT))
                {
                    IntegerValueRangeT integerValueRange = (IntegerValueRangeT)abstractValue;
                    Int64 lowerValue = integerValueRange.lowerValue;
                    Int64 upperValue = integerValueRange.upperValue;
                    string textKey = GetAbstractValueTTextKey(abstractValue);
                    integerProcessDataItem.AddAllowedValueRange(lowerValue, upperValue, textKey);
                }
                else if (type == typeof(IntegerValueT))
                {
                    Int64 value = ((IntegerValueT)abstractValue).value;
                    string textKey = GetAbstractValueTTextKey(abstractValue);
                    integerProcessDataItem.AddAllowedValue(value, textKey);
                }
                else if (type == typeof(StdDataItemRefTSingleValue))
                {
                    // The text value is converted with the invariant culture and wrapped in
                    // InstantiatorException on failure.
                    String stringValue = ((StdDataItemRefTSingleValue)abstractValue).value;
                    Int64 value;
                    try
                    {
                        value = Convert.ToInt64(stringValue, CultureInfo.InvariantCulture);
                    }
                    catch (Exception e)
                    {
                        throw new InstantiatorException(abstractValue, e);
                    }

                    string textKey = GetAbstractValueTTextKey(abstractValue);
                    integerProcessDataItem.AddAllowedValue(value, textKey);
                }
                else if (type == typeof(StdDataItemRefTValueRange))
                {
                    StdDataItemRefTValueRange stdDataItemRefTValueRange = (StdDataItemRefTValueRange)abstractValue;
                    String stringLowerValue = stdDataItemRefTValueRange.lowerValue;
                    String stringUpperValue = stdDataItemRefTValueRange.upperValue;
                    Int64 lowerValue;
                    Int64 upperValue;
                    try
                    {
                        lowerValue = Convert.ToInt64(stringLowerValue, CultureInfo.InvariantCulture);
                        upperValue = Convert.ToInt64(stringUpperValue, CultureInfo.InvariantCulture);
                    }
                    catch (Exception e)
                    {
                        // A failure in either bound stops the whole call with the failing entry
                        // attached; earlier entries stay added.
                        throw new InstantiatorException(abstractValue, e);
                    }

                    string textKey = GetAbstractValueTTextKey(abstractValue);
                    integerProcessDataItem.AddAllowedValueRange(lowerValue, upperValue, textKey);
                }
            }
        }

        /// <summary>
        /// Sets Integer value constraints.
        /// </summary>
        /// <param name="abstractValueArray">The <see cref="AbstractValueT"/> array to use as the input for constraint setting.</param>
        /// <param name="integerRecordItem">The <see cref="DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter.IntegerRecordItem"/> to set allowed values and allowed value ranges on.</param>
        public static void SetIntegerRecordItemValueConstraints(AbstractValueT[] abstractValueArray, IntegerRecordItem integerRecordItem)
        {
            // A null record item throws; a null array adds nothing.
            if (integerRecordItem == null)
            {
                throw new ArgumentNullException("integerRecordItem");
            }

            if (abstractValueArray != null)
            {
                foreach (AbstractValueT abstractValue in abstractValueArray)
                {
                    // The same four entry types are handled as for integer array elements, in
                    // array order.
                    System.Type type = abstractValue.GetType();
                    if (type == typeof(IntegerValueRangeT))
                    {
                        IntegerValueRangeT integerValueRange = (IntegerValueRangeT)abstractValue;
                        Int64 lowerValue = integerValueRange.lowerValue;
                        Int64 upperValue = integerValueRange.upperValue;
                        string textKey = GetAbstractValueTTextKey(abstractValue);
                        integerRecordItem.AddAllowedValueRange(lowerValue, upperValue, textKey);
                    }
                    else if (type == typeof(IntegerValueT))
                    {
                        Int64 value = ((IntegerValueT)abstractValue).value;
                        string textKey = GetAbstractValueTTextKey(abstractValue);
                        integerRecordItem.AddAllowedValue(value, textKey);
                    }
                    else if (type == typeof(StdDataItemRefTSingleValue))
                    {
                        // Text single values are converted to Int64 before they become allowed
                        // values.
                        String stringValue = ((StdDataItemRefTSingleValue)abstractValue).value;
                        Int64 value;
                        try
                        {
                            value = Convert.ToInt64(stringValue, CultureInfo.InvariantCulture);
                        }
                        catch (Exception e)
                        {
                            throw new InstantiatorException(abstractValue, e);
                        }

                        string textKey = GetAbstractValueTTextKey(abstractValue);
                        integerRecordItem.AddAllowedValue(value, textKey);
                    }
                    else if (type == typeof(StdDataItemRefTValueRange))
                    {
                        StdDataItemRefTValueRange stdDataItemRefTValueRange = (StdDataItemRefTValueRange)abstractValue;
                        String stringLowerValue = stdDataItemRefTValueRange.lowerValue;
                        String stringUpperValue = stdDataItemRefTValueRange.upperValue;
                        Int64 lowerValue;
                        Int64 upperValue;
                        try
                        {
                            // Both bounds are converted inside one try, so either bad bound
                            // reports this entry.
                            lowerValue = Convert.ToInt64(stringLowerValue, CultureInfo.InvariantCulture);
                            upperValue = Convert.ToInt64(stringUpperValue, CultureInfo.InvariantCulture);
                        }
                        catch (Exception e)
                        {
                            throw new InstantiatorException(abstractValue, e);
                        }

                        string textKey = GetAbstractValueTTextKey(abstractValue);
                        integerRecordItem.AddAllowedValueRange(lowerValue, upperValue, textKey);
                    }
                }
            }
        }

        /// <summary>
        /// Sets Integer value constraints.
        /// </summary>
        /// <param name="abstractValueArray">The <see cref="AbstractValueT"/> array to use as the input for constraint setting.</param>
        /// <param name="integerVariable">The <see cref="DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter.IntegerVariable"/> to set allowed values and allowed value ranges on.</param>
        public static void SetIntegerVariableValueConstraints(AbstractValueT[] abstractValueArray, IntegerVariable integerVariable)
        {
            // A null variable throws; a null array adds nothing.
            if (integerVariable == null)
            {
                throw new ArgumentNullException("integerVariable");
            }

            if (abstractValueArray != null)
            {
                foreach (AbstractValueT abstractValue in abstractValueArray)
                {
                    System.Type type = abstractValue.GetType();
                    // Typed ranges and single values are added directly; StdDataItemRefT entries
                    // are parsed first.
                    if (type == typeof(IntegerValueRangeT))
                    {
                        IntegerValueRangeT integerValueRange = (IntegerValueRangeT)abstractValue;
                        Int64 lowerValue = integerValueRange.lowerValue;
                        Int64 upperValue = integerValueRange.upperValue;
                        string textKey = GetAbstractValueTTextKey(abstractValue);
                        integerVariable.AddAllowedValueRange(lowerValue, upperValue, textKey);
                    }
                    else if(type == typeof(IntegerValueT))
                    {
                        Int64 value = ((IntegerValueT)abstractValue).value;
                        string textKey = GetAbstractValueTTextKey(abstractValue);
                        integerVariable.AddAllowedValue(value, textKey);
                    }
                    else if(type == typeof(StdDataItemRefTSingleValue))
                    {
                        // The referenced value text must be a valid Int64; otherwise the entry is
                        // reported in an InstantiatorException.
                        String stringValue = ((StdDataItemRefTSingleValue)abstractValue).value;
                        Int64 value;
                        try
                        {
                            value = Convert.ToInt64(stringValue, CultureInfo.InvariantCulture);
                        }
                        catch (Exception e)
                        {
                            throw new InstantiatorException(abstractValue, e);
                        }

                        string textKey = GetAbstractValueTTextKey(abstractValue);
                        integerVariable.AddAllowedValue(value, textKey);
                    }
                    else if (type == typeof(StdDataItemRefTValueRange))
                    {
                        StdDataItemRefTValueRange stdDataItemRefTValueRange = (StdDataItemRefTValueRange)abstractValue;
                        String stringLowerValue = stdDataItemRefTValueRange.lowerValue;
                        String stringUpperValue = stdDataItemRefTValueRange.upperValue;
                        Int64 lowerValue;
                        Int64 upperValue;
                        try
                        {
                            // Example: a StdDataItemRefT range with "0" and "100" adds the allowed
                            // range 0 to 100 with the entry's label key.
                            lowerValue = Convert.ToInt64(stringLowerValue, CultureInfo.InvariantCulture);
                            upperValue = Convert.ToInt64(stringUpperValue, CultureInfo.InvariantCulture);
                        }
                        catch (Exception e)
                        {
                            throw new InstantiatorException(abstractValue, e);
                        }

                        string textKey = GetAbstractValueTTextKey(abstractValue);
                        integerVariable.AddAllowedValueRange(lowerValue, upperValue, textKey);
                    }
                }
            }
        }

        /// <summary>
        /// Sets Single value constraints.
        /// </summary>
        /// <param name="abstractValueArray">The <see cref="AbstractValueT"/> array to use as the input for constraint setting.</param>
        /// <param name="floatArrayElement">The <see cref="DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter.FloatArrayElement"/> to set allowed values and allowed value ranges on.</param>
        public static void SetSingleArrayElementValueConstraints(AbstractValueT[] abstractValueArray, FloatArrayElement floatArrayElement)
        {
            // A null target throws; a null array adds nothing.
            if (floatArrayElement == null)
            {
                throw new ArgumentNullException("floatArrayElement");
            }

            if (abstractValueArray != null)
            {
                foreach (AbstractValueT abstractValue in abstractValueArray)
                {
                    System.Type type = abstractValue.GetType();
                    // Float entries follow the integer pattern with Single values: typed ranges
                    // and values first, then text entries that need parsing.
                    if (type == typeof(Float32ValueRangeT))
                    {
                        Float32ValueRangeT floatValueRange = (Float32ValueRangeT)abstractValue;
                        Single lowerValue = floatValueRange.lowerValue;
                        Single upperValue = floatValueRange.upperValue;
                        string textKey = GetAbstractValueTTextKey(abstractValue);
                        floatArrayElement.AddAllowedValueRange(lowerValue, upperValue, textKey);
                    }
                    else if (type == typeof(Float32ValueT))
                    {
                        Single value = ((Float32ValueT)abstractValue).value;
                        string textKey = GetAbstractValueTTextKey(abstractValue);
                        floatArrayElement.AddAllowedValue(value, textKey);
                    }
                    else if (type == typeof(StdDataItemRefTSingleValue))
                    {
                        String stringValue = ((StdDataItemRefTSingleValue)abstractValue).value;
                        Single value;
                        try
                        {
                            // The invariant culture makes "." the decimal separator, so "0.5" is
                            // read as one half on any machine.
                            value = Convert.ToSingle(stringValue, CultureInfo.InvariantCulture);
                        }
                        catch (Exception e)
                        {
                            throw new InstantiatorException(abstractValue, e);
                        }
                        string textKey = GetAbstractValueTTextKey(abstractValue);
                        floatArrayElement.AddAllowedValue(value, textKey);
                    }
                    else if (type == typeof(StdDataItemRefTValueRange))
                    {
                        StdDataItemRefTValueRange stdDataItemRefTValueRange = (StdDataItemRefTValueRange)abstractValue;
                        String stringLowerValue = stdDataItemRefTValueRange.lowerValue;
                        String stringUpperValue = stdDataItemRefTValueRange.upperValue;
                        Single lowerValue;
                        Single upperValue;
                        try
                        {
                            // Both float bounds must convert before the range is added; a failure
                            // in either one throws with this entry attached.
                            lowerValue = Convert.ToSingle(stringLowerValue, CultureInfo.InvariantCulture);
                            upperValue = Convert.ToSingle(stringUpperValue, CultureInfo.InvariantCulture);
                        }
                        catch (Exception e)
                        {
                            throw new InstantiatorException(abstractValue, e);
                        }

                        string textKey = GetAbstractValueTTextKey(abstractValue);
                        floatArrayElement.AddAllowedValueRange(lowerValue, upperValue, textKey);
                    }
                }
            }
        }

        /// <summary>
        /// Sets Single value constraints.
        /// </summary>
        /// <param name="abstractValueArray">The <see cref="AbstractValueT"/> array to use as the input for constraint setting.</param>
        /// <param name="floatProcessDataItem">The <see cref="DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter.FloatProcessDataItem"/> to set allowed values and allowed value ranges on.</param>
        public static void SetSingleProcessDataItemValueConstraints(AbstractValueT[] abstractValueArray, FloatProcessDataItem floatProcessDataItem)
        {
            // A null target throws; a null array adds nothing.
            if (floatProcessDataItem == null)
            {
                throw new ArgumentNullException("floatProcessDataItem");
            }

            if (abstractValueArray != null)
            {
                foreach (AbstractValueT abstractValue in abstractValueArray)
                {
                    System.Type type = abstractValue.GetType();
                    // The same four entry types as the other float setters are handled; any other
                    // type is skipped.
                    if (type == typeof(Float32ValueRangeT))
                    {
                        Float32ValueRangeT floatValueRange = (Float32ValueRangeT)abstractValue;
                        Single lowerValue = floatValueRange.lowerValue;
                        Single upperValue = floatValueRange.upperValue;
                        string textKey = GetAbstractValueTTextKey(abstractValue);
                        floatProcessDataItem.AddAllowedValueRange(lowerValue, upperValue, textKey);
                    }
                    else if (type == typeof(Float32ValueT))
                    {
                        Single value = ((Float32ValueT)abstractValue).value;
                        string textKey = GetAbstractValueTTextKey(abstractValue);
                        floatProcessDataItem.AddAllowedValue(value, textKey);
                    }
                    else if (type == typeof(StdDataItemRefTSingleValue))
                    {
                        String stringValue = ((StdDataItemRefTSingleValue)abstractValue).value;
                        Single value;
                        try
                        {
                            // Conversion failures are wrapped with the offending entry so the
                            // faulty constraint can be identified.
                            value = Convert.ToSingle(stringValue, CultureInfo.InvariantCulture);
                        }
                        catch (Exception e)
                        {
                            throw new InstantiatorException(abstractValue, e);
                        }
                        string textKey = GetAbstractValueTTextKey(abstractValue);
                        floatProcessDataItem.AddAllowedValue(value, textKey);
                    }
                    else if (type == typeof(StdDataItemRefTValueRange))
                    {
                        StdDataItemRefTValueRange stdDataItemRefTValueRange = (StdDataItemRefTValueRange)abstractValue;
                        String stringLowerValue = stdDataItemRefTValueRange.lowerValue;
                        String stringUpperValue = stdDataItemRefTValueRange.upperValue;
                        Single lowerValue;
                        Single upperValue;
                        try
                        {
                            // Both bounds are read in one try block, so either failure rejects the
                            // whole entry.
                            lowerValue = Convert.ToSingle(stringLowerValue, CultureInfo.InvariantCulture);
                            upperValue = Convert.ToSingle(stringUpperValue, CultureInfo.InvariantCulture);
                        }
                        catch (Exception e)
                        {
                            throw new InstantiatorException(abstractValue, e);
                        }

                        string textKey = GetAbstractValueTTextKey(abstractValue);
                        floatProcessDataItem.AddAllowedValueRange(lowerValue, upperValue, textKey);
                    }
                }
            }
        }

        /// <summary>
        /// Sets Single value constraints.
        /// </summary>
        /// <param name="abstractValueArray">The <see cref="AbstractValueT"/> array to use as the input for constraint setting.</param>
        /// <param name="floatRecordItem">The <see cref="DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter.FloatRecordItem"/> to set allowed values and allowed value ranges on.</param>
        public static void SetSingleRecordItemValueConstraints(AbstractValueT[] abstractValueArray, FloatRecordItem floatRecordItem)
        {
            // A null record item throws; a null array adds nothing.
            if (floatRecordItem == null)
            {
                throw new ArgumentNullException("floatRecordItem");
            }

            if (abstractValueArray != null)
            {
                foreach (AbstractValueT abstractValue in abstractValueArray)
                {
                    System.Type type = abstractValue.GetType();
                    // Entries are dispatched on exact type and added in array order.
                    if (type == typeof(Float32ValueRangeT))
                    {
                        Float32ValueRangeT floatValueRange = (Float32ValueRangeT)abstractValue;
                        Single lowerValue = floatValueRange.lowerValue;
                        Single upperValue = floatValueRange.upperValue;
                        string textKey = GetAbstractValueTTextKey(abstractValue);
                        floatRecordItem.AddAllowedValueRange(lowerValue, upperValue, textKey);
                    }
                    else if (type == typeof(Float32ValueT))
                    {
                        Single value = ((Float32ValueT)abstractValue).value;
                        string textKey = GetAbstractValueTTextKey(abstractValue);
                        floatRecordItem.AddAllowedValue(value, textKey);
                    }
                    else if (type == typeof(StdDataItemRefTSingleValue))
                    {
                        String stringValue = ((StdDataItemRefTSingleValue)abstractValue).value;
                        Single value;
                        try
                        {
                            // Text single values are converted with the invariant culture before
                            // being added.
                            value = Convert.ToSingle(stringValue, CultureInfo.InvariantCulture);
                        }
                        catch (Exception e)
                        {
                            throw new InstantiatorException(abstractValue, e);
                        }

                        string textKey = GetAbstractValueTTextKey(abstractValue);
                        floatRecordItem.AddAllowedValue(value, textKey);
                    }
                    else if (type == typeof(StdDataItemRefTValueRange))
                    {
                        StdDataItemRefTValueRange stdDataItemRefTValueRange = (StdDataItemRefTValueRange)abstractValue;
                        String stringLowerValue = stdDataItemRefTValueRange.lowerValue;
                        String stringUpperValue = stdDataItemRefTValueRange.upperValue;
                        Single lowerValue;
                        Single upperValue;
                        try
                        {
                            // A bad bound on either side throws with the entry attached;
                            // constraints added earlier in the loop remain.
                            lowerValue = Convert.ToSingle(stringLowerValue, CultureInfo.InvariantCulture);
                            upperValue = Convert.ToSingle(stringUpperValue, CultureInfo.InvariantCulture);
                        }
                        catch (Exception e)
                        {
                            throw new InstantiatorException(abstractValue, e);
                        }

                        string textKey = GetAbstractValueTTextKey(abstractValue);
                        floatRecordItem.AddAllowedValueRange(lowerValue, upperValue, textKey);
                    }
                }
            }
        }

        /// <summary>
        /// Sets Single value constraints.
        /// </summary>
        /// <param name="abstractValueArray">The <see cref="AbstractValueT"/> array to use as the input for constraint setting.</param>
        /// <param name="floatVariable">The <see cref="DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter.FloatVariable"/> to set allowed values and allowed value ranges on.</param>
        public static void SetSingleVariableValueConstraints(AbstractValueT[] abstractValueArray, FloatVariable floatVariable)
        {
            // A null variable throws; a null array adds nothing.
            if (floatVariable == null)
            {
                throw new ArgumentNullException("floatVariable");
            }

            if (abstractValueArray != null)
            {
                foreach (AbstractValueT abstractValue in abstractValueArray)
                {
                    System.Type type = abstractValue.GetType();
                    // Float variables take the same four entry kinds as the other float setters.
                    if (type == typeof(Float32ValueRangeT))
                    {
                        Float32ValueRangeT floatValueRange = (Float32ValueRangeT)abstractValue;
                        Single lowerValue = floatValueRange.lowerValue;
                        Single upperValue = floatValueRange.upperValue;
                        string textKey = GetAbstractValueTTextKey(abstractValue);
                        floatVariable.AddAllowedValueRange(lowerValue, upperValue, textKey);
                    }
                    else if (type == typeof(Float32ValueT))
                    {
                        Single value = ((Float32ValueT)abstractValue).value;
                        string textKey = GetAbstractValueTTextKey(abstractValue);
                        floatVariable.AddAllowedValue(value, textKey);
                    }
                    else if (type == typeof(StdDataItemRefTSingleValue))
                    {
                        String stringValue = ((StdDataItemRefTSingleValue)abstractValue).value;
                        Single value;
                        try
                        {
                            // Example: a StdDataItemRefT single value "2.5" adds 2.5 as an allowed
                            // value with the entry's label key.
                            value = Convert.ToSingle(stringValue, CultureInfo.InvariantCulture);
                        }
                        catch (Exception e)
                        {
                            throw new InstantiatorException(abstractValue, e);
                        }

                        string textKey = GetAbstractValueTTextKey(abstractValue);
                        floatVariable.AddAllowedValue(value, textKey);
                    }
                    else if (type == typeof(StdDataItemRefTValueRange))
                    {
                        StdDataItemRefTValueRange stdDataItemRefTValueRange = (StdDataItemRefTValueRange)abstractValue;
                        String stringLowerValue = stdDataItemRefTValueRange.lowerValue;
                        String stringUpperValue = stdDataItemRefTValueRange.upperValue;
                        Single lowerValue;
                        Single upperValue;
                        try
                        {
                            // Both bounds convert in one step; a failure throws
                            // InstantiatorException for this entry.
                            lowerValue = Convert.ToSingle(stringLowerValue, CultureInfo.InvariantCulture);
                            upperValue = Convert.ToSingle(stringUpperValue, CultureInfo.InvariantCulture);
                        }
                        catch (Exception e)
                        {
                            throw new InstantiatorException(abstractValue, e);
                        }

                        string textKey = GetAbstractValueTTextKey(abstractValue);
                        floatVariable.AddAllowedValueRange(lowerValue, upperValue, textKey);
                    }
                }
            }
        }

        /// <summary>
        /// Sets UInteger value constraints.
        /// </summary>
        /// <param name="abstractValueArray">The <see cref="AbstractValueT"/> array to use as the input for constraint setting.</param>
        /// <param name="uintegerArrayElement">The <see cref="DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter.UIntegerArrayElement"/> to set allowed values and allowed value ranges on.</param>
        public static void SetUIntegerArrayElementValueConstraints(AbstractValueT[] abstractValueArray, UIntegerArrayElement uintegerArrayElement)
        {
            // A null target throws; a null array adds nothing.
            if (uintegerArrayElement == null)
            {
                throw new ArgumentNullException("uintegerArrayElement");
            }

            if (abstractValueArray != null)
            {
                foreach (AbstractValueT abstractValue in abstractValueArray)
                {
                    System.Type type = abstractValue.GetType();
                    // Unsigned entries follow the same four-way dispatch, with UInt64 values.
                    if (type == typeof(UIntegerValueRangeT))
                    {
                        UIntegerValueRangeT uintegerValueRange = (UIntegerValueRangeT)abstractValue;
                        UInt64 lowerValue = uintegerValueRange.lowerValue;
                        UInt64 upperValue = uintegerValueRange.upperValue;
                        string textKey = GetAbstractValueTTextKey(abstractValue);
                        uintegerArrayElement.AddAllowedValueRange(lowerValue, upperValue, textKey);
                    }
                    else if (type == typeof(UIntegerValueT))
                    {
                        UInt64 value = ((UIntegerValueT)abstractValue).value;
                        string textKey = GetAbstractValueTTextKey(abstractValue);
                        uintegerArrayElement.AddAllowedValue(value, textKey);
                    }
                    else if (type == typeof(StdDataItemRefTSingleValue))
                    {
                        String stringValue = ((StdDataItemRefTSingleValue)abstractValue).value;
                        UInt64 value;
                        try
                        {
                            // Negative text such as "-1" cannot be a UInt64, so the conversion
                            // fails and is reported as an InstantiatorException for this entry.
                            value = Convert.ToUInt64(stringValue, CultureInfo.InvariantCulture);
                        }
                        catch (Exception e)
                        {
                            throw new InstantiatorException(abstractValue, e);
                        }

                        string textKey = GetAbstractValueTTextKey(abstractValue);
                        uintegerArrayElement.AddAllowedValue(value, textKey);
                    }
                    else if (type == typeof(StdDataItemRefTValueRange))
                    {
                        StdDataItemRefTValueRange stdDataItemRefTValueRange = (StdDataItemRefTValueRange)abstractValue;
                        String stringLowerValue = stdDataItemRefTValueRange.lowerValue;
                        String stringUpperValue = stdDataItemRefTValueRange.upperValue;
                        UInt64 lowerValue;
                        UInt64 upperValue;
                        try
                        {
                            // Both unsigned bounds must convert before the range is added.
                            lowerValue = Convert.ToUInt64(stringLowerValue, CultureInfo.InvariantCulture);
                            upperValue = Convert.ToUInt64(stringUpperValue, CultureInfo.InvariantCulture);
                        }
                        catch (Exception e)
                        {
                            throw new InstantiatorException(abstractValue, e);
                        }

                        string textKey = GetAbstractValueTTextKey(abstractValue);
                        uintegerArrayElement.AddAllowedValueRange(lowerValue, upperValue, textKey);
                    }
                }
            }
        }

        /// <summary>
        /// Sets UInteger value constraints.
        /// </summary>
        /// <param name="abstractValueArray">The <see cref="AbstractValueT"/> array to use as the input for constraint setting.</param>
        /// <param name="uIntegerProcessDataItem">The <see cref="DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter.UIntegerProcessDataItem"/> to set allowed values and allowed value ranges on.</param>
        public static void SetUIntegerProcessDataItemValueConstraints(AbstractValueT[] abstractValueArray, UIntegerProcessDataItem uIntegerProcessDataItem)
        {
            // A null target throws; a null array adds nothing.
            if (uIntegerProcessDataItem == null)
            {
                throw new ArgumentNullException("uIntegerProcessDataItem");
            }

            if (abstractValueArray != null)
            {
                // Entries are processed in array order.
                foreach (AbstractValueT abstractValue in abstractValueArray)
                {
                    System.Type type = abstractValue.GetType();
                    // Only UIntegerValueRangeT and UIntegerValueT entries add constraints in this
                    // method; entries of any other type, including StdDataItemRefT single values
                    // and ranges, are skipped.
                    if (type == typeof(UIntegerValueRangeT))
                    {
                        UIntegerValueRangeT uintegerValueRange = (UIntegerValueRangeT)abstractValue;
                        UInt64 lowerValue = uintegerValueRange.lowerValue;
                        UInt64 upperValue = uintegerValueRange.upperValue;
                        string textKey = GetAbstractValueTTextKey(abstractValue);
                        uIntegerProcessDataItem.AddAllowedValueRange(lowerValue, upperValue, textKey);
                    }
                    else if (type == typeof(UIntegerValueT))
                    {
                        // Typed single values are added directly with their label key; no text
                        // parsing takes place in this method.
                        UInt64 value = ((UIntegerValueT)abstractValue).value;
                        string textKey = GetAbstractValueTTextKey(abstractValue);
                        uIntegerProcessDataItem.AddAllowedValue(value, textKey);
                    }
                }
            }
        }

        /// <summary>
        /// Sets UInteger value constraints.
        /// </summary>
        /// <param name="abstractValueArray">The <see cref="AbstractValueT"/> array to use as the input for constraint setting.</param>
        /// <param name="uintegerRecordItem">The <see cref="DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter.UIntegerRecordItem"/> to set allowed values and allowed value ranges on.</param>
        public static void SetUIntegerRecordItemValueConstraints(AbstractValueT[] abstractValueArray, UIntegerRecordItem uintegerRecordItem)
        {
            // A null record item throws; a null array adds nothing.
            if (uintegerRecordItem == null)
            {
                throw new ArgumentNullException("uintegerRecordItem");
            }

            if (abstractValueArray != null)
            {
                foreach (AbstractValueT abstractValue in abstractValueArray)
                {
                    System.Type type = abstractValue.GetType();
                    // Unlike the process-data variant, record items also accept StdDataItemRefT
                    // text entries.
                    if (type == typeof(UIntegerValueRangeT))
                    {
                        UIntegerValueRangeT uintegerValueRange = (UIntegerValueRangeT)abstractValue;
                        UInt64 lowerValue = uintegerValueRange.lowerValue;
                        UInt64 upperValue = uintegerValueRange.upperValue;
                        string textKey = GetAbstractValueTTextKey(abstractValue);
                        uintegerRecordItem.AddAllowedValueRange(lowerValue, upperValue, textKey);
                    }
                    else if (type == typeof(UIntegerValueT))
                    {
                        UInt64 value = ((UIntegerValueT)abstractValue).value;
                        string textKey = GetAbstractValueTTextKey(abstractValue);
                        uintegerRecordItem.AddAllowedValue(value, textKey);
                    }
                    else if (type == typeof(StdDataItemRefTSingleValue))
                    {
                        String stringValue = ((StdDataItemRefTSingleValue)abstractValue).value;
                        UInt64 value;
                        try
                        {
                            // Text is converted with the invariant culture; negative or malformed
                            // values throw InstantiatorException with this entry.
                            value = Convert.ToUInt64(stringValue, CultureInfo.InvariantCulture);
                        }
                        catch (Exception e)
                        {
                            throw new InstantiatorException(abstractValue, e);
                        }

                        string textKey = GetAbstractValueTTextKey(abstractValue);
                        uintegerRecordItem.AddAllowedValue(value, textKey);
                    }
                    else if (type == typeof(StdDataItemRefTValueRange))
                    {
                        StdDataItemRefTValueRange stdDataItemRefTValueRange = (StdDataItemRefTValueRange)abstractValue;
                        String stringLowerValue = stdDataItemRefTValueRange.lowerValue;
                        String stringUpperValue = stdDataItemRefTValueRange.upperValue;
                        UInt64 lowerValue;
                        UInt64 upperValue;
                        try
                        {
                            // Both bounds convert in one try, so either bad bound reports this
                            // entry.
                            lowerValue = Convert.ToUInt64(stringLowerValue, CultureInfo.InvariantCulture);
                            upperValue = Convert.ToUInt64(stringUpperValue, CultureInfo.InvariantCulture);
                        }
                        catch (Exception e)
                        {
                            throw new InstantiatorException(abstractValue, e);
                        }

                        string textKey = GetAbstractValueTTextKey(abstractValue);
                        uintegerRecordItem.AddAllowedValueRange(lowerValue, upperValue, textKey);
                    }
                }
            }
        }

        /// <summary>
        /// Sets UInteger value constraints.
        /// </summary>
        /// <param name="abstractValueArray">The <see cref="AbstractValueT"/> array to use as the input for constraint setting.</param>
        /// <param name="uintegerVariable">The <see cref="DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter.UIntegerVariable"/> to set allowed values and allowed value ranges on.</param>
        public static void SetUIntegerVariableValueConstraints(AbstractValueT[] abstractValueArray, UIntegerVariable uintegerVariable)
        {
            // A null variable throws; a null array adds nothing.
            if (uintegerVariable == null)
            {
                throw new ArgumentNullException("uintegerVariable");
            }

            if (abstractValueArray != null)
            {
                foreach (AbstractValueT abstractValue in abstractValueArray)
                {
                    System.Type type = abstractValue.GetType();
                    // The same four entry kinds as for unsigned record items are handled here.
                    if (type == typeof(UIntegerValueRangeT))
                    {
                        UIntegerValueRangeT uintegerValueRange = (UIntegerValueRangeT)abstractValue;
                        UInt64 lowerValue = uintegerValueRange.lowerValue;
                        UInt64 upperValue = uintegerValueRange.upperValue;
                        string textKey = GetAbstractValueTTextKey(abstractValue);
                        uintegerVariable.AddAllowedValueRange(lowerValue, upperValue, textKey);
                    }
                    else if (type == typeof(UIntegerValueT))
                    {
                        UInt64 value = ((UIntegerValueT)abstractValue).value;
                        string textKey = GetAbstractValueTTextKey(abstractValue);
                        uintegerVariable.AddAllowedValue(value, textKey);
                    }
                    else if (type == typeof(StdDataItemRefTSingleValue))
                    {
                        String stringValue = ((StdDataItemRefTSingleValue)abstractValue).value;
                        UInt64 value;
                        try
                        {
                            // Example: a StdDataItemRefT single value "7" adds 7 as an allowed
                            // value with its label key.
                            value = Convert.ToUInt64(stringValue, CultureInfo.InvariantCulture);
                        }
                        catch (Exception e)
                        {
                            throw new InstantiatorException(abstractValue, e);
                        }

                        string textKey = GetAbstractValueTTextKey(abstractValue);
                        uintegerVariable.AddAllowedValue(value, textKey);
                    }
                    else if (type == typeof(StdDataItemRefTValueRange))
                    {
                        StdDataItemRefTValueRange stdDataItemRefTValueRange = (StdDataItemRefTValueRange)abstractValue;
                        String stringLowerValue = stdDataItemRefTValueRange.lowerValue;
                        String stringUpperValue = stdDataItemRefTValueRange.upperValue;
                        UInt64 lowerValue;
                        UInt64 upperValue;
                        try
                        {
                            // Both bounds are converted together; constraints from earlier entries
                            // remain if this one fails.
                            lowerValue = Convert.ToUInt64(stringLowerValue, CultureInfo.InvariantCulture);
                            upperValue = Convert.ToUInt64(stringUpperValue, CultureInfo.InvariantCulture);
                        }
                        catch (Exception e)
                        {
                            throw new InstantiatorException(abstractValue, e);
                        }

                        string textKey = GetAbstractValueTTextKey(abstractValue);
                        uintegerVariable.AddAllowedValueRange(lowerValue, upperValue, textKey);
                    }
                }
            }
        }

        /// <summary>
        /// Set the Transformer to the Presenter if Offset and Gradient attributes or attributes with value are specified in the XML file, and if a
        /// decimal NumberSystem was chosen.
        /// <see cref="VariableT"/>
        /// </summary>
        /// <param name="uiVariableRefT"></param>
        /// <param name="presenter"></param>
        public static void TrySetTransformer(ProcessDataInfoT uiVariableRefT, BasicComponents.BasicDeviceModel.Presentation.NumericPresenter presenter)
        {
            // Both arguments are required; each null one throws before the presenter is changed.
            if (uiVariableRefT == null)
            {
                throw new ArgumentNullException("uiVariableRefT");
            }

            if (presenter == null)
            {
                throw new ArgumentNullException("presenter");
            }

            // Nothing happens unless the process data info specifies a gradient, an offset, or
            // both.
            if (uiVariableRefT.gradientSpecified || uiVariableRefT.offsetSpecified)
            {
                // A transformer is set only for a decimal number system; with Bin or Hex the
                // presenter is left unchanged even if gradient or offset are given.
                if (BasicComponents.BasicDeviceModel.Presentation.NumberSystemHelper.IsAnyDecimal(presenter.NumberSystem))
                {
                    // Plain Dec is switched to DecINF before the transformer is attached; the Dec0
                    // to Dec9 settings are kept.
                    if (presenter.NumberSystem == BasicComponents.BasicDeviceModel.Presentation.NumberSystem.Dec)
                    {
                        presenter.NumberSystem = BasicComponents.BasicDeviceModel.Presentation.NumberSystem.DecINF;
                    }

                    // A new transformer is created on each call and replaces any transformer the
                    // presenter already had.
                    BasicComponents.BasicDeviceModel.Presentation.LinearTransformer transformer = new BasicComponents.BasicDeviceModel.Presentation.LinearTransformer();

                    // The specified gradient becomes the scaling factor as given, with no
                    // conversion.
                    if (uiVariableRefT.gradientSpecified)
                    {
                        transformer.ScalingFactor = uiVariableRefT.gradient;
                    }
                    else
                    {
                        // With only an offset specified, a scaling factor of 1 is set so the
                        // offset is the only change.
                        transformer.ScalingFactor = 1;
                    }

                    // Without a specified offset, the Offset property keeps the value the
                    // LinearTransformer starts with.
                    if (uiVariableRefT.offsetSpecified)
                    {
                        transformer.Offset = uiVariableRefT.offset;
                    }

                    // Example: gradient 0.1 and offset 5 on a Dec presenter switch it to DecINF
                    // and attach a transformer with ScalingFactor 0.1 and Offset 5.
                    presenter.ValueTransformer = transformer;
                }
            }
        }

        #endregion

    }
}
