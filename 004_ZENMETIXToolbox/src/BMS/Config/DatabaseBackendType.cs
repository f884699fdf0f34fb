/*
 * Lists database backends; Description attributes hold display names, and Unknown has none.
 */
using System.ComponentModel;

namespace ZENMETIX.Toolbox.BMS.Config
{
    public enum DatabaseBackendType
    {
        [Description("MSSQL")]
        SqlServer = 0x00,
        [Description("MySQL")]
        MySql = 0x01,
        Unknown = 0x02
    }
}
