/*
 * Appends log lines to a file whose name is rebuilt on every write. The name is made from the
 * directory, base name and extension split out of the constructor's path, optionally with the
 * current date inserted so each day gets its own file. Each line holds the level, time, module and
 * message. LogMessageFactory only carries the flag it is given at construction.
 */
using System;
using System.IO;
using System.Text;
using ZENMETIX.Toolbox.IO.Extensions;

namespace ZENMETIX.Toolbox.IO.Logging
{
    public class LogMessageFactory
    {
        public LogMessageFactory(Boolean allowStackTrace)
        {
            AllowStackTrace = allowStackTrace;
        }

        public Boolean AllowStackTrace { get; set; }
    }

    public class LoggerFile : ILogger
    {
        private readonly Object mLock__ = new Object();

        public LoggerFile(String fileName, Boolean useDate)
        {
            // FileExtension stores the extension without its dot and lower-cased, and the base
            // name has the extension stripped, so GetFullFileName can put them back together.
            this.FilePath      = fileName.GetFileDirectory(DirecorySeparator.All);
            this.FileName      = fileName.FileNameWithoutPath(DirecorySeparator.All, false);
            this.FileExtension = fileName.FileExtension();
            this.AddDate       = useDate;

            //Ensure Directory exists
            GetFullFileName().GetFileDirectory().SafeDirectoryCreate();
        }

        public String FilePath { get; protected set; }

        public String FileName { get; protected set; }

        public String FileExtension { get; protected set; }

        public Boolean AddDate { get; protected set; }

        public void WriteLog(LogEntryBag logBag)
        {
            this.GenerateMessage(logBag.Level, logBag.Message, logBag.Module);
        }

        public String GetFullFileName()
        {
            // The OS separator, a backslash, joins the parts whatever separator the original path
            // used.
            StringBuilder sb = new StringBuilder(this.FilePath).Append(
                FileSystemExtensions.GetSeperatorStrings(DirecorySeparator.OS)[0]).Append(this.FileName);

        
            // The date is zero-padded, giving names of the form app_YYYY_MM_DD.log. It is taken at
            // call time, so writes after midnight go to a new file.
            if (this.AddDate)
            {
                DateTime dateTime = DateTime.Now;
                sb.Append("_").Append(dateTime.Year).Append("_").Append(dateTime.Month.ToString("00")).Append("_")
                  .Append(dateTime.Day.ToString("00"));
            }

            return sb.Append(".").Append(FileExtension).ToString();
        }

        private void GenerateMessage(LogLevel level, String msg, String module)
        {
            try
            {
                lock (mLock__)
                {
                    String message = new StringBuilder(level.ToString()).Append(" @ ").Append(DateTime.Now).Append(" @ ")
                                                                      .Append(module).Append(" @ ").Append(msg).
                                                                      ToString();
                    
                    // OpenOrCreate followed by a seek to the end appends to an existing file or
                    // starts a new one. The lock serializes writers of this instance only, and any
                    // I/O exception is dropped.
                    using (var fs = new FileStream(GetFullFileName(), FileMode.OpenOrCreate, FileAccess.Write))
                    {
                        using (var sw = new StreamWriter(fs))
                        {
                            sw.BaseStream.Seek(0, SeekOrigin.End) ;
                            sw.WriteLine(message);
                            sw.Flush();
                            sw.BaseStream.Flush() ;
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
