/*
 * Lists an enum's values or names, and parses a name into an enum value.
 */
using ZENMETIX.Toolbox.Base.Delegates;
using ZENMETIX.Toolbox.Data.Extensions.NonGeneric;
using System;
using System.Collections.Generic;
using System.Security.Permissions;

namespace ZENMETIX.Toolbox.Data.Extensions
{
    public static class EnumExtensions
    {
        public static IEnumerable<T> EnumValues<T>()
        {
            var ret = new List<T>();
            NonGeneric.EnumerablesExtensions.ForEach_Safe<T>(Enum.GetValues(typeof(T)), ret.Add);

            return ret;
        }

        public static IEnumerable<string> EnumNames<T>()
        {
            var ret = new List<string>();
            ret.AddRange(Enum.GetNames(typeof(T)));

            return ret;
        }

        public static T ToEnum<T>(this string self)
        {
            // Enum.Parse is case-sensitive and also accepts numeric strings. It throws
            // ArgumentException for an unknown name or when T is not an enum.
            return ( T )Enum.Parse(typeof(T), self);
        }
    }
}
