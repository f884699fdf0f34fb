/*
 * Merges imported configuration records into existing ones. Records are matched by the properties
 * marked with KeyAttribute; on a match, the ImportUpdate-marked properties are overwritten on the
 * existing record in place, and unmatched records are returned as new. Records whose ConfigBase
 * state is Comment are matched by their comment text instead. ImportExpress builds lookup
 * dictionaries once, while Import compares every pair by reflection.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Reflection;
using ConfigImport;
using ConfigImport.Attributes;


namespace ZENMETIX.Toolbox.Config {
    /// <summary>
    /// Importfunktion für das Generieren/Aktualisieren der Datenbank
    /// </summary>
    public static class DataImporter {
        /// <summary>
        /// Methode zum Vereinfachten Import
        /// </summary>
        public static IList<T> ImportExpress<T>(IList<T> existing, IList<T> importConfig, Type objectType) {
            // Verwendung wenn irgendwelchen nicht datenbank basierten schlüssel in den daten hinterlegt sind (comments)
            IList<PropertyInfo> keyList = GetPropertiesWithAttribute<KeyAttribute>(objectType);
            // Existing records are indexed by the joined key string; for duplicate keys only the
            // first record is kept and receives later updates.
            var existingDic = new Dictionary<string, T>();
            var existingCommentDic = new Dictionary<string, T>();

            foreach (var importConfigObject in existing) {
                var configBase = importConfigObject as ConfigBase;
                if (configBase != null && configBase.State == ConfigState.Comment) {
                    if (!existingCommentDic.ContainsKey(configBase.Comment)) {
                        existingCommentDic.Add(configBase.Comment, importConfigObject);
                    }

                } else {
                    string key = GetKeyString(importConfigObject, keyList);
                    if (!existingDic.ContainsKey(key)) {
                        existingDic.Add(key, importConfigObject);
                    }
                }
            }
            var importedRecords = new List<T>();
            foreach (var importConfigObject in importConfig) {
                var configBase = importConfigObject as ConfigBase;
                // An imported comment is only ever added, never merged: it is dropped when an
                // existing comment has the same text.
                if (configBase != null && configBase.State == ConfigState.Comment) {
                    if (!existingCommentDic.ContainsKey(configBase.Comment)) {
                        importedRecords.Add(importConfigObject);
                    }
                } else {
                    // Example: key properties Id = 5 and Name = "A" give "5;A;". An existing
                    // record with the same string gets its update properties overwritten, and the
                    // imported one is not returned.
                    string key = GetKeyString(importConfigObject, keyList);
                    if (existingDic.ContainsKey(key)) {
                        SetImportValues(existingDic[key], importConfigObject);
                    } else {
                        importedRecords.Add(importConfigObject);
                    }
                }
            }
            // Only new records are returned; matched existing records were changed in place and
            // are not in this list.
            return importedRecords;
        }

        /// <summary>
        /// Importiert die Daten nach bestimmten Regeln
        /// </summary>
        public static IList<T> Import<T>(IList<T> existing, IList<T> importConfig) {
            // Each imported item scans the whole existing list, so the cost grows with the product
            // of both counts; the first matching existing record wins.
            IList<T> importedRecords = new List<T>();
            foreach (T item in importConfig) {
                bool imported = false;
                foreach (T compItem in existing) {
                    var existingConfigBase = compItem as ConfigBase;
                    // An existing comment record only matches an imported comment with equal text,
                    // which then counts as imported without copying values; every other item skips
                    // it.
                    if (existingConfigBase != null && existingConfigBase.State == ConfigState.Comment) {
                        var importConfigBase = item as ConfigBase;
                        if (importConfigBase == null || importConfigBase.State != ConfigState.Comment || !importConfigBase.Comment.Equals(existingConfigBase.Comment)) {
                            continue;
                        }
                        imported = true;
                        break;
                    }
                    // Non-comment existing records are matched by key properties, even against an
                    // imported comment record.
                    if (CompareEquals(item, compItem)) {
                        SetImportValues(compItem, item);
                        imported = true;
                        break;
                    }
                }

                if (!imported) {
                    importedRecords.Add(item);
                }
            }
            return importedRecords;
        }

        /// <summary>
        /// Ermittelt aus allen properties die den Tag key haben den verglichenen Key-String
        /// </summary>
        private static string GetKeyString<T>(T value, IList<PropertyInfo> keys) {
            // Each key value is formatted and followed by a semicolon, and a null value becomes an
            // empty segment. An empty key list yields an empty string, so all such records share
            // one key.
            string retVal = "";
            foreach (var key in keys) {
                retVal += string.Format("{0};", key.GetValue(value, null));
            }
            return retVal;
        }

        /// <summary>
        /// Überschreibt die Werte mit Import Information
        /// </summary>
        private static void SetImportValues(Object existing, Object import) {
            // The properties are taken from the existing record's runtime type and read from the
            // imported record, so the imported record must be of that type or a derived one.
            IList<PropertyInfo> updateList = GetPropertiesWithAttribute<ImportUpdateAttribute>(existing.GetType());
            foreach (var updateProperty in updateList) {
                object val = updateProperty.GetValue(import, null);
                updateProperty.SetValue(existing, val, null);
            }
        }

        /// <summary>
        /// Gibt alle Properties zurück die ein bestimmtest Attribut tragen
        /// </summary>
        private static IList<PropertyInfo> GetPropertiesWithAttribute<T>(Type type) {
            IList<PropertyInfo> rList = new List<PropertyInfo>();
            foreach (PropertyInfo p in type.GetProperties()) {
                if (p.GetCustomAttributes(typeof(T), true).Length != 0) {
                    rList.Add(p);
                }
            }
            return rList;
        }

        /// <summary>
        /// Vergleicht die KeyObjects auf evtl. vorhandene Übereinstimmung
        /// </summary>
        private static bool CompareEquals(object import, Object existing) {
            // Key properties are read from each object's own type, so import and existing may
            // differ in type as long as their key counts agree.
            IList<PropertyInfo> importKeys = GetPropertiesWithAttribute<KeyAttribute>(import.GetType());

            if (importKeys.Count == 0) {
                return false;
            }
            IList<PropertyInfo> existingKeys = GetPropertiesWithAttribute<KeyAttribute>(existing.GetType());
            if (existingKeys.Count == 0) {
                return false;
            }
            if (existingKeys.Count != importKeys.Count) {
                return false;
            }
            var allSucceeded = true;
            // Keys are paired by position; a pair whose names differ is skipped and does not count
            // against the match.
            for (int i = 0; i < existingKeys.Count; i++) {
                PropertyInfo existProp = existingKeys[i];
                PropertyInfo importProp = importKeys[i];

                //suche übereinstimmendes Paar
                if (existProp.Name != importProp.Name) {
                    continue;
                }
                var existVal = existProp.GetValue(existing, null);
                var importVal = importProp.GetValue(import, null);

                // Two null values count as equal, while a null existing value against a non-null
                // import value is a mismatch.
                if (existVal == null && importVal == null) {
                    continue;
                }

                if (existVal == null) {
                    allSucceeded = false;
                    break;
                }
                // Equals is called on the existing value, so boxed values of different types, such
                // as int 5 and long 5, do not match. Example: Id 5 against 5 passes, Name "A"
                // against "B" returns false.
                if (!existVal.Equals(importVal)) {
                    allSucceeded = false;
                    break;
                }
            }
            return allSucceeded;
        }
    }
}
