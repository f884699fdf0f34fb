/*
 * Tests log routing: a LogManager filters entries by its level and fans them out to file and
 * in-memory channels. Logging through the static Globals.Logger via extension methods and
 * LogFormatter is covered too, as is how a complex entry picks its bag, and output to
 * System.Diagnostics.Trace.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using Xunit;
using ZENMETIX.Toolbox.Base;
using ZENMETIX.Toolbox.Enviroment;
using ZENMETIX.Toolbox.IO.Logging;

namespace ZENMETIX.Toolbox.Tests
{
    public class LoggingTests
    {
        /// <summary>
        /// Collects every entry it receives so tests can inspect them afterwards.
        /// </summary>
        private class RecordingLogger : ILogger
        {
            public readonly List<LogEntryBag> Bags = new List<LogEntryBag>();

            public void WriteLog(LogEntryBag logBag)
            {
                // The list is only changed under a lock, so concurrent WriteLog calls cannot lose
                // entries.
                lock (Bags) { Bags.Add(logBag); }
            }
        }

        [Fact]
        public void RoutesEntriesToTheChannelsOfTheirLevel()
        {
            // The "log" folder under the new directory is never created here, so the file channel
            // must create it when writing.
            var file = Path.Combine(TestFiles.NewDirectory(), "log", "app.log");
            var recorder = new RecordingLogger();
            // At Info, the Warning is forwarded, the plain Debug entry is dropped, and so is the
            // complex entry whose only bag is Debug. Each channel therefore gets exactly one
            // entry.
            var manager = new LogManager(LogLevel.Info);
            manager.LogChannels.Add(new LoggerFile(file, false));
            manager.LogChannels.Add(recorder);

            manager.WriteLog(new LogEntryBag(LogLevel.Warning, "core", "disk low"));
            manager.WriteLog(new LogEntryBag(LogLevel.Debug, "details"));
            manager.WriteLog(new LogComplexEntryBag(new LogEntryBag(LogLevel.Debug, "stack trace")));

            Assert.Single(recorder.Bags);
            var line = Assert.Single(File.ReadAllLines(file));
            // A file line begins with the level and ends with module and message, all separated by
            // " @ ".
            Assert.StartsWith("Warning @ ", line);
            Assert.EndsWith(" @ core @ disk low", line);
        }

        [Fact]
        public void LogsThroughTheGlobalLogger()
        {
            var recorder = new RecordingLogger();
            // Globals.Logger is static and shared, so it is reset in finally to stop later tests
            // writing into this recorder.
            Globals.Logger = recorder;
            try
            {
                new ObjectBase().LogError("failed");
                "any".LogWarning("careful");
                // LogFormatter quotes string arguments but not numbers, and uses the namespace of
                // its type argument as the module.
                new LogFormatter<LoggingTests>().LogInfo("{0} of {1}", "item", 3);
                // The recorded complex entry reports "long", the text of its Debug bag, as its
                // Message.
                new ObjectBase().ComplexLog(LogLevel.Error, new SortedList<LogLevel, string> { { LogLevel.Error, "short" }, { LogLevel.Debug, "long" } });
            }
            finally
            {
                Globals.Logger = null;
            }

            Assert.Contains(recorder.Bags, bag => bag.Level == LogLevel.Error && bag.Message == "failed");
            Assert.Contains(recorder.Bags, bag => bag.Level == LogLevel.Warning && bag.Message == "careful");
            Assert.Contains(recorder.Bags, bag => bag.Message == "\"item\" of 3" && bag.Module == "ZENMETIX.Toolbox.Tests");
            Assert.Contains(recorder.Bags, bag => bag is LogComplexEntryBag && bag.Message == "long");
        }

        [Fact]
        public void ComplexEntriesWithoutDebugDetailAnswerFromTheirBag()
        {
            // A complex entry built from one Warning bag takes that bag's level, module and
            // message. BagForLevel over Info–Fatal returns that same bag.
            var bag = new LogComplexEntryBag(LogLevel.Warning, new LogEntryBag(LogLevel.Warning, "core", "disk low"));

            Assert.Equal(LogLevel.Warning, bag.Level);
            Assert.Equal("core", bag.Module);
            Assert.Equal("disk low", bag.Message);
            Assert.Equal("disk low", bag.BagForLevel(LogLevel.Info, LogLevel.Fatal).Message);
        }

        [Fact]
        public void WritesToTraceAtTheEntrysLevel()
        {
            var writer = new StringWriter();
            var listener = new TextWriterTraceListener(writer);
            // Trace.Listeners is process-wide, so the listener is removed in finally. Both Error
            // and Debug entries reach the output, so this logger does not filter by level.
            Trace.Listeners.Add(listener);
            try
            {
                new LoggerDNetTrace().WriteLog(new LogEntryBag(LogLevel.Error, "broken"));
                new LoggerDNetTrace().WriteLog(new LogEntryBag(LogLevel.Debug, "detail"));
            }
            finally
            {
                Trace.Listeners.Remove(listener);
            }

            var output = writer.ToString();
            Assert.Contains("Error", output);
            Assert.Contains(" @ broken", output);
            Assert.Contains(" @ detail", output);
        }
    }
}
