/*
 * Defines the connection entry kept in a RoyalStore, plus several thin subtypes. Each stored
 * setting is a RoyalProperty field, created with this object as owner and a key name in
 * InitializeProperties. The constructor runs InitializeProperties right after the base
 * constructor, and the public properties only read and write those fields' Value. Connect and
 * Disconnect raise a before-event through the store and stop if a handler cancels; otherwise they
 * flip IsConnected, stamp the time and raise an after-event. The Can* and ListInfo* overrides
 * decide which actions are offered and what text a list row shows, while the subtypes change only
 * their type names.
 */
using System;
using System.Resources;
using System.Security.Cryptography;



namespace TaltaBex
{
    #region RoyalConnection
    /// <summary>
    /// A connection is a leaf entry: the overrides below refuse children, sorting and adding
    /// connections, folders or config elements under it.
    /// </summary>
    public class RoyalConnection : RoyalObject
    {
        #region Variables
        /// <summary>
        /// Type key returned by ObjectType and appended to the inherited hierarchy path. Subtypes
        /// hide it with new, but code that names RoyalConnection.ObjectTypeName still gets this
        /// value.
        /// </summary>
        public const string ObjectTypeName = "RoyalConnection";
        /// <summary>
        /// These three are plain auto-properties, not RoyalProperty fields, so they are not created
        /// with a key name like the settings below and hold runtime state only.
        /// </summary>
        public bool IsConnecting { get; set; }
        public int TempDisplayMode { get; set; }
        public int TempScreenId { get; set; }

        /// <summary>
        /// Each backing field stays null until InitializeProperties runs. Every public property
        /// below dereferences its field, so the fields must be created in the constructor before
        /// any getter or setter is used.
        /// </summary>
        private RoyalProperty<string> _URI;
        private RoyalProperty<string> _KeySequence;
        private RoyalProperty<bool> _KeySequenceEnabled;
        private RoyalProperty<bool> _DashboardUseAppSettings;
        private RoyalProperty<int> _DisplayMode;
        private RoyalProperty<int> _ExternalTop;
        private RoyalProperty<int> _ExternalLeft;
        private RoyalProperty<int> _ExternalWidth;
        private RoyalProperty<int> _ExternalHeight;
        private RoyalProperty<int> _ExternalPositionMode;
        private RoyalProperty<int> _ExternalSizeMode;
        private RoyalProperty<int> _ExternalPreviousWindowState;
        private RoyalProperty<int> _ExternalScreen;
        private RoyalProperty<int> _ExternalScreenMode;
        private RoyalProperty<bool> _MinimizeMainWindow;
        private RoyalProperty<bool> _FixedSize;
        private RoyalProperty<bool> _IsConnectionTemplate;
        private RoyalProperty<string> _PlugInWin;
        private RoyalProperty<string> _PlugInOSX;

        #endregion
        #region Properties
        /// <summary>
        /// Reads and writes go straight to the RoyalProperty's Value. This class adds no checks, so
        /// defaults and change handling are decided inside RoyalProperty.
        /// </summary>
        public string URI
        {
            get { return _URI.Value; }
            set
            {
                _URI.Value = value;
            }
        }

        public string KeySequence
        {
            get { return _KeySequence.Value; }
            set
            {
                _KeySequence.Value = value;
            }
        }

        public Boolean KeySequenceEnabled
        {
            get { return _KeySequenceEnabled.Value; }
            set
            {
                _KeySequenceEnabled.Value = value;
            }
        }

        public Boolean DashboardUseAppSettings
        {
            get { return _DashboardUseAppSettings.Value; }
            set
            {
                _DashboardUseAppSettings.Value = value;
            }
        }

        public int DisplayMode
        {
            get { return _DisplayMode.Value; }
            set
            {
                _DisplayMode.Value = value;
            }
        }

        /// <summary>
        /// The screen coordinates and sizes are stored as plain ints with no range check here, so
        /// negative or zero values are kept as given.
        /// </summary>
        public int ExternalTop
        {
            get { return _ExternalTop.Value; }
            set
            {
                _ExternalTop.Value = value;
            }
        }

        public int ExternalLeft
        {
            get { return _ExternalLeft.Value; }
            set
            {
                _ExternalLeft.Value = value;
            }
        }

