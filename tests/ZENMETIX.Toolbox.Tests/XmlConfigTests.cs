/*
 * Tests for the XML config reader and writer and for the semicolon-separated column definition and
 * data files. Site and Room map XML names to properties through Config attributes, a typed
 * reader-writer handles Settings without attributes, and ConfigDefinition and ConfigData parse
 * line files written by TestFiles.
 */
using System.Collections.Generic;
using System.IO;
using ConfigImport.Attributes;
using Xunit;
using ZENMETIX.Toolbox.Config;
using ZENMETIX.Toolbox.Config.Definition;

namespace ZENMETIX.Toolbox.Tests
{
    /// <summary>
    /// XML config files and column definition files
    /// </summary>
    public class XmlConfigTests
    {
        public class Site
        {
            [Config("name")]
            public string Name { get; set; }

            [Config("port")]
            public int Port { get; set; }

            [Config("tag", true)]
            public List<string> Tags { get; set; }

            /// <summary>
            /// A true second argument collects each matching element into a list; a third true
            /// reads each element as a child object, here Room, with its own Config attributes.
            /// </summary>
            [Config("room", true, true)]
            public List<Room> Rooms { get; set; }
        }

        public class Room
        {
            [Config("name")]
            public string Name { get; set; }
        }

        [Fact]
        public void LoadsAttributesListsOfValuesAndChildObjects()
        {
            var file = TestFiles.Create("site.xml",
                "<root name=\"North\">",
                "  <port>8080</port>",
                "  <tag>a</tag><tag>b</tag>",
                "  <room name=\"Hall\" /><room name=\"Roof\" />",
                "</root>");
            var site = new Site();

            // name comes from an attribute of the root and port from a child element; the same
            // attribute fills both kinds.
            new XmlConfigReaderWriter(file, null).Load(site);

            Assert.Equal("North", site.Name);
            Assert.Equal(8080, site.Port);
            Assert.Equal(new[] { "a", "b" }, site.Tags);
            Assert.Equal(new[] { "Hall", "Roof" }, site.Rooms.ConvertAll(room => room.Name));
        }

        public class Settings
        {
            public string Host { get; set; }
            public List<int> Ports { get; set; }
        }

        [Fact]
        public void SerializesTypedSettings()
        {
            // The sub folder does not exist yet, so Write must create it before Read can succeed.
            var file = Path.Combine(TestFiles.NewDirectory(), "sub", "settings.xml");
            var readerWriter = new XmlConfigReaderWriter<Settings>(file);

            // Reading a missing file reports failure but still gives a default object, not null.
            var missing = readerWriter.ReadVerbose();
            Assert.False(missing.Success);
            Assert.NotNull(missing.Result);

            readerWriter.Write(new Settings { Host = "bms", Ports = new List<int> { 1, 2 } });
            var read = readerWriter.Read();
            Assert.Equal("bms", read.Host);
            Assert.Equal(new[] { 1, 2 }, read.Ports);

            // Malformed XML is reported through Success rather than thrown.
            File.WriteAllText(file, "<broken");
            Assert.False(readerWriter.ReadVerbose().Success);
        }

        [Fact]
        public void ReadsColumnDefinitionsAndWritesDataLines()
        {
            // Each line gives a name, a number, T or F for mandatory, a type and, for LIM, a
            // default and a maximum; a line without a type is accepted.
            var definitions = ConfigDefinition.FromFile(TestFiles.Create("columns.def", "Name;120;T;STRING", "Level;40;F;LIM;0;100", "Free;10;F"));

            Assert.Equal(3, definitions.Count);
            // A mandatory STRING column gets an empty default, while the column without a type
            // gets null.
            Assert.True(definitions[0].Mandatory);
            Assert.Equal("", definitions[0].DefaultValue);
            Assert.Equal(ConfigDataType.LIM, definitions[1].DataType);
            Assert.Equal("0", definitions[1].DefaultValue);
            Assert.Equal("100", definitions[1].MaxValue);
            Assert.Null(definitions[2].DefaultValue);
            // LIM without its maximum and an unknown type such as DATE both raise
            // ArgumentException.
            Assert.Throws<System.ArgumentException>(() => ConfigDefinition.FromLine("Level;40;F;LIM;0", 0));
            Assert.Throws<System.ArgumentException>(() => ConfigDefinition.FromLine("Level;40;F;DATE", 0));

            // A leading apostrophe marks a comment line; it is stripped from Values and written
            // back by ToFile.
            var data = ConfigData.FromFile(TestFiles.Create("values.dat", "Lamp;50", "'Old;10"));
            Assert.True(data[1].IsComment);
            Assert.Equal(new[] { "Old", "10" }, data[1].Values);

            var output = Path.Combine(TestFiles.NewDirectory(), "out.dat");
            Assert.True(ConfigDefinition.ToFile(output, data));
            Assert.Equal(new[] { "Lamp;50", "'Old;10" }, File.ReadAllLines(output));
        }
    }
}
