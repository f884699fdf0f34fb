/*
 * Builds item ids from a KNX gateway address and a group address, and decodes a two-byte
 * diagnostic value. BmsItemId first normalizes the group address through ExpandKnxAdress, then
 * accepts "broadcast" or a parseable IP, and prefixes a fixed path. Dpt237600 splits the value
 * into a DALI address, mode bits and fault flags, and AbbDiagnostic reads one of those flags under
 * another name.
 */
using System;
using System.Net;
using ZENMETIX.Toolbox.Data.Conversion;
using ZENMETIX.Toolbox.Data.Extensions;

namespace ZENMETIX.Toolbox.KNX
{
    public static class KnxHelper
    {

        #region == NEW from 4.0.2 ==

        public static string BmsItemId(string knxIp, string knxAddress)
        {
            var squashedKnxAdr = ExpandKnxAdress(knxAddress);
            if (squashedKnxAdr == null)
                return null;            // invalid group address

            // replace known unknown ip addresses with 'BROADCAST'
            switch (knxIp.ToLowerInvariant())
            {
                // Keywords match in any case; "none" and "any" give no id, while "broadcast" in
                // any casing becomes the literal BROADCAST.
                case "none":
                case "any":
                    return null;
                case "broadcast":
                    return "QualaTo\\XIO\\KNX\\".Append("BROADCAST", "\\", squashedKnxAdr);
            }

            // Text that IPAddress.Parse rejects is caught below, so a malformed IP gives null
            // rather than an exception.
            try
            {
                switch (IPAddress.Parse(knxIp).AddressFamily)
                {
                    case System.Net.Sockets.AddressFamily.InterNetwork:
                    case System.Net.Sockets.AddressFamily.InterNetworkV6:
                        break;
                    default:
                        return null;          // invalid ip address
                }
            }
            catch (Exception)
            {
                return null;              // invalid ip address
            }

            return "QualaTo\\XIO\\KNX\\".Append(knxIp, "\\", squashedKnxAdr);
        }

        /// <summary>
        /// Returns a normalized group address or null. Every invalid case, including non-numeric
        /// parts, empty parts and values beyond the limits, ends in the catch.
        /// </summary>
        public static string ExpandKnxAdress(string knxAddress)
        {
            try
            {
                if (knxAddress.IsNullOrEmpty())
                    return null;

                var parts = knxAddress.Split("/");
                if (parts.Length < 2)
                    return null;
                if (parts.Length > 3)
                    return null;

                var main = ushort.Parse(parts[0]);
                var middle = ushort.Parse(parts[1]);

                if (parts.Length == 2)
                {
                    // this logic will not work for generic group address range checks, but
                    // it will match for KNX main group 15 which uses a 3-2-7 address structure
                    if (main > 31)
                        throw new Exception();
                    if (middle > 2047)
                        throw new Exception();

                    // Example: "1/5" becomes "001/005", and "1/2047" becomes "001/2047".
                    return string.Format("{0:000}/{1:000}", main, middle);
                }
                else
                {
                    if (main > 31)
                        throw new Exception();
                    if (middle > 0x07)
                        throw new Exception();

                    var sub = ushort.Parse(parts[2]);
                    if (sub > 255)
                        throw new Exception();

                    // Example: "1/2/3" becomes "01/2/003"; "1/8/3" fails the middle check and
                    // yields null.
                    return string.Format("{0:00}/{1}/{2:000}", main, middle, sub);
                }
            }
            catch (Exception)
            {
            }

            return null;
        }
        #endregion

        #region == DPT237600 ==

        public class Dpt237600
        {

            public int DaliAddress { get; set; }
            public bool IsGroup { get; set; }
            public bool IsResponse { get; set; }
            public bool FaultLamp { get; set; }
            public bool FaultBallast { get; set; }
            public bool FaultConverter { get; set; }

            public Dpt237600(object value)
            {
                // On a little-endian machine b0 is the low byte. Example: 0x0345 gives b0 0x45, so
                // the address is 5, IsGroup is true because of bit 6 and IsResponse is true
                // because bit 7 is clear; b1 0x03 sets FaultLamp and FaultBallast.
                var data = BitConverter.GetBytes(value.ConvertTo<ushort>());

                var b0 = data[0];
                var b1 = data[1];

                var addr = (int)b0;
                addr &= 0x3f;

                DaliAddress = addr;
                IsGroup = (b0 & (1 << 6)) > 0;
                IsResponse = (b0 & (1 << 7)) == 0;

                FaultLamp = (b1 & (1 << 0)) > 0;
                FaultBallast = (b1 & (1 << 1)) > 0;
                FaultConverter = (b1 & (1 << 2)) > 0;
            }
            
        }

        public class AbbDiagnostic : Dpt237600
        {
            public AbbDiagnostic(object value) : base(value)
            {
            }

            /// <summary>
            /// Reads and writes the same bit-2 flag as FaultConverter.
            /// </summary>
            public bool TestSupported
            {
                get { return FaultConverter; }
                set { FaultConverter = value; }
            }
        }

        #endregion

    }
}
