/*
 * Appends "name : value" entries to a StringBuilder, with optional leading and trailing commas.
 * The three variants differ only in how the value is written. The name is quoted only when
 * WrapPropNameForJson is set.
 */
using System.Text;
using ZENMETIX.Toolbox.Web.Json.Extensions;

namespace ZENMETIX.Toolbox.Web.Json
{
    public class JsonFormater
    {
        public bool WrapPropNameForJson { get; set; }

        public JsonFormater(bool wrapPropertyName)
        {
            WrapPropNameForJson = wrapPropertyName;
        }

        protected string CreateNameString(string propName)
        {
            // When set, the name is quoted and escaped in the same way as a string value.
            return WrapPropNameForJson ? propName.WrapStringForJavaScript() : propName;
        }

        public StringBuilder AddJsonProperty(StringBuilder self, string propName, string propValue, bool addPrefixSeperator = false, bool addPostfixSeperator = false)
        {
            // The value is quoted and escaped, and null becomes null. With wrapping off,
            // AddJsonProperty(sb, "a", "x", true) appends ,a : "x".
            self.Append(addPrefixSeperator ? "," : "")
                .Append(CreateNameString(propName))
                .Append(" : ")
                .Append(propValue.WrapStringForJavaScript())
                .Append(addPostfixSeperator ? "," : "");
            return self;
        }

        public StringBuilder AddJsonPropertyNoEscape(StringBuilder self, string propName, string propValue, bool addPrefixSeperator = false, bool addPostfixSeperator = false)
        {
            // Writes the value as given, so the caller passes a ready literal such as true or 42.
            // Unlike the variant below, its trailing separator is " ," with a space.
            self.Append(addPrefixSeperator ? "," : "")
                .Append(CreateNameString(propName))
                .Append(" : ")
                .Append(propValue)
                .Append(addPostfixSeperator ? " ," : "");
            return self;
        }

        public StringBuilder AddJsonPropertyNoStringWrap(StringBuilder self, string propName, string propValue, bool addPrefixSeperator = false, bool addPostfixSeperator = false)
        {
            self.Append(addPrefixSeperator ? "," : "")
                .Append(CreateNameString(propName))
                .Append(" : ")
                .Append(propValue)
                .Append(addPostfixSeperator ? "," : "");
            return self;
        }
    }
}
