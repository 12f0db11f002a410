using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using TaltaBex;

namespace TaltaBex
{
    /// <summary>
    /// EventArgs for the 'LogEntryAdded' event of the RoyalLogStore class.
    /// </summary>
    public class RoyalLogEntryAddedEventArgs : EventArgs
    {
        /// <summary>
        /// Get/Set the added log entry
        /// </summary>
        public RoyalLogEntry AddedLogEntry { get; set; }

        /// <summary>
        /// Default constructor
        /// </summary>
        /// <param name="addedLogEntry">The added RoyalLogEntry</param>
        public RoyalLogEntryAddedEventArgs(RoyalLogEntry addedLogEntry)
        {
            this.AddedLogEntry = addedLogEntry;
        }
    }


    /// <summary>
    /// Abstract base class for a log store, i.e. "consumer" part of the
    /// logging framework.
    /// </summary>
    public abstract class RoyalLogStoreBase
    {
        #region [ Constructor ]
        /// <summary>
        /// Default constructor
        /// </summary>
        public RoyalLogStoreBase()
        {
            this.Enabled = true;
            this.Entries = new List<RoyalLogEntry>();
            this.SavedEntries = new List<RoyalLogEntry>();
            this.LoggingLevel = RoyalLogEntry.Severities.Information;
            m_debugSessions = new Dictionary<string, int>();
        }
        #endregion


        #region [ Properties ]
        /// <summary>
        /// Get/Set whether logging is enabled. If the current severity exceeds the maximum
        /// level of loggable items this property is ignored.
        /// </summary>
        public bool Enabled { get; set; }

        /// <summary>
        /// Get/Set the list of stored log entries
        /// </summary>
        public virtual List<RoyalLogEntry> Entries { get; private set; }

        /// <summary>
        /// Get the list of saved log entries
        /// </summary>
        public virtual List<RoyalLogEntry> SavedEntries { get; private set; }

        /// <summary>
        /// Get/Set the verbosity/logging level of the log store
        /// </summary>
        public virtual RoyalLogEntry.Severities LoggingLevel { get; set; }
        #endregion


        #region [ Events ]
        /// <summary>
        /// Event is fired when a entry is added via the 'Add' method and
        /// the entry needs no further processing
        /// </summary>
        public event EventHandler<RoyalLogEntryAddedEventArgs> LogEntryAdded = delegate(object sender, RoyalLogEntryAddedEventArgs e) { };
        #endregion

        /// <summary>
        /// Base filter shared by every store: an entry passes only when the store is enabled and
        /// its severity is at or below LoggingLevel. Severities grow more verbose as the number
        /// rises, so the default level Information (1) accepts Activity and Information but rejects
        /// Warning (2) and Error (3). Overrides must call this first and stop on false; the base
        /// itself stores nothing.
        /// </summary>
        public virtual bool Add(RoyalLogEntry logEntry)
        {
            if (Enabled == false)
            {
                return false;
            }

            // Comparison is on the enum's integer values, so a Verbose (5) entry is dropped unless
            // LoggingLevel is Verbose.
            if (logEntry.Severity > this.LoggingLevel)
            {
                return false;
            }

            return true;
        }


        /// <summary>
        /// Add RoyalLogEntry to the log stores
        /// </summary>
        /// <param name="logEntry">Entry that will be added</param>
        /// <param name="exception">Optional exception that will be added to the entry</param>
        public void Add(RoyalLogEntry logEntry, Exception exception)
        {
            // The entry is passed by ref, but the helper only mutates the existing object, so the
            // caller's entry also carries the exception text afterwards.
            this.ExtendLogEntryWithException(ref logEntry, exception);
            // Calls the virtual single-entry overload, so on a derived store this reaches the
            // override that actually writes the entry.
            Add(logEntry);
        }


        /// <summary>
        /// Add an exception as an RoyalLogEntry to the log stores
        /// </summary>
        /// <param name="exception">Exception to log</param>
        public void Add(Exception exception)
        {
            Add(RoyalLogEntry.Severities.Error, exception);
        }


