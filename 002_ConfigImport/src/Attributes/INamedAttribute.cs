using System;

namespace ConfigImport.Attributes {
    /// <summary>
    /// Value tags are common Attribute classes to reduce error risk due to (upper/lover) case letters
    /// </summary>
    public interface INamedAttribute {
        /// <summary>
        /// The key name used in files or the like to identify this value
        /// </summary>
        string KeyName { get; }
    }
}
