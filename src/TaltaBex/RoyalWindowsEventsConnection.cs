/*
 * Holds the settings for a Windows event log view: auto refresh, grid appearance, dashboard
 * behaviour, event filters and hidden layout state. Each setting is a private RoyalProperty field
 * created in InitializeProperties with its default, display label, sort order and category. Each
 * public property's getter and setter only read and write that field's Value. The constructor runs
 * the base constructor with the store and then InitializeProperties, so all the wrappers exist
 * before any accessor is reached. The four type-name overrides return the class constants, and the
 * hierarchy override appends this type's name to the base path.
 */
using System;
using CytaTro.Utils;

namespace TaltaBex
{
    /// <summary>
    /// Adds no logic of its own beyond the RoyalConnection base. It supplies fixed type names and a
    /// set of stored settings, each reached through a pass-through property over a RoyalProperty
    /// field.
    /// </summary>
    public class RoyalWindowsEventsConnection : RoyalConnection
    {

        #region Constants

        /// <summary>
        /// Object type short name
        /// </summary>
        public const string ObjectTypeName = "RoyalWindowsEventsConnection";

        /// <summary>
        /// Object type full name
        /// </summary>
        public const string ObjectTypeFullName = "Windows Events View";

        /// <summary>
        /// Object short name
        /// </summary>
        public const string ObjectTypeShortName = "Windows Events View";

        #endregion

        #region Variables

        // Auto refresh
        private RoyalProperty<bool> _AutoRefresh;
        /// <summary>
        /// Pairs with _AutoRefresh and holds the refresh period in seconds. InitializeProperties
        /// gives it a default of 60, and the refresh flag itself defaults to false.
        /// </summary>
        private RoyalProperty<int> _AutoRefreshIntervalInSeconds;
        
        // Appearance
        private RoyalProperty<int> _MaxRecords;
        /// <summary>
        /// This is the only Appearance flag whose default in InitializeProperties is true. A new
        /// instance therefore starts with ShowDetailsPanel true, while the remaining flags in this
        /// group start false.
        /// </summary>
        private RoyalProperty<bool> _ShowDetailsPanel;
        /// <summary>
        /// Typed bool despite its name, so it holds an on/off switch rather than a width. Any
        /// actual width limit is not stored in this class.
        /// </summary>
        private RoyalProperty<bool> _MaxColumnWidth;
        private RoyalProperty<bool> _ShowHorizontalLines;
        private RoyalProperty<bool> _ShowVerticalLines;
        private RoyalProperty<bool> _PixelScrolling;

        // Dashoboard
        private RoyalProperty<bool> _DashboardAutoShowEvents;
        /// <summary>
        /// This is kept apart from _ShowDetailsPanel and defaults to false, while the non-dashboard
        /// flag defaults to true. Changing one does not change the other.
        /// </summary>
        private RoyalProperty<bool> _DashboardShowDetailsPanel;

        // Filter
        private RoyalProperty<string> _FilterLog;
        /// <summary>
        /// Stored as a plain int with default 0. No range or set of allowed values is enforced
        /// here.
        /// </summary>
        private RoyalProperty<int> _FilterLevel;
        /// <summary>
        /// Together with _FilterID1 and _FilterID2 it forms the event ID filter. FilterID2 is
        /// described as used for a between selection, and all three default to 0.
        /// </summary>
        private RoyalProperty<int> _FilterIDMode;
        private RoyalProperty<int> _FilterID1;
        private RoyalProperty<int> _FilterID2;
        /// <summary>
        /// Selects between the relative fields (value and unit) and the specific From/To fields.
        /// Both groups are stored whatever the mode is, so switching modes does not lose the other
        /// group's values.
        /// </summary>
        private RoyalProperty<int> _FilterTimeRangeMode;
        private RoyalProperty<int> _FilterTimeRangeRelativeValue;
        private RoyalProperty<int> _FilterTimeRangeRelativeUnit;
        /// <summary>
        /// From and To each carry their own Enabled flag, and both flags default to false. The two
        /// bounds can therefore be switched on independently of each other and of their dates.
        /// </summary>
        private RoyalProperty<bool> _FilterTimeRangeSpecificDateTimeFromEnabled;
        /// <summary>
        /// Its default is DateTime.Now, read when InitializeProperties runs. The default is
        /// therefore the local creation time of this instance, not a fixed date.
        /// </summary>
        private RoyalProperty<DateTime> _FilterTimeRangeSpecificDateTimeFrom;
        private RoyalProperty<bool> _FilterTimeRangeSpecificDateTimeToEnabled;
        private RoyalProperty<DateTime> _FilterTimeRangeSpecificDateTimeTo;
        /// <summary>
        /// Free-form text with an empty-string default. Nothing in this class parses or validates
        /// it.
        /// </summary>
        private RoyalProperty<string> _AdvancedFilterString;

