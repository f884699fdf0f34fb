/*
 * Sends each entry to a list of channels after narrowing it with BagForLevel to the inclusive
 * MinLevel..MaxLevel window. For a complex entry this picks the one variant all channels receive,
 * and an entry outside the window goes nowhere.
 */
using System;
using System.Collections.Generic;

namespace ZENMETIX.Toolbox.IO.Logging
{
    public class LogManager : ILogManager, ILogger
    {
        public List<ILogger> LogChannels { get; set; }

        public LogLevel MinLevel { get; set; }

        public LogLevel MaxLevel { get; set; } = LogLevel.Fatal;

        public LogManager()
        {
            this.LogChannels = new List<ILogger>();
        }

        public LogManager(LogLevel minLevel):this()
        {
            this.MinLevel = minLevel;
        }

        public LogManager(LogLevel minLevel,LogLevel maxLevel) : this()
        {
            this.MinLevel = minLevel;
            this.MaxLevel = maxLevel;
        }

        public virtual void WriteLog(LogEntryBag logBag)
        {
            if (LogChannels == null)
            {
                return;
            }

            // MinLevel starts at the enum's default value unless a constructor sets it, and
            // MaxLevel starts at Fatal.
            LogEntryBag bag = logBag.BagForLevel(this.MinLevel,this.MaxLevel);

            if (bag != null)
            {
                foreach (ILogger logger in LogChannels)
                {
                    // An exception from one channel is swallowed so the remaining channels still
                    // receive the entry, and null channels are skipped.
                    try
                    {
                        if (logger != null)
                            logger.WriteLog(bag);
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Flush, Clear, Start and Stop do nothing here and are hooks for subclasses to override.
        /// </summary>
        public virtual void Flush()
        {
        }

        public virtual void Clear()
        {
        }

        public virtual void Start()
        {
        }

        public virtual void Stop()
        {
        }
    }
}
