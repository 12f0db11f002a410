using System;
using System.Diagnostics;

namespace TaltaBex
{
    /// <summary>
    /// This class represents a single log entry.
    /// </summary>
    public class RoyalLogEntry
    {
        /// <summary>
        /// Severity of a log entry
        /// </summary>
        public enum Severities : int
        {
            /// <summary>
            /// Lower values are more important. A store's LoggingLevel accepts every severity at or
            /// below it, so Verbose (5) admits everything and Activity (0) admits only Activity.
            /// Reordering these values changes what every store filters.
            /// </summary>
            Activity = 0,
            Information = 1,
            Warning = 2,
            Error = 3,
            Debug = 4,
            Verbose = 5
        }



        #region [ Action strings ]
        /// <summary>
        /// Application related action
        /// </summary>
        public const string ACTION_APPLICATION = "Application";

        /// <summary>
        /// Process-related action with unknown progress
        /// </summary>
        public const string ACTION_PROCESS = "Process";

        /// <summary>
        /// Connect to an object
        /// </summary>
        public const string ACTION_CONNECT = "Connect";

        /// <summary>
        /// Disconnect from an object
        /// </summary>
        public const string ACTION_DISCONNECT = "Disconnect";

        /// <summary>
        /// Dashboard related action
        /// </summary>
        public const string ACTION_DASHBOARD = "Dashboard";

        /// <summary>
        /// Overview tab related action
        /// </summary>
        public const string ACTION_OVERVIEW = "Overview";

        /// <summary>
        /// File related action
        /// </summary>
        public const string ACTION_FILE = "File";

        /// <summary>
        /// Edit object action
        /// </summary>
        public const string ACTION_EDIT = "Edit";

        /// <summary>
        /// Import action
        /// </summary>
        public const string ACTION_IMPORT = "Import";

        /// <summary>
        /// Export action
        /// </summary>
        public const string ACTION_EXPORT = "Export";

        /// <summary>
        /// Group Policy action
        /// </summary>
        public const string ACTION_GROUPPOLICY = "Group Policy";

        /// <summary>
        /// License action
        /// </summary>
        public const string ACTION_LICENSE = "License";

        /// <summary>
        /// Connections manager action
        /// </summary>
        public const string ACTION_CONNECTIONSMANAGER = "Connections Manager";

        /// <summary>
        /// Plugin manager action
        /// </summary>
        public const string ACTION_PLUGINMANAGER = "Plugin Manager";

        /// <summary>
        /// Plugin action
        /// </summary>
        public const string ACTION_PLUGIN = "Plugin";

        /// <summary>
        /// Tasks manager action
        /// </summary>
        public const string ACTION_TASKSMANAGER = "Tasks Manager";

        /// <summary>
        /// Task action
        /// </summary>
        public const string ACTION_TASK = "Task";

        /// <summary>
        /// Store action
        /// </summary>
        public const string ACTION_STORE = "Store";

        /// <summary>
        /// Language action
        /// </summary>
        public const string ACTION_LANGUAGE = "Language";

        /// <summary>
        /// Resource action
        /// </summary>
        public const string ACTION_RESOURCE = "Resource";

        /// <summary>
        /// Scripting action (plugins or resource)
        /// </summary>
        public const string ACTION_SCRIPTING = "Scripting";

        /// <summary>
        /// Event hub action
        /// </summary>
        public const string ACTION_EVENTHUB = "Event Hub";

        /// <summary>
        /// Memory action
        /// </summary>
        public const string ACTION_MEMORY = "Memory";

        /// <summary>
        /// Debugging action
        /// </summary>
        public const string ACTION_DEBUG = "##### DEBUG #####";
        #endregion


        /// <summary>
        /// Default Constructor
        /// </summary>
        public RoyalLogEntry()
        {
            // Every entry gets a fresh unique ID and the local time at construction, not the time
            // it is written.
            this.EntryID = Guid.NewGuid().ToString();
            this.TimeStamp = DateTime.Now;
            this.Severity = Severities.Information;

            this.LocalHost = string.Empty;
            this.LocalUser = string.Empty;
            this.RemoteURI = string.Empty;
            this.RemoteUser = string.Empty;

            // Every string field starts empty rather than null, so ExpandEventLogMessage's Replace
            // calls never receive a null from a fresh entry.
            this.Duration = 0;
            // An all-zero GUID string marks "no related object"; the RoyalBase overload of Add
            // overwrites it.
            this.ObjectID = Guid.Empty.ToString();
            this.ObjectDisplayName = string.Empty;
            this.ObjectType = string.Empty;

            this.CustomField2 = string.Empty;
            this.CustomField3 = string.Empty;
            this.CustomField4 = string.Empty;
            this.CustomField5 = string.Empty;
            this.CustomField6 = string.Empty;
            this.CustomField7 = string.Empty;
            this.CustomField8 = string.Empty;
            this.CustomField9 = string.Empty;
            this.CustomField1 = string.Empty;
            this.CustomField10 = string.Empty;
            // Default action; the simple Add overload also keeps it when its action argument is
            // blank.
            this.Action = ACTION_APPLICATION;
            this.Message = string.Empty;
            this.Details = string.Empty;

            this.PluginID = string.Empty;
            this.PluginName = string.Empty;
            this.PluginVersion = string.Empty;
            this.UserComment = string.Empty;

            this.DBLogWriteRetryCount = 0;
        }


