/*
 * Models a credential entry. Each public property reads and writes a backing RoyalProperty, or a
 * RoyalPasswordProperty for the password and the passphrase, and InitializeProperties, called from
 * the constructor, creates all seven with their defaults, editor categories and sort orders. The
 * ListInfo overrides supply the user name and a Yes/No password flag for list views.
 */
namespace TaltaBex
{
    /// <summary>
    /// The RoyalCredential represents a credential entry that can be used to log in with Ad Hoc connections or normal connections
    /// </summary>
    public class RoyalCredential : RoyalConfigElement
    {
        #region Constructors and Constants
        public const string ObjectTypeName = /*_(*/"RoyalCredential"/*)*/;
        public const string ObjectTypeFullName = /*_(*/"Credential"/*)*/;
        public const string ObjectTypeShortName = /*_(*/"Credential"/*)*/;

        /// <summary>
        /// The RoyalConfigElement constructor runs first, and then this type's properties are
        /// created, so the accessors work as soon as construction returns.
        /// </summary>
        public RoyalCredential(RoyalStore royalStore)
            : base(royalStore)
        {
            InitializeProperties();
        }
        #endregion
        #region Properties
        #region Definitions
        public override string ObjectType { get { return ObjectTypeName; } }
        public override string ObjectTypeFull { get { return ObjectTypeFullName; } }
        public override string ObjectTypeShort { get { return ObjectTypeShortName; } }
        /// <summary>
        /// Appends "/RoyalCredential" to the hierarchy string of RoyalConfigElement.
        /// </summary>
        public override string ObjectTypeHirachy { get { return base.ObjectTypeHirachy + "/" + ObjectTypeName; } }

        #endregion
        /// <summary>
        /// Both the URI column and the user name column show UserName.
        /// </summary>
        protected override string ListInfoURIString { get { return this.UserName; } }
        /// <summary>
        /// Reads the raw "Password" entry of the key-value store rather than the property. It gives
        /// "Yes" only when the key exists and holds at least one character, and a missing key or an
        /// empty value gives "No", so this getter exposes only a flag.
        /// </summary>
        protected override string ListInfoPassword { get { return KeyValueStoreContainsKey("Password") ? (KeyValueStoreGet("Password").Length > 0 ? "Yes" : "No") : "No"; } }
        protected override string ListInfoUserName { get { return this.UserName; } }

        private RoyalProperty<string> _UserName;
        public string UserName
        {
            get { return _UserName.Value; }
            set { _UserName.Value = value; }
        }

        private RoyalPasswordProperty _Password;
        public string Password
        {
            get { return _Password.Value; }
            set { _Password.Value = value; }
        }

        private RoyalProperty<string> _URL;
        public string URL
        {
            get { return _URL.Value; }
            set { _URL.Value = value; }
        }

        private RoyalProperty<string[]> _AutoFillMapping;
        public string[] AutoFillMapping
        {
            get { return _AutoFillMapping.Value; }
            set { _AutoFillMapping.Value = value; }
        }

        private RoyalProperty<bool> _RetryAutoFillUntilSuccess;
        public bool RetryAutoFillUntilSuccess
        {
            get { return _RetryAutoFillUntilSuccess.Value; }
            set { _RetryAutoFillUntilSuccess.Value = value; }
        }

        private RoyalProperty<string> _PrivateKeyPath;
        public string PrivateKeyPath
        {
            get { return _PrivateKeyPath.Value; }
            set { _PrivateKeyPath.Value = value; }
        }

        private RoyalPasswordProperty _Passphrase;
        public string Passphrase
        {
            get { return _Passphrase.Value; }
            set { _Passphrase.Value = value; }
        }
        #endregion
        #region Init Destory Save
        /// <summary>
        /// Sort orders count within each category. General holds UserName at 100 and Password at
        /// 110; Password Manager holds URL at 10, the mapping at 20 and retry at 25; Private Key
        /// holds the key file at 10 and the passphrase at 20.
        /// </summary>
        void InitializeProperties()
        {
            // UserName, Password and URL are marked IsCommonField, and the other four are not.
            _UserName = new RoyalProperty<string>(this, "UserName", false) { DefaultValue = string.Empty, Category = /*_(*/"General"/*_e)*/, FriendlyName = /*_(*/"Username"/*_e)*/, SortOrder = 100, IsCommonField = true, IsHiddenProperty = false, SkipIsModifiedCheck = false };
            // Password and Passphrase use RoyalPasswordProperty rather than RoyalProperty<string>.
            _Password = new RoyalPasswordProperty(this, "Password") { DefaultValue = string.Empty, Category = /*_(*/"General"/*_e)*/, FriendlyName = /*_(*/"Password"/*_e)*/, SortOrder = 110, IsCommonField = true, IsHiddenProperty = false, SkipIsModifiedCheck = false };

            _URL = new RoyalProperty<string>(this, "URL", false) { DefaultValue = string.Empty, Category = /*_(*/"Password Manager"/*_e)*/, FriendlyName = /*_(*/"URL"/*_e)*/, SortOrder = 10, IsCommonField = true, IsHiddenProperty = false, SkipIsModifiedCheck = false };
            // The default is an empty array rather than null, so AutoFillMapping can be enumerated
            // on a new credential. The property is hidden from the editor.
            _AutoFillMapping = new RoyalProperty<string[]>(this, "AutoFillMapping", false) { DefaultValue = new string[0], Category = /*_(*/"Password Manager"/*_e)*/, FriendlyName = /*_(*/"Auto Fill Mapping"/*_e)*/, SortOrder = 20, IsCommonField = false, IsHiddenProperty = true, SkipIsModifiedCheck = false };
            _RetryAutoFillUntilSuccess = new RoyalProperty<bool>(this, "RetryAutoFillUntilSuccess", false) { DefaultValue = false, Category = /*_(*/"Password Manager"/*_e)*/, FriendlyName = /*_(*/"Retry Auto Fill until success"/*_e)*/, SortOrder = 25, IsCommonField = false, IsHiddenProperty = false, SkipIsModifiedCheck = false };
            _PrivateKeyPath = new RoyalProperty<string>(this, "PrivateKeyPath", false) { DefaultValue = string.Empty, Category = /*_(*/"Private Key"/*_e)*/, FriendlyName = /*_(*/"Key File"/*_e)*/, SortOrder = 10, IsCommonField = false, IsHiddenProperty = false, SkipIsModifiedCheck = false };
            // Passphrase pairs with PrivateKeyPath under the Private Key category.
            _Passphrase = new RoyalPasswordProperty(this, "Passphrase") { DefaultValue = string.Empty, Category = /*_(*/"Private Key"/*_e)*/, FriendlyName = /*_(*/"Passphrase"/*_e)*/, SortOrder = 20, IsCommonField = false, IsHiddenProperty = false, SkipIsModifiedCheck = false };
        }
        #endregion
    }
}
