/*
 * Checks the logging wrapper against a private copy of Logging.config. Entries outside the
 * priority filter are dropped, a new filter is saved in the file and read by later instances, and
 * a changed logs path redirects output and persists. xUnit makes a new instance for each test, so
 * each test gets its own folder and config copy, which Dispose removes.
 */
using System;
using System.Diagnostics;
using System.IO;
using Evredex.Log;
using Xunit;

namespace Evredex.Tests
{
    public class LogClassTests : IDisposable
    {
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "evredex-log-" + Guid.NewGuid().ToString("N"));
        private readonly string _config;

        public LogClassTests()
        {
            Directory.CreateDirectory(_folder);
            _config = Path.Combine(_folder, "Logging.config");
            // The config must be present in the test output folder. The tests read logs from a
            // Logs folder beside the copy, so the relative path it holds is expected to resolve
            // against the copy's folder.
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Logging.config"), _config);
        }

        public void Dispose()
        {
            Directory.Delete(_folder, true);
        }

        private string Logged(string folder)
        {
            string file = Path.Combine(folder, "Evredex.Analytics.log");
            // A missing log file reads as an empty string, the same as a file with nothing logged.
            return File.Exists(file) ? File.ReadAllText(file) : "";
        }

        [Fact]
        public void EntryLandsWithTitleOnlyInsideThePriorityFilter()
        {
            LogClass log = new LogClass(_config, "loggingConfiguration");
            log.WriteLog(TraceEventType.Warning, 1, "first entry");
            // In the shipped config, priority 1 lies inside the filter and 11 lies outside it.
            log.WriteLog(TraceEventType.Warning, 11, "too high");

            string text = Logged(Path.Combine(_folder, "Logs"));
            Assert.Contains("first entry", text);
            Assert.Contains("LogClassTests.EntryLandsWithTitleOnlyInsideThePriorityFilter", text);
            Assert.Contains("Warning", text);
            Assert.DoesNotContain("too high", text);
        }

        [Fact]
        public void SetPriorityFilterIsSavedAndHonouredByTheNextLog()
        {
            Assert.True(new LogClass(_config, "loggingConfiguration").SetPriorityFilter(2, 5));
            // The second call returns false because the same range is already stored. The instance
            // below reads the saved range 2 to 5, so priorities 1 and 6 fall outside it.
            Assert.False(new LogClass(_config, "loggingConfiguration").SetPriorityFilter(2, 5));

            LogClass log = new LogClass(_config, "loggingConfiguration");
            log.WriteLog(1, "below");
            log.WriteLog(3, "inside");
            log.WriteLog(6, "above");

            string text = Logged(Path.Combine(_folder, "Logs"));
            Assert.Contains("inside", text);
            Assert.DoesNotContain("below", text);
            Assert.DoesNotContain("above", text);
        }

        [Fact]
        public void ChangeLogsPathMovesTheListeners()
        {
            LogClass log = new LogClass(_config, "loggingConfiguration");
            Assert.Equal("Logs", log.GetLogsPath());

            string moved = Path.Combine(_folder, "moved");
            Assert.True(log.ChangeLogsPath(moved));
            Assert.Equal(moved, log.GetLogsPath());
            log.WriteLog("after the move");

            Assert.Contains("after the move", Logged(moved));
            // Nothing may reach the old folder once the listeners have moved, and a fresh instance
            // reads the new path back from the file.
            Assert.Equal("", Logged(Path.Combine(_folder, "Logs")));
            Assert.Equal(moved, new LogClass(_config, "loggingConfiguration").GetLogsPath());
        }
    }
}
