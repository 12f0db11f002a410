namespace TaltaBex
{
    #region RoyalCommandTask
    /// <summary>
    /// Task defined by a command line, its arguments and a working directory.
    /// </summary>
    public class RoyalCommandTask : RoyalTask
    {
        #region Variables

        public const string ObjectTypeName = "RoyalCommandTask";
        private RoyalProperty<string> _CommandLine;
        private RoyalProperty<string> _Arguments;
        private RoyalProperty<string> _WorkingDirectory;
        #endregion

        #region Constructors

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
            get { return base.ObjectTypeHirachy + "/" + ObjectTypeName; }
        }
        /// <summary>
        /// List text combining command and arguments, for example "Command: app.exe Arguments: /x".
        /// </summary>
        protected override string ListInfoURIString
        {
            get
            {
                return "Command: " + CommandLine + " Arguments: " + Arguments;
            }
        }

        protected override string ListInfoObjectType
        {
            get
            {
                return "Command Task";
            }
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
        #endregion
        #region Override Properties
        #endregion
        #region Private Methods
        /// <summary>
        /// All three settings default to an empty string and appear in the "Command" category in
        /// the order command line, arguments, working directory through SortOrder 10, 20 and 30.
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


        }
        #endregion
    }
    #endregion
}
