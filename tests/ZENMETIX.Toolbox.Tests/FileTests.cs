/*
 * Tests path-string helpers, file write/read/hash/copy/delete extensions, the local-override
 * lookup for files, and stream copying. Each file test works in a fresh folder from TestFiles, so
 * no test sees another's files.
 */
using System.IO;
using System.Linq;
using System.Text;
using Xunit;
using ZENMETIX.Toolbox.Data.Extensions;
using ZENMETIX.Toolbox.IO;
using ZENMETIX.Toolbox.IO.Extensions;

namespace ZENMETIX.Toolbox.Tests
{
    /// <summary>
    /// File and stream helpers on path strings
    /// </summary>
    public class FileTests
    {
        [Fact]
        public void SplitsPathStrings()
        {
            Assert.Equal(@"C:\BMS\WS", @"C:\BMS\WS\converter.log".GetFileDirectory());
            // DirecorySeparator.All splits on both slash kinds, and false drops the extension. Web
            // with true keeps it. FileExtension returns the extension lowercase and without its
            // dot.
            Assert.Equal("converter", @"C:\BMS/WS\converter.log".FileNameWithoutPath(DirecorySeparator.All, false));
            Assert.Equal("converter.log", "/var/log/converter.log".FileNameWithoutPath(DirecorySeparator.Web, true));
            Assert.Equal("log", "converter.LOG".FileExtension());
            // Skip(1) drops the drive element. The file name itself is never an element, so a bare
            // file name yields none.
            Assert.Equal(new[] { "BMS", "WS", "a" }, @"C:\BMS\WS\a\file.txt".GetPathElements(DirecorySeparator.OS, true).Skip(1));
            Assert.Empty("file.txt".GetPathElements(DirecorySeparator.OS, true));
        }

        [Fact]
        public void WritesCopiesAndReadsFiles()
        {
            var source = TestFiles.NewDirectory();
            var file = Path.Combine(source, "data.bin");
            Assert.True(file.WriteFileData(Encoding.ASCII.GetBytes("abc")));
            Directory.CreateDirectory(Path.Combine(source, "sub"));
            File.WriteAllLines(Path.Combine(source, "sub", "log.txt"), new[] { "first", "second", "third" });

            Assert.Equal("abc", Encoding.ASCII.GetString(file.GetFileBytes()));
            Assert.Equal("900150983CD24FB0D6963F7D28E17F72", file.GetMd5Hash());
            // Only lines that fit in the last six bytes are returned, which here is "third" with
            // its line ending.
            Assert.Equal(new[] { "third" }, Path.Combine(source, "sub", "log.txt").ReadLastXBytes(6));

            var target = Path.Combine(TestFiles.NewDirectory(), "copy");
            source.CopyDirectory(target, true);
            Assert.True(Path.Combine(target, "sub", "log.txt").FileExists());
            // Only top-level files are counted: data.bin counts, sub/log.txt does not.
            Assert.Equal(1, target.DirectoryGetFileAmount());

            // With true, files in subdirectories are removed as well. DeleteDirectory then removes
            // the folder itself.
            target.EmptyDirectory(true);
            Assert.Empty(Directory.GetFiles(target, "*", SearchOption.AllDirectories));
            target.DeleteDirectory();
            Assert.False(target.DirectoryExists());
        }

        [Fact]
        public void PrefersTheLocalOverride()
        {
            var file = TestFiles.Create("page.html", "shipped");
            // With no page.local.html beside it, the shipped file is read whole, including the
            // line ending TestFiles.Create wrote. Once the local sibling exists, its text is
            // returned instead.
            Assert.Equal("shipped" + System.Environment.NewLine, file.ReadAllTextWithLocalOverride());

            File.WriteAllText(Path.Combine(Path.GetDirectoryName(file), "page.local.html"), "local");
            Assert.Equal("local", file.ReadAllTextWithLocalOverride());
            // A missing file with no override yields an empty string rather than a path.
            Assert.Equal("", Path.Combine(Path.GetDirectoryName(file), "missing.html").GetFullFileNameWithLocalOverride());
        }

        [Fact]
        public void CopiesStreams()
        {
            var source = new MemoryStream(Encoding.ASCII.GetBytes("workspace")) { Position = 4 };
            var target = new MemoryStream();

            // GetBytes returns the whole stream from offset 0 even though Position is 4, and
            // leaves Position at 4. ReadableSize is length minus position: 9 - 4 = 5.
            target.WriteData(source.GetBytes());

            Assert.Equal("workspace", Encoding.ASCII.GetString(target.ToArray()));
            Assert.Equal(4, source.Position);
            Assert.Equal(5, source.ReadableSize());
        }
    }
}
