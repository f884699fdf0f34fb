/*
 * Small IP helpers: comparing endpoints, checking whether a string parses as an IP address, and
 * listing this machine's IPv4 addresses, either by DNS resolution of the host name or from the
 * active network adapters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;

namespace ZENMETIX.Toolbox.Net.Extensions {
    /// <summary>
    /// Erweiterungsmethoden für IPEndPoint
    /// </summary>
    public static class IPExtensions {

        /// <summary>
        ///   Überprüfung auf Gleichheit von IP oder IPEndPoint
        /// </summary>
        public static bool IsIdentical(this IPEndPoint self, IPEndPoint other) {
            // Two null endpoints are identical and exactly one null is not; otherwise port and
            // address must both match.
            if (self == null && other == null) {
                return true;
            }
            if (self == null || other == null) {
                return false;
            }

            return self.Port == other.Port && self.Address.Equals(other.Address);
        }


        public static IEnumerable<string> GetNetworkInterfaces() {
            // The host name is resolved through DNS, so the result depends on name resolution;
            // only IPv4 addresses remain, returned as text.
            return
                from ipa in Dns.GetHostAddresses(Dns.GetHostName())
                where ipa.AddressFamily == AddressFamily.InterNetwork
                select ipa.ToString();


        }

        public static bool IsIpAddress(this string value) {
            IPAddress tmp;
            // Accepts IPv4 and IPv6 notation; the parsed address is discarded.
            return IPAddress.TryParse(value, out tmp);
        }

        /// <summary>
        /// Gibt alle lokalen IPs zurück um zu wissen welche dieser Rechner braucht
        /// </summary>
        public static List<IPAddress> GetLocalIpv4Addresses() {
            var res = new List<IPAddress>();
            foreach (var adapter in NetworkInterface.GetAllNetworkInterfaces()) {
                // Adapters that are not up are skipped, so their addresses are not listed.
                if (adapter.OperationalStatus != OperationalStatus.Up) {
                    continue;
                }
                foreach (var info in adapter.GetIPProperties().UnicastAddresses) {
                    if (info.Address.AddressFamily == AddressFamily.InterNetwork) {
                        res.Add(info.Address);
                    }
                }
            }
            return res;
        }
    }
}
