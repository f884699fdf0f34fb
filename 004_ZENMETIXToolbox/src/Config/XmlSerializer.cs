/*
 * Generic static helper that writes an object of type T to an XML file and reads it back with the
 * framework XmlSerializer.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using ZENMETIX.Toolbox.Data.Extensions;
using ZENMETIX.Toolbox.Exceptions;

namespace ZENMETIX.Toolbox.Config {
    /// <summary>
    /// Benutzt für die Serialization von KLassen von und nach XML
    /// </summary>
    public static class XmlSerializer<T> where T : class {
        /// <summary>
        /// Speichert die aktuelle Config
        /// </summary>
        public static void Serialize(T obj, string filePath) {
            if (obj == null) {
                throw new ArgumentNullException(nameof(obj));
            }
            if (filePath.IsNullOrEmpty()) {
                throw new StringNullOrEmptyException(nameof(filePath));
            }
            var serializer = new XmlSerializer(typeof(T));
            // StreamWriter creates the file or overwrites an existing one; the writer is disposed
            // even if serialization throws.
            using (var writer = new StreamWriter(filePath)) {
                serializer.Serialize(writer, obj);
            }
        }

        /// <summary>
        /// Liest eine Konfiguration ein wenn noch nicht vorhanden
        /// </summary>
        public static T Deserialize(string filePath) {
            if (filePath.IsNullOrEmpty()) {
                throw new StringNullOrEmptyException(nameof(filePath));
            }
            var serializer = new XmlSerializer(typeof(T));
            // DTD processing is prohibited and no resolver is set, so a file containing a DTD is
            // rejected with an exception instead of having its entities expanded.
            var settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null };
            using (var reader = new StreamReader(filePath))
            using (var xmlReader = XmlReader.Create(reader, settings)) {
                // The as cast returns null rather than throwing if the result is not a T.
                return serializer.Deserialize(xmlReader) as T;
            }
        }
    }
}
