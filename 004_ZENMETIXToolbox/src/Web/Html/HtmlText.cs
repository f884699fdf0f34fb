/*
 * Wraps a text with a flag that says whether it is already HTML.
 */
using System.Web;

using ZENMETIX.Toolbox.Base;
using ZENMETIX.Toolbox.Data.Extensions;

namespace ZENMETIX.Toolbox.Web.Html
{
    public class HtmlText
    {
        public string Text { get; set; }
        public bool IsFormated { get; set; }

        public HtmlText()
        {
            Text = "";
            IsFormated = false;
        }

        public bool HasData()
        {
            return Text.HasData();
        }

        public override string ToString()
        {
            // Plain text is HTML-encoded on output, while formatted text is returned as is.
            return !IsFormated ? HttpUtility.HtmlEncode(Text) : Text;
        }
    }
}