        /// <summary>
        /// Add an exception as an RoyalLogEntry to the log stores
        /// </summary>
        /// <param name="severity">Severity of the exception</param>
        /// <param name="exception">Exception to log</param>
        public void Add(RoyalLogEntry.Severities severity, Exception exception)
        {
            // Empty message and details let the exception's own message and full text fill those
            // fields.
            Add(severity, string.Empty, string.Empty, string.Empty, exception);
        }


        /// <summary>
        /// Add a log entry to the log stores
        /// </summary>
        /// <param name="severity">Severity of the entry</param>
        /// <param name="action">Action of the entry</param>
        /// <param name="message">Message of the entry</param>
        /// <param name="details">Details of the entry</param>
        public void Add(RoyalLogEntry.Severities severity, string action, string message, string details)
        {
            Add(severity, action, message, details, null);
        }


        /// <summary>
        /// Add a log entry to the log stores
        /// </summary>
        /// <param name="severity">Severity of the entry</param>
        /// <param name="action">Action of the entry</param>
        /// <param name="message">Message of the entry</param>
        /// <param name="details">Details of the entry</param>
        /// <param name="exception">Exception to log</param>
        public void Add(RoyalLogEntry.Severities severity, string action, string message, string details, Exception exception)
        {
            RoyalLogEntry logEntry = new RoyalLogEntry()
            {
                Severity = severity,
                Action = action,
                Message = message,
                Details = details
            };

            this.ExtendLogEntryWithException(ref logEntry, exception);
            Add(logEntry);
        }


        /// <summary>
        /// Add a RoyalBase object with associated log entry to the log stores
        /// </summary>
        /// <param name="severity">Severity of the entry</param>
        /// <param name="royalObject">RoyalBase object</param>
        /// <param name="exception">Exception to log</param>
        public void Add(RoyalLogEntry.Severities severity, RoyalBase royalObject, Exception exception)
        {
            Add(severity, royalObject, string.Empty, string.Empty, string.Empty, exception);
        }


        /// <summary>
        /// Add a RoyalBase object with associated log entry to the log stores
        /// </summary>
        /// <param name="severity">Severity of the entry</param>
        /// <param name="royalObject">RoyalBase object</param>
        /// <param name="action">Action of the entry</param>
        /// <param name="message">Message of the entry</param>
        /// <param name="details">Details of the entry</param>
        public void Add(RoyalLogEntry.Severities severity, RoyalBase royalObject, string action, string message, string details)
        {
            Add(severity, royalObject, action, message, details, null);
        }


        /// <summary>
        /// Add a RoyalBase object with associated log entry to the log stores
        /// </summary>
        /// <param name="severity">Severity of the entry</param>
        /// <param name="royalObject">RoyalBase object</param>
        /// <param name="action">Action of the entry</param>
        /// <param name="message">Message of the entry</param>
        /// <param name="details">Details of the entry</param>
        /// <param name="exception">Exception to log</param>
        public void Add(RoyalLogEntry.Severities severity, RoyalBase royalObject, string action, string message, string details, Exception exception)
        {
            // Remote user and URI stay empty for objects that are not RoyalConnection, so only
            // connections carry credential context into the entry.
            string remoteUser = string.Empty, remoteURI = string.Empty;
            RoyalConnection connection = royalObject as RoyalConnection;
            if (connection != null)
            {
                remoteUser = connection.EffectiveUsername;
                remoteURI = connection.URI;

                // Only the password length is consulted, never its value, so no password text
                // reaches the log; an empty password is flagged by a suffix on the user name.
                // Length throws if EffectivePassword is null.
                if (connection.EffectivePassword.Length == 0)
                {
                    remoteUser += " (no password provided)";
                }
            }

            // Every field is read from royalObject with no null check, so passing null throws here
            // rather than logging.
            RoyalLogEntry logEntry = new RoyalLogEntry()
            {
                Severity = severity,
                CustomField1 = royalObject.CustomField1,
                CustomField2 = royalObject.CustomField2,
                CustomField3 = royalObject.CustomField3,
                CustomField4 = royalObject.CustomField4,
                CustomField5 = royalObject.CustomField5,
                CustomField6 = royalObject.CustomField6,
                CustomField7 = royalObject.CustomField7,
                CustomField8 = royalObject.CustomField8,
                CustomField9 = royalObject.CustomField9,
                CustomField10 = royalObject.CustomField10,
                ObjectType = royalObject.ObjectType,
                ObjectDisplayName = royalObject.Name,
                ObjectID = royalObject.ID.ToString(),
                Action = action,
                Message = message,
                Details = details,
                RemoteUser = remoteUser,
                RemoteURI = remoteURI
            };

            this.ExtendLogEntryWithException(ref logEntry, exception);
            Add(logEntry);
        }


