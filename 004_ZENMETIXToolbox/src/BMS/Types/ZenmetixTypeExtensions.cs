/*
 * Maps a CLR type to a property data-type enum value by exact type equality. Any type that matches
 * nothing falls back to STRING.
 */
using System;
using System.Collections.Generic;
using ZENMETIX.Toolbox.BMS.Items;

namespace ZENMETIX.Toolbox.BMS.Types
{
    public static class ZenmetixTypeExtensions
    {
        public static ZenmetixPropertiesDefinition.EnumPropertyType GetEnumPropertyType(this Type self)
        {
            if (self == typeof(bool)) return ZenmetixPropertiesDefinition.EnumPropertyType.ZENMETIX_PROP_DT_BOOL;
            if (self == typeof(byte)) return ZenmetixPropertiesDefinition.EnumPropertyType.ZENMETIX_PROP_DT_BYTE;
            // SByte, Int16, UInt16 and Int32 all map to INTEGER. int is Int32, so it is listed
            // twice.
            if (self == typeof(SByte) || self == typeof(Int32) || self == typeof(UInt16) || self == typeof(Int16) ||
                self == typeof(int)) return ZenmetixPropertiesDefinition.EnumPropertyType.ZENMETIX_PROP_DT_INTEGER;
            // Equality is exact, so nullable types such as int?, enums, UInt64, List<Int32> and
            // derived types all fall through to STRING.
            if (self == typeof(Int64)) return ZenmetixPropertiesDefinition.EnumPropertyType.ZENMETIX_PROP_DT_WID;
            if (self == typeof(UInt32)) return ZenmetixPropertiesDefinition.EnumPropertyType.ZENMETIX_PROP_DT_COLOR;
            if (self == typeof(float) || self == typeof(double)) return ZenmetixPropertiesDefinition.EnumPropertyType.ZENMETIX_PROP_DT_NUMBER;
            if (self == typeof(List<Int64>)) return ZenmetixPropertiesDefinition.EnumPropertyType.ZENMETIX_PROP_DT_LIST_XLINK;
            if (self == typeof(Dictionary<string, string>)) return ZenmetixPropertiesDefinition.EnumPropertyType.ZENMETIX_PROP_DT_XDICTIONARY;
            if (self == typeof(DateTime)) return ZenmetixPropertiesDefinition.EnumPropertyType.ZENMETIX_PROP_DT_DATE;
            return ZenmetixPropertiesDefinition.EnumPropertyType.ZENMETIX_PROP_DT_STRING;
        }
    }
}
