using System;

namespace ConfigImport.Attributes {
    public class ConfigFileNameAttribute : Attribute {
        /// <summary>
        /// Is filled on init with the owner type file name attribute.
        /// </summary>
        public string FileName { get; }
        public ConfigFileNameAttribute(string key) {
            FileName = key;
        }
        /// <summary>
        /// Helper function to get the custum type attribute value if exists
        /// </summary>
        /// <param name="type"></param>
        /// <param name="configAtt"></param>
        /// <returns></returns>
        public static bool IsConfigFile(Type type, out ConfigFileNameAttribute configAtt) {
            var Attribs = type.GetCustomAttributes(typeof(ConfigFileNameAttribute), true);
            if (Attribs.Length == 0) {
                configAtt = null;
                return false;
            }
            configAtt = Attribs[0] as ConfigFileNameAttribute;
            return true;
        }
        /// <summary>
        /// Helper fubnction to get the filename for a type
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public static string GetConfigFileName(Type type) {
            ConfigFileNameAttribute configAtt;
            if (IsConfigFile(type, out configAtt)) {
                return configAtt.FileName;
            }
            return null;
        }
    }
}
