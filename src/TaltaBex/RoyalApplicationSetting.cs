/*
 * Defines the application-wide settings object as a RoyalBase subclass in which each setting lives
 * in its own wrapper field: a RoyalProperty, or a RoyalPasswordProperty for the proxy password.
 * Each setting property reads or writes that wrapper's Value. The constructor passes the store to
 * the base class and then calls InitializeProperties. That method creates each wrapper with this
 * object as owner and a name string, then sets metadata such as default value, category, display
 * name, sort order and a hidden flag. The wrapper fields are assigned only inside that method, so
 * the accessors depend on the constructor having run it. The overrides near the top report the
 * type names, extend the base hierarchy path and allow editing, while GetAllPasswordProperties
 * copies out the password properties the base class has registered.
 */
using CytaTro.Utils;
using System.Collections.Generic;

namespace TaltaBex
{
    public partial class RoyalApplicationSetting : RoyalBase
    {
        /// <summary>
        /// The internal type name, with no spaces. ObjectType returns it, and ObjectTypeHirachy
        /// appends it after a slash, so changing this text changes both the reported type and the
        /// hierarchy path.
        /// </summary>
        public const string ObjectTypeName = "RoyalApplicationSetting";
        /// <summary>
        /// Display form of the type name, returned by ObjectTypeFull. Unlike ObjectTypeName it
        /// contains a space. It holds the same text as ObjectTypeShortName, so the full and short
        /// forms read the same for this type.
        /// </summary>
        public const string ObjectTypeFullName = "Application Settings";
        /// <summary>
        /// Returned by ObjectTypeShort. Because this is a const, its value is compiled into every
        /// assembly that reads it. A change here therefore reaches other assemblies only after they
        /// are rebuilt.
        /// </summary>
        public const string ObjectTypeShortName = "Application Settings";

        #region Private Fields ...
        /// <summary>
        /// Twenty caption slots for custom fields, one wrapper per slot. InitializeProperties gives
        /// them sort orders 10 through 200 in steps of ten and, unlike most settings below, leaves
        /// IsHiddenProperty unset. The CommonFields default lists matching CustomField1 to
        /// CustomField20 entries, one for each slot.
        /// </summary>
        RoyalProperty<string> _CustomFieldName1;
        RoyalProperty<string> _CustomFieldName2;
        RoyalProperty<string> _CustomFieldName3;
        RoyalProperty<string> _CustomFieldName4;
        RoyalProperty<string> _CustomFieldName5;
        RoyalProperty<string> _CustomFieldName6;
        RoyalProperty<string> _CustomFieldName7;
        RoyalProperty<string> _CustomFieldName8;
        RoyalProperty<string> _CustomFieldName9;
        RoyalProperty<string> _CustomFieldName10;
        RoyalProperty<string> _CustomFieldName11;
        RoyalProperty<string> _CustomFieldName12;
        RoyalProperty<string> _CustomFieldName13;
        RoyalProperty<string> _CustomFieldName14;
        RoyalProperty<string> _CustomFieldName15;
        RoyalProperty<string> _CustomFieldName16;
        RoyalProperty<string> _CustomFieldName17;
        RoyalProperty<string> _CustomFieldName18;
        RoyalProperty<string> _CustomFieldName19;
        RoyalProperty<string> _CustomFieldName20;

        /// <summary>
        /// From here on, each field backs exactly one public property with the same name minus the
        /// underscore. The generic argument fixes the stored type, so the public property's type
        /// must match it; a mismatch would fail to compile because the accessors return and assign
        /// Value directly.
        /// </summary>
        RoyalProperty<int> _AutoBackupGen;
        RoyalProperty<string> _AutoBackupPath;
        RoyalProperty<bool> _AutoRemoveAdHocWhenDisconnected;
        RoyalProperty<int> _AutoStartDocumentMode;
        /// <summary>
        /// String-array settings like this one get a new empty array as their default in
        /// InitializeProperties rather than null. Each instance therefore starts with its own
        /// zero-length array.
        /// </summary>
        RoyalProperty<string[]> _AutoStartDocumentList;
        RoyalProperty<bool> _DoNotCreateDashboardOnStartup;
        RoyalProperty<bool> _CheckForUpdatesOnStartup;
        RoyalProperty<bool> _CheckForBetaUpdates;
        RoyalProperty<bool> _CheckForPlugInUpdates;
        RoyalProperty<bool> _ConfirmClose;
        RoyalProperty<bool> _DeepKeyboardHook;
        RoyalProperty<bool> _OverviewHidden;
        RoyalProperty<string> _SkinName;
        RoyalProperty<int> _ColorScheme;
        RoyalProperty<bool> _ProxyEnabled;
        RoyalProperty<string> _ProxyServer;
        RoyalProperty<int> _ProxyPort;
        RoyalProperty<string> _ProxyUsername;
        /// <summary>
        /// The only declared field typed as RoyalPasswordProperty rather than RoyalProperty. Its
        /// public accessor still exposes a plain string through Value. The list returned by
        /// GetAllPasswordProperties holds items of this wrapper type.
        /// </summary>
        RoyalPasswordProperty _ProxyPassword;
        RoyalProperty<bool> _ResetLayout;
        RoyalProperty<bool> _ResetQAT;
        RoyalProperty<bool> _ResetRibbon;
        RoyalProperty<bool> _ResetMRU;
        /// <summary>
        /// The five Reset flags sit in the Internal category and all default to false. They are
        /// plain stored booleans, and nothing in this class acts on them when they are set.
        /// </summary>
        RoyalProperty<bool> _ResetAll;
        RoyalProperty<string> _DetailsGridLayout;
        RoyalProperty<bool> _DetailsGridAutomaticallyBestFitAllColumns;
        RoyalProperty<bool> _DetailsGridIncludeItemsFromAllSubfolders;
        RoyalProperty<bool> _DetailsGridKeepFilterAfterSelectionHasChanged;
        /// <summary>
        /// The layout settings here, together with DetailsGridLayout and ToolbarLayout, are strings
        /// that default to empty.
        /// </summary>
        RoyalProperty<string> _DockLayout;
        RoyalProperty<string> _RibbonLayout;
        RoyalProperty<string[]> _MRUFiles;
        RoyalProperty<string[]> _MRUFolders;
        /// <summary>
        /// OverviewZoomLevel, TreeFontSize and GridFontSize are the only double-typed settings.
        /// Their defaults are 0.66, 9 and 9, with the integer literal 9 converted implicitly to
        /// 9.0.
        /// </summary>
        RoyalProperty<double> _OverviewZoomLevel;
        /// <summary>
        /// Window geometry. The defaults place the window at left 25, top 25 with a size of 999 by
        /// 743 on ScreenId 1, and WindowMaximized defaults to true alongside them.
        /// </summary>
        RoyalProperty<int> _PositionLeft;
        RoyalProperty<int> _PositionTop;
        RoyalProperty<string> _PropertiesGridExpandedCategoryList;
        RoyalProperty<int> _ScreenId;
        RoyalProperty<bool> _ShowRibbon;
        RoyalProperty<bool> _ShowToolbar;
        RoyalProperty<string> _ToolbarLayout;
        RoyalProperty<int> _WindowWidth;
        RoyalProperty<int> _WindowHeight;
        RoyalProperty<bool> _WindowMaximized;
        RoyalProperty<int> _PanelSlideInDelay;
        RoyalProperty<bool> _ShowConnectionTypeInTabTooltip;
        /// <summary>
        /// Defaults to a 22-entry list: Name, Description, then CustomField1 through CustomField20.
        /// That gives one entry for each of the twenty caption fields above.
        /// </summary>
        RoyalProperty<string[]> _CommonFields;
        RoyalProperty<string> _KeePassPath;
        RoyalProperty<string[]> _KeePassKeyFiles;
        RoyalProperty<bool> _DontShowDuplicateNameWarning;
        RoyalProperty<bool> _DontShowFolderActionWarning;
        RoyalProperty<bool> _DontShowPropertiesPaletteHint;
        RoyalProperty<bool> _DontShowTaskAssignmentHint;
        RoyalProperty<bool> _DontShowTaskContextHint;
        RoyalProperty<bool> _DontShowCredentialAssignmentHint;
        RoyalProperty<bool> _DontShowActivateForScreenshotWarning;
        RoyalProperty<bool> _DontShowActivateForTypingClipboardWarning;
        RoyalProperty<bool> _DontShowRDPConnectionFailMessage;
        RoyalProperty<bool> _DontShowTypingClipboardTextVeryLongWarning;
        RoyalProperty<bool> _DontShowMixedTypeBulkEditWarning;
        RoyalProperty<bool> _DontShowColorSettingInfo;
        RoyalProperty<bool> _DontShowMoveObjectWarning;
        RoyalProperty<bool> _DontShowEncryptionInfo;
        RoyalProperty<bool> _DontShowClearLogWarning;
        RoyalProperty<bool> _DontShowKeepassMessage;
        /// <summary>
        /// A plain int with default 0. This class gives the number no version format of its own, so
        /// whatever writes it and whatever compares against it must use the same encoding.
        /// </summary>
        RoyalProperty<int> _VersionToSkip;
        /// <summary>
        /// The five double-click modes are bare ints with defaults 2, 2, 3, 2 and 4 in declaration
        /// order. Nothing in this class maps the numbers to behaviors, so every reader must agree
        /// on the numbering.
        /// </summary>
        RoyalProperty<int> _MouseDoubleClickModeInactive;
        RoyalProperty<int> _MouseDoubleClickModeActive;
        RoyalProperty<int> _MouseDoubleClickModeCredentials;
        RoyalProperty<int> _MouseDoubleClickModeTasks;
        RoyalProperty<int> _MouseDoubleClickModeConnectionTabs;
        RoyalProperty<bool> _TrackTabSelectionInNavigation;
        RoyalProperty<bool> _TrackNavigationSelectionInTabBar;
        RoyalProperty<bool> _AutoFocus;
        RoyalProperty<bool> _ExternalWindowSelectDashboard;
        RoyalProperty<int> _ConnectAllInFolderBehavior;
        /// <summary>
        /// Port numbers are stored as plain ints. ProxyPort defaults to 8080 and PMListenerPort to
        /// 54890, both inside the 0 to 65535 range of TCP ports.
        /// </summary>
        RoyalProperty<int> _PMListenerPort;
        RoyalProperty<bool> _PMStartListenerOnLaunch;
        RoyalProperty<string[]> _PlugInAssignmentOSX;
        RoyalProperty<string[]> _PlugInAssignmentWin;
        RoyalProperty<string> _ScreenshotFolder;
        RoyalProperty<int> _ScreenshotMaxSize;
        RoyalProperty<bool> _IncludeUriInTreeSearch;
        RoyalProperty<bool> _IncludeDescriptionInTreeSearch;
        RoyalProperty<bool> _ShowNavigationTreeSearch;
        RoyalProperty<bool> _ShowCredentialTreeSearch;
        RoyalProperty<bool> _ShowTaskTreeSearch;
        /// <summary>
        /// Holds a RoyalStore.SortArgument with three pairs of sort criterion and direction. Its
        /// default, built in InitializeProperties, sorts by object type, then by name, with the
        /// third level set to None.
        /// </summary>
        RoyalProperty<RoyalStore.SortArgument> _SortDefaultCriteria;
        RoyalProperty<string> _ErrorReportingName;
        RoyalProperty<string> _ErrorReportingEmail;
        /// <summary>
        /// Several logging switches and levels are ints rather than bools and default to -1. That
        /// keeps the untouched default distinguishable from any zero or positive value written
        /// later, so readers must handle -1 as a separate case.
        /// </summary>
        RoyalProperty<int> _LoggingUseConsoleLogging;
        RoyalProperty<int> _LoggingUseTraceFileLogging;
        RoyalProperty<int> _LoggingLevelConsole;
        RoyalProperty<int> _LoggingLevelFile;
        RoyalProperty<int> _LoggingLevelTraceFile;
        RoyalProperty<int> _LoggingLevelWindowsEventLog;
        /// <summary>
        /// This switch is a bool defaulting to true, unlike the int-typed logging switches just
        /// above it.
        /// </summary>
        RoyalProperty<bool> _LoggingUseStandardLogging;

