/*
 * Adds to the application settings the values for writing logs to a database, plus three dashboard
 * switches. Each value lives in a RoyalProperty field. Each public property only forwards its get
 * and set to that field's Value, so any change tracking or storage comes from RoyalProperty, not
 * from here. Nothing in this part creates the fields, so they must be assigned before any property
 * is read or written.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace TaltaBex
{
    public partial class RoyalApplicationSetting : RoyalBase
    {
        /// <summary>
        /// Connection settings for the database log: whether it is used, the server, the database
        /// name, an authentication setting kept as an int, a username, a password and free-form
        /// advanced settings.
        /// </summary>
        private RoyalProperty<bool> _LoggingUseDatabaseLog;
        private RoyalProperty<string> _LoggingDBServer;
        private RoyalProperty<string> _LoggingDBName;
        private RoyalProperty<int> _LoggingDBAuthentication;
        private RoyalProperty<string> _LoggingDBUsername;
        private RoyalProperty<string> _LoggingDBPassword;
        private RoyalProperty<string> _LoggingDBAdvancedSettings;

        /// <summary>
        /// Dashboard switches; the two RDS flags and the web-page flag are independent booleans
        /// with no link between them here.
        /// </summary>
        private RoyalProperty<bool> _DashboardRDSAutoSessionInfo;
        private RoyalProperty<bool> _DashboardRDSAutoHyperVInfo;
        private RoyalProperty<bool> _DashboardWebShowPage;
       
        /// <summary>
        /// Reading or writing dereferences the backing field, so a null field throws
        /// NullReferenceException here and in every property below.
        /// </summary>
        public bool LoggingUseDatabaseLog
        {
            get
            {
                return _LoggingUseDatabaseLog.Value;
            }
            set
            {
                _LoggingUseDatabaseLog.Value = value;
            }
        }

        public string LoggingDBServer
        {
            get
            {
                return _LoggingDBServer.Value;
            }
            set
            {
                _LoggingDBServer.Value = value;
            }
        }

        public string LoggingDBName
        {
            get
            {
                return _LoggingDBName.Value;
            }
            set
            {
                _LoggingDBName.Value = value;
            }
        }

        /// <summary>
        /// The int passes through unchanged; no range check is made in this accessor, so any int
        /// value is accepted.
        /// </summary>
        public int LoggingDBAuthentication
        {
            get
            {
                return _LoggingDBAuthentication.Value;
            }
            set
            {
                _LoggingDBAuthentication.Value = value;
            }
        }

        public string LoggingDBUsername
        {
            get
            {
                return _LoggingDBUsername.Value;
            }
            set
            {
                _LoggingDBUsername.Value = value;
            }
        }

        /// <summary>
        /// The password text is handed to and read from the RoyalProperty exactly as given, with no
        /// transformation in this accessor.
        /// </summary>
        public string LoggingDBPassword
        {
            get
            {
                return _LoggingDBPassword.Value;
            }
            set
            {
                _LoggingDBPassword.Value = value;
            }
        }

        public string LoggingDBAdvancedSettings
        {
            get
            {
                return _LoggingDBAdvancedSettings.Value;
            }
            set
            {
                _LoggingDBAdvancedSettings.Value = value;
            }
        }
       
        public bool DashboardRDSAutoSessionInfo
        {
            get
            {
                return _DashboardRDSAutoSessionInfo.Value;
            }
            set
            {
                _DashboardRDSAutoSessionInfo.Value = value;
            }
        }
        
        public bool DashboardRDSAutoHyperVInfo
        {
            get
            {
                return _DashboardRDSAutoHyperVInfo.Value;
            }
            set
            {
                _DashboardRDSAutoHyperVInfo.Value = value;
            }
        }
       
        /// <summary>
        /// Like the others, setting this writes straight to the field's Value and reports nothing
        /// back to the caller.
        /// </summary>
        public bool DashboardWebShowPage
        {
            get
            {
                return _DashboardWebShowPage.Value;
            }
            set
            {
                _DashboardWebShowPage.Value = value;
            }
        }
    }
}
