/*
 * Reads DescriptionAttribute texts from enum members by reflection and maps such texts back to
 * enum values. GetEnumDescription and GetEnumMembersDescription go from members to texts.
 * TryParseDescription and ParseDescription walk the same public fields in reverse and return the
 * first member whose description equals the given text. Members without a DescriptionAttribute
 * cannot be reached by the reverse lookups and are left out of the member list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;

namespace ZENMETIX.Toolbox.Data.Enumeration {
    /// <summary>
    /// Enumeration helper functions
    /// </summary>
    public static class EnumHelper {
        /// <summary>
        /// determines the description value of an enum member
        /// </summary>
        /// <param name="enumValue">enum value for which the description should be te determined</param>
        /// <returns>Description of the enum defined by the Description attribute</returns>
        /// <remarks>if no description is found the value is returned as is</remarks>
        public static string GetEnumDescription(Enum enumValue) {
            // The field is looked up by the name ToString produces. For a combined flags value or
            // an undefined number, that text is no field name, so the text itself is returned.
            string str = enumValue.ToString();
            var objs = enumValue.GetType().GetField(str)?.GetCustomAttributes(typeof(DescriptionAttribute), false);
            // Only the first DescriptionAttribute is used, and inherited attributes are not
            // searched.
            if (objs?.Length > 0) {
                return ((DescriptionAttribute) objs[0]).Description;
            }

            return str;
        }

        /// <summary>
        /// determines all enum members and their corresponding description attributes 
        /// </summary>
        /// <param name="enumType">enum type for which the members should be determined</param>
        /// <returns>List of strings containing the description of the enum elements</returns>
        public static List<string> GetEnumMembersDescription(Type enumType) {
            var retValue = new List<string>();

            // A non-enum type gives an empty list instead of an exception.
            if (!enumType.IsEnum) {
                return retValue;
            }

            // GetFields also returns the enum's instance field that holds the underlying value.
            // That field carries no DescriptionAttribute and is passed over like any undescribed
            // member, so the list can be shorter than the member count and its positions do not
            // line up with enum values.
            var enumFields = enumType.GetFields();
            foreach (var enumField in enumFields) {
                var objs = enumField.GetCustomAttributes(typeof(DescriptionAttribute), false);
                if (objs.Length > 0) {
                    var enumAttrib = (DescriptionAttribute)objs[0];
                    retValue.Add(enumAttrib.Description);
                }
            }

            return retValue;
        }

        /// <summary>
        /// parses a given description to its value
        /// </summary>
        /// <typeparam name="TEnum">enum type to be parsed</typeparam>
        /// <param name="value">description value</param>
        /// <param name="ignoreCase">should case be considered during the comparision</param>
        /// <param name="result">parsed enum value</param>
        /// <returns>true if the value could be parsed false otherwise</returns>
        public static bool TryParseDescription<TEnum>(string value, bool ignoreCase, out TEnum result) {
            var enumType = typeof(TEnum);
            if (!enumType.IsEnum) {
                result = default(TEnum);
                return false;
            }

            var enumFields = enumType.GetFields();
            foreach (var enumField in enumFields) {
                var objs = enumField.GetCustomAttributes(typeof(DescriptionAttribute), false);
                foreach (var obj in objs) {
                    var enumAttrib = (DescriptionAttribute)obj;
                    var exprStr = enumAttrib.Description;
                    // The exact invariant comparison is tried first; the case-insensitive
                    // comparison only counts when ignoreCase is true. Example: a description
                    // "Open" and the value "open" match only with ignoreCase set.
                    if (!exprStr.Equals(value, StringComparison.InvariantCulture) &&
                        !(ignoreCase && exprStr.Equals(value, StringComparison.InvariantCultureIgnoreCase))) continue;
                    // GetValue(null) reads the static member field as a boxed enum, and the cast
                    // unboxes it to TEnum. Fields are scanned in the order GetFields returns them,
                    // and the first match wins when two members share a description.
                    result = (TEnum)enumField.GetValue(null);
                    return true;
                }
            }

            result = default(TEnum);
            return false;
        }

        /// <summary>
        /// parses the description and return the value
        /// </summary>
        /// <param name="value">description value</param>
        /// <param name="ignoreCase">should case be considered during the comparision</param>
        /// <param name="enumType">enum type to be parsed</param>
        /// <returns>enum definition corresponding to the description</returns>
        public static object ParseDescription(string value, bool ignoreCase, Type enumType) {
            // Unlike TryParseDescription, this returns null both for a non-enum type and for text
            // that matches no description, so callers cannot tell the two cases apart. A null
            // enumType throws NullReferenceException.
            if (!enumType.IsEnum) {
                return null;
            }

            var enumFields = enumType.GetFields();
            foreach (var enumField in enumFields) {
                var objs = enumField.GetCustomAttributes(typeof(DescriptionAttribute), false);
                foreach (var obj in objs) {
                    var enumAttrib = (DescriptionAttribute)obj;
                    var exprStr = enumAttrib.Description;
                    if (!exprStr.Equals(value, StringComparison.InvariantCulture) &&
                        !(ignoreCase && exprStr.Equals(value, StringComparison.InvariantCultureIgnoreCase))) continue;
                    // The result is the boxed enum value, which callers cast to the concrete enum
                    // type.
                    return enumField.GetValue(null);
                }
            }

            return null;
        }
    }
}