        // Hidden
        private RoyalProperty<int> _DetailSplitterPosition;
        /// <summary>
        /// Grid layout text is kept in two separate slots, this one and _GridCustomizationOSX.
        /// Nothing in this class copies one into the other.
        /// </summary>
        private RoyalProperty<string> _GridCustomization;
        private RoyalProperty<string> _GridCustomizationOSX;

        #endregion

        /// <summary>
        /// Class constructor
        /// </summary>
        /// <param name="royalStore">Royal Store object</param>
        public RoyalWindowsEventsConnection(RoyalStore royalStore)
            : base(royalStore)
        {
            // Every accessor dereferences a field that only InitializeProperties assigns.
            // Accessors are therefore usable only after this call has finished.
            InitializeProperties();
        }

        /// <summary>
        /// Object type short name
        /// </summary>
        public override string ObjectType
        {
            get
            {
                // Returns the compile-time constant, so every instance reports the same type name.
                return ObjectTypeName;
            }
        }

        /// <summary>
        /// Object type full name
        /// </summary>
        public override string ObjectTypeFull
        {
            get
            {
                // Returns the display name constant, which happens to equal the short name's
                // constant.
                return ObjectTypeFullName;
            }
        }

        /// <summary>
        /// Object type short name
        /// </summary>
        public override string ObjectTypeShort
        {
            get
            {
                return ObjectTypeShortName;
            }
        }

        /// <summary>
        /// Object type hirachy and short name
        /// </summary>
        public override string ObjectTypeHirachy
        {
            get
            {
                // Appends "/" and this type's name to the base hierarchy. For example, if the base
                // returned "A/B", the result is "A/B/RoyalWindowsEventsConnection".
                return base.ObjectTypeHirachy + "/" + ObjectTypeName;
            }
        }


        /// <summary>
        /// Auto Refresh
        /// </summary>
        public bool AutoRefresh
        {
            get
            {
                return _AutoRefresh.Value;
            }
            set
            {
                _AutoRefresh.Value = value;
            }
        }

        /// <summary>
        /// Auto refresh interval in seconds
        /// </summary>
        public int AutoRefreshIntervalInSeconds
        {
            get
            {
                return _AutoRefreshIntervalInSeconds.Value;
            }
            set
            {
                // Stores the given number unchecked, so zero or negative intervals pass through
                // this setter.
                _AutoRefreshIntervalInSeconds.Value = value;
            }
        }

        /// <summary>
        /// Maximum records
        /// </summary>
        public int MaxRecords
        {
            get
            {
                return _MaxRecords.Value;
            }
            set
            {
                // Any int is passed through. The default set in InitializeProperties is 0.
                _MaxRecords.Value = value;
            }
        }

        /// <summary>
        /// Show simple details text box below the events grid
        /// </summary>
        public bool ShowDetailsPanel
        {
            get
            {
                return _ShowDetailsPanel.Value;
            }
            set
            {
                _ShowDetailsPanel.Value = value;
            }
        }

        /// <summary>
        /// Max. column width
        /// </summary>
        public bool MaxColumnWidth
        {
            get
            {
                return _MaxColumnWidth.Value;
            }
            set
            {
                _MaxColumnWidth.Value = value;
            }
        }

        /// <summary>
        /// Show horizontal lines
        /// </summary>
        public bool ShowHorizontalLines
        {
            get
            {
                return _ShowHorizontalLines.Value;
            }
            set
            {
                _ShowHorizontalLines.Value = value;
            }
        }

        /// <summary>
        /// Show vertical lines
        /// </summary>
        public bool ShowVerticalLines
        {
            get
            {
                return _ShowVerticalLines.Value;
            }
            set
            {
                _ShowVerticalLines.Value = value;
            }
        }

        /// <summary>
        /// Pixel scrolling
        /// </summary>
        public bool PixelScrolling
        {
            get
            {
                return _PixelScrolling.Value;
            }
            set
            {
                _PixelScrolling.Value = value;
            }
        }