        /// <summary>
        /// Mode, threshold and unit are declared as a group. Their defaults are 0, 60 and 0, so the
        /// threshold is the only nonzero member.
        /// </summary>
        RoyalProperty<int> _LoggingSaveToFileMode;
        RoyalProperty<int> _LoggingSaveToFileThreshold;
        RoyalProperty<int> _LoggingSaveToFileUnit;

        /// <summary>
        /// A second mode, threshold and unit group with the same shape as the save-to-file group
        /// above. Here all three default to 0.
        /// </summary>
        RoyalProperty<int> _LoggingCreateNewFileMode;
        RoyalProperty<int> _LoggingCreateNewFileThreshold;
        RoyalProperty<int> _LoggingCreateNewFileUnit;

        RoyalProperty<string> _LoggingFilePath;
        RoyalProperty<string> _LoggingFileName;
        RoyalProperty<bool> _LoggingUseWindowsEventLog;
        /// <summary>
        /// Template text for event log entries. Its default mixes dollar-delimited tokens with the
        /// composite format item {0}; the details are described where InitializeProperties sets it.
        /// </summary>
        RoyalProperty<string> _LoggingEventLogTemplate;
        RoyalProperty<int> _LoggingLevel;
        RoyalProperty<string> _LoggingTraceFilePath;
        RoyalProperty<string> _LoggingTraceFileName;
        RoyalProperty<bool> _LoggingConsoleLoggingUseColors;
        RoyalProperty<bool> _LoggingTraceFileOverrideOnStart;

        /// <summary>
        /// An int defaulting to 1, not a bool, so its range allows more than two states, unlike the
        /// bool switches that follow.
        /// </summary>
        RoyalProperty<int> _AllowFormGlass;
        RoyalProperty<bool> _ActiveTabBold;
        RoyalProperty<bool> _AutoHideDocumentsList;
        RoyalProperty<bool> _ShowStatusBar;
        RoyalProperty<bool> _ShowTabBar;
        RoyalProperty<bool> _DontCloseTabOnRemoteDisconnect;
        RoyalProperty<bool> _MinimizeToSysTray;
        RoyalProperty<int> _TabScanInterval;
        RoyalProperty<bool> _ColorizeTab;
        RoyalProperty<bool> _ColorizeTree;
        RoyalProperty<bool> _ColorizeConnection;
        RoyalProperty<int> _ConnectionBorderPadding;

        RoyalProperty<bool> _ForceTreeLines;
        RoyalProperty<double> _TreeFontSize;
        RoyalProperty<double> _GridFontSize;
        RoyalProperty<bool> _ResizeWindowToSessionSize;
        RoyalProperty<bool> _ShowDescriptionInWindowTitle;
        RoyalProperty<bool> _ShowParentFolderNameInWindowTitle;
        RoyalProperty<int> _DocumentsListPosition;
        RoyalProperty<bool> _UseExtendedFullScreen;

        RoyalProperty<int> _CredentialPickerMode;
        /// <summary>
        /// Holds a language code string. It defaults to empty, and its FriendlyName is Language
        /// rather than the field name.
        /// </summary>
        RoyalProperty<string> _TwoLetterISOLanguageName;
        RoyalProperty<int> _ActiveSuperView;

        /// <summary>
        /// The ad hoc pair is the only one initialized with IsCommonField and SkipIsModifiedCheck
        /// set explicitly, in addition to SortOrder and IsHiddenProperty.
        /// </summary>
        RoyalProperty<bool> _AdHocIdentifierEnabled;
        RoyalProperty<string> _AdHocIdentifierString;

        #endregion Private Fields ...

        #region Constructors ...

        /// <summary>
        /// Takes a RoyalStore and passes it straight to the base constructor. This class keeps no
        /// store reference of its own.
        /// </summary>
        public RoyalApplicationSetting(RoyalStore royalStore)
            : base(royalStore)
        {
            // This runs only after base(royalStore) has finished. While the base constructor
            // executes, every wrapper field here is still unassigned, so any setting accessor
            // reached during that time would find its field unset.
            InitializeProperties();
        }
        #endregion Constructors  ...

        #region Properties ...
        /// <summary>
        /// Returns the ObjectTypeName constant rather than a computed value, so every instance
        /// reports the same type string.
        /// </summary>
        public override string ObjectType
        {
            get { return ObjectTypeName; }
        }

        /// <summary>
        /// ObjectTypeFull and ObjectTypeShort return the same text through two separate constants,
        /// so changing one does not affect the other.
        /// </summary>
        public override string ObjectTypeFull
        {
            get { return ObjectTypeFullName; }
        }

        public override string ObjectTypeShort
        {
            get { return ObjectTypeShortName; }
        }

        /// <summary>
        /// Overrides the base hierarchy string by adding one segment for this type instead of
        /// replacing it.
        /// </summary>
        public override string ObjectTypeHirachy
        {
            get
            {
                // The base path comes first, then a slash, then the type name. For example, a base
                // value of Base yields Base/RoyalApplicationSetting.
                return base.ObjectTypeHirachy + "/" + ObjectTypeName;
            }
        }

        /// <summary>
        /// Both edit flags are fixed at true for every instance; no setting value or store state
        /// changes them.
        /// </summary>
        public override bool CanAdvancedEdit
        {
            get { return true; }
        }

        public override bool CanEdit
        {
            get { return true; }
        }


        #endregion Properties ...

        #region Methods ...

        /// <summary>
        /// Returns a list filled from the values of the base class's RegisteredPasswordProperties.
        /// The caller can add to, remove from or sort this list without changing that registry. The
        /// list is empty when nothing is registered, and its order follows the enumeration order of
        /// Values.
        /// </summary>
        public List<RoyalPasswordProperty> GetAllPasswordProperties()
        {
            // A new List is built on every call, so two calls never return the same list object.
            List<RoyalPasswordProperty> list = new List<RoyalPasswordProperty>();
            // AddRange copies what is registered at the time of the call. Password properties
            // registered afterwards do not appear in a list returned earlier.
            list.AddRange(RegisteredPasswordProperties.Values);
            // The list is handed to the caller outright; this class keeps no reference to it.
            return list;
        }

        #endregion Methods ...

        #region Properties ...
        /// <summary>
        /// Each setting property is a thin pass-through: the getter returns the wrapper's Value and
        /// the setter assigns it. Any default handling, change tracking or validation therefore
        /// lives in the wrapper type, not here.
        /// </summary>
        public string CustomFieldName1 { get { return _CustomFieldName1.Value; } set { _CustomFieldName1.Value = value; } }
        public string CustomFieldName2 { get { return _CustomFieldName2.Value; } set { _CustomFieldName2.Value = value; } }
        public string CustomFieldName3 { get { return _CustomFieldName3.Value; } set { _CustomFieldName3.Value = value; } }
        public string CustomFieldName4 { get { return _CustomFieldName4.Value; } set { _CustomFieldName4.Value = value; } }
        public string CustomFieldName5 { get { return _CustomFieldName5.Value; } set { _CustomFieldName5.Value = value; } }
        public string CustomFieldName6 { get { return _CustomFieldName6.Value; } set { _CustomFieldName6.Value = value; } }
        public string CustomFieldName7 { get { return _CustomFieldName7.Value; } set { _CustomFieldName7.Value = value; } }
        public string CustomFieldName8 { get { return _CustomFieldName8.Value; } set { _CustomFieldName8.Value = value; } }
        public string CustomFieldName9 { get { return _CustomFieldName9.Value; } set { _CustomFieldName9.Value = value; } }
        public string CustomFieldName10 { get { return _CustomFieldName10.Value; } set { _CustomFieldName10.Value = value; } }
        public string CustomFieldName11 { get { return _CustomFieldName11.Value; } set { _CustomFieldName11.Value = value; } }
        public string CustomFieldName12 { get { return _CustomFieldName12.Value; } set { _CustomFieldName12.Value = value; } }
        public string CustomFieldName13 { get { return _CustomFieldName13.Value; } set { _CustomFieldName13.Value = value; } }
        public string CustomFieldName14 { get { return _CustomFieldName14.Value; } set { _CustomFieldName14.Value = value; } }
        public string CustomFieldName15 { get { return _CustomFieldName15.Value; } set { _CustomFieldName15.Value = value; } }
        public string CustomFieldName16 { get { return _CustomFieldName16.Value; } set { _CustomFieldName16.Value = value; } }
        public string CustomFieldName17 { get { return _CustomFieldName17.Value; } set { _CustomFieldName17.Value = value; } }
        public string CustomFieldName18 { get { return _CustomFieldName18.Value; } set { _CustomFieldName18.Value = value; } }
        public string CustomFieldName19 { get { return _CustomFieldName19.Value; } set { _CustomFieldName19.Value = value; } }
        public string CustomFieldName20 { get { return _CustomFieldName20.Value; } set { _CustomFieldName20.Value = value; } }

