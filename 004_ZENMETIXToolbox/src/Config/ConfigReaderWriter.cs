/*
 * Reads and writes flat settings files with one "key<separator>value" pair per line, and maps each
 * key onto the property of a settings object whose ConfigAttribute has a matching KeyName. Load
 * reads the file line by line, drops lines that start with an apostrophe, splits each remaining
 * line once at the first separator and passes the pair to ReadConfigLine. ReadConfigLine sets the
 * property and collects failures in Errors. Save merges the lines already in the file with the
 * object's current values, moves the old file to the backup name and writes the merged lines
 * sorted by key. The static comment and line-filter helpers can also be used on their own.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ZENMETIX.Toolbox.IO.Extensions;
using ZENMETIX.Toolbox.Base;
using ZENMETIX.Toolbox.Base.Delegates;
using ZENMETIX.Toolbox.Config.Extensions;
using ZENMETIX.Toolbox.Data.Conversion;
using ZENMETIX.Toolbox.Data.Extensions;
using ZENMETIX.Toolbox.Exceptions;

namespace ZENMETIX.Toolbox.Config
{
    public class ConfigReaderWriter : ObjectBase
    {
        /// <summary>
        /// Set once in the constructor and used both to split lines on Load and to join key and
        /// value on Save, so files written here read back with the same separator; it defaults to
        /// ":".
        /// </summary>
        protected string mConfigElementSeperator_;
        protected string mConfigFileName_;
        /// <summary>
        /// Name the current file is moved to before Save writes a new one; any file already at this
        /// name is deleted first.
        /// </summary>
        protected string mConfigFileNameOldBackup_;
        /// <summary>
        /// Only ReadConfigLine adds to this list, and it is cleared at the start of each Load, so
        /// it reflects the latest Load; Save does not touch it, and Errors returns this same list
        /// instance.
        /// </summary>
        protected readonly List<ConfigError> mErrors_ = new List<ConfigError>();

        /// <summary>
        /// Initializes a new instance of the ConfigReaderWriter class.
        /// </summary>
        /// <param name="fileName">The file name.</param>
        /// <param name="oldBackupFileName">Name of the old backup file.</param>
        /// <param name="seperator">The seperator.</param>
        public ConfigReaderWriter(string fileName, string oldBackupFileName = null, string seperator = ":")
        {
            mConfigElementSeperator_ = seperator;
            mConfigFileNameOldBackup_ = oldBackupFileName;
            mConfigFileName_ = fileName;
        }

        public List<ConfigError> Errors
        {
            get { return mErrors_; }
        }

        /// <summary>
        /// Loads the content of the specified settings.
        /// </summary>
        /// <param name="settings">The settings.</param>
        /// <param name="removeEmptyElements">if set to <c>true</c> [remove empty elements].</param>
        /// <param name="trimElements">if set to <c>true</c> [trim elements].</param>
        public virtual void Load(object settings, bool removeEmptyElements = true, bool trimElements = true)
        {
            // Errors from an earlier Load are discarded first; a missing file is not an error and
            // leaves every property at the value it already had.
            mErrors_.Clear();

            if (mConfigFileName_.FileExists())
            {
                using (var fileStr = mConfigFileName_.OpenRead())
                {
                    // Comment lines become null, SplitConfigLineIniFormat turns null into an empty
                    // array, and ReadConfigLine ignores that array; every other line is split at
                    // most once and applied. Example with ":": "Host : a:b" yields ["Host",
                    // "a:b"], so separators inside the value survive.
                    fileStr.ReadLines((string l) =>
                            ReadConfigLine(settings,
                                SplitConfigLineIniFormat(
                                    FilterCommentLines(l, "'"),
                                    mConfigElementSeperator_, removeEmptyElements, trimElements)),
                        null);
                }
            }
        }

        /// <summary>
        /// Starts from the values set by the parameterless constructor and overlays the file using
        /// Load's default options (empty parts removed, parts trimmed); failures are left in Errors
        /// rather than thrown.
        /// </summary>
        public T Create<T>() where T : class, new()
        {
            var settings = new T();
            Load(settings);
            return settings;
        }

        /// <summary>
        /// Saves the specified settings.
        /// </summary>
        /// <param name="settings">The settings.</param>
        /// <returns></returns>
        public virtual bool Save(object settings)
        {
            // Stays true unless converting a setting or writing the file fails; a failure while
            // reading the existing file returns false at once, before anything changes on disk,
            // while failures when clearing attributes, deleting the backup or moving the file are
            // ignored.
            bool success = true;

            string dirName = mConfigFileName_.GetFileDirectory();
            if (!dirName.DirectoryExists())
            {
                dirName.DirectoryCreate();
            }

            // Keyed by setting name, so a key that appears twice keeps its last value and the file
            // is written back sorted by key.
            var confLines = new SortedList<string, string>();

            if (mConfigFileName_.FileExists())
            {
                try
                {
                    using (var fileStr = mConfigFileName_.OpenRead())
                    {
                        try
                        {
                            int configSepLen = mConfigElementSeperator_.Length;

                            // With ":", the line "Port : 8080" gives key "Port" and value " 8080",
                            // because only the key is trimmed. A line with no separator, or one
                            // that starts with it, is stored whole as a key with an empty value
                            // and is written back followed by the separator; comment lines are
                            // kept this way, and blank lines collapse into one entry under the
                            // empty key.
                            fileStr.ReadLines(l =>
                                {
                                    string line = l.Trim();
                                    int pos = line.IndexOf(mConfigElementSeperator_, StringComparison.Ordinal);
                                    if (pos > 0)
                                    {
                                        confLines[line.Substring(0, pos).TrimEnd()] = line.Substring(pos + configSepLen);
                                    }
                                    else
                                    {
                                        confLines[line] = "";
                                    }
                                },
                                null);
                        }
                        catch (Exception)
                        {
                            return false;
                        }
                    }
                }
                catch (Exception)
                {
                    return false;
                }
            }

            try
            {
                // Values from the settings object overwrite entries read from the file, while file
                // keys without a matching property are kept unchanged; the callback stores the
                // string form of each value it receives.
                foreach (var kvp in settings.GetConfigElements())
                {
                    string key = kvp.Key;
                    kvp.Value.GetObjectValueAfterCondition(settings, data => confLines[key] = Converter.ConvertTo<string>(data));
                }
            }
            catch (Exception)
            {
                success = false;
            }

            try
            {
                if (mConfigFileName_.FileExists())
                {
                    var fInfo = new FileInfo(mConfigFileName_);
                    // Clears the read-only flag so the move and the following write are not
                    // refused; XOR with a bit already known to be set removes only that bit.
                    if ((fInfo.Attributes & FileAttributes.ReadOnly) > 0)
                    {
                        fInfo.Attributes = fInfo.Attributes ^ FileAttributes.ReadOnly;
                    }
                }
            }
            catch (Exception)
            {
            }

            try
            {
                if (mConfigFileNameOldBackup_.FileExists())
                {
                    var fInfo = new FileInfo(mConfigFileNameOldBackup_);
                    if ((fInfo.Attributes & FileAttributes.ReadOnly) > 0)
                    {
                        fInfo.Attributes = fInfo.Attributes ^ FileAttributes.ReadOnly;
                    }
                }
            }
            catch (Exception)
            {
            }

            try
            {
                if (mConfigFileNameOldBackup_.FileExists())
                {
                    // Removing the old backup first gives File.Move a free target name.
                    mConfigFileNameOldBackup_.FileDelete();
                }
            }
            catch (Exception)
            {
            }

            try
            {
                // The current file becomes the backup; if this throws, for example because no file
                // exists yet, the new file is still written.
                File.Move(mConfigFileName_, mConfigFileNameOldBackup_);
            }
            catch (Exception)
            {
            }

            try
            {
                using (var outFs = new StreamWriter(mConfigFileName_.OpenWrite(true)))
                {
                    try
                    {
                        foreach (KeyValuePair<string, string> kvp in confLines)
                        {
                            // Each entry becomes one line of key, separator and value, in the
                            // sorted key order.
                            outFs.WriteLine(kvp.Key + mConfigElementSeperator_ + kvp.Value);
                        }
                    }
                    catch (Exception)
                    {
                        success = false;
                    }

                    try
                    {
                        outFs.Flush();
                    }
                    catch (Exception)
                    {
                        success = false;
                    }

                    try
                    {
                        // Also flushes the underlying stream; a failure here does not change the
                        // returned result.
                        outFs.BaseStream.Flush();
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            catch (Exception)
            {
                success = false;
            }

            return success;
        }

        /// <summary>
        /// Only arrays with at least a key and a value are applied, and keys that match no property
        /// are skipped without recording an error.
        /// </summary>
        protected virtual void ReadConfigLine(object settings, string[] elems)
        {
            if (elems != null && elems.Length > 1)
            {
                try
                {
                    var property = settings.GetConfigPropInfo(elems[0]);

                    if (property != null)
                    {
                        try
                        {
                            // A failed conversion or assignment is recorded with the property's
                            // name and type and with the key under the Name comment section, and
                            // the remaining lines are still processed.
                            property.SetObjectValue(settings, elems[1]);
                        }
                        catch (Exception exc)
                        {
                            var cError = new ConfigError
                                         {
                                             ErrorException = exc,
                                             ConfigObject = settings,
                                             PropertyName = property.PropertyInfo.Name,
                                             PropertyType = property.PropertyInfo.PropertyType,
                                             Comment =
                                             {
                                                 [ConfigError.CommentSection.Name] = elems[0] ??"[UNKNOWN]"
                                             }
                                         };
                            mErrors_.Add(cError);
                        }
                    }
                }
                catch (Exception e)
                {
                    // Failures outside the assignment, such as during the property lookup, are
                    // recorded without property name or type.
                    var cErr = new ConfigError()
                               {
                                   ErrorException = e,
                                   ConfigObject = settings,
                                   Comment =
                                   {
                                       [ConfigError.CommentSection.Name] = elems[0] ?? "[UNKNOWN]"
                                   }
                               };

                    mErrors_.Add(cErr);
                }
            }
        }

        public static string FilterCommentLines(string line, string commentTag)
        {
            return FilterCommentLines(line, new[] { commentTag });
        }

        /// <summary>
        /// Returns null for a comment line and the trimmed line otherwise; Load relies on that null
        /// to skip the line.
        /// </summary>
        public static string FilterCommentLines(string line, IEnumerable<string> commentTags)
        {
            if (IsCommentLine(line, commentTags))
            {
                return null;
            }
            return line.Trim();
        }

        public static bool IsCommentLine(string line)
        {
            return IsCommentLine(line, "'");
        }

        public static bool IsCommentLine(string line, string commentTag)
        {
            return IsCommentLine(line, new List<string>() { commentTag });
        }

        /// <summary>
        /// Leading whitespace is ignored before comparing, so "  'x" counts as a comment; a null
        /// line or a null tag list is never a comment, and an empty tag matches every line because
        /// StartsWith("") is true.
        /// </summary>
        public static bool IsCommentLine(string line, IEnumerable<string> commentTags)
        {
            if (line != null)
            {
                line = line.Trim();
                if (commentTags != null)
                {
                    foreach (string currentTag in commentTags)
                    {
                        if (line.StartsWith(currentTag))
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        public static string RemoveCommentTags(string line, string commentTag)
        {
            return RemoveCommentTags(line, new List<string>() { commentTag });
        }

        /// <summary>
        /// The line is trimmed and passed to RemoveStartIfPresent with the first tag it starts
        /// with; a line that matches no tag comes back trimmed, and a null line comes back as null.
        /// </summary>
        public static string RemoveCommentTags(string line, IEnumerable<string> commentTags)
        {
            if (line != null)
            {
                line = line.Trim();
                if (commentTags != null)
                {
                    foreach (string currentTag in commentTags)
                    {
                        if (line.StartsWith(currentTag))
                        {
                            return line.RemoveStartIfPresent(currentTag);
                        }
                    }
                }
            }

            return line;
        }

        /// <summary>
        /// Returns the same array when the element at idx equals pattern ignoring case, and
        /// otherwise an empty array, never null; for example ["Port","80"] with "port" at index 0
        /// is returned unchanged.
        /// </summary>
        public static string[] FilterConfigLine(string[] elems, string pattern, int idx)
        {
            if (elems != null && elems.Length > idx && string.Equals(elems[idx], pattern, StringComparison.InvariantCultureIgnoreCase))
            {
                return elems;
            }

            return new string[0];
        }

        /// <summary>
        /// Splits into at most two parts at the first separator, so the value can contain the
        /// separator. RemoveEmptyEntries drops empty parts before trimming, so a whitespace-only
        /// part only disappears when removeEmpty is set. Example: ":80" gives ["80"], a single
        /// element that ReadConfigLine ignores.
        /// </summary>
        private static string[] SplitConfigLineIniFormat(string line, string splitchar, bool removeEmpty,
            bool trimElements)
        {
            if (line == null)
            {
                return new string[0];
            }

            var elems = line.Split(splitchar, 2, StringSplitOptions.RemoveEmptyEntries);

            if (trimElements)
            {
                for (int i = 0; i < elems.Length; i++)
                {
                    if (elems[i] != null)
                    {
                        elems[i] = elems[i].Trim();
                    }
                }
            }

            if (removeEmpty)
            {
                var list = new List<string>();
                foreach (var s in elems)
                {
                    if (!String.IsNullOrEmpty(s))
                    {
                        list.Add(s);
                    }
                }

                elems = list.ToArray();
            }

            return elems;
        }
    }
}
