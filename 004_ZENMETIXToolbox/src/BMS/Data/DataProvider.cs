/*
 * Reads CSV data files from a server's data directory into lists of row objects, and builds
 * watchers for those files. Each row class names its file with ConfigFileName, maps columns by
 * index with ConfigCsv, and marks key columns with [Key]. Overloads without a server type use
 * Bms4. The watcher reuses ConfigProvider's base-path overload, pointed at the data directory
 * instead of the config directory.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.IO;
using ConfigImport;
using ConfigImport.Attributes;
using log4net;
using ZENMETIX.Toolbox.BMS.Config;
using ZENMETIX.Toolbox.Config;
using ZENMETIX.Toolbox.Data.Conversion;
using ZENMETIX.Toolbox.Data.Extensions;

namespace ZENMETIX.Toolbox.BMS.Data
{
    public class DataProvider
    {
        public static IList<T> GetData<T>(Boolean enabledOnly, Boolean validOnly) where T : new()
        {
            return GetData<T>(enabledOnly, validOnly, ServerRegistrySettings.BmsServerType.Bms4);
        }

        /// <summary>
        /// Every call builds a new list and has ConfigReaderWriterCsv fill it. enabledOnly and
        /// validOnly are passed straight to Load, and Load decides which rows they exclude.
        /// </summary>
        public static IList<T> GetData<T>(Boolean enabledOnly, Boolean validOnly, ServerRegistrySettings.BmsServerType bmsServerType) where T : new()
        {
            // Create list instance
            var data = new List<T>();

            // Determinte data path
            var bmsInfo = new BmsInfoProvider(bmsServerType);
            var dataPath = bmsInfo.GetDataFilesDirectory();

            // Get filename from config file attribute
            var fileAttr = typeof(T).GetAttribute<ConfigFileNameAttribute>();

            // Check result
            if (null == fileAttr)
                throw new InvalidOperationException("Unable to retrieve config. Attribute [ConfigFileNameAttribute] is missing on type [" + typeof(T).FullName + "].");

            // Load data into instance type
            var configuration = new ConfigReaderWriterCsv(Path.Combine(dataPath, fileAttr.FileName));
            configuration.Load(null, data, false, true, validOnly, enabledOnly);

            // Return data
            return data;
        }

        public static FileSystemWatcher GetDataFileWatcher<T>(Action onConfigChanged) where T : new()
        {
            return GetDataFileWatcher<T>(onConfigChanged, ServerRegistrySettings.BmsServerType.Bms4);
        }

        /// <summary>
        /// The attribute check happens inside ConfigProvider, so a row type without ConfigFileName
        /// throws InvalidOperationException from there.
        /// </summary>
        public static FileSystemWatcher GetDataFileWatcher<T>(Action onConfigChanged, ServerRegistrySettings.BmsServerType bmsServerType) where T : new()
        {
            var bmsInfo = new BmsInfoProvider(bmsServerType);
            var dataPath = bmsInfo.GetDataFilesDirectory();

            return ConfigProvider.GetConfigFileWatcher<T>(dataPath, onConfigChanged);
        }
    }

    /// <summary>
    /// Three columns in order. Both Name and Path are marked [Key].
    /// </summary>
    [ConfigFileName("zenmetixAliases.40.dat")]
    public class Aliases : ConfigBase
    {
        [ConfigCsv(0, 0)]
        public string ItemId { get; set; }

        [ConfigCsv(1, 0)]
        [Key]
        public string Name { get; set; }

        [ConfigCsv(2, 0)]
        [Key]
        public string Path { get; set; }
    }

    [ConfigFileName("zenmetixVirtualItems.40.dat")]
    public class VirtualItems : ConfigBase
    {
        [ConfigCsv(0, 0)]
        public string Name { get; set; }

        [ConfigCsv(1, 0)]
        [Key]
        public string Path { get; set; }

        [ConfigCsv(2, 0)]
        public string Description { get; set; }

        /// <summary>
        /// Column 3 is converted between text and a Type through Converter. The setter casts the
        /// result, so a non-Type result throws InvalidCastException.
        /// </summary>
        [ConfigCsv(3, 0)]
        public string DataTypeBms
        {
            get { return Converter.TypeToString(DataType); }
            set { DataType = (Type)Converter.StringToType(value, typeof(DataType)); }
        }

        public Type DataType { get; set; }

        [ConfigCsv(4, 0)]
        public string AccessRights { get; set; }

        [ConfigCsv(5, 0)]
        public string PersistentBms
        {
            // Three states: null reads as "", true as "T" and false as "F". In the setter, an
            // empty or null column becomes null, so a missing value survives a read and write
            // unchanged.
            get
            {
                if (!Persistent.HasValue)
                    return "";
                return Persistent.Value ? "T" : "F";
            }
            set { Persistent = !String.IsNullOrEmpty(value) ? value.ToBoolOrNull() : null; }
        }

        public bool? Persistent { get; set; }

        [ConfigCsv(6, 0)]
        public string SynchronizeBms
        {
            // Same three-state mapping as PersistentBms.
            get
            {
                if (!Synchronize.HasValue)
                    return "";
                return Synchronize.Value ? "T" : "F";
            }
            set { Synchronize = !String.IsNullOrEmpty(value) ? value.ToBoolOrNull() : null; }
        }

        public bool? Synchronize { get; set; }

        [ConfigCsv(7, 0)]
        public string LinkItemId { get; set; }

        [ConfigCsv(8, 0)]
        public string OnReceiveLuaFunction { get; set; }

        [ConfigCsv(9, 0)]
        public string OnSendLuaFunction { get; set; }

        [ConfigCsv(10, 0)]
        public string OnSetLuaFunction { get; set; }
    }

    /// <summary>
    /// Two columns, with only DestinationItemId marked [Key].
    /// </summary>
    [ConfigFileName("zenmetixVLinks.40.dat")]
    public class Vlinks : ConfigBase
    {
        [ConfigCsv(0, 0)]
        public string SourceItemId { get; set; }

        [ConfigCsv(1, 0)]
        [Key]
        public string DestinationItemId { get; set; }
    }
}
