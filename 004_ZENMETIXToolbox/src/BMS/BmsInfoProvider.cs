using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ZENMETIX.Toolbox.Data.Extensions;

namespace ZENMETIX.Toolbox.BMS
{
    /// <summary>
    /// Directories of an installed BMS server, as its registry keys name them
    /// </summary>
    public class BmsInfoProvider
    {
        #region Public and Private Definitions

        private static readonly string[] WorkspaceDirectories = { "ConfigFiles", "DataFiles", "EventFiles", "ScriptFiles", "ProjectFiles" };

        private readonly ServerRegistrySettings mSettings__;

        #endregion

        #region Construction

        public BmsInfoProvider(ServerRegistrySettings.BmsServerType serverType)
        {
            mSettings__ = ServerRegistrySettings.Create(serverType);
        }

        #endregion

        #region Public Funtions

        /// <summary>
        /// The config files of the current workspace, null if the server is not installed
        /// </summary>
        public String GetConfigFilesDirectory()
        {
            return GetDirectory(ServerRegistrySettings.BmsDirectory.ConfigFiles);
        }

        /// <summary>
        /// The data files of the current workspace, null if the server is not installed
        /// </summary>
        public String GetDataFilesDirectory()
        {
            return GetDirectory(ServerRegistrySettings.BmsDirectory.DataFiles);
        }

        /// <summary>
        /// The folder of the current workspace, null if the server is not installed
        /// </summary>
        public String GetCurrentRootDirectory()
        {
            var configFiles = GetConfigFilesDirectory();
            return configFiles.IsNullOrEmpty() ? null : new DirectoryInfo(configFiles).Parent?.FullName;
        }

        /// <summary>
        /// The folder holding one folder per workspace, null if the server is not installed
        /// </summary>
        public String GetWorkspacesDirectory()
        {
            var root = GetCurrentRootDirectory();
            return root.IsNullOrEmpty() ? null : new DirectoryInfo(root).Parent?.FullName;
        }

        /// <summary>
        /// The sorted names of the workspaces, null if the server is not installed
        /// </summary>
        /// <param name="validOnly">only folders holding all workspace folders</param>
        public IList<String> GetWorkspaces(Boolean validOnly)
        {
            var workspacesDirectory = GetWorkspacesDirectory();
            if (workspacesDirectory == null || !Directory.Exists(workspacesDirectory))
                return null;

            return Directory.GetDirectories(workspacesDirectory)
                .Where(directory => !validOnly || WorkspaceDirectories.All(name => Directory.Exists(Path.Combine(directory, name))))
                .Select(Path.GetFileName)
                .OrderBy(name => name, StringComparer.OrdinalIgnoreCase)
                .ToList();
        }

        #endregion

        #region Private Funtions

        private String GetDirectory(ServerRegistrySettings.BmsDirectory directory)
        {
            return mSettings__.BasePath == null ? null : mSettings__.GetDirectory(directory);
        }

        #endregion
    }
}
