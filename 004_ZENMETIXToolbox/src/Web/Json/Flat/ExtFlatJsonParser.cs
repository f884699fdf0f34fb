/*
 * Splits a flat JSON object with string values into key/value pairs by searching for quote
 * patterns, not by full JSON parsing. A bare quoted string becomes a single entry under the key
 * "". Escape sequences are left untouched.
 */
using System;
using System.Collections.Generic;
using ZENMETIX.Toolbox.Data.Values;

namespace ZENMETIX.Toolbox.Web.Json.Flat
{
    public static class ExtFlatJsonParser
    {
        public static SortedList<string, string> JsonFlatElements(this string jsonString)
        {
            jsonString = jsonString.Trim();
            var result = new SortedList<string, string>();
            if (jsonString.StartsWith("{") && jsonString.EndsWith("}"))
            {
                MutableKeyValue<string, string> next;
                // Each call returns the next pair and hands back the unread rest. The loop stops
                // on a null pair or an empty rest. A duplicate key keeps the later value.
                while ((next = ReadJsonKvp(jsonString, out jsonString)) != null)
                {
                    result[next.Key] = next.Value;
                    if (string.IsNullOrEmpty(jsonString)) break;
                }
            }
            else if (jsonString.StartsWith("\"") && jsonString.EndsWith("\""))
            {
                result[""] = jsonString.Substring(1, jsonString.Length - 2);
            }
            return result;
        }

        private static MutableKeyValue<string, string> ReadJsonKvp(string parseString, out string restString)
        {
            restString = parseString;

            var index = parseString.IndexOf("\"", StringComparison.Ordinal);
            if (index < 0)
            {
                restString = null;
                return null;
            }
            restString = restString.Substring(index + 1);
            // Pairs must be separated by exactly "," with no spaces. Trace for {"a":"1","b":"2"}:
            // the first pass yields a:1 and leaves "b":"2"}. The second pass finds no separator,
            // yields b:2 and sets the rest to null.
            index = restString.IndexOf("\",\"", StringComparison.Ordinal);
            string result;
            if (index < 0)
            {
                result = restString;
                restString = null;
            }
            else
            {
                result = restString.Substring(0, index + 1);
                restString = restString.Substring(index + 2);
            }
            index = result.LastIndexOf("\"", StringComparison.Ordinal);
            if (index < 0)
            {
                restString = null;
                return null;
            }
            result = result.Substring(0, index);
            index = result.IndexOf("\":\"", StringComparison.Ordinal);
            // With no ":" separator, or an empty key, the whole text becomes the value under the
            // key "".
            if (index < 1) return new MutableKeyValue<string, string>("", result);
            var key = result.Substring(0, index);
            var data = result.Substring(index + 3);
            return new MutableKeyValue<string, string>(key, data);
        }
    }
}
