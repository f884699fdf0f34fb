/*
 * Extension methods on path strings and streams wrap System.IO for existence checks, copying,
 * deletion, directory listing, path splitting, whole-file reads and writes, and MD5 hashing. The
 * path helpers work only on the text and get their separator set from GetSeperatorStrings, while
 * the file helpers call File, Directory and FileStream directly. Many helpers check existence
 * through FileExists and DirectoryExists, which treat a null or empty path as missing, and several
 * listing helpers return an empty list for a null path instead of throwing. Stream helpers return
 * the stream they were given so calls can be chained, and the caller owns and must dispose any
 * stream opened here.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Linq;
using ZENMETIX.Toolbox.Data.Extensions;

namespace ZENMETIX.Toolbox.IO.Extensions
{
    public static class FileSystemExtensions
    {
        /// <summary>
        /// Result of FileCopy and FileCopyToDirectory: OK after File.Copy returns, FileExists when
        /// the target is present and replacing was not allowed, and ErrorInParameter for a null
        /// source or target.
        /// </summary>
        public enum FileCopyResult
        {
            OK,
            FileExists,
            ErrorInParameter
        }

        /// <summary>
        /// Callback that ReadLine and ReadLines invoke once per line read, with the line terminator
        /// already removed.
        /// </summary>
        public delegate void LineReadDelegate(string line);

        /// <summary>
        /// Gets separator strings
        /// </summary>
        /// <param name="sepType"></param>
        /// <returns></returns>
        public static IList<string> GetSeperatorStrings(this DirecorySeparator sepType)
        {
            // OS maps to the backslash alone, whatever platform runs the code, and any value not
            // listed falls back to the forward slash. Each call builds a new list, so a caller can
            // change it without affecting later calls.
            switch (sepType)
            {
                case DirecorySeparator.OS:
                    return new List<String> { @"\" };
                case DirecorySeparator.Web:
                    return new List<String> { "/" };
                case DirecorySeparator.All:
                    return new List<String> { @"\", "/" };
                default:
                    return new List<String> { "/" };
            }
        }

        /// <summary>
        /// Gets the first separator
        /// </summary>
        /// <param name="sepType"></param>
        /// <returns></returns>
        public static String GetFirstSeperator(this DirecorySeparator sepType)
        {
            // The backslash is the first entry for both OS and All, so those two return the
            // backslash and only Web returns the forward slash.
            return GetSeperatorStrings(sepType)[0];
        }

        /// <summary>
        /// Deletes a file.
        /// </summary>
        /// <param name="self"></param>
        public static void DeleteFile(this String self)
        {
            // Null, empty or missing paths are skipped, so deleting an absent file does nothing.
            if (FileExists(self))
            {
                File.Delete(self);
            }
        }

        /// <summary>
        /// Deletes a directory.
        /// </summary>
        /// <param name="self"></param>
        /// <param name="includeSubDirs"></param>
        public static void DeleteDirectory(this String self, bool includeSubDirs = true)
        {
            if (DirectoryExists(self))
            {
                // Emptying the directory first clears read-only flags on its files, which
                // Directory.Delete would otherwise refuse to remove. With includeSubDirs false
                // only the top-level files are cleared, and Directory.Delete throws if any
                // subdirectory remains.
                self.EmptyDirectory(includeSubDirs);
                Directory.Delete(self, includeSubDirs);
            }
        }

        /// <summary>
        /// Copies a file into a directory.
        /// </summary>
        /// <param name="source"></param>
        /// <param name="targetDir"></param>
        /// <param name="replace"></param>
        /// <returns></returns>
        public static FileCopyResult FileCopyToDirectory(this String source, String targetDir,
                                                         bool replace = false)
        {
            if (source == null || targetDir == null)
            {
                return FileCopyResult.ErrorInParameter;
            }

            // FileNameWithoutPath cuts the name out of source, checking both separator styles and
            // keeping the extension. Path.Combine joins it to targetDir, and replace is passed on
            // unchanged.
            String targetName = Path.Combine(targetDir, FileNameWithoutPath(source, DirecorySeparator.All, true));

            return FileCopy(source, targetName, replace);
        }

        /// <summary>
        /// Copies a file to another file (full names).
        /// </summary>
        /// <param name="source"></param>
        /// <param name="target"></param>
        /// <param name="replace"></param>
        /// <returns></returns>
        public static FileCopyResult FileCopy(this String source, String target, bool replace = false)
        {
            if (source == null || target == null)
            {
                return FileCopyResult.ErrorInParameter;
            }

            // An existing target blocks the copy only when replace is false. For a missing target
            // the overwrite flag is cleared, which File.Copy handles the same way. Errors from
            // File.Copy, such as a missing source, propagate as exceptions.
            if (FileExists(target))
            {
                if (!replace)
                {
                    return FileCopyResult.FileExists;
                }
            }
            else
            {
                replace = false;
            }

            File.Copy(source, target, replace);

            return FileCopyResult.OK;
        }

        public static bool FileExists(this String self)
        {
            // Null or empty paths count as missing and never reach File.Exists.
            if (self.NullOrEmpty())
            {
                return false;
            }

            return File.Exists(self);
        }

        public static Int64 FileLength(this String self)
        {
            if (FileExists(self))
            {
                return (new FileInfo(self)).Length;
            }

            // -1 marks a missing file, so a result of zero still means an existing empty file.
            return -1;
        }

        public static bool DirectoryExists(this String self)
        {
            if (self.NullOrEmpty())
            {
                return false;
            }
            return Directory.Exists(self);
        }

        public static bool DirectoryCreate(this String self)
        {
            if (self.NullOrEmpty())
            {
                return false;
            }
            // Directory.CreateDirectory also creates missing parent directories and does not fail
            // if the directory already exists. The result is the Exists flag of the returned
            // DirectoryInfo.
            return Directory.CreateDirectory(self).Exists;
        }

        public static bool SafeDirectoryCreate(this String self)
        {
            if (self.NullOrEmpty())
            {
                return false;
            }

            // Returns early for an existing directory, so CreateDirectory runs only when something
            // has to be created.
            if (Directory.Exists(self))
            {
                return true;
            }
            
            return Directory.CreateDirectory(self).Exists;
        }

        /// <summary>
        /// The OS File Directory
        /// </summary>
        /// <param name="self"></param>
        /// <returns></returns>
        public static String GetFileDirectory(this String self)
        {
            // The backslash is searched first and wins even when a forward slash comes after it:
            // a\b/c.txt gives a, while a/b\c.txt gives a/b. Null is returned when neither
            // separator occurs.
            Int32 index = self.LastIndexOf(GetFirstSeperator(DirecorySeparator.OS), StringComparison.Ordinal);

            if (index > -1)
            {
                return self.Substring(0, index);
            }

            index = self.LastIndexOf(GetFirstSeperator(DirecorySeparator.Web), StringComparison.Ordinal);

            if (index > -1)
            {
                return self.Substring(0, index);
            }

            return null;
        }

        /// <summary>
        /// The OS File Directory
        /// </summary>
        /// <param name="self"></param>
        /// <returns></returns>
        public static String GetFileDirectory(this String self, DirecorySeparator separator)
        {
            // Relies on the LastIndexOf overload from the data extensions that takes the separator
            // list. A result of -1 gives null, not an empty string.
            Int32 index = self.LastIndexOf(separator.GetSeperatorStrings());

            if (index > -1)
            {
                return self.Substring(0, index);
            }

            return null;
        }

        /// <summary>
        /// Get elements in path.
        /// </summary>
        /// <param name="self"></param>
        /// <param name="separator"></param>
        /// <param name="ignoreFileName"></param>
        /// <returns></returns>
        public static List<string> GetPathElements(this String self,
                                                   DirecorySeparator separator,
                                                   bool ignoreFileName)
        {
            // With ignoreFileName, a path without any separator has no directory part, so null
            // becomes an empty string and the result is an empty list.
            String inSpace = ignoreFileName ? self.GetFileDirectory(separator) ?? String.Empty : self;

            List<String> pathElements = new List<string>();
            List<String> stringList = new List<String> { inSpace };
            // Splits once per separator, each pass working on the pieces left by the previous one.
            // For example, a\b/c with All first gives a and b/c, then a, b and c. Empty pieces are
            // dropped, so leading, trailing or doubled separators add no elements.
            foreach (var s in separator.GetSeperatorStrings())
            {
                pathElements = new List<string>();
                foreach (var element in stringList)
                {
                    foreach (var innerElement in element.Split(s, StringSplitOptions.RemoveEmptyEntries))
                    {
                        pathElements.Add(innerElement);
                    }
                }
                stringList = pathElements;
            }
            return pathElements;
        }

        /// <summary>
        /// Gets only the filename (no directory)
        /// </summary>
        /// <param name="self"></param>
        /// <param name="separator"></param>
        /// <param name="withExtension"></param>
        /// <returns></returns>
        public static String FileNameWithoutPath(this String self,
                                                 DirecorySeparator separator,
                                                 bool withExtension)
        {
            Int32 index = self.LastIndexOf(separator.GetSeperatorStrings());

            // Every separator is one character long, so index + 1 is the first character of the
            // name. Without a separator the whole string is kept.
            if (index > -1)
            {
                self = self.Substring(index + 1);
            }

            // Only the last dot and what follows it are removed, so archive.tar.gz becomes
            // archive.tar. A name without a dot is returned unchanged.
            if (!withExtension)
            {
                index = self.LastIndexOf(".", StringComparison.Ordinal);
                if (index > -1)
                {
                    self = self.Substring(0, index);
                }
            }

            return self;
        }

        /// <summary>
        /// Returns a filename without its extension.
        /// </summary>
        /// <param name="self"></param>
        /// <returns></returns>
        public static String FileNameWithoutExtension(this String self)
        {
            // The dot is searched for in the whole string, directory part included, and everything
            // before the last dot is kept.
            Int32 index = self.LastIndexOf(".", StringComparison.Ordinal);

            if (index > -1)
            {
                self = self.Substring(0, index);
            }

            return self;
        }

        /// <summary>
        /// Returns the Extension of a filename.
        /// </summary>
        /// <param name="self"></param>
        /// <returns>"" if file has no extension</returns>
        public static String FileExtension(this String self)
        {
            Int32 index = self.LastIndexOf(".", StringComparison.Ordinal);

            // The extension is returned without its dot and lower-cased with the invariant
            // culture, so Report.TXT gives txt. As in FileNameWithoutExtension, the last dot
            // anywhere in the string is used.
            return index > -1 ? self.Substring(index + 1).ToLowerInvariant() : "";
        }

        public static void FileDelete(this String self)
        {
            // Unlike DeleteFile, existence is not checked first. File.Delete does nothing for a
            // missing file but throws when the directory part does not exist.
            if (self.NullOrEmpty())
            {
                return;
            }

            File.Delete(self);
        }

        public static Int32 DirectoryGetFileAmount(this String self)
        {
            // -1 marks a missing directory. Only files directly inside it are counted, not files
            // in subdirectories.
            if (self.DirectoryExists())
            {
                return Directory.GetFiles(self).Length;
            }

            return -1;
        }
        
        public static IEnumerable<String> DirectoryGetFiles(this String self)
        {
            // Only null is caught here. A path that does not exist reaches Directory.GetFiles,
            // which throws.
            if (self != null)
            {
                return Directory.GetFiles(self);
            }

            return new List<String>();
        }

        public static IEnumerable<String> DirectoryGetSubDirectories(this String self)
        {
            if (self.DirectoryExists())
            {
                return Directory.GetDirectories(self);
            }

            return new List<String>();
        }


        public static IEnumerable<String> DirectoryGetFilesFromPattern(this String self, String pattern)
        {
            // A null pattern means no filter, so every file is listed through DirectoryGetFiles.
            if (pattern == null)
            {
                return self.DirectoryGetFiles();
            }

            if (self.DirectoryExists())
            {
                return Directory.GetFiles(self, pattern);
            }

            return new List<String>();
        }

        public static IEnumerable<String> DirectoryGetFilesFromPatterns(this String self,
                                                                        IEnumerable<String> patterns)
        {
            if (patterns == null)
            {
                return self.DirectoryGetFiles();
            }

            if (self != null)
            {
                // Keying the sorted list by path drops files that match more than one pattern and
                // returns the union ordered by path.
                SortedList<String, String> filter = new SortedList<String, String>();
                foreach (String s in patterns)
                {
                    foreach (String f in self.DirectoryGetFilesFromPattern(s))
                    {
                        filter[f] = f;
                    }
                }

                return filter.Values;
            }

            return new List<String>();
        }

        public static IEnumerable<String> DirectoryGetFilesFromExtension(this String self, String extension)
        {
            if (self != null && extension != null)
            {
                // The extension is given without its dot and turned into the pattern *.ext. Only
                // null is checked, so a missing directory throws from Directory.GetFiles.
                return Directory.GetFiles(self, "*." + extension);
            }

            return new List<String>();
        }

        public static IEnumerable<String> DirectoryGetFilesFromExtensions(this String self,
                                                                          IEnumerable<String> extensions)
        {
            if (extensions == null)
            {
                return self.DirectoryGetFiles();
            }

            if (self != null)
            {
                // Results are appended per extension without removing duplicates, so listing an
                // extension twice lists its files twice.
                List<String> files = new List<String>();

                foreach (var ext in extensions)
                {
                    files.AddRange(self.DirectoryGetFilesFromExtension(ext));
                }

                return files;
            }

            return new List<String>();
        }

        public static void EmptyDirectory(this String self, bool includeSubDirs)
        {
            if (self == null)
            {
                return;
            }

            if (!self.DirectoryExists())
            {
                return;
            }

            // ReadOnly is toggled only when it is set, because XOR on a clear flag would switch it
            // on. File.Delete refuses read-only files.
            foreach (String file in Directory.GetFiles(self))
            {
                FileInfo fileInfo = new FileInfo(file);
                if ((fileInfo.Attributes & FileAttributes.ReadOnly) > 0)
                {
                    fileInfo.Attributes ^= FileAttributes.ReadOnly;
                }
                File.Delete(file);
            }

            if (!includeSubDirs)
            {
                return;
            }

            // Subdirectories are emptied recursively but not removed, so a tree of empty folders
            // remains for the caller, such as DeleteDirectory, to delete.
            foreach (String dir in Directory.GetDirectories(self))
            {
                dir.EmptyDirectory(true);
            }
        }

        public static FileStream OpenRead(this String self)
        {
            // FileMode.Open throws when the file does not exist. The caller owns the returned
            // stream.
            return new FileStream(self, FileMode.Open, FileAccess.Read);
        }

        public static FileStream OpenWrite(this String self)
        {
            return new FileStream(self, FileMode.Open, FileAccess.Write);
        }

        public static FileStream OpenWrite(this String self, bool createFile)
        {
            // With createFile true, FileMode.Create makes a new file or truncates an existing one
            // to zero length. With false the file must already exist.
            return new FileStream(self, createFile ? FileMode.Create : FileMode.Open, FileAccess.Write);
        }

        public static FileStream FileStream(this String self, FileMode mode, FileAccess access)
        {
            return new FileStream(self, mode, access);
        }

        public static T ReadLine<T>(this T self, LineReadDelegate method, Encoding encoding = null)
            where T : Stream
        {
            if (encoding == null)
            {
                encoding = Encoding.UTF8;
            }

            // The reader is never disposed, so the caller's stream stays open. With detection on,
            // a byte order mark overrides the given encoding. Only the first line is passed to the
            // callback, and nothing is called for an empty stream.
            StreamReader sr = new StreamReader(self, encoding, true);

            String line = sr.ReadLine();
            if (line != null)
            {
                method.Invoke(line);
            }

            return self;
        }

        public static T ReadLines<T>(this T self, LineReadDelegate method, Encoding encoding = null)
            where T : Stream
        {
            if (encoding == null)
            {
                encoding = Encoding.UTF8;
            }

            StreamReader sr = new StreamReader(self, encoding, true);

            String line;
            // Every line up to the end of the stream goes to the callback in order, and the stream
            // is returned still open for chaining.
            while ((line = sr.ReadLine()) != null)
            {
                method.Invoke(line);
            }

            return self;
        }

        public static Boolean WriteFileData(this String self, Byte[] data)
        {
            // The file is deleted first because OpenOrCreate does not truncate: writing a shorter
            // array over an older, longer file would leave the old tail behind. Failures throw
            // instead of returning false.
            self.DeleteFile();

            using (FileStream fs = new FileStream(self, FileMode.OpenOrCreate, FileAccess.Write))
            {
                fs.Write(data, 0, data.Length);
                fs.Flush();
            }

            return true;
        }

        public static Stream WriteData(this Stream self, Byte[] data)
        {
            return self.WriteData(data, 0, data.Length);
        }

        public static Stream WriteData(this Stream self, Byte[] data, Int32 offset, Int32 count)
        {
            self.Write(data, offset, count);
            return self;
        }

        /// <summary>
        /// Returns all bytes of a file
        /// </summary>
        /// <param name="filename">FileName</param>
        /// <returns>bytes read</returns>
        public static Byte[] GetFileBytes(this String filename)
        {
            using (FileStream fs = new FileStream(filename, FileMode.Open, FileAccess.Read))
            {
                Byte[] b = new Byte[fs.Length];
                Int32 wanted = b.Length;
                // A single Read call is expected to fill the buffer. A shorter read raises a
                // ChainedException that gives the wanted and gotten byte counts. An empty file
                // gives an empty array.
                Int32 gotten = fs.Read(b, 0, b.Length);

                if (gotten != wanted)
                {
                    throw new Exceptions.ChainedException(
                        $"Can't read all bytes from file: {filename} , wanted bytes: {wanted} , gotten bytes: {gotten}");
                }
                fs.Close();
                return b;
            }
        }

        /// <summary>
        /// Reads last x bytes of a file and returns as lines
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="bytes"></param>
        /// <returns></returns>
        public static List<String> ReadLastXBytes(this string fileName, Int32 bytes)
        {
            List<String> lines = new List<String>();

            using (StreamReader sr = new StreamReader(fileName))
            {
                // Only a file longer than the byte count is positioned back from its end; a
                // shorter file is read whole. The seek lands on a raw byte offset, so the first
                // returned line can be the tail of a longer line.
                if (sr.BaseStream.Length > bytes)
                {
                    sr.BaseStream.Seek(-bytes, SeekOrigin.End);
                }

                string line;
                while ((line = sr.ReadLine()) != null)
                {
                    lines.Add(line);
                }
            }

            return lines;
        }

        /// <summary>
        /// Generates and returns a MD5 file hash
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public static String GetMd5Hash(this String fileName)
        {
            using (MD5 md5 = MD5.Create())
            {
                using (FileStream fs = File.OpenRead(fileName))
                {
                    // The hash covers the whole stream and is turned into text by ToHex from the
                    // data extensions.
                    return md5.ComputeHash(fs).ToHex();
                }
            }
        }

        /// <summary>
        /// Copys a directory recursivly
        /// </summary>
        /// <param name="source"></param>
        /// <param name="target"></param>
        /// <param name="includeSubDirs"></param>
        public static void CopyDirectory(this String source, String target, Boolean includeSubDirs)
        {
            // CreateDirectory does nothing for an existing target, so copying into a directory
            // that already has content merges into it.
            Directory.CreateDirectory(target);

            foreach (string dirPath in Directory.GetFiles(source))
            {
                var fileName  = Path.GetFileName(dirPath);
                String tarPath = Path.Combine(target, fileName);

                // File.Copy without overwrite throws when the target exists, so any file with the
                // same name is deleted first.
                if (File.Exists(tarPath))
                {
                    File.Delete(tarPath);
                }
                if (fileName != null)
                {
                    File.Copy(dirPath, tarPath);
                }
            }

            if (!includeSubDirs)
            {
                return;
            }

            // The recursive call always passes true, so once includeSubDirs is set, the whole tree
            // below is copied.
            foreach (string newPath in Directory.GetDirectories(source))
            {
                var pathName  = Path.GetFileName(newPath);
                newPath.CopyDirectory(Path.Combine(target, pathName),true);
            }
        }
        
        /// <summary>
        /// Gets the full name of the ".local" variant of a file if it exists, otherwise the file itself if it exists, otherwise ""
        /// </summary>
        /// <param name="source"></param>
        /// <returns></returns>
        public static String GetFullFileNameWithLocalOverride(this String source)
        {
            String directory = Path.GetDirectoryName(source);

            if (directory != null)
            {
                // The override name puts .local before the extension, so conf/app.json is looked
                // up as app.local.json inside conf. A bare name such as app.json has an empty, not
                // null, directory and is resolved against the working directory. A root path gives
                // a null directory and the result is an empty string.
                var localFile = Path.Combine(directory,Path.GetFileNameWithoutExtension(source) + ".local" + Path.GetExtension(source));

                if (File.Exists(localFile))
                {
                    return localFile;
                }

                if (File.Exists(source))
                {
                    return source;
                }
            }
            return "";
        }

        public static String ReadAllTextWithLocalOverride(this String source)
        {
            String localSource = source.GetFullFileNameWithLocalOverride();

            // An empty name means neither variant exists, and an empty text is returned instead of
            // an exception.
            if (String.IsNullOrEmpty(localSource))
            {
                return "";
            }

            return File.ReadAllText(localSource);
        }
    }
}
