/*
 * Tests whether an address lies between two bounds, both inclusive, using CompareTo, and parses
 * addresses written with zero-padded parts.
 */
using ZENMETIX.Toolbox.Data.Conversion;
using System;
using System.Net;
using System.Text.RegularExpressions;

namespace ZENMETIX.Toolbox.Data.Extensions
{
    public static class IPAdressExtensions
    {
        public static bool InRange(this IPAddress self, IPAddress from, IPAddress to)
        {

            if (self.CompareTo(from) < 0) { return false; }
            if (self.CompareTo(to) > 0) { return false; }

            return true;

        }


        public static IPAddress ParseIpAddressLeadingZeros(this string self)
        {

            // Each run of digits loses its leading zeros, but the group always keeps at least one
            // digit, so a part written 007 becomes 7 and 000 becomes 0.
            return IPAddress.Parse(Regex.Replace(self, "0*([0-9]+)", "${1}"));
        }
    }
}