        /// <summary>
        /// AutoBackupGen defaults to 10, and AutoBackupPath defaults to the literal text %temp%.
        /// The path is stored unexpanded, so any consumer that needs a real folder must expand it,
        /// for example with Environment.ExpandEnvironmentVariables.
        /// </summary>
        public int AutoBackupGen { get { return _AutoBackupGen.Value; } set { _AutoBackupGen.Value = value; } }
        public string AutoBackupPath { get { return _AutoBackupPath.Value; } set { _AutoBackupPath.Value = value; } }
        public bool AutoRemoveAdHocWhenDisconnected { get { return _AutoRemoveAdHocWhenDisconnected.Value; } set { _AutoRemoveAdHocWhenDisconnected.Value = value; } }
        public int AutoStartDocumentMode { get { return _AutoStartDocumentMode.Value; } set { _AutoStartDocumentMode.Value = value; } }
        /// <summary>
        /// Editing elements of the array in place never calls this setter. To pass a new list
        /// through the wrapper's Value setter, assign a new array; the same applies to every
        /// string-array setting here.
        /// </summary>
        public string[] AutoStartDocumentList { get { return _AutoStartDocumentList.Value; } set { _AutoStartDocumentList.Value = value; } }
        public bool DoNotCreateDashboardOnStartup { get { return _DoNotCreateDashboardOnStartup.Value; } set { _DoNotCreateDashboardOnStartup.Value = value; } }
        public bool CheckForUpdatesOnStartup { get { return _CheckForUpdatesOnStartup.Value; } set { _CheckForUpdatesOnStartup.Value = value; } }
        public bool CheckForBetaUpdates { get { return _CheckForBetaUpdates.Value; } set { _CheckForBetaUpdates.Value = value; } }
        public bool CheckForPlugInUpdates { get { return _CheckForPlugInUpdates.Value; } set { _CheckForPlugInUpdates.Value = value; } }
        public bool ConfirmClose { get { return _ConfirmClose.Value; } set { _ConfirmClose.Value = value; } }
        public bool DeepKeyboardHook { get { return _DeepKeyboardHook.Value; } set { _DeepKeyboardHook.Value = value; } }
        public bool OverviewHidden { get { return _OverviewHidden.Value; } set { _OverviewHidden.Value = value; } }
        public string SkinName { get { return _SkinName.Value; } set { _SkinName.Value = value; } }
        public int ColorScheme { get { return _ColorScheme.Value; } set { _ColorScheme.Value = value; } }
        public bool ProxyEnabled { get { return _ProxyEnabled.Value; } set { _ProxyEnabled.Value = value; } }
        public string ProxyServer { get { return _ProxyServer.Value; } set { _ProxyServer.Value = value; } }
        public int ProxyPort { get { return _ProxyPort.Value; } set { _ProxyPort.Value = value; } }
        public string ProxyUsername { get { return _ProxyUsername.Value; } set { _ProxyUsername.Value = value; } }
        /// <summary>
        /// Exposes the RoyalPasswordProperty's Value as a plain string. Reads and writes go through
        /// that wrapper in the same way as the RoyalProperty-backed settings.
        /// </summary>
        public string ProxyPassword { get { return _ProxyPassword.Value; } set { _ProxyPassword.Value = value; } }
        public bool ResetLayout { get { return _ResetLayout.Value; } set { _ResetLayout.Value = value; } }
        public bool ResetQAT { get { return _ResetQAT.Value; } set { _ResetQAT.Value = value; } }
        public bool ResetRibbon { get { return _ResetRibbon.Value; } set { _ResetRibbon.Value = value; } }
        public bool ResetMRU { get { return _ResetMRU.Value; } set { _ResetMRU.Value = value; } }
        public bool ResetAll { get { return _ResetAll.Value; } set { _ResetAll.Value = value; } }
        public string DetailsGridLayout { get { return _DetailsGridLayout.Value; } set { _DetailsGridLayout.Value = value; } }
        public bool DetailsGridAutomaticallyBestFitAllColumns { get { return _DetailsGridAutomaticallyBestFitAllColumns.Value; } set { _DetailsGridAutomaticallyBestFitAllColumns.Value = value; } }
        public bool DetailsGridIncludeItemsFromAllSubfolders { get { return _DetailsGridIncludeItemsFromAllSubfolders.Value; } set { _DetailsGridIncludeItemsFromAllSubfolders.Value = value; } }
        public bool DetailsGridKeepFilterAfterSelectionHasChanged { get { return _DetailsGridKeepFilterAfterSelectionHasChanged.Value; } set { _DetailsGridKeepFilterAfterSelectionHasChanged.Value = value; } }
        public string DockLayout { get { return _DockLayout.Value; } set { _DockLayout.Value = value; } }
        public string RibbonLayout { get { return _RibbonLayout.Value; } set { _RibbonLayout.Value = value; } }
        public string[] MRUFiles { get { return _MRUFiles.Value; } set { _MRUFiles.Value = value; } }
        public string[] MRUFolders { get { return _MRUFolders.Value; } set { _MRUFolders.Value = value; } }
        public double OverviewZoomLevel { get { return _OverviewZoomLevel.Value; } set { _OverviewZoomLevel.Value = value; } }
        public int PositionLeft { get { return _PositionLeft.Value; } set { _PositionLeft.Value = value; } }
        public int PositionTop { get { return _PositionTop.Value; } set { _PositionTop.Value = value; } }
        public string PropertiesGridExpandedCategoryList { get { return _PropertiesGridExpandedCategoryList.Value; } set { _PropertiesGridExpandedCategoryList.Value = value; } }
        public int ScreenId { get { return _ScreenId.Value; } set { _ScreenId.Value = value; } }
        public bool ShowRibbon { get { return _ShowRibbon.Value; } set { _ShowRibbon.Value = value; } }
        public bool ShowToolbar { get { return _ShowToolbar.Value; } set { _ShowToolbar.Value = value; } }
        public string ToolbarLayout { get { return _ToolbarLayout.Value; } set { _ToolbarLayout.Value = value; } }
        public int WindowWidth { get { return _WindowWidth.Value; } set { _WindowWidth.Value = value; } }
        public int WindowHeight { get { return _WindowHeight.Value; } set { _WindowHeight.Value = value; } }
        public bool WindowMaximized { get { return _WindowMaximized.Value; } set { _WindowMaximized.Value = value; } }
        public int PanelSlideInDelay { get { return _PanelSlideInDelay.Value; } set { _PanelSlideInDelay.Value = value; } }
        public bool ShowConnectionTypeInTabTooltip { get { return _ShowConnectionTypeInTabTooltip.Value; } set { _ShowConnectionTypeInTabTooltip.Value = value; } }
        public string[] CommonFields { get { return _CommonFields.Value; } set { _CommonFields.Value = value; } }
        public string KeePassPath { get { return _KeePassPath.Value; } set { _KeePassPath.Value = value; } }
        public string[] KeePassKeyFiles { get { return _KeePassKeyFiles.Value; } set { _KeePassKeyFiles.Value = value; } }

        /// <summary>
        /// The DontShow flags are independent booleans. Setting one has no effect on any other
        /// setting in this class.
        /// </summary>
        public bool DontShowDuplicateNameWarning { get { return _DontShowDuplicateNameWarning.Value; } set { _DontShowDuplicateNameWarning.Value = value; } }
        public bool DontShowFolderActionWarning { get { return _DontShowFolderActionWarning.Value; } set { _DontShowFolderActionWarning.Value = value; } }
        public bool DontShowPropertiesPaletteHint { get { return _DontShowPropertiesPaletteHint.Value; } set { _DontShowPropertiesPaletteHint.Value = value; } }
        public bool DontShowTaskAssignmentHint { get { return _DontShowTaskAssignmentHint.Value; } set { _DontShowTaskAssignmentHint.Value = value; } }
        public bool DontShowTaskContextHint { get { return _DontShowTaskContextHint.Value; } set { _DontShowTaskContextHint.Value = value; } }
        public bool DontShowCredentialAssignmentHint { get { return _DontShowCredentialAssignmentHint.Value; } set { _DontShowCredentialAssignmentHint.Value = value; } }
        public bool DontShowActivateForScreenshotWarning { get { return _DontShowActivateForScreenshotWarning.Value; } set { _DontShowActivateForScreenshotWarning.Value = value; } }
        public bool DontShowActivateForTypingClipboardWarning { get { return _DontShowActivateForTypingClipboardWarning.Value; } set { _DontShowActivateForTypingClipboardWarning.Value = value; } }
        public bool DontShowRDPConnectionFailMessage { get { return _DontShowRDPConnectionFailMessage.Value; } set { _DontShowRDPConnectionFailMessage.Value = value; } }
        public bool DontShowTypingClipboardTextVeryLongWarning { get { return _DontShowTypingClipboardTextVeryLongWarning.Value; } set { _DontShowTypingClipboardTextVeryLongWarning.Value = value; } }
        public bool DontShowMixedTypeBulkEditWarning { get { return _DontShowMixedTypeBulkEditWarning.Value; } set { _DontShowMixedTypeBulkEditWarning.Value = value; } }
        public bool DontShowColorSettingInfo { get { return _DontShowColorSettingInfo.Value; } set { _DontShowColorSettingInfo.Value = value; } }
        public bool DontShowMoveObjectWarning { get { return _DontShowMoveObjectWarning.Value; } set { _DontShowMoveObjectWarning.Value = value; } }
        public bool DontShowEncryptionInfo { get { return _DontShowEncryptionInfo.Value; } set { _DontShowEncryptionInfo.Value = value; } }
        public bool DontShowClearLogWarning { get { return _DontShowClearLogWarning.Value; } set { _DontShowClearLogWarning.Value = value; } }
        public bool DontShowKeepassMessage { get { return _DontShowKeepassMessage.Value; } set { _DontShowKeepassMessage.Value = value; } }
        public int VersionToSkip { get { return _VersionToSkip.Value; } set { _VersionToSkip.Value = value; } }
        public int MouseDoubleClickModeInactive { get { return _MouseDoubleClickModeInactive.Value; } set { _MouseDoubleClickModeInactive.Value = value; } }
        public int MouseDoubleClickModeActive { get { return _MouseDoubleClickModeActive.Value; } set { _MouseDoubleClickModeActive.Value = value; } }
        public int MouseDoubleClickModeCredentials { get { return _MouseDoubleClickModeCredentials.Value; } set { _MouseDoubleClickModeCredentials.Value = value; } }
        public int MouseDoubleClickModeTasks { get { return _MouseDoubleClickModeTasks.Value; } set { _MouseDoubleClickModeTasks.Value = value; } }
        public int MouseDoubleClickModeConnectionTabs { get { return _MouseDoubleClickModeConnectionTabs.Value; } set { _MouseDoubleClickModeConnectionTabs.Value = value; } }
        public bool TrackTabSelectionInNavigation { get { return _TrackTabSelectionInNavigation.Value; } set { _TrackTabSelectionInNavigation.Value = value; } }
        public bool TrackNavigationSelectionInTabBar { get { return _TrackNavigationSelectionInTabBar.Value; } set { _TrackNavigationSelectionInTabBar.Value = value; } }
        public bool AutoFocus { get { return _AutoFocus.Value; } set { _AutoFocus.Value = value; } }

        public bool ExternalWindowSelectDashboard { get { return _ExternalWindowSelectDashboard.Value; } set { _ExternalWindowSelectDashboard.Value = value; } }

        public int ConnectAllInFolderBehavior { get { return _ConnectAllInFolderBehavior.Value; } set { _ConnectAllInFolderBehavior.Value = value; } }

        /// <summary>
        /// These two settings and the twenty custom field captions are the only ones initialized
        /// with IsHiddenProperty left unset and with a readable FriendlyName and a SortOrder.
        /// </summary>
        public int PMListenerPort { get { return _PMListenerPort.Value; } set { _PMListenerPort.Value = value; } }
        public bool PMStartListenerOnLaunch { get { return _PMStartListenerOnLaunch.Value; } set { _PMStartListenerOnLaunch.Value = value; } }
        public string[] PlugInAssignmentOSX { get { return _PlugInAssignmentOSX.Value; } set { _PlugInAssignmentOSX.Value = value; } }
        public string[] PlugInAssignmentWin { get { return _PlugInAssignmentWin.Value; } set { _PlugInAssignmentWin.Value = value; } }