        #region [ Properties ]
        /// <summary>
        /// Get/Set the Entry ID
        /// </summary>
        public string EntryID { get; set; }

        /// <summary>
        /// Get/Set the time stamp of the log entry
        /// </summary>
        public DateTime TimeStamp { get; set; }

        /// <summary>
        /// Get/Set the severity of the log entry
        /// </summary>
        public Severities Severity { get; set; }
        
        /// <summary>
        /// Local computer hostname
        /// </summary>
        public string LocalHost { get; set; }
        
        /// <summary>
        /// Local user identity
        /// </summary>
        public string LocalUser { get; set; }

        /// <summary>
        /// Other computer IP address, host name or file name (file:///)
        /// </summary>
        public string RemoteURI { get; set; }

        /// <summary>
        /// Remote user identity
        /// </summary>
        public string RemoteUser { get; set; }

        /// <summary>
        /// Duration in seconds
        /// </summary>
        public int Duration { get; set; }
        
        /// <summary>
        /// Related object ID, e.g. Enterprise, Folder, Connection ID
        /// </summary>
        public string ObjectID { get; set; }
        
        /// <summary>
        /// Related object display name or descriptor string
        /// </summary>
        public string ObjectDisplayName { get; set; }

        /// <summary>
        /// Related object Type e.g. Enterprise, RoyalEnterprise, Folder, Connection, VNC, ...
        /// </summary>
        public string ObjectType { get; set; }

        /// <summary>
        /// Custom field 1 (comma separated)
        /// </summary>
        public string CustomField1 { get; set; }

        /// <summary>
        /// Custom field 2 (comma separated)
        /// </summary>
        public string CustomField2 { get; set; }

        /// <summary>
        /// Custom field 3 (comma separated)
        /// </summary>
        public string CustomField3 { get; set; }

        /// <summary>
        /// Custom field 4 (comma separated)
        /// </summary>
        public string CustomField4 { get; set; }

        /// <summary>
        /// Custom field 5 (comma separated)
        /// </summary>
        public string CustomField5 { get; set; }

        /// <summary>
        /// Custom field 6 (comma separated)
        /// </summary>
        public string CustomField6 { get; set; }

        /// <summary>
        /// Custom field 7 (comma separated)
        /// </summary>
        public string CustomField7 { get; set; }

        /// <summary>
        /// Custom field 8 (comma separated)
        /// </summary>
        public string CustomField8 { get; set; }

        /// <summary>
        /// Custom field 9 (comma separated)
        /// </summary>
        public string CustomField9 { get; set; }

        /// <summary>
        /// Custom field 10 (comma separated)
        /// </summary>
        public string CustomField10 { get; set; }

        /// <summary>
        /// Action name (see ACTION_xxxx const members)
        /// </summary>
        public string Action { get; set; }
        
        /// <summary>
        /// Message for this entry
        /// </summary>
        public string Message { get; set; }

        /// <summary>
        /// Details for this entry
        /// </summary>
        public string Details { get; set; }

        /// <summary>
        /// Plugin ID from the plugin metadata
        /// </summary>
        public string PluginID { get; set; }

        /// <summary>
        /// Plugin Name from the plugin metadata
        /// </summary>
        public string PluginName { get; set; }

        /// <summary>
        /// Plugin Version from the plugin metadata
        /// </summary>
        public string PluginVersion { get; set; }
        
        /// <summary>
        /// Comment added by the user
        /// </summary>
        public string UserComment { get; set; }

        /// <summary>
        /// Internal use only
        /// </summary>
        public int DBLogWriteRetryCount { get; set; }
        #endregion


        #region [ Methods ]
        /// <summary>
        /// Clone method, returns a shallow copy of this log entry object
        /// </summary>
        /// <returns></returns>
        public object Clone()
        {
            // Shallow copy: all fields are strings or value types, so the copy shares no mutable
            // state with the original.
            return this.MemberwiseClone();
        }
        #endregion
    }
}
