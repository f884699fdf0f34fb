/*
 * Hashes a directory tree into one value. Each included file is hashed on its own, and each file
 * hash is appended, followed by a three-byte separator, to a memory stream. A fresh instance of
 * the same algorithm then hashes that stream. Files come in sorted order before subdirectories,
 * which are also sorted and are visited only when recursion is requested, so the result does not
 * depend on the order in which the file system lists entries.
 */
namespace ZENMETIX.Toolbox.Security.Encryption
{
    using ZENMETIX.Toolbox.Data.Flow;
    using System.IO;
    using System.Security.Cryptography;
    using System.Collections.Generic;
    using System.Linq;

    public static class HashExtensions
    {
        public static byte[] HashForDirectory<HASHPROVIDER>(this string directory, bool includeSubDirectories, Excluder<string> directoryExcluder, Excluder<string> fileExcluder) 
                where HASHPROVIDER : HashAlgorithm, new()
        {
            MemoryStream hashStream = new MemoryStream();

            HASHPROVIDER hashProvider = new HASHPROVIDER();

            ComputeDirectoryToHash(directory, hashProvider, includeSubDirectories, directoryExcluder, fileExcluder, hashStream);
            
            // The writes left the position at the end of the stream, where ComputeHash would read
            // nothing, so the stream is rewound first.
            hashStream.Seek(0, SeekOrigin.Begin);
            
            // A new instance gives the final hash a clean state, and its Hash property holds that
            // result.
            hashProvider = new HASHPROVIDER();
            hashProvider.ComputeHash(hashStream);

            return hashProvider.Hash;
        }

        private static void ComputeDirectoryToHash(string directory, HashAlgorithm hashProvider, bool recursive, Excluder<string> directoryExcluder, Excluder<string> fileExcluder, Stream hashStream)
        {
            foreach (var file in Sort_The_FileList(Directory.GetFiles(directory)).Where(file => fileExcluder == null || !fileExcluder.Exclude(file)))
            {
                using (var fs = new FileStream(file, FileMode.Open, FileAccess.Read))
                {
                    var hash = hashProvider.ComputeHash(fs);
                    hashStream.Write(hash, 0, hash.Length);
                    hashStream.Write(new byte[] { 124, 86, 54 }, 0, 3); // ASCII 124 = |, 86 = V, 54 = 6
                }
            }

            if (!recursive) return;

            // An excluded subdirectory is skipped together with everything below it. The starting
            // directory itself is never checked against the excluder.
            foreach (var subDirectory in Sort_The_FileList(Directory.GetDirectories(directory)).Where(dir => directoryExcluder == null || !directoryExcluder.Exclude(dir)))
            {
                ComputeDirectoryToHash(subDirectory, hashProvider, true, directoryExcluder, fileExcluder, hashStream);
            }
        }

        private static IEnumerable<string> Sort_The_FileList(IEnumerable<string> files)
        {
            SortedList<string, string> sortedList = new SortedList<string, string>();

            foreach(var file in files.Where(fl => fl != ".." && fl != ".")) // Skip these entries
            {
                sortedList[file] = file;
            }

            // Using the keys of a SortedList fixes the order and merges duplicate entries.
            return sortedList.Keys.ToList();
        }
    }
}
