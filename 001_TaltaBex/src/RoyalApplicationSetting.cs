using System;
using System.Collections.Generic;
using System.Linq;

namespace TaltaBex
{
    /// <summary>
    /// Holds application-wide preferences as a RoyalBase object. Each public property is a thin
    /// wrapper over a RoyalProperty backing field, and all defaults and editor visibility are
    /// declared in InitializeProperties.
    /// </summary>
    public class RoyalApplicationSetting : RoyalBase
    {
        /// <summary>
        /// This is the type name reported by ObjectType and appended to ObjectTypeHirachy. Other
        /// code may compare against it, so changing the text changes how this object type is
        /// identified.
        /// </summary>
        public const string ObjectTypeName = "RoyalApplicationSetting";

        private RoyalProperty<bool> _DontShowFolderActionWarning;
        private RoyalProperty<bool> _DontShowPropertiesPaletteHint;
        private RoyalProperty<bool> _DontShowActivateForScreenshotWarning;
        private RoyalProperty<bool> _DontShowActivateForTypingClipboardWarning;
        private RoyalProperty<bool> _DontShowRDPConnectionFailMessage;
        private RoyalProperty<bool> _DontShowTypingClipboardTextVeryLongWarning;
        private RoyalProperty<bool> _DontShowClearLogWarning;
        private RoyalProperty<int> _VersionToSkip;
        private RoyalProperty<string> _DetailsGridLayout;
        private RoyalProperty<bool> _DetailsGridAutomaticallyBestFitAllColumns;
        private RoyalProperty<bool> _DetailsGridIncludeItemsFromAllSubfolders;
        private RoyalProperty<bool> _DetailsGridKeepFilterAfterSelectionHasChanged;
        private RoyalProperty<string> _DockLayout;
        private RoyalProperty<string[]> _MRUFiles;
        private RoyalProperty<string[]> _MRUFolders;
        private RoyalProperty<int> _PositionLeft;
        private RoyalProperty<int> _PositionTop;
        private RoyalProperty<string> _PropertiesGridExpandedCategoryList;
        private RoyalProperty<int> _ScreenId;
        private RoyalProperty<bool> _ShowRibbon;
        private RoyalProperty<bool> _ShowStatusBar;
        private RoyalProperty<bool> _ShowToolbar;
        private RoyalProperty<string> _ToolbarLayout;
        private RoyalProperty<int> _WindowWidth;
        private RoyalProperty<int> _WindowHeight;
        private RoyalProperty<bool> _WindowMaximized;

        private RoyalProperty<bool> _AutoRemoveAdHocWhenDisconnected;
        private RoyalProperty<int> _AutoStartDocumentMode;
        private RoyalProperty<string[]> _AutoStartDocumentList;
        private RoyalProperty<bool> _CheckForUpdatesOnStartup;
        private RoyalProperty<bool> _CheckForBetaUpdates;
        private RoyalProperty<bool> _ConfirmClose;
        private RoyalProperty<bool> _DeepKeyboardHook;
        private RoyalProperty<string> _SkinName;
        private RoyalProperty<int> _ColorScheme;

        private RoyalProperty<bool> _ProxyEnabled;
        private RoyalProperty<string> _ProxyServer;
        private RoyalProperty<int> _ProxyPort;
        private RoyalProperty<string> _ProxyUsername;
        private RoyalPasswordProperty _ProxyPassword;

        private RoyalProperty<int> _MouseDoubleClickModeInactive;
        private RoyalProperty<int> _MouseDoubleClickModeActive;
        private RoyalProperty<int> _MouseDoubleClickModeCredentials;
        private RoyalProperty<int> _MouseDoubleClickModeTasks;

        private RoyalProperty<bool> _TrackTabSelectionInNavigation;
        private RoyalProperty<bool> _TrackNavigationSelectionInTabBar;
        private RoyalProperty<bool> _AutoFocus;
        private RoyalProperty<RoyalStore.SortArgument> _SortDefaultCriteria;

        private RoyalProperty<string> _ScreenshotFolder;
        private RoyalProperty<int> _ScreenshotMaxSize;

        private RoyalProperty<string> _ErrorReportingName;
        private RoyalProperty<string> _ErrorReportingEmail;

        private RoyalProperty<bool> _LoggingUseStandardLogging;
        private RoyalProperty<int> _LoggingSaveToFileMode;
        private RoyalProperty<int> _LoggingSaveToFileThreshold;
        private RoyalProperty<int> _LoggingSaveToFileUnit;
        private RoyalProperty<int> _LoggingCreateNewFileMode;
        private RoyalProperty<int> _LoggingCreateNewFileThreshold;
        private RoyalProperty<int> _LoggingCreateNewFileUnit;
        private RoyalProperty<string> _LoggingFilePath;
        private RoyalProperty<string> _LoggingFileName;
        private RoyalProperty<bool> _LoggingUseWindowsEventLog;
        private RoyalProperty<string> _LoggingEventLogTemplate;
        private RoyalProperty<bool> _LoggingUseDatabaseLog;
        private RoyalProperty<string> _LoggingDBServer;
        private RoyalProperty<string> _LoggingDBName;
        private RoyalProperty<int> _LoggingDBAuthentication;
        private RoyalProperty<string> _LoggingDBUsername;
        private RoyalProperty<string> _LoggingDBPassword;
        private RoyalProperty<string> _LoggingDBAdvancedSettings;
        private RoyalProperty<int> _LoggingLevel;

