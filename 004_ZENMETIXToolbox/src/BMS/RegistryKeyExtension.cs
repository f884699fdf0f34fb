/*
 * Extension methods on RegistryKey that find the first existing subkey among candidates and read
 * typed values. A full path is split into key path and value name. A missing subkey yields
 * default(T) instead of throwing.
 */
using System;
using System.Linq;
using Microsoft.Win32;

using ZENMETIX.Toolbox.Data.Conversion;

namespace ZENMETIX.Toolbox.BMS
{
    public static class RegistryKeyExtension
    {
        #region Public Methods

        /// <summary>
        /// Candidates are tried in order and the first one found wins. The result is null if none
        /// exists.
        /// </summary>
        public static String GetFirstExistingSubKey(this RegistryKey self, params String[] args)
        {
            return args.FirstOrDefault(key => self.ExistsSubKey(key));
        }

        public static Boolean ExistsSubKey(this RegistryKey self, String key)
        {
            using (var subKey = self.OpenSubKey(key))
            {
                return subKey != null;
            }
        }

        /// <summary>
        /// Splits at the last backslash. For example, @"A\B\Val" reads value "Val" from key @"A\B".
        /// A path without a backslash throws.
        /// </summary>
        public static T Read<T>(this RegistryKey self, String fullKey)
        {
            // Find sub key
            int pos = fullKey.LastIndexOf("\\", StringComparison.Ordinal);
            if (pos < 0)
                throw new Exception("Registry.Helper->Read cannot find value in registry path: " + fullKey);

            String path = fullKey.Substring(0, pos);
            String valName = fullKey.Substring(pos + 1);

            return Read<T>(self, path, valName);
        }

        public static T Read<T>(this RegistryKey self, String pathName, String valName)
        {
            // One trailing backslash is trimmed before the key is opened.
            if (pathName.EndsWith(@"\"))
                pathName = pathName.Substring(0, pathName.Length - 1);

            using (var subKey = self.OpenSubKey(pathName))
            {
                return subKey == null
                    ? default(T)
                    : subKey.GetValue(valName, default(T)).ConvertTo<T>();
            }
        }
        #endregion
    }
}
