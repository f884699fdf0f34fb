/*
 * Binds a text pattern to one reflected member, a method, property or field. It substitutes that
 * member's value, converted to a string, for the pattern. Replace rewrites a string, while
 * ReplaceKvp returns the pattern and value as a pair. Both check the method first, then the
 * property, then the field, so only the first one set is used. With none set, Replace returns its
 * input unchanged and ReplaceKvp returns null.
 */
namespace ZENMETIX.Toolbox.Data.Replacer
{
    using System.Reflection;
    using Conversion;

    public class AutoReplaceEntry
    {
        public string Pattern { get; set; }

        public FieldInfo SourceField { get; set; }

        public MethodInfo SourceMethod { get; set; }

        public PropertyInfo SourceProperty { get; set; }

        public AutoReplaceEntry(string pattern)
        {
            Pattern = pattern;
            SourceMethod = null;
            SourceField = null;
            SourceProperty = null;
        }

        public AutoReplaceEntry(string pattern, MethodInfo methodInfo) : this(pattern)
        {
            SourceMethod = methodInfo;
        }

        public AutoReplaceEntry(string pattern, PropertyInfo propertyInfo) : this(pattern)
        {
            SourceProperty = propertyInfo;
        }

        public AutoReplaceEntry(string pattern, FieldInfo fieldInfo) : this(pattern)
        {
            SourceField = fieldInfo;
        }

        public string Replace(string inString, object obj)
        {
            if (SourceMethod != null)
            {
                // The method is called with no arguments on obj; for a static method obj is
                // ignored.
                var res = Converter.ConvertTo<string>(SourceMethod.Invoke(obj, null));
                // string.Replace swaps every ordinal, case-sensitive occurrence: with Pattern
                // "{n}" and value "a", "{n}-{n}" becomes "a-a". An empty Pattern makes it throw.
                return inString.Replace(Pattern, res);
            }

            if (SourceProperty != null)
            {
                var res = Converter.ConvertTo<string>(SourceProperty.GetValue(obj, null));
                return inString.Replace(Pattern, res);
            }

            if (SourceField == null)
            {
                return inString;
            }

            var fieldValue = Converter.ConvertTo<string>(SourceField.GetValue(obj));
            return inString.Replace(Pattern, fieldValue);
        }

        public Values.MutableKeyValue<string, string> ReplaceKvp(object obj)
        {
            if (SourceMethod != null)
            {
                var res = Converter.ConvertTo<string>(SourceMethod.Invoke(obj, null));
                // The pair's key is the pattern itself, which lets callers merge pairs into a
                // dictionary keyed by pattern.
                return new Values.MutableKeyValue<string, string>(Pattern, res);
            }

            if (SourceProperty != null)
            {
                var res = Converter.ConvertTo<string>(SourceProperty.GetValue(obj, null));
                return new Values.MutableKeyValue<string, string>(Pattern, res);
            }

            if (SourceField == null)
            {
                return null;
            }

            var fieldValue = Converter.ConvertTo<string>(SourceField.GetValue(obj));
            return new Values.MutableKeyValue<string, string>(Pattern, fieldValue);
        }
    }
}
