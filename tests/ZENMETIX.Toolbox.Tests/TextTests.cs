/*
 * Tests for the string, byte and token helpers of the data extensions. Each test calls the
 * extension methods on literals and checks the results, so the assertions record edge cases such
 * as empty fields, missing needles and unknown booleans. The token stream test keeps one
 * StringTokenStream and runs several operations on it in order, so each step sees the changes of
 * the step before.
 */
using System.IO;
using System.Linq;
using System.Text;
using Xunit;
using ZENMETIX.Toolbox.Data.Collections;
using ZENMETIX.Toolbox.Data.Extensions;

namespace ZENMETIX.Toolbox.Tests
{
    /// <summary>
    /// Text helpers: string extensions, wildcards, token streams, keyword parsing, bytes
    /// </summary>
    public class TextTests
    {
        [Fact]
        public void StringExtensionsKeepFieldsAndFindSeparators()
        {
            // This overload keeps empty fields: "a;;c;" gives four parts, two of them empty,
            // including the one after the last separator.
            Assert.Equal(new[] { "a", "", "c", "" }, "a;;c;".Split(";"));
            // A count of 2 stops splitting after the first colon, so the value keeps its own
            // colons.
            Assert.Equal(new[] { "key", "value:with:colons" }, "key:value:with:colons".Split(":", 2, System.StringSplitOptions.RemoveEmptyEntries));
            // Returns the last position of any given separator: in a\b/c the slash at 3 comes
            // after the backslash at 1.
            Assert.Equal(3, @"a\b/c".LastIndexOf(new[] { @"\", "/" }));
            // Finds the earliest of several needles whatever their order in the array: * at index
            // 2 wins over ? at 4.
            Assert.Equal(2, "ab*c?".IndexOf(new[] { "?", "*" }, 0, System.StringComparison.Ordinal));
            Assert.Equal(-1, "abc".IndexOf(new[] { "?" }, 0, System.StringComparison.Ordinal));
            // The single letters T and f read as true and false; empty or unknown text gives null,
            // not false.
            Assert.True("T".ToBoolOrNull());
            Assert.False("f".ToBoolOrNull());
            Assert.Null("".ToBoolOrNull());
            Assert.Null("maybe".ToBoolOrNull());
            Assert.Equal("rgb(1)", "rgb(1)".RemoveStartIfPresent("x"));
            Assert.Equal("1", "rgb(1)".RemoveStartIfPresent("rgb(").RemoveEndIfPresent(")"));
            Assert.Equal("a,b", new[] { "a", "b" }.Cat(",", false));
            // A Windows line break \r\n becomes a single <br>, not two.
            Assert.Equal("x<br>y<br>z", "x\r\ny\nz".MultiReplace(new[] { "\r\n", "\r", "\n" }, "<br>"));
            Assert.Equal("QualaTo\\1", "QualaTo\\".Append(1));
        }

        [Fact]
        public void MatchesWildcardPatterns()
        {
            // Matching ignores case by default and * spans the backslashes; the extra true
            // argument makes the same pattern fail.
            Assert.True("QualaTo\\XIO\\KNX".MatchStringPattern("qualato*knx"));
            Assert.False("QualaTo\\XIO\\KNX".MatchStringPattern("qualato*knx", true));
            // ? stands for exactly one character, so the filter below keeps Item5 and drops
            // Item50.
            Assert.True("Item5".MatchStringPattern("Item?"));
            Assert.Equal(new[] { "Item5" }, new[] { "Item5", "Item50" }.MatchStringPattern("Item?"));
            Assert.False("".MatchStringPattern("Item?"));
            Assert.Empty(new[] { "" }.MatchStringPattern("Item?"));
        }

        [Fact]
        public void TokenizesAndRebuildsStrings()
        {
            var stream = new StringTokenStream();
            // ToString below rebuilds the spaces, so the separators survive the split as tokens.
            Assert.True(stream.AddString("set lamp on", " "));
            Assert.True(stream.Contains("lamp"));
            // Replace returns how many tokens it changed; only the token on matches.
            Assert.Equal(1, stream.Replace("on", "off"));
            Assert.Equal("set lamp off", stream.ToString());
            // Validate passes only when the predicate holds for each token; lamp fails the second
            // one.
            Assert.True(stream.Validate(token => token.Length < 5));
            Assert.False(stream.Validate(token => token != "lamp"));

            // The flags of the token that the worker returns are kept
            Assert.True(stream.Process(token => new StringTokenStream.StringToken { Value = token.Value, IsSeperator = token.Value == "lamp" }));
            var separators = new System.Collections.Generic.List<string>();
            // The first Process set the flag to false on the spaces too, so lamp is the only
            // separator found; this worker returns each token unchanged so the flags stay.
            stream.Process(token => { if (token.IsSeperator) separators.Add(token.Value); return token; });
            Assert.Equal(new[] { "lamp" }, separators);
        }

        [Fact]
        public void SplitsTextAtKeywords()
        {
            // Text between @@ marks becomes a part whose key is the bare name and whose value
            // keeps the marks; plain text parts have a null key.
            var parts = new BaseKeywordParser().Parse(new MemoryStream(Encoding.UTF8.GetBytes("Hi @@name@@!"))).ToList();

            Assert.Equal(new string[] { null, "name", null }, parts.Select(p => p.Key));
            Assert.Equal(new[] { "Hi ", "@@name@@", "!" }, parts.Select(p => p.Value));
        }

        [Fact]
        public void ConvertsBytes()
        {
            // Two hex digits make one byte: 0A is 10 and FF is 255, and ToHex writes them back in
            // upper case.
            var bytes = "0AFF".FromHexString().ToArray();
            Assert.Equal(new byte[] { 10, 255 }, bytes);
            Assert.Equal("0AFF", bytes.ToHex());
            // Returns the start index of the byte sequence, here 2.
            Assert.Equal(2, new byte[] { 1, 2, 3, 4 }.IndexOf(new byte[] { 3, 4 }));

            // A thousand equal bytes shrink below 100, and the output starts with the GZip header
            // bytes 1F 8B.
            var compressed = Encoding.ASCII.GetBytes(new string('a', 1000)).GZipCompress();
            Assert.True(compressed.Length < 100);
            Assert.Equal(new byte[] { 0x1f, 0x8b }, compressed.Take(2));
        }
    }
}
