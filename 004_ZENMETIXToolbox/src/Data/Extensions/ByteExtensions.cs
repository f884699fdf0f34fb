/*
 * Helpers for byte buffers: hex text in both directions, a forward search for a byte pattern, and
 * gzip compression into a new array.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace ZENMETIX.Toolbox.Data.Extensions
{
    public static class ByteExtensions
    {
        /// <summary>
        /// BitConverter.ToString writes uppercase pairs joined by dashes, so {0x0A, 0xFF} gives
        /// "0A-FF" and then "0AFF". A null array gives null.
        /// </summary>
        public static string ToHex(this byte[] self) { return (self == null) ? null : System.BitConverter.ToString(self).Replace("-", ""); }

        public static List<byte> FromHexString(this string self)
        {
            // Empty input, or an odd number of characters, gives an empty list instead of an
            // error.
            if (self.IsNullOrEmpty()              || self.Length % 2 != 0)
            {
                return new List<byte>();
            }
            var result = new List<byte>();
            var nChars = self.Length / 2;

            for (var i = 0; i < nChars; i++)
            {
                // Each pair of characters becomes one byte, so "0AFF" yields 10 and 255. A non-hex
                // character makes byte.Parse throw a FormatException.
                result.Add(byte.Parse(self.Substring(i * 2, 2), NumberStyles.HexNumber));
            }

            return result;
        }

        public static int IndexOf(this byte[] self, byte[] pattern) { return IndexOf(self, pattern, 0); }

        public static int IndexOf(this byte[] self, byte[] pattern, int offset)
        {
            var sourceLength  = self.Length;
            var patternLength = pattern.Length;

            // Both guards return -1 when the search cannot start. Otherwise the scan tests every
            // start position from offset up to the last one where the whole pattern still fits.
            if (sourceLength < offset)                 return -1;
            if (sourceLength < offset + (patternLength - 1)) return -1;

            // Example: self {1,2,3,2,3} with pattern {2,3} and offset 2 tests starts 2 and 3, and
            // returns 3. An empty pattern matches at offset itself.
            for (var outerIndex = offset; outerIndex <= (sourceLength - patternLength); outerIndex++)
            {
                var found = true;

                for (var innerIndex = 0; innerIndex < patternLength; innerIndex++)
                {
                    if (self[outerIndex + innerIndex] != pattern[innerIndex])
                    {
                        found = false;

                        break;
                    }
                }

                if (found)
                {
                    return outerIndex;
                }
            }


            return -1;
        }

        /// <summary>
        ///     Compresses bytes with gzip using .NET's <see cref="System.IO.Compression.GZipStream" />
        /// </summary>
        /// <param name="data">Bytes to compress</param>
        /// <returns>
        ///     <paramref name="data" /> compressed with gzip
        /// </returns>
        public static byte[] GZipCompress(this byte[] data)
        {
            var st = new MemoryStream();
            using (var input =
                new System.IO.Compression.GZipStream(st, System.IO.Compression.CompressionMode.Compress))
            {
                input.Write(data, 0, data.Length);
                input.Flush();
                input.Close();
            }

            // The stream is read only after the GZipStream has been closed, because closing writes
            // the end of the gzip data. MemoryStream.ToArray still works on a closed stream.
            return st.ToArray();
        }
    }
}
