using System;

namespace ConfigImport.Attributes {
    public class ConfigCsvAttribute : Attribute {
        public ConfigCsvAttribute(UInt16 index, UInt16 count = 0) {
            this.Index = index;
        }
        public UInt16 Index { get; protected set; }
    }
}