        public int ExternalWidth
        {
            get { return _ExternalWidth.Value; }
            set
            {
                _ExternalWidth.Value = value;
            }
        }

        public int ExternalHeight
        {
            get { return _ExternalHeight.Value; }
            set
            {
                _ExternalHeight.Value = value;
            }
        }

        public int ExternalPositionMode
        {
            get { return _ExternalPositionMode.Value; }
            set
            {
                _ExternalPositionMode.Value = value;
            }
        }

        public int ExternalSizeMode
        {
            get { return _ExternalSizeMode.Value; }
            set
            {
                _ExternalSizeMode.Value = value;
            }
        }

        public int ExternalPreviousWindowState
        {
            get { return _ExternalPreviousWindowState.Value; }
            set
            {
                _ExternalPreviousWindowState.Value = value;
            }
        }

        public int ExternalScreen
        {
            get { return _ExternalScreen.Value; }
            set
            {
                _ExternalScreen.Value = value;
            }
        }

        public int ExternalScreenMode
        {
            get { return _ExternalScreenMode.Value; }
            set
            {
                _ExternalScreenMode.Value = value;
            }
        }

        public bool MinimizeMainWindow
        {
            get { return _MinimizeMainWindow.Value; }
            set { _MinimizeMainWindow.Value = value; }
        }

        public bool FixedSize
        {
            get { return _FixedSize.Value; }
            set
            {
                _FixedSize.Value = value;
            }
        }

        /// <summary>
        /// Hidden stored flag that defaults to false; the Can* rules below read the inherited
        /// IsTemplate, not this property.
        /// </summary>
        public bool IsConnectionTemplate
        {
            get { return _IsConnectionTemplate.Value; }
            set
            {
                _IsConnectionTemplate.Value = value;
            }
        }

        public string PlugInWin
        {
            get { return _PlugInWin.Value; }
            set
            {
                _PlugInWin.Value = value;
            }
        }

        public string PlugInOSX
        {
            get { return _PlugInOSX.Value; }
            set
            {
                _PlugInOSX.Value = value;
            }
        }

