/*
 * Gives each test a fresh folder under the system temp path, named by a new GUID so tests never
 * share files, and writes a file of given lines into such a folder.
 */
using System;
using System.IO;

namespace ZENMETIX.Toolbox.Tests
{
    internal static class TestFiles
    {
        /// <summary>
        /// A new folder of its own for a test
        /// </summary>
        public static string NewDirectory()
        {
            var directory = Path.Combine(Path.GetTempPath(), "ToolboxTests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(directory);
            return directory;
        }

        public static string Create(string name, params string[] lines)
        {
            var file = Path.Combine(NewDirectory(), name);
            File.WriteAllLines(file, lines);
            return file;
        }
    }
}
