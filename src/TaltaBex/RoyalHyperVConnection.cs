/*
 * Describes a Hyper-V management entry as a RoyalConnection subclass that adds thirteen typed
 * settings: refresh, grid display, dashboard, filtering and hidden layout state. Each setting
 * lives in a private RoyalProperty field that InitializeProperties creates, and the constructor
 * calls it after the base constructor has run. Each public property then only reads or writes that
 * field's Value. The name constants feed the ObjectType overrides, and ObjectTypeHirachy extends
 * the base path with this class's segment. Every field stays null until InitializeProperties has
 * run, so no accessor may be used before then.
 */
using System;
using System.Xml.Serialization;

namespace TaltaBex
{
    public class RoyalHyperVConnection : RoyalConnection
    {
        #region Constants

        /// <summary>
        /// ObjectType returns this constant, and ObjectTypeFull and ObjectTypeShort return the two
        /// constants below. Editing any of them changes what those overrides report.
        /// </summary>
        public const string ObjectTypeName = "RoyalHyperVConnection";
        public const string ObjectTypeFullName = "Hyper-V Management";
        public const string ObjectTypeShortName = "Hyper-V";

        #endregion

        #region Private Members

        /// <summary>
        /// Backing objects for the public properties of the same name. Each one gets its default,
        /// category, friendly name and sort order in InitializeProperties.
        /// </summary>
        private RoyalProperty<Boolean> _AutoRefresh;
        private RoyalProperty<Int32> _AutoRefreshIntervalInSeconds;
        private RoyalProperty<Boolean> _ShowDetailsPanel;
        private RoyalProperty<Boolean> _MaxColumnWidth;
        private RoyalProperty<Boolean> _ShowHorizontalLines;
        private RoyalProperty<Boolean> _ShowVerticalLines;
        private RoyalProperty<Boolean> _PixelScrolling;
        private RoyalProperty<Boolean> _DashboardAutoShowData;
        private RoyalProperty<Boolean> _DashboardShowDetailsPanel;
        private RoyalProperty<String> _AdvancedFilterString;
        private RoyalProperty<Int32> _DetailSplitterPosition;
        private RoyalProperty<String> _GridCustomization;
        private RoyalProperty<String> _GridCustomizationOSX;

        #endregion

        #region Public Constructors

        /// <summary>
        /// The base constructor runs first, then InitializeProperties fills every backing field.
        /// The accessors below depend on that order.
        /// </summary>
        public RoyalHyperVConnection(RoyalStore royalStore) : base(royalStore)
        {
            this.InitializeProperties();
        }

        #endregion

        #region Public Properties

        public override String ObjectType
        {
            get { return ObjectTypeName; }
        }
        
        public override String ObjectTypeFull
        {
            get { return ObjectTypeFullName; }
        }

        public override String ObjectTypeShort
        {
            get { return ObjectTypeShortName; }
        }
        
        public override String ObjectTypeHirachy
        {
            // Adds one segment to the base path. If the base returns P, this returns P +
            // "/RoyalHyperVConnection".
            get { return base.ObjectTypeHirachy + "/RoyalHyperVConnection"; }
        }

        public Boolean AutoRefresh
        {
            get { return this._AutoRefresh.Value; }
            set { this._AutoRefresh.Value = value; }
        }
        
        /// <summary>
        /// The setter does no range check. Any Int32, including zero or a negative number, is
        /// handed to the backing property as it is; the initial default is 60.
        /// </summary>
        public Int32 AutoRefreshIntervalInSeconds
        {
            get { return this._AutoRefreshIntervalInSeconds.Value; }
            set { this._AutoRefreshIntervalInSeconds.Value = value; }
        }

        public Boolean ShowDetailsPanel
        {
            get { return this._ShowDetailsPanel.Value; }
            set { this._ShowDetailsPanel.Value = value; }
        }

        public Boolean MaxColumnWidth
        {
            get { return this._MaxColumnWidth.Value; }
            set { this._MaxColumnWidth.Value = value; }
        }

        public Boolean ShowHorizontalLines
        {
            get { return this._ShowHorizontalLines.Value; }
            set { this._ShowHorizontalLines.Value = value; }
        }

        public Boolean ShowVerticalLines
        {
            get { return this._ShowVerticalLines.Value; }
            set { this._ShowVerticalLines.Value = value; }
        }

        public Boolean PixelScrolling
        {
            get { return this._PixelScrolling.Value; }
            set { this._PixelScrolling.Value = value; }
        }

        public Boolean DashboardAutoShowData
        {
            get { return this._DashboardAutoShowData.Value; }
            set { this._DashboardAutoShowData.Value = value; }
        }

        public Boolean DashboardShowDetailsPanel
        {
            get { return this._DashboardShowDetailsPanel.Value; }
            set { this._DashboardShowDetailsPanel.Value = value; }
        }

        public String AdvancedFilterString
        {
            get { return this._AdvancedFilterString.Value; }
            set { this._AdvancedFilterString.Value = value; }
        }
        
