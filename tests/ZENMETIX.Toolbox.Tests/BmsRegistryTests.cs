/*
 * Points a registry key at a temporary workspace and checks what BmsInfoProvider, ConfigProvider,
 * DataProvider, ServerRegistrySettings and WebManagerInfo derive from it. InstalledServer writes
 * the key for the length of a using block and deletes it afterwards. Calls made after the block
 * therefore see no installed server. All workspaces are created under one fresh directory, which
 * the provider reports as the workspaces directory.
 */
using System;
using System.IO;
using Microsoft.Win32;
using Xunit;
using ZENMETIX.Toolbox.BMS;
using ZENMETIX.Toolbox.BMS.Config;
using ZENMETIX.Toolbox.BMS.Data;

namespace ZENMETIX.Toolbox.Tests
{
    /// <summary>
    /// BMS server paths from the registry (Mono keeps the registry in files) and what is loaded from them
    /// </summary>
    public class BmsRegistryTests
    {
        /// <summary>
        /// cBms2Key is the key read for BmsServerType.Bms2, and cBms4Key is the key WebManagerInfo
        /// reads in the last test.
        /// </summary>
        private const string cBms2Key = @"SOFTWARE\QualaToAutomation\QualaToLAB\QualaTo.VOYAGER.BMS.SERVER.2.0";
        private const string cBms4Key = @"SOFTWARE\QualaToAutomation\QualaTo\QualaToBMSCoreServer40";

        private static readonly string[] WorkspaceFolders = { "ConfigFiles", "DataFiles", "EventFiles", "ScriptFiles", "ProjectFiles" };

        /// <summary>
        /// Writes the server's key with the current workspace, removed again on dispose
        /// </summary>
        private sealed class InstalledServer : IDisposable
        {
            private readonly string mKey__;

            public InstalledServer(string key, string workspace)
            {
                mKey__ = key;
                // Only DIRECTORY with ConfigFiles and DataFiles is written, so every directory
                // asserted below is derived from these two values.
                using (var directory = Registry.LocalMachine.CreateSubKey(key + @"\DIRECTORY"))
                {
                    directory.SetValue("ConfigFiles", Path.Combine(workspace, "ConfigFiles"));
                    directory.SetValue("DataFiles", Path.Combine(workspace, "DataFiles"));
                }
            }

            public void Dispose()
            {
                // The whole tree is deleted, including values written later through
                // ServerRegistrySettings.
                Registry.LocalMachine.DeleteSubKeyTree(mKey__);
            }
        }

        /// <summary>
        /// Every named workspace gets the five standard folders under one new shared directory, and
        /// that directory is returned.
        /// </summary>
        private static string NewWorkspaces(params string[] workspaces)
        {
            var directory = TestFiles.NewDirectory();
            foreach (var workspace in workspaces)
                foreach (var folder in WorkspaceFolders)
                    Directory.CreateDirectory(Path.Combine(directory, workspace, folder));
            return directory;
        }

        [Fact]
        public void ListsTheWorkspacesOfTheInstalledServer()
        {
            var workspaces = NewWorkspaces("WS_B", "WS_A");
            // Backup holds only ConfigFiles, so it is not a complete workspace.
            Directory.CreateDirectory(Path.Combine(workspaces, "Backup", "ConfigFiles"));

            using (new InstalledServer(cBms2Key, Path.Combine(workspaces, "WS_B")))
            {
                var provider = new BmsInfoProvider(ServerRegistrySettings.BmsServerType.Bms2);

                Assert.Equal(Path.Combine(workspaces, "WS_B", "DataFiles"), provider.GetDataFilesDirectory());
                // The root is the parent of the DataFiles value, and the workspaces directory is
                // the parent of the root.
                Assert.Equal(Path.Combine(workspaces, "WS_B"), provider.GetCurrentRootDirectory());
                Assert.Equal(workspaces, provider.GetWorkspacesDirectory());
                // With true only complete workspaces are listed, and with false every subfolder
                // is. Both lists are sorted by name, although WS_B was created first.
                Assert.Equal(new[] { "WS_A", "WS_B" }, provider.GetWorkspaces(true));
                Assert.Equal(new[] { "Backup", "WS_A", "WS_B" }, provider.GetWorkspaces(false));
            }

            var missing = new BmsInfoProvider(ServerRegistrySettings.BmsServerType.Bms2);
            // Once the key is gone, both calls return null instead of throwing.
            Assert.Null(missing.GetWorkspacesDirectory());
            Assert.Null(missing.GetWorkspaces(true));
        }

