/*
 * Models an RDP connection entry as a subclass of RoyalConnection, with each setting kept in a
 * RoyalProperty object owned by this connection. The constructor hands the store to the base class
 * and then calls InitializeProperties. That method builds every property object with its default,
 * category, display label and sort number. Most public properties are thin wrappers that read and
 * write each object's Value, and because they dereference those fields they work only after
 * InitializeProperties has run. The type-name members override the base class so callers see this
 * entry as an RDP connection. DisplayRow is a separate flat row of text and date columns.
 */
using System;
using System.Security.Cryptography;

namespace TaltaBex
{
	/// <summary>
	/// Holds one RDP entry in a RoyalStore. Beyond RoyalConnection it adds its own type names and
	/// the full set of RDP settings, each carried by a property object so the default and display
	/// metadata stay next to the value.
	/// </summary>
	public class RoyalRDSConnection : RoyalConnection
	{
		#region Constructor
		/// <summary>
		/// The base constructor runs first with the store, then the property objects are created.
		/// Until InitializeProperties returns, every backing field is null and any wrapper property
		/// would throw NullReferenceException. So nothing that reads those wrappers may run before
		/// that call, including code reached from the base constructor.
		/// </summary>
		public RoyalRDSConnection(RoyalStore royalStore) : base(royalStore)
		{
            InitializeProperties();
		}
		#endregion
		
		#region RoyalBase

		/// <summary>
		/// The new modifier hides inherited members of the same name.
		/// RoyalRDSConnection.ObjectTypeName therefore gives this class's text, while code that
		/// names the base type statically still gets the base value. The overriding properties
		/// below are what return these constants through virtual dispatch.
		/// </summary>
		new public const string ObjectTypeName = "RoyalRDSConnection";
		new public const string ObjectTypeFullName = "RDP Connection";
		new public const string ObjectTypeShortName = "RDP";
		/// <summary>
		/// These return the constants above, so a reference typed as the base class still reports
		/// "RDP Connection" and "RDP" for this object.
		/// </summary>
		public override string ObjectTypeFull { get { return ObjectTypeFullName; } }
		public override string ObjectTypeShort { get { return ObjectTypeShortName; } }

		/// <summary>
		/// Gives the class-level type key "RoyalRDSConnection", the same text that
		/// ObjectTypeHirachy appends as its last segment.
		/// </summary>
		public override string ObjectType
		{
			get { return (ObjectTypeName); }
		}
		/// <summary>
		/// Builds a slash-separated path by appending this type's name to whatever the base class
		/// returns. If the base returned A, the result would be A/RoyalRDSConnection.
		/// </summary>
		public override string ObjectTypeHirachy
		{
			get { return (base.ObjectTypeHirachy + "/" + ObjectTypeName); }
		}

		/// <summary>
		/// Returns the same text as ObjectTypeFullName, but as a separate literal, so changing one
		/// of them leaves the other unchanged.
		/// </summary>
		protected override string ListInfoObjectType
		{
			get { return "RDP Connection"; }
		}
		#endregion

		#region Properties