        #endregion
        #region Initialize Properties
        /// <summary>
        /// Creates every setting with this object as owner, its key name and false as the third
        /// argument, then sets display metadata such as category, friendly name and sort order. The
        /// property accessors depend on this having run, which is why the constructor calls it.
        /// </summary>
        private void InitializeProperties()
        {
            //---Temp-------
            IsConnecting = false;
            TempDisplayMode = 0;
            //--------------

            _URI = new RoyalProperty<string>(this, "URI", false);
            _URI.DefaultValue = string.Empty;
            _URI.Category = "General";
            _URI.IsCommonField = true;
            _URI.SortOrder = 100;

            // KeySequence sorts at 110, after KeySequenceEnabled at 100. Only KeySequence sets the
            // Key Sequence category, so the toggle keeps whatever category RoyalProperty gives by
            // default.
            _KeySequence = new RoyalProperty<string>(this, "KeySequence", false);
            _KeySequence.DefaultValue = string.Empty;
            _KeySequence.Category = "Key Sequence";
            _KeySequence.IsCommonField = false;
            _KeySequence.SortOrder = 110;
            _KeySequence.FriendlyName = "Sequence";
            _KeySequence.IsHiddenProperty = false;

            _KeySequenceEnabled = new RoyalProperty<bool>(this, "KeySequenceEnabled", false);
            _KeySequenceEnabled.DefaultValue = false;
            _KeySequenceEnabled.IsHiddenProperty = false;
            _KeySequenceEnabled.IsCommonField = false;
            _KeySequenceEnabled.SortOrder = 100;
            _KeySequenceEnabled.FriendlyName = "Use Key Sequence";

            _DashboardUseAppSettings = new RoyalProperty<bool>(this, "DashboardUseAppSettings", false);
            // This is the only bool setting in the class that defaults to true;
            // KeySequenceEnabled, MinimizeMainWindow, FixedSize and IsConnectionTemplate all
            // default to false.
            _DashboardUseAppSettings.DefaultValue = true;
            _DashboardUseAppSettings.IsHiddenProperty = true;

            _DisplayMode = new RoyalProperty<int>(this, "DisplayMode", false);
            _DisplayMode.DefaultValue = 0;
            _DisplayMode.IsHiddenProperty = true;

            _ExternalTop = new RoyalProperty<int>(this, "ExternalTop", false);
            _ExternalTop.DefaultValue = 0;
            _ExternalTop.IsHiddenProperty = true;
            // SkipIsModifiedCheck is set on ExternalTop, Left, Width, Height, PreviousWindowState
            // and Screen, while ExternalPositionMode, SizeMode and ScreenMode leave it unset.
            _ExternalTop.SkipIsModifiedCheck = true;

            _ExternalLeft = new RoyalProperty<int>(this, "ExternalLeft", false);
            _ExternalLeft.DefaultValue = 0;
            _ExternalLeft.IsHiddenProperty = true;
            _ExternalLeft.SkipIsModifiedCheck = true;

            _ExternalWidth = new RoyalProperty<int>(this, "ExternalWidth", false);
            _ExternalWidth.DefaultValue = 0;
            _ExternalWidth.IsHiddenProperty = true;
            _ExternalWidth.SkipIsModifiedCheck = true;

            _ExternalHeight = new RoyalProperty<int>(this, "ExternalHeight", false);
            _ExternalHeight.DefaultValue = 0;
            _ExternalHeight.IsHiddenProperty = true;
            _ExternalHeight.SkipIsModifiedCheck = true;

            _ExternalPositionMode = new RoyalProperty<int>(this, "ExternalPositionMode", false);
            _ExternalPositionMode.DefaultValue = 0;
            _ExternalPositionMode.IsHiddenProperty = true;

            _ExternalSizeMode = new RoyalProperty<int>(this, "ExternalSizeMode", false);
            _ExternalSizeMode.DefaultValue = 0;
            _ExternalSizeMode.IsHiddenProperty = true;

            _ExternalPreviousWindowState = new RoyalProperty<int>(this, "ExternalPreviousWindowState", false);
            _ExternalPreviousWindowState.DefaultValue = 0;
            _ExternalPreviousWindowState.IsHiddenProperty = true;
            _ExternalPreviousWindowState.SkipIsModifiedCheck = true;

            _ExternalScreen = new RoyalProperty<int>(this, "ExternalScreen", false);
            _ExternalScreen.DefaultValue = 0;
            _ExternalScreen.IsHiddenProperty = true;
            _ExternalScreen.SkipIsModifiedCheck = true;

            _ExternalScreenMode = new RoyalProperty<int>(this, "ExternalScreenMode", false);
            _ExternalScreenMode.DefaultValue = 0;
            _ExternalScreenMode.IsHiddenProperty = true;

            _MinimizeMainWindow = new RoyalProperty<bool>(this, "MinimizeMainWindow", false);
            _MinimizeMainWindow.DefaultValue = false;
            _MinimizeMainWindow.IsHiddenProperty = true;

            _FixedSize = new RoyalProperty<bool>(this, "FixedSize", false);
            _FixedSize.DefaultValue = false;
            _FixedSize.IsHiddenProperty = true;

            _IsConnectionTemplate = new RoyalProperty<bool>(this, "IsConnectionTemplate", false);
            _IsConnectionTemplate.DefaultValue = false;
            _IsConnectionTemplate.IsHiddenProperty = true;

            // The two plug-in strings are hidden settings that default to empty and are not read
            // anywhere in this class.
            _PlugInWin = new RoyalProperty<string>(this, "PlugInWin", false);
            _PlugInWin.DefaultValue = string.Empty;
            _PlugInWin.IsHiddenProperty = true;

            _PlugInOSX = new RoyalProperty<string>(this, "PlugInOSX", false);
            _PlugInOSX.DefaultValue = string.Empty;
            _PlugInOSX.IsHiddenProperty = true;
        }
        #endregion
        #region Constructors
        /// <summary>
        /// The base constructor runs first, then InitializeProperties. Subclasses that call
        /// base(royalStore) therefore get all these settings created before their own constructor
        /// body runs.
        /// </summary>
        public RoyalConnection(RoyalStore royalStore)
            : base(royalStore)
        {
            InitializeProperties();
        }
        #endregion
        #region Public Methods
        public override string ObjectType
        {
            get { return ObjectTypeName; }
        }

