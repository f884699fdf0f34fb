using System;

namespace ConfigImport.Attributes {
    public class ConfigLineAttribute : Attribute {
        /// <summary>
        /// Usefull to find all properties containing a line class
        /// </summary>
        public ConfigLineAttribute() {
        }
    }
}
