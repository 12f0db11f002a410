/*
 * Exercises the logging stores through xUnit facts: an in-memory file store built by MemoryStore,
 * file stores that write XML on save, a direct-file store that appends one line per entry, a
 * compound store that forwards entries to its installed stores, an event-log store, a console
 * store, and the debug-session and time-measurement helpers. Most facts add entries through one of
 * the Add overloads. They then compare Entries, SavedEntries, the entries reported by
 * LogEntryAdded or the files left on disk with what they expect. File-backed facts take their
 * folder from TestStore.TempFolder and give each store its own file name, so stores in one fact do
 * not read each other's output.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using TaltaBex;
using Xunit;
using Severities = TaltaBex.RoyalLogEntry.Severities;

namespace TaltaBex.Tests
{
    public class LoggingTests
    {
        /// <summary>
        /// Expected text is built with the platform newline because exception details, event-log
        /// text and console output join their lines with it, as the assertions below show.
        /// </summary>
        private static readonly string NL = Environment.NewLine;

        /// <summary>
        /// A file store that never saves (SaveToFileMode Never), so it keeps its entries in memory
        /// only, admits every severity and records what LogEntryAdded reports.
        /// </summary>
        private static RoyalLogStoreFile MemoryStore(List<RoyalLogEntry> added)
        {
            // Verbose is set because the default level, Information, drops warnings and debug
            // entries; at Verbose the store keeps every severity these tests use, including Error.
            var store = new RoyalLogStoreFile { LoggingLevel = Severities.Verbose };
            // Each admitted entry is appended to the caller's list, so a test can check that the
            // event saw exactly what Entries kept, in the same order.
            store.LogEntryAdded += (sender, e) => added.Add(e.AddedLogEntry);
            return store;
        }

        private static string[] Messages(IEnumerable<RoyalLogEntry> entries)
        {
            // Projects entries to their messages so order and content can be compared as one
            // array.
            return entries.Select(e => e.Message).ToArray();
        }

        [Fact]
        public void EveryAddFormKeepsItsEntryAndRaisesLogEntryAdded()
        {
            var added = new List<RoyalLogEntry>();
            var store = MemoryStore(added);
            var entry = new RoyalLogEntry { Message = "entry" };

            // The entry overload returns true when the store admits the entry, and it keeps that
            // very instance, which Assert.Same checks below.
            Assert.True(store.Add(entry));
            // The message-first overload appends the exception to the given details after a
            // newline, so Details starts with the details text and then the exception type and
            // message.
            store.Add("simple", Severities.Warning, RoyalLogEntry.ACTION_FILE, "simple details", new InvalidOperationException("boom"));
            store.Add(Severities.Debug, RoyalLogEntry.ACTION_STORE, "four", "four details");
            // An exception alone becomes an Error entry whose Message is the exception message and
            // whose Details start with the exception's text.
            store.Add(new ArgumentException("alone"));

            // The event reported the same entries in the same order that Entries holds.
            Assert.Equal(added, store.Entries);
            Assert.Same(entry, store.Entries[0]);
            Assert.Equal(new[] { "entry", "simple", "four", "alone" }, Messages(store.Entries));
            RoyalLogEntry simple = store.Entries[1], four = store.Entries[2], alone = store.Entries[3];
            Assert.Equal(Severities.Warning, simple.Severity);
            Assert.Equal(RoyalLogEntry.ACTION_FILE, simple.Action);
            Assert.StartsWith("simple details" + NL + "System.InvalidOperationException: boom", simple.Details);
            Assert.Equal(Severities.Debug, four.Severity);
            Assert.Equal(RoyalLogEntry.ACTION_STORE, four.Action);
            Assert.Equal("four details", four.Details);
            Assert.Equal(Severities.Error, alone.Severity);
            Assert.StartsWith("System.ArgumentException: alone", alone.Details);
        }

        [Fact]
        public void EnabledAndLoggingLevelDropEntriesWithoutTheEvent()
        {
            var added = new List<RoyalLogEntry>();
            var store = MemoryStore(added);
            // At level Warning the test expects Warning and Activity kept and Error dropped. An
            // entry is admitted only when its severity is at or below the level in the store's own
            // ordering, and in that ordering Error counts as above Warning.
            store.LoggingLevel = Severities.Warning;

            Assert.True(store.Add(new RoyalLogEntry { Severity = Severities.Warning, Message = "at the level" }));
            // Add returns false for a dropped entry and raises no event, so the added list stays
            // in step with Entries.
            Assert.False(store.Add(new RoyalLogEntry { Severity = Severities.Error, Message = "above" }));
            Assert.True(store.Add(new RoyalLogEntry { Severity = Severities.Activity, Message = "below" }));
            // Disabling the store drops entries even at a severity the level would admit.
            store.Enabled = false;
            Assert.False(store.Add(new RoyalLogEntry { Severity = Severities.Activity, Message = "disabled" }));

            Assert.Equal(new[] { "at the level", "below" }, Messages(store.Entries));
            Assert.Equal(store.Entries, added);
            // The default level, Information, drops warnings.
            Assert.False(new RoyalLogStoreFile().Add(new RoyalLogEntry { Severity = Severities.Warning }));
        }

        [Fact]
        public void AddWithAnObjectFillsItsIdNameAndConnectionCredentials()
        {
            // Builds a document with a Connections folder and an RDS connection so the object
            // overload has fields to copy into the entry.
            RoyalStore royalStore = TestStore.Create();
            RoyalFolder connections = TestStore.Folder(royalStore.CreateNewDocument(), "Connections");
            var server = TestStore.Add<RoyalRDSConnection>(royalStore, connections, "RoyalRDSConnection", "Server");
            server.URI = "srv.example.org";
            server.CredentialMode = 2;
            server.CredentialUsername = "admin";
            var store = MemoryStore(new List<RoyalLogEntry>());

            // The object overload copies the ID, display name, object type, URI and credential
            // user at the moment of the call. No password is set yet, so RemoteUser gets the
            // no-password note. The password set after this call shows up only in the next entry.
            store.Add(Severities.Information, server, RoyalLogEntry.ACTION_CONNECT, "connect", "");
            server.CredentialPassword = "pw";
            // The exception form takes the exception's message as Message and still fills the
            // object fields.
            store.Add(Severities.Information, server, new Exception("failed"));
            // A folder has no URI or credential user here, so both remote fields come out as empty
            // strings rather than null.
            store.Add(Severities.Information, connections, RoyalLogEntry.ACTION_EDIT, "folder", "");

            RoyalLogEntry noPassword = store.Entries[0], withPassword = store.Entries[1], folder = store.Entries[2];
            Assert.Equal(server.ID.ToString(), noPassword.ObjectID);
            Assert.Equal("Server", noPassword.ObjectDisplayName);
            Assert.Equal(server.ObjectType, noPassword.ObjectType);
            Assert.Equal("admin (no password provided)", noPassword.RemoteUser);
            Assert.Equal("srv.example.org", noPassword.RemoteURI);
            Assert.Equal("admin", withPassword.RemoteUser);
            Assert.Equal("failed", withPassword.Message);
            Assert.Equal(connections.ID.ToString(), folder.ObjectID);
            Assert.Equal("Connections", folder.ObjectDisplayName);
            Assert.Equal(string.Empty, folder.RemoteUser);
            Assert.Equal(string.Empty, folder.RemoteURI);
        }

        [Fact]
        public void FileStoreWritesXmlOnAForcedSaveAndReadsItBack()
        {
            string folder = TestStore.TempFolder();
            string file = Path.Combine(folder, "app.rtsl");
            // OnExit mode writes only on a forced Save, so the plain Save below leaves no file
            // behind.
            var store = new RoyalLogStoreFile { LogFilePath = folder, LogFileName = "app.rtsl", SaveToFileMode = LoggingMode.OnExit };

            store.Add("first");
            store.Save();
            Assert.False(File.Exists(file));
            // Details holds a bare line feed so the XML round trip is checked for keeping it
            // unchanged.
            store.Add("second", details: "two\nlines");
            // The forced save writes every entry, including the one added before the unforced
            // save.
            store.Save(true);

            Assert.Equal(file, store.CurrentLogFileFullName);
            Assert.Contains("<Message>second</Message>", File.ReadAllText(file));
            // SavedEntries reads the file back. Matching EntryID values show the file holds the
            // same entries that are in memory.
            List<RoyalLogEntry> saved = store.SavedEntries;
            Assert.Equal(new[] { "first", "second" }, Messages(saved));
            Assert.Equal(store.Entries[0].EntryID, saved[0].EntryID);
            Assert.Equal("two\nlines", saved[1].Details);
        }

        [Fact]
        public void FileStoreSaveModes()
        {
            string folder = TestStore.TempFolder();
            // With OnExitOr, the LogEntries unit and a threshold of 2, the first entry stays in
            // memory and the second triggers a save of both.
            var counted = new RoyalLogStoreFile { LogFilePath = folder, LogFileName = "count.rtsl", SaveToFileMode = LoggingMode.OnExitOr, SaveToFileUnit = LoggingUnit.LogEntries, SaveToFileTreshhold = 2 };
            counted.Add("one");
            Assert.False(File.Exists(Path.Combine(folder, "count.rtsl")));
            counted.Add("two");
            Assert.Equal(new[] { "one", "two" }, Messages(counted.SavedEntries));

            // A threshold of 0 minutes is already reached on the first entry, so the file is
            // written at once.
            var timed = new RoyalLogStoreFile { LogFilePath = folder, LogFileName = "timed.rtsl", SaveToFileMode = LoggingMode.OnExitOr, SaveToFileUnit = LoggingUnit.Minutes, SaveToFileTreshhold = 0 };
            timed.Add("at once");
            Assert.True(File.Exists(Path.Combine(folder, "timed.rtsl")));

            // Without a SaveToFileMode the store never writes, even on a forced save, and keeps
            // its entries in memory.
            var never = new RoyalLogStoreFile { LogFilePath = folder, LogFileName = "never.rtsl" };
            never.Add("kept in memory");
            never.Save(true);
            Assert.False(File.Exists(Path.Combine(folder, "never.rtsl")));
            Assert.Single(never.Entries);
        }

        [Fact]
        public void NewFilesGetTheStampedNameAndOnlyTheEntriesSinceTheLastSave()
        {
            string folder = TestStore.TempFolder();
            // With NewFileMode OnExit a new file starts on each forced save, so every file holds
            // only the entry added since the previous save.
            var store = new RoyalLogStoreFile { LogFilePath = folder, SaveToFileMode = LoggingMode.OnExit, NewFileMode = LoggingMode.OnExit };
            var files = new List<string>();
            // Saves this close together can share a timestamp. The pattern below allows the
            // numbered "(n)" suffix that keeps such names apart.
            for (int i = 0; i < 5; i++)
            {
                store.Add("entry " + i);
                store.Save(true);
                files.Add(store.CurrentLogFileFullName);
                Assert.Equal(new[] { "entry " + i }, Messages(store.SavedEntries));
            }

            // Saves within one second number the stamped name: name<stamp>(1).rtsl and so on.
            Assert.Matches(@"^RoyalTSLog\d{14}\.rtsl$", Path.GetFileName(files[0]));
            Assert.All(files, f => Assert.Matches(@"^RoyalTSLog\d{14}(\(\d\))?\.rtsl$", Path.GetFileName(f)));
            // Five distinct names and five files in the folder show that no save overwrote an
            // earlier file.
            Assert.Equal(5, files.Distinct().Count());
            Assert.Equal(5, Directory.GetFiles(folder).Length);

            // A LogFileName without extension gets the timestamp and the .rtsl extension appended
            // when a new file is started.
            var plain = new RoyalLogStoreFile { LogFilePath = folder, LogFileName = "plain", SaveToFileMode = LoggingMode.OnExit, NewFileMode = LoggingMode.OnExit };
            plain.Add("entry");
            plain.Save(true);
            Assert.Matches(@"^plain\d{14}\.rtsl$", Path.GetFileName(plain.CurrentLogFileFullName));

            // A new file every third entry, with a save after each entry.
            var counted = new RoyalLogStoreFile { LogFilePath = TestStore.TempFolder(), SaveToFileMode = LoggingMode.OnExitOr, SaveToFileUnit = LoggingUnit.LogEntries, SaveToFileTreshhold = 1, NewFileMode = LoggingMode.OnExitOr, NewFileUnit = LoggingUnit.LogEntries, NewFileTreshhold = 3 };
            // Both thresholds count entries, so each Add saves. The assertion expects the current
            // file to hold only "counted 2" and "counted 3", which means the switch to a new file
            // happens before "counted 2" is saved.
            for (int i = 0; i < 4; i++)
                counted.Add("counted " + i);
            Assert.Equal(new[] { "counted 2", "counted 3" }, Messages(counted.SavedEntries));
        }

        [Fact]
        public void FileStoreRecordsReadAndSaveFailuresAsEntries()
        {
            // The log path points to a subfolder the test never creates, so both reading and
            // saving fail. The store records each failure as an entry of its own instead of
            // throwing.
            var store = new RoyalLogStoreFile { LogFilePath = Path.Combine(TestStore.TempFolder(), "missing"), SaveToFileMode = LoggingMode.OnExit };

            // Reading SavedEntries after the failed read yields an empty list and adds one entry
            // whose message starts with the failure text.
            Assert.Empty(store.SavedEntries);
            Assert.StartsWith("Failed to read log file", Assert.Single(store.Entries).Message);
            // The failed save adds a second entry at Error. It names the full path built from
            // LogFilePath and the default file name.
            store.Save(true);

            Assert.Equal(2, store.Entries.Count);
            Assert.Equal("Failed to save log file " + Path.Combine(store.LogFilePath, "RoyalTSLog.rtsl"), store.Entries[1].Message);
            Assert.Equal(Severities.Error, store.Entries[1].Severity);
        }

        [Fact]
        public void DirectFileAppendsOneLinePerEntryAndClearDeletesIt()
        {
            string folder = TestStore.TempFolder();
            string file = Path.Combine(folder, "direct.rtsl");
            // The direct-file store writes on each Add, with no save call needed.
            var store = new RoyalLogStoreDirectFile { LogFilePath = folder, LogFileName = "direct.rtsl" };

            // Multi-line details still take a single line in the file, as the line count of 2
            // checks, and they read back with the line feed intact.
            store.Add("first", details: "line one\nline two");
            store.Add("second");
            Assert.Equal(2, File.ReadAllLines(file).Length);
            // A foreign line is appended to show that SavedEntries skips lines that do not parse
            // as entries.
            File.AppendAllText(file, "not an entry" + NL);

            List<RoyalLogEntry> saved = store.SavedEntries;
            Assert.Equal(new[] { "first", "second" }, Messages(saved));
            Assert.Equal("line one\nline two", saved[0].Details);
            // Clear deletes the file. After that, reading SavedEntries throws
            // FileNotFoundException instead of returning an empty list.
            store.Clear();
            Assert.False(File.Exists(file));
            Assert.Throws<FileNotFoundException>(() => store.SavedEntries);
        }

        [Fact]
        public void CompoundReachesEveryStoreAndReadsFromTheFileStore()
        {
            string folder = TestStore.TempFolder();
            var direct = new RoyalLogStoreDirectFile { LogFilePath = folder, LogFileName = "direct.rtsl" };
            var file = new RoyalLogStoreFile { LogFilePath = folder, LogFileName = "file.rtsl", SaveToFileMode = LoggingMode.OnExit };
            // The compound forwards Add, Save and Clear to every installed store, while Entries
            // and SavedEntries come from the file store.
            var log = new RoyalLogStoreCompound();
            log.LogStores.Add(direct);
            log.LogStores.Add(file);

            // Installing a second RoyalLogStoreFile while one is present throws
            // RoyalLogStoreAlreadyInstalledException.
            Assert.Throws<RoyalLogStoreAlreadyInstalledException>(() => log.LogStores.Add(new RoyalLogStoreFile()));
            // GetLogStore returns the installed store of the requested type, or null when none is
            // installed.
            Assert.Same(file, log.LogStores.GetLogStore<RoyalLogStoreFile>());
            Assert.Null(log.LogStores.GetLogStore<RoyalLogStoreConsole>());
            log.Add("hello");
            log.Save(true);

            // The compound hands out the file store's own list instance.
            Assert.Same(file.Entries, log.Entries);
            Assert.Equal("hello", Assert.Single(log.SavedEntries).Message);
            Assert.Equal("hello", Assert.Single(direct.SavedEntries).Message);
            // Clear reaches both stores: the file store empties its list and the direct-file store
            // deletes its file.
            log.Clear();
            Assert.Empty(file.Entries);
            Assert.False(File.Exists(Path.Combine(folder, "direct.rtsl")));
        }

        /// <summary>
        /// An empty subclass, used only so GetLogStore can be asked for its base type.
        /// </summary>
        private class CallerFileStore : RoyalLogStoreFile
        {
        }

        [Fact]
        public void GetLogStoreReturnsAStoreOfADerivedClass()
        {
            var callerStore = new CallerFileStore();
            var log = new RoyalLogStoreCompound();
            log.LogStores.Add(callerStore);
            // A lookup by base type also matches a store whose class derives from it.
            Assert.Same(callerStore, log.LogStores.GetLogStore<RoyalLogStoreFile>());
        }

        [Fact]
        public void CompoundFiltersBeforeItsStoresAndFallsBackToTheFirstStore()
        {
            string folder = TestStore.TempFolder();
            // Only a direct-file store is installed, so the compound falls back to it for Entries
            // and SavedEntries.
            var direct = new RoyalLogStoreDirectFile { LogFilePath = folder, LoggingLevel = Severities.Verbose };
            var log = new RoyalLogStoreCompound();
            log.LogStores.Add(direct);
            var added = new List<RoyalLogEntry>();
            log.LogEntryAdded += (sender, e) => added.Add(e.AddedLogEntry);

            // The compound has its own level, Information by default, and drops this warning
            // before any store sees it. Add returns false and the compound raises no event.
            Assert.False(log.Add(new RoyalLogEntry { Severity = Severities.Warning, Message = "dropped by the compound" }));
            log.LoggingLevel = Severities.Verbose;
            direct.LoggingLevel = Severities.Information;
            // Once the compound admits warnings, Add returns true and the compound raises its
            // event, even though the direct store's Information level keeps the entry out of the
            // file.
            Assert.True(log.Add(new RoyalLogEntry { Severity = Severities.Warning, Message = "dropped by the store" }));
            log.Add(new RoyalLogEntry { Message = "kept" });

            Assert.Equal(new[] { "dropped by the store", "kept" }, Messages(added));
            // Only "kept" reached the file, because the store applied its own level after the
            // compound's.
            Assert.Equal(new[] { "kept" }, Messages(log.SavedEntries));
            Assert.Same(direct.Entries, log.Entries);
        }

        [Fact]
        public void EventLogStoreWritesTheExpandedTemplateWithTheEntryType()
        {
            // A fresh name for each run keeps runs from sharing a log or a source.
            string name = "TaltaBexTests" + Guid.NewGuid().ToString("N");
            // The assertions read what the store wrote from a text file named after the log, in an
            // EventLog folder under the temp path.
            string file = Path.Combine(Path.GetTempPath(), "EventLog", name + ".log");
            var store = new RoyalLogStoreWindowsEventLog { EventLogName = name, EventLogSourceName = name, LoggingLevel = Severities.Verbose };
            var added = new List<RoyalLogEntry>();
            store.LogEntryAdded += (sender, e) => added.Add(e.AddedLogEntry);

            // The first entry uses the default template. Its output is the message, a blank line,
            // a Details block, and then an Action line.
            store.Add(Severities.Error, RoyalLogEntry.ACTION_CONNECT, "error message", "error details");
            // In a custom template, $Name$ tokens take entry fields and {0} takes the newline, as
            // the expected text below shows.
            store.EventLogTemplate = "$Message${0}$Details$ ($Severity$, $Action$)";
            store.Add(Severities.Warning, RoyalLogEntry.ACTION_FILE, "warning message", "warning details");
            // Debug is written with the Information entry type, while $Severity$ still prints
            // Debug.
            store.Add(Severities.Debug, RoyalLogEntry.ACTION_FILE, "debug message", "");
            string written = File.ReadAllText(file);
            // The file is deleted before the assertions so it is gone even when one of them fails.
            File.Delete(file);

            Assert.Equal(3, added.Count);
            Assert.Contains("\tError\t100" + NL + "error message" + NL + NL + "Details:" + NL + "error details" + NL, written);
            Assert.Contains("Action: Connect" + NL, written);
            Assert.Contains("\tWarning\t100" + NL + "warning message" + NL + "warning details (Warning, File)" + NL, written);
            Assert.Contains("\tInformation\t100" + NL + "debug message" + NL + " (Debug, File)" + NL, written);
        }

        [Fact]
        public void EventLogStoreStopsWritingAfterAFailedWrite()
        {
            string name = "TaltaBexTests" + Guid.NewGuid().ToString("N");
            // String formatting cannot handle "{bad}", so the first write fails. Add still returns
            // true because the entry was admitted, but the store stops writing after that, so even
            // the valid template set afterwards produces no file.
            var store = new RoyalLogStoreWindowsEventLog { EventLogName = name, EventLogSourceName = name, EventLogTemplate = "{bad} $Message$" };

            Assert.True(store.Add(new RoyalLogEntry { Message = "template fails" }));
            store.EventLogTemplate = "$Message$";
            store.Add(new RoyalLogEntry { Message = "after the failure" });

            Assert.False(File.Exists(Path.Combine(Path.GetTempPath(), "EventLog", name + ".log")));
        }

        [Fact]
        public void DebugSessionWritesTaggedEntriesWithTheCallCount()
        {
            // The debug helpers write Verbose entries, which this store admits.
            var store = MemoryStore(new List<RoyalLogEntry>());

            store.StartDebug("Load");
            // With exactly one session open, Debug and Breakpoint without a session name go to
            // that session.
            store.Debug("inferred");
            store.Breakpoint(3, "here");
            store.Debug("Load", "named");
            // EndDebug reports how many calls the session received. Two Debug calls and one
            // Breakpoint give CallCount 3; StartDebug itself is not counted.
            store.EndDebug("Load");

            Assert.Equal(new[]
            {
                "<START Session='Load'>",
                "<MSG Session='Load'> inferred",
                "<BREAK Session='Load' Number='3'> here",
                "<MSG Session='Load'> named",
                "<END Session='Load' CallCount='3'>"
            }, Messages(store.Entries));
            Assert.All(store.Entries, e => Assert.Equal(RoyalLogEntry.ACTION_DEBUG, e.Action));
            Assert.All(store.Entries, e => Assert.Equal(Severities.Verbose, e.Severity));
        }

        [Fact]
        public void DebugWithoutOneOpenSessionWritesUnderNA()
        {
            var store = MemoryStore(new List<RoyalLogEntry>());

            store.StartDebug("A");
            store.StartDebug("B");
            // With two sessions open, an unnamed call cannot pick one, so it is written under N/A
            // and counted toward no session.
            store.Debug("which one");
            store.Breakpoint(1);
            // A therefore ends with CallCount 0. Ending a session that was never started still
            // writes an END entry with 0.
            store.EndDebug("A");
            store.EndDebug("never started");
            // StartDebug without a name opens a session under N/A.
            store.StartDebug();

            Assert.Equal(new[]
            {
                "<START Session='A'>",
                "<START Session='B'>",
                "<MSG Session='N/A'> which one",
                "<BREAK Session='N/A' Number='1'> ",
                "<END Session='A' CallCount='0'>",
                "<END Session='never started' CallCount='0'>",
                "<START Session='N/A'>"
            }, Messages(store.Entries));
            // Debug entries are Verbose, so a store at the default level keeps none.
            var quiet = new RoyalLogStoreFile();
            // The default Information level drops the Verbose debug entries.
            quiet.StartDebug("A");
            Assert.Empty(quiet.Entries);
        }

        [Fact]
        public void TimeMeasurementReturnsAndLogsTheDuration()
        {
            var store = MemoryStore(new List<RoyalLogEntry>());

            // Starts a timer that the next EndTimeMeasurement consumes.
            store.StartTimeMeasurement();
            Thread.Sleep(20);
            // The overload with a name and a format logs one entry with the Debug action and the
            // duration in that unit, and it returns the elapsed time.
            TimeSpan elapsed = store.EndTimeMeasurement("Save", TimeMeasurementFormat.Milliseconds);

            Assert.True(elapsed >= TimeSpan.FromMilliseconds(20));
            RoyalLogEntry entry = Assert.Single(store.Entries);
            // The message prints TotalMilliseconds through string.Format, so the expected text is
            // built the same way to match its number formatting.
            Assert.Equal(string.Format("Duration of 'Save': {0} Milliseconds", elapsed.TotalMilliseconds), entry.Message);
            Assert.Equal(RoyalLogEntry.ACTION_DEBUG, entry.Action);
        }

        [Fact]
        public void TimeMeasurementPairsOneStartWithOneEnd()
        {
            var store = MemoryStore(new List<RoyalLogEntry>());

            // Ending without a start returns TimeSpan.Zero and logs nothing.
            Assert.Equal(TimeSpan.Zero, store.EndTimeMeasurement("never started"));
            store.StartTimeMeasurement();
            Thread.Sleep(5);
            // An end without a name returns the time but logs nothing, as the empty Entries check
            // shows. A second end for one start returns zero.
            Assert.True(store.EndTimeMeasurement() > TimeSpan.Zero);
            Assert.Equal(TimeSpan.Zero, store.EndTimeMeasurement("ended twice"));
            Assert.Empty(store.Entries);

            store.StartTimeMeasurement();
            Thread.Sleep(5);
            TimeSpan elapsed = store.EndTimeMeasurement("Load", TimeMeasurementFormat.Hours);
            // The Hours format prints TotalHours, which is a small fraction after a few
            // milliseconds.
            Assert.Equal(string.Format("Duration of 'Load': {0} Hours", elapsed.TotalHours), Assert.Single(store.Entries).Message);
        }

        [Fact]
        public void StoreHandsEntriesToItsEventLogHookAndLogsThroughItsCompound()
        {
            RoyalStore royalStore = TestStore.Create();
            var entry = new RoyalLogEntry { Message = "for the event log" };
            // This first call goes out before a WriteToEventLog hook is set; the single entry in
            // the handed list shows it was not delivered later.
            royalStore.LogMessageOrError(entry);
            var handed = new List<RoyalLogEntry>();
            // After the hook is set, LogMessageOrError passes it the same entry instance.
            royalStore.WriteToEventLog = handed.Add;
            royalStore.LogMessageOrError(entry);
            Assert.Same(entry, Assert.Single(handed));

            var file = new RoyalLogStoreFile();
            // The store's Log is a compound, so installing a file store makes that store the
            // source of Log.Entries.
            royalStore.Log.LogStores.Add(file);
            royalStore.Log.Add("through the store");
            Assert.Equal("through the store", Assert.Single(file.Entries).Message);
            Assert.Same(file.Entries, royalStore.Log.Entries);
        }
    }

    /// <summary>
    /// Every test that captures Console.Out lives here, so no other test class sees the swap.
    /// </summary>
    public class LoggingConsoleTests
    {
        [Fact]
        public void ConsoleStoreWritesEachEntryWithAndWithoutColours()
        {
            string nl = Environment.NewLine;
            // The false argument builds the plain store; the coloured one uses the parameterless
            // constructor.
            var plain = new RoyalLogStoreConsole(false);
            var coloured = new RoyalLogStoreConsole();
            var withDetails = new RoyalLogEntry { Severity = Severities.Activity, Action = RoyalLogEntry.ACTION_CONNECT, Message = "connected", Details = "to srv" };
            var withoutDetails = new RoyalLogEntry { Message = "no details" };
            var added = new List<RoyalLogEntry>();
            coloured.LogEntryAdded += (sender, e) => added.Add(e.AddedLogEntry);
            TextWriter original = Console.Out;
            var output = new StringWriter();
            // Console.Out is swapped for a StringWriter and restored in finally, so a failing Add
            // cannot leave the console redirected.
            Console.SetOut(output);
            try
            {
                Assert.True(plain.Add(withDetails));
                Assert.True(coloured.Add(withoutDetails));
                Assert.True(coloured.Add(withDetails));
                // The console store drops a Verbose entry at its default level and returns false.
                Assert.False(plain.Add(new RoyalLogEntry { Severity = Severities.Verbose, Message = "dropped" }));
            }
            finally
            {
                Console.SetOut(original);
            }

            // Line format: the timestamp in the general "G" pattern, then severity, action and
            // message joined by " - ", and Details on an indented line of its own when present. An
            // entry with no Action set prints Application.
            string detailed = withDetails.TimeStamp.ToString("G") + " - Activity - Connect - connected - Details:" + nl + "  to srv" + nl;
            // The coloured store writes the same characters as the plain one, so the two detailed
            // lines compare equal.
            Assert.Equal(detailed + withoutDetails.TimeStamp.ToString("G") + " - Information - Application - no details" + nl + detailed, output.ToString());
            Assert.Equal(new[] { withoutDetails, withDetails }, added);
        }
    }
}
