/*
 * Extension helpers for lists, dictionaries and sequences of strings. Most methods tolerate a null
 * collection by returning it or doing nothing, and the adding methods return the collection so
 * calls can be chained. The BestMatching family picks the longest prefix or suffix match, and
 * Reorder moves chosen elements to the front and back of a copy.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZENMETIX.Toolbox.Base;
using ZENMETIX.Toolbox.Base.Delegates;

namespace ZENMETIX.Toolbox.Data.Extensions
{
    public static class EnumerablesExtensions
    {
        public static TD AddValueToMultipleKeys<TD, TK, TV>(this TD self, TV value, params TK[] keys) where TD
            : IDictionary<TK, TV>
        {
            // Each key goes through IDictionary.Add, so a key already present, or one repeated in
            // keys, makes the dictionary throw. Null or empty keys leave the dictionary untouched.
            if (keys != null && keys.Length > 0)
            {
                foreach (var key in keys)
                {
                    self.Add(key, value);
                }
            }

            return self;
        }

        /// <summary>
        /// The list must not be empty, because index -1 is out of range.
        /// </summary>
        public static T GetLast<T>(this IList<T> self) { return self[self.Count - 1]; }

        public static IList<T> AddElements<T>(this IList<T> self, IEnumerable<T> elems)
        {
            // A null list is returned as it is, without reading elems; when the list is not null,
            // elems must not be null either.
            if (self != null)
            {
                foreach (var el in elems)
                {
                    self.Add(el);
                }
            }

            return self;
        }

        public static IList<T> AddElements<T>(this IList<T> self, T elem, params T[] elems)
        {
            if (self != null)
            {
                // elem is always added first, followed by the params values in order.
                self.Add(elem);
                if (elems != null)
                {
                    foreach (var el in elems)
                    {
                        self.Add(el);
                    }
                }
            }

            return self;
        }

        public static bool ContainsOneOfThem<T>(this IList<T> self, params T[] elems)
        {
            if (self != null && elems != null)
            {
                foreach (var e in elems)
                {
                    if (self.Contains(e)) { return true; }
                }
            }

            return false;
        }

        public static bool ContainsAllOfThem<T>(this IList<T> self, params T[] elems)
        {
            // A non-null but empty elems gives true, because All over no elements is true.
            return (self != null && elems != null)                   && elems.All(self.Contains);
        }

        public static bool ContentIsEqual<T>(this IEnumerable<T> src, IEnumerable<T> tgt, ObjectExtensions.ObjectEqualDelegates<T> comparer)
        {
            if (src == null && tgt == null)
            {
                return true;
            }

            if (src == null) { return false; }

            if (tgt == null) { return false; }

            var srcList = src.ToList();
            var tgtList = tgt.ToList();

            if (srcList.Count != tgtList.Count)
            {
                return false;
            }

            // Without a comparer the result is false, even for two empty sequences.
            if (comparer == null) { return false; }

            // Elements are compared pairwise by index, so order matters: [1,2] and [2,1] differ
            // unless the comparer says otherwise.
            return !srcList.Where((t, i) => !comparer.Invoke(t, tgtList[i])).Any();
        }

        public static List<T> AddElements<T>(this List<T> self, IEnumerable<T> elems)
        {
            self?.AddRange(elems);

            return self;
        }

        public static IDictionary<TK, TV> AddElements<TK, TV>(this IDictionary<TK, TV> self,
                                                              IEnumerable<KeyValuePair<TK, TV>> elems)
        {
            if (self == null)
            {
                return self;
            }

            foreach (var el in elems)
            {
                self.Add(new KeyValuePair<TK, TV>(el.Key, el.Value));
            }

            return self;
        }

        public static void ForEach_Safe<T>(this IEnumerable<T> self, Action<T> action)
        {
            if (self == null)
            {
                return;
            }

            // An empty sequence never calls action; a null action throws at the first element.
            foreach (var s in self)
            {
                action(s);
            }
        }


        public static List<T> Clone<T>(this IList<T> self)
        {
            // Shallow copy: the new list holds the same element references, and a null list gives
            // an empty one.
            var ret = new List<T>();

            self.ForEach_Safe(ret.Add);

            return ret;
        }


        public static SortedList<T, TK> Clone<T, TK>(this SortedList<T, TK> self)
        {
            var ls = new SortedList<T, TK>();

            // A null source gives an empty list. The copy uses the default key comparer, not the
            // source's comparer.
            self.ForEach_Safe(p => { ls[p.Key] = p.Value; });

            return ls;
        }



        public delegate IEnumerable<T> RebuildDelegate<T>(IEnumerable<T> src);

        public static string BestMatching(this string self, IEnumerable<string> patterns)
        {
            string best = null;
            // Keeps the longest pattern that self starts with; on equal length the earlier one
            // stays, and no match gives null. Example: "abcdef" against "ab", "abc" and "x" gives
            // "abc". StartsWith here compares using the current culture.
            foreach (var pattern in patterns)
            {
                if (self.StartsWith(pattern))
                {
                    if (best == null)
                    {
                        best = pattern;
                    }
                    else
                    {
                        if (pattern.Length > best.Length)
                        {
                            best = pattern;
                        }
                    }
                }
            }

            return best;
        }


        public static string BestMatchingEnd(this string self, IEnumerable<string> patterns)
        {
            string best = null;
            foreach (var pattern in patterns)
            {
                // Same rule as BestMatching, applied to endings: "report.txt" against "txt" and
                // ".txt" gives ".txt".
                if (self.EndsWith(pattern))
                {
                    if (best == null)
                    {
                        best = pattern;
                    }
                    else
                    {
                        if (pattern.Length > best.Length)
                        {
                            best = pattern;
                        }
                    }
                }
            }

            return best;
        }



        public static string BestMatching(this IEnumerable<string> self, string matchPattern)
        {
            string best = null;
            // The roles are swapped here: the elements are the candidates, and matchPattern is the
            // string they must be a prefix of.
            foreach (var pattern in self)
            {
                if (matchPattern.StartsWith(pattern))
                {
                    if (best == null)
                    {
                        best = pattern;
                    }
                    else
                    {
                        if (pattern.Length > best.Length)
                        {
                            best = pattern;
                        }
                    }
                }
            }

            return best;
        }

        public static string BestMatching(this IEnumerable<string> self, string matchPattern, bool caseSensitive)
        {
            if(caseSensitive)
            {
                return BestMatching(self, matchPattern);
            }

            string best = null;
            // The comparison uses lowercased copies, but the pattern is returned with its own
            // casing. Example: "ABC" against "abcd", ignoring case, returns "ABC".
            matchPattern = matchPattern.ToLowerInvariant();
            foreach (var pattern in self)
            {
                if (matchPattern.StartsWith(pattern.ToLowerInvariant()))
                {
                    if (best == null)
                    {
                        best = pattern;
                    }
                    else
                    {
                        if (pattern.Length > best.Length)
                        {
                            best = pattern;
                        }
                    }
                }
            }

            return best;
        }


        public static string BestMatchingEnd(this IEnumerable<string> self, string matchPattern)
        {
            string best = null;
            foreach (var pattern in self)
            {
                if (matchPattern.EndsWith(pattern))
                {
                    if (best == null)
                    {
                        best = pattern;
                    }
                    else
                    {
                        if (pattern.Length > best.Length)
                        {
                            best = pattern;
                        }
                    }
                }
            }

            return best;
        }

        public static bool Match<T>(this IEnumerable<T> self, GenericDelegate<bool, T> comparer)
        {
            if (comparer == null || self == null) { return false; }
            // The result is false when the sequence or the comparer is null, or when no element
            // satisfies the comparer.
            return self.Any(x => comparer(x));
        }

        public static IEnumerable<T> Rebuild<T>(this IEnumerable<T> self, RebuildDelegate<T> rebuilder)
        {
            // Without a rebuilder, the same sequence object is returned.
            return rebuilder == null ? self : rebuilder(self);
        }

        public static List<T> Reorder<T>(this IList<T> self,
                                         ObjectExtensions.ObjectEqualDelegates<T> comparer = null,
                                         IEnumerable<T> firstElements = null,
                                         IEnumerable<T> lastElements = null)
        {
            var first = new List<T>();
            var last  = new List<T>();
            // Works on a copy, so the caller's list is not changed.
            var ret   = new List<T>(self);

            if (comparer == null)
            {
                comparer = (s1, s2) => s1.Equals(s2);
            }

            if (firstElements != null)
            {
                // Each target takes the first still-unclaimed element that the comparer pairs with
                // it, and targets with no partner are skipped. The break ends the inner loop right
                // after Remove, so the list is not enumerated after it changes.
                foreach (var trg in firstElements)
                {
                    foreach (var src in ret)
                    {
                        if (comparer(trg, src))
                        {
                            first.Add(src);
                            ret.Remove(src);
                            break;
                        }
                    }
                }
            }

            if (lastElements != null)
            {
                foreach (var trg in lastElements)
                {
                    foreach (var src in ret)
                    {
                        if (comparer(trg, src))
                        {
                            // Inserting at the front reverses lastElements. Example: self
                            // [a,b,c,d,e] with firstElements [c] and lastElements [a,b] gives
                            // [c,d,e,b,a].
                            last.Insert(0, src);
                            ret.Remove(src);
                            break;
                        }
                    }
                }
            }

            var arr = new List<T>();

            arr.AddRange(first);
            arr.AddRange(ret);
            arr.AddRange(last);

            return arr;
        }
    }
}
