/*
 * Reads stream contents without disturbing the caller's position. Each GetBytes overload saves
 * Position, seeks, reads into a new array and then restores Position. The stream must support
 * Length, Position and seeking. ReadableSize reports how many bytes lie after the current
 * position.
 */
using System.Diagnostics.CodeAnalysis;
using System.IO;


namespace ZENMETIX.Toolbox.Data.Extensions
{
   [ExcludeFromCodeCoverage]
   public static class StreamExtensions
   {
      /// <summary>
      /// Returns the rest available bytes from position. <see cref="Stream.Length"/> - <see cref="Stream.Position"/>
      /// </summary>
      /// <param name="self">the stream</param>
      /// <returns>the byte counter</returns>
      public static long ReadableSize(this Stream self)
      {
         return self.Length - self.Position;
      }

      public static byte[] GetBytes(this Stream self)
      {
         // The array is sized to the whole stream, and the Length-to-int cast limits that size to
         // the int range.
         int streamLen    = (int) self.Length;
         var bufferStream = new byte[streamLen];
         long curPos = self.Position;
         self.Position = 0;
         self.Read(bufferStream, 0, streamLen);
         self.Position = curPos;
         return bufferStream;
      }

      public static byte[] GetBytes(this Stream self, int offset)
      {
         // Example: with Length 100 and offset 30, a 70-byte array receives bytes 30..99.
         int streamLen    = (int) self.Length - offset;
         var bufferStream = new byte[streamLen];
         long curPos = self.Position;
         self.Position = offset;
         self.Read(bufferStream, 0, streamLen);
         self.Position = curPos;
         return bufferStream;
      }

      public static byte[] GetBytes(this Stream self, int offset, int lenW)
      {
         int streamLen = (int) self.Length - offset;
         // lenW caps the count: with Length 100 and offset 30, lenW 20 reads 20 bytes, while lenW
         // 90 is cut to the 70 available.
         if (lenW < streamLen)
         {
            streamLen = lenW;
         }
         byte[] bufferStream = new byte[streamLen];
         long curPos = self.Position;
         self.Position = offset;
         self.Read(bufferStream, 0, streamLen);
         self.Position = curPos;
         return bufferStream;
      }
   }
}