		/// <summary>
		/// These are the backing objects for the settings. Each is assigned once in
		/// InitializeProperties and holds the value along with its default and display metadata,
		/// and the public wrappers below touch only their Value.
		/// </summary>
		private RoyalProperty<int> _RDPPort;
        private RoyalProperty<string> _PhysicalAddress;
        private RoyalProperty<int> _HyperVMode;
        private RoyalProperty<int> _HyperVPort;
        private RoyalProperty<string> _HyperVInstance;
        private RoyalProperty<int> _DesktopWidth;
        private RoyalProperty<int> _DesktopHeight;
        private RoyalProperty<int> _ColorDepth;
        private RoyalProperty<bool> _BitmapPersistence;
        private RoyalProperty<bool> _UseMultiMon;
        private RoyalProperty<bool> _RedirectClipboard;
        private RoyalProperty<bool> _RedirectDevices;
        private RoyalProperty<bool> _RedirectDirectX;
        private RoyalProperty<bool> _RedirectDrives;
		private RoyalProperty<bool> _RedirectPorts;
        private RoyalProperty<bool> _RedirectPOSDevices;
        private RoyalProperty<bool> _RedirectPrinters;
        private RoyalProperty<bool> _RedirectSmartCards;
        private RoyalProperty<string> _Drives;
        private RoyalProperty<bool> _AudioCaptureRedirectionMode;
        private RoyalProperty<int> _AudioRedirectionMode;
        private RoyalProperty<bool> _AllowBackgroundInput;
        private RoyalProperty<bool> _AllowDesktopComposition;
        private RoyalProperty<bool> _AllowFontSmoothing;
        private RoyalProperty<bool> _AllowFullWindowDrag;
        private RoyalProperty<bool> _AllowMenuAnimations;
        private RoyalProperty<bool> _AllowMouseCursorShadow;
        private RoyalProperty<bool> _AllowTextCursorBlinking;
        private RoyalProperty<bool> _AllowThemes;
        private RoyalProperty<bool> _AllowWallpaper;
        private RoyalProperty<int> _AuthenticationLevel;
        private RoyalProperty<bool> _ConnectToAdministerOrConsole;
        private RoyalProperty<bool> _EnableAutoReconnect;
        private RoyalProperty<bool> _GrabFocusOnConnect;
        private RoyalProperty<bool> _NetworkLevelAuthentication;
        private RoyalProperty<int> _MaxReconnectAttempts;
        private RoyalProperty<bool> _PublicMode;
        private RoyalProperty<bool> _SmartReconnect;
        private RoyalProperty<bool> _SmartSizing;
        private RoyalProperty<bool> _Compression;
        private RoyalProperty<string> _PlugInDlls;
        private RoyalProperty<bool> _AcceleratorPassthrough;
        private RoyalProperty<bool> _EnableWindowsKey;
        private RoyalProperty<string> _KeyboardLayoutStr;
        private RoyalProperty<string> _GatewayHostName;
        private RoyalProperty<int> _GatewayUsageMethod;
        private RoyalProperty<string> _GatewayUserName;
        /// <summary>
        /// The gateway password is the only setting kept in a RoyalPasswordProperty rather than a
        /// RoyalProperty&lt;string&gt;. Its wrapper still takes and returns a plain string through
        /// Value.
        /// </summary>
        private RoyalPasswordProperty _GatewayPassword;
        private RoyalProperty<int> _GatewayCredentialMode;
        private RoyalProperty<Guid> _GatewayCredentialID;
        private RoyalProperty<string> _GatewayCredentialName;
        private RoyalProperty<bool> _MaximizeShell;
        private RoyalProperty<string> _StartProgram;
        private RoyalProperty<string> _WorkDir;
        private RoyalProperty<bool> _DashboardAutoSessionInfo;
        private RoyalProperty<bool> _DashboardAutoHyperVInfo;

        /// <summary>
        /// These two are plain auto-properties with no backing property object.
        /// InitializeProperties does not create them, they start false, and unlike SmartSizing and
        /// SmartReconnect they have no default, category or label of their own.
        /// </summary>
        public bool TempSmartSizing {get;set;}
        public bool TempSmartReconnect {get;set;}