        /// <summary>
        /// Add simple log entry to the log stores. The level of abstraction of this method is
        /// similar to log4xxx.
        /// </summary>
        /// <param name="message">Message of the entry</param>
        /// <param name="severity">Severity of the entry</param>
        /// <param name="action">Action of the entry</param>
        /// <param name="details">Details of the entry</param>
        public void Add(string message = "", RoyalLogEntry.Severities severity = RoyalLogEntry.Severities.Information, string action = RoyalLogEntry.ACTION_APPLICATION, string details = "", Exception exception = null)
        {
            RoyalLogEntry logEntry = new RoyalLogEntry();

            // Blank arguments are skipped so the entry keeps its constructor defaults, e.g. a
            // blank action still yields ACTION_APPLICATION instead of an empty string.
            if (!string.IsNullOrWhiteSpace(message))
            {
                logEntry.Message = message;
            }

            logEntry.Severity = severity;

            if (!string.IsNullOrWhiteSpace(action))
            {
                logEntry.Action = action;
            }

            if (!string.IsNullOrWhiteSpace(details))
            {
                logEntry.Details = details;
            }

            this.ExtendLogEntryWithException(ref logEntry, exception);

            Add(logEntry);
        }



        /// <summary>
        /// Add a debugging start tag to the log.
        /// </summary>
        /// <param name="sessionIdentifier">Identifier of the logging session to identify the debugging messages.</param>
        public void StartDebug(string sessionIdentifier = "")
        {
            // Blank identifiers share the single "N/A" session, so two unnamed StartDebug calls
            // reuse and reset the same counter.
            if (string.IsNullOrWhiteSpace(sessionIdentifier))
            {
                sessionIdentifier = "N/A";
            }

            string logMessage = string.Format("<START Session='{0}'>", sessionIdentifier);
            Add(new RoyalLogEntry() { Severity = RoyalLogEntry.Severities.Verbose, Action = RoyalLogEntry.ACTION_DEBUG, Message = logMessage });

            // Starting a session that is already open resets its call count to zero rather than
            // failing.
            m_debugSessions[sessionIdentifier] = 0;
        }


        /// <summary>
        /// Add a debugging end tag to the log.
        /// </summary>
        /// <param name="sessionIdentifier">Identifier of the logging session to identify the debugging messages.</param>
        public void EndDebug(string sessionIdentifier = "")
        {
            if (string.IsNullOrWhiteSpace(sessionIdentifier))
            {
                sessionIdentifier = "N/A";
            }

            // Ending an unknown session still writes an END tag, reporting CallCount 0.
            int callCount = 0;
            if (m_debugSessions.ContainsKey(sessionIdentifier))
            {
                callCount = m_debugSessions[sessionIdentifier];
            }

            string logMessage = string.Format("<END Session='{0}' CallCount='{1}'>", sessionIdentifier, callCount.ToString());
            Add(new RoyalLogEntry() { Severity = RoyalLogEntry.Severities.Verbose, Action = RoyalLogEntry.ACTION_DEBUG, Message = logMessage });

            if (m_debugSessions.ContainsKey(sessionIdentifier))
            {
                m_debugSessions.Remove(sessionIdentifier);
            }
        }


        /// <summary>
        /// Add a debugging entry to the log.
        /// </summary>
        /// <param name="message">Debugging message.</param>
        public void Debug(string message = "")
        {
            string sessionIdentifier = string.Empty;

            // The session is inferred only when exactly one is open; with none or several, the
            // message goes under "N/A" and no counter moves.
            if (m_debugSessions.Keys.Count == 1)
            {
                sessionIdentifier = m_debugSessions.Keys.First();
            }

            Debug(sessionIdentifier, message);
        }


