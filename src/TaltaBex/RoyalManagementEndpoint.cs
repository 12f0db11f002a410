/*
 * Models a management endpoint as a configuration element that stores eight settings in the
 * Management Endpoint category: a host, port, protocol, credential mode, username, password and a
 * linked credential's ID and name. Because it derives from RoyalConfigElement, it cannot connect,
 * hold children or be sorted, and it reports IsConnected as false. It refuses delete, duplicate
 * and rename when it is a default setting or a plugin override. The constructor runs
 * InitializeProperties to create the backing objects, and the public properties forward to their
 * Value. The ListInfo overrides give the base class the host, the username and a Yes/No password
 * flag.
 */
using System;
using System.Xml.Serialization;

namespace TaltaBex
{
    public class RoyalManagementEndpoint : RoyalConfigElement
    {
        #region Constants

        public const string ObjectTypeName = "RoyalManagementEndpoint";
        public const string ObjectTypeFullName = "Management Endpoint";
        public const string ObjectTypeShortName = "Management Endpoint";

        #endregion

        #region Private Members

        /// <summary>
        /// Each field backs the public property of the same name and is null until
        /// InitializeProperties runs.
        /// </summary>
        private RoyalProperty<String> _RoyalServerHost;
        private RoyalProperty<Int32> _RoyalServerPort;
        private RoyalProperty<Int32> _RoyalServerProtocol;
        private RoyalProperty<Int32> _RoyalServerCredentialMode;
        private RoyalProperty<String> _RoyalServerUsername;
        /// <summary>
        /// The only field held in a RoyalPasswordProperty instead of RoyalProperty&lt;String&gt;,
        /// yet RoyalServerPassword still exposes it as a plain String.
        /// </summary>
        private RoyalPasswordProperty _RoyalServerPassword;
        private RoyalProperty<Guid> _RoyalServerCredentialID;
        private RoyalProperty<String> _RoyalServerCredentialName;

        #endregion

        #region Public Constructors

        /// <summary>
        /// The base constructors run first, then the fields are created. Until then every accessor
        /// would dereference null.
        /// </summary>
        public RoyalManagementEndpoint(RoyalStore royalStore) : base(royalStore)
        {
            this.InitializeProperties();
        }

        #endregion

        #region Public Properties

        public override String ObjectTypeFull
        {
            get { return ObjectTypeFullName; }
        }

        public override String ObjectTypeShort
        {
            get { return ObjectTypeShortName; }
        }
        
        public override String ObjectType
        {
            get { return ObjectTypeName; }
        }
        
        public override String ObjectTypeHirachy
        {
            // The base is RoyalConfigElement, which appends "/RoyalConfigElement", so the result
            // ends in ".../RoyalConfigElement/RoyalManagementEndpoint".
            get { return base.ObjectTypeHirachy + "/RoyalManagementEndpoint"; }
        }

        protected override String ListInfoURIString
        {
            // Hands the host text to the base class as the list URI.
            get { return this.RoyalServerHost; }
        }

        protected override String ListInfoPassword
        {
            // Reports whether a password is present without returning it. It reads the raw
            // key-value store by the key "RoyalServerPassword", which matches the name given to
            // the password property in InitializeProperties.
            get 
            {
                // Testing for the key first means KeyValueStoreGet is only called for a key that
                // exists.
                if (this.KeyValueStoreContainsKey("RoyalServerPassword"))
                {
                    // For example, a stored value of "abc" has length 3 and gives "Yes", while a
                    // stored empty string gives "No", the same answer as a missing key.
                    if (this.KeyValueStoreGet("RoyalServerPassword").Length > 0)
                        return "Yes";
                    else
                        return "No";
                }
                else
                {
                    return "No";
                }
            }
        }

        protected override String ListInfoUserName
        {
            // Hands the configured username to the base class for list display.
            get { return this.RoyalServerUsername; }
        }
        
        public String RoyalServerHost
        {
            get { return this._RoyalServerHost.Value; }
            set { this._RoyalServerHost.Value = value; }
        }
        
