/*
 * An attribute that records a field index, which Index exposes after construction.
 */
using System;

namespace ConfigImport.Attributes {
    public class ConfigCsvAttribute : Attribute {
        public ConfigCsvAttribute(UInt16 fieldIndex, UInt16 parseMask = 0) {
            this.Index = fieldIndex;
        }
        public UInt16 Index { get; protected set; }
    }
}