        /// <summary>
        /// Add a debugging entry to the log using a session identifier.
        /// </summary>
        /// <param name="sessionIdentifier">Identifier of the logging session to identify the debugging messages.</param>
        /// <param name="message">Debugging message.</param>
        public void Debug(string sessionIdentifier, string message = "")
        {
            // The counter is looked up before blank is mapped to "N/A", so an empty identifier
            // never increments the "N/A" session opened by StartDebug(""). A null identifier
            // throws from ContainsKey.
            if (m_debugSessions.ContainsKey(sessionIdentifier))
            {
                m_debugSessions[sessionIdentifier] = m_debugSessions[sessionIdentifier] + 1;
            }

            if (string.IsNullOrWhiteSpace(sessionIdentifier))
            {
                sessionIdentifier = "N/A";
            }

            // Example: Debug("Load", "ok") inside an open session gives "<MSG Session='Load'> ok"
            // and raises that session's count by one.
            string logMessage = string.Format("<MSG Session='{0}'> {1}", sessionIdentifier, message);
            Add(new RoyalLogEntry() { Severity = RoyalLogEntry.Severities.Verbose, Action = RoyalLogEntry.ACTION_DEBUG, Message = logMessage });
        }


        /// <summary>
        /// Add a debugging breakpoint to the log.
        /// </summary>
        /// <param name="breakpointNumber">Breakpoint identifier (breakpoint number)</param>
        /// <param name="message">Debugging message.</param>
        public void Breakpoint(int breakpointNumber, string message = "")
        {
            string sessionIdentifier = string.Empty;

            if (m_debugSessions.Keys.Count == 1)
            {
                sessionIdentifier = m_debugSessions.Keys.First();
            }

            Breakpoint(sessionIdentifier, breakpointNumber, message);
        }


        /// <summary>
        /// Add a debugging breakpoint to the log using an existing session.
        /// </summary>
        /// <param name="sessionIdentifier">Identifier of the logging session to identify the debugging messages.</param>
        /// <param name="breakpointNumber">Breakpoint identifier (breakpoint number)</param>
        /// <param name="message">Debugging message.</param>
        public void Breakpoint(string sessionIdentifier, int breakpointNumber, string message = "")
        {
            // Same order as in Debug: the count is bumped before the blank identifier is replaced
            // with "N/A".
            if (m_debugSessions.ContainsKey(sessionIdentifier))
            {
                m_debugSessions[sessionIdentifier] = m_debugSessions[sessionIdentifier] + 1;
            }

            if (string.IsNullOrWhiteSpace(sessionIdentifier))
            {
                sessionIdentifier = "N/A";
            }

            // Example: Breakpoint("Load", 3, "here") gives "<BREAK Session='Load' Number='3'>
            // here".
            string logMessage = string.Format("<BREAK Session='{0}' Number='{1}'> {2}", sessionIdentifier, breakpointNumber, message);
            Add(new RoyalLogEntry() { Severity = RoyalLogEntry.Severities.Verbose, Action = RoyalLogEntry.ACTION_DEBUG, Message = logMessage });
        }


        /// <summary>
        /// Start a time measurement.
        /// </summary>
        public void StartTimeMeasurement()
        {
            // A single start time is held per store, so nested or overlapping measurements
            // overwrite each other; only the most recent start is measured.
            m_timeStarted = DateTime.Now;
        }


        /// <summary>
        /// Stop a time measurement and add an entry to the log.
        /// </summary>
        /// <param name="operationIdentifier">Optional identifier of the operation. If no identifier is provided, the log entry will not be made.</param>
        /// <param name="format">Optional format of the measurement.</param>
        /// <returns>Elapsed timespan between StartTimeMeasurement() and EndTimeMeasurement() calls.</returns>
        public TimeSpan EndTimeMeasurement(string operationIdentifier = null, TimeMeasurementFormat format = TimeMeasurementFormat.Seconds)
        {
            // MinValue marks "not started"; ending without a start, or ending twice, returns zero
            // and logs nothing.
            if (m_timeStarted == DateTime.MinValue)
            {
                return TimeSpan.Zero;
            }

            TimeSpan elapsedTime = DateTime.Now.Subtract(m_timeStarted);
            // The start is cleared so each start pairs with exactly one end.
            m_timeStarted = DateTime.MinValue;

            // Without an identifier the elapsed time is still returned, but no entry is written.
            if (!string.IsNullOrEmpty(operationIdentifier))
            {
                // Add log entry
                double value = 0.0;

                switch (format)
                {
                    case TimeMeasurementFormat.Hours:
                        value = elapsedTime.TotalHours;
                        break;
                    case TimeMeasurementFormat.Minutes:
                        value = elapsedTime.TotalMinutes;
                        break;
                    case TimeMeasurementFormat.Seconds:
                        value = elapsedTime.TotalSeconds;
                        break;
                    case TimeMeasurementFormat.Milliseconds:
                        value = elapsedTime.TotalMilliseconds;
                        break;
                }

                // Example: 1500 ms with the Seconds format is logged as "Duration of 'Save': 1.5
                // Seconds"; the number uses the current culture's formatting.
                Add(new RoyalLogEntry() { Severity = RoyalLogEntry.Severities.Verbose, Action = RoyalLogEntry.ACTION_DEBUG, Message = string.Format("Duration of '{0}': {1} {2}", operationIdentifier, value.ToString(), format.ToString()) });
            }

            return elapsedTime;
        }




