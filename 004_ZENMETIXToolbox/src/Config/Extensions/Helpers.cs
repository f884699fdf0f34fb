/*
 * String helpers for configuration values. ElementHelpers formats timestamps and converts between
 * lists and comma-separated text. Helpers provides extension methods that blank out empty or
 * comment lines and split a line into trimmed parts, mirroring the static helpers of
 * ConfigReaderWriter.
 */
using ZENMETIX.Toolbox.Data.Extensions;
using ZENMETIX.Toolbox.Net;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;

namespace ZENMETIX.Toolbox.Config.Extensions
{
    public static class ElementHelpers
    {
        public static string TimeStampToString(DateTime value)
        {
            // The invariant culture keeps the output the same on every machine: four-digit year,
            // month, day, then 24-hour time to the second.
            return value.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
        }

        public static string GetConfigListString(List<string> value)
        {
            return value.Cat(",", false);
        }

        public static string GetConfigListString(List<IPNetwork> value)
        {
            return value.Select(ipNetwork => ipNetwork.ToString()).ToList().Cat(",", false);
        }

        public static List<string> GetConfigList(string value)
        {
            var result = new List<string>();
            if (!value.IsNullOrEmpty())
            {
                // Empty entries are dropped but entries are not trimmed: "a,,b" gives ["a","b"],
                // while "a, b" gives ["a"," b"].
                result.AddRange(value.Split(",",StringSplitOptions.RemoveEmptyEntries));
            }
            return result;
        }
    }

    public static class Helpers
    {
        /// <summary>
        /// A whitespace-only line is returned unchanged rather than as null.
        /// </summary>
        public static string RemoveEmptyLines(this string inLine)
        {
            if (inLine.IsNullOrEmpty())
            {
                return null;
            }

            return inLine;
        }

        public static string FilterCommentLines(this string line, params string[] commentTags)
        {
            // The cast binds the call to the IEnumerable overload below.
            return line.FilterCommentLines((IEnumerable<string>)new List<string>().AddElements(commentTags));
        }

        public static string FilterCommentLines(this string line, IEnumerable<string> commentTags)
        {
            if (line != null)
            {
                line = line.Trim();
                if (commentTags != null)
                {
                    foreach (var currentTag in commentTags)
                    {
                        if (line.StartsWith(currentTag))
                        {
                            return null;
                        }
                    }
                }
            }

            return line;
        }

        public static string[] SplitConfigLine(this string line, string splitString, StringSplitOptions options, bool trimElements)
        {
            if (line == null)
            {
                return new string[0];
            }

            // Empty parts are removed before trimming, so splitting "a; ;b" on ";" keeps the part
            // " ", which becomes "".
            var elems = line.Split(new[] { splitString }, options);
            if (trimElements)
            {
                for (int i = 0; i < elems.Length; i++)
                {
                    elems[i] = elems[i].Trim();
                }
            }

            return elems;
        }
    }
}
