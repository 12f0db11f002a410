/*
 * Keeps log entries in memory and, after each Add, decides whether to write them to a file as one
 * XML list and whether that write should go to a fresh, time-stamped file. Both decisions run
 * through one shared rule fed by separate counters: entries and time since the last save, and
 * since the current file began. Save picks a file name when none is set or a new file is due, then
 * SaveEntries writes either all entries or those that belong to the current file and resets the
 * counters. Save and read failures are recorded as error entries added to the in-memory list
 * instead of being thrown.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace TaltaBex
{
    public class RoyalLogStoreFile : RoyalLogStoreBase
    {
        private const string LOG_FILE_EXTENSION = ".rtsl";
        private const string LOG_FILE_DATE_FORMAT = "yyyyMMddHHmmss";
        private const string LOG_FILE_NUMBER_PATTERN = "({0})";

        /// <summary>
        /// Reset only after a non-empty list has been written, so a failed write leaves the count
        /// growing.
        /// </summary>
        private int m_entriesAddedSinceLastSave;
        /// <summary>
        /// Start point for the minutes check of the save rule; begins at construction time.
        /// </summary>
        private DateTime m_dateLastSaved;
        /// <summary>
        /// Counted apart from the save counters, which every save resets, so a new-file threshold
        /// larger than the save threshold is still reached.
        /// </summary>
        private int m_entriesAddedSinceNewFile;
        /// <summary>
        /// Start point for the minutes check of the new-file rule; moves only when a write went to
        /// a new file.
        /// </summary>
        private DateTime m_dateNewFileStarted;
        /// <summary>
        /// Last entry of the most recent write; the next new file starts just after it.
        /// </summary>
        private RoyalLogEntry m_lastSavedEntry;
        /// <summary>
        /// First entry of the most recent write; while the same file is in use it is rewritten from
        /// this entry onward. Null until the first write.
        /// </summary>
        private RoyalLogEntry m_firstSavedEntryForCurrentFile;

        public override List<RoyalLogEntry> SavedEntries
        {
            get
            {
                // Reads only CurrentLogFileFullName; before the first save that name is null, so
                // the read fails, an error entry is added and an empty list comes back.
                return ReadEntries();
            }
        }

        public string LogFileName { get; set; }

        public string LogFilePath { get; set; }

        public LoggingMode SaveToFileMode { get; set; }

        public LoggingUnit SaveToFileUnit { get; set; }

        /// <summary>
        /// Read as minutes or as entries depending on SaveToFileUnit.
        /// </summary>
        public int SaveToFileTreshhold { get; set; }

        public LoggingMode NewFileMode { get; set; }

        public LoggingUnit NewFileUnit { get; set; }

        public int NewFileTreshhold { get; set; }

        /// <summary>
        /// Set only by SetNewFilename, which Save calls on the first write and whenever a new file
        /// is due.
        /// </summary>
        public string CurrentLogFileFullName { get; private set; }




        public RoyalLogStoreFile()
        {
            LogFileName = "RoyalTSLog.rtsl";
            LogFilePath = string.Empty;
            // With Never modes the shared rule always returns false, so by default nothing is
            // written, not even on a forced save.
            SaveToFileMode = LoggingMode.Never;
            SaveToFileUnit = LoggingUnit.None;
            SaveToFileTreshhold = 0;
            NewFileMode = LoggingMode.Never;
            NewFileUnit = LoggingUnit.None;
            NewFileTreshhold = 0;
            m_entriesAddedSinceLastSave = 0;
            // Both timers start together so the first save and first new-file checks measure from
            // construction.
            m_dateLastSaved = DateTime.Now;
            m_entriesAddedSinceNewFile = 0;
            m_dateNewFileStarted = m_dateLastSaved;
            m_lastSavedEntry = null;
        }

        public override bool Add(RoyalLogEntry logEntry)
        {
            if (!base.Add(logEntry)) { return false; }

            // The same SyncRoot lock is taken by Clear, SaveEntries and the error paths, so list
            // changes do not overlap.
            lock (((ICollection)Entries).SyncRoot)
            {
                Entries.Add(logEntry);
            }
            RaiseLogEntryAdded(logEntry);

            // Both counters include this entry before Save() runs, so with a LogEntries threshold
            // of 3 the third Add meets 3 >= 3.
            m_entriesAddedSinceLastSave++;
            m_entriesAddedSinceNewFile++;
            Save();

            return true;
        }

        public override void Clear()
        {
            // Only memory is cleared: the file, the counters and the first-entry marker stay as
            // they are.
            m_lastSavedEntry = null;
            lock (((ICollection)Entries).SyncRoot)
            {
                Entries.Clear();
            }
        }

        public override void Save(bool saveInAnyCase)
        {
            if (ShouldSave(saveInAnyCase))
            {
                // The new-file rule is checked only once a save is due, so its threshold takes
                // effect at the next save after it is reached.
                bool shouldCreateNewFile = ShouldCreateNewFile(saveInAnyCase);

                // The first save gets a name even when no new file is due, since no name has been
                // set yet.
                if (string.IsNullOrWhiteSpace(CurrentLogFileFullName) || shouldCreateNewFile)
                {
                    SetNewFilename(saveInAnyCase);
                }

                SaveEntries(shouldCreateNewFile);
            }
        }










        #region Save
        /// <summary>
        /// Shared by the save and the new-file decisions: a forced call always passes for OnExit
        /// modes, and only OnExitOr also checks the given entry count or the minutes since the
        /// given time against the threshold.
        /// </summary>
        private bool ShouldSaveOrCreateNewFile(bool saveInAnyCase, LoggingMode mode, LoggingUnit unit, int treshhold, int entriesAdded, DateTime countedSince)
        {
            if ((mode == LoggingMode.OnExit || mode == LoggingMode.OnExitOr) && saveInAnyCase)
            {
                return true;
            }

            if (mode == LoggingMode.OnExitOr)
            {
                // With a threshold of 5 and unit LogEntries, the fifth counted entry passes (5 >=
                // 5); a threshold of 0 passes on every call.
                if (unit == LoggingUnit.LogEntries && entriesAdded >= treshhold)
                {
                    return true;
                }
                // TotalMinutes is fractional, so a threshold of 10 passes once 10.0 minutes have
                // elapsed; unit None matches neither branch, leaving only forced calls.
                if (unit == LoggingUnit.Minutes && (DateTime.Now.Subtract(countedSince).TotalMinutes >= treshhold))
                {
                    return true;
                }
            }

            return false;
        }

        private bool ShouldSave(bool saveInAnyCase)
        {
            bool shouldSave = ShouldSaveOrCreateNewFile(saveInAnyCase, SaveToFileMode, SaveToFileUnit, SaveToFileTreshhold, m_entriesAddedSinceLastSave, m_dateLastSaved);
            return shouldSave;
        }

        private bool ShouldCreateNewFile(bool saveInAnyCase)
        {
            bool shouldCreateNewFile = ShouldSaveOrCreateNewFile(saveInAnyCase, NewFileMode, NewFileUnit, NewFileTreshhold, m_entriesAddedSinceNewFile, m_dateNewFileStarted);
            return shouldCreateNewFile;
        }

        private void SetNewFilename(bool saveInAnyCase)
        {
            string logFilePath = LogFilePath;
            string logFileName = LogFileName;
            // The time stamp is added only when new files are in use, so with Never the configured
            // name is used as is.
            if (NewFileMode != LoggingMode.Never)
            {
                string logFileTimestamp = DateTime.Now.ToString(LOG_FILE_DATE_FORMAT);
                // The check is case-sensitive, so a name ending in ".RTSL" falls to the else
                // branch.
                if (logFileName.EndsWith(LOG_FILE_EXTENSION))
                {
                    // Cuts the five characters of ".rtsl" and adds the stamp before it, for
                    // example "RoyalTSLog.rtsl" becomes "RoyalTSLog20240101120000.rtsl".
                    logFileName = logFileName.Substring(0, logFileName.Length - LOG_FILE_EXTENSION.Length) + logFileTimestamp + LOG_FILE_EXTENSION;
                }
                else
                {
                    // A name without ".rtsl" keeps its whole text and gets the stamp and ".rtsl"
                    // after it, so "app.log" becomes "app.log" plus the stamp plus ".rtsl".
                    logFileName = logFileName + logFileTimestamp + LOG_FILE_EXTENSION;
                }
            }
            // Variables are expanded after stamping, so a %NAME% in the path or file name is
            // resolved each time a name is made.
            logFilePath = Environment.ExpandEnvironmentVariables(logFilePath);
            logFileName = Environment.ExpandEnvironmentVariables(logFileName);

            string logFileFullName = Path.Combine(logFilePath, logFileName);

            if (NewFileMode != LoggingMode.Never)
            {
                // With Never, the same full name is reused and each save overwrites that file.
                logFileFullName = NextAvailableFilename(logFileFullName);
            }

            CurrentLogFileFullName = logFileFullName;
        }

        /// <summary>
        /// For "logs\a.rtsl" that already exists, the pattern becomes "logs\a({0}).rtsl" and
        /// GetNextFilename chooses the number.
        /// </summary>
        private static string NextAvailableFilename(string path)
        {
            // Short-cut if already available
            if (!File.Exists(path))
                return path;

            // If path has extension then insert the number pattern just before the extension and return next filename
            if (Path.HasExtension(path))
                return GetNextFilename(path.Insert(path.LastIndexOf(Path.GetExtension(path)), LOG_FILE_NUMBER_PATTERN));

            // Otherwise just append the pattern to the path and return next filename
            return GetNextFilename(path + LOG_FILE_NUMBER_PATTERN);
        }

        private static string GetNextFilename(string pattern)
        {
            // Find out if there are any files with that format first
            string firstFileName = string.Format(pattern, 1);
            // string.Format leaves a pattern without {0} unchanged, which is how a missing
            // placeholder is detected.
            if (firstFileName == pattern)
                throw new ArgumentException("The pattern must include an index place-holder", "pattern");

            if (!File.Exists(firstFileName))
                return firstFileName; // short-circuit if no matches

            int min = 1, max = 2; // min is inclusive, max is exclusive/untested

            // Enlarge the search area first (if theres a lot)
            for (; File.Exists(string.Format(pattern, max)); max *= 2)
            {
                min = max;
            }

            // Narrows between an existing min and a missing max; continuing the example, pivot 3
            // exists so min becomes 3, max equals min + 1 and "(4)" is returned. The returned name
            // was checked to be missing.
            while (max != min + 1)
            {
                int pivot = (max + min) / 2;
                if (File.Exists(string.Format(pattern, pivot)))
                    min = pivot;
                else
                    max = pivot;
            }

            return string.Format(pattern, max);
        }
        #endregion

        #region Read/Write








        private void SaveEntries(bool shouldCreateNewFile)
        {
            // Read once so the error entry names the file this save tried to write.
            string logFileFullName = CurrentLogFileFullName;
            try
            {
                List<RoyalLogEntry> entriesToSave = null;

                #region DecideEntries
                if (NewFileMode == LoggingMode.Never)
                {
                    // This is the live list itself, not a copy, so with Never the whole list is
                    // written over the same file each time.
                    entriesToSave = Entries;
                }
                else if (NewFileMode != LoggingMode.Never)
                {
                    if (m_firstSavedEntryForCurrentFile == null)
                    {
                        // On the first write every entry in memory goes into the file.
                        entriesToSave = Entries;
                    }
                    else
                    {
                        int startIndex = 0;
                        if (shouldCreateNewFile)
                        {
                            // For a new file, writing starts after the last saved entry: with A to
                            // E in memory and C last saved, the new file gets D and E. If that
                            // entry is gone, IndexOf gives -1 and the start is 0.
                            startIndex = (m_lastSavedEntry != null ? Entries.IndexOf(m_lastSavedEntry) + 1 : 0);
                        }
                        else
                        {
                            // For the same file, it is rewritten from its first entry: with B
                            // first, B to E are written.
                            startIndex = (m_firstSavedEntryForCurrentFile != null ? Entries.IndexOf(m_firstSavedEntryForCurrentFile) : 0);
                        }
                        if (startIndex >= 0)
                        {
                            int count = Entries.Count - startIndex;
                            entriesToSave = Entries.GetRange(startIndex, count);
                        }
                        else
                        {
                            // A start of -1 means the file's first entry is no longer in memory,
                            // as after Clear, so the whole list is written.
                            entriesToSave = Entries;
                        }
                    }
                }
                if (entriesToSave.Count > 0)
                {
                    // Recorded before the write below, so it changes even when the write then
                    // fails.
                    m_firstSavedEntryForCurrentFile = entriesToSave[0];
                }
                #endregion

                if (entriesToSave.Count > 0)
                {
                    // Serializes as List<RoyalLogEntry>, the same type ReadEntries expects back.
                    XmlSerializer serializer = new XmlSerializer(entriesToSave.GetType());
                    // Held as Add holds it, so no entry is added while the list is written.
                    lock (((ICollection)Entries).SyncRoot)
                    {
                        // StreamWriter with a path replaces any existing file, so each save writes
                        // the chosen range in full.
                        using (TextWriter writer = new StreamWriter(logFileFullName))
                        {
                            serializer.Serialize(writer, entriesToSave);
                            writer.Close();
                        }
                    }

                    m_entriesAddedSinceLastSave = 0;
                    m_dateLastSaved = DateTime.Now;
                    if (shouldCreateNewFile)
                    {
                        // The new-file timers restart only when this write began a new file.
                        m_entriesAddedSinceNewFile = 0;
                        m_dateNewFileStarted = m_dateLastSaved;
                    }
                    if (entriesToSave.Count > 0)
                    {
                        // The last entry written marks where the next new file will begin.
                        m_lastSavedEntry = entriesToSave[entriesToSave.Count - 1];
                    }
                }
            }
            catch (Exception ex)
            {
                lock (((ICollection)Entries).SyncRoot)
                {
                    // Added without raising the event or stepping the counters, so the error
                    // itself does not trigger another save; it is written with the next save.
                    Entries.Add(new RoyalLogEntry()
                    {
                        Details = string.Format("Error: {0}", ex.Message),
                        Message = string.Format("Failed to save log file {0}", logFileFullName),
                        Severity = RoyalLogEntry.Severities.Error
                    });
                }
            }
        }




        private List<RoyalLogEntry> ReadEntries()
        {
            // Only the current file is read, not earlier stamped files.
            string logFileFullName = CurrentLogFileFullName;

            List<RoyalLogEntry> entries = new List<RoyalLogEntry>();

            try
            {
                // A missing file or unreadable XML falls to the catch, which leaves the list empty
                // and records an error entry in memory.
                string xml = File.ReadAllText(logFileFullName);
                XmlSerializer serializer = new XmlSerializer(typeof(List<RoyalLogEntry>));
                using (StringReader reader = new StringReader(xml))
                {
                    entries = (List<RoyalLogEntry>)serializer.Deserialize(reader);
                }

            }
            catch (Exception ex)
            {
                lock (((ICollection)Entries).SyncRoot)
                {
                    Entries.Add(new RoyalLogEntry()
                    {
                        Details = string.Format("Error: {0}", ex.Message),
                        Message = string.Format("Failed to read log file {0}", logFileFullName),
                        Severity = RoyalLogEntry.Severities.Error
                    });
                }
            }

            return entries;
        }
        #endregion

    }
}
