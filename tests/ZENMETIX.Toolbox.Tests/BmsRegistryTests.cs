using System.IO;
using Microsoft.Win32;
using Xunit;
using ZENMETIX.Toolbox.BMS;

namespace ZENMETIX.Toolbox.Tests
{
    /// <summary>
    /// BMS server paths from the registry (Mono keeps the registry in files)
    /// </summary>
    public class BmsRegistryTests
    {
        private const string cBms2Key = @"SOFTWARE\QualaToAutomation\QualaToLAB\QualaTo.VOYAGER.BMS.SERVER.2.0";

        [Fact]
        public void ListsTheWorkspacesOfTheInstalledServer()
        {
            var workspaces = TestFiles.NewDirectory();
            foreach (var workspace in new[] { "WS_B", "WS_A" })
                foreach (var folder in new[] { "ConfigFiles", "DataFiles", "EventFiles", "ScriptFiles", "ProjectFiles" })
                    Directory.CreateDirectory(Path.Combine(workspaces, workspace, folder));
            Directory.CreateDirectory(Path.Combine(workspaces, "Backup", "ConfigFiles"));

            using (var key = Registry.LocalMachine.CreateSubKey(cBms2Key + @"\DIRECTORY"))
            {
                key.SetValue("ConfigFiles", Path.Combine(workspaces, "WS_B", "ConfigFiles"));
                key.SetValue("DataFiles", Path.Combine(workspaces, "WS_B", "DataFiles"));
            }
            try
            {
                var provider = new BmsInfoProvider(ServerRegistrySettings.BmsServerType.Bms2);

                Assert.Equal(Path.Combine(workspaces, "WS_B", "DataFiles"), provider.GetDataFilesDirectory());
                Assert.Equal(Path.Combine(workspaces, "WS_B"), provider.GetCurrentRootDirectory());
                Assert.Equal(workspaces, provider.GetWorkspacesDirectory());
                Assert.Equal(new[] { "WS_A", "WS_B" }, provider.GetWorkspaces(true));
                Assert.Equal(new[] { "Backup", "WS_A", "WS_B" }, provider.GetWorkspaces(false));
            }
            finally
            {
                Registry.LocalMachine.DeleteSubKeyTree(cBms2Key);
            }

            var missing = new BmsInfoProvider(ServerRegistrySettings.BmsServerType.Bms2);
            Assert.Null(missing.GetWorkspacesDirectory());
            Assert.Null(missing.GetWorkspaces(true));
        }
    }
}
