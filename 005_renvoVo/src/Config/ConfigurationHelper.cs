/*
 * Opens a reporting configuration file kept in a fixed folder under the user's local application
 * data, creating the folder if needed. When createFile is true and the file is missing, the
 * application's own config file is first copied there. An existing file is opened as a mapped exe
 * configuration; otherwise the application's default configuration is returned.
 */
using System;
using System.Configuration;
using System.IO;

namespace renvoVo.Config
{
    public static class ConfigurationHelper
    {
        public static Configuration GetConfiguration(bool createFile = false)
        {
            string basePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "SolviRel", "zenmetixReporting" );
            // Returns without error if the folder already exists.
            Directory.CreateDirectory(basePath);
            string filePath = Path.Combine(basePath, "reporting.config");
            if (createFile && !File.Exists(filePath))
            {
                File.Copy(AppDomain.CurrentDomain.SetupInformation.ConfigurationFile, filePath);
            }

            if (File.Exists(filePath))
            {
                return ConfigurationManager.OpenMappedExeConfiguration(new ExeConfigurationFileMap {ExeConfigFilename = filePath}, ConfigurationUserLevel.None);
            }

            return ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
        }
    }
}
