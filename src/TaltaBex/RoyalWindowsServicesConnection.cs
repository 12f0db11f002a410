/*
 * Holds the settings for a Windows services view: auto refresh, grid appearance, dashboard
 * behaviour, an advanced filter string and hidden layout state. Each setting is a private
 * RoyalProperty that InitializeProperties creates after the base constructor has run. Each public
 * property passes reads and writes straight to that wrapper's Value. The type-name overrides
 * return constants, and the hierarchy override extends the base path with this type's name.
 */
using System;
using CytaTro.Utils;

namespace TaltaBex
{
    /// <summary>
    /// The field set and defaults match the processes type; only the type-name constants differ.
    /// </summary>
    public class RoyalWindowsServicesConnection : RoyalConnection
    {

        #region Constants

        /// <summary>
        /// Object type short name
        /// </summary>
        public const string ObjectTypeName = "RoyalWindowsServicesConnection";

        /// <summary>
        /// Object type full name
        /// </summary>
        public const string ObjectTypeFullName = "Windows Services Management";

        /// <summary>
        /// Object short name
        /// </summary>
        public const string ObjectTypeShortName = "Windows Services";

        #endregion

        #region Variables

        // Auto refresh
        private RoyalProperty<bool> _AutoRefresh;
        /// <summary>
        /// Holds the refresh period in seconds, default 60, next to the _AutoRefresh flag, which
        /// defaults to false.
        /// </summary>
        private RoyalProperty<int> _AutoRefreshIntervalInSeconds;
        
        // Appearance
        private RoyalProperty<bool> _ShowDetailsPanel;
        /// <summary>
        /// A bool switch rather than a width. It defaults to false like the other Appearance flags
        /// except _ShowDetailsPanel, which defaults to true.
        /// </summary>
        private RoyalProperty<bool> _MaxColumnWidth;
        private RoyalProperty<bool> _ShowHorizontalLines;
        private RoyalProperty<bool> _ShowVerticalLines;
        private RoyalProperty<bool> _PixelScrolling;

        // Dashoboard
        private RoyalProperty<bool> _DashboardAutoShowData;
        /// <summary>
        /// Kept apart from _ShowDetailsPanel and defaults to false, where the non-dashboard flag
        /// defaults to true.
        /// </summary>
        private RoyalProperty<bool> _DashboardShowDetailsPanel;

        // Filter
        private RoyalProperty<string> _AdvancedFilterString;

        // Hidden
        private RoyalProperty<int> _DetailSplitterPosition;
        private RoyalProperty<string> _GridCustomization;
        private RoyalProperty<string> _GridCustomizationOSX;

        #endregion

        /// <summary>
        /// Class constructor
        /// </summary>
        /// <param name="royalStore">Royal Store object</param>
        public RoyalWindowsServicesConnection(RoyalStore royalStore)
            : base(royalStore)
        {
            // Every accessor dereferences a field that only this call assigns, so the call must
            // stay in the constructor.
            InitializeProperties();
        }

        /// <summary>
        /// Object type short name
        /// </summary>
        public override string ObjectType
        {
            get
            {
                // Returns the constant, so the type name is the same for every instance.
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
                // Returns "Windows Services Management", while ObjectTypeShort returns "Windows
                // Services".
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
                // Appends "/" and this type's name to the base hierarchy. For example, a base of
                // "A/B" gives "A/B/RoyalWindowsServicesConnection".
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
                // Any int is stored unchecked, zero and negatives included.
                _AutoRefreshIntervalInSeconds.Value = value;
            }
        }

        /// <summary>
        /// Show simple details text box below the services grid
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
        public bool DashboardAutoShowData
        {
            get
            {
                return _DashboardAutoShowData.Value;
            }
            set
            {
                // Named DashboardAutoShowData, as in the processes type, while the events type
                // uses DashboardAutoShowEvents.
                _DashboardAutoShowData.Value = value;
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
                // Free-form text with an empty default. No parsing or validation happens here.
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
                // Stored without a range check. The default is 400.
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
                // The OSX copy lives in GridCustomizationOSX, and the two strings are independent.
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
            // Each wrapper gets this object as owner and a name string equal to the C# property it
            // backs.
            _AutoRefreshIntervalInSeconds = new RoyalProperty<int>(this, "AutoRefreshIntervalInSeconds", false) { DefaultValue = 60, FriendlyName = "Refresh Interval", SortOrder = 20, Category = "Advanced" };

            // Appearance
            _ShowDetailsPanel = new RoyalProperty<bool>(this, "ShowDetailsPanel", false) { DefaultValue = true, FriendlyName = "Show Details", SortOrder = 40, Category = "Advanced" };
            // SortOrder skips 30 here, so the Advanced entries run 10, 20 and then 40 to 80.
            _MaxColumnWidth = new RoyalProperty<bool>(this, "MaxColumnWidth", false) { DefaultValue = false, FriendlyName = "Max. Column Width", SortOrder = 50, Category = "Advanced" };
            _ShowHorizontalLines = new RoyalProperty<bool>(this, "ShowHorizontalLines", false) { DefaultValue = false, FriendlyName = "Show Horizontal Lines", SortOrder = 60, Category = "Advanced" };
            _ShowVerticalLines = new RoyalProperty<bool>(this, "ShowVerticalLines", false) { DefaultValue = false, FriendlyName = "Show Vertical Lines", SortOrder = 70, Category = "Advanced" };
            _PixelScrolling = new RoyalProperty<bool>(this, "PixelScrolling", false) { DefaultValue = false, FriendlyName = "Pixel Scrolling", SortOrder = 80, Category = "Advanced" };
            
            // Dashboard
            _DashboardAutoShowData = new RoyalProperty<bool>(this, "DashboardAutoShowData", false) { DefaultValue = false, FriendlyName = "Automatically Show Events", SortOrder = 10, Category = "Dashboard" };
            // The labels match the other two types, including "Automatically Show Events" for the
            // DashboardAutoShowData setting.
            _DashboardShowDetailsPanel = new RoyalProperty<bool>(this, "DashboardShowDetailsPanel", false) { DefaultValue = false, FriendlyName = "Show Details", SortOrder = 20, Category = "Dashboard" };

            // Filter
            _AdvancedFilterString = new RoyalProperty<string>(this, "AdvancedFilterString", false) { DefaultValue = string.Empty, FriendlyName = "Advanced Filter String", SortOrder = 110, Category = "Filter" };


            // Hidden
            _DetailSplitterPosition = new RoyalProperty<int>(this, "DetailSplitterPosition", false) { DefaultValue = 400, FriendlyName = "DetailSplitterPosition", SortOrder = 10, Category = "Hidden", IsHiddenProperty = true, SkipIsModifiedCheck = true };
            // Only the three Hidden entries set IsHiddenProperty and SkipIsModifiedCheck, and
            // their FriendlyName is the raw name. Both grid strings share SortOrder 20.
            _GridCustomization = new RoyalProperty<string>(this, "GridCustomization", false) { DefaultValue = string.Empty, FriendlyName = "GridCustomization", SortOrder = 20, Category = "Hidden", IsHiddenProperty = true, SkipIsModifiedCheck = true };
            _GridCustomizationOSX = new RoyalProperty<string>(this, "GridCustomizationOSX", false) { DefaultValue = string.Empty, FriendlyName = "GridCustomizationOSX", SortOrder = 20, Category = "Hidden", IsHiddenProperty = true, SkipIsModifiedCheck = true };
        }
    }
}
