/*
 * Turns text into an IPAddress, accepting the IPAddress field names listed below in any case as
 * well as numeric address notation.
 */
using System.Net;
using ZENMETIX.Toolbox.Base.Delegates;

namespace ZENMETIX.Toolbox.Data.Extensions
{
   public static class StringExtensionsNetwork
   {
      public static IPAddress ToIPAddress(this string self, ProducerDelegate<IPAddress> emptyAddressGenerator = null)
      {
         // Empty text yields the generator's address when a generator is given, otherwise
         // IPAddress.None.
         if (self.IsNullOrEmpty()) { return emptyAddressGenerator != null ? emptyAddressGenerator() : IPAddress.None; }
         // Trimming and lower-casing let " Loopback " match "loopback". The same trimmed text goes
         // to IPAddress.Parse, which throws FormatException on text it cannot parse.
         string cmpstring = self.ToLowerInvariant().Trim();
         switch (cmpstring)
         {
            case "any":          return IPAddress.Any;
            case "ipv6any":      return IPAddress.IPv6Any;
            case "loopback":     return IPAddress.Loopback;
            case "ipv6loopback": return IPAddress.IPv6Loopback;
            case "none":         return IPAddress.None;
            case "ipv6none":     return IPAddress.IPv6None;
         }
         return IPAddress.Parse(cmpstring);
      }
   }
}