        private RoyalProperty<bool> _DashboardRDSAutoSessionInfo;
        private RoyalProperty<bool> _DashboardRDSAutoHyperVInfo;
        private RoyalProperty<bool> _DashboardWebShowPage;

        private RoyalProperty<string> _CustomFieldName1;
        private RoyalProperty<string> _CustomFieldName2;
        private RoyalProperty<string> _CustomFieldName3;
        private RoyalProperty<string> _CustomFieldName4;
        private RoyalProperty<string> _CustomFieldName5;
        private RoyalProperty<string> _CustomFieldName6;
        private RoyalProperty<string> _CustomFieldName7;
        private RoyalProperty<string> _CustomFieldName8;
        private RoyalProperty<string> _CustomFieldName9;
        private RoyalProperty<string> _CustomFieldName10;
      
        public RoyalApplicationSetting(RoyalStore royalStore) : base(royalStore)
        {
            // Must run before anything else touches the object. Every accessor below reads a
            // backing field's Value with no null check, and the fields stay null until this call
            // assigns them.
            InitializeProperties();
        }

        public override string ObjectType 
        {
            get
            {
                return ObjectTypeName;
            }
        }

        /// <summary>
        /// Appends this type to the base chain. For example, a base value of "RoyalBase" gives
        /// "RoyalBase/RoyalApplicationSetting".
        /// </summary>
        public override string ObjectTypeHirachy
        {
            get
            {
                return base.ObjectTypeHirachy + "/" + ObjectTypeName;
            }
        }

        /// <summary>
        /// Settings can always be opened in the advanced editor.
        /// </summary>
        public override bool CanAdvancedEdit
        {
            get 
            { 
                return true; 
            }
        }

        /// <summary>
        /// Settings are always editable.
        /// </summary>
        public override bool CanEdit
        {
            get 
            { 
                return true; 
            }
        }

        /// <summary>
        /// Returns a fresh list on every call, so callers may add or remove items without touching
        /// the registry. When no password properties are registered, it returns an empty list, not
        /// null.
        /// </summary>
        public List<RoyalPasswordProperty> GetAllPasswordProperties()
        {
            List<RoyalPasswordProperty> props = new List<RoyalPasswordProperty>();

            // RegisteredPasswordProperties is filled from the property objects themselves. In this
            // class only _ProxyPassword is created as a RoyalPasswordProperty, so it is the only
            // entry this class contributes. _LoggingDBPassword is built as an ordinary
            // RoyalProperty<string> and is not returned here.
            props.AddRange(RegisteredPasswordProperties.Values.ToList());
            
            return props;
        }

        public bool DontShowFolderActionWarning
        {
            get
            {
                return _DontShowFolderActionWarning.Value;
            }
            set
            {
                _DontShowFolderActionWarning.Value = value;
            }
        }

        public bool DontShowPropertiesPaletteHint
        {
            get
            {
                return _DontShowPropertiesPaletteHint.Value;
            }
            set
            {
                _DontShowPropertiesPaletteHint.Value = value;
            }
        }

        public bool DontShowActivateForScreenshotWarning
        {
            get
            {
                return _DontShowActivateForScreenshotWarning.Value;
            }
            set
            {
                _DontShowActivateForScreenshotWarning.Value = value;
            }
        }

        public bool DontShowActivateForTypingClipboardWarning
        {
            get
            {
                return _DontShowActivateForTypingClipboardWarning.Value;
            }
            set
            {
                _DontShowActivateForTypingClipboardWarning.Value = value;
            }
        }

        public bool DontShowRDPConnectionFailMessage
        {
            get
            {
                return _DontShowRDPConnectionFailMessage.Value;
            }
            set
            {
                _DontShowRDPConnectionFailMessage.Value = value;
            }
        }

        public bool DontShowTypingClipboardTextVeryLongWarning
        {
            get
            {
                return _DontShowTypingClipboardTextVeryLongWarning.Value;
            }
            set
            {
                _DontShowTypingClipboardTextVeryLongWarning.Value = value;
            }
        }

        public bool DontShowClearLogWarning
        {
            get
            {
                return _DontShowClearLogWarning.Value;
            }
            set
            {
                _DontShowClearLogWarning.Value = value;
            }
        }
       
        public int VersionToSkip
        {
            get
            {
                return _VersionToSkip.Value;
            }
            set
            {
                _VersionToSkip.Value = value;
            }
        }

        public string DetailsGridLayout
        {
            get
            {
                return _DetailsGridLayout.Value;
            }
            set
            {
                _DetailsGridLayout.Value = value;
            }
        }

        public bool DetailsGridAutomaticallyBestFitAllColumns
        {
            get
            {
                return _DetailsGridAutomaticallyBestFitAllColumns.Value;
            }
            set
            {
                _DetailsGridAutomaticallyBestFitAllColumns.Value = value;
            }
        }

        public bool DetailsGridIncludeItemsFromAllSubfolders
        {
            get
            {
                return _DetailsGridIncludeItemsFromAllSubfolders.Value;
            }
            set
            {
                _DetailsGridIncludeItemsFromAllSubfolders.Value = value;
            }
        }

