using System.Collections;
using System.Diagnostics.CodeAnalysis;
using System.Net.Sockets;


namespace ZENMETIX.Toolbox.Data.Extensions
{
   public static class SocketExtension
   {
      /// <summary>
      /// Check for available data on socket
      /// </summary>
      /// <param name="self">The socket to check</param>
      /// <param name="mikroSeconds">Maximum time to wait for results</param>
      /// <returns>true when socket has readable data, otherwise false</returns>
      [ExcludeFromCodeCoverage]
      public static bool SelectRead(this Socket self, int mikroSeconds)
      {
         var list = new ArrayList {self};
         Socket.Select(list, null, null, mikroSeconds);
         return list.Count > 0;
      }
   }
}