        public Int32 RoyalServerPort
        {
            get { return this._RoyalServerPort.Value; }
            set { this._RoyalServerPort.Value = value; }
        }

        /// <summary>
        /// The protocol and credential mode are plain integers, and these setters check no range.
        /// Their defaults are 1 and 0.
        /// </summary>
        public Int32 RoyalServerProtocol
        {
            get { return this._RoyalServerProtocol.Value; }
            set { this._RoyalServerProtocol.Value = value; }
        }

        public Int32 RoyalServerCredentialMode
        {
            get { return this._RoyalServerCredentialMode.Value; }
            set { this._RoyalServerCredentialMode.Value = value; }
        }

        public String RoyalServerUsername
        {
            get { return this._RoyalServerUsername.Value; }
            set { this._RoyalServerUsername.Value = value; }
        }
        
        public String RoyalServerPassword
        {
            get { return this._RoyalServerPassword.Value; }
            set { this._RoyalServerPassword.Value = value; }
        }

        /// <summary>
        /// A Guid that defaults to Guid.Empty and sits next to a separate credential name string.
        /// The setter does not keep the two in step.
        /// </summary>
        public Guid RoyalServerCredentialID
        {
            get { return this._RoyalServerCredentialID.Value; }
            set { this._RoyalServerCredentialID.Value = value; }
        }

        public String RoyalServerCredentialName
        {
            get { return this._RoyalServerCredentialName.Value; }
            set { this._RoyalServerCredentialName.Value = value; }
        }
        
        #endregion

        #region Property Methods

        /// <summary>
        /// Creates all eight backing properties in one category, with sort orders that run from 20
        /// to 90 in steps of 10. It must run before any accessor is used.
        /// </summary>
        private void InitializeProperties()
        {
            _RoyalServerHost = new RoyalProperty<String>(this, "RoyalServerHost")
            {
                DefaultValue = String.Empty,
                Category = "Management Endpoint",
                FriendlyName = "Computer Name",
                SortOrder = 20
            };

            // Defaults to 54899. The setter accepts any Int32, with no port range check here.
            _RoyalServerPort = new RoyalProperty<Int32>(this, "RoyalServerPort")
            {
                DefaultValue = 54899,
                Category = "Management Endpoint",
                FriendlyName = "Port",
                SortOrder = 30
            };

            _RoyalServerProtocol = new RoyalProperty<Int32>(this, "RoyalServerProtocol")
            {
                DefaultValue = 1,
                Category = "Management Endpoint",
                FriendlyName = "Protocol",
                SortOrder = 40
            };

            _RoyalServerCredentialMode = new RoyalProperty<Int32>(this, "RoyalServerCredentialMode")
            {
                DefaultValue = 0,
                Category = "Management Endpoint",
                FriendlyName = "Credential Mode",
                SortOrder = 50
            };

            _RoyalServerUsername = new RoyalProperty<String>(this, "RoyalServerUsername")
            {
                DefaultValue = String.Empty,
                Category = "Management Endpoint",
                FriendlyName = "Username",
                SortOrder = 60
            };
            
            // Created the same way as the other settings, but as a RoyalPasswordProperty with an
            // empty default. ListInfoPassword later tests its stored length.
            _RoyalServerPassword = new RoyalPasswordProperty(this, "RoyalServerPassword")
            {
                DefaultValue = String.Empty,
                Category = "Management Endpoint",
                FriendlyName = "Password",
                SortOrder = 70
            };

            _RoyalServerCredentialID = new RoyalProperty<Guid>(this, "RoyalServerCredentialID")
            {
                DefaultValue = Guid.Empty,
                Category = "Management Endpoint",
                FriendlyName = "Credential ID",
                SortOrder = 80
            };

            _RoyalServerCredentialName = new RoyalProperty<String>(this, "RoyalServerCredentialName")
            {
                DefaultValue = String.Empty,
                Category = "Management Endpoint",
                FriendlyName = "Credential Name",
                SortOrder = 90
            };
        }

        #endregion
    }
}
