/*
 * Applies a named list of entries in list order, each working on the output of the one before. It
 * can also collect their pattern-value pairs into a list the caller supplies.
 */
namespace ZENMETIX.Toolbox.Data.Replacer
{
    using System.Collections.Generic;
    using Conversion;
    using Values;

    public class AutoReplaceGroup
    {
        public List<AutoReplaceEntry> Entries { get; }

        public AutoReplaceGroup(string name)
        {
            Name = name;
            Entries = new List<AutoReplaceEntry>();
        }

        public string Name { get; protected set; }

        public string Replace(string inString, object obj)
        {
            foreach (var entry in Entries)
            {
                // Order matters: if an earlier entry's value contains a later entry's pattern,
                // that text is replaced too.
                inString = entry.Replace(inString, obj);
            }
            
            return inString;
        }

        /// <summary>
        /// Entries with no source member are skipped. A later entry with the same pattern
        /// overwrites an earlier pair. The result is always true.
        /// </summary>
        public bool ReplaceKeyValuePairs(SortedList<string, string> kvpList, object obj)
        {
            foreach (var entry in Entries)
            {
                var kvp = entry.ReplaceKvp(obj);
                if (kvp != null)
                {
                    kvpList[kvp.Key] = kvp.Value;
                }
            }

            return true;
        }
    }
}
