/*
 * Extension methods that convert Color values to and from "#RRGGBB"/"#RRGGBBAA" hex strings and
 * "rgb(...)"/"rgba(...)" lists. A text helper HTML-encodes plain text while turning line breaks
 * into <br>. The parsers return null when the input lacks the expected prefix or length.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Text;
using ZENMETIX.Toolbox.Base;
using ZENMETIX.Toolbox.Data.Conversion;
using ZENMETIX.Toolbox.Data.Extensions;

namespace ZENMETIX.Toolbox.Web.Helpers
{
    public static class HtmlFormatHelpers
    {
        private static readonly List<string> HtmlBreakStrings = new List<string> { "\r\n", "\r", "\n" };


        public static string ToHtmlColor(this Color color)
        {
            return color.ToHtmlColorRGB();
        }

        public static string ToHtmlColorRGB(this Color color)
        {
            // Only the three colour bytes are written; alpha is dropped.
            return new StringBuilder("#").Append(new byte[] {color.R, color.G, color.B}.ToHex()).ToString();
        }

        public static string ToHtmlColorRGBA(this Color color)
        {
            // Alpha is appended last, unlike Color's ARGB order. FromHtmlColor reads it back from
            // that same last position.
            return new StringBuilder("#").Append(new[] { color.R, color.G, color.B, color.A }.ToHex()).ToString();
        }

        public static Color? FromHtmlColor(this string htmlColorString)
        {
            try
            {
                htmlColorString = htmlColorString.RemoveStartIfPresent("#");
                var colStrLen = htmlColorString.Length;
                // Six digits give alpha 255, and eight digits take alpha from the last pair:
                // "FF000080" parses to r 255, g 0, b 0, a 128. Any other length returns null.
                if (colStrLen == 6 || colStrLen == 8)
                {
                    var r = int.Parse(htmlColorString.Substring(0, 2), NumberStyles.HexNumber);
                    var g = int.Parse(htmlColorString.Substring(2, 2), NumberStyles.HexNumber);
                    var b = int.Parse(htmlColorString.Substring(4, 2), NumberStyles.HexNumber);
                    var a = colStrLen > 7 ? int.Parse(htmlColorString.Substring(6, 2), NumberStyles.HexNumber) : 255;
                    return Color.FromArgb(a, r, g, b);
                }
            }
            catch (Exception e)
            {
                // Parse errors are logged at debug level, and the method then returns null.
                new ObjectBase().LogDebug(e);
            }

            return null;
        }

        public static string ToJQueryColorRgbList(this Color color)
        {
            return new StringBuilder("rgb(")
                .Append(color.R)
                .Append(",")
                .Append(color.G)
                .Append(",")
                .Append(color.B)
                .Append(")")
                .ToString();
        }

        public static string ToJQueryColorRgbaList(this Color color)
        {
            return new StringBuilder("rgba(")
                .Append(color.R)
                .Append(",")
                .Append(color.G)
                .Append(",")
                .Append(color.B)
                .Append(",")
                .Append(color.A)
                .Append(")")
                .ToString();
        }

        public static Color? ParseJQueryRgbList(this string self)
        {
            // The prefix test runs on the raw string, so input must start with lowercase "rgb("
            // and no leading spaces. An "rgba(" string fails this test.
            if (self != null && self.StartsWith("rgb("))
            {
                var colorParts = self.ToLower(CultureInfo.CurrentCulture).Trim()
                    .RemoveStartIfPresent("rgb(").RemoveEndIfPresent(")").Split(",");
                // Parts after the third are ignored, and alpha is fixed at 255.
                if (colorParts.Length > 2)
                {
                    return Color.FromArgb(255
                        , colorParts[0].ConvertTo<int>()
                        , colorParts[1].ConvertTo<int>()
                        , colorParts[2].ConvertTo<int>());
                }
            }

            return null;
        }

        public static Color? ParseJQueryRgbaList(this string self)
        {
            if (self != null && self.StartsWith("rgba("))
            {
                var colorParts = self.ToLower(CultureInfo.CurrentCulture).Trim()
                    .RemoveStartIfPresent("rgba(").RemoveEndIfPresent(")").Split(",");
                if (colorParts.Length > 3)
                {
                    // The fourth part is the alpha value and goes first, because FromArgb takes
                    // alpha first. Example: "rgba(10,20,30,128)" gives a 128, r 10, g 20, b 30.
                    return Color.FromArgb(colorParts[3].ConvertTo<int>()
                        , colorParts[0].ConvertTo<int>()
                        , colorParts[1].ConvertTo<int>()
                        , colorParts[2].ConvertTo<int>());
                }
            }

            return null;
        }

        public static string RenderTextForHtml(this string inText)
        {
            // Line breaks become a <br> marker, and the text is then split on that marker with
            // empty pieces removed. Runs of blank lines therefore collapse to one <br>, and
            // leading or trailing breaks vanish. A literal "<br>" already in the input is treated
            // as a break too.
            var markedText = inText.MultiReplace(HtmlBreakStrings, "<br>");
            var fragments = markedText.Split("<br>",StringSplitOptions.RemoveEmptyEntries);
            var isFirst = true;
            var sb = new StringBuilder();

            foreach (var fragment in fragments)
            {
                if(!isFirst) sb.Append("<br>");
                isFirst = false;
                // Each fragment is encoded on its own, so only the inserted <br> tags stay
                // unescaped.
                if(fragment != null) sb.Append(fragment.HtmlEncode());
            }

            return sb.ToString();
        }
    }
}
