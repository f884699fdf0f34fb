/*
 * Tests Key:Value .cfg files mapped onto config objects by key prefix. Values are read with
 * defaults for missing keys and saved back in key order, keeping unrelated lines. Some values are
 * written only when their condition holds. Also checks the static comment-line helpers.
 */
using System.IO;
using Xunit;
using ZENMETIX.Toolbox.BMS.Config;
using ZENMETIX.Toolbox.Config;

namespace ZENMETIX.Toolbox.Tests
{
    /// <summary>
    /// INI-style Key:Value .cfg files to objects and back
    /// </summary>
    public class IniConfigTests
    {
        [Fact]
        public void LoadsAndSavesConfigObjects()
        {
            var file = TestFiles.Create("xio.Reporting.cfg",
                "xio.Reporting.ApiPort: 23000",
                "xio.Reporting.CompanyName :ACME",
                "xio.Reporting.LogoFileName:brand.png",
                "Other.Key:kept");

            // Keys with the xio.Reporting. prefix fill the properties, and spaces around the colon
            // are trimmed. ApiHttpsPort is missing, so it keeps its default of 22001.
            var config = new ConfigReaderWriter(file).Create<ReportingConfig>();

            Assert.Equal(23000, config.ApiPort);
            Assert.Equal(22001, config.ApiHttpsPort);
            Assert.Equal("ACME", config.CompanyName);
            Assert.Equal("brand.png", config.LogoFileName);

            config.ApiHttpsPort = 23001;
            // The saved file is in key order. The unrelated Other.Key line is kept, ApiHttpsPort
            // is added, and whitespace around colons is dropped.
            Assert.True(new ConfigReaderWriter(file, file + ".old").Save(config));
            Assert.Equal(new[]
                {
                    "Other.Key:kept",
                    "xio.Reporting.ApiHttpsPort:23001",
                    "xio.Reporting.ApiPort:23000",
                    "xio.Reporting.CompanyName:ACME",
                    "xio.Reporting.LogoFileName:brand.png"
                },
                File.ReadAllLines(file));
        }

        [Fact]
        public void WritesOnlyValuesThatPassTheirCondition()
        {
            var file = TestFiles.Create("zenmetixOPCSystem.35.cfg", "XDB.UserID:admin", "XDB.UseIntegratedSecurity:F");
            // These keys use the XDB. prefix, and "F" reads as false.
            var settings = new ConfigReaderWriter(file).Create<DatabaseSettings>();
            Assert.Equal("admin", settings.DbUser);
            Assert.False(settings.UseIntegratedSecurity);

            Assert.True(new ConfigReaderWriter(file, file + ".old").Save(settings));
            var written = File.ReadAllText(file);
            // Port is not written while unset. After it is set to 3306 it appears, so its write
            // condition depends on its value.
            Assert.DoesNotContain("XDB.Port", written);

            settings.Port = 3306;
            Assert.True(new ConfigReaderWriter(file, file + ".old").Save(settings));
            Assert.Contains("XDB.Port:3306", File.ReadAllLines(file));
        }

        [Fact]
        public void RecognisesCommentLines()
        {
            // A line is a comment only when the quote comes first after leading whitespace.
            // RemoveCommentTags strips that leading tag, and FilterCommentLines returns null for a
            // comment line.
            Assert.True(ConfigReaderWriter.IsCommentLine("  'disabled"));
            Assert.False(ConfigReaderWriter.IsCommentLine("Key:'value"));
            Assert.Equal("Key:1", ConfigReaderWriter.RemoveCommentTags("'Key:1", "'"));
            Assert.Null(ConfigReaderWriter.FilterCommentLines("'Key:1", "'"));
        }
    }
}
