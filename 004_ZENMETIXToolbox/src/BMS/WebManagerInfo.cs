/*
 * Locates the Web Manager installation next to the BMS 4 root directory and builds the paths of
 * its config file, web sources and index page. Each parameterless path method resolves the base
 * directory again through GetWebManagerPath and forwards to its basePath overload.
 * GetWebManagerInfo reads the service config from that base, takes the port and HTTPS constants
 * and the file versions of two binaries, and always returns an instance, partly filled if a step
 * fails.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Diagnostics;
using ZENMETIX.Toolbox.Config;
using ZENMETIX.Toolbox.WebManager.Configuration;

namespace ZENMETIX.Toolbox.BMS
{
    public class WebManagerInfo
    {
        private static readonly log4net.ILog Log = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public static readonly string WebManagerFileName = "QualaToBMSWebManager40.exe";
        public static readonly string WebVisuFileName = "Zenmetix.WebVisu.dll";

        /// <summary>
        /// Resolves to a WebManager folder beside the BMS 4 root directory through a ".." segment,
        /// which Path.Combine leaves unresolved in the returned string.
        /// </summary>
        public static string GetWebManagerPath()
        {
            var provider = new BmsInfoProvider(ServerRegistrySettings.BmsServerType.Bms4);

            return Path.Combine(provider.GetCurrentRootDirectory(), "..", "WebManager");
        }

        public static string GetWebManagerConfigPath()
        {
            return GetWebManagerConfigPath(GetWebManagerPath());
        }

        public static string GetWebManagerConfigPath(string basePath)
        {
            return Path.Combine(basePath, "global_config");
        }

        public static string GetWebManagerConfigFilePath()
        {
            return GetWebManagerConfigFilePath(GetWebManagerPath());
        }

        /// <summary>
        /// Yields basePath/global_config/config.xml by building on GetWebManagerConfigPath, so the
        /// folder name is defined in one place.
        /// </summary>
        public static string GetWebManagerConfigFilePath(string basePath)
        {
            return Path.Combine(GetWebManagerConfigPath(basePath), "config.xml");
        }

        public static string GetWebSourcesDirectoryPath()
        {
            return GetWebSourcesDirectoryPath(GetWebManagerPath());
        }

        public static string GetWebSourcesDirectoryPath(string basePath)
        {
            return Path.Combine(basePath, "www");
        }

        public static string GetIndexFilePath()
        {
            return GetIndexFilePath(GetWebManagerPath());
        }

        public static string GetIndexFilePath(string basePath)
        {
            return Path.Combine(basePath, "index.html");
        }

        // Constants
        public int WebManagerPort { get; set; }
        public int WebManagerTlsPort { get; set; }
        public int WebVisuPort { get; set; }
        public int WebVisuTlsPort { get; set; }
        public bool HttpSecureOnly { get; set; }
        public string WebManagerVersion { get; set; }
        public string WebVisuVersion { get; set; }

        // Important fields
        public Certificate Certificate { get; set; }
        public List<Application> Applications { get; set; }

        /// <summary>
        /// Starts from ServiceConfig.Default and merges the file over it only when config.xml
        /// exists and reads successfully; otherwise the defaults supply the constants.
        /// </summary>
        public static WebManagerInfo GetWebManagerInfo()
        {
            var webManagerInfo = new WebManagerInfo();
            try
            {
                var configFilePath = GetWebManagerConfigFilePath();
                var serviceConfig = ServiceConfig.Default();
                if (File.Exists(configFilePath))
                {
                    var reader = new XmlConfigReaderWriter<ServiceConfig>(configFilePath);
                    var readResult = reader.ReadVerbose();
                    if (readResult.Success)
                    {
                        serviceConfig = serviceConfig.Merge(readResult.Result);
                    }
                }
                // ToDictionary throws if two constants share a name; like any failure below, that
                // lands in the catch and leaves the remaining properties at their defaults.
                var constants = serviceConfig.Constants.ToDictionary(key => key.Name, value => value.Value);
                // A missing key gives a default pair whose Value is null, which Convert turns into
                // 0 here and into false for HTTPS_ONLY; a non-numeric text throws and stops
                // filling the rest.
                webManagerInfo.WebManagerPort = Convert.ToInt32(constants.SingleOrDefault(a => a.Key == "WEBMANAGER_PORT").Value);
                webManagerInfo.WebManagerTlsPort = Convert.ToInt32(constants.SingleOrDefault(a => a.Key == "WEBMANAGER_SECUREPORT").Value);
                webManagerInfo.WebVisuPort = Convert.ToInt32(constants.SingleOrDefault(a => a.Key == "VISU_PORT").Value);
                webManagerInfo.WebVisuTlsPort = Convert.ToInt32(constants.SingleOrDefault(a => a.Key == "VISU_SECUREPORT").Value);
                webManagerInfo.HttpSecureOnly = Convert.ToBoolean(constants.SingleOrDefault(a => a.Key == "HTTPS_ONLY").Value);
                var webManagerPath = Path.Combine(GetWebManagerPath(), WebManagerFileName);
                // Versions stay null when the executable or DLL is absent from the WebManager
                // folder.
                if (File.Exists(webManagerPath))
                    webManagerInfo.WebManagerVersion = FileVersionInfo.GetVersionInfo(webManagerPath).FileVersion;
                var webvisuPath = Path.Combine(GetWebManagerPath(), WebVisuFileName);
                if (File.Exists(webvisuPath))
                    webManagerInfo.WebVisuVersion = FileVersionInfo.GetVersionInfo(webvisuPath).FileVersion;
                webManagerInfo.Certificate = serviceConfig.Certificate;
                webManagerInfo.Applications = serviceConfig.Applications;
            }
            catch (Exception e)
            {
                // The exception is logged, not rethrown, so callers always get an instance and
                // must read zero ports and null fields as unknown.
                Log.Warn("Unable to retrieve required information for Web Manager and Web Visualization", e);
            }
            return webManagerInfo;
        }
    }

    public enum WebServiceState
    {
        Active,
        NotAvailable,
        Inactive
    }

    public class WebManagerState
    {
        public bool IsBmsServerAvailable { get; set; }
        public uint DatabaseMigrationStatus { get; set; }
        public bool IsActive { get; set; }
        public bool IsRedundancyEnabled { get; set; }
    }
}