        /// <summary>
        /// Dashboard Mode - Auto Show Events
        /// </summary>
        public bool DashboardAutoShowEvents
        {
            get
            {
                return _DashboardAutoShowEvents.Value;
            }
            set
            {
                _DashboardAutoShowEvents.Value = value;
            }
        }

        /// <summary>
        /// Dashboard Mode - Show Details
        /// </summary>
        public bool DashboardShowDetailsPanel
        {
            get
            {
                return _DashboardShowDetailsPanel.Value;
            }
            set
            {
                _DashboardShowDetailsPanel.Value = value;
            }
        }

        /// <summary>
        /// Event log to filter events
        /// </summary>
        public string FilterLog
        {
            get
            {
                return _FilterLog.Value;
            }
            set
            {
                // Passes the string through unchanged. The default log name set in
                // InitializeProperties is "Application".
                _FilterLog.Value = value;
            }
        }

        /// <summary>
        /// Event level to filter events
        /// </summary>
        public int FilterLevel
        {
            get
            {
                return _FilterLevel.Value;
            }
            set
            {
                _FilterLevel.Value = value;
            }
        }

        /// <summary>
        /// Event ID filter mode
        /// </summary>
        public int FilterIDMode
        {
            get
            {
                return _FilterIDMode.Value;
            }
            set
            {
                _FilterIDMode.Value = value;
            }
        }

        /// <summary>
        /// Event ID to filter events - ID1
        /// </summary>
        public int FilterID1
        {
            get
            {
                return _FilterID1.Value;
            }
            set
            {
                // Nothing here keeps FilterID1 and FilterID2 in order, so ID2 may be set below
                // ID1.
                _FilterID1.Value = value;
            }
        }

        /// <summary>
        /// Event ID to filter events - ID2 (for between selection)
        /// </summary>
        public int FilterID2
        {
            get
            {
                return _FilterID2.Value;
            }
            set
            {
                _FilterID2.Value = value;
            }
        }

        /// <summary>
        /// Time range mode - relative or specific
        /// </summary>
        public int FilterTimeRangeMode
        {
            get
            {
                return _FilterTimeRangeMode.Value;
            }
            set
            {
                _FilterTimeRangeMode.Value = value;
            }
        }

        /// <summary>
        /// Time range relative time interval value
        /// </summary>
        public int FilterTimeRangeRelativeValue
        {
            get
            {
                return _FilterTimeRangeRelativeValue.Value;
            }
            set
            {
                // Value and unit are stored independently, with defaults 2 and 1. How they combine
                // is left to whatever reads them.
                _FilterTimeRangeRelativeValue.Value = value;
            }
        }

        /// <summary>
        /// Time range relative time interval unit (minutes,hours,days,months)
        /// </summary>
        public int FilterTimeRangeRelativeUnit
        {
            get
            {
                return _FilterTimeRangeRelativeUnit.Value;
            }
            set
            {
                _FilterTimeRangeRelativeUnit.Value = value;
            }
        }


        /// <summary>
        /// Time range specific date time from enabled
        /// </summary>
        public bool FilterTimeRangeSpecificDateTimeFromEnabled
        {
            get
            {
                return _FilterTimeRangeSpecificDateTimeFromEnabled.Value;
            }
            set
            {
                _FilterTimeRangeSpecificDateTimeFromEnabled.Value = value;
            }
        }

        /// <summary>
        /// Time range specific date time from 
        /// </summary>
        public DateTime FilterTimeRangeSpecificDateTimeFrom
        {
            get
            {
                return _FilterTimeRangeSpecificDateTimeFrom.Value;
            }
            set
            {
                // Setting the date does not touch FilterTimeRangeSpecificDateTimeFromEnabled, so
                // the date is kept even while that flag is false.
                _FilterTimeRangeSpecificDateTimeFrom.Value = value;
            }
        }

         /// <summary>
        /// Time range specific date time to enabled
        /// </summary>
        public bool FilterTimeRangeSpecificDateTimeToEnabled
        {
            get
            {
                return _FilterTimeRangeSpecificDateTimeToEnabled.Value;
            }
            set
            {
                _FilterTimeRangeSpecificDateTimeToEnabled.Value = value;
            }
        }

