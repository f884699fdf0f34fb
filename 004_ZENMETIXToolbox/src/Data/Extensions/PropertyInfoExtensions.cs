/*
 * Reads custom attributes of type T from properties and types, including inherited ones because
 * the inherit flag is true. All public methods funnel into the private GetAttributes, which casts
 * each attribute to T. The single-attribute forms take the first one and give null when there is
 * none.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace ZENMETIX.Toolbox.Data.Extensions
{
    public static class PropertyInfoExtensions
    {
        public static T GetAttribute<T>(this PropertyInfo propertyInfo) where T : class
        {
            return GetAttributes<T>(propertyInfo.GetCustomAttributes(typeof(T), true)).FirstOrDefault();
        }

        public static T GetAttribute<T>(this Type type) where T : class
        {
            return GetAttributes<T>(type.GetCustomAttributes(typeof(T), true)).FirstOrDefault();
        }



        public static IEnumerable<T> GetAttributes<T>(this PropertyInfo propertyInfo) where T : class
        {
            return GetAttributes<T>(propertyInfo.GetCustomAttributes(typeof(T), true));
        }

        public static IEnumerable<T> GetAttributes<T>(this Type type) where T : class
        {
            return GetAttributes<T>(type.GetCustomAttributes(typeof(T), true));
        }

        private static IEnumerable<T> GetAttributes<T>(object[] attributes) where T : class
        {
            if (attributes.Any())
            {
                // Select is lazy, so the casts run only when the caller enumerates the result.
                return attributes.Select(a => a as T);
            }
            else
            {
                return new List<T>();
            }
        }

    }

}
