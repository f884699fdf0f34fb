/*
 * Loads and saves configuration rows through a StreamReader and a StreamWriter supplied by the
 * caller instead of a named file. Load reads until the end of the stream, passes each non-blank
 * line through FilterCommentLines, and fills objects with the inherited ReadConfigLine. Save
 * writes header lines, a column line and one row per entry, with no directory, backup or read-only
 * handling. Both streams stay owned by the caller and are not closed here; Save only flushes the
 * writer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using ConfigImport;
using ZENMETIX.Toolbox.Base.Delegates;
using ZENMETIX.Toolbox.Data.Conversion;
using ZENMETIX.Toolbox.Data.Extensions;

namespace ZENMETIX.Toolbox.Config
{
    public class ConfigReaderWriterCsvStream : ConfigReaderWriterCsv
    {
        #region Members

        /// <summary>
        /// Read forward only, so a second Load continues where the previous one stopped unless the
        /// caller repositions the stream.
        /// </summary>
        protected StreamReader mReadStream_ = null;
        protected StreamWriter mWriteStream_ = null;

        #endregion
        
        #region Constructors
        /// <summary>
        /// Null file names go to the base class, and Save(object) reaches the stream override below
        /// through the virtual two-argument Save.
        /// </summary>
        public ConfigReaderWriterCsvStream(StreamReader readStream, StreamWriter writeStream, string seperator=";") : base(null, null, seperator)
        {
            mReadStream_ = readStream;
            mWriteStream_ = writeStream;
        }
        protected ConfigReaderWriterCsvStream(string fileName, string oldBackupFileName, string seperator = ";"):base(fileName, oldBackupFileName, seperator)
        {
            Encoding = System.Text.Encoding.Default;
        }
        #endregion
        /// <summary>
        /// Line-number properties are taken from the list's element type once, before reading, even
        /// when a producer creates the objects. A null reader loads nothing and records no error.
        /// </summary>
        public override void Load(ProducerDelegate<object> producer, object settings, bool removeEmptyElements = false,bool trimElements = true,
                bool ignoreInvalid = false, bool enabledOnly = false)
        {
            if (!settings.GetType().IsGenericType)
            {
                ConfigError configError = new ConfigError() { ErrorException = new Exception("ReadConfigLine Exception: object is not a generic list"), ConfigObject = settings };
                mErrors_.Add(configError);
                return;
            }
            if (settings.GetType().GetGenericTypeDefinition() != typeof(List<>))
            {
                ConfigError configError = new ConfigError() { ErrorException = new Exception("ReadConfigLine Exception: object is not a generic list"), ConfigObject = settings };
                mErrors_.Add(configError);
                return;
            }
            Type configType = settings.GetType().GetGenericArguments()[0];
            

            IList dataList = settings as IList;
            if (dataList == null)
            {
                ConfigError configError = new ConfigError() { ErrorException = new Exception("ReadConfigLine Exception: object is not a list"), ConfigObject = settings };
                mErrors_.Add(configError);
                return;
            }
            List<PropertyInfo> lineProps = GetLineProperties(configType);
            
            int lineNr = 0;

            if (mReadStream_ != null)
            {
                string line;
                while ((line = mReadStream_.ReadLine()) != null)
                {
                    // The counter advances for blank lines too, so line numbers match positions in
                    // the stream.
                    ++lineNr;
                    if (!line.Trim().IsNullOrEmpty())
                    {
                        string lineWithoutComments = FilterCommentLines(line, "'");
                        // A null result from FilterCommentLines skips the line entirely; otherwise
                        // the filtered text, not the raw line, is parsed.
                        if (lineWithoutComments != null)
                        {
                            object obj = producer != null ? producer.Invoke() : System.Activator.CreateInstance(configType);
                            bool error = ReadConfigLine(obj, lineWithoutComments, lineNr, lineProps, removeEmptyElements, trimElements);
                            // Same keep rules as the file loader: invalid lines drop only when
                            // ignoreInvalid is set, and non-Enabled ConfigBase entries drop only
                            // with enabledOnly.
                            if (!ignoreInvalid || !error)
                            {
                                if (enabledOnly)
                                {
                                    ConfigBase baseObj = obj as ConfigBase;
                                    if (baseObj != null)
                                    {
                                        if (baseObj.State != ConfigState.Enabled)
                                        {
                                            continue;
                                        }
                                    }
                                }
                                dataList.Add(obj);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Always writes the column line when the list is non-empty. A null writer makes every step
        /// fail inside its handler, so Save returns false.
        /// </summary>
        public override bool Save(object settings, List<string> fileHeader)
        {
            if (!settings.GetType().IsGenericType)
            {
                ConfigError configError = new ConfigError() { ErrorException = new Exception("WriteConfigLine Exception: object is not a generic list"), ConfigObject = settings };
                mErrors_.Add(configError);
                return false;
            }
            if (settings.GetType().GetGenericTypeDefinition() != typeof(List<>))
            {
                ConfigError configError = new ConfigError() { ErrorException = new Exception("WriteConfigLine Exception: object is not a generic list"), ConfigObject = settings };
                mErrors_.Add(configError);
                return false;
            }
            IList dataList = settings as IList;
            if (dataList == null)
            {
                ConfigError configError = new ConfigError() { ErrorException = new Exception("WriteConfigLine Exception: object is not a list"), ConfigObject = settings };
                mErrors_.Add(configError);
                return false;
            }
            bool success = true;
            try
            {
                if (fileHeader != null)
                {
                    foreach (string line in fileHeader)
                    {
                        mWriteStream_.WriteLine(line);
                    }
                }
                if (dataList.Count > 0)
                {
                    Type type = dataList[0].GetType();
                    WriteCommentLine(mWriteStream_, type);
                }
                foreach (object setting in dataList)
                {
                    // The comment prefix comes only from the comment flag property here;
                    // ConfigBase State is not consulted, so Disabled and Comment entries are
                    // written as ordinary rows.
                    if (IsCommentLine(setting))
                    {
                        mWriteStream_.Write("'");
                    }
                    WriteConfigLine(mWriteStream_, setting);
                }
            }
            catch (Exception Ex)
            {
                success = false;
            }
            try
            {
                // A failed flush makes Save return false.
                mWriteStream_.Flush();
            }
            catch (Exception Ex)
            {
                success = false;
            }

            try
            {
                // A failure flushing the base stream is only logged and does not change the
                // result.
                mWriteStream_.BaseStream.Flush();
            }
            catch (Exception Ex)
            {
                LogDebug("ConfigReaderWriteCsv: Save10: " + Ex.Message);
            }
            return success;
        }
    }
}
