/*
 * Exposes read-only reporting settings: API port, company name and logo file.
 */
namespace ZENMETIX.Toolbox.BMS.Config
{
    public interface IReportingConfig
    {
        ushort ApiPort { get; }
        string CompanyName { get; }
        string LogoFileName { get; }
    }
}