        /// <summary>
        /// Merges an exception into an entry: an existing message wins over the exception message,
        /// while the exception's full text is always appended to the details on a new line. Does
        /// nothing when either argument is null.
        /// </summary>
        private void ExtendLogEntryWithException(ref RoyalLogEntry logEntry, Exception exception)
        {
            if (exception != null)
            {
                if (logEntry != null)
                {
                    // A blank exception message leaves the entry message blank rather than
                    // overwriting it with whitespace.
                    if (string.IsNullOrWhiteSpace(logEntry.Message))
                    {
                        if (!string.IsNullOrWhiteSpace(exception.Message))
                        {
                            logEntry.Message = exception.Message;
                        }
                    }

                    if (string.IsNullOrWhiteSpace(logEntry.Details))
                    {
                        logEntry.Details = exception.ToString();
                    }
                    else
                    {
                        logEntry.Details += Environment.NewLine + exception.ToString();
                    }
                }
            }
        }


        /// <summary>
        /// Clear all entries in all log stores
        /// </summary>
        public virtual void Clear()
        {
        }


        /// <summary>
        /// Save all existing entries to the log stores according to a log stores save strategy.
        /// </summary>
        public void Save()
        {
            Save(false);
        }


        /// <summary>
        /// Save all existing entries to the log stores.
        /// </summary>
        /// <param name="saveInAnyCase">Specify whether to save the log even if the log is not configured to be saved.</param>
        public virtual void Save(bool saveInAnyCase)
        {
        }


        /// <summary>
        /// Raise the LogEntryAdded event
        /// </summary>
        /// <param name="logEntry">Log entry that was written and will be passed in the 
        /// LogEntryAddedEventArgs.</param>
        public void RaiseLogEntryAdded(RoyalLogEntry logEntry)
        {
            // The event is initialised with an empty delegate, so raising it needs no null check
            // even with no subscribers.
            this.LogEntryAdded(this, new RoyalLogEntryAddedEventArgs(logEntry));
        }


        #region [ Privates ]
        private Dictionary<string, int> m_debugSessions;
        private DateTime m_timeStarted;
        #endregion
    }



    /// <summary>
    /// Compound log store that can log into different sub log stores
    /// </summary>
    public class RoyalLogStoreCompound : RoyalLogStoreBase
    {
        #region [ Constructor ]
        /// <summary>
        /// Default Constructor
        /// </summary>
        public RoyalLogStoreCompound()
            : base()
        {
            // LogStores must exist before anything else reads them, because Entries and Add both
            // go through the list.
            LogStores = new RoyalLogStoreList();
            this.InitCompound();
        }
        #endregion

        #region [ Singleton ]
        /// <summary>
        /// Static Singleton property
        /// </summary>
        public static RoyalLogStoreCompound Instance
        {
            // Lazy creation without locking; concurrent first access from several threads can
            // create more than one instance.
            get
            {
                if (m_instance == null)
                {
                    m_instance = new RoyalLogStoreCompound();
                }

                return m_instance;
            }
        }
        #endregion


        #region [ Properties ]
        /// <summary>
        /// Get/Set the log stores
        /// </summary>
        public RoyalLogStoreList LogStores { get; private set; }
            

