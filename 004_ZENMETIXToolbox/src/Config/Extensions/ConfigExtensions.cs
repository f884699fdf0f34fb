/*
 * Reflection helpers that find properties and fields marked with ConfigAttribute and match them to
 * configuration keys through the attribute's KeyName. The single-key lookups return the first
 * member whose attribute key matches. The collection methods map every attribute key to a wrapper
 * object, and each wrapper has ParseAttributes called before it is returned. Properties are
 * searched among the type's public properties, and fields among its non-public instance fields.
 * ConfigReaderWriter and XmlConfigReaderWriter use these lookups to decide which keys they read
 * and write.
 */
using ConfigImport.Attributes;
using System.Collections.Generic;
using System.Reflection;

namespace ZENMETIX.Toolbox.Config.Extensions
{
    public static class ConfigExtensions
    {
        /// <summary>
        /// Keys are compared with ordinal string equality, so the match is case-sensitive;
        /// attributes from base declarations are included, and null is returned when no key
        /// matches.
        /// </summary>
        public static ConfigAttribute GetConfigAttribute(this PropertyInfo info, string attributeKey)
        {
            var objCa = info.GetCustomAttributes(typeof(ConfigAttribute), true) as ConfigAttribute[];
            if (objCa != null && objCa.Length > 0)
            {
                foreach (var configAttribute in objCa)
                {
                    if (configAttribute.KeyName == attributeKey)
                    {
                        return configAttribute;
                    }
                }
            }

            return null;
        }

        public static List<ConfigAttribute> GetConfigAttributes(this PropertyInfo propertyInfo)
        {
            // A null result from the cast gives an empty list, so callers can enumerate without
            // checking for null.
            var objCa = propertyInfo.GetCustomAttributes(typeof(ConfigAttribute), true) as ConfigAttribute[];
            if (objCa == null) return new List<ConfigAttribute>();
            return new List<ConfigAttribute>(objCa);
        }

        /// <summary>
        /// Searches public properties only; if several properties carry the same key, the first one
        /// reflection returns wins, and reflection does not guarantee that order. Returns null when
        /// no key matches, which callers treat as an unknown key.
        /// </summary>
        public static PropertyInfoObject GetConfigPropInfo(this object obj, string attributeKey)
        {
            PropertyInfo[] properties = obj.GetType().GetProperties();
            for (int j = 0; j < properties.Length; j++)
            {
                PropertyInfo info = properties[j];
                ConfigAttribute[] objCa = info.GetCustomAttributes(typeof(ConfigAttribute), true) as ConfigAttribute[];
                if (objCa != null && objCa.Length > 0)
                {
                    foreach (var configAttribute in objCa)
                    {
                        if (configAttribute.KeyName == attributeKey)
                        {
                            var pio = new PropertyInfoObject
                            {
                                PropertyInfo = info
                            };
                            pio.ParseAttributes();
                            return pio;
                        }
                    }
                }
            }

            return null;
        }

        public static SortedList<string, PropertyInfoObject> GetConfigElements(this object obj)
        {
            var objType = obj.GetType();
            var dictionary = new SortedList<string, PropertyInfoObject>();

            var properties = objType.GetProperties();
            for (int j = 0; j < properties.Length; j++)
            {
                var info = properties[j];
                var objCa = info.GetCustomAttributes(typeof(ConfigAttribute), true) as ConfigAttribute[];
                if (objCa != null && objCa.Length > 0)
                {
                    // A property with several attributes appears once for each KeyName, each time
                    // with its own wrapper; when two properties share a key, the one processed
                    // later replaces the earlier one. The SortedList fixes the order in which
                    // callers iterate the keys.
                    foreach (var configAttribute in objCa)
                    {
                        var pio = new PropertyInfoObject
                        {
                            PropertyInfo = info
                        };
                        pio.ParseAttributes();
                        dictionary[configAttribute.KeyName] = pio;
                    }
                }
            }

            return dictionary;
        }

        public static SortedList<string, FieldInfoObject> GetConfigElemsFromFields(this object obj)
        {
            var objType = obj.GetType();
            var dictionary = new SortedList<string, FieldInfoObject>();

            // Only non-public instance fields are scanned, so public or static fields that carry
            // the attribute are not found.
            var fields = objType.GetFields(BindingFlags.NonPublic | BindingFlags.Instance);
            for (int j = 0; j < fields.Length; j++)
            {
                var info = fields[j];
                var objCa = info.GetCustomAttributes(typeof(ConfigAttribute), true) as ConfigAttribute[];
                if (objCa != null && objCa.Length > 0)
                {
                    foreach (var configAttribute in objCa)
                    {
                        var pio = new FieldInfoObject
                        {
                            FieldInfo = info
                        };
                        pio.ParseAttributes();
                        dictionary[configAttribute.KeyName] = pio;
                    }
                }
            }

            return dictionary;
        }

        /// <summary>
        /// Same matching as GetConfigPropInfo, applied to the non-public instance fields.
        /// </summary>
        public static FieldInfoObject GetConfigFieldInfo(this object obj, string attributeKey)
        {
            FieldInfo[] fields = obj.GetType().GetFields(BindingFlags.NonPublic | BindingFlags.Instance);
            for (int j = 0; j < fields.Length; j++)
            {
                FieldInfo info = fields[j];
                ConfigAttribute[] objCa = info.GetCustomAttributes(typeof(ConfigAttribute), true) as ConfigAttribute[];
                if (objCa != null && objCa.Length > 0)
                {
                    foreach (var configAttribute in objCa)
                    {
                        if (configAttribute.KeyName == attributeKey)
                        {
                            var pio = new FieldInfoObject
                            {
                                FieldInfo = info
                            };
                            pio.ParseAttributes();
                            return pio;
                        }
                    }
                }
            }

            return null;
        }
    }
}
