using System.Collections.Generic;
using System.IO;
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
            new ConfigReaderWriterCsv(file).Load(null, list);

            Assert.Equal(3, list.Count);
            Assert.Equal(ConfigState.Comment, list[0].State);
            Assert.Equal("10.0.0.1", list[1].Ip);
            Assert.Equal(3671, list[1].Port);
            Assert.Equal("GW Hall", list[1].Name);
            Assert.Equal("1.1.0", list[1].IndividualAddress);
            Assert.Equal("", list[1].Options);
            Assert.Equal(ConfigState.Disabled, list[2].State);
            Assert.Equal("GW Old", list[2].Name);

            list[1].Name = "GW1";
            Assert.True(new ConfigReaderWriterCsv(file, file + ".old").Save(list, null, false));
            Assert.Equal(new[]
                {
                    "' KNX gateways",
                    "10.0.0.1;IP-Router;3671;GW1;Hall;Main;;0001;AUTH;1.1.0",
                    "'10.0.0.2;IP-Router;3671;GW Old;;;;;;"
                },
                File.ReadAllLines(file));
        }
    }
}