        /// <summary>
        /// Time range specific date time to
        /// </summary>
        public DateTime FilterTimeRangeSpecificDateTimeTo
        {
            get
            {
                return _FilterTimeRangeSpecificDateTimeTo.Value;
            }
            set
            {
                // No check keeps To after From, and both dates are stored as given.
                _FilterTimeRangeSpecificDateTimeTo.Value = value;
            }
        }

        /// <summary>
        /// Advanced filter string for further advanced filtering
        /// </summary>
        public string AdvancedFilterString
        {
            get
            {
                return _AdvancedFilterString.Value;
            }
            set
            {
                _AdvancedFilterString.Value = value;
            }
        }

        // Hidden
        public int DetailSplitterPosition
        {
            get
            {
                return _DetailSplitterPosition.Value;
            }
            set
            {
                // Stored without any range check. The default is 400.
                _DetailSplitterPosition.Value = value;
            }
        }

        /// <summary>
        /// Grid customization XML string
        /// </summary>
        public string GridCustomization
        {
            get
            {
                return _GridCustomization.Value;
            }
            set
            {
                _GridCustomization.Value = value;
            }
        }

        /// <summary>
        /// Grid customization OSX XML string
        /// </summary>
        public string GridCustomizationOSX
        {
            get
            {
                return _GridCustomizationOSX.Value;
            }
            set
            {
                _GridCustomizationOSX.Value = value;
            }
        }