        public string ScreenshotFolder { get { return _ScreenshotFolder.Value; } set { _ScreenshotFolder.Value = value; } }
        public int ScreenshotMaxSize { get { return _ScreenshotMaxSize.Value; } set { _ScreenshotMaxSize.Value = value; } }
        public bool IncludeUriInTreeSearch { get { return _IncludeUriInTreeSearch.Value; } set { _IncludeUriInTreeSearch.Value = value; } }
        public bool IncludeDescriptionInTreeSearch { get { return _IncludeDescriptionInTreeSearch.Value; } set { _IncludeDescriptionInTreeSearch.Value = value; } }
        public bool ShowNavigationTreeSearch { get { return _ShowNavigationTreeSearch.Value; } set { _ShowNavigationTreeSearch.Value = value; } }
        public bool ShowCredentialTreeSearch { get { return _ShowCredentialTreeSearch.Value; } set { _ShowCredentialTreeSearch.Value = value; } }
        public bool ShowTaskTreeSearch { get { return _ShowTaskTreeSearch.Value; } set { _ShowTaskTreeSearch.Value = value; } }
        /// <summary>
        /// Assigning a whole SortArgument replaces all three sort levels at once, because the
        /// setter stores the value given.
        /// </summary>
        public RoyalStore.SortArgument SortDefaultCriteria { get { return _SortDefaultCriteria.Value; } set { _SortDefaultCriteria.Value = value; } }
        public string ErrorReportingName { get { return _ErrorReportingName.Value; } set { _ErrorReportingName.Value = value; } }
        public string ErrorReportingEmail { get { return _ErrorReportingEmail.Value; } set { _ErrorReportingEmail.Value = value; } }
        /// <summary>
        /// LoggingUseConsoleLogging and LoggingUseTraceFileLogging are int switches, while
        /// LoggingUseStandardLogging and LoggingUseWindowsEventLog are bools. Callers must use the
        /// matching type, and the int switches default to -1 rather than 0.
        /// </summary>
        public int LoggingUseConsoleLogging { get { return _LoggingUseConsoleLogging.Value; } set { _LoggingUseConsoleLogging.Value = value; } }
        public int LoggingUseTraceFileLogging { get { return _LoggingUseTraceFileLogging.Value; } set { _LoggingUseTraceFileLogging.Value = value; } }
        public int LoggingLevelConsole { get { return _LoggingLevelConsole.Value; } set { _LoggingLevelConsole.Value = value; } }
        public int LoggingLevelFile { get { return _LoggingLevelFile.Value; } set { _LoggingLevelFile.Value = value; } }
        public int LoggingLevelTraceFile { get { return _LoggingLevelTraceFile.Value; } set { _LoggingLevelTraceFile.Value = value; } }
        public int LoggingLevelWindowsEventLog { get { return _LoggingLevelWindowsEventLog.Value; } set { _LoggingLevelWindowsEventLog.Value = value; } }
        public bool LoggingUseStandardLogging { get { return _LoggingUseStandardLogging.Value; } set { _LoggingUseStandardLogging.Value = value; } }
        public int LoggingSaveToFileMode { get { return _LoggingSaveToFileMode.Value; } set { _LoggingSaveToFileMode.Value = value; } }
        public int LoggingSaveToFileThreshold { get { return _LoggingSaveToFileThreshold.Value; } set { _LoggingSaveToFileThreshold.Value = value; } }
        public int LoggingSaveToFileUnit { get { return _LoggingSaveToFileUnit.Value; } set { _LoggingSaveToFileUnit.Value = value; } }
        public int LoggingCreateNewFileMode { get { return _LoggingCreateNewFileMode.Value; } set { _LoggingCreateNewFileMode.Value = value; } }
        public int LoggingCreateNewFileThreshold { get { return _LoggingCreateNewFileThreshold.Value; } set { _LoggingCreateNewFileThreshold.Value = value; } }
        public int LoggingCreateNewFileUnit { get { return _LoggingCreateNewFileUnit.Value; } set { _LoggingCreateNewFileUnit.Value = value; } }

        /// <summary>
        /// Path and file name are separate settings. Joining them, for example with Path.Combine,
        /// is up to the reader, and the path default is the unexpanded %temp% text.
        /// </summary>
        public string LoggingFilePath { get { return _LoggingFilePath.Value; } set { _LoggingFilePath.Value = value; } }
        public string LoggingFileName { get { return _LoggingFileName.Value; } set { _LoggingFileName.Value = value; } }
        public bool LoggingUseWindowsEventLog { get { return _LoggingUseWindowsEventLog.Value; } set { _LoggingUseWindowsEventLog.Value = value; } }
        public string LoggingEventLogTemplate { get { return _LoggingEventLogTemplate.Value; } set { _LoggingEventLogTemplate.Value = value; } }
        public int LoggingLevel { get { return _LoggingLevel.Value; } set { _LoggingLevel.Value = value; } }
        public string LoggingTraceFilePath { get { return _LoggingTraceFilePath.Value; } set { _LoggingTraceFilePath.Value = value; } }
        public string LoggingTraceFileName { get { return _LoggingTraceFileName.Value; } set { _LoggingTraceFileName.Value = value; } }
        public bool LoggingConsoleLoggingUseColors { get { return _LoggingConsoleLoggingUseColors.Value; } set { _LoggingConsoleLoggingUseColors.Value = value; } }
        public bool LoggingTraceFileOverrideOnStart { get { return _LoggingTraceFileOverrideOnStart.Value; } set { _LoggingTraceFileOverrideOnStart.Value = value; } }
        /// <summary>
        /// Takes an int even though the neighboring interface switches are bools.
        /// </summary>
        public int AllowFormGlass { get { return _AllowFormGlass.Value; } set { _AllowFormGlass.Value = value; } }
        public bool ActiveTabBold { get { return _ActiveTabBold.Value; } set { _ActiveTabBold.Value = value; } }
        public bool AutoHideDocumentsList { get { return _AutoHideDocumentsList.Value; } set { _AutoHideDocumentsList.Value = value; } }
        public bool ShowStatusBar { get { return _ShowStatusBar.Value; } set { _ShowStatusBar.Value = value; } }
        public bool ShowTabBar { get { return _ShowTabBar.Value; } set { _ShowTabBar.Value = value; } }
        public bool DontCloseTabOnRemoteDisconnect { get { return _DontCloseTabOnRemoteDisconnect.Value; } set { _DontCloseTabOnRemoteDisconnect.Value = value; } }
        public bool MinimizeToSysTray { get { return _MinimizeToSysTray.Value; } set { _MinimizeToSysTray.Value = value; } }
        public int TabScanInterval { get { return _TabScanInterval.Value; } set { _TabScanInterval.Value = value; } }
        public bool ColorizeTab { get { return _ColorizeTab.Value; } set { _ColorizeTab.Value = value; } }
        public bool ColorizeTree { get { return _ColorizeTree.Value; } set { _ColorizeTree.Value = value; } }
        public bool ColorizeConnection { get { return _ColorizeConnection.Value; } set { _ColorizeConnection.Value = value; } }
        public int ConnectionBorderPadding { get { return _ConnectionBorderPadding.Value; } set { _ConnectionBorderPadding.Value = value; } }

        public bool ForceTreeLines { get { return _ForceTreeLines.Value; } set { _ForceTreeLines.Value = value; } }
        /// <summary>
        /// The font sizes are doubles, so fractional sizes such as 8.5 can be stored.
        /// </summary>
        public double TreeFontSize { get { return _TreeFontSize.Value; } set { _TreeFontSize.Value = value; } }
        public double GridFontSize { get { return _GridFontSize.Value; } set { _GridFontSize.Value = value; } }
        public bool ResizeWindowToSessionSize { get { return _ResizeWindowToSessionSize.Value; } set { _ResizeWindowToSessionSize.Value = value; } }
        public bool ShowDescriptionInWindowTitle { get { return _ShowDescriptionInWindowTitle.Value; } set { _ShowDescriptionInWindowTitle.Value = value; } }
        public bool ShowParentFolderNameInWindowTitle { get { return _ShowParentFolderNameInWindowTitle.Value; } set { _ShowParentFolderNameInWindowTitle.Value = value; } }
        public int DocumentsListPosition { get { return _DocumentsListPosition.Value; } set { _DocumentsListPosition.Value = value; } }
        public bool UseExtendedFullScreen { get { return _UseExtendedFullScreen.Value; } set { _UseExtendedFullScreen.Value = value; } }

        public int CredentialPickerMode { get { return _CredentialPickerMode.Value; } set { _CredentialPickerMode.Value = value; } }

        public string TwoLetterISOLanguageName { get { return _TwoLetterISOLanguageName.Value; } set { _TwoLetterISOLanguageName.Value = value; } }

        public int ActiveSuperView { get { return _ActiveSuperView.Value; } set { _ActiveSuperView.Value = value; } }

        /// <summary>
        /// A flag paired with the identifier text stored just below it. Their defaults are true and
        /// " (Ad Hoc)", with a leading space.
        /// </summary>
        public bool AdHocIdentifierEnabled { get { return _AdHocIdentifierEnabled.Value; } set { _AdHocIdentifierEnabled.Value = value; } }
        public string AdHocIdentifierString { get { return _AdHocIdentifierString.Value; } set { _AdHocIdentifierString.Value = value; } }
        #endregion Properties ...

