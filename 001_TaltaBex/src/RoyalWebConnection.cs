namespace TaltaBex
{
    /// <summary>
    /// Web page connection settings, each stored as a RoyalProperty in the connection's key-value
    /// store.
    /// </summary>
    public class RoyalWebConnection : RoyalConnection
    {
        public int TempBrowserWidth { get; set; }
        public int TempBrowserHeight { get; set; }

        #region Properties

        public const string ObjectTypeName = "RoyalWebConnection";
        private RoyalProperty<int> _BrowserWidth;
        private RoyalProperty<int> _BrowserHeight;
        private RoyalProperty<bool> _OpenLinksInBrowser;
        private RoyalProperty<bool> _AutoRefresh;
        private RoyalProperty<int> _AutoRefreshIntervalInSeconds;
        private RoyalProperty<bool> _ScriptErrorsSuppressed;
        private RoyalProperty<string> _Content;
        private RoyalProperty<bool> _DashboardShowPage;
        private RoyalProperty<bool> _UseCustomContent;
        private RoyalProperty<string[]> _AutoFillMapping;        

        #endregion

        #region Constructors

        public RoyalWebConnection(RoyalStore royalStore)
            : base(royalStore)
        {
            InitializeProperties();
        }

        #endregion        

        #region Inherited Members

        public override string ObjectType
        {
            get { return ObjectTypeName; }
        }
        
        public override string ObjectTypeHirachy
        {
            get { return base.ObjectTypeHirachy + "/RoyalWebConnection"; }
        }

        protected override string ListInfoObjectType
        {
            get { return "Web Page"; }
        }

        #endregion

        #region Custom members

        public bool TempAutoRefresh { get; set; }

        public int TempAutoRefreshInterval { get; set; }
        
        public int BrowserWidth
        {
            get { return _BrowserWidth.Value; }
            set { _BrowserWidth.Value = value; }
        }

        public int BrowserHeight
        {
            get { return _BrowserHeight.Value; }
            set { _BrowserHeight.Value = value; }
        }

        public bool OpenLinksInBrowser
        {
            get { return _OpenLinksInBrowser.Value; }
            set { _OpenLinksInBrowser.Value = value; }
        }

        public bool AutoRefresh
        {
            get { return _AutoRefresh.Value; }
            set { _AutoRefresh.Value = value; }
        }

        public int AutoRefreshIntervalInSeconds
        {
            get { return _AutoRefreshIntervalInSeconds.Value; }
            set { _AutoRefreshIntervalInSeconds.Value = value; }
        }
   
        public bool ScriptErrorsSuppressed
        {
            get { return _ScriptErrorsSuppressed.Value; }
            set { _ScriptErrorsSuppressed.Value = value; }
        }

        public string Content
        {
            get { return _Content.Value; }
            set { _Content.Value = value; }
        }

        public bool DashboardShowPage
        {
            get { return _DashboardShowPage.Value; }
            set { _DashboardShowPage.Value = value; }
        }

        public bool UseCustomContent
        {
            get { return _UseCustomContent.Value; }
            set { _UseCustomContent.Value = value; }
        }

        public string[] AutoFillMapping
        {
            get { return _AutoFillMapping.Value; }
            set { _AutoFillMapping.Value = value; }
        }

        #endregion

        #region Private members

        /// <summary>
        /// The false argument is isCredential, not a default value. Two properties share sort order
        /// 40, so the friendly name orders them.
        /// </summary>
        private void InitializeProperties()
        {
            _OpenLinksInBrowser = new RoyalProperty<bool>(this, "OpenLinksInBrowser", false) { DefaultValue = false, Category = "Advanced", FriendlyName = "Open Links in Browser", SortOrder = 10 };
            _AutoRefresh = new RoyalProperty<bool>(this, "AutoRefresh", false) { DefaultValue = false, Category = "Advanced", FriendlyName = "Auto Refresh", SortOrder = 20 };
            // Defaults to 60 seconds.
            _AutoRefreshIntervalInSeconds = new RoyalProperty<int>(this, "AutoRefreshIntervalInSeconds", false) { DefaultValue = 60, Category = "Advanced", FriendlyName = "Refresh Interval", SortOrder = 30 };
            _ScriptErrorsSuppressed = new RoyalProperty<bool>(this, "ScriptErrorsSuppressed", false) { DefaultValue = false, Category = "Advanced", FriendlyName = "Suppress Dialogs (i.e. Script Errors)", SortOrder = 40 };
            // A width or height of 0 is the default.
            _BrowserWidth = new RoyalProperty<int>(this, "BrowserWidth", false) { DefaultValue = 0, Category = "Advanced", FriendlyName = "Browser Width", SortOrder = 40 };
            _BrowserHeight = new RoyalProperty<int>(this, "BrowserHeight", false) { DefaultValue = 0, Category = "Advanced", FriendlyName = "Browser Height", SortOrder = 50 };
            _Content = new RoyalProperty<string>(this, "Content", false) { DefaultValue = string.Empty, IsHiddenProperty = true };
            _UseCustomContent = new RoyalProperty<bool>(this, "UseCustomContent", false) { DefaultValue = false, Category = "Advanced", FriendlyName = "Custom Content", SortOrder = 60 };
            _DashboardShowPage = new RoyalProperty<bool>(this, "DashboardShowPage", false) { DefaultValue = true, IsHiddenProperty = true };
            // The default empty array is stored as "{}", which decodes back as one empty string.
            _AutoFillMapping = new RoyalProperty<string[]>(this, "AutoFillMapping", false) { DefaultValue = new string[] { }, IsHiddenProperty = true };            
        }

        #endregion
    }
}
