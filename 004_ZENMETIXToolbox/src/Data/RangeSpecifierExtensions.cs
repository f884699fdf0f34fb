using System;
using System.Collections.Generic;

namespace ZENMETIX.Toolbox.Data
{
    public static class RangeSpecifierExtensions
    {
        public static List<T> Extract<T>(this IList<RangeSpecifier> self, T[] data)
        {
            // extract data items as specified in 'Ranges'
            var result = new List<T>();

            foreach (var range in self)
            {
                if (range.IsFullRange())
                {
                    // special case for full range  (avoids weird edge cases)
                    result.AddRange(data);
                    continue;
                }

                // forwards processing
                if (range.Direction == RangeSpecifier.EnumDirection.Forward)
                {
                    // forking to 'getting rest of whole array' avoids silly crashes depending on whether the supplied values were correct or not  ;-)
                    var items = new T[range.ToEnd ? data.Length - range.StartPos : range.Length];
                    Array.Copy(data, range.StartPos, items, 0, items.Length);
                    result.AddRange(items);
                }

                // backwards processing
                if (range.Direction == RangeSpecifier.EnumDirection.Backward)
                {
                    var items = new T[range.ToEnd ? data.Length - range.StartPos : range.Length];

                    long startPos = data.Length-1;
                    startPos -= range.StartPos;
                    startPos -= items.Length - 1;

                    Array.Copy(data, startPos, items, 0, items.Length);
                    result.AddRange(items);
                }
            }

            return result;
        }
    }
}