        /// <summary>
        /// Like each wrapper that follows, get returns the backing object's Value and set assigns
        /// it. Nothing here checks the range, so any int, including 0 or a negative number, is
        /// passed on unchanged.
        /// </summary>
        public int RDPPort
		{
            get
            {
                return _RDPPort.Value;
            }
            set
            {
                _RDPPort.Value = value;
            }
		}
        /// <summary>
        /// Kept as a free-form string whose default is empty; no address format is checked in this
        /// class.
        /// </summary>
        public string PhysicalAddress
        {
            get
            {
                return _PhysicalAddress.Value;
            }
            set
            {
                _PhysicalAddress.Value = value;
            }
        }
        /// <summary>
        /// A bare int with default 0 that is flagged hidden; this class gives its values no
        /// meaning.
        /// </summary>
        public int HyperVMode
        {
            get
            {
                return _HyperVMode.Value;
            }
            set
            {
                _HyperVMode.Value = value;
            }
        }
        /// <summary>
        /// Defaults to 2179, separate from RDPPort's 3389; setting one port never changes the
        /// other.
        /// </summary>
        public int HyperVPort
        {
            get
            {
                return _HyperVPort.Value;
            }
            set
            {
                _HyperVPort.Value = value;
            }
        }
        public string HyperVInstance
        {
            get
            {
                return _HyperVInstance.Value;
            }
            set
            {
                _HyperVInstance.Value = value;
            }
        }
        /// <summary>
        /// Width and height are independent ints that both default to 0; no pairing or aspect check
        /// ties them together.
        /// </summary>
        public int DesktopWidth
        {
            get
            {
                return _DesktopWidth.Value;
            }
            set
            {
                _DesktopWidth.Value = value;
            }
        }
        public int DesktopHeight
        {
            get
            {
                return _DesktopHeight.Value;
            }
            set
            {
                _DesktopHeight.Value = value;
            }
        }
        /// <summary>
        /// Defaults to 24, and the wrapper accepts any int without checking it against a list of
        /// depths.
        /// </summary>
        public int ColorDepth
        {
            get
            {
                return _ColorDepth.Value;
            }
            set
            {
                _ColorDepth.Value = value;
            }
        }
        /// <summary>
        /// Its label in the Advanced group is "Bitmap Caching" even though its name is
        /// BitmapPersistence, so search for both when tracing it.
        /// </summary>
        public bool BitmapPersistence
        {
            get
            {
                return _BitmapPersistence.Value;
            }
            set
            {
                _BitmapPersistence.Value = value;
            }
        }
        public bool UseMultiMon
        {
            get
            {
                return _UseMultiMon.Value;
            }
            set
            {
                _UseMultiMon.Value = value;
            }
        }
        /// <summary>
        /// The clipboard is the only Redirection setting whose default is true; the other six
        /// redirect flags start false.
        /// </summary>
        public bool RedirectClipboard
        {
            get
            {
                return _RedirectClipboard.Value;
            }
            set
            {
                _RedirectClipboard.Value = value;
            }
        }
        public bool RedirectDevices
        {
            get
            {
                return _RedirectDevices.Value;
            }
            set
            {
                _RedirectDevices.Value = value;
            }
        }
        /// <summary>
        /// Declared with the redirect flags but placed in the Performance category, where it takes
        /// the last sort number, 90.
        /// </summary>
        public bool RedirectDirectX
        {
            get
            {
                return _RedirectDirectX.Value;
            }
            set
            {
                _RedirectDirectX.Value = value;
            }
        }
        /// <summary>
        /// This flag and the Drives string are two independent properties; setting one leaves the
        /// other as it was.
        /// </summary>
        public bool RedirectDrives
        {
            get
            {
                return _RedirectDrives.Value;
            }
            set
            {
                _RedirectDrives.Value = value;
            }
        }
        public bool RedirectPorts
        {
            get
            {
                return _RedirectPorts.Value;
            }
            set
            {
                _RedirectPorts.Value = value;
            }
        }
        public bool RedirectPOSDevices
        {
            get
            {
                return _RedirectPOSDevices.Value;
            }
            set
            {
                _RedirectPOSDevices.Value = value;
            }
        }
        public bool RedirectPrinters
        {
            get
            {
                return _RedirectPrinters.Value;
            }
            set
            {
                _RedirectPrinters.Value = value;
            }
        }
        public bool RedirectSmartCards
        {
            get
            {
                return _RedirectSmartCards.Value;
            }
            set
            {
                _RedirectSmartCards.Value = value;
            }
        }
        /// <summary>
        /// A hidden string with an empty default and no label; no format for its content is
        /// enforced here.
        /// </summary>
        public string Drives
        {
            get
            {
                return _Drives.Value;
            }
            set
            {
                _Drives.Value = value;
            }
        }
        /// <summary>
        /// This is a bool despite "Mode" in its name, while AudioRedirectionMode is a hidden int;
        /// the two are stored independently.
        /// </summary>
        public bool AudioCaptureRedirectionMode
        {
            get
            {
                return _AudioCaptureRedirectionMode.Value;
            }
            set
            {
                _AudioCaptureRedirectionMode.Value = value;
            }
        }
        public int AudioRedirectionMode
        {
            get
            {
                return _AudioRedirectionMode.Value;
            }
            set
            {
                _AudioRedirectionMode.Value = value;
            }
        }
        public bool AllowBackgroundInput
        {
            get
            {
                return _AllowBackgroundInput.Value;
            }
            set
            {
                _AllowBackgroundInput.Value = value;
            }
        }
        public bool AllowDesktopComposition
        {
            get
            {
                return _AllowDesktopComposition.Value;
            }
            set
            {
                _AllowDesktopComposition.Value = value;
            }
        }
        public bool AllowFontSmoothing
        {
            get
            {
                return _AllowFontSmoothing.Value;
            }
            set
            {
                _AllowFontSmoothing.Value = value;
            }
        }
        public bool AllowFullWindowDrag
        {
            get
            {
                return _AllowFullWindowDrag.Value;
            }
            set
            {
                _AllowFullWindowDrag.Value = value;
            }
        }
        public bool AllowMenuAnimations
        {
            get
            {
                return _AllowMenuAnimations.Value;
            }
            set
            {
                _AllowMenuAnimations.Value = value;
            }
        }
        public bool AllowMouseCursorShadow
        {
            get
            {
                return _AllowMouseCursorShadow.Value;
            }
            set
            {
                _AllowMouseCursorShadow.Value = value;
            }
        }
        public bool AllowTextCursorBlinking
        {
            get
            {
                return _AllowTextCursorBlinking.Value;
            }
            set
            {
                _AllowTextCursorBlinking.Value = value;
            }
        }
        public bool AllowThemes
        {
            get
            {
                return _AllowThemes.Value;
            }
            set
            {
                _AllowThemes.Value = value;
            }
        }
        public bool AllowWallpaper
        {
            get
            {
                return _AllowWallpaper.Value;
            }
            set
            {
                _AllowWallpaper.Value = value;
            }
        }
        /// <summary>
        /// A hidden int with default 0 and no label; this class gives its values no meaning.
        /// </summary>
        public int AuthenticationLevel
        {
            get
            {
                return _AuthenticationLevel.Value;
            }
            set
            {
                _AuthenticationLevel.Value = value;
            }
        }
        public bool ConnectToAdministerOrConsole
        {
            get
            {
                return _ConnectToAdministerOrConsole.Value;
            }
            set
            {
                _ConnectToAdministerOrConsole.Value = value;
            }
        }
        public bool EnableAutoReconnect
        {
            get
            {
                return _EnableAutoReconnect.Value;
            }
            set
            {
                _EnableAutoReconnect.Value = value;
            }
        }
        public bool GrabFocusOnConnect
        {
            get
            {
                return _GrabFocusOnConnect.Value;
            }
            set
            {
                _GrabFocusOnConnect.Value = value;
            }
        }
        public bool NetworkLevelAuthentication
        {
            get
            {
                return _NetworkLevelAuthentication.Value;
            }
            set
            {
                _NetworkLevelAuthentication.Value = value;
            }
        }
        /// <summary>
        /// Defaults to 3 and is stored apart from EnableAutoReconnect, which defaults to false;
        /// this class does not link the two.
        /// </summary>
        public int MaxReconnectAttempts
        {
            get
            {
                return _MaxReconnectAttempts.Value;
            }
            set
            {
                _MaxReconnectAttempts.Value = value;
            }
        }
        public bool PublicMode
        {
            get
            {
                return _PublicMode.Value;
            }
            set
            {
                _PublicMode.Value = value;
            }
        }
        /// <summary>
        /// Separate from TempSmartReconnect, which is a plain bool; writing one does not update the
        /// other.
        /// </summary>
        public bool SmartReconnect
        {
            get
            {
                return _SmartReconnect.Value;
            }
            set
            {
                _SmartReconnect.Value = value;
            }
        }
        public bool SmartSizing
        {
            get
            {
                return _SmartSizing.Value;
            }
            set
            {
                _SmartSizing.Value = value;
            }
        }
        public bool Compression
        {
            get
            {
                return _Compression.Value;
            }
            set
            {
                _Compression.Value = value;
            }
        }
        /// <summary>
        /// All plug-in entries share this single string; no splitting or parsing happens in this
        /// class.
        /// </summary>
        public string PlugInDlls
        {
            get
            {
                return _PlugInDlls.Value;
            }
            set
            {
                _PlugInDlls.Value = value;
            }
        }
        public bool AcceleratorPassthrough
        {
            get
            {
                return _AcceleratorPassthrough.Value;
            }
            set
            {
                _AcceleratorPassthrough.Value = value;
            }
        }
        public bool EnableWindowsKey
		{
            get
            {
                return _EnableWindowsKey.Value;
            }
            set
            {
                _EnableWindowsKey.Value = value;
            }
		}		
        public string KeyboardLayoutStr
		{
            get
            {
                return _KeyboardLayoutStr.Value;
            }
            set
            {
                _KeyboardLayoutStr.Value = value;
            }
		}		
        public string GatewayHostName
        {
            get
            {
                return _GatewayHostName.Value;
            }
            set
            {
                _GatewayHostName.Value = value;
            }
        }
        public int GatewayUsageMethod
        {
            get
            {
                return _GatewayUsageMethod.Value;
            }
            set
            {
                _GatewayUsageMethod.Value = value;
            }
        }
        public string GatewayUserName
        {
            get
            {
                return _GatewayUserName.Value;
            }
            set
            {
                _GatewayUserName.Value = value;
            }
        }
        /// <summary>
        /// Passes the string straight to the password property's Value; how it is held is decided
        /// by RoyalPasswordProperty.
        /// </summary>
        public string GatewayPassword
        {
            get
            {
                return _GatewayPassword.Value;
            }
            set
            {
                _GatewayPassword.Value = value;
            }
        }
        /// <summary>
        /// Mode, ID and name for the gateway credential are stored side by side as hidden values.
        /// Nothing here keeps them consistent with each other or with GatewayUserName and
        /// GatewayPassword.
        /// </summary>
        public int GatewayCredentialMode
        {
            get
            {
                return _GatewayCredentialMode.Value;
            }
            set
            {
                _GatewayCredentialMode.Value = value;
            }
        }
        public Guid GatewayCredentialID
        {
            get
            {
                return _GatewayCredentialID.Value;
            }
            set
            {
                _GatewayCredentialID.Value = value;
            }
        }
        public string GatewayCredentialName
        {
            get
            {
                return _GatewayCredentialName.Value;
            }
            set
            {
                _GatewayCredentialName.Value = value;
            }
        }
        public bool MaximizeShell
        {
            get
            {
                return _MaximizeShell.Value;
            }
            set
            {
                _MaximizeShell.Value = value;
            }
        }
        public string StartProgram
        {
            get
            {
                return _StartProgram.Value;
            }
            set
            {
                _StartProgram.Value = value;
            }
        }
        public string WorkDir
        {
            get
            {
                return _WorkDir.Value;
            }
            set
            {
                _WorkDir.Value = value;
            }
        }
        /// <summary>
        /// Both dashboard flags are hidden and default to true, unlike most bool settings in this
        /// class.
        /// </summary>
        public bool DashboardAutoSessionInfo
        {
            get
            {
                return _DashboardAutoSessionInfo.Value;
            }
            set
            {
                _DashboardAutoSessionInfo.Value = value;
            }
        }
        public bool DashboardAutoHyperVInfo
        {
            get
            {
                return _DashboardAutoHyperVInfo.Value;
            }
            set
            {
                _DashboardAutoHyperVInfo.Value = value;
            }
        }
        #endregion