        public bool DetailsGridKeepFilterAfterSelectionHasChanged
        {
            get
            {
                return _DetailsGridKeepFilterAfterSelectionHasChanged.Value;
            }
            set
            {
                _DetailsGridKeepFilterAfterSelectionHasChanged.Value = value;
            }
        }

        public string DockLayout
        {
            get
            {
                return _DockLayout.Value;
            }
            set
            {
                _DockLayout.Value = value;
            }
        }

        /// <summary>
        /// The array returned here is the stored instance. Changing its elements in place bypasses
        /// the property setter.
        /// </summary>
        public string[] MRUFiles
        {
            get
            {
                return _MRUFiles.Value;
            }
            set
            {
                _MRUFiles.Value = value;
            }
        }
              
        public string[] MRUFolders
        {
            get
            {
                return _MRUFolders.Value;
            }
            set
            {
                _MRUFolders.Value = value;
            }
        }
       
        public int PositionLeft
        {
            get
            {
                return _PositionLeft.Value;
            }
           set
            {
                _PositionLeft.Value = value;
            }
        }
       
        public int PositionTop
        {
            get
            {
                return _PositionTop.Value;
            }
            set
            {
                _PositionTop.Value = value;
            }
        }
       
        public string PropertiesGridExpandedCategoryList
        {
            get
            {
                return _PropertiesGridExpandedCategoryList.Value;
            }
            set
            {
                _PropertiesGridExpandedCategoryList.Value = value;
            }
        }

        public int ScreenId
        {
            get
            {
                return _ScreenId.Value;
            }
            set
            {
                _ScreenId.Value = value;
            }
        }
       
        public bool ShowRibbon
        {
            get
            {
                return _ShowRibbon.Value;
            }
            set
            {
                _ShowRibbon.Value = value;
            }
        }
       
        public bool ShowStatusBar
        {
            get
            {
                return _ShowStatusBar.Value;
            }
            set
            {
                _ShowStatusBar.Value = value;
            }
        }
       
        public bool ShowToolbar
        {
            get
            {
                return _ShowToolbar.Value;
            }
            set
            {
                _ShowToolbar.Value = value;
            }
        }
     
        public string ToolbarLayout
        {
            get
            {
                return _ToolbarLayout.Value;
            }
            set
            {
                _ToolbarLayout.Value = value;
            }
        }
     
        public int WindowWidth
        {
            get
            {
                return _WindowWidth.Value;
            }
            set
            {
                _WindowWidth.Value = value;
            }
        }
        
        public int WindowHeight
        {
            get
            {
                return _WindowHeight.Value;
            }
            set
            {
                _WindowHeight.Value = value;
            }
        }
        
        public bool WindowMaximized
        {
            get
            {
                return _WindowMaximized.Value;
            }
            set
            {
                _WindowMaximized.Value = value;
            }
        }

        public bool AutoRemoveAdHocWhenDisconnected
        {
            get
            {
                return _AutoRemoveAdHocWhenDisconnected.Value;
            }
            set
            {
                _AutoRemoveAdHocWhenDisconnected.Value = value;
            }
        }
        
        public int AutoStartDocumentMode
        {
            get
            {
                return _AutoStartDocumentMode.Value;
            }
            set
            {
                _AutoStartDocumentMode.Value = value;
            }
        }
        
        /// <summary>
        /// The same applies here: the stored array is returned as is.
        /// </summary>
        public string[] AutoStartDocumentList
        {
            get
            {
                return _AutoStartDocumentList.Value;
            }
            set
            {
                _AutoStartDocumentList.Value = value;
            }
        }
        
        public bool CheckForUpdatesOnStartup
        {
            get
            {
                return _CheckForUpdatesOnStartup.Value;
            }
            set
            {
                _CheckForUpdatesOnStartup.Value = value;
            }
        }
        
        public bool CheckForBetaUpdates
        {
            get
            {
                return _CheckForBetaUpdates.Value;
            }
            set
            {
                _CheckForBetaUpdates.Value = value;
            }
        }
        
        public bool ConfirmClose
        {
            get
            {
                return _ConfirmClose.Value;
            }
            set
            {
                _ConfirmClose.Value = value;
            }
        }
        
        public bool DeepKeyboardHook
        {
            get
            {
                return _DeepKeyboardHook.Value;
            }
            set
            {
                _DeepKeyboardHook.Value = value;
            }
        }
    
        public string SkinName
        {
            get
            {
                return _SkinName.Value;
            }
            set
            {
                _SkinName.Value = value;
            }
        }

        public int ColorScheme
        {
            get
            {
                return _ColorScheme.Value;
            }
            set
            {
                _ColorScheme.Value = value;
            }
        }

      
        public bool ProxyEnabled
        {
            get
            {
                return _ProxyEnabled.Value;
            }
            set
            {
                _ProxyEnabled.Value = value;
            }
        }
       
        public string ProxyServer
        {
            get
            {
                return _ProxyServer.Value;
            }
            set
            {
                _ProxyServer.Value = value;
            }
        }
        
        public int ProxyPort
        {
            get
            {
                return _ProxyPort.Value;
            }
            set
            {
                _ProxyPort.Value = value;
            }
        }
        