        /// <summary>
        /// Initialize properties
        /// </summary>
        private void InitializeProperties()
        {
            // Auto Refresh
            _AutoRefresh = new RoyalProperty<bool>(this, "AutoRefresh", false) { DefaultValue = false, FriendlyName = "Auto Refresh", SortOrder = 10, Category = "Advanced" };
            // Each wrapper gets this object as owner and a name string matching the C# property it
            // backs. Its object initializer then sets DefaultValue, FriendlyName, SortOrder and
            // Category.
            _AutoRefreshIntervalInSeconds = new RoyalProperty<int>(this, "AutoRefreshIntervalInSeconds", false) { DefaultValue = 60, FriendlyName = "Refresh Interval", SortOrder = 20, Category = "Advanced" };

            // Appearance
            _MaxRecords = new RoyalProperty<int>(this, "MaxRecords", false) { DefaultValue = 0, FriendlyName = "Max. Records", SortOrder = 30, Category = "Advanced" };
            // The Advanced category spans both the refresh block (SortOrder 10 and 20) and this
            // block (30 to 80). The numbers climb in steps of 10 across the two comment groups.
            _ShowDetailsPanel = new RoyalProperty<bool>(this, "ShowDetailsPanel", false) { DefaultValue = true, FriendlyName = "Show Details", SortOrder = 40, Category = "Advanced" };
            _MaxColumnWidth = new RoyalProperty<bool>(this, "MaxColumnWidth", false) { DefaultValue = false, FriendlyName = "Max. Column Width", SortOrder = 50, Category = "Advanced" };
            _ShowHorizontalLines = new RoyalProperty<bool>(this, "ShowHorizontalLines", false) { DefaultValue = false, FriendlyName = "Show Horizontal Lines", SortOrder = 60, Category = "Advanced" };
            _ShowVerticalLines = new RoyalProperty<bool>(this, "ShowVerticalLines", false) { DefaultValue = false, FriendlyName = "Show Vertical Lines", SortOrder = 70, Category = "Advanced" };
            _PixelScrolling = new RoyalProperty<bool>(this, "PixelScrolling", false) { DefaultValue = false, FriendlyName = "Pixel Scrolling", SortOrder = 80, Category = "Advanced" };
            
            // Dashboard
            _DashboardAutoShowEvents = new RoyalProperty<bool>(this, "DashboardAutoShowEvents", false) { DefaultValue = false, FriendlyName = "Automatically Show Events", SortOrder = 10, Category = "Dashboard" };
            // SortOrder restarts at 10 under Category "Dashboard", reusing numbers already taken
            // in Advanced.
            _DashboardShowDetailsPanel = new RoyalProperty<bool>(this, "DashboardShowDetailsPanel", false) { DefaultValue = false, FriendlyName = "Show Details", SortOrder = 20, Category = "Dashboard" };


            // Filter by EventLog, EventLevel, EventID, Time Range (absolute and timespan relativ)
            _FilterLog = new RoyalProperty<string>(this, "FilterLog", false) { DefaultValue = "Application", FriendlyName = "Event Log", SortOrder = 10, Category = "Filter" };
            // Filter entries step by 10 from 10 to 110. The values 85 and 95 place each Enabled
            // flag just before the date it belongs to.
            _FilterLevel = new RoyalProperty<int>(this, "FilterLevel", false) { DefaultValue = 0, FriendlyName = "Event Level", SortOrder = 20, Category = "Filter" };
            _FilterIDMode = new RoyalProperty<int>(this, "FilterIDMode", false) { DefaultValue = 0, FriendlyName = "Event ID Filter", SortOrder = 30, Category = "Filter" };
            _FilterID1 = new RoyalProperty<int>(this, "FilterID1", false) { DefaultValue = 0, FriendlyName = "Event ID 1", SortOrder = 40, Category = "Filter" };
            _FilterID2 = new RoyalProperty<int>(this, "FilterID2", false) { DefaultValue = 0, FriendlyName = "Event ID 2", SortOrder = 50, Category = "Filter" };
            _FilterTimeRangeMode = new RoyalProperty<int>(this, "FilterTimeRangeMode", false) { DefaultValue = 0, FriendlyName = "Time Range", SortOrder = 60, Category = "Filter" };
            _FilterTimeRangeRelativeValue = new RoyalProperty<int>(this, "FilterTimeRangeRelativeValue", false) { DefaultValue = 2, FriendlyName = "Relative Time Range Value", SortOrder = 70, Category = "Filter" };
            _FilterTimeRangeRelativeUnit = new RoyalProperty<int>(this, "FilterTimeRangeRelativeUnit", false) { DefaultValue = 1, FriendlyName = "Relative Time Range Unit", SortOrder = 80, Category = "Filter" };
            _FilterTimeRangeSpecificDateTimeFromEnabled = new RoyalProperty<bool>(this, "FilterTimeRangeSpecificDateTimeFromEnabled", false) { DefaultValue = false, FriendlyName = "Specific Time Range From Enabled", SortOrder = 85, Category = "Filter" };
            // From and To each read the clock on their own call, so their defaults can differ
            // slightly from each other.
            _FilterTimeRangeSpecificDateTimeFrom = new RoyalProperty<DateTime>(this, "FilterTimeRangeSpecificDateTimeFrom", false) { DefaultValue = DateTime.Now, FriendlyName = "Specific Time Range From", SortOrder = 90, Category = "Filter" };
            _FilterTimeRangeSpecificDateTimeToEnabled = new RoyalProperty<bool>(this, "FilterTimeRangeSpecificDateTimeToEnabled", false) { DefaultValue = false, FriendlyName = "Specific Time Range To Enabled", SortOrder = 95, Category = "Filter" };
            _FilterTimeRangeSpecificDateTimeTo = new RoyalProperty<DateTime>(this, "FilterTimeRangeSpecificDateTimeTo", false) { DefaultValue = DateTime.Now, FriendlyName = "Specific Time Range To", SortOrder = 100, Category = "Filter" };
            _AdvancedFilterString = new RoyalProperty<string>(this, "AdvancedFilterString", false) { DefaultValue = string.Empty, FriendlyName = "Advanced Filter String", SortOrder = 110, Category = "Filter" };


            // Hidden
            _DetailSplitterPosition = new RoyalProperty<int>(this, "DetailSplitterPosition", false) { DefaultValue = 400, FriendlyName = "DetailSplitterPosition", SortOrder = 10, Category = "Hidden", IsHiddenProperty = true, SkipIsModifiedCheck = true };
            // Only the three Hidden entries set IsHiddenProperty and SkipIsModifiedCheck, and
            // their FriendlyName repeats the raw name. Both grid strings share SortOrder 20.
            _GridCustomization = new RoyalProperty<string>(this, "GridCustomization", false) { DefaultValue = string.Empty, FriendlyName = "GridCustomization", SortOrder = 20, Category = "Hidden", IsHiddenProperty = true, SkipIsModifiedCheck = true };
            _GridCustomizationOSX = new RoyalProperty<string>(this, "GridCustomizationOSX", false) { DefaultValue = string.Empty, FriendlyName = "GridCustomizationOSX", SortOrder = 20, Category = "Hidden", IsHiddenProperty = true, SkipIsModifiedCheck = true };
        }
    }
}
