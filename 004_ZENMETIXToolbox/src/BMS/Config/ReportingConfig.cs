/*
 * Settings for the reporting API, loaded through ConfigProvider.GetConfig from the named file. The
 * constructor defaults are HTTP port 22000, HTTPS port 22001, a company name and a logo file name.
 */
using ConfigImport;
using ConfigImport.Attributes;

namespace ZENMETIX.Toolbox.BMS.Config
{
    [ConfigFileName(@"xio.Reporting.cfg")]
    public class ReportingConfig : IReportingConfig
    {
        public ReportingConfig()
        {
            ApiPort = 22000;
            ApiHttpsPort = 22001;
            CompanyName = "QualaToAutomation";
            LogoFileName = "logo.png";
        }

        /// <summary>
        /// A ushort limits ports to 0 through 65535.
        /// </summary>
        [Config("xio.Reporting.ApiPort")]
        public ushort ApiPort { get; set; }

        [Config("xio.Reporting.ApiHttpsPort")]
        public ushort ApiHttpsPort { get; set; }

        [Config("xio.Reporting.CompanyName")]
        public string CompanyName { get; set; }

        [Config("xio.Reporting.LogoFileName")]
        public string LogoFileName { get; set; }
    }
}
