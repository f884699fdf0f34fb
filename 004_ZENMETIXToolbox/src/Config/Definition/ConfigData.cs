/*
 * Holds one line of a semicolon-separated data file as a list of values, and marks lines that
 * start with an apostrophe as commented out. FromFile reads the non-empty lines through FromLine,
 * and ToLine turns an entry back into text, so reading and writing reproduce a file except for its
 * empty lines.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace ZENMETIX.Toolbox.Config.Definition
{
    public class ConfigData
    {
        /// <summary>
        /// Position among the non-empty lines of the file, counted from 1 by FromFile.
        /// </summary>
        public int Order { get; set; }
        public bool IsComment { get; set; }
        public bool IsDisabledDefinition { get; set; }
        public IList<string> Values { get; set; }

        public string ClassInfo { get { return GetType().Name; } }

        public static ConfigData FromLine(string line, int order)
        {
            var lineElems = line.Split(';');

            var comment = ConfigReaderWriter.IsCommentLine(line);

            var configData = new ConfigData
            {
                Order = order,
                IsComment = comment,
                IsDisabledDefinition = comment,
                Values = lineElems.ToList()
            };

            if (configData.IsComment)
            {
                // Drops the first character, which is the comment tag: "'a;b" gives Values
                // ["a","b"], and ToLine restores "'a;b".
                configData.Values[0] = configData.Values[0].Substring(1);
            }

            return configData;
        }

        public static IList<ConfigData> FromFile(string file)
        {
            if (!File.Exists(file))
            {
                throw new System.ArgumentException(file + " could not be found");
            }

            var properties = new List<ConfigData>();
            //open the file and get all property
            using (var sr = new StreamReader(file))
            {
                string line;
                int l = 0;
                while ((line = sr.ReadLine()) != null)
                {
                    if (!string.IsNullOrEmpty(line))
                    {
                        // Pre-increment, so the first kept line gets 1; empty lines are skipped
                        // and not counted.
                        properties.Add(FromLine(line, ++l));
                    }
                }
            }

            return properties;
        }

        internal string ToLine()
        {
            var line = new StringBuilder(IsComment ? "'" : "");

            int index = 0;
            foreach (var value in Values)
            {
                line.Append(value);
                if (++index < Values.Count)
                {
                    line.Append(";");
                }
            }

            return line.ToString();
        }
    }
}
