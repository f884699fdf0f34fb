/*
 * Resolves folders relative to the current working directory and to the executing assembly's file.
 */
using System.IO;
using System.Reflection;

namespace ZENMETIX.Toolbox.OS
{
    public static class PathHelper
    {
        public static string GetSolutionDirectory()
        {
            // Goes two levels up, e.g. C:\src\app\bin gives C:\src; it returns null when the first
            // parent is a drive root.
            return Directory.GetParent(Directory.GetCurrentDirectory()).Parent?.FullName;
        }

        public static string GetExecutingDirectory()
        {
            return Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
        }
    }
}
