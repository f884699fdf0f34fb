/*
 * Gives IPAddress and IPEndPoint a total ordering usable for sorting. Nulls sort first. Addresses
 * are ordered by address family, then by byte length, then byte by byte. Endpoints compare their
 * addresses before their ports.
 */
using System.Diagnostics.CodeAnalysis;
using System.Net;


namespace ZENMETIX.Toolbox.Data.Extensions
{
   public static class NetworkExtensions
   {
      [ExcludeFromCodeCoverage]
      public static int CompareTo(this IPAddress self, IPAddress other)
      {
         if (self == null && other == null) { return 0; }
         if (self == null) return -1;
         if (other == null) return 1;

         if(self.Equals(other))
         {
            return 0;
         }
         if (self.AddressFamily != other.AddressFamily)
         {
            // Families are ordered by their numeric AddressFamily value, so every IPv4 address
            // (InterNetwork, 2) sorts before every IPv6 address (InterNetworkV6, 23).
            return ((int)self.AddressFamily - (int)other.AddressFamily);
         }

         byte[] bytesS = self.GetAddressBytes();
         byte[] bytesO = other.GetAddressBytes();

         if (bytesS.Length != bytesO.Length)
         {
            return bytesS.Length - bytesO.Length;
         }

         int len = bytesS.Length;
         for (int i = 0; i < len; i++)
         {
            int cmp = bytesS[i] - bytesO[i];
            if (cmp != 0) { return cmp; }
         }

         return 0;
      }

      [ExcludeFromCodeCoverage]
      public static int CompareTo(this IPEndPoint self, IPEndPoint other)
      {
         if (self == null && other == null) { return 0; }
         if (self == null) return -1;
         if (other == null) return 1;

         int cmp = self.Address.CompareTo(other.Address);
         if (cmp != 0) return cmp;

         // Ports lie in 0..65535, so this difference cannot overflow.
         return self.Port - other.Port;
      }
   }
}
