using System;
using System.Net;
using ZENMETIX.Toolbox.Data.Extensions;

namespace Zenmetix.Bms.Platform.WorkspaceConverter.ViewModel.WorkspaceConversion
{
    /// <summary>
    /// One KNX gateway, read from a line of zenmetixGatewayDefinitions.35.dat:
    /// Ip;GatewayType;Port;Name;Location;Description;Options;ManagementCode;DeviceAuthCode;IndividualAddress
    /// </summary>
    public class GatewayDefinition
    {
        private const string cKnxPath__ = @"QualaTo\XIO\KNX\";

        private readonly string[] mFields__;

        public GatewayDefinition(string line)
        {
            mFields__ = line.Split(';');
            if (mFields__.Length < 4 || !IPAddress.TryParse(mFields__[0].Trim(), out _) || mFields__[3].Trim().IsNullOrEmpty())
            {
                throw new FormatException($"Invalid gateway definition: {line}");
            }

            Line = line;
            Address = mFields__[0];
            Name = mFields__[3].Trim();
        }

        /// <summary>
        /// The line as read from the file
        /// </summary>
        public string Line { get; }

        public string Name { get; set; }

        /// <summary>
        /// The IP address as written in the file
        /// </summary>
        public string Address { get; }

        public bool CheckIpAddress(string address)
        {
            return !address.IsNullOrEmpty() && address.Trim() == Address.Trim();
        }

        /// <summary>
        /// The item path prefix with the IP address, with doubled backslashes when escaped (as in Lua strings)
        /// </summary>
        public string GetIpPath(bool escaped)
        {
            return GetPath(Address.Trim(), escaped);
        }

        /// <summary>
        /// The item path prefix with the name, with doubled backslashes when escaped (as in Lua strings)
        /// </summary>
        public string GetNamePath(bool escaped)
        {
            return GetPath(Name, escaped);
        }

        /// <summary>
        /// The 4.0 line: Ip;GatewayType;Port;Name;Location;Description;IndividualAddress;NetworkCardIp;ManagementCode;DeviceAuthCode
        /// </summary>
        public override string ToString()
        {
            return string.Join(";", Field(0), Field(1), Field(2), Name, Field(4), Field(5), Field(9), "", Field(7), Field(8));
        }

        private string Field(int index)
        {
            return index < mFields__.Length ? mFields__[index] : "";
        }

        private static string GetPath(string gateway, bool escaped)
        {
            var path = cKnxPath__ + gateway + @"\";
            return escaped ? path.Replace(@"\", @"\\") : path;
        }
    }
}
