/*
 * Stores a whole settings object of type T in one XML file through XmlSerializer<T>, creating the
 * target directory on write. Reading never throws for a missing or unreadable file. Instead it
 * falls back to a new T and reports through ConfigReadResult whether the file was actually used.
 */
using System;
using System.IO;
using ZENMETIX.Toolbox.Data.Extensions;
using ZENMETIX.Toolbox.Exceptions;
using ZENMETIX.Toolbox.IO.Extensions;

namespace ZENMETIX.Toolbox.Config
{
    public class XmlConfigReaderWriter<T> : IConfigReaderWriter<T> where T : class, new()
    {
        private readonly string mFilePath__;

        public XmlConfigReaderWriter(string filePath)
        {
            if (filePath.IsNullOrEmpty()) throw new StringNullOrEmptyException(nameof(filePath));

            mFilePath__ = filePath;
        }

        public void Write(T obj)
        {
            if (obj == null) throw new ArgumentNullException(nameof(obj));

            var dirName = Path.GetDirectoryName(mFilePath__);
            // Path.GetDirectoryName returns an empty string for a bare file name, and in that case
            // the directory step is skipped.
            if (dirName.HasData() && !dirName.DirectoryExists())
            {
                dirName.DirectoryCreate();
            }

            XmlSerializer<T>.Serialize(obj, mFilePath__);
        }

        public T Read()
        {
            // Drops the success flag; use ReadVerbose to tell a loaded object from a freshly
            // created default.
            return ReadVerbose().Result;
        }

        public ConfigReadResult<T> ReadVerbose()
        {
            if (!File.Exists(mFilePath__)) return new ConfigReadResult<T>(false, new T());

            try
            {
                return new ConfigReadResult<T>(true, XmlSerializer<T>.Deserialize(mFilePath__));
            }
            catch (Exception)
            {
                // Any deserialization failure yields false together with a fresh default object.
                return new ConfigReadResult<T>(false, new T());
            }
        }
    }
}
