/*
 * Helpers that write C# values as JavaScript literals.
 */
using System;
using System.Text;

namespace ZENMETIX.Toolbox.Web.Json.Extensions
{
    public static class JsonExtensions
    {
        public static string ToJsString(this bool invalue)
        {
            return invalue ? "true" : "false";
        }

        public static string WrapStringForJavaScript(this string invalue)
        {
            // Null becomes the unquoted literal null. Any other string is quoted and escaped by
            // Json.NET.
            return invalue == null
                ? "null"
                : Newtonsoft.Json.JsonConvert.ToString(invalue);
        }

        public static string CreateJSDateObject(this DateTime self)
        {
            // The month is reduced by one because JavaScript Date months count from zero, so
            // December's 12 becomes 11. Milliseconds are not written.
            return string.Format("new Date({0},{1},{2},{3},{4},{5})", self.Year, self.Month - 1, self.Day, self.Hour, self.Minute, self.Second);
        }
    }
}
