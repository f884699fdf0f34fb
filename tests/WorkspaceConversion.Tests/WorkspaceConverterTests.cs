/*
 * Builds throwaway workspaces on disk, runs WorkspaceConverter over them and checks the resulting
 * package line by line. Each test gets a fresh temp root holding one workspace with the five
 * standard folders, and files are given as paths relative to that workspace. ConvertAsync has to
 * finish before CreateZipFile is called. The zip is then read back through Entry, which makes the
 * expectations list only the non-blank lines of each entry.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading.Tasks;
using Xunit;
using Zenmetix.Bms.Platform.WorkspaceConverter.ViewModel.WorkspaceConversion;

namespace WorkspaceConversion.Tests
{
    public class WorkspaceConverterTests
    {
        private static readonly string[] WorkspaceFolders = { "ConfigFiles", "DataFiles", "EventFiles", "ScriptFiles", "ProjectFiles" };

        /// <summary>
        /// Progress that records each report at once, in the reporting thread
        /// </summary>
        private class RecordingProgress : IProgress<int>
        {
            public readonly List<int> Reports = new List<int>();

            public void Report(int value)
            {
                // Max() is read right after the await, so every report must already be in the
                // list. The lock keeps reports arriving from different threads from corrupting it.
                lock (Reports) { Reports.Add(value); }
            }
        }

        /// <summary>
        /// Returns the workspace name and puts its parent directory in bmsPath, the two values the
        /// WorkspaceConverter constructor takes. Both names come from fresh GUIDs, so tests never
        /// share files; a name looks like "WS_" plus the first 8 hex digits of a GUID.
        /// </summary>
        private static string NewWorkspace(out string bmsPath, params (string File, string[] Lines)[] files)
        {
            bmsPath = Path.Combine(Path.GetTempPath(), "WorkspaceConversionTests", Guid.NewGuid().ToString("N"));
            var name = "WS_" + Guid.NewGuid().ToString("N").Substring(0, 8);
            foreach (var folder in WorkspaceFolders)
                Directory.CreateDirectory(Path.Combine(bmsPath, name, folder));
            // Paths are relative to the workspace, so "DataFiles/x.dat" lands in
            // <bmsPath>/<name>/DataFiles/x.dat, inside one of the folders created above.
            foreach (var (file, lines) in files)
                File.WriteAllLines(Path.Combine(bmsPath, name, file), lines);
            return name;
        }

        private static string[] Entry(ZipArchive zip, string name)
        {
            // Entries may be stored with backslashes, so names are compared with forward slashes.
            // SingleOrDefault throws if two entries match.
            var entry = zip.Entries.SingleOrDefault(e => e.FullName.Replace('\\', '/') == name);
            Assert.True(entry != null, name + " is missing");
            using (var reader = new StreamReader(entry.Open()))
                return reader.ReadToEnd().Split(new[] { "\r\n", "\n" }, StringSplitOptions.None).Where(l => l != "").ToArray();
        }

        [Fact]
        public async Task ConvertsAWorkspaceIntoASew4Package()
        {
            var workspace = NewWorkspace(out var bmsPath,
                ("DataFiles/zenmetixGatewayDefinitions.35.dat", new[]
                {
                    "' KNX gateways",
                    "10.0.0.1;IP-Router;3671;GW;Hall;Main;opt;0001;AUTH;1.1.0",
                    "10.0.0.11;IP-Router;3671;GW;Roof;;;;;1.1.1",
                    "gateway;IP-Router;3671;Broken;;;;;;"
                }),
                ("DataFiles/zenmetixTelegramDefinitions.35.dat", new[] { "T1;10.0.0.1;1/2/3;f3;f4;f5;f6;f7;x8;x9;x10;f11;f12;f13;x14;f15;x16;x17" }),
                ("DataFiles/zenmetixDeviceDefinitions.35.dat", new[] { "D1;10.0.0.11;1.1.5;Dimmer;old;x" }),
                ("DataFiles/zenmetixKNXObjectDefinitions.dat", new[] { "O1;1;2;3;4;5;6;7;8;9;10;11;10.0.0.11;13" }),
                ("DataFiles/zenmetixVLinks.40.dat", new[] { @"QualaTo\Virtual\Item5;QualaTo\Virtual\Item50;QualaTo\XIO\KNX\10.0.0.1\1/2/3" }),
                ("DataFiles/zenmetixClientDefinitions.10.dat", new[] { "client" }),
                ("DataFiles/zenmetixValues.35.dat", new[] { "value" }),
                ("DataFiles/xmo.MaRS.Meter.dat", new[] { "meter" }),
                ("EventFiles/zenmetixTaskDefinitions.35.dat", new[] { @"QualaTo\XIO\KNX\10.0.0.1\1/2/3;QualaTo\XIO\KNX\10.0.0.11\1/2/4;a;b;c;d;e;QualaTo\XIO\KNX\10.0.0.1\4/5/6" }),
                ("EventFiles/zenmetixXLogicEvents.dat", new[] { "E1;a;b;c;AndGate;x" }),
                ("EventFiles/zenmetixTimerEvents.35.dat", new[] { "timer" }),
                ("ScriptFiles/logic.lua", new[]
                {
                    @"GetValue(""QualaTo\\XIO\\KNX\\10.0.0.1\\1/2/3"")",
                    @"SetValue([[QualaTo\XIO\KNX\10.0.0.11\1/2/3]], [[QualaTo\Virtual\Item7]])"
                }),
                ("ConfigFiles/zenmetixVoyagerServer.10.cfg", new[] { "VNET.NetworkPortNumber:5000", "VNET.WebServerPort:80", "VNET.Name:Server" }),
                ("ConfigFiles/zenmetixOPCSystem.35.cfg", new[] { "XDB.MaxDataAge:30", "SYS.Historizing:T", "SYS.Name:OPC" }),
                ("ConfigFiles/zenmetixOPCRouter.35.cfg", new[] { "UDP.NetworkCardIPAddress:10.0.0.5", "eibNode.SenderNetID:1", "IGS.Port:3671" }),
                ("ConfigFiles/zenmetixNMesh.35.cfg", new[] { "mesh" }),
                ("ProjectFiles/project.vxf", new[] { "vxf" }),
                ("ProjectFiles/notes.txt", new[] { "notes" }));

            var converter = new WorkspaceConverter(bmsPath, workspace);
            var messages = new List<string>();
            converter.ConversionMessage += (sender, message) => messages.Add(message);
            var progress = new RecordingProgress();

            // The tuple supplies the password and PIN that are appended as VNET.Password and
            // VNET.PIN to the server config below.
            await converter.ConvertAsync(("secret", "1234"), progress);
            var package = converter.CreateZipFile();

            Assert.Equal(workspace + ".sew4", Path.GetFileName(package));
            // Exactly one message is expected, so any further message from the conversion fails
            // here.
            Assert.Equal(new[] { "MarsModuleIgnore" }, messages);
            // 18 is the number of input files written above: 8 data, 3 event, 1 script, 4 config
            // and 2 project. The count includes the five files left out of the package.
            Assert.Equal(18, converter.FileCount);
            Assert.Equal(converter.FileCount, progress.Reports.Max());

            using (var zip = ZipFile.OpenRead(package))
            {
                // Gateway rows keep fields 0 to 5, move the last field (1.1.0) into field 6 and
                // clear the old field 6. The repeated name GW becomes GW_1. The row whose first
                // field is "gateway" is kept but commented out with a leading apostrophe. The file
                // goes from .35 to .40.
                Assert.Equal(new[]
                    {
                        "' KNX gateways",
                        "10.0.0.1;IP-Router;3671;GW;Hall;Main;1.1.0;;0001;AUTH",
                        "10.0.0.11;IP-Router;3671;GW_1;Roof;;1.1.1;;;",
                        "'gateway;IP-Router;3671;Broken;;;;;;"
                    },
                    Entry(zip, "DataFiles/zenmetixGatewayDefinitions.40.dat"));
                Assert.Equal(new[] { "T1;GW;1/2/3;f3;f4;f5;f6;f7;f11;f12;f13;f15" }, Entry(zip, "DataFiles/zenmetixTelegramDefinitions.40.dat"));
                Assert.Equal(new[] { "D1;GW_1;1.1.5;Dimmer;x" }, Entry(zip, "DataFiles/zenmetixDeviceDefinitions.40.dat"));
                Assert.Equal(new[] { "O1;1;2;3;4;5;6;7;8;9;10;11;GW_1;13" }, Entry(zip, "DataFiles/zenmetixKNXObjectDefinitions.dat"));
                // Virtual item numbers are zero-padded to three digits (Item5 → Item005, Item50 →
                // Item050). KNX item IDs carry the gateway name instead of the IP.
                Assert.Equal(new[] { @"QualaTo\Virtual\Item005;QualaTo\Virtual\Item050;QualaTo\XIO\KNX\GW\1/2/3" }, Entry(zip, "DataFiles/zenmetixVLinks.40.dat"));
                Assert.Equal(new[] { "value" }, Entry(zip, "DataFiles/zenmetixValues.40.dat"));
                // This file keeps its .35 name while its item IDs are still rewritten.
                Assert.Equal(new[] { @"QualaTo\XIO\KNX\GW\1/2/3;QualaTo\XIO\KNX\GW_1\1/2/4;a;b;c;d;e;QualaTo\XIO\KNX\GW\4/5/6" }, Entry(zip, "EventFiles/zenmetixTaskDefinitions.35.dat"));
                Assert.Equal(new[] { "'E1;a;b;c;AndGate;x" }, Entry(zip, "EventFiles/zenmetixXLogicEvents.dat"));
                // IDs are rewritten both in quoted strings with doubled backslashes and in [[...]]
                // strings with single ones, and each keeps its own escaping.
                Assert.Equal(new[]
                    {
                        @"GetValue(""QualaTo\\XIO\\KNX\\GW\\1/2/3"")",
                        @"SetValue([[QualaTo\XIO\KNX\GW_1\1/2/3]], [[QualaTo\Virtual\Item007]])"
                    },
                    Entry(zip, "ScriptFiles/logic.lua"));
                // Port keys are removed, the remaining key stays, and the credentials follow it.
                Assert.Equal(new[] { "VNET.Name:Server", "VNET.Password:secret", "VNET.PIN:1234" }, Entry(zip, "ConfigFiles/zenmetixVoyagerServer.10.cfg"));
                Assert.Equal(new[] { "SYS.Name:OPC" }, Entry(zip, "ConfigFiles/zenmetixOPCSystem.35.cfg"));
                Assert.Equal(new[] { "IGS.Port:3671" }, Entry(zip, "ConfigFiles/zenmetixOPCRouter.35.cfg"));
                Assert.Equal(new[] { "notes" }, Entry(zip, "ProjectFiles/notes.txt"));

                // Only file names are compared here, so the folder an entry sits in does not
                // matter.
                var names = zip.Entries.Select(e => Path.GetFileName(e.FullName)).ToList();
                Assert.Contains("zenmetixXLink.40.cfg", names);
                foreach (var gone in new[] { "zenmetixNMesh.35.cfg", "zenmetixClientDefinitions.10.dat", "zenmetixTimerEvents.35.dat", "xmo.MaRS.Meter.dat", "project.vxf" })
                    Assert.DoesNotContain(gone, names);
            }
        }

        [Fact]
        public void ValidatesWorkspaceDirectories()
        {
            var workspace = NewWorkspace(out var bmsPath);
            // A directory holding the five folders passes. The same directory fails once it also
            // contains Backup, and DataFiles alone fails because it lacks the five folders.
            Assert.True(WorkspaceConverter.ValidateDirectory(Path.Combine(bmsPath, workspace)));

            Directory.CreateDirectory(Path.Combine(bmsPath, workspace, "Backup"));
            Assert.False(WorkspaceConverter.ValidateDirectory(Path.Combine(bmsPath, workspace)));
            Assert.False(WorkspaceConverter.ValidateDirectory(Path.Combine(bmsPath, workspace, "DataFiles")));
        }

        [Fact]
        public async Task FailsWithoutGatewayDefinitions()
        {
            var workspace = NewWorkspace(out var bmsPath, ("DataFiles/zenmetixValues.35.dat", new[] { "value" }));

            // ThrowsAnyAsync also accepts derived types such as FileNotFoundException. The
            // progress argument can be left out.
            await Assert.ThrowsAnyAsync<IOException>(() => new WorkspaceConverter(bmsPath, workspace).ConvertAsync(("secret", "1234")));
        }
    }
}
