/*
 * Defines a task that stores a command line, its arguments, a working directory and a credential
 * choice. RoyalTask's constructor runs first and creates its favourite-task settings. This class's
 * InitializeProperties then creates its own eight settings, grouped as Command and Credential,
 * with sort orders restarting at 10 in each group. The ListInfo overrides give the list a combined
 * command text, a fixed type label and a password indicator.
 */
using System;

namespace TaltaBex
{
    #region RoyalCommandTask
    public class RoyalCommandTask : RoyalTask
    {
        #region Variables

        public const string ObjectTypeName = "RoyalCommandTask";
        private RoyalProperty<string> _CommandLine;
        private RoyalProperty<string> _Arguments;
        private RoyalProperty<string> _WorkingDirectory;
        private RoyalProperty<int> _CredentialMode;
        private RoyalProperty<string> _CredentialUsername;
        /// <summary>
        /// The password uses RoyalPasswordProperty instead of RoyalProperty&lt;string&gt;, and
        /// ListInfoPassword reads that property's IsThereAValue.
        /// </summary>
        private RoyalPasswordProperty _CredentialPassword;
        private RoyalProperty<Guid> _CredentialId;
        private RoyalProperty<string> _CredentialName;
        #endregion

        #region Constructors

        /// <summary>
        /// The base constructor runs first, then InitializeProperties; the property fields stay
        /// null until that call returns.
        /// </summary>
        public RoyalCommandTask(RoyalStore royalStore)
            : base(royalStore)
        {
            InitializeProperties();

        }

        #endregion

        #region Public Methods

        #endregion
        #region Properties
        public override string ObjectType
        {
            get { return ObjectTypeName; }
        }

        public override string ObjectTypeHirachy
        {
            // Example: if RoyalConfigElement yields P, RoyalTask makes P/RoyalTask and this
            // property gives P/RoyalTask/RoyalCommandTask.
            get { return base.ObjectTypeHirachy + "/" + ObjectTypeName; }
        }
        protected override string ListInfoURIString
        {
            get
            {
                // Example: CommandLine ping with Arguments -n 1 gives "Command: ping Arguments: -n
                // 1". With both empty, the labels are still shown around empty values.
                return "Command: " + CommandLine + " Arguments: " + Arguments;
            }
        }

        protected override string ListInfoObjectType
        {
            get
            {
                // Replaces RoyalTask's label Task.
                return "Command Task";
            }
        }

        protected override string ListInfoPassword
        {
            // Answers from the password property itself; unlike RoyalConnection, there is no
            // parent-credential branch and no key lookup.
            get { return _CredentialPassword.IsThereAValue; }
        }

        
        public string CommandLine
        {
            get { return _CommandLine.Value; }
            set
            {
                _CommandLine.Value = value;
            }
        }

        public string Arguments
        {
            get { return _Arguments.Value; }
            set
            {
                _Arguments.Value = value;
            }
        }

        public string WorkingDirectory
        {
            get { return _WorkingDirectory.Value; }
            set
            {
                _WorkingDirectory.Value = value;
            }
        }

        /// <summary>
        /// 2 uses CredentialUsername and CredentialPassword, 3 the credential with CredentialId,
        /// 4 the credential named CredentialName, as CredentialMode on RoyalObject.
        /// </summary>
        public int CredentialMode
        {
            get { return _CredentialMode.Value; }
            set
            {
                _CredentialMode.Value = value;
            }
        }

        public string CredentialUsername
        {
            get { return _CredentialUsername.Value; }
            set
            {
                _CredentialUsername.Value = value;
            }
        }

        public string CredentialPassword
        {
            // Values are stored through RoyalPasswordProperty, so any handling on set or get
            // happens there; this accessor only passes the string through.
            get { return _CredentialPassword.Value; }
            set
            {
                _CredentialPassword.Value = value;
            }
        }

        public Guid CredentialId
        {
            get { return _CredentialId.Value; }
            set
            {
                _CredentialId.Value = value;
            }
        }

        public string CredentialName
        {
            get { return _CredentialName.Value; }
            set
            {
                _CredentialName.Value = value;
            }
        }
        #endregion
        #region Override Properties
        #endregion
        #region Private Methods
        /// <summary>
        /// Command holds the command line, arguments and working directory at sort orders 10, 20
        /// and 30. Credential holds mode, user name, password, ID and name at 10 through 50. Every
        /// string setting defaults to empty.
        /// </summary>
        private void InitializeProperties()
        {
            _CommandLine = new RoyalProperty<string>(this, "CommandLine", false);
            _CommandLine.DefaultValue = string.Empty;
            _CommandLine.Category = "Command";
            _CommandLine.FriendlyName = "Command Line";
            _CommandLine.SortOrder = 10;

            _Arguments = new RoyalProperty<string>(this, "Arguments", false);
            _Arguments.DefaultValue = string.Empty;
            _Arguments.Category = "Command";
            _Arguments.FriendlyName = "Arguments";
            _Arguments.SortOrder = 20;

            _WorkingDirectory = new RoyalProperty<string>(this, "WorkingDirectory", false);
            _WorkingDirectory.DefaultValue = string.Empty;
            _WorkingDirectory.Category = "Command";
            _WorkingDirectory.FriendlyName = "Working Directory";
            _WorkingDirectory.SortOrder = 30;

            _CredentialMode = new RoyalProperty<int>(this, "CredentialMode", false);
            // The default mode comes from CredentialModes.None, whose value is defined outside
            // this class.
            _CredentialMode.DefaultValue = CredentialModes.None;
            _CredentialMode.Category = "Credential";
            _CredentialMode.FriendlyName = "Credential Mode";
            _CredentialMode.SortOrder = 10;

            _CredentialUsername = new RoyalProperty<string>(this, "CredentialUsername", false);
            _CredentialUsername.DefaultValue = string.Empty;
            _CredentialUsername.Category = "Credential";
            _CredentialUsername.FriendlyName = "User Name";
            _CredentialUsername.SortOrder = 20;

            // Constructed with owner and key only, unlike the RoyalProperty<T> calls, which also
            // pass false.
            _CredentialPassword = new RoyalPasswordProperty(this, "CredentialPassword");
            _CredentialPassword.DefaultValue = string.Empty;
            _CredentialPassword.Category = "Credential";
            _CredentialPassword.FriendlyName = "Password";
            _CredentialPassword.SortOrder = 30;

            _CredentialId = new RoyalProperty<Guid>(this, "CredentialId", false);
            _CredentialId.DefaultValue = Guid.Empty;
            _CredentialId.Category = "Credential";
            _CredentialId.FriendlyName = "Credential ID";
            _CredentialId.SortOrder = 40;

            _CredentialName = new RoyalProperty<string>(this, "CredentialName", false);
            _CredentialName.DefaultValue = string.Empty;
            _CredentialName.Category = "Credential";
            _CredentialName.FriendlyName = "Credential Name";
            _CredentialName.SortOrder = 50;


        }
        #endregion
    }
    #endregion
}
