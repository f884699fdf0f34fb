/*
 * Holds the replacement groups for one type under lowercased names and runs every group over a
 * string or a key-value list.
 */
namespace ZENMETIX.Toolbox.Data.Replacer
{
    using System;
    using System.Collections.Generic;

    public class AutoReplaceTypeSettings
    {
        public AutoReplaceTypeSettings(Type type)
        {
            Type = type;
            ReplaceGroups = new SortedList<string, AutoReplaceGroup>();
        }

        public Type Type { get; protected set; }

        public SortedList<string, AutoReplaceGroup> ReplaceGroups { get; protected set; }

        public AutoReplaceGroup Group(string name)
        {
            // Names are lowercased, so "Main" and "main" reach the same group.
            var ls = name.ToLowerInvariant();
            if (ReplaceGroups.ContainsKey(ls))
            {
                return ReplaceGroups[ls];
            }

            // On a miss, a fresh group is returned without being added to ReplaceGroups, so
            // entries put into it take no part in Replace unless the caller stores the group.
            return new AutoReplaceGroup(ls);
        }

        public string Replace(string inString, object obj)
        {
            // Groups run in the SortedList's key order, so the result can depend on group names
            // when one group's output contains another group's patterns.
            foreach (var group in ReplaceGroups.Values)
            {
                inString = group.Replace(inString, obj);
            }

            return inString;
        }

        public bool ReplaceKeyValuePairs(SortedList<string, string> kvpList, object obj)
        {
            // The group's return value is ignored; this method always reports true.
            foreach (var group in ReplaceGroups.Values)
            {
                group.ReplaceKeyValuePairs(kvpList, obj);
            }

            return true;
        }
    }
}
