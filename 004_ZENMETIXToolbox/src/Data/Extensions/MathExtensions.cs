/*
 * Comparison and bit helpers, as extensions on any comparable or convertible value. Range checks
 * and clamping build a tuple and reuse TupleExtensions, so both bounds are inclusive. The bit
 * methods convert the value to ulong with Converter.ConvertTo, change it, and convert the result
 * back to T.
 */
using ZENMETIX.Toolbox.Data.Conversion;
using System;
using System.Collections.Generic;

namespace ZENMETIX.Toolbox.Data.Extensions
{
    public static class MathExtensions
    {
        public static bool Between<TC, TV1, TV2>(this TC self, TV1 from, TV2 to) where TV1 : IComparable where TV2 : IComparable where TC : IComparable
        {
            return new Tuple<TV1, TV2>(from, to).Between(self);
        }

        public static bool InRange<TC, TV1, TV2>(this TC self, TV1 from, TV2 to) where TV1 : IComparable where TV2 : IComparable where TC : IComparable
        {
            return new Tuple<TV1, TV2>(from, to).InRange(self);
        }

        public static bool InRange<TC, TV1, TV2>(this TC self, IEnumerable<Tuple<TV1, TV2>> ranges) where TV1 : IComparable where TV2 : IComparable where TC : IComparable
        {
            foreach (var range in ranges)
            {
                // Returns true as soon as one range holds the value; with no ranges the result is
                // false.
                if (range.InRange(self)) { return true; }
            }

            return false;
        }

        public static TC ToRange<TC, TV>(this TC self, TV from, TV to) where TV : IComparable where TC : IComparable
        {
            return new Tuple<TV, TV>(from, to).ToRange(self);
        }


        public static T Max<T>(this T self, T to) where T : IComparable
        {
            // On a tie, to is returned; Min does the same.
            return self.CompareTo(to) > 0 ? self : to;
        }

        public static T Min<T>(this T self, T to) where T : IComparable
        {
            return self.CompareTo(to) < 0 ? self : to;
        }

        public static double CalculatePercentages(this double self, double percentages)
        {
            // Example: 200.0 with 15 gives 200 / 100 * 15 = 30.
            return self / 100  * percentages;
        }

        public static T SetBit<T>(this T self, bool setBit, ushort bitOffset) where T : IConvertible
        {
            var res = Converter.ConvertTo<ulong>(self);
            var v   = 1ul;

            // A shift on a ulong uses only the low six bits of the count, so an offset of 64 acts
            // like 0.
            v <<= bitOffset;
            res = setBit ? res | v : res & ~v;

            return Converter.ConvertTo<T>(res);
        }

        public static T SetBit<T>(this T self, ushort bitOffset) where T : IConvertible
        {
            var res = Converter.ConvertTo<ulong>(self);
            // Example: 5 (binary 101) with offset 1 becomes 7 (binary 111).
            var v   = 1ul << bitOffset;

            res |= v;

            return Converter.ConvertTo<T>(res);
        }


        public static T ClearBit<T>(this T self, ushort bitOffset) where T : IConvertible
        {
            var res = Converter.ConvertTo<ulong>(self);
            // The mask has every bit set except the one at bitOffset. Example: 7 with offset 0
            // becomes 6.
            var v   = ~(1ul << bitOffset);

            res &= v;

            return Converter.ConvertTo<T>(res);
        }

        public static bool GetBit<T>(this T self, ushort bitOffset) where T : IConvertible
        {
            var res = Converter.ConvertTo<ulong>(self);
            var v   = 1ul << bitOffset;

            // Example: 6 with offset 1 gives true, and with offset 0 gives false.
            return ( res & v ) != 0;
        }
    }
}
