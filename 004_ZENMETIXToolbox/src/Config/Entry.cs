using System;

namespace ZENMETIX.Toolbox.Config
{
    /// <summary>
    /// Class for storing an name value entry
    /// </summary>
    /// <typeparam name="T"></typeparam>
    [Serializable]
    public class Entry<T>
    {
        /// <summary>
        /// The key object. This is not an string.
        /// </summary>
        public object Key { get; set; }

        /// <summary>
        /// The value
        /// </summary>
        public T Value { get; set; }

        /// <summary>
        /// Parameterless constructor for serialization
        /// </summary>
        public Entry() { }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="key">The key</param>
        /// <param name="value">The value</param>
        public Entry(object key, T value)
        {
            Key = key;
            Value = value;
        }
    }
}
