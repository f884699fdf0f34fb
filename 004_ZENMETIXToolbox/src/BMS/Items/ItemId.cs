/*
 * Holds constant ids of server items. These are backslash-separated paths grouped by area: server
 * state, license counts, web manager, web server and database. Two helpers split any id, not just
 * these constants, into its parent path and its last segment.
 */
using System;
using System.Linq;

namespace ZENMETIX.Toolbox.BMS.Items
{
    public static class ItemId
    {
        public const String
            Xio                                     = @"QualaTo\XIO",
            Modules                                 = @"QualaTo\Modules",
            IsRedundantServerConnected              = @"QualaTo\Server\IsRedundantServerConnected",
            Version                                 = @"QualaTo\Server\Version",
            Now                                     = @"QualaTo\Today\Now";

        public const String
            LicensedItems                           = @"QualaTo\Server\License\LicensedItems",
            UsedItems                               = @"QualaTo\Server\License\UsedItems",
            LicensedVirtualItems                    = @"QualaTo\Server\License\LicensedVirtualItems",
            UsedVirtualItems                        = @"QualaTo\Server\License\UsedVirtualItems",
            LicensedConnections                     = @"QualaTo\Server\License\LicensedConnections",
            UsedConnections                         = @"QualaTo\Server\License\UsedConnections",
            LicenseId                               = @"QualaTo\Server\License\LicenseID";

        public const String
            WebManagerPort                          = @"QualaTo\Server\WebManager\Port",
            WebManagerTlsPort                       = @"QualaTo\Server\WebManager\TlsPort",
            WebManagerVersion                       = @"QualaTo\Server\WebManager\Version",
            WebManagerStatus                        = @"QualaTo\Server\WebManager\Status";

        public const String
            WebServerPort                           = @"QualaTo\Server\WebServer\Port",
            WebServerTlsPort                        = @"QualaTo\Server\WebServer\TlsPort",
            WebServerVersion                        = @"QualaTo\Server\WebServer\Version",
            WebServerStatus                         = @"QualaTo\Server\WebServer\Status";

        public const String
            DatabaseEnabled                         = @"QualaTo\Server\Database\Enabled",
            DatabaseConnected                       = @"QualaTo\Server\Database\Connected",
            DatabaseName                            = @"QualaTo\Server\Database\Name",
            DatabaseDriver                          = @"QualaTo\Server\Database\Driver",
            DatabaseSize                            = @"QualaTo\Server\Database\Size",
            DatabaseConnectionString                = @"QualaTo\Server\Database\ConnectionString",
            DatabaseVersion                         = @"QualaTo\Server\Database\Version",
            DatabaseQueueCount                      = @"QualaTo\Server\Database\QueueCount",
            DatabaseSynchronized                    = @"QualaTo\Server\Database\Synchronized",
            DatabaseMigrationStatus                 = @"QualaTo\Server\Database\MigrationStatus";

        /// <summary>
        /// Cuts at the last backslash. For example, @"QualaTo\Server\Version" gives
        /// @"QualaTo\Server", and an id with no backslash gives "". A null id throws.
        /// </summary>
        public static string GetParent(string itemId)
        {
            var pos = itemId.LastIndexOf("\\", StringComparison.InvariantCulture);
            return pos < 0 ? string.Empty : itemId.Remove(pos);
        }

        /// <summary>
        /// Split always yields at least one element, so Last does not throw. For example,
        /// @"QualaTo\Today\Now" gives "Now", "Now" gives "Now", and a trailing backslash gives "".
        /// For ids without a trailing backslash, GetParent plus a backslash plus GetName rebuilds
        /// the id.
        /// </summary>
        public static string GetName(string itemId)
        {
            return itemId.Split('\\').Last();
        }
    }
}
