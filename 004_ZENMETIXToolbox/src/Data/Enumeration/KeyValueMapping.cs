/*
 * Base for two-way lookup tables: a subclass supplies one key-to-value and one value-to-key
 * dictionary, and GetValue and GetKey read them with a fallback instead of throwing. The two
 * dictionaries are separate, so keeping them consistent is the subclass's job. GetValue consults
 * only KeyValueMappings, and GetKey consults only ValueKeyMappings.
 */
using System.Collections.Generic;

// ReSharper disable once CheckNamespace
namespace ZENMETIX.Toolbox.Data.Enumeration {
    /// <summary>
    /// Helper class that allows to map key value pairs
    /// </summary>
    /// <typeparam name="TKey">key data type that should be used for mapping</typeparam>
    /// <typeparam name="TValue">value data type that should be used for the backend mapping</typeparam>
    public abstract class KeyValueMapping<TKey, TValue> {
        /// <summary>
        /// returns a dictionary of key to value mappings
        /// </summary>
        public abstract Dictionary<TKey, TValue> KeyValueMappings { get; }
        /// <summary>
        /// returns a dictionary of value to key mappings
        /// </summary>
        public abstract Dictionary<TValue, TKey> ValueKeyMappings { get; }

        /// <summary>
        /// get the value or return a default value - no exception
        /// </summary>
        /// <param name="key">key for which the value should be returned</param>
        /// <param name="defaultValue">default value to be returned in case the value is not found</param>
        /// <returns>TValue correlating to the key - defaultValue otherwise</returns>
        public TValue GetValue(TKey key, TValue defaultValue) {
            // The null test keeps a null key away from the dictionary lookup, which rejects null
            // keys. For a value-type TKey the comparison is always false.
            if (key == null) {
                return defaultValue;
            }

            // The abstract property is read twice, once for ContainsKey and once for the indexer,
            // so an implementation that builds a new dictionary on every read does that work
            // twice.
            return KeyValueMappings.ContainsKey(key) ? KeyValueMappings[key] : defaultValue;
        }

        /// <summary>
        /// get the key or return a default key if not found
        /// </summary>
        /// <param name="value">value for which the key should be returned</param>
        /// <param name="defaultKey">default key to be returned in case the key is not found</param>
        /// <returns>TKey correlating to the value - defaultKey otherwise</returns>
        public TKey GetKey(TValue value, TKey defaultKey) {
            if (value == null) {
                return defaultKey;
            }

            // As in GetValue, the reverse property is read twice, and a value missing from
            // ValueKeyMappings yields defaultKey even if KeyValueMappings contains it.
            return ValueKeyMappings.ContainsKey(value) ? ValueKeyMappings[value] : defaultKey;
        }
    }
}
