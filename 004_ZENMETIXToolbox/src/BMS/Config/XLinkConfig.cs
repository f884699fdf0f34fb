using System.Net;
using ConfigImport;
using ConfigImport.Attributes;

namespace ZENMETIX.Toolbox.BMS.Config
{
    /// <summary>
    /// Configuration for the XLINK / zenmetixEmsu server
    /// </summary>
    [ConfigFileName("zenmetixXLink.40.cfg")]
    public class XLinkConfig
    {
        public XLinkConfig()
        {
            RedundancyEnabled = false;
            MainServerIpAddressStr = "";
            BackupServerIpAddressStr = "";
            MainServerPort = 14732;
            Pin = "";
            Password = "";
	        ConnectionTimeout = 10;
        }

        /// <summary>
        /// Determines if redundancy is active
        /// </summary>
        [Config("XLINK.Redundancy")]
        public bool RedundancyEnabled { get; set; }

        /// <summary>
        /// The main XLINK server IP address.
        /// <remarks>Use this property for the serialization/deserialization of the IP address</remarks>
        /// </summary>
        [Config("XLINK.MainServerIPAddress")]
        public string MainServerIpAddressStr { get; set; }

        /// <summary>
        /// The backup XLINK server IP address.
        /// <remarks>Use this property for the serialization/deserialization of the IP address</remarks>
        /// </summary>
        [Config("XLINK.BackupServerIPAddress")]
        public string BackupServerIpAddressStr { get; set; }

        /// <summary>
        /// The server communication port. Default is 14732.
        /// </summary>
        [Config("XLINK.MainServerPort")]
        public ushort MainServerPort { get; set; }

        /// <summary>
        /// The server communication PIN. Default is empty.
        /// <remarks>This property is deprecated and will be unused in the future. Credentials are now stored on the server, not on the client.</remarks>
        /// </summary>
        [Config("XLINK.PIN")]
        public string Pin { get; set; }

        /// <summary>
        /// The server communication password. Default is empty.
        /// <remarks>This property is deprecated and will be unused in the future. Credentials are now stored on the server, not on the client.</remarks>
        /// </summary>
        [Config("XLINK.Password")]
        public string Password { get; set; }

        /// <summary>
        /// Indicates the connection timeout in seconds. Default is 10 s.
        /// </summary>
        [Config("XLINK.ConnectionTimeout")]
        public int ConnectionTimeout { get; set; }

        /// <summary>
        /// This property returns an <see cref="IPAddress"/> object representing the <see cref="MainServerIpAddressStr"/> string property.
        /// This property returns null if the string cannot be parsed to an <see cref="IPAddress"/>, for example if it is empty.
        /// <remarks>If you are deserializing from a configuration, use <see cref="MainServerIpAddressStr"/> and don't serialize this property.</remarks>
        /// </summary>
        public IPAddress MainServerIpAddress
        {
            get
            {
                if (IPAddress.TryParse(MainServerIpAddressStr, out var mainServerIp))
                {
                    return mainServerIp;
                }

                return null;
            }
        }

        /// <summary>
        /// This property returns an <see cref="IPAddress"/> object representing the <see cref="BackupServerIpAddressStr"/> string property.
        /// This property returns null if the string cannot be parsed to an <see cref="IPAddress"/>, for example if it is empty.
        /// <remarks>If you are deserializing from a configuration, use <see cref="BackupServerIpAddressStr"/> and don't serialize this property.</remarks>
        /// </summary>
        public IPAddress BackupServerIpAddress
        {
            get
            {
                if (IPAddress.TryParse(BackupServerIpAddressStr, out var backupServerIp))
                {
                    return backupServerIp;
                }

                return null;
            }
        }
    }
}
