/*
 * Translates wildcard patterns, where * stands for any run of characters and ? for exactly one,
 * into Regex objects and tests strings or sequences of strings against them.
 * CreateRegexFromStringWithWildcards builds the expression: literal stretches are escaped through
 * EscapeRegexPattern and wrapped in groups, and wildcards become character-class groups. The
 * generated expression has no anchors, so the matching methods require the first match found to
 * cover the whole input. Case-insensitive matching lowers both pattern and input with the
 * invariant culture instead of setting a RegexOptions flag, and MatchRegex does no lowering of its
 * own.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;

// ReSharper disable once CheckNamespace
namespace ZENMETIX.Toolbox.Data.Extensions {
    /// <summary>
    /// Extension methods for String-Class and RegEx-Object in regard of 
    /// pattern matching and wild cards
    /// </summary>
    public static class StringMatchExtension {
        /// <summary>
        /// This defines a single char WildCard-Statement - mapped to regex
        /// </summary>
        private const string cSingleWildCard__ = "([\\s\\S])";
        /// <summary>
        /// This defines a multi char WildCard-Statement - mapped to regex
        /// </summary>
        private const string cMultiWildCard__ = "([\\s\\S])*";
        /// <summary>
        /// Escape list for chars to be escaped in order 
        /// to provide a safe CreateRegexFromStringWithWildcards
        /// converter
        /// </summary>
        private static readonly SortedList<char, string> sRegexEscapeList__ = new SortedList<char, string> {
            {'.', @"\."},
            {'\\', @"\\"},
            {'+', @"\+"},
            {'*', @"\*"},
            {'?', @"\?"},
            {'^', @"\^"},
            {'$', @"\$"},
            {'[', @"\["},
            {']', @"\]"},
            {'{', @"\{"},
            {'}', @"\}"},
            {'(', @"\("},
            {')', @"\)"},
            {'|', @"\|"},
            {'/', @"\/"},
        };
        /// <summary>
        /// Constant array containing the regex sensitive strings that should
        /// be isolated from the remaing part of the string to be converted
        /// into a regular expression
        /// </summary>
        private static readonly string[] RegexStringWildCards = {
            "*",
            "?"
        };
        /// <summary>
        /// Extension method applied on string directly to match one value 
        /// against the given WildCard pattern
        /// </summary>
        /// <param name="valueToTest">string value that should be tested against wildcard pattern</param>
        /// <param name="pattern">wildcard pattern that should be used as template</param>
        /// <param name="caseSensitive">determines whether the comparision is case sensitive or not</param>
        /// <returns>true if the value matches the pattern false otherwise</returns>
        public static bool MatchStringPattern(this string valueToTest, string pattern, bool caseSensitive = false) {
            // The pattern is rebuilt into a new Regex on every call; the IEnumerable overload
            // builds it only once for all values.
            var testPattern = CreateRegexFromStringWithWildcards(pattern, caseSensitive);
            // Both sides are lowered when case does not matter, because the pattern was lowered
            // inside CreateRegexFromStringWithWildcards and the Regex itself is case sensitive.
            if (!caseSensitive) {
                valueToTest = valueToTest.ToLowerInvariant();
            }

            // Only the first, leftmost match is examined, and the value passes when that match is
            // the whole string. Example: pattern "a?c" becomes "(a)([\s\S])(c)"; against "abc" the
            // match is "abc" and the result is true, against "abcd" the match is still "abc" and
            // the result is false.
            var match = testPattern.Match(valueToTest);
            return match.Success && valueToTest == match.Value;
        }

        /// <summary>
        /// Extension method applied on an IEnumerable of string to 
        /// find all matches of the wildcard pattern within the enumerable
        /// </summary>
        /// <param name="valuesToTest">string value that should be tested against wildcard pattern</param>
        /// <param name="pattern">wildcard pattern that should be used as template</param>
        /// <param name="caseSensitive">determines whether the comparision is case sensitive or not</param>
        /// <returns>a list of strings all matching the wildcard pattern</returns>
        public static List<string> MatchStringPattern(this IEnumerable<string> valuesToTest, string pattern, bool caseSensitive = false) {
            var testPattern = CreateRegexFromStringWithWildcards(pattern, caseSensitive);

            var retValue = new List<string>();
            foreach (var strVal in valuesToTest) {
                // The lowered copy is used only for the test; the original string is what gets
                // added, so results keep their original casing.
                var val = strVal;
                if (!caseSensitive) {
                    val = val.ToLowerInvariant();
                }

                if(MatchRegex(val, testPattern)) {
                    retValue.Add(strVal);
                }
            }

            return retValue;
        }

        /// <summary>
        /// Internal Function that tests a regex wildcard pattern against a string
        /// </summary>
        /// <param name="valueToTest">string value that should be tested against the pattern</param>
        /// <param name="regex">regex-based / wildcard-translate regular expression pattern</param>
        /// <returns>true if the string matches the regex wildcard pattern false otherwise</returns>
        public static bool MatchRegex(this string valueToTest, Regex regex) {
            // Comparing lengths is enough: the match starts somewhere inside valueToTest and
            // cannot run past its end, so equal length means it starts at index 0 and spans
            // everything. Pattern "b" against "ab" matches "b" at index 1 and fails. An
            // unsuccessful match fails even for an empty valueToTest.
            var match = regex.Match(valueToTest);

            return match.Success && valueToTest.Length == match.Value.Length;
        }

        /// <summary>
        /// Internal Function that filters all values of a data stream / IEnumerable that match 
        /// a regex wildcard pattern against a string
        /// </summary>
        /// <param name="valuesToTest">string stream that should be tested against the pattern</param>
        /// <param name="regex">regex-based / wildcard-translate regular expression pattern</param>
        /// <returns>list of string that contains matches true if the string matches the regex wildcard pattern false otherwise</returns>
        public static List<string> MatchRegex(this IEnumerable<string> valuesToTest, Regex regex) {
            // No lowering happens here; the regex and the values are compared exactly as passed,
            // and each value passes by the same whole-string rule as the single-string overload.
            var retValue = new List<string>();
            foreach (var strVal in valuesToTest) {
                if (MatchRegex(strVal, regex)) {
                    retValue.Add(strVal);
                }
            }

            return retValue;

        }

        /// <summary>
        /// converts a wildcard-pattern into a regular expression using the wildcards defined in regex
        /// </summary>
        /// <param name="inData">string containing regular expression pattern characters</param>
        /// <returns>escaped regular expression pattern</returns>
        private static string EscapeRegexPattern(string inData) {
            var sbuild = new StringBuilder();

            var chars = inData;
            // Each character is looked up in sRegexEscapeList__ and replaced by its escaped form;
            // characters not in the table, such as letters, digits and whitespace, are copied
            // unchanged. Example: "a.b" becomes "a\.b".
            foreach (var c in chars) {
                string repl;
                if (sRegexEscapeList__.TryGetValue(c, out repl)) {
                    sbuild.Append(repl);
                } else {
                    sbuild.Append(c);
                }
            }

            return sbuild.ToString();
        }

        /// <summary>
        /// converts a wildcard-pattern into a regular expressions allowing global search and replace operations
        /// and / as well as string matching on matching concepts based upon wildcards. Through implementation 
        /// certain wildcards are predefined the current supported wildcards are:
        /// * for string based / multi char wildcards that can be present multiple times
        /// ? single char wildcard that should match anything and requires a single char match
        /// </summary>
        /// <param name="pattern">wildcard pattern to be converted</param>
        /// <param name="caseSensitive">determines whether the comparision is case sensitive or not</param>
        /// <returns>regular expression that can be used for the supported wildcards</returns>
        public static Regex CreateRegexFromStringWithWildcards(string pattern, bool caseSensitive = false) {
            // Lowering the pattern here pairs with the lowering of values in the matching methods;
            // the Regex built below carries no ignore-case option.
            if (!caseSensitive) {
                pattern = pattern.ToLowerInvariant();
            }

            // A lone star short-circuits to the multi-character group, which matches any string,
            // including the empty one.
            if (pattern == "*") {
                return new Regex(cMultiWildCard__);
            }

            var result = new StringBuilder();

            // currentIndex walks through the pattern; each round consumes either one wildcard
            // character or one literal stretch that ends just before the next wildcard.
            var currentIndex = 0;
            while (currentIndex > -1 && currentIndex < pattern.Length) {
                // The index found for RegexStringWildCards is treated as the start of the next
                // wildcard; a negative value means the rest of the pattern is literal text.
                var nextIndex = pattern.IndexOf(RegexStringWildCards, currentIndex, StringComparison.Ordinal);
                if (nextIndex < 0) {
                    // The remaining tail is escaped and wrapped in its own group, and the loop
                    // ends.
                    result.Append("(").Append(EscapeRegexPattern(pattern.Substring(currentIndex))).Append(")");
                    break;
                } 
                
                // A wildcard at the current position is translated into its regex group and
                // skipped by one character.
                if (nextIndex == currentIndex) {
                    switch (pattern[nextIndex]) {
                        case '*' :
                            result.Append(cMultiWildCard__);
                            break;
                        case '?' :
                            result.Append(cSingleWildCard__);
                            break;
                    }
                    currentIndex++;
                } else {
                    // Otherwise the literal text between currentIndex and the wildcard is escaped
                    // into a group, and the wildcard itself is handled on the next round. Example:
                    // "a*b" produces "(a)", then "([\s\S])*", then "(b)".
                    var b4Length = nextIndex - currentIndex;
                    result.Append("(").Append(EscapeRegexPattern(pattern.Substring(currentIndex, b4Length))).Append(")");
                    currentIndex = nextIndex;
                }
            }

            // The expression is compiled without RegexOptions, so it matches case-sensitively and
            // unanchored; the callers above add the whole-string check.
            return new Regex(result.ToString());
        }
    }
}