        #region Methods ...
        /// <summary>
        /// Creates each wrapper with this object as owner and a name string, then fills in its
        /// metadata through an object initializer. Most calls also pass a boolean argument of
        /// false. The constructor calls this method before anything else can use the accessors.
        /// Calling it a second time would replace each wrapper with a newly built one.
        /// </summary>
        private void InitializeProperties()
        {
            // Each caption gets the FriendlyName Custom Field Caption n and SortOrder n times 10,
            // so caption 1 sorts at 10 and caption 20 at 200. The gaps let a new entry slot
            // between two existing ones without renumbering. All captions default to empty
            // strings.
            _CustomFieldName1 = new RoyalProperty<string>(this, "CustomFieldName1", false) { DefaultValue = string.Empty, Category = "Custom Fields", FriendlyName = "Custom Field Caption 1", SortOrder = 10 };
            _CustomFieldName2 = new RoyalProperty<string>(this, "CustomFieldName2", false) { DefaultValue = string.Empty, Category = "Custom Fields", FriendlyName = "Custom Field Caption 2", SortOrder = 20 };
            _CustomFieldName3 = new RoyalProperty<string>(this, "CustomFieldName3", false) { DefaultValue = string.Empty, Category = "Custom Fields", FriendlyName = "Custom Field Caption 3", SortOrder = 30 };
            _CustomFieldName4 = new RoyalProperty<string>(this, "CustomFieldName4", false) { DefaultValue = string.Empty, Category = "Custom Fields", FriendlyName = "Custom Field Caption 4", SortOrder = 40 };
            _CustomFieldName5 = new RoyalProperty<string>(this, "CustomFieldName5", false) { DefaultValue = string.Empty, Category = "Custom Fields", FriendlyName = "Custom Field Caption 5", SortOrder = 50 };
            _CustomFieldName6 = new RoyalProperty<string>(this, "CustomFieldName6", false) { DefaultValue = string.Empty, Category = "Custom Fields", FriendlyName = "Custom Field Caption 6", SortOrder = 60 };
            _CustomFieldName7 = new RoyalProperty<string>(this, "CustomFieldName7", false) { DefaultValue = string.Empty, Category = "Custom Fields", FriendlyName = "Custom Field Caption 7", SortOrder = 70 };
            _CustomFieldName8 = new RoyalProperty<string>(this, "CustomFieldName8", false) { DefaultValue = string.Empty, Category = "Custom Fields", FriendlyName = "Custom Field Caption 8", SortOrder = 80 };
            _CustomFieldName9 = new RoyalProperty<string>(this, "CustomFieldName9", false) { DefaultValue = string.Empty, Category = "Custom Fields", FriendlyName = "Custom Field Caption 9", SortOrder = 90 };
            _CustomFieldName10 = new RoyalProperty<string>(this, "CustomFieldName10", false) { DefaultValue = string.Empty, Category = "Custom Fields", FriendlyName = "Custom Field Caption 10", SortOrder = 100 };
            _CustomFieldName11 = new RoyalProperty<string>(this, "CustomFieldName11", false) { DefaultValue = string.Empty, Category = "Custom Fields", FriendlyName = "Custom Field Caption 11", SortOrder = 110 };
            _CustomFieldName12 = new RoyalProperty<string>(this, "CustomFieldName12", false) { DefaultValue = string.Empty, Category = "Custom Fields", FriendlyName = "Custom Field Caption 12", SortOrder = 120 };
            _CustomFieldName13 = new RoyalProperty<string>(this, "CustomFieldName13", false) { DefaultValue = string.Empty, Category = "Custom Fields", FriendlyName = "Custom Field Caption 13", SortOrder = 130 };
            _CustomFieldName14 = new RoyalProperty<string>(this, "CustomFieldName14", false) { DefaultValue = string.Empty, Category = "Custom Fields", FriendlyName = "Custom Field Caption 14", SortOrder = 140 };
            _CustomFieldName15 = new RoyalProperty<string>(this, "CustomFieldName15", false) { DefaultValue = string.Empty, Category = "Custom Fields", FriendlyName = "Custom Field Caption 15", SortOrder = 150 };
            _CustomFieldName16 = new RoyalProperty<string>(this, "CustomFieldName16", false) { DefaultValue = string.Empty, Category = "Custom Fields", FriendlyName = "Custom Field Caption 16", SortOrder = 160 };
            _CustomFieldName17 = new RoyalProperty<string>(this, "CustomFieldName17", false) { DefaultValue = string.Empty, Category = "Custom Fields", FriendlyName = "Custom Field Caption 17", SortOrder = 170 };
            _CustomFieldName18 = new RoyalProperty<string>(this, "CustomFieldName18", false) { DefaultValue = string.Empty, Category = "Custom Fields", FriendlyName = "Custom Field Caption 18", SortOrder = 180 };
            _CustomFieldName19 = new RoyalProperty<string>(this, "CustomFieldName19", false) { DefaultValue = string.Empty, Category = "Custom Fields", FriendlyName = "Custom Field Caption 19", SortOrder = 190 };
            _CustomFieldName20 = new RoyalProperty<string>(this, "CustomFieldName20", false) { DefaultValue = string.Empty, Category = "Custom Fields", FriendlyName = "Custom Field Caption 20", SortOrder = 200 };

            // From here the entries are grouped by Category, and the categories appear in
            // alphabetical order: General, Internal, Messages, Mouse Options, Password Manager,
            // Plugins, Screenshot Options, Search Options, Sort Options, Troubleshooting, User
            // Interface. Each FriendlyName repeats the name string unless noted.
            _AutoBackupGen = new RoyalProperty<int>(this, "AutoBackupGen", false) { DefaultValue = 10, Category = "General", FriendlyName = "AutoBackupGen", IsHiddenProperty = true };
            // The default is the literal text %temp% in environment-variable notation. It is
            // stored as written, not expanded.
            _AutoBackupPath = new RoyalProperty<string>(this, "AutoBackupPath", false) { DefaultValue = "%temp%", Category = "General", FriendlyName = "AutoBackupPath", IsHiddenProperty = true };
            _AutoRemoveAdHocWhenDisconnected = new RoyalProperty<bool>(this, "AutoRemoveAdHocWhenDisconnected", false) { DefaultValue = true, Category = "General", FriendlyName = "AutoRemoveAdHocWhenDisconnected", IsHiddenProperty = true };
            // Default 3 is a plain int; this class does not define what each mode number means.
            _AutoStartDocumentMode = new RoyalProperty<int>(this, "AutoStartDocumentMode", false) { DefaultValue = 3, Category = "General", FriendlyName = "AutoStartDocumentMode", IsHiddenProperty = true };
            // The expression new string[] { } creates a separate empty array each time this method
            // runs, so two instances never share a default array object.
            _AutoStartDocumentList = new RoyalProperty<string[]>(this, "AutoStartDocumentList", false) { DefaultValue = new string[] { }, Category = "General", FriendlyName = "AutoStartDocumentList", IsHiddenProperty = true };
            _DoNotCreateDashboardOnStartup = new RoyalProperty<bool>(this, "DoNotCreateDashboardOnStartup", false) { DefaultValue = false, Category = "General", FriendlyName = "DoNotCreateDashboardOnStartup", IsHiddenProperty = true };
            _CheckForUpdatesOnStartup = new RoyalProperty<bool>(this, "CheckForUpdatesOnStartup", false) { DefaultValue = true, Category = "General", FriendlyName = "CheckForUpdatesOnStartup", IsHiddenProperty = true };
            _CheckForBetaUpdates = new RoyalProperty<bool>(this, "CheckForBetaUpdates", false) { DefaultValue = false, Category = "General", FriendlyName = "CheckForBetaUpdates", IsHiddenProperty = true };
            _CheckForPlugInUpdates = new RoyalProperty<bool>(this, "CheckForPlugInUpdates", false) { DefaultValue = true, Category = "General", FriendlyName = "CheckForPlugInUpdates", IsHiddenProperty = true };
            _ConfirmClose = new RoyalProperty<bool>(this, "ConfirmClose", false) { DefaultValue = true, Category = "General", FriendlyName = "ConfirmClose", IsHiddenProperty = true };
            _DeepKeyboardHook = new RoyalProperty<bool>(this, "DeepKeyboardHook", false) { DefaultValue = false, Category = "General", FriendlyName = "DeepKeyboardHook", IsHiddenProperty = true };
            _OverviewHidden = new RoyalProperty<bool>(this, "OverviewHidden", false) { DefaultValue = false, Category = "General", FriendlyName = "OverviewHidden", IsHiddenProperty = true };
            _SkinName = new RoyalProperty<string>(this, "SkinName", false) { DefaultValue = "Office 2010 Silver", Category = "General", FriendlyName = "SkinName", IsHiddenProperty = true };
            _ColorScheme = new RoyalProperty<int>(this, "ColorScheme", false) { DefaultValue = 1, Category = "General", FriendlyName = "ColorScheme", IsHiddenProperty = true };
            _ProxyEnabled = new RoyalProperty<bool>(this, "ProxyEnabled", false) { DefaultValue = false, Category = "General", FriendlyName = "ProxyEnabled", IsHiddenProperty = true };
            _ProxyServer = new RoyalProperty<string>(this, "ProxyServer", false) { DefaultValue = string.Empty, Category = "General", FriendlyName = "ProxyServer", IsHiddenProperty = true };
            // The proxy is disabled by default, with an empty server and user name, and the port
            // defaults to 8080.
            _ProxyPort = new RoyalProperty<int>(this, "ProxyPort", false) { DefaultValue = 8080, Category = "General", FriendlyName = "ProxyPort", IsHiddenProperty = true };
            _ProxyUsername = new RoyalProperty<string>(this, "ProxyUsername", false) { DefaultValue = string.Empty, Category = "General", FriendlyName = "ProxyUsername", IsHiddenProperty = true };
            // Built with the two-argument RoyalPasswordProperty constructor, which takes no
            // boolean flag, unlike the RoyalProperty calls around it. Its metadata is set the same
            // way, and its default is an empty string.
            _ProxyPassword = new RoyalPasswordProperty(this, "ProxyPassword") { DefaultValue = string.Empty, Category = "General", FriendlyName = "ProxyPassword", IsHiddenProperty = true };
            // Reset flags and layout strings go in the Internal category. The flags default to
            // false and the layout strings to empty.
            _ResetLayout = new RoyalProperty<bool>(this, "ResetLayout", false) { DefaultValue = false, Category = "Internal", FriendlyName = "ResetLayout", IsHiddenProperty = true };
            _ResetQAT = new RoyalProperty<bool>(this, "ResetQAT", false) { DefaultValue = false, Category = "Internal", FriendlyName = "ResetQAT", IsHiddenProperty = true };
            _ResetRibbon = new RoyalProperty<bool>(this, "ResetRibbon", false) { DefaultValue = false, Category = "Internal", FriendlyName = "ResetRibbon", IsHiddenProperty = true };
            _ResetMRU = new RoyalProperty<bool>(this, "ResetMRU", false) { DefaultValue = false, Category = "Internal", FriendlyName = "ResetMRU", IsHiddenProperty = true };
            _ResetAll = new RoyalProperty<bool>(this, "ResetAll", false) { DefaultValue = false, Category = "Internal", FriendlyName = "ResetAll", IsHiddenProperty = true };
            _DetailsGridLayout = new RoyalProperty<string>(this, "DetailsGridLayout", false) { DefaultValue = string.Empty, Category = "Internal", FriendlyName = "DetailsGridLayout", IsHiddenProperty = true };
            _DetailsGridAutomaticallyBestFitAllColumns = new RoyalProperty<bool>(this, "DetailsGridAutomaticallyBestFitAllColumns", false) { DefaultValue = false, Category = "Internal", FriendlyName = "DetailsGridAutomaticallyBestFitAllColumns", IsHiddenProperty = true };
            _DetailsGridIncludeItemsFromAllSubfolders = new RoyalProperty<bool>(this, "DetailsGridIncludeItemsFromAllSubfolders", false) { DefaultValue = false, Category = "Internal", FriendlyName = "DetailsGridIncludeItemsFromAllSubfolders", IsHiddenProperty = true };
            _DetailsGridKeepFilterAfterSelectionHasChanged = new RoyalProperty<bool>(this, "DetailsGridKeepFilterAfterSelectionHasChanged", false) { DefaultValue = false, Category = "Internal", FriendlyName = "DetailsGridKeepFilterAfterSelectionHasChanged", IsHiddenProperty = true };
            _DockLayout = new RoyalProperty<string>(this, "DockLayout", false) { DefaultValue = string.Empty, Category = "Internal", FriendlyName = "DockLayout", IsHiddenProperty = true };
            _RibbonLayout = new RoyalProperty<string>(this, "RibbonLayout", false) { DefaultValue = string.Empty, Category = "Internal", FriendlyName = "RibbonLayout", IsHiddenProperty = true };
            _MRUFiles = new RoyalProperty<string[]>(this, "MRUFiles", false) { DefaultValue = new string[] { }, Category = "Internal", FriendlyName = "MRUFiles", IsHiddenProperty = true };
            _MRUFolders = new RoyalProperty<string[]>(this, "MRUFolders", false) { DefaultValue = new string[] { }, Category = "Internal", FriendlyName = "MRUFolders", IsHiddenProperty = true };
            // Stored as a double so that a non-integer factor such as this 0.66 default keeps its
            // fraction.
            _OverviewZoomLevel = new RoyalProperty<double>(this, "OverviewZoomLevel", false) { DefaultValue = 0.66, Category = "Internal", FriendlyName = "OverviewZoomLevel", IsHiddenProperty = true };
            // The default window rectangle is left 25, top 25, width 999 and height 743 on
            // ScreenId 1. WindowMaximized defaults to true alongside these values.
            _PositionLeft = new RoyalProperty<int>(this, "PositionLeft", false) { DefaultValue = 25, Category = "Internal", FriendlyName = "PositionLeft", IsHiddenProperty = true };
            _PositionTop = new RoyalProperty<int>(this, "PositionTop", false) { DefaultValue = 25, Category = "Internal", FriendlyName = "PositionTop", IsHiddenProperty = true };
            _PropertiesGridExpandedCategoryList = new RoyalProperty<string>(this, "PropertiesGridExpandedCategoryList", false) { DefaultValue = string.Empty, Category = "Internal", FriendlyName = "PropertiesGridExpandedCategoryList", IsHiddenProperty = true };
            _ScreenId = new RoyalProperty<int>(this, "ScreenId", false) { DefaultValue = 1, Category = "Internal", FriendlyName = "ScreenId", IsHiddenProperty = true };
            _ShowRibbon = new RoyalProperty<bool>(this, "ShowRibbon", false) { DefaultValue = true, Category = "Internal", FriendlyName = "ShowRibbon", IsHiddenProperty = true };
            _ShowToolbar = new RoyalProperty<bool>(this, "ShowToolbar", false) { DefaultValue = false, Category = "Internal", FriendlyName = "ShowToolbar", IsHiddenProperty = true };
            _ToolbarLayout = new RoyalProperty<string>(this, "ToolbarLayout", false) { DefaultValue = string.Empty, Category = "Internal", FriendlyName = "ToolbarLayout", IsHiddenProperty = true };
            _WindowWidth = new RoyalProperty<int>(this, "WindowWidth", false) { DefaultValue = 999, Category = "Internal", FriendlyName = "WindowWidth", IsHiddenProperty = true };
            _WindowHeight = new RoyalProperty<int>(this, "WindowHeight", false) { DefaultValue = 743, Category = "Internal", FriendlyName = "WindowHeight", IsHiddenProperty = true };
            _WindowMaximized = new RoyalProperty<bool>(this, "WindowMaximized", false) { DefaultValue = true, Category = "Internal", FriendlyName = "WindowMaximized", IsHiddenProperty = true };
            // Defaults to -1 rather than a non-negative delay, so any code that uses the value as
            // a duration has to handle the negative case.
            _PanelSlideInDelay = new RoyalProperty<int>(this, "PanelSlideInDelay", false) { DefaultValue = -1, Category = "Internal", FriendlyName = "PanelSlideInDelay", IsHiddenProperty = true };
            _ShowConnectionTypeInTabTooltip = new RoyalProperty<bool>(this, "ShowConnectionTypeInTabTooltip", false) { DefaultValue = false, Category = "Internal", FriendlyName = "ShowConnectionTypeInTabTooltip", IsHiddenProperty = true };
            // The 22 default entries are Name, Description and CustomField1 through CustomField20,
            // matching the twenty caption settings above one for one. A new caption slot added
            // without extending this list would be left out of the default.
            _CommonFields = new RoyalProperty<string[]>(this, "CommonFields", false) { DefaultValue = new string[] { "Name", "Description", "CustomField1", "CustomField2", "CustomField3", "CustomField4", "CustomField5", "CustomField6", "CustomField7", "CustomField8", "CustomField9", "CustomField10", "CustomField11", "CustomField12", "CustomField13", "CustomField14", "CustomField15", "CustomField16", "CustomField17", "CustomField18", "CustomField19", "CustomField20" }, Category = "Internal", FriendlyName = "CommonFields", IsHiddenProperty = true };
            _KeePassPath = new RoyalProperty<string>(this, "KeePassPath", false) { DefaultValue = string.Empty, Category = "Internal", FriendlyName = "KeePassPath", IsHiddenProperty = true };
            _KeePassKeyFiles = new RoyalProperty<string[]>(this, "KeePassKeyFiles", false) { DefaultValue = new string[] { }, Category = "Internal", FriendlyName = "KeePassKeyFiles", IsHiddenProperty = true };
            // All sixteen DontShow flags default to false and share the Messages category with
            // VersionToSkip.
            _DontShowDuplicateNameWarning = new RoyalProperty<bool>(this, "DontShowDuplicateNameWarning", false) { DefaultValue = false, Category = "Messages", FriendlyName = "DontShowDuplicateNameWarning", IsHiddenProperty = true };
            _DontShowFolderActionWarning = new RoyalProperty<bool>(this, "DontShowFolderActionWarning", false) { DefaultValue = false, Category = "Messages", FriendlyName = "DontShowFolderActionWarning", IsHiddenProperty = true };
            _DontShowPropertiesPaletteHint = new RoyalProperty<bool>(this, "DontShowPropertiesPaletteHint", false) { DefaultValue = false, Category = "Messages", FriendlyName = "DontShowPropertiesPaletteHint", IsHiddenProperty = true };
            _DontShowTaskAssignmentHint = new RoyalProperty<bool>(this, "DontShowTaskAssignmentHint", false) { DefaultValue = false, Category = "Messages", FriendlyName = "DontShowTaskAssignmentHint", IsHiddenProperty = true };
            _DontShowTaskContextHint = new RoyalProperty<bool>(this, "DontShowTaskContextHint", false) { DefaultValue = false, Category = "Messages", FriendlyName = "DontShowTaskContextHint", IsHiddenProperty = true };
            _DontShowCredentialAssignmentHint = new RoyalProperty<bool>(this, "DontShowCredentialAssignmentHint", false) { DefaultValue = false, Category = "Messages", FriendlyName = "DontShowCredentialAssignmentHint", IsHiddenProperty = true };
            _DontShowActivateForScreenshotWarning = new RoyalProperty<bool>(this, "DontShowActivateForScreenshotWarning", false) { DefaultValue = false, Category = "Messages", FriendlyName = "DontShowActivateForScreenshotWarning", IsHiddenProperty = true };
            _DontShowActivateForTypingClipboardWarning = new RoyalProperty<bool>(this, "DontShowActivateForTypingClipboardWarning", false) { DefaultValue = false, Category = "Messages", FriendlyName = "DontShowActivateForTypingClipboardWarning", IsHiddenProperty = true };
            _DontShowRDPConnectionFailMessage = new RoyalProperty<bool>(this, "DontShowRDPConnectionFailMessage", false) { DefaultValue = false, Category = "Messages", FriendlyName = "DontShowRDPConnectionFailMessage", IsHiddenProperty = true };
            _DontShowTypingClipboardTextVeryLongWarning = new RoyalProperty<bool>(this, "DontShowTypingClipboardTextVeryLongWarning", false) { DefaultValue = false, Category = "Messages", FriendlyName = "DontShowTypingClipboardTextVeryLongWarning", IsHiddenProperty = true };
            _DontShowMixedTypeBulkEditWarning = new RoyalProperty<bool>(this, "DontShowMixedTypeBulkEditWarning", false) { DefaultValue = false, Category = "Messages", FriendlyName = "DontShowMixedTypeBulkEditWarning", IsHiddenProperty = true };
            _DontShowColorSettingInfo = new RoyalProperty<bool>(this, "DontShowColorSettingInfo", false) { DefaultValue = false, Category = "Messages", FriendlyName = "DontShowColorSettingInfo", IsHiddenProperty = true };
            _DontShowMoveObjectWarning = new RoyalProperty<bool>(this, "DontShowMoveObjectWarning", false) { DefaultValue = false, Category = "Messages", FriendlyName = "DontShowMoveObjectWarning", IsHiddenProperty = true };
            _DontShowEncryptionInfo = new RoyalProperty<bool>(this, "DontShowEncryptionInfo", false) { DefaultValue = false, Category = "Messages", FriendlyName = "DontShowEncryptionInfo", IsHiddenProperty = true };
            _DontShowClearLogWarning = new RoyalProperty<bool>(this, "DontShowClearLogWarning", false) { DefaultValue = false, Category = "Messages", FriendlyName = "DontShowClearLogWarning", IsHiddenProperty = true };
            _DontShowKeepassMessage = new RoyalProperty<bool>(this, "DontShowKeepassMessage", false) { DefaultValue = false, Category = "Messages", FriendlyName = "DontShowKeepassMessage", IsHiddenProperty = true };
            // Defaults to 0, the same int default used by several other unset counters and modes
            // in this method.
            _VersionToSkip = new RoyalProperty<int>(this, "VersionToSkip", false) { DefaultValue = 0, Category = "Messages", FriendlyName = "VersionToSkip", IsHiddenProperty = true };
            // Mouse Options holds both int modes and booleans. The five mode defaults are 2, 2, 3,
            // 2 and 4, so only the credentials mode and the connection-tabs mode differ from the
            // rest.
            _MouseDoubleClickModeInactive = new RoyalProperty<int>(this, "MouseDoubleClickModeInactive", false) { DefaultValue = 2, Category = "Mouse Options", FriendlyName = "MouseDoubleClickModeInactive", IsHiddenProperty = true };
            _MouseDoubleClickModeActive = new RoyalProperty<int>(this, "MouseDoubleClickModeActive", false) { DefaultValue = 2, Category = "Mouse Options", FriendlyName = "MouseDoubleClickModeActive", IsHiddenProperty = true };
            _MouseDoubleClickModeCredentials = new RoyalProperty<int>(this, "MouseDoubleClickModeCredentials", false) { DefaultValue = 3, Category = "Mouse Options", FriendlyName = "MouseDoubleClickModeCredentials", IsHiddenProperty = true };
            _MouseDoubleClickModeTasks = new RoyalProperty<int>(this, "MouseDoubleClickModeTasks", false) { DefaultValue = 2, Category = "Mouse Options", FriendlyName = "MouseDoubleClickModeTasks", IsHiddenProperty = true };
            _MouseDoubleClickModeConnectionTabs = new RoyalProperty<int>(this, "MouseDoubleClickModeConnectionTabs", false) { DefaultValue = 4, Category = "Mouse Options", FriendlyName = "MouseDoubleClickModeConnectionTabs", IsHiddenProperty = true };
            // Both selection-tracking flags and AutoFocus default to true;
            // ExternalWindowSelectDashboard defaults to false.
            _TrackTabSelectionInNavigation = new RoyalProperty<bool>(this, "TrackTabSelectionInNavigation", false) { DefaultValue = true, Category = "Mouse Options", FriendlyName = "TrackTabSelectionInNavigation", IsHiddenProperty = true };
            _TrackNavigationSelectionInTabBar = new RoyalProperty<bool>(this, "TrackNavigationSelectionInTabBar", false) { DefaultValue = true, Category = "Mouse Options", FriendlyName = "TrackNavigationSelectionInTabBar", IsHiddenProperty = true };
            _AutoFocus = new RoyalProperty<bool>(this, "AutoFocus", false) { DefaultValue = true, Category = "Mouse Options", FriendlyName = "AutoFocus", IsHiddenProperty = true };
            _ExternalWindowSelectDashboard = new RoyalProperty<bool>(this, "ExternalWindowSelectDashboard", false) { DefaultValue = false, Category = "Mouse Options", FriendlyName = "ExternalWindowSelectDashboard", IsHiddenProperty = true };
            // An int defaulting to 0, the last entry in the Mouse Options category.
            _ConnectAllInFolderBehavior = new RoyalProperty<int>(this, "ConnectAllInFolderBehavior", false) { DefaultValue = 0, Category = "Mouse Options", FriendlyName = "ConnectAllInFolderBehavior", IsHiddenProperty = true };
            // Unlike the settings around them, the two Password Manager entries leave
            // IsHiddenProperty unset and carry readable FriendlyName values. Their SortOrder
            // values are 10 and 20, so Listener Port orders before Auto-Start within their
            // category.
            _PMListenerPort = new RoyalProperty<int>(this, "PMListenerPort", false) { DefaultValue = 54890, Category = "Password Manager", FriendlyName = "Listener Port", SortOrder = 10 };
            _PMStartListenerOnLaunch = new RoyalProperty<bool>(this, "PMStartListenerOnLaunch", false) { DefaultValue = true, Category = "Password Manager", FriendlyName = "Auto-Start", SortOrder = 20 };
            // A separate assignment list for each platform; both start as empty arrays.
            _PlugInAssignmentOSX = new RoyalProperty<string[]>(this, "PlugInAssignmentOSX", false) { DefaultValue = new string[] { }, Category = "Plugins", FriendlyName = "PlugInAssignmentOSX", IsHiddenProperty = true };
            _PlugInAssignmentWin = new RoyalProperty<string[]>(this, "PlugInAssignmentWin", false) { DefaultValue = new string[] { }, Category = "Plugins", FriendlyName = "PlugInAssignmentWin", IsHiddenProperty = true };
            _ScreenshotFolder = new RoyalProperty<string>(this, "ScreenshotFolder", false) { DefaultValue = string.Empty, Category = "Screenshot Options", FriendlyName = "ScreenshotFolder", IsHiddenProperty = true };
            // ScreenshotMaxSize defaults to 0, and ScreenshotFolder defaults to an empty string.
            _ScreenshotMaxSize = new RoyalProperty<int>(this, "ScreenshotMaxSize", false) { DefaultValue = 0, Category = "Screenshot Options", FriendlyName = "ScreenshotMaxSize", IsHiddenProperty = true };
            // The search defaults include URIs, exclude descriptions, show the navigation tree
            // search and hide the credential and task tree searches.
            _IncludeUriInTreeSearch = new RoyalProperty<bool>(this, "IncludeUriInTreeSearch", false) { DefaultValue = true, Category = "Search Options", FriendlyName = "IncludeUriInTreeSearch", IsHiddenProperty = true };
            _IncludeDescriptionInTreeSearch = new RoyalProperty<bool>(this, "IncludeDescriptionInTreeSearch", false) { DefaultValue = false, Category = "Search Options", FriendlyName = "IncludeDescriptionInTreeSearch", IsHiddenProperty = true };
            _ShowNavigationTreeSearch = new RoyalProperty<bool>(this, "ShowNavigationTreeSearch", false) { DefaultValue = true, Category = "Search Options", FriendlyName = "ShowNavigationTreeSearch", IsHiddenProperty = true };
            _ShowCredentialTreeSearch = new RoyalProperty<bool>(this, "ShowCredentialTreeSearch", false) { DefaultValue = false, Category = "Search Options", FriendlyName = "ShowCredentialTreeSearch", IsHiddenProperty = true };
            _ShowTaskTreeSearch = new RoyalProperty<bool>(this, "ShowTaskTreeSearch", false) { DefaultValue = false, Category = "Search Options", FriendlyName = "ShowTaskTreeSearch", IsHiddenProperty = true };
            // The default SortArgument is built in place, with all three levels ascending: level 1
            // by ObjectType, level 2 by Name, level 3 None. For example, two entries of the same
            // type are ordered by name, while entries of different types are grouped by type
            // first.
            _SortDefaultCriteria = new RoyalProperty<RoyalStore.SortArgument>(this, "SortDefaultCriteria", false) { DefaultValue = new RoyalStore.SortArgument { SortCriteria1 = RoyalStore.SortCriteria.ObjectType, SortDirection1 = RoyalStore.SortDirection.Ascending, SortCriteria2 = RoyalStore.SortCriteria.Name, SortDirection2 = RoyalStore.SortDirection.Ascending, SortCriteria3 = RoyalStore.SortCriteria.None, SortDirection3 = RoyalStore.SortDirection.Ascending }, Category = "Sort Options", FriendlyName = "SortDefaultCriteria", IsHiddenProperty = true };
            // The error reporting name and email both default to empty strings.
            _ErrorReportingName = new RoyalProperty<string>(this, "ErrorReportingName", false) { DefaultValue = string.Empty, Category = "Troubleshooting", FriendlyName = "ErrorReportingName", IsHiddenProperty = true };
            _ErrorReportingEmail = new RoyalProperty<string>(this, "ErrorReportingEmail", false) { DefaultValue = string.Empty, Category = "Troubleshooting", FriendlyName = "ErrorReportingEmail", IsHiddenProperty = true };
            // Six logging ints default to -1 here, while LoggingLevel further down defaults to 2.
            // The per-target levels therefore start at a different value from the general level.
            _LoggingUseConsoleLogging = new RoyalProperty<int>(this, "LoggingUseConsoleLogging", false) { DefaultValue = -1, Category = "Troubleshooting", FriendlyName = "LoggingUseConsoleLogging", IsHiddenProperty = true };
            _LoggingUseTraceFileLogging = new RoyalProperty<int>(this, "LoggingUseTraceFileLogging", false) { DefaultValue = -1, Category = "Troubleshooting", FriendlyName = "LoggingUseTraceFileLogging", IsHiddenProperty = true };
            _LoggingLevelConsole = new RoyalProperty<int>(this, "LoggingLevelConsole", false) { DefaultValue = -1, Category = "Troubleshooting", FriendlyName = "LoggingLevelConsole", IsHiddenProperty = true };
            _LoggingLevelFile = new RoyalProperty<int>(this, "LoggingLevelFile", false) { DefaultValue = -1, Category = "Troubleshooting", FriendlyName = "LoggingLevelFile", IsHiddenProperty = true };
            _LoggingLevelTraceFile = new RoyalProperty<int>(this, "LoggingLevelTraceFile", false) { DefaultValue = -1, Category = "Troubleshooting", FriendlyName = "LoggingLevelTraceFile", IsHiddenProperty = true };
            _LoggingLevelWindowsEventLog = new RoyalProperty<int>(this, "LoggingLevelWindowsEventLog", false) { DefaultValue = -1, Category = "Troubleshooting", FriendlyName = "LoggingLevelWindowsEventLog", IsHiddenProperty = true };
            // Two logging bools default to true: this one and LoggingUseWindowsEventLog further
            // down.
            _LoggingUseStandardLogging = new RoyalProperty<bool>(this, "LoggingUseStandardLogging", false) { DefaultValue = true, Category = "Troubleshooting", FriendlyName = "LoggingUseStandardLogging", IsHiddenProperty = true };
            // The save-to-file group defaults to mode 0, threshold 60 and unit 0.
            _LoggingSaveToFileMode = new RoyalProperty<int>(this, "LoggingSaveToFileMode", false) { DefaultValue = 0, Category = "Troubleshooting", FriendlyName = "LoggingSaveToFileMode", IsHiddenProperty = true };
            _LoggingSaveToFileThreshold = new RoyalProperty<int>(this, "LoggingSaveToFileThreshold", false) { DefaultValue = 60, Category = "Troubleshooting", FriendlyName = "LoggingSaveToFileThreshold", IsHiddenProperty = true };
            _LoggingSaveToFileUnit = new RoyalProperty<int>(this, "LoggingSaveToFileUnit", false) { DefaultValue = 0, Category = "Troubleshooting", FriendlyName = "LoggingSaveToFileUnit", IsHiddenProperty = true };
            // The create-new-file group defaults to 0 for all three members.
            _LoggingCreateNewFileMode = new RoyalProperty<int>(this, "LoggingCreateNewFileMode", false) { DefaultValue = 0, Category = "Troubleshooting", FriendlyName = "LoggingCreateNewFileMode", IsHiddenProperty = true };
            _LoggingCreateNewFileThreshold = new RoyalProperty<int>(this, "LoggingCreateNewFileThreshold", false) { DefaultValue = 0, Category = "Troubleshooting", FriendlyName = "LoggingCreateNewFileThreshold", IsHiddenProperty = true };
            _LoggingCreateNewFileUnit = new RoyalProperty<int>(this, "LoggingCreateNewFileUnit", false) { DefaultValue = 0, Category = "Troubleshooting", FriendlyName = "LoggingCreateNewFileUnit", IsHiddenProperty = true };
            // The log file and the trace file each get a path and a name. Both paths default to
            // the unexpanded %temp% text, and both names are fixed strings ending in .rtsl.
            _LoggingFilePath = new RoyalProperty<string>(this, "LoggingFilePath", false) { DefaultValue = "%temp%", Category = "Troubleshooting", FriendlyName = "LoggingFilePath", IsHiddenProperty = true };
            _LoggingFileName = new RoyalProperty<string>(this, "LoggingFileName", false) { DefaultValue = "RoyalTSLog.rtsl", Category = "Troubleshooting", FriendlyName = "LoggingFileName", IsHiddenProperty = true };
            _LoggingUseWindowsEventLog = new RoyalProperty<bool>(this, "LoggingUseWindowsEventLog", false) { DefaultValue = true, Category = "Troubleshooting", FriendlyName = "LoggingUseWindowsEventLog", IsHiddenProperty = true };
            // The template contains dollar-delimited tokens and the composite format item {0}. If
            // it is passed through string.Format with one argument, that argument replaces every
            // {0} and the dollar tokens pass through unchanged. Any literal brace added later
            // would then need doubling as {{ or }} to avoid a FormatException.
            _LoggingEventLogTemplate = new RoyalProperty<string>(this, "LoggingEventLogTemplate", false) { DefaultValue = "$Message${0}{0}Details:{0}$Details${0}{0}More Information:{0}Local User: $LocalUser${0}Local Host: $LocalHost${0}Remote User: $RemoteUser${0}URI: $RemoteURI${0}Action: $Action${0}Object ID:$ObjectID${0}Object Display Name: $ObjectDisplayName${0}Object Type: $ObjectType${0}{0}Plugin ID: $PluginID${0}Plugin Name: $PluginName${0}Plugin Version: $PluginVersion$", Category = "Troubleshooting", FriendlyName = "LoggingEventLogTemplate", IsHiddenProperty = true };
            // The general logging level defaults to 2, unlike the per-target levels above, which
            // default to -1.
            _LoggingLevel = new RoyalProperty<int>(this, "LoggingLevel", false) { DefaultValue = 2, Category = "Troubleshooting", FriendlyName = "LoggingLevel", IsHiddenProperty = true };
            _LoggingTraceFilePath = new RoyalProperty<string>(this, "LoggingTraceFilePath", false) { DefaultValue = "%temp%", Category = "Troubleshooting", FriendlyName = "LoggingTraceFilePath", IsHiddenProperty = true };
            _LoggingTraceFileName = new RoyalProperty<string>(this, "LoggingTraceFileName", false) { DefaultValue = "RoyalTSTrace.rtsl", Category = "Troubleshooting", FriendlyName = "LoggingTraceFileName", IsHiddenProperty = true };
            // Console colors and trace-file overwrite on start both default to true.
            _LoggingConsoleLoggingUseColors = new RoyalProperty<bool>(this, "LoggingConsoleLoggingUseColors", false) { DefaultValue = true, Category = "Troubleshooting", FriendlyName = "LoggingConsoleLoggingUseColors", IsHiddenProperty = true };
            _LoggingTraceFileOverrideOnStart = new RoyalProperty<bool>(this, "LoggingTraceFileOverrideOnStart", false) { DefaultValue = true, Category = "Troubleshooting", FriendlyName = "LoggingTraceFileOverrideOnStart", IsHiddenProperty = true };
            // The User Interface block opens with an int defaulting to 1; the switches after it
            // are bools.
            _AllowFormGlass = new RoyalProperty<int>(this, "AllowFormGlass", false) { DefaultValue = 1, Category = "User Interface", FriendlyName = "AllowFormGlass", IsHiddenProperty = true };
            _ActiveTabBold = new RoyalProperty<bool>(this, "ActiveTabBold", false) { DefaultValue = true, Category = "User Interface", FriendlyName = "ActiveTabBold", IsHiddenProperty = true };
            _AutoHideDocumentsList = new RoyalProperty<bool>(this, "AutoHideDocumentsList", false) { DefaultValue = false, Category = "User Interface", FriendlyName = "AutoHideDocumentsList", IsHiddenProperty = true };
            _ShowStatusBar = new RoyalProperty<bool>(this, "ShowStatusBar", false) { DefaultValue = true, Category = "User Interface", FriendlyName = "ShowStatusBar", IsHiddenProperty = true };
            _ShowTabBar = new RoyalProperty<bool>(this, "ShowTabBar", false) { DefaultValue = true, Category = "User Interface", FriendlyName = "ShowTabBar", IsHiddenProperty = true };
            _DontCloseTabOnRemoteDisconnect = new RoyalProperty<bool>(this, "DontCloseTabOnRemoteDisconnect", false) { DefaultValue = false, Category = "User Interface", FriendlyName = "DontCloseTabOnRemoteDisconnect", IsHiddenProperty = true };
            _MinimizeToSysTray = new RoyalProperty<bool>(this, "MinimizeToSysTray", false) { DefaultValue = false, Category = "User Interface", FriendlyName = "MinimizeToSysTray", IsHiddenProperty = true };
            // TabScanInterval defaults to 5 and ConnectionBorderPadding further down to 2. Both
            // are bare ints, and their units are not stated here.
            _TabScanInterval = new RoyalProperty<int>(this, "TabScanInterval", false) { DefaultValue = 5, Category = "User Interface", FriendlyName = "TabScanInterval", IsHiddenProperty = true };
            _ColorizeTab = new RoyalProperty<bool>(this, "ColorizeTab", false) { DefaultValue = false, Category = "User Interface", FriendlyName = "ColorizeTab", IsHiddenProperty = true };
            _ColorizeTree = new RoyalProperty<bool>(this, "ColorizeTree", false) { DefaultValue = false, Category = "User Interface", FriendlyName = "ColorizeTree", IsHiddenProperty = true };
            _ColorizeConnection = new RoyalProperty<bool>(this, "ColorizeConnection", false) { DefaultValue = false, Category = "User Interface", FriendlyName = "ColorizeConnection", IsHiddenProperty = true };
            _ConnectionBorderPadding = new RoyalProperty<int>(this, "ConnectionBorderPadding", false) { DefaultValue = 2, Category = "User Interface", FriendlyName = "ConnectionBorderPadding", IsHiddenProperty = true };
            _ForceTreeLines = new RoyalProperty<bool>(this, "ForceTreeLines", false) { DefaultValue = false, Category = "User Interface", FriendlyName = "ForceTreeLines", IsHiddenProperty = true };
            // The int literal 9 converts implicitly to the double 9.0 for both font sizes.
            _TreeFontSize = new RoyalProperty<double>(this, "TreeFontSize", false) { DefaultValue = 9, Category = "User Interface", FriendlyName = "TreeFontSize", IsHiddenProperty = true };
            _GridFontSize = new RoyalProperty<double>(this, "GridFontSize", false) { DefaultValue = 9, Category = "User Interface", FriendlyName = "GridFontSize", IsHiddenProperty = true };
            _ResizeWindowToSessionSize = new RoyalProperty<bool>(this, "ResizeWindowToSessionSize", false) { DefaultValue = false, Category = "User Interface", FriendlyName = "ResizeWindowToSessionSize", IsHiddenProperty = true };
            _ShowDescriptionInWindowTitle = new RoyalProperty<bool>(this, "ShowDescriptionInWindowTitle", false) { DefaultValue = true, Category = "User Interface", FriendlyName = "ShowDescriptionInWindowTitle", IsHiddenProperty = true };
            _ShowParentFolderNameInWindowTitle = new RoyalProperty<bool>(this, "ShowParentFolderNameInWindowTitle", false) { DefaultValue = false, Category = "User Interface", FriendlyName = "ShowParentFolderNameInWindowTitle", IsHiddenProperty = true };
            _DocumentsListPosition = new RoyalProperty<int>(this, "DocumentsListPosition", false) { DefaultValue = 0, Category = "User Interface", FriendlyName = "DocumentsListPosition", IsHiddenProperty = true };
            _UseExtendedFullScreen = new RoyalProperty<bool>(this, "UseExtendedFullScreen", false) { DefaultValue = false, Category = "User Interface", FriendlyName = "UseExtendedFullScreen", IsHiddenProperty = true };
            _CredentialPickerMode = new RoyalProperty<int>(this, "CredentialPickerMode", false) { DefaultValue = 0, Category = "User Interface", FriendlyName = "CredentialPickerMode", IsHiddenProperty = true };
            // Its FriendlyName, Language, differs from the name string. The empty default holds no
            // language code.
            _TwoLetterISOLanguageName = new RoyalProperty<string>(this, "TwoLetterISOLanguageName", false) { DefaultValue = string.Empty, Category = "User Interface", FriendlyName = "Language", IsHiddenProperty = true };
            _ActiveSuperView = new RoyalProperty<int>(this, "ActiveSuperView", false) { DefaultValue = 0, Category = "User Interface", FriendlyName = "ActiveSuperView", IsHiddenProperty = true };
            // These two are the only entries that set IsCommonField and SkipIsModifiedCheck, both
            // to false, along with SortOrder 0 and IsHiddenProperty true. The identifier string's
            // default starts with a space, so appending it to a name such as Server gives Server
            // (Ad Hoc).
            _AdHocIdentifierEnabled = new RoyalProperty<bool>(this, "AdHocIdentifierEnabled", false) { DefaultValue = true, Category = "User Interface", FriendlyName = "Use Ad Hoc Identifier", SortOrder = 0, IsCommonField = false, IsHiddenProperty = true, SkipIsModifiedCheck = false };
            _AdHocIdentifierString = new RoyalProperty<string>(this, "AdHocIdentifierString", false) { DefaultValue = " (Ad Hoc)", Category = "User Interface", FriendlyName = "Ad Hoc Identifier String", SortOrder = 0, IsCommonField = false, IsHiddenProperty = true, SkipIsModifiedCheck = false };
            // From here the entries use a two-argument RoyalProperty constructor with no boolean
            // flag. They set only DefaultValue and IsHiddenProperty, leaving Category,
            // FriendlyName and SortOrder to whatever the wrapper uses when these are not assigned.
            _LoggingUseDatabaseLog = new RoyalProperty<bool>(this, "LoggingUseDatabaseLog") { DefaultValue = false, IsHiddenProperty = true };
            _LoggingDBServer = new RoyalProperty<string>(this, "LoggingDBServer") { DefaultValue = string.Empty, IsHiddenProperty = true };
            _LoggingDBName = new RoyalProperty<string>(this, "LoggingDBName") { DefaultValue = string.Empty, IsHiddenProperty = true };
            // This is an int defaulting to 0. The database logging switch above defaults to false,
            // and the server, name, user, password and advanced-settings strings default to empty.
            _LoggingDBAuthentication = new RoyalProperty<int>(this, "LoggingDBAuthentication") { DefaultValue = 0, IsHiddenProperty = true };
            _LoggingDBUsername = new RoyalProperty<string>(this, "LoggingDBUsername") { DefaultValue = string.Empty, IsHiddenProperty = true };
            _LoggingDBPassword = new RoyalProperty<string>(this, "LoggingDBPassword") { DefaultValue = string.Empty, IsHiddenProperty = true };
            _LoggingDBAdvancedSettings = new RoyalProperty<string>(this, "LoggingDBAdvancedSettings") { DefaultValue = string.Empty, IsHiddenProperty = true };
            // The three Dashboard flags all default to true.
            _DashboardRDSAutoSessionInfo = new RoyalProperty<bool>(this, "DashboardRDSAutoSessionInfo") { DefaultValue = true, IsHiddenProperty = true };
            _DashboardRDSAutoHyperVInfo = new RoyalProperty<bool>(this, "DashboardRDSAutoHyperVInfo") { DefaultValue = true, IsHiddenProperty = true };
            _DashboardWebShowPage = new RoyalProperty<bool>(this, "DashboardWebShowPage") { DefaultValue = true, IsHiddenProperty = true };
        }
        #endregion Methods ...
    }
}