        public override string ObjectTypeHirachy
        {
            // Appends this type's name to the parent's path: if the base yields P, the result is
            // P/RoyalConnection.
            get { return base.ObjectTypeHirachy + "/" + ObjectTypeName; }
        }

        /// <summary>
        /// Raises ObjectConnecting through the store and returns without touching state if a
        /// handler sets Cancel. Otherwise it marks the object connected, records StartTime in local
        /// time and raises ObjectConnected with the same event args. Calling it again while
        /// connected repeats both events and restamps StartTime.
        /// </summary>
        public void Connect()
        {
            RoyalEventArgs e = new RoyalEventArgs(this);
            // The event must come before the state change so that a handler can veto the connect
            // through e.Cancel.
            GetStore().RaiseObjectConnecting(e);
            if (e.Cancel)
                return;
            IsConnected = true;
            StartTime = System.DateTime.Now;
            GetStore().RaiseObjectConnected(e);
        }

        /// <summary>
        /// A cancelled ObjectDisconnecting leaves IsConnected and EndTime unchanged. Otherwise
        /// IsConnected is cleared, EndTime gets local time and ObjectDisconnected fires with the
        /// same args.
        /// </summary>
        public void Disconnect()
        {
            RoyalEventArgs e = new RoyalEventArgs(this);
            GetStore().RaiseObjectDisconnecting(e);
            if (e.Cancel)
                return;
            IsConnected = false;
            EndTime = System.DateTime.Now;
            GetStore().RaiseObjectDisconnected(e);
        }

        #endregion
        #region Override Properties
        public override Boolean CanAddConnection
        {
            get
            {
                return false;
            }
        }

        public override Boolean CanAddFolder
        {
            get
            {
                return false;
            }
        }
        public override Boolean CanAddConfigElement
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Only ad hoc connections lose advanced editing; templates keep it, unlike connect, delete
        /// and duplicate.
        /// </summary>
        public override Boolean CanAdvancedEdit
        {
            get
            {
                if (IsAdHoc) return false;
                else return true;
            }
        }

        /// <summary>
        /// Template entries cannot be connected, deleted or duplicated. The check reads the
        /// inherited IsTemplate.
        /// </summary>
        public override Boolean CanConnect
        {
            get
            {
                if (IsTemplate) return false; else return true;
            }
        }

        public override Boolean CanDelete
        {
            get
            {
                if (IsTemplate) return false;
                else return true;
            }
        }

        public override Boolean CanDuplicate
        {
            get
            {
                if (IsTemplate) return false;
                else return true;
            }
        }
        /// <summary>
        /// Editing is always offered, for templates and ad hoc entries alike.
        /// </summary>
        public override Boolean CanEdit
        {
            get { return true; }
        }

        public override Boolean CanHaveChildren
        {
            get { return false; }
        }

        /// <summary>
        /// Rename is refused for both ad hoc and template entries; every other connection can be
        /// renamed.
        /// </summary>
        public override Boolean CanRename
        {
            get
            {
                if (IsAdHoc) return false;
                if (IsTemplate) return false;
                return true;
            }
        }

        public override Boolean CanSort
        {
            get { return false; }
        }

        /// <summary>
        /// The list shows the literal text Yes or No rather than a bool value.
        /// </summary>
        protected override string ListInfoConnectedState
        {
            get
            {
                if (!IsConnected)
                {
                    return "No";
                }
                return "Yes";
            }
        }

        protected override string ListInfoURIString
        {
            get
            {
                return URI;
            }
        }

        /// <summary>
        /// Both task columns show names read from inherited members: the post-disconnect task name
        /// here and the pre-connect task name below.
        /// </summary>
        protected override string ListInfoDisconnectTask
        {
            get
            {
                return PostDisconnectTaskName;
            }
        }

        protected override string ListInfoConnectTask
        {
            get
            {
                return PreConnectTaskName;
            }
        }

        protected override string ListInfoAutomaticLogon
        {
            get
            {
                // The automatic logon column mirrors the inherited CredentialAutologon flag as Yes
                // or No.
                if (!CredentialAutologon)
                {
                    return "No";
                }
                return "Yes";
            }
        }