        /// <summary>
        /// Get/Set the order of log stores
        /// </summary>
        public List<Type> LogStorePreferOrder { get; set; }


        /// <summary>
        /// Get the currently preffered log store
        /// </summary>
        public RoyalLogStoreBase PrefferedLogStore
        {
            get
            {
                // Earlier types in LogStorePreferOrder win. Matching is by exact runtime type, so
                // a subclass of a listed type does not match; if nothing matches, the first
                // registered store is used.
                foreach (Type type in this.LogStorePreferOrder)
                {
                    foreach (RoyalLogStoreBase logStore in this.LogStores)
                    {
                        if (logStore.GetType() == type)
                        {
                            return logStore;
                        }
                    }
                }

                if (this.LogStores.Count > 0)
                {
                    return this.LogStores[0];
                }

                // No stores registered: Entries and SavedEntries then throw NullReferenceException
                // on access.
                return null;
            }
        }
        #endregion

        #region [ Overrides ]
        /// <summary>
        /// Retrieve the entries from the PrefferedLogStore
        /// </summary>
        public override List<RoyalLogEntry> Entries
        {
            get
            {
                return this.PrefferedLogStore.Entries;
            }
        }


        /// <summary>
        /// Retrieve the saved entries from the PrefferedLogStore
        /// </summary>
        public override List<RoyalLogEntry> SavedEntries
        {
            get
            {
                return this.PrefferedLogStore.SavedEntries;
            }
        }


        /// <summary>
        /// Add a log entry to all registered log stores
        /// </summary>
        /// <param name="logEntry">RoyalLogEntry to add to the stores</param>
        /// <returns>True if the logEntry was accepted by this log store.</returns>
        public override bool Add(RoyalLogEntry logEntry)
        {
            // The compound's own Enabled and LoggingLevel gate the entry first; each sub-store
            // then applies its own filter, so an entry is written only where both levels allow it.
            if (!base.Add(logEntry))
            {
                return false;
            }

            // The same entry instance goes to every sub-store, so a change one store makes to it
            // is visible to the stores after it.
            foreach (RoyalLogStoreBase logStore in this.LogStores)
            {
                logStore.Add(logEntry);
            }

            //Raise event
            this.RaiseLogEntryAdded(logEntry);

            return true;
        }


        /// <summary>
        /// Clear all registered log stores
        /// </summary>
        public override void Clear()
        {
            foreach (RoyalLogStoreBase logStore in this.LogStores)
            {
                logStore.Clear();
            }
        }


        /// <summary>
        /// Save all log stores
        /// </summary>
        /// <param name="saveInAnyCase">Specify whether to save the log even if the log is not configured to be saved.</param>
        public override void Save(bool saveInAnyCase)
        {
            foreach (RoyalLogStoreBase logStore in this.LogStores)
            {
                logStore.Save(saveInAnyCase);
            }
        }
        #endregion


        #region [ Privates ]
        private static RoyalLogStoreCompound m_instance;

        private void InitCompound()
        {
            // File store is preferred for reading Entries when it is registered.
            this.LogStorePreferOrder = new List<Type>(
                new Type[] { typeof(RoyalLogStoreFile) });
        }
        #endregion
    }


    /// <summary>
    /// Exception that is thrown when a log store type is registered more than once.
    /// </summary>
    public class RoyalLogStoreAlreadyInstalledException : Exception
    {
        /// <summary>
        /// Default constructor.
        /// </summary>
        public RoyalLogStoreAlreadyInstalledException() : base() { }


        /// <summary>
        /// Exception message
        /// </summary>
        public override string Message
        {
            get
            {
                return "A Log Store of the same type has already been installed";
            }
        }
    }


    /// <summary>
    /// List of log stores
    /// </summary>
    public class RoyalLogStoreList : List<RoyalLogStoreBase>
    {
        /// <summary>
        /// Default Constructor
        /// </summary>
        public RoyalLogStoreList() : base() { }


        /// <summary>
        /// Add range of log stores
        /// </summary>
        /// <param name="logStores"></param>
        public new void AddRange(IEnumerable<RoyalLogStoreBase> logStores)
        {
            // A null range is ignored; each item goes through the duplicate-type check below, so a
            // duplicate throws part-way, after the earlier items have already been added.
            if (logStores == null)
            {
                return;
            }

            foreach (RoyalLogStoreBase logStore in logStores)
            {
                this.Add(logStore);
            }
        }