        [Fact]
        public void LoadsTypedFilesOfTheCurrentWorkspace()
        {
            var workspace = Path.Combine(NewWorkspaces("WS"), "WS");
            File.WriteAllLines(Path.Combine(workspace, "ConfigFiles", "xio.Reporting.cfg"), new[] { "xio.Reporting.CompanyName:ACME" });
            File.WriteAllLines(Path.Combine(workspace, "DataFiles", "zenmetixAliases.40.dat"), new[]
            {
                @"QualaTo\Virtual\Item001;Lamp;Hall\Lamp",
                @"'QualaTo\Virtual\Item002;Fan;Hall\Fan"
            });

            using (new InstalledServer(cBms2Key, workspace))
            {
                // The line "xio.Reporting.CompanyName:<value>" fills CompanyName.
                Assert.Equal("ACME", ConfigProvider.GetConfig<ReportingConfig>(ServerRegistrySettings.BmsServerType.Bms2).CompanyName);

                // The leading apostrophe comments out the second alias. With true as the first
                // argument it is skipped, and with false both lines are returned.
                var aliases = DataProvider.GetData<Aliases>(true, true, ServerRegistrySettings.BmsServerType.Bms2);
                Assert.Single(aliases);
                Assert.Equal(@"QualaTo\Virtual\Item001", aliases[0].ItemId);
                Assert.Equal(2, DataProvider.GetData<Aliases>(false, true, ServerRegistrySettings.BmsServerType.Bms2).Count);

                var settings = ServerRegistrySettings.Create(ServerRegistrySettings.BmsServerType.Bms2);
                // A value written to the Directory section is read back by GetDirectory, and
                // Dispose removes it together with the key.
                settings.WriteValue(ServerRegistrySettings.Section.Directory, "LogFiles", "/var/log/bms");
                Assert.Equal("/var/log/bms", settings.GetDirectory(ServerRegistrySettings.BmsDirectory.LogFiles));
            }
        }

        [Fact]
        public void ReadsTheWebManagerConfigurationBesideTheWorkspace()
        {
            var workspaces = NewWorkspaces("WS");
            // The config sits in WebManager/global_config beside the workspace folders, not inside
            // a workspace.
            var configFile = Path.Combine(workspaces, "WebManager", "global_config", "config.xml");
            Directory.CreateDirectory(Path.GetDirectoryName(configFile));
            File.WriteAllText(configFile,
                "<config><cert><subject>CN=bms</subject><storename>My</storename></cert>" +
                "<const><name>VISU_PORT</name><value>8080</value></const><const><name>UNKNOWN</name><value>1</value></const></config>");

            using (new InstalledServer(cBms4Key, Path.Combine(workspaces, "WS")))
            {
                // Taking GetFullPath on both sides makes the comparison ignore how each path was
                // composed, such as ".." segments.
                Assert.Equal(Path.GetFullPath(configFile), Path.GetFullPath(WebManagerInfo.GetWebManagerConfigFilePath()));

                var info = WebManagerInfo.GetWebManagerInfo();
                // VISU_PORT sets WebVisuPort, and the UNKNOWN constant is ignored without error.
                // The ports and HttpSecureOnly, which the file does not set, keep their defaults.
                Assert.Equal(8080, info.WebVisuPort);
                Assert.Equal(21000, info.WebManagerPort);
                Assert.Equal(443, info.WebVisuTlsPort);
                Assert.False(info.HttpSecureOnly);
                Assert.Equal("CN=bms", info.Certificate.SubjectName);
                Assert.Equal(11, info.Applications.Count);
            }
        }
    }
}
