/*
 * Attribute that carries a group name and a replace pattern, both set once by its constructor.
 */
using System;

namespace ZENMETIX.Toolbox.Data.Replacer
{
    public class AutoReplace : Attribute
    {
        public string Group { get; protected set; }
        public string Pattern { get; protected set; }

        public AutoReplace(string group, string replacePattern)
        {
            Group = group;
            Pattern = replacePattern;
        }
    }
}