        /// <summary>
        /// Add a log store
        /// </summary>
        /// <param name="logStore"></param>
        public new void Add(RoyalLogStoreBase logStore)
        {
            if (logStore == null)
            {
                return;
            }

            // At most one store per exact runtime type; a second instance of the same type is
            // rejected with an exception, not ignored.
            bool logStoreTypeAlreadyExists = false;
            foreach (RoyalLogStoreBase existingLogStore in this)
            {
                if (existingLogStore.GetType() == logStore.GetType())
                {
                    logStoreTypeAlreadyExists = true;
                    break;
                }
            }

            if (logStoreTypeAlreadyExists == false)
            {
                base.Add(logStore);
            }
            else
            {
                throw new RoyalLogStoreAlreadyInstalledException();
            }
        }


        /// <summary>
        /// Get a specified log store from this list
        /// </summary>
        /// <typeparam name="T">The Log Store type that should be returned</typeparam>
        /// <returns>An instance of the wanted log store or null if the log stores
        /// of specified type could not be found</returns>
        public T GetLogStore<T>()
        {
            foreach (RoyalLogStoreBase logStore in this)
            {
                if (logStore is T)
                {
                    // A plain cast, so a store of a class derived from T is returned as well.
                    return (T)(object)logStore;
                }
            }

            return default(T);
        }
    }

    /// <summary>
    /// Log store that write to the Windows Event Log
    /// </summary>
    public class RoyalLogStoreWindowsEventLog : RoyalLogStoreBase
    {
        #region [ Constructor ]
        /// <summary>
        /// Default Constructor
        /// </summary>
        public RoyalLogStoreWindowsEventLog()
        {
            // Event Log writing starts enabled and turns off permanently for this instance after
            // the first failed write.
            m_canLogToEventLog = true;
            m_eventSourceCreationTried = false;
            this.EventLogSourceName = "Royal TS V2 Application";
            this.EventLogName = "Royal TS";

            StringBuilder sb = new StringBuilder();
            sb.AppendLine("$Message$");
            sb.AppendLine(string.Empty);
            sb.AppendLine("Details:");
            sb.AppendLine("$Details$");
            sb.AppendLine(string.Empty);
            sb.AppendLine("More Information:");
            sb.AppendLine("Local User: $LocalUser$");
            sb.AppendLine("Local Host: $LocalHost$");
            sb.AppendLine("Remote User: $RemoteUser$");
            sb.AppendLine("URI: $RemoteURI$");
            sb.AppendLine("Action: $Action$");
            // Placeholders are replaced literally by ExpandEventLogMessage; any $Name$ without a
            // matching replacement stays in the output as typed.
            sb.AppendLine("Object ID:$ObjectID$");
            sb.AppendLine("Object Display Name: $ObjectDisplayName$");
            sb.AppendLine("Object Type: $ObjectType$");

            this.EventLogTemplate = sb.ToString();
        }
        #endregion


        #region [ Properties ]
        /// <summary>
        /// Get/Set the desired value of the EventLogSourceName that should be written to
        /// the Windows Event Log.
        /// </summary>
        public string EventLogSourceName { get; set; }


        /// <summary>
        /// Get/Set the desired name of the Event Log that should be written to.
        /// </summary>
        public string EventLogName { get; set; }


        /// <summary>
        /// Get/Set the Event Log message template.
        /// </summary>
        public string EventLogTemplate { get; set; }
        #endregion


        #region [ Overrides ]

        /// <summary>
        /// Override the Add method to write the entry to the Windows Event Log
        /// </summary>
        /// <param name="logEntry"></param>
        /// <returns>True if the entry can be added to the Windows Event Log, false otherwise</returns>
        public override bool Add(RoyalLogEntry logEntry)
        {
            if (!base.Add(logEntry))
            {
                return false;
            }

            this.WriteToEventLog(logEntry);
            
            //Raise event
            this.RaiseLogEntryAdded(logEntry);

            return true;
        }


