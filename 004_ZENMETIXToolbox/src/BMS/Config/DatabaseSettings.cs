/*
 * Defines two settings classes whose properties map to config keys through Config attributes. The
 * constructors set defaults that stay in place until a file is loaded. OpcSystemConfig names its
 * file and can be loaded with ConfigProvider.GetConfig. DatabaseSettings has no file-name
 * attribute, so passing it to GetConfig throws. The database backend is kept as an enum field, is
 * written and read as text through DatabaseTypeStr, and changes what Host returns.
 */
using System;
using ConfigImport;
using ConfigImport.Attributes;
using ZENMETIX.Toolbox.Data.Conversion;
using ZENMETIX.Toolbox.Data.Enumeration;

namespace ZENMETIX.Toolbox.BMS.Config
{
    public class DatabaseSettings
    {
        /// <summary>
        /// Raw host as it was set. The Host getter may return something else for MySql.
        /// </summary>
        protected string mHost_;

        /// <summary>
        /// Plain field with no config key of its own. Config loading reaches it only through
        /// DatabaseTypeStr.
        /// </summary>
        public DatabaseBackendType DatabaseBackendType;

        public DatabaseSettings()
        {
            Host = ".";
            UseIntegratedSecurity = true;
            DbUser = "sa";
            DbPassword = "";
            DbName = "";
            Instance = null;
            ConnectionTimeout = 15;
            CommandTimeout = 60;
            LongCommandTimeout = 300;
            UseDSN = false;
            DSNToUse = "QUALATO_SERVER_DSN";
            DatabaseBackendType = DatabaseBackendType.SqlServer;
            HistoricalEnabled = true;
            AutoPurge = false;
            DeleteOldTrending = true;
            AutoPurgeDataCount = 100000;
        }

        [Config("SYS.Historizing")]
        public Boolean HistoricalEnabled { get; set; }

        /// <summary>
        /// The enum is converted to and from its description text. Text that does not parse sets
        /// Unknown instead of throwing.
        /// </summary>
        [Config("XDB.DatabaseType")]
        public String DatabaseTypeStr
        {
            get { return EnumHelper.GetEnumDescription(DatabaseBackendType); }
            set
            {
                DatabaseBackendType backendType;
                DatabaseBackendType = EnumHelper.TryParseDescription(value, true, out backendType)
                    ? backendType
                    : DatabaseBackendType.Unknown;
            }
        }

        [Config("XDB.UseIntegratedSecurity")]
        public Boolean UseIntegratedSecurity { get; set; }

        [Config("XDB.UserID")]
        public String DbUser { get; set; }

        [Config("XDB.Password")]
        public String DbPassword { get; set; }

        [Config("XDB.Hostname")]
        public String Host
        {
            get
            {
                // For MySql, a null, empty, "." or "(local)" host becomes "localhost". Other
                // backends get the stored value unchanged. For example, with Host set to ".",
                // SqlServer returns "." and MySql returns "localhost", so saving a loaded MySql
                // setting writes "localhost" back.
                if (DatabaseBackendType == DatabaseBackendType.MySql)
                {
                    if (String.IsNullOrEmpty(mHost_) || mHost_ == "." || mHost_ == "(local)")
                        return "localhost";
                }
                return mHost_;
            }
            set { mHost_ = value; }
        }

        [Config("XDB.Instance")]
        public String Instance { get; set; }

        /// <summary>
        /// Port is nullable and has no constructor default, so it stays null unless something sets
        /// it.
        /// </summary>
        [Config("XDB.Port")]
        [ConfigCondition(ConfigConditionAttribute.ConfigMethod.Write, ConfigConditionAttribute.ConfigConditonMethod.NotNull)]
        public int? Port { get; set; }

        [Config("XDB.ConnectionTimeout")]
        public UInt32 ConnectionTimeout { get; set; }

        [Config("XDB.CommandTimeout")]
        public UInt32 CommandTimeout { get; set; }

        [Config("XDB.LongCommandTimeout")]
        public UInt32 LongCommandTimeout { get; set; }

        [Config("XDB.AutoPurge")]
        public Boolean AutoPurge { get; set; }

        [Config("XDB.AutoPurgeDataCount")]
        public Int32 AutoPurgeDataCount { get; set; }

        [Config("XDB.DeleteOldTrending")]
        public Boolean DeleteOldTrending { get; set; }

        /// <summary>
        /// DbName has no config key, so loading never changes it. It stays "" unless code sets it.
        /// </summary>
        public String DbName { get; set; }

        [Config("XDB.UseDSN")]
        public Boolean UseDSN { get; set; }

        [Config("XDB.DataSource")]
        public String DSNToUse { get; set; }
    }

    [ConfigFileName(@"zenmetixOPCSystem.35.cfg")]
    public class OpcSystemConfig
    {
        public OpcSystemConfig()
        {
            OpcInterfaceEnabled = true;
            TestModeEnabled = false;
            // NaN marks an unknown location. Callers must test with double.IsNaN, because NaN
            // never compares equal to itself.
            LocationLatitude = double.NaN;
            LocationLongitude = double.NaN;
            LocationElevation = double.NaN;
        }

        [Config("SYS.OPCInterfaceEnabled")]
        public Boolean OpcInterfaceEnabled { get; set; }

        [Config("SYS.TestMode")]
        public Boolean TestModeEnabled { get; set; }

        [Config("SYS.GeoLatitude")]
        public Double LocationLatitude { get; set; }

        [Config("SYS.GeoLongitude")]
        public Double LocationLongitude { get; set; }

        [Config("SYS.GeoElevation")]
        public Double LocationElevation { get; set; }
    }
}
