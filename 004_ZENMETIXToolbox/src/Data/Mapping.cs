/*
 * Maps query paths to tagged entries by weighted longest-prefix lookup. Entries are grouped into
 * per-weight lists held in a sorted list. Add files an entry under its weight, and Match walks the
 * weights from highest to lowest, returning the longest matching prefix from the first weight that
 * yields any. Both methods take the same lock, so no list can change while Match enumerates it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZENMETIX.Toolbox.Base;
using ZENMETIX.Toolbox.Base.Delegates;

namespace ZENMETIX.Toolbox.Data
{
    public class Mapping<TT> : ObjectBase
    {

        #region == PROTECTED PROPERTIES ==

        /// <summary>
        /// Keys sort ascending, so Match reverses them to try the heaviest tier first; each list
        /// keeps its entries in insertion order.
        /// </summary>
        protected SortedList<uint, List<MappingEntry>> Map { get; }
        private object LockObject { get; } = new object();

        #endregion

        #region == PUBLIC SUBCLASSES ==

        public class MappingEntry
        {

            #region == PUBLIC FIELDS ==

            public readonly uint Weight;

            #endregion
           
            
            #region == PUBLIC PROPERTIES ==

            public string Path { get; protected set; }
            public TT Tag { get; protected set; }

            #endregion

            public MappingEntry(string path, uint weight, TT tag)
            {
                Path = path;
                Weight = weight;
                Tag = tag;
            }

        }

        #endregion

        public Mapping()
        {
            Map = new SortedList<uint, List<MappingEntry>>();
        }

        public void Add(MappingEntry entry)
        {
            lock (LockObject)
            {
                // The first entry of a weight creates that weight's list; later entries of the
                // same weight, even with the same Path, are appended rather than replacing it.
                if (!Map.ContainsKey(entry.Weight))
                    Map[entry.Weight] = new List<MappingEntry>();

                Map[entry.Weight].Add(entry);
            }
        }

        public MappingEntry Match(string path, GenericDelegate<bool, MappingEntry> prefixSelector)
        {
            lock (LockObject)
            {
                try
                {
                    foreach (var weight in Map.Keys.Reverse())
                    {
                        MappingEntry winner = null;
                        var winnerNameLen = -1;

                        foreach (var entry in Map[weight])
                        {
                            if ((prefixSelector != null) && (!prefixSelector(entry)))
                                continue;

                            // Check if entry is valid prefix for query
                            if (!path.StartsWith(entry.Path))
                                continue;

                            // Find longest matching entry
                            var len = entry.Path.Length;
                            // Equal lengths are skipped, so the earliest added of equally long
                            // same-weight paths stays the winner. Example: weight 5 holds "/" and
                            // weight 1 holds "/a/b"; Match("/a/b/c") returns "/" because weight 5
                            // is tried first.
                            if (len <= winnerNameLen)
                                continue;

                            winner = entry;
                            winnerNameLen = len;
                        }

                        if (winner != null)
                            return winner;
                    }
                }
                catch (Exception ex)
                {
                    // An exception raised while matching, such as one from a null path, is logged,
                    // and the method falls through to return null.
                    LogDebug(ex);
                }

                return null;
            }

        }

    }
}
