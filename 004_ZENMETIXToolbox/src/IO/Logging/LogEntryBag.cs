/*
 * Log entries carry a level, context, module and message. A plain entry answers BagForLevel with
 * itself only when its level lies inside an inclusive min..max window. LogComplexEntryBag holds
 * several entries keyed by LogLevel in a sorted list and reports the fields of its lowest-keyed
 * entry as its own. For a window it returns the lowest-keyed entry whose key and own level both
 * fall inside, which LogManager uses to pick the variant its channels receive.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZENMETIX.Toolbox.IO.Logging
{

    public class LogComplexEntryBag : LogEntryBag
    {
        /// <summary>
        /// Sorted by LogLevel key. Because entries are assigned through the indexer, a later bag
        /// for the same level replaces the earlier one.
        /// </summary>
        protected SortedList<LogLevel,LogEntryBag> LogBags;

        /// <summary>
        /// The Level, Context, Module and Message getters are overridden to read from DetailBag, so
        /// the empty message given to the base constructor does not show through them.
        /// </summary>
        public LogComplexEntryBag() : base("")
        {
            LogBags = new SortedList<LogLevel, LogEntryBag>();
        }

        public LogComplexEntryBag(LogLevel managerMinLevel,LogEntryBag bag) : this()
        {
            LogBags[managerMinLevel] = bag;
        }

        public LogComplexEntryBag(SortedList<LogLevel, LogEntryBag> bags) : this()
        {
            foreach (var pair in bags)
            {
                LogBags[pair.Key] = pair.Value;
            }
        }

        public LogComplexEntryBag(params LogEntryBag[] bags) : this()
        {
            foreach (var logEntryBag in bags)
            {
                LogBags[logEntryBag.Level] = logEntryBag;
            }
        }

        /// <summary>
        /// The most detailed bag, the debug one if there is one
        /// </summary>
        protected LogEntryBag DetailBag => LogBags?.Values.FirstOrDefault();

        /// <summary>
        /// DetailBag is the first value in the sorted list, meaning the bag with the lowest
        /// LogLevel key. With no bags, these getters fall back to Info, the Default context, module
        /// general and a fixed placeholder message.
        /// </summary>
        public override LogLevel Level => DetailBag?.Level ?? LogLevel.Info;

        public override LogContext Context => DetailBag?.Context ?? LogContext.Default;

        public override String Module => DetailBag == null ? "general" : DetailBag.Module;

        public override String Message => DetailBag == null ? "No message specified." : DetailBag.Message;

        public override LogEntryBag BagForLevel(LogLevel minLevel, LogLevel maxLevel)
        {
            LogEntryBag rBag = null;
            KeyValuePair<LogLevel, LogEntryBag>? kvp = null;
            // The key and the inner bag's own level must both fall inside the window. Iteration
            // runs in ascending key order, so the first match already has the lowest key, and the
            // stored bag is returned rather than the inner call's result. For example, with keys
            // K1 < K2 and both inner bags at level L, a window that contains L and K2 but not K1
            // returns the K2 bag; if L is outside the window, the result is null.
            foreach (var logBag in this.LogBags)
            {
                if (logBag.Key >= minLevel && logBag.Key <= maxLevel && logBag.Value.BagForLevel(minLevel, maxLevel) != null)
                {
                    if (!kvp.HasValue)
                    {
                        kvp = logBag;
                    }
                    else if (logBag.Key < kvp.Value.Key)
                    {
                        kvp = logBag;
                    }
                }
            }

            if (kvp != null)
            {
                rBag = kvp.Value.Value;
            }

            return rBag;
        }
    }

    [Serializable]
    public class LogEntryBag
    {
        /// <summary>
        /// Defaults are level Info, context Default and module general. The other constructors
        /// chain here and then overwrite only the values they receive.
        /// </summary>
        public LogEntryBag(String message)
        {
            this.Level      = LogLevel.Info;
            this.Context    = LogContext.Default;
            this.Module     = "general";
            this.Message    = message;
        }

        public LogEntryBag(String message, LogContext code) : this(message)
        {

            this.Context = code;
        }

        public LogEntryBag(LogLevel level, String message) : this(message)
        {
            this.Level = level;
        }

        public LogEntryBag(LogLevel level, LogContext code, String message) : this(message)
        {
            this.Level   = level;
            this.Context = code;
        }

        public LogEntryBag(LogLevel level, String module, String message) : this(message)
        {
            this.Level  = level;
            this.Module = module;
        }

        public LogEntryBag(LogLevel level, LogContext context, String module, String message) : this(message)
        {
            this.Level   = level;
            this.Context = context;
            this.Module  = module;
        }

        public virtual LogLevel Level { get; set; }

        public virtual LogContext Context { get; set; }

        public virtual String Module { get; set; }

        public virtual String Message { get; set; }

        public virtual LogEntryBag BagForLevel(LogLevel minLevel, LogLevel maxLevel)
        {
            // Both bounds are inclusive, and a window whose minLevel is above its maxLevel matches
            // nothing.
            if (minLevel <= this.Level && maxLevel >= this.Level)
            {
                return this;
            }

            return null;
        }
    }
}