        /// <summary>
        /// An integer layout value whose backing property is marked hidden in InitializeProperties.
        /// </summary>
        public Int32 DetailSplitterPosition
        {
            get { return this._DetailSplitterPosition.Value; }
            set { this._DetailSplitterPosition.Value = value; }
        }

        /// <summary>
        /// Two separate strings are kept, one named for OSX. Each is read and written on its own,
        /// and neither setter touches the other.
        /// </summary>
        public String GridCustomization
        {
            get { return this._GridCustomization.Value; }
            set { this._GridCustomization.Value = value; }
        }

        public String GridCustomizationOSX
        {
            get { return this._GridCustomizationOSX.Value; }
            set { this._GridCustomizationOSX.Value = value; }
        }

        #endregion

        #region Property Methods

        /// <summary>
        /// Builds each backing property with this object as owner and a name string that matches
        /// its public property. Metadata is set through an object initializer. It has to run before
        /// any accessor, because each field starts out null.
        /// </summary>
        private void InitializeProperties()
        {
            // Within the Advanced category the sort orders used are 10, 20, 40, 50, 60, 70 and 80.
            _AutoRefresh = new RoyalProperty<Boolean>(this, "AutoRefresh")
            {
                DefaultValue = false,
                Category = "Advanced",
                FriendlyName = "Auto Refresh",
                SortOrder = 10
            };

            _AutoRefreshIntervalInSeconds = new RoyalProperty<Int32>(this, "AutoRefreshIntervalInSeconds")
            {
                DefaultValue = 60,
                Category = "Advanced",
                FriendlyName = "Refresh Interval",
                SortOrder = 20
            };

            // This is the only Boolean setting here that defaults to true; every other Boolean in
            // this class defaults to false.
            _ShowDetailsPanel = new RoyalProperty<bool>(this, "ShowDetailsPanel")
            {
                DefaultValue = true,
                Category = "Advanced",
                FriendlyName = "Show Details",
                SortOrder = 40
            };

            _MaxColumnWidth = new RoyalProperty<Boolean>(this, "MaxColumnWidth")
            {
                DefaultValue = false,
                Category = "Advanced",
                FriendlyName = "Max. Column Width",
                SortOrder = 50
            };

            _ShowHorizontalLines = new RoyalProperty<Boolean>(this, "ShowHorizontalLines")
            {
                DefaultValue = false,
                Category = "Advanced",
                FriendlyName = "Show Horizontal Lines",
                SortOrder = 60
            };

            _ShowVerticalLines = new RoyalProperty<Boolean>(this, "ShowVerticalLines")
            {
                DefaultValue = false,
                Category = "Advanced",
                FriendlyName = "Show Vertical Lines",
                SortOrder = 70
            };

            _PixelScrolling = new RoyalProperty<Boolean>(this, "PixelScrolling")
            {
                DefaultValue = false,
                Category = "Advanced",
                FriendlyName = "Pixel Scrolling",
                SortOrder = 80
            };

            // The Dashboard category numbers its entries from 10 again, apart from the Advanced
            // numbering. Its friendly names differ from the property names.
            _DashboardAutoShowData = new RoyalProperty<Boolean>(this, "DashboardAutoShowData")
            {
                DefaultValue = false,
                Category = "Dashboard",
                FriendlyName = "Automatically Show Events",
                SortOrder = 10
            };

            _DashboardShowDetailsPanel = new RoyalProperty<Boolean>(this, "DashboardShowDetailsPanel")
            {
                DefaultValue = false,
                Category = "Dashboard",
                FriendlyName = "Show Details",
                SortOrder = 20
            };

            // The default is String.Empty rather than null, and this is the only setting in the
            // Filter category.
            _AdvancedFilterString = new RoyalProperty<String>(this, "AdvancedFilterString")
            {
                DefaultValue = String.Empty,
                Category = "Filter",
                FriendlyName = "Advanced Filter String",
                SortOrder = 110
            };
            
            // The three Hidden settings differ from the visible ones because they set
            // IsHiddenProperty and SkipIsModifiedCheck, and their FriendlyName repeats the
            // property name. This one defaults to 400.
            _DetailSplitterPosition = new RoyalProperty<Int32>(this, "DetailSplitterPosition")
            {
                DefaultValue = 400,
                Category = "Hidden",
                FriendlyName = "DetailSplitterPosition",
                SortOrder = 10,
                IsHiddenProperty = true,
                SkipIsModifiedCheck = true
            };

            _GridCustomization = new RoyalProperty<String>(this, "GridCustomization")
            {
                DefaultValue = String.Empty,
                Category = "Hidden",
                FriendlyName = "GridCustomization",
                SortOrder = 20,
                IsHiddenProperty = true,
                SkipIsModifiedCheck = true
            };

            // Uses SortOrder 20, the same as GridCustomization, so the two Hidden string settings
            // share one sort value.
            _GridCustomizationOSX = new RoyalProperty<String>(this, "GridCustomizationOSX")
            {
                DefaultValue = String.Empty,
                Category = "Hidden",
                FriendlyName = "GridCustomizationOSX",
                SortOrder = 20,
                IsHiddenProperty = true,
                SkipIsModifiedCheck = true
            };
        }

        #endregion
    }
}