        public string ProxyUsername
        {
            get
            {
                return _ProxyUsername.Value;
            }
            set
            {
                _ProxyUsername.Value = value;
            }
        }

        /// <summary>
        /// The value is read through the RoyalPasswordProperty, so it is the one value here that
        /// GetAllPasswordProperties can reach.
        /// </summary>
        public string ProxyPassword
        {
            get
            {
                return _ProxyPassword.Value;
            }
            set
            {
                _ProxyPassword.Value = value;
            }
        }
             
        public int MouseDoubleClickModeInactive
        {
            get
            {
                return _MouseDoubleClickModeInactive.Value;
            }
            set
            {
                _MouseDoubleClickModeInactive.Value = value;
            }
        }
        
        public int MouseDoubleClickModeActive
        {
            get
            {
                return _MouseDoubleClickModeActive.Value;
            }
            set
            {
                _MouseDoubleClickModeActive.Value = value;
            }
        }
        
        public int MouseDoubleClickModeCredentials
        {
            get
            {
                return _MouseDoubleClickModeCredentials.Value;
            }
            set
            {
                _MouseDoubleClickModeCredentials.Value = value;
            }
        }
      
        public int MouseDoubleClickModeTasks
        {
            get
            {
                return _MouseDoubleClickModeTasks.Value;
            }
            set
            {
                _MouseDoubleClickModeTasks.Value = value;
            }
        }
        
        public bool TrackTabSelectionInNavigation
        {
            get
            {
                return _TrackTabSelectionInNavigation.Value;
            }
            set
            {
                _TrackTabSelectionInNavigation.Value = value;
            }
        }
        
        public bool TrackNavigationSelectionInTabBar
        {
            get
            {
                return _TrackNavigationSelectionInTabBar.Value;
            }
            set
            {
                _TrackNavigationSelectionInTabBar.Value = value;
            }
        }
        
        public bool AutoFocus
        {
            get
            {
                return _AutoFocus.Value;
            }
            set
            {
                _AutoFocus.Value = value;
            }
        }
       
        /// <summary>
        /// The value is held as a RoyalStore.SortArgument, and the whole argument is replaced on
        /// set.
        /// </summary>
        public RoyalStore.SortArgument SortDefaultCriteria
        {
            get
            {
                return _SortDefaultCriteria.Value;
            }
            set
            {
                _SortDefaultCriteria.Value = value;
            }
        }
       
        public string ScreenshotFolder
        {
            get
            {
                return _ScreenshotFolder.Value;
            }
            set
            {
                _ScreenshotFolder.Value = value;
            }
        }
        
        public int ScreenshotMaxSize
        {
            get
            {
                return _ScreenshotMaxSize.Value;
            }
            set
            {
                _ScreenshotMaxSize.Value = value;
            }
        }
       
        public string ErrorReportingName
        {
            get
            {
                return _ErrorReportingName.Value;
            }
            set
            {
                _ErrorReportingName.Value = value;
            }
        }
        
        public string ErrorReportingEmail
        {
            get
            {
                return _ErrorReportingEmail.Value;
            }
            set
            {
                _ErrorReportingEmail.Value = value;
            }
        }
       
        public bool LoggingUseStandardLogging
        {
            get
            {
                return _LoggingUseStandardLogging.Value;
            }
            set
            {
                _LoggingUseStandardLogging.Value = value;
            }
        }
        
        public int LoggingSaveToFileMode
        {
            get
            {
                return _LoggingSaveToFileMode.Value;
            }
            set
            {
                _LoggingSaveToFileMode.Value = value;
            }
        }
        
        public int LoggingSaveToFileThreshold
        {
            get
            {
                return _LoggingSaveToFileThreshold.Value;
            }
            set
            {
                _LoggingSaveToFileThreshold.Value = value;
            }
        }
        
        public int LoggingSaveToFileUnit
        {
            get
            {
                return _LoggingSaveToFileUnit.Value;
            }
            set
            {
                _LoggingSaveToFileUnit.Value = value;
            }
        }
       
        public int LoggingCreateNewFileMode
        {
            get
            {
                return _LoggingCreateNewFileMode.Value;
            }
            set
            {
                _LoggingCreateNewFileMode.Value = value;
            }
        }
        
        public int LoggingCreateNewFileThreshold
        {
            get
            {
                return _LoggingCreateNewFileThreshold.Value;
            }
            set
            {
                _LoggingCreateNewFileThreshold.Value = value;
            }
        }
        
        public int LoggingCreateNewFileUnit
        {
            get
            {
                return _LoggingCreateNewFileUnit.Value;
            }
            set
            {
                _LoggingCreateNewFileUnit.Value = value;
            }
        }
       
        public string LoggingFilePath
        {
            get
            {
                return _LoggingFilePath.Value;
            }
            set
            {
                _LoggingFilePath.Value = value;
            }
        }
        
        public string LoggingFileName
        {
            get
            {
                return _LoggingFileName.Value;
            }
            set
            {
                _LoggingFileName.Value = value;
            }
        }
       
        public bool LoggingUseWindowsEventLog
        {
            get
            {
                return _LoggingUseWindowsEventLog.Value;
            }
            set
            {
                _LoggingUseWindowsEventLog.Value = value;
            }
        }
       
