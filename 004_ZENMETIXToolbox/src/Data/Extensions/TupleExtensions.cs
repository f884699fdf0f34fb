/*
 * Treats a two-item tuple as a closed range from Item1 to Item2, and checks or clamps a value
 * against it. Comparisons always run through the value's own CompareTo, so the value's type
 * decides how it compares with the bounds. Between and InRange behave the same.
 */
using ZENMETIX.Toolbox.Data.Conversion;
using System;

namespace ZENMETIX.Toolbox.Data.Extensions
{
    public static class TupleExtensions
    {
        public static bool Between<TV1, TV2, TC>(this Tuple<TV1, TV2> self, TC value) where TV1 : IComparable where TV2 : IComparable where TC : IComparable
        {
            if (value.CompareTo(self.Item1) < 0) { return false; }
            if (value.CompareTo(self.Item2) > 0) { return false; }

            return true;
        }

        public static bool InRange<TV1, TV2, TC>(this Tuple<TV1, TV2> self, TC value) where TV1 : IComparable where TV2 : IComparable where TC : IComparable
        {
            if (value.CompareTo(self.Item1) < 0) { return false; }
            if (value.CompareTo(self.Item2) > 0) { return false; }

            return true;
        }

        public static TC ToRange<TV1, TV2, TC>(this Tuple<TV1, TV2> self, TC value) where TV1 : IComparable where TV2 : IComparable where TC : IComparable
        {
            if (value.CompareTo(self.Item1) < 0)
            {
                // Clamping example: the range (10, 20) turns 5 into 10 here and 25 into 20 below,
                // and returns 15 unchanged. The bound is passed through Converter.ConvertTo to get
                // the value's type.
                return Converter.ConvertTo<TC>(self.Item1);
            }

            if (value.CompareTo(self.Item2) > 0) { return Converter.ConvertTo<TC>(self.Item2); }

            return value;
        }
    }
}