        private void WriteToEventLog(RoyalLogEntry logEntry)
        {
            // Source creation is tried only once per instance, even when it fails; without admin
            // rights it throws, and writing then relies on the source already existing.
            if (m_eventSourceCreationTried == false)
            {
                m_eventSourceCreationTried = true;
                try
                {
                    System.Diagnostics.EventLog.CreateEventSource(new System.Diagnostics.EventSourceCreationData(this.EventLogSourceName, this.EventLogName));
                }
                catch (Exception)
                {
                    //Just do nothing as we cannot create the Event Source when not in admin mode.
                }
            }

            if (m_canLogToEventLog)
            {
                // Only Error and Warning map to their own event types; every other severity is
                // written as Information.
                System.Diagnostics.EventLogEntryType eventLogSeverity = System.Diagnostics.EventLogEntryType.Information;
                switch (logEntry.Severity)
                {
                    case RoyalLogEntry.Severities.Error:
                        {
                            eventLogSeverity = System.Diagnostics.EventLogEntryType.Error;
                            break;
                        }
                    case RoyalLogEntry.Severities.Warning:
                        {
                            eventLogSeverity = System.Diagnostics.EventLogEntryType.Warning;
                            break;
                        }
                }

                try
                {
                    // Event ID 100 is used for every entry.
                    System.Diagnostics.EventLog.WriteEntry(
                            this.EventLogSourceName,
                            this.ExpandEventLogMessage(logEntry),
                            eventLogSeverity,
                            100);
                }
                catch (Exception)
                {
                    // One failed write disables Event Log output for the rest of this instance's
                    // life.
                    m_canLogToEventLog = false;
                }
            }
        }
        #endregion


        #region [ Privates ]
        private bool m_canLogToEventLog;
        private bool m_eventSourceCreationTried;
        private string ExpandEventLogMessage(RoyalLogEntry logEntry)
        {
            // string.Format runs over the whole template, so literal braces in a custom template
            // make it throw FormatException; "{0}" becomes a new line.
            string message = string.Format(this.EventLogTemplate, Environment.NewLine);
            message = message.Replace("$Action$", logEntry.Action);
            message = message.Replace("$CustomField1$", logEntry.CustomField1);
            message = message.Replace("$CustomField10$", logEntry.CustomField10);
            message = message.Replace("$CustomField2$", logEntry.CustomField2);
            message = message.Replace("$CustomField3$", logEntry.CustomField3);
            message = message.Replace("$CustomField4$", logEntry.CustomField4);
            message = message.Replace("$CustomField5$", logEntry.CustomField5);
            message = message.Replace("$CustomField6$", logEntry.CustomField6);
            message = message.Replace("$CustomField7$", logEntry.CustomField7);
            message = message.Replace("$CustomField8$", logEntry.CustomField8);
            message = message.Replace("$CustomField9$", logEntry.CustomField9);
            message = message.Replace("$Details$", logEntry.Details);
            // Duration is inserted as whole seconds.
            message = message.Replace("$Duration$", logEntry.Duration.ToString());
            message = message.Replace("$EntryID$", logEntry.EntryID);
            message = message.Replace("$LocalHost$", logEntry.LocalHost);
            message = message.Replace("$LocalUser$", logEntry.LocalUser);
            message = message.Replace("$Message$", logEntry.Message);
            message = message.Replace("$Notes$", logEntry.UserComment);
            message = message.Replace("$ObjectDisplayName$", logEntry.ObjectDisplayName);
            message = message.Replace("$ObjectID$", logEntry.ObjectID);
            message = message.Replace("$ObjectType$", logEntry.ObjectType);
            message = message.Replace("$RemoteURI$", logEntry.RemoteURI);
            message = message.Replace("$PluginID$", logEntry.PluginID);
            message = message.Replace("$PluginName$", logEntry.PluginName);
            message = message.Replace("$PluginVersion$", logEntry.PluginVersion);
            message = message.Replace("$RemoteUser$", logEntry.RemoteUser);
            message = message.Replace("$Severity$", logEntry.Severity.ToString());
            // Only the timestamp uses a fixed format; other values appear exactly as stored.
            message = message.Replace("$TimeStamp$", logEntry.TimeStamp.ToString("yyyy-MM-dd HH:mm:ss"));

            return message;
        }
        #endregion
    }

}