        public string LoggingEventLogTemplate
        {
            get
            {
                return _LoggingEventLogTemplate.Value;
            }
            set
            {
                _LoggingEventLogTemplate.Value = value;
            }
        }
       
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
        /// This is a plain string property, unlike ProxyPassword.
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
       
        public int LoggingLevel
        {
            get
            {
                return _LoggingLevel.Value;
            }
            set
            {
                _LoggingLevel.Value = value;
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
        
        public string CustomFieldName1
        {
            get
            {
                return _CustomFieldName1.Value;
            }
            set
            {
                _CustomFieldName1.Value = value;
            }
        }
        
        public string CustomFieldName2
        {
            get
            {
                return _CustomFieldName2.Value;
            }
            set
            {
                _CustomFieldName2.Value = value;
            }
        }
       
        public string CustomFieldName3
        {
            get
            {
                return _CustomFieldName3.Value;
            }
            set
            {
                _CustomFieldName3.Value = value;
            }
        }
        
        public string CustomFieldName4
        {
            get
            {
                return _CustomFieldName4.Value;
            }
            set
            {
                _CustomFieldName4.Value = value;
            }
        }
        
        public string CustomFieldName5
        {
            get
            {
                return _CustomFieldName5.Value;
            }
            set
            {
                _CustomFieldName5.Value = value;
            }
        }
        
        public string CustomFieldName6
        {
            get
            {
                return _CustomFieldName6.Value;
            }
            set
            {
                _CustomFieldName6.Value = value;
            }
        }
       
        public string CustomFieldName7
        {
            get
            {
                return _CustomFieldName7.Value;
            }
            set
            {
                _CustomFieldName7.Value = value;
            }
        }
        
        public string CustomFieldName8
        {
            get
            {
                return _CustomFieldName8.Value;
            }
            set
            {
                _CustomFieldName8.Value = value;
            }
        }
       
        public string CustomFieldName9
        {
            get
            {
                return _CustomFieldName9.Value;
            }
            set
            {
                _CustomFieldName9.Value = value;
            }
        }

        public string CustomFieldName10
        {
            get
            {
                return _CustomFieldName10.Value;
            }
            set
            {
                _CustomFieldName10.Value = value;
            }
        }

        /// <summary>
        /// Builds every backing property object. Each one is created with this object as owner and
        /// a name string. The name is the key the property is registered under, so renaming a
        /// string breaks the link to any value already stored under the old name, even if the C#
        /// member keeps its name. Each name here matches its public property exactly, and new
        /// entries should keep that pattern.
        /// </summary>
        private void InitializeProperties()
        {
            _DontShowFolderActionWarning = new RoyalProperty<bool>(this, "DontShowFolderActionWarning") { DefaultValue = false, IsHiddenProperty = true };
            _DontShowPropertiesPaletteHint = new RoyalProperty<bool>(this, "DontShowPropertiesPaletteHint") { DefaultValue = false, IsHiddenProperty = true };
            _DontShowActivateForScreenshotWarning = new RoyalProperty<bool>(this, "DontShowActivateForScreenshotWarning") { DefaultValue = false, IsHiddenProperty = true };
            _DontShowActivateForTypingClipboardWarning = new RoyalProperty<bool>(this, "DontShowActivateForTypingClipboardWarning") { DefaultValue = false, IsHiddenProperty = true };
            _DontShowRDPConnectionFailMessage = new RoyalProperty<bool>(this, "DontShowRDPConnectionFailMessage") { DefaultValue = false, IsHiddenProperty = true };
            _DontShowTypingClipboardTextVeryLongWarning = new RoyalProperty<bool>(this, "DontShowTypingClipboardTextVeryLongWarning") { DefaultValue = false, IsHiddenProperty = true };
            _DontShowClearLogWarning = new RoyalProperty<bool>(this, "DontShowClearLogWarning") { DefaultValue = false, IsHiddenProperty = true };
            // A value of 0 is the default for a fresh settings object.
            _VersionToSkip = new RoyalProperty<int>(this, "VersionToSkip") { DefaultValue = 0, IsHiddenProperty = true };
            // Layout strings default to empty. Consumers must handle the empty case before trying
            // to restore a saved layout.
            _DetailsGridLayout = new RoyalProperty<string>(this, "DetailsGridLayout") { DefaultValue = string.Empty, IsHiddenProperty = true };
            _DetailsGridAutomaticallyBestFitAllColumns = new RoyalProperty<bool>(this, "DetailsGridAutomaticallyBestFitAllColumns") { DefaultValue = false, IsHiddenProperty = true };
            _DetailsGridIncludeItemsFromAllSubfolders = new RoyalProperty<bool>(this, "DetailsGridIncludeItemsFromAllSubfolders") { DefaultValue = false, IsHiddenProperty = true };
            _DetailsGridKeepFilterAfterSelectionHasChanged = new RoyalProperty<bool>(this, "DetailsGridKeepFilterAfterSelectionHasChanged") { DefaultValue = false, IsHiddenProperty = true };
            _DockLayout = new RoyalProperty<string>(this, "DockLayout") { DefaultValue = string.Empty, IsHiddenProperty = true };
            // The recent-file and recent-folder lists default to an empty array rather than null,
            // so a fresh settings object can be enumerated without a null check.
            _MRUFiles = new RoyalProperty<string[]>(this, "MRUFiles") { DefaultValue = new string[] { }, IsHiddenProperty = true };
            _MRUFolders = new RoyalProperty<string[]>(this, "MRUFolders") { DefaultValue = new string[] { }, IsHiddenProperty = true };
            _PositionLeft = new RoyalProperty<int>(this, "PositionLeft") { DefaultValue = 25, IsHiddenProperty = true };
            _PositionTop = new RoyalProperty<int>(this, "PositionTop") { DefaultValue = 25, IsHiddenProperty = true };
            _PropertiesGridExpandedCategoryList = new RoyalProperty<string>(this, "PropertiesGridExpandedCategoryList") { DefaultValue = string.Empty, IsHiddenProperty = true };
            // The default ScreenId is 1, not 0.
            _ScreenId = new RoyalProperty<int>(this, "ScreenId") { DefaultValue = 1, IsHiddenProperty = true };
            _ShowRibbon = new RoyalProperty<bool>(this, "ShowRibbon") { DefaultValue = true, IsHiddenProperty = true };
            _ShowStatusBar = new RoyalProperty<bool>(this, "ShowStatusBar") { DefaultValue = true, IsHiddenProperty = true };
            _ShowToolbar = new RoyalProperty<bool>(this, "ShowToolbar") { DefaultValue = false, IsHiddenProperty = true };
            _ToolbarLayout = new RoyalProperty<string>(this, "ToolbarLayout") { DefaultValue = string.Empty, IsHiddenProperty = true };
            // The default restored window size is 999 by 743. It is placed 25 pixels from the left
            // and top. Because WindowMaximized defaults to true, these values only take effect
            // once the window is restored.
            _WindowWidth = new RoyalProperty<int>(this, "WindowWidth") { DefaultValue = 999, IsHiddenProperty = true };
            _WindowHeight = new RoyalProperty<int>(this, "WindowHeight") { DefaultValue = 743, IsHiddenProperty = true };
            _WindowMaximized = new RoyalProperty<bool>(this, "WindowMaximized") { DefaultValue = true, IsHiddenProperty = true };
            _AutoRemoveAdHocWhenDisconnected = new RoyalProperty<bool>(this, "AutoRemoveAdHocWhenDisconnected") { DefaultValue = true, IsHiddenProperty = true };
            _AutoStartDocumentMode = new RoyalProperty<int>(this, "AutoStartDocumentMode") { DefaultValue = 3, IsHiddenProperty = true };
            // The auto-start list also defaults to an empty array, so a fresh settings object
            // yields no documents to open.
            _AutoStartDocumentList = new RoyalProperty<string[]>(this, "AutoStartDocumentList") { DefaultValue = new string[] { }, IsHiddenProperty = true };
            _CheckForUpdatesOnStartup = new RoyalProperty<bool>(this, "CheckForUpdatesOnStartup") { DefaultValue = true, IsHiddenProperty = true };
            _CheckForBetaUpdates = new RoyalProperty<bool>(this, "CheckForBetaUpdates") { DefaultValue = false, IsHiddenProperty = true };
            _ConfirmClose = new RoyalProperty<bool>(this, "ConfirmClose") { DefaultValue = true, IsHiddenProperty = true };
            _DeepKeyboardHook = new RoyalProperty<bool>(this, "DeepKeyboardHook") { DefaultValue = true, IsHiddenProperty = true };
            // The skin is selected by its display name, so this string has to match a skin name
            // exactly.
            _SkinName = new RoyalProperty<string>(this, "SkinName") { DefaultValue = "Office 2010 Silver", IsHiddenProperty = true };
            // Enum-valued settings are stored as int. Readers must cast ColorScheme back to
            // RoyalStore.ColorSchemeType, and an out-of-range stored number will not be rejected
            // here.
            _ColorScheme = new RoyalProperty<int>(this, "ColorScheme") { DefaultValue = (int)RoyalStore.ColorSchemeType.Metro, IsHiddenProperty = true };
            _ProxyEnabled = new RoyalProperty<bool>(this, "ProxyEnabled") { DefaultValue = false, IsHiddenProperty = true };
            _ProxyServer = new RoyalProperty<string>(this, "ProxyServer") { DefaultValue = string.Empty, IsHiddenProperty = true };
            // The proxy port defaults to 8080 and is used only together with ProxyServer.
            _ProxyPort = new RoyalProperty<int>(this, "ProxyPort") { DefaultValue = 8080, IsHiddenProperty = true };
            _ProxyUsername = new RoyalProperty<string>(this, "ProxyUsername") { DefaultValue = string.Empty, IsHiddenProperty = true };
            // The proxy password is the one setting here built as a RoyalPasswordProperty. That is
            // what places it in GetAllPasswordProperties.
            _ProxyPassword = new RoyalPasswordProperty(this, "ProxyPassword") { DefaultValue = string.Empty, IsHiddenProperty = true };
            // The double-click modes are also held as int. The inactive, active and task modes
            // draw their values from RoyalStore.MouseDoubleClickMode.
            _MouseDoubleClickModeInactive = new RoyalProperty<int>(this, "MouseDoubleClickModeInactive") { DefaultValue = (int)RoyalStore.MouseDoubleClickMode.ConnectWithoutSetCredentials, IsHiddenProperty = true };
            _MouseDoubleClickModeActive = new RoyalProperty<int>(this, "MouseDoubleClickModeActive") { DefaultValue = (int)RoyalStore.MouseDoubleClickMode.ConnectWithoutSetCredentials, IsHiddenProperty = true };
            // The credentials mode uses a different enum,
            // RoyalStore.MouseCredentialsDoubleClickMode. Its numbers must not be read with the
            // MouseDoubleClickMode type used by the other three modes.
            _MouseDoubleClickModeCredentials = new RoyalProperty<int>(this, "MouseDoubleClickModeCredentials") { DefaultValue = (int)RoyalStore.MouseCredentialsDoubleClickMode.EditObject, IsHiddenProperty = true };
            _MouseDoubleClickModeTasks = new RoyalProperty<int>(this, "MouseDoubleClickModeTasks") { DefaultValue = (int)RoyalStore.MouseDoubleClickMode.ConnectWithoutSetCredentials, IsHiddenProperty = true };
            _TrackTabSelectionInNavigation = new RoyalProperty<bool>(this, "TrackTabSelectionInNavigation") { DefaultValue = true, IsHiddenProperty = true };
            _TrackNavigationSelectionInTabBar = new RoyalProperty<bool>(this, "TrackNavigationSelectionInTabBar") { DefaultValue = true, IsHiddenProperty = true };
            _AutoFocus = new RoyalProperty<bool>(this, "AutoFocus") { DefaultValue = false, IsHiddenProperty = true };
            // The default sort orders first by object type, then by name, both ascending. The
            // third criterion is None, so only two keys apply. The enum member names are spelled
            // SortCreiteria exactly as declared on RoyalStore.
            _SortDefaultCriteria = new RoyalProperty<RoyalStore.SortArgument>(this, "SortDefaultCriteria") { DefaultValue = new RoyalStore.SortArgument() { SortCreiteria1 = RoyalStore.SortCreiteria.ObjectType, SortDirection1 = RoyalStore.SortDirection.Ascending, SortCreiteria2 = RoyalStore.SortCreiteria.Name, SortDirection2 = RoyalStore.SortDirection.Ascending, SortCreiteria3 = RoyalStore.SortCreiteria.None, SortDirection3 = RoyalStore.SortDirection.Ascending }, IsHiddenProperty = true };
            _ScreenshotFolder = new RoyalProperty<string>(this, "ScreenshotFolder") { DefaultValue = string.Empty, IsHiddenProperty = true };
            _ScreenshotMaxSize = new RoyalProperty<int>(this, "ScreenshotMaxSize") { DefaultValue = 0, IsHiddenProperty = true };
            // These defaults are written as "" while their neighbours use string.Empty. Both are
            // the same empty string.
            _ErrorReportingName = new RoyalProperty<string>(this, "ErrorReportingName") { DefaultValue = "", IsHiddenProperty = true };
            _ErrorReportingEmail = new RoyalProperty<string>(this, "ErrorReportingEmail") { DefaultValue = "", IsHiddenProperty = true };
            _LoggingUseStandardLogging = new RoyalProperty<bool>(this, "LoggingUseStandardLogging") { DefaultValue = true, IsHiddenProperty = true };
            _LoggingSaveToFileMode = new RoyalProperty<int>(this, "LoggingSaveToFileMode") { DefaultValue = 0, IsHiddenProperty = true };
            // The save-to-file threshold defaults to 60. How it is read depends on
            // LoggingSaveToFileUnit.
            _LoggingSaveToFileThreshold = new RoyalProperty<int>(this, "LoggingSaveToFileThreshold") { DefaultValue = 60, IsHiddenProperty = true };
            _LoggingSaveToFileUnit = new RoyalProperty<int>(this, "LoggingSaveToFileUnit") { DefaultValue = 0, IsHiddenProperty = true };
            _LoggingCreateNewFileMode = new RoyalProperty<int>(this, "LoggingCreateNewFileMode") { DefaultValue = 0, IsHiddenProperty =  true };
            _LoggingCreateNewFileThreshold = new RoyalProperty<int>(this, "LoggingCreateNewFileThreshold") { DefaultValue = 0, IsHiddenProperty = true };
            _LoggingCreateNewFileUnit = new RoyalProperty<int>(this, "LoggingCreateNewFileUnit") { DefaultValue = 0, IsHiddenProperty = true };
            // "%TEMP%" is environment-variable notation rather than a real directory. It has to be
            // expanded, for example with Environment.ExpandEnvironmentVariables, before it is used
            // as a file-system path.
            _LoggingFilePath = new RoyalProperty<string>(this, "LoggingFilePath") { DefaultValue = "%TEMP%", IsHiddenProperty = true };
            _LoggingFileName = new RoyalProperty<string>(this, "LoggingFileName") { DefaultValue = "RoyalTSLog.rtsl", IsHiddenProperty = true };
            _LoggingUseWindowsEventLog = new RoyalProperty<bool>(this, "LoggingUseWindowsEventLog") { DefaultValue = true, IsHiddenProperty = true };
            // The default event-log text mixes two kinds of placeholder. "{0}" is a
            // composite-format slot that is filled in once for the whole string. The $Name$ tokens
            // such as $Message$ and $ObjectID$ are separate markers that are replaced per entry.
            // If this text goes through string.Format, any literal brace added to it must be
            // doubled, or formatting will throw.
            _LoggingEventLogTemplate = new RoyalProperty<string>(this, "LoggingEventLogTemplate") { DefaultValue = "$Message$" + "{0}" + "{0}Details:" + "{0}" + "$Details$" + "{0}" + "{0}More Information:" + "{0}" + "Local User: $LocalUser$" + "{0}" + "Local Host: $LocalHost$" + "{0}" + "Remote User: $RemoteUser$" + "{0}" + "URI: $RemoteURI$" + "{0}" + "Action: $Action$" + "{0}" + "Object ID:$ObjectID$" + "{0}" + "Object Display Name: $ObjectDisplayName$" + "{0}" + "Object Type: $ObjectType$", IsHiddenProperty = true };
            _LoggingUseDatabaseLog = new RoyalProperty<bool>(this, "LoggingUseDatabaseLog") { DefaultValue = false, IsHiddenProperty = true };
            _LoggingDBServer = new RoyalProperty<string>(this, "LoggingDBServer") { DefaultValue = string.Empty, IsHiddenProperty = true };
            _LoggingDBName = new RoyalProperty<string>(this, "LoggingDBName") { DefaultValue = string.Empty, IsHiddenProperty = true };
            _LoggingDBAuthentication = new RoyalProperty<int>(this, "LoggingDBAuthentication") { DefaultValue = 0, IsHiddenProperty = true };
            _LoggingDBUsername = new RoyalProperty<string>(this, "LoggingDBUsername") { DefaultValue = string.Empty, IsHiddenProperty = true };
            _LoggingDBPassword = new RoyalProperty<string>(this, "LoggingDBPassword") { DefaultValue = string.Empty, IsHiddenProperty = true };
            _LoggingDBAdvancedSettings = new RoyalProperty<string>(this, "LoggingDBAdvancedSettings") { DefaultValue = string.Empty, IsHiddenProperty = true };
            _LoggingLevel = new RoyalProperty<int>(this, "LoggingLevel") { DefaultValue = 2, IsHiddenProperty = true };
            _DashboardRDSAutoSessionInfo = new RoyalProperty<bool>(this, "DashboardRDSAutoSessionInfo") { DefaultValue = true, IsHiddenProperty = true };
            _DashboardRDSAutoHyperVInfo = new RoyalProperty<bool>(this, "DashboardRDSAutoHyperVInfo") { DefaultValue = true, IsHiddenProperty = true };
            _DashboardWebShowPage = new RoyalProperty<bool>(this, "DashboardWebShowPage") { DefaultValue = true, IsHiddenProperty = true };
            // The ten custom field labels are the only settings here that are not hidden. They are
            // grouped under "Custom Fields" in the editor. Each default label equals its
            // FriendlyName, so an untouched field shows the same text as its caption: "Custom
            // Field 1" through "Custom Field 10".
            _CustomFieldName1 = new RoyalProperty<string>(this, "CustomFieldName1") { DefaultValue = "Custom Field 1", Category = "Custom Fields", FriendlyName = "Custom Field 1" };
            _CustomFieldName2 = new RoyalProperty<string>(this, "CustomFieldName2") { DefaultValue = "Custom Field 2", Category = "Custom Fields", FriendlyName = "Custom Field 2" };
            _CustomFieldName3 = new RoyalProperty<string>(this, "CustomFieldName3") { DefaultValue = "Custom Field 3", Category = "Custom Fields", FriendlyName = "Custom Field 3" };
            _CustomFieldName4 = new RoyalProperty<string>(this, "CustomFieldName4") { DefaultValue = "Custom Field 4", Category = "Custom Fields", FriendlyName = "Custom Field 4" };
            _CustomFieldName5 = new RoyalProperty<string>(this, "CustomFieldName5") { DefaultValue = "Custom Field 5", Category = "Custom Fields", FriendlyName = "Custom Field 5" };
            _CustomFieldName6 = new RoyalProperty<string>(this, "CustomFieldName6") { DefaultValue = "Custom Field 6", Category = "Custom Fields", FriendlyName = "Custom Field 6" };
            _CustomFieldName7 = new RoyalProperty<string>(this, "CustomFieldName7") { DefaultValue = "Custom Field 7", Category = "Custom Fields", FriendlyName = "Custom Field 7" };
            _CustomFieldName8 = new RoyalProperty<string>(this, "CustomFieldName8") { DefaultValue = "Custom Field 8", Category = "Custom Fields", FriendlyName = "Custom Field 8" };
            _CustomFieldName9 = new RoyalProperty<string>(this, "CustomFieldName9") { DefaultValue = "Custom Field 9", Category = "Custom Fields", FriendlyName = "Custom Field 9" };
            _CustomFieldName10 = new RoyalProperty<string>(this, "CustomFieldName10") { DefaultValue = "Custom Field 10", Category = "Custom Fields", FriendlyName = "Custom Field 10" };
        }
    }
}
