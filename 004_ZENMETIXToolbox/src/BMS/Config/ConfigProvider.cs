/*
 * Loads a settings object of type T from a file in a server's config directory, and builds a
 * FileSystemWatcher that reports changes to such a file. The file name always comes from the
 * ConfigFileNameAttribute on T, and the directory from BmsInfoProvider for the chosen server type.
 * Overloads without a server type use Bms4. Both server-type watcher overloads end in the overload
 * that takes a base path, and DataProvider reuses that overload with the data directory.
 */
using System;
using System.IO;
using ConfigImport;
using ConfigImport.Attributes;
using ZENMETIX.Toolbox.Config;
using ZENMETIX.Toolbox.Data.Conversion;
using ZENMETIX.Toolbox.Data.Extensions;

namespace ZENMETIX.Toolbox.BMS.Config
{
    public static class ConfigProvider
    {
        public static T GetConfig<T>() where T : new()
        {
            return GetConfig<T>(ServerRegistrySettings.BmsServerType.Bms4);
        }

        /// <summary>
        /// T's constructor runs before Load, so any property that Load leaves untouched keeps its
        /// constructor value.
        /// </summary>
        public static T GetConfig<T>(ServerRegistrySettings.BmsServerType bmsServerType) where T : new()
        {
            var instance = new T();

            var bmsInfo = new BmsInfoProvider(bmsServerType);
            var configPath = bmsInfo.GetConfigFilesDirectory();

            var fileAttr = typeof(T).GetAttribute<ConfigFileNameAttribute>();
            // The attribute is checked before any file is opened, so a type without it fails with
            // InvalidOperationException naming the type.
            if (null == fileAttr)
                throw new InvalidOperationException("Unable to retrieve config. Attribute [ConfigFileNameAttribute] is missing on type [" + typeof(T).FullName + "].");

            var configuration = new ConfigReaderWriter(Path.Combine(configPath, fileAttr.FileName));
            configuration.Load(instance, true, true);

            return instance;
        }

        public static FileSystemWatcher GetConfigFileWatcher<T>(Action onConfigChanged, ServerRegistrySettings.BmsServerType bmsServerType) where T : new()
        {
            var bmsInfo = new BmsInfoProvider(bmsServerType);
            var configPath = bmsInfo.GetConfigFilesDirectory();
            return GetConfigFileWatcher<T>(configPath, onConfigChanged);
        }

        public static FileSystemWatcher GetConfigFileWatcher<T>(Action onConfigChanged) where T : new()
        {
            return GetConfigFileWatcher<T>(onConfigChanged, ServerRegistrySettings.BmsServerType.Bms4);
        }

        /// <summary>
        /// Only the named file in basePath is watched. Changed, Created, Deleted and Renamed all
        /// call the same parameterless callback, so the caller cannot tell which event happened and
        /// should reload in every case. The caller owns the returned watcher and must dispose it to
        /// stop the callbacks.
        /// </summary>
        public static FileSystemWatcher GetConfigFileWatcher<T>(string basePath, Action onConfigChanged) where T : new()
        {
            var fileAttr = typeof(T).GetAttribute<ConfigFileNameAttribute>();

            // Cannot find config file attr
            if (null == fileAttr)
                throw new InvalidOperationException("Unable to retrieve config. Attribute [ConfigFileNameAttribute] is missing on type [" + typeof(T).FullName + "].");

            var watcher = new FileSystemWatcher(basePath, fileAttr.FileName);
            watcher.NotifyFilter = (NotifyFilters.FileName | NotifyFilters.LastWrite | NotifyFilters.CreationTime);
            FileSystemEventHandler handler = (sender, args) => onConfigChanged();
            RenamedEventHandler renameHandler = (sender, args) => onConfigChanged();

            watcher.Changed += handler;
            watcher.Created += handler;
            watcher.Deleted += handler;
            watcher.Renamed += renameHandler;

            // Events are enabled only after every handler is attached, so none is raised before it
            // has a handler.
            watcher.EnableRaisingEvents = true;

            return watcher;
        }
    }
}
