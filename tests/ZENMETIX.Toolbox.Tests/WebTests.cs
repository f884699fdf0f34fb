/*
 * Tests for the web helpers: a template manager reading files from a folder, HTML text and colour
 * conversion, hand-built and flat JSON, serializer settings and byte ranges. The template test
 * writes its files into a fresh TestFiles folder and checks both the local override rule and the
 * cache switch. The range test builds a ten byte body holding 0 to 9, so each extracted byte shows
 * its own position.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using Newtonsoft.Json;
using Xunit;
using ZENMETIX.Toolbox.Data;
using ZENMETIX.Toolbox.Serialization.Extensions;
using ZENMETIX.Toolbox.Web.Content;
using ZENMETIX.Toolbox.Web.Helpers;
using ZENMETIX.Toolbox.Web.Html;
using ZENMETIX.Toolbox.Web.Json;
using ZENMETIX.Toolbox.Web.Json.Flat;
using ZENMETIX.Toolbox.Web.Http;

namespace ZENMETIX.Toolbox.Tests
{
    /// <summary>
    /// HTML templates and text, JSON helpers and partial content
    /// </summary>
    public class WebTests
    {
        [Fact]
        public void LoadsTemplatesWithLocalOverrides()
        {
            var directory = TestFiles.NewDirectory();
            File.WriteAllText(Path.Combine(directory, "panel.html"), "<div/>");
            File.WriteAllText(Path.Combine(directory, "panel.css"), "div {}");
            File.WriteAllText(Path.Combine(directory, "panel.local.css"), "div { color: red }");
            // With the second argument set, repeated lookups return the same template object until
            // CacheMode is turned off.
            var manager = new HtmlTemplateManager(directory, true);

            // Lookup ignores case: Panel finds panel.html, and panel.local.css wins over
            // panel.css.
            var template = manager.Template("Panel");

            Assert.Equal("<div/>", template.HtmlData);
            Assert.Equal("div { color: red }", template.CssData);
            // A missing script file yields an empty string, not null.
            Assert.Equal("", template.JsData);
            Assert.Same(template, manager.Template("panel"));
            manager.CacheMode = false;
            // With caching off, each lookup builds a new template.
            Assert.NotSame(template, manager.Template("panel"));
        }

        [Fact]
        public void FormatsTextAndColoursForHtml()
        {
            Assert.Equal("a &lt;b&gt;", new HtmlText { Text = "a <b>" }.ToString());
            // Both \r\n and \n become <br>, and & is escaped.
            Assert.Equal("a<br>&amp;<br>c", "a\r\n&\nc".RenderTextForHtml());
            Assert.Equal("#0A0B0C", Color.FromArgb(10, 11, 12).ToHtmlColor());
            // An eight digit colour carries alpha last: hex 80 is 128.
            Assert.Equal(Color.FromArgb(128, 10, 11, 12), "#0A0B0C80".FromHtmlColor());
            // rgb without alpha gives a fully opaque colour, alpha 255.
            Assert.Equal(Color.FromArgb(255, 1, 2, 3), "rgb(1,2,3)".ParseJQueryRgbList());
            // Too few hex digits give null rather than an exception.
            Assert.Null("#12".FromHtmlColor());
        }

        private enum Mode { AutoMode }

        private class Reading
        {
            public string SensorName { get; set; }
            public Mode Mode { get; set; }
            public string Unit { get; set; }
        }

        [System.Runtime.Serialization.DataContract]
        private class Point
        {
            [System.Runtime.Serialization.DataMember]
            public string Unit { get; set; }
        }

        [Fact]
        public void WritesAndReadsJson()
        {
            var formater = new JsonFormater(true);
            // AddJsonProperty quotes the value and appends a comma; AddJsonPropertyNoStringWrap
            // writes the raw value, so true stays a JSON boolean, and adds no comma.
            var json = formater.AddJsonPropertyNoStringWrap(formater.AddJsonProperty(new StringBuilder("{"), "name", "Lamp", false, true), "on", "true").Append("}");
            Assert.Equal("{\"name\" : \"Lamp\",\"on\" : true}", json.ToString());
            Assert.Equal("{\"text\" : \"say \\\"hi\\\"\",", formater.AddJsonProperty(new StringBuilder("{"), "text", "say \"hi\"", false, true).ToString());

            // Reads a one-level object into a lookup from key to string value.
            var flat = "{\"a\":\"1\",\"b\":\"x y\"}".JsonFlatElements();
            Assert.Equal("1", flat["a"]);
            Assert.Equal("x y", flat["b"]);

            // The settings write camel-case names and enums as camel-case strings; Unit is left
            // out because it is null.
            var text = JsonConvert.SerializeObject(new Reading { SensorName = "T1", Mode = Mode.AutoMode }, new JSON.JsonSerializerSettings());
            Assert.Equal("{\"sensorName\":\"T1\",\"mode\":\"autoMode\"}", text);
            // DataContract serialization keeps the declared member name Unit, unlike the
            // camel-case settings above.
            Assert.Equal("{\"Unit\":\"W\"}", new Point { Unit = "W" }.JsonSerialize());
        }

        [Fact]
        public void ExtractsPartialContent()
        {
            var content = new BaseContentPolicyResult("application/octet-stream", Enumerable.Range(0, 10).Select(i => (byte)i).ToArray()) { ResultCode = HttpCode.PartialOK };

            // Forward 2 with length 3 gives 2,3,4; backward from 0 with length 2 gives the last
            // bytes 8,9; backward from 7 to the end gives 0,1,2.
            var partial = content.CreatePartial(new List<RangeSpecifier>
            {
                new RangeSpecifier { StartPos = 2, Length = 3, ToEnd = false },
                new RangeSpecifier { Direction = RangeSpecifier.EnumDirection.Backward, StartPos = 0, Length = 2, ToEnd = false },
                new RangeSpecifier { Direction = RangeSpecifier.EnumDirection.Backward, StartPos = 7, ToEnd = true }
            });

            Assert.Equal(new byte[] { 2, 3, 4, 8, 9, 0, 1, 2 }, partial.Data);
            Assert.Equal(8, partial.DataLen);
            // A default range specifier yields all ten bytes.
            Assert.Equal(10, content.CreatePartial(new List<RangeSpecifier> { new RangeSpecifier() }).DataLen);
        }
    }
}