        #region InitializeProperties

        /// <summary>
        /// Creates one property object per setting, passing this connection and a name string
        /// identical to the wrapper's name, and sets its metadata in an object initializer. The
        /// inline comments mark the groups, and SortOrder numbers inside a category go up in steps
        /// of ten. Hidden properties mostly get no Category or label. This must run before any
        /// wrapper is used, and a new setting needs a field, a wrapper and a line here.
        /// </summary>
        private void InitializeProperties()
        {
            // Gets IsCommonField and SortOrder 110 but no Category. RDPPort is the only other
            // property here set with IsCommonField true.
            _PhysicalAddress = new RoyalProperty<string>(this, "PhysicalAddress", false) { DefaultValue = string.Empty, FriendlyName = "Physical (MAC) Address", SortOrder = 110, IsCommonField = true };
            //HyperV
            _HyperVMode = new RoyalProperty<int>(this, "HyperVMode", false) { DefaultValue = 0, IsHiddenProperty = true };
            // Both Hyper-V settings share the "Hyper-V" category at sort numbers 10 and 20, while
            // the hidden HyperVMode just above gets no category.
            _HyperVPort = new RoyalProperty<int>(this, "HyperVPort", false) { DefaultValue = 2179, Category = "Hyper-V", FriendlyName = "Hyper-V Port", SortOrder = 10 };
            _HyperVInstance = new RoyalProperty<string>(this, "HyperVInstance", false) { DefaultValue = string.Empty, Category = "Hyper-V", FriendlyName = "Instance ID", SortOrder = 20 };

            //Display Settings
            _DesktopWidth = new RoyalProperty<int>(this, "DesktopWidth", false) { DefaultValue = 0, Category = "Display Options", FriendlyName = "Desktop Width", SortOrder = 10 };
            // The display size defaults to 0 by 0, and the color depth to 24.
            _DesktopHeight = new RoyalProperty<int>(this, "DesktopHeight", false) { DefaultValue = 0, Category = "Display Options", FriendlyName = "Desktop Height", SortOrder = 20 };
            _ColorDepth = new RoyalProperty<int>(this, "ColorDepth", false) { DefaultValue = 24, Category = "Display Options", FriendlyName = "Color Depth", SortOrder = 30 };
            // Smart Reconnect and Smart Sizing are grouped under Display Options with sort numbers
            // 40 and 50, both starting false.
            _SmartReconnect = new RoyalProperty<bool>(this, "SmartReconnect", false) { DefaultValue = false, Category = "Display Options", FriendlyName = "Smart Reconnect", SortOrder = 40 };
            _SmartSizing = new RoyalProperty<bool>(this, "SmartSizing", false) { DefaultValue = false, Category = "Display Options", FriendlyName = "Smart Sizing", SortOrder = 50 };
            _UseMultiMon = new RoyalProperty<bool>(this, "UseMultiMon", false) { DefaultValue = false, Category = "Display Options", FriendlyName = "Use multiple monitors", SortOrder = 60 };

            //Local Resources
            _RedirectClipboard = new RoyalProperty<bool>(this, "RedirectClipboard", false) { DefaultValue = true, Category = "Redirection", FriendlyName = "Clipboard", SortOrder = 20 };
            // The sort numbers in this group do not follow source order. By number the sequence is
            // Printers 10, Clipboard 20, Smart Cards 30, Ports 40, Devices 50, POS Devices 60,
            // Drives 70.
            _RedirectDevices = new RoyalProperty<bool>(this, "RedirectDevices", false) { DefaultValue = false, Category = "Redirection", FriendlyName = "Devices", SortOrder = 50 };
            _RedirectDrives = new RoyalProperty<bool>(this, "RedirectDrives", false) { DefaultValue = false, Category = "Redirection", FriendlyName = "Drives", SortOrder = 70 };
            _RedirectPorts = new RoyalProperty<bool>(this, "RedirectPorts", false) { DefaultValue = false, Category = "Redirection", FriendlyName = "Ports", SortOrder = 40 };
            _RedirectPOSDevices = new RoyalProperty<bool>(this, "RedirectPOSDevices", false) { DefaultValue = false, Category = "Redirection", FriendlyName = "POS Devices", SortOrder = 60 };
            _RedirectPrinters = new RoyalProperty<bool>(this, "RedirectPrinters", false) { DefaultValue = false, Category = "Redirection", FriendlyName = "Printers", SortOrder = 10 };
            _RedirectSmartCards = new RoyalProperty<bool>(this, "RedirectSmartCards", false) { DefaultValue = false, Category = "Redirection", FriendlyName = "Smart Cards", SortOrder = 30 };
            // The drive list is hidden and has no category, so only the Drives flag above carries
            // a label.
            _Drives = new RoyalProperty<string>(this, "Drives", false) { DefaultValue = string.Empty, IsHiddenProperty = true };

            //Audio
            _AudioCaptureRedirectionMode = new RoyalProperty<bool>(this, "AudioCaptureRedirectionMode", false) { DefaultValue = false, Category = "Audio", FriendlyName = "Redirect Audio Capture" };
            // The audio-capture flag just above is given no SortOrder, so it keeps whatever
            // RoyalProperty starts with. This int is hidden with default 0.
            _AudioRedirectionMode = new RoyalProperty<int>(this, "AudioRedirectionMode", false) { DefaultValue = 0, IsHiddenProperty = true };

            //Performance
            _AllowDesktopComposition = new RoyalProperty<bool>(this, "AllowDesktopComposition", false) { DefaultValue = false, Category = "Performance", FriendlyName = "Desktop Composition (Aero)", SortOrder = 50 };
            // In the Performance group every flag defaults to true except Desktop Composition and
            // Direct X, which start false.
            _AllowFontSmoothing = new RoyalProperty<bool>(this, "AllowFontSmoothing", false) { DefaultValue = true, Category = "Performance", FriendlyName = "Font Smoothing", SortOrder = 40 };
            _AllowFullWindowDrag = new RoyalProperty<bool>(this, "AllowFullWindowDrag", false) { DefaultValue = true, Category = "Performance", FriendlyName = "Show window contents while dragging", SortOrder = 60 };
            _AllowMenuAnimations = new RoyalProperty<bool>(this, "AllowMenuAnimations", false) { DefaultValue = true, Category = "Performance", FriendlyName = "Menu Animations", SortOrder = 70 };
            _AllowMouseCursorShadow = new RoyalProperty<bool>(this, "AllowMouseCursorShadow", false) { DefaultValue = true, Category = "Performance", FriendlyName = "Mouse Cursor Shadow", SortOrder = 20 };
            _AllowTextCursorBlinking = new RoyalProperty<bool>(this, "AllowTextCursorBlinking", false) { DefaultValue = true, Category = "Performance", FriendlyName = "Text Cursor Blinking", SortOrder = 10 };
            _AllowThemes = new RoyalProperty<bool>(this, "AllowThemes", false) { DefaultValue = true, Category = "Performance", FriendlyName = "Visual Styles", SortOrder = 80 };
            _AllowWallpaper = new RoyalProperty<bool>(this, "AllowWallpaper", false) { DefaultValue = true, Category = "Performance", FriendlyName = "Desktop Background", SortOrder = 30 };
            // Direct X takes sort number 90 and so comes after the eight Allow settings, which use
            // 10 to 80.
            _RedirectDirectX = new RoyalProperty<bool>(this, "RedirectDirectX", false) { DefaultValue = false, Category = "Performance", FriendlyName = "Direct X", SortOrder = 90 };

            //Advanced
            _RDPPort = new RoyalProperty<int>(this, "RDPPort", false) { DefaultValue = 3389, Category = "Advanced", FriendlyName = "RDP Port", SortOrder = 10, IsCommonField = true };
            // The Advanced sort numbers run 10 to 50 and then 70 to 120. AuthenticationLevel is
            // hidden and gets no number, so 60 is not used.
            _ConnectToAdministerOrConsole = new RoyalProperty<bool>(this, "ConnectToAdministerOrConsole", false) { DefaultValue = false, Category = "Advanced", FriendlyName = "Connect to Console", SortOrder = 20 };
            _EnableAutoReconnect = new RoyalProperty<bool>(this, "EnableAutoReconnect", false) { DefaultValue = false, Category = "Advanced", FriendlyName = "Auto Reconnect", SortOrder = 30 };
            // The reconnect count defaults to 3 even though Auto Reconnect, two lines up, defaults
            // to false.
            _MaxReconnectAttempts = new RoyalProperty<int>(this, "MaxReconnectAttempts", false) { DefaultValue = 3, Category = "Advanced", FriendlyName = "Reconnect Attempts", SortOrder = 40 };
            _Compression = new RoyalProperty<bool>(this, "Compression", false) { DefaultValue = true, Category = "Advanced", FriendlyName = "Compression", SortOrder = 50 };
            // Hidden with default 0 and no Category, unlike its neighbours in the Advanced group.
            _AuthenticationLevel = new RoyalProperty<int>(this, "AuthenticationLevel", false) { DefaultValue = 0, IsHiddenProperty = true };
            _NetworkLevelAuthentication = new RoyalProperty<bool>(this, "NetworkLevelAuthentication", false) { DefaultValue = false, Category = "Advanced", FriendlyName = "Network Level Authentication (NLA)", SortOrder = 70 };
            _AllowBackgroundInput = new RoyalProperty<bool>(this, "AllowBackgroundInput", false) { DefaultValue = false, Category = "Advanced", FriendlyName = "Background Input", SortOrder = 80 };
            _GrabFocusOnConnect = new RoyalProperty<bool>(this, "GrabFocusOnConnect", false) { DefaultValue = false, Category = "Advanced", FriendlyName = "Grab Focus on Connect", SortOrder = 90 };
            _BitmapPersistence = new RoyalProperty<bool>(this, "BitmapPersistence", false) { DefaultValue = true, Category = "Advanced", FriendlyName = "Bitmap Caching", SortOrder = 100 };
            _PublicMode = new RoyalProperty<bool>(this, "PublicMode", false) { DefaultValue = false, Category = "Advanced", FriendlyName = "Public Mode", SortOrder = 110 };
            // Has a Category, label and sort number yet is also flagged hidden, and it is the only
            // property that sets IsCommonField to false explicitly.
            _PlugInDlls = new RoyalProperty<string>(this, "PlugInDlls", false) { DefaultValue = string.Empty, Category = "Advanced", FriendlyName = "Plug-In Dlls", SortOrder = 120, IsCommonField = false, IsHiddenProperty = true };

            //Keyboard
            _AcceleratorPassthrough = new RoyalProperty<bool>(this, "AcceleratorPassthrough", false) { DefaultValue = true, Category = "Keyboard", FriendlyName = "Accelerator Passthrough", SortOrder = 10 };
            // Accelerator Passthrough starts true and the Windows Key starts false; the layout
            // string defaults to empty.
            _EnableWindowsKey = new RoyalProperty<bool>(this, "EnableWindowsKey", false) { DefaultValue = false, Category = "Keyboard", FriendlyName = "Windows Key", SortOrder = 20 };
            _KeyboardLayoutStr = new RoyalProperty<string>(this, "KeyboardLayoutStr", false) { DefaultValue = string.Empty, Category = "Keyboard", FriendlyName = "Layout", SortOrder = 30 };

            //Gateway
            _GatewayHostName = new RoyalProperty<string>(this, "GatewayHostName", false) { DefaultValue = string.Empty, Category = "Gateway", FriendlyName = "Gateway Server", SortOrder = 20 };
            // Of the gateway settings, only the host name and user name get a label and sort
            // number; the usage method and every credential field stay hidden.
            _GatewayUsageMethod = new RoyalProperty<int>(this, "GatewayUsageMethod", false) { DefaultValue = 0, IsHiddenProperty = true };
            _GatewayUserName = new RoyalProperty<string>(this, "GatewayUserName", false) { DefaultValue = string.Empty, Category = "Gateway", FriendlyName = "Gateway User Name", SortOrder = 30 };
            // Built with only the owner and name, without the third argument every RoyalProperty
            // here receives, and hidden with an empty default.
            _GatewayPassword = new RoyalPasswordProperty(this, "GatewayPassword") { DefaultValue = string.Empty, IsHiddenProperty = true };
            _GatewayCredentialMode = new RoyalProperty<int>(this, "GatewayCredentialMode", false) { DefaultValue = 0, IsHiddenProperty = true };
            _GatewayCredentialID = new RoyalProperty<Guid>(this, "GatewayCredentialID", false) { DefaultValue = Guid.Empty, IsHiddenProperty = true };
            _GatewayCredentialName = new RoyalProperty<string>(this, "GatewayCredentialName", false) { DefaultValue = string.Empty, IsHiddenProperty = true };

            //StartProgram
            _StartProgram = new RoyalProperty<string>(this, "StartProgram", false) { DefaultValue = string.Empty, Category = "Program", FriendlyName = "Start Program", SortOrder = 10 };
            // The working directory sits in the "Program" category at 20, between Start Program at
            // 10 and Maximize Shell at 30.
            _WorkDir = new RoyalProperty<string>(this, "WorkDir", false) { DefaultValue = string.Empty, Category="Program", FriendlyName = "Working Directory", SortOrder = 20 };
            _MaximizeShell = new RoyalProperty<bool>(this, "MaximizeShell", false) { DefaultValue = false, Category = "Program", FriendlyName = "Maximize Shell", SortOrder = 30 };

            //Session Info
            _DashboardAutoSessionInfo = new RoyalProperty<bool>(this, "DashboardAutoSessionInfo", false) { DefaultValue = true, IsHiddenProperty = true };
            // Both dashboard flags are hidden and start true.
            _DashboardAutoHyperVInfo = new RoyalProperty<bool>(this, "DashboardAutoHyperVInfo", false) { DefaultValue = true, IsHiddenProperty = true };
        }
        #endregion
    }
    /// <summary>
    /// A flat row in which every column is a string except Created and Modified, which are
    /// DateTime. Flags such as Connected, IsDefault or AutomaticLogon are held as text and are not
    /// parsed here. No code in this class fills it from a connection.
    /// </summary>
    public class DisplayRow
    {
        public string Name { get; set; }
        public string URI { get; set; }
        public string Description { get; set; }
        public string ObjectType { get; set; }
        public string Connected { get; set; }
        public string ParentFolder { get; set; }
        public string Path { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public string UseCredentialFromParent { get; set; }
        public string AutomaticLogon { get; set; }
        public string UseConnectTaskFromParent { get; set; }
        public string ConnectTask { get; set; }
        public string UseDisconnectTaskFromParent { get; set; }
        public string DisconnectTask { get; set; }
        public string IsDefault { get; set; }
        public string IsTemplate { get; set; }
        public string HasCustomIcon { get; set; }
        public string Plugin { get; set; }
        /// <summary>
        /// Ten numbered custom columns, each an independent string.
        /// </summary>
        public string CustomField1 { get; set; }
        public string CustomField2 { get; set; }
        public string CustomField3 { get; set; }
        public string CustomField4 { get; set; }
        public string CustomField5 { get; set; }
        public string CustomField6 { get; set; }
        public string CustomField7 { get; set; }
        public string CustomField8 { get; set; }
        public string CustomField9 { get; set; }
        public string CustomField10 { get; set; }
        public string CreatedBy { get; set; }
        /// <summary>
        /// An unset date stays at default(DateTime), which is DateTime.MinValue.
        /// </summary>
        public DateTime Created { get; set; }
        public string ModifiedBy { get; set; }
        public DateTime Modified { get; set; }
        /// <summary>
        /// The row ID is a string, not a Guid, so any text is accepted.
        /// </summary>
        public string ID { get; set; }
    }
}