        /// <summary>
        /// Reports "Yes" only when a CredentialPassword key exists with a non-empty value; a
        /// missing key and an empty value both give "No".
        /// With CredentialFromParent the parent's password answers instead.
        /// </summary>
        protected override string ListInfoPassword
        {
            get
            {
                if (CredentialFormParent) return _CredentialPassword.IsThereAValue;
                if (KeyValueStore.ContainsKey("CredentialPassword"))
                {
                    if (KeyValueStore["CredentialPassword"].Length > 0) return "Yes";
                    return "No";
                }
                return "No";
            }
        }

        protected override string ListInfoUserName
        {
            get
            {
                // Shows the inherited EffectiveUsername, since this class keeps no username
                // setting of its own.
                return EffectiveUsername;
            }
        }

        #endregion

        #region Private Methods
        #endregion
    }
    #endregion

    /// <summary>
    /// These subtypes only change ObjectType; they do not override ObjectTypeHirachy, so they keep
    /// the inherited hierarchy string.
    /// SSH and VNC also give their own display type names.
    /// </summary>
    public class RoyalSSHConnection : RoyalConnection
    {
        public RoyalSSHConnection(RoyalStore royalStore) : base(royalStore) { }
        /// <summary>
        /// The new modifier hides RoyalConnection's constants only for code that names
        /// RoyalSSHConnection directly; the runtime type key comes from the ObjectType override
        /// below.
        /// </summary>
        new public const string ObjectTypeName = "RoyalSSHConnection";
        new public const string ObjectTypeFullName = "SSH Connection";
        new public const string ObjectTypeShortName = "SSH";
        /// <summary>
        /// The full and short display name overrides return this subtype's own constants.
        /// </summary>
        public override string ObjectTypeFull { get { return ObjectTypeFullName; } }
        public override string ObjectTypeShort { get { return ObjectTypeShortName; } }
        public override string ObjectType
        {
            get { return ObjectTypeName; }
        }
    }

    public class RoyalVNCConnection : RoyalConnection
    {
        public RoyalVNCConnection(RoyalStore royalStore) : base(royalStore) { }
        /// <summary>
        /// Same pattern as the SSH subtype, using the VNC names.
        /// </summary>
        new public const string ObjectTypeName = "RoyalVNCConnection";
        new public const string ObjectTypeFullName = "VNC Connection";
        new public const string ObjectTypeShortName = "VNC";
        public override string ObjectTypeFull { get { return ObjectTypeFullName; } }
        public override string ObjectTypeShort { get { return ObjectTypeShortName; } }
        public override string ObjectType
        {
            get { return ObjectTypeName; }
        }
    }

    public class RoyalSQLConnection : RoyalConnection
    {
        public RoyalSQLConnection(RoyalStore royalStore) : base(royalStore) { }
        /// <summary>
        /// The SQL subtype has no ObjectTypeName constant, so its type key is a string literal, and
        /// it inherits ObjectTypeFull and ObjectTypeShort unchanged.
        /// </summary>
        public override string ObjectType
        {
            get { return "RoyalSQLConnection"; }
        }
    }

    /// <summary>
    /// Derives from RoyalFolder, not RoyalConnection, so none of the connection settings or Can*
    /// rules above apply; only the type key changes.
    /// </summary>
    public class RoyalSmartFolder : RoyalFolder
    {
        public RoyalSmartFolder(RoyalStore royalStore) : base(royalStore) { }
        public override string ObjectType
        {
            get { return "RoyalSmartFolder"; }
        }
    }

    /// <summary>
    /// A folder subtype like RoyalSmartFolder that differs only in its type key.
    /// </summary>
    public class RoyalDynamicConnectionFolder : RoyalFolder
    {
        public RoyalDynamicConnectionFolder(RoyalStore royalStore) : base(royalStore) { }
        public override string ObjectType
        {
            get { return "RoyalDynamicConnectionFolder"; }
        }
    }

    /// <summary>
    /// A connection subtype with a literal type key; all settings and rules are inherited from
    /// RoyalConnection.
    /// </summary>
    public class RoyalDynamicConnection : RoyalConnection
    {
        public RoyalDynamicConnection(RoyalStore royalStore) : base(royalStore) { }
        public override string ObjectType
        {
            get { return "RoyalDynamicConnection"; }
        }
    }
}
