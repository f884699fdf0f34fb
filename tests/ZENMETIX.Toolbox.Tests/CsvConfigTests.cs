/*
 * Tests the semicolon-separated .dat config path: rows are loaded into typed definition lists,
 * edited and saved back, picked by file name, and merged by key through the importer. Each test
 * writes its own file with TestFiles.Create, so the lines given there are exactly what the reader
 * sees. A quoted text line comes back as a Comment entry and a quoted full row as a Disabled
 * entry, and both are written back in place. The list counts asserted here therefore include them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ConfigImport;
using Xunit;
using ZENMETIX.Toolbox.Config;
using ZENMETIX.Toolbox.KNX;

namespace ZENMETIX.Toolbox.Tests
{
    /// <summary>
    /// CSV .dat files to objects and back
    /// </summary>
    public class CsvConfigTests
    {
        [Fact]
        public void GatewayDefinitionsRoundTrip()
        {
            var file = TestFiles.Create("zenmetixGatewayDefinitions.35.dat",
                "' KNX gateways",
                "10.0.0.1;IP-Router;3671;GW Hall;Hall;Main;;0001;AUTH;1.1.0",
                "'10.0.0.2;IP-Router;3671;GW Old;;;;;;");

            var list = new List<KnxGatewayDefinition35>();
            // The null first argument is passed as shown. The second line becomes a Comment entry,
            // and the quoted third row becomes a Disabled entry whose fields are still parsed,
            // which is why its Name can be checked.
            new ConfigReaderWriterCsv(file).Load(null, list);

            Assert.Equal(3, list.Count);
            Assert.Equal(ConfigState.Comment, list[0].State);
            Assert.Equal("10.0.0.1", list[1].Ip);
            Assert.Equal(3671, list[1].Port);
            Assert.Equal("GW Hall", list[1].Name);
            Assert.Equal("1.1.0", list[1].IndividualAddress);
            // An empty field reads back as an empty string rather than null.
            Assert.Equal("", list[1].Options);
            Assert.Equal(ConfigState.Disabled, list[2].State);
            Assert.Equal("GW Old", list[2].Name);

            list[1].Name = "GW1";
            // The second constructor argument is the backup file name. The expected lines differ
            // from the input only in the edited Name, so comment and disabled rows keep their text
            // and position.
            Assert.True(new ConfigReaderWriterCsv(file, file + ".old").Save(list, null, false));
            Assert.Equal(new[]
                {
                    "' KNX gateways",
                    "10.0.0.1;IP-Router;3671;GW1;Hall;Main;;0001;AUTH;1.1.0",
                    "'10.0.0.2;IP-Router;3671;GW Old;;;;;;"
                },
                File.ReadAllLines(file));
        }

        [Fact]
        public void SavingWithoutBackupReplacesTheWholeFile()
        {
            var file = TestFiles.Create("zenmetixGatewayDefinitions.35.dat",
                "10.0.0.1;IP-Router;3671;GW1;;;;;;",
                "10.0.0.2;IP-Router;3671;GW2;;;;;;");
            // No backup path is given, so Save rewrites the whole file from the list and the
            // removed second row is gone from disk.
            var writer = new ConfigReaderWriterCsv(file);
            var list = new List<KnxGatewayDefinition35>();
            writer.Load(null, list);

            list.RemoveAt(1);
            Assert.True(writer.Save(list, null, false));

            Assert.Equal(new[] { "10.0.0.1;IP-Router;3671;GW1;;;;;;" }, File.ReadAllLines(file));
        }

        [Fact]
        public void LoadsConfigFilesByTheirFileNameAttribute()
        {
            var file = TestFiles.Create("zenmetixDeviceDefinitions.35.dat",
                "1.1.1;10.0.0.1;60;Dimmer;Hall dimmer",
                "'1.1.2;10.0.0.1;60;Switch;Hall switch");

            // Both types are offered, but only device definitions come back. The file name selects
            // the type, and the true flag drops invalid rows.
            var loaded = ConfigReaderWriterCsv.LoadConfigFiles(file, new List<Type> { typeof(KnxGatewayDefinition35), typeof(KnxDeviceDefinition35) }, true)
                .Cast<KnxDeviceDefinition35>().ToList();

            Assert.Equal(2, loaded.Count);
            Assert.Equal("Dimmer", loaded[0].Description);
            Assert.Equal("Hall dimmer", loaded[0].Alias);
            Assert.Equal(ConfigState.Disabled, loaded[1].State);

            // Nothing loads when no offered type matches the file. The device type yields a single
            // row because the disabled row is filtered out.
            Assert.Empty(ConfigReaderWriterCsv.LoadOnlyEnabledAndValidConfigFiles(file, new List<Type> { typeof(KnxGatewayDefinition35) }));
            Assert.Single(ConfigReaderWriterCsv.LoadOnlyEnabledAndValidConfigFiles(file, new List<Type> { typeof(KnxDeviceDefinition35) }));

            // Invalid rows are only left out when asked
            File.AppendAllText(file, "1.1.3;10.0.0.1;99999999999;Switch;Hall switch\n");
            // The appended row's out-of-range third field makes it invalid. With true it is
            // dropped (2 rows); with false it is kept (3 rows, the disabled one included).
            Assert.Equal(2, ConfigReaderWriterCsv.LoadConfigFiles(file, new List<Type> { typeof(KnxDeviceDefinition35) }, true).Count);
            Assert.Equal(3, ConfigReaderWriterCsv.LoadConfigFiles(file, new List<Type> { typeof(KnxDeviceDefinition35) }, false).Count);
        }

        [Fact]
        public void ImportMergesRowsByKey()
        {
            var existing = new List<KnxGatewayDefinition35>
            {
                new KnxGatewayDefinition35 { Ip = "10.0.0.1", Name = "Old", Location = "Hall" }
            };
            var imported = new List<KnxGatewayDefinition35>
            {
                new KnxGatewayDefinition35 { Ip = "10.0.0.1", Name = "New", Location = "Roof" },
                new KnxGatewayDefinition35 { Ip = "10.0.0.2", Name = "Other" }
            };

            var added = DataImporter.Import(existing, imported);

            Assert.Equal(new[] { "10.0.0.2" }, added.Select(g => g.Ip));
            Assert.Equal("New", existing[0].Name);
            Assert.Equal("Hall", existing[0].Location);

            var comment = new KnxGatewayDefinition35 { State = ConfigState.Comment, Comment = "note" };
            // ImportExpress takes the element type explicitly. An equal comment row on both sides
            // is not reported as added, leaving only 10.0.0.2.
            var addedExpress = DataImporter.ImportExpress(new List<KnxGatewayDefinition35> { comment, existing[0] },
                new List<KnxGatewayDefinition35> { new KnxGatewayDefinition35 { State = ConfigState.Comment, Comment = "note" }, imported[1] },
                typeof(KnxGatewayDefinition35));
            Assert.Equal(new[] { "10.0.0.2" }, addedExpress.Select(g => g.Ip));
        }
    }
}
