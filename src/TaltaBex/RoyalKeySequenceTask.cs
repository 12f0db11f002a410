/*
 * Defines a task whose credential is chosen by CredentialMode and kept in five stored properties.
 * The constructor creates those properties through InitializeProperties, and each public accessor
 * then reads or writes the Value of its property. The password is kept in a RoyalPasswordProperty
 * rather than a plain property, and the list information exposes only its IsThereAValue text.
 */
using System;

namespace TaltaBex
{
    /// <summary>
    /// Task that types a key sequence, with the credential it runs under. CredentialMode 1 uses
    /// CredentialUsername and CredentialPassword, 2 the credential with CredentialId and 3 the
    /// credential named CredentialName.
    /// </summary>
    public class RoyalKeySequenceTask : RoyalTask
    {
        #region Constants

        /// <summary>
        /// Equals the class name; DocumentTests checks that ObjectType and the created class both
        /// match the name passed to CreateNewRoyalObjectByName.
        /// </summary>
        public const string ObjectTypeName = "RoyalKeySequenceTask";
        public const string ObjectTypeFullName = "Key Sequence Task";
        public const string ObjectTypeShortName = "Key Sequence Task";

        #endregion

        #region Private Members

        /// <summary>
        /// Each field is created with this object and a property name, so reads and writes go
        /// through the property rather than a plain field.
        /// </summary>
        private RoyalProperty<Int32> _CredentialMode;
        private RoyalProperty<String> _CredentialUsername;
        /// <summary>
        /// A RoyalPasswordProperty, so this value is among the registered password properties that
        /// DocumentTests finds encrypted in a saved file.
        /// </summary>
        private RoyalPasswordProperty _CredentialPassword;
        private RoyalProperty<Guid> _CredentialId;
        private RoyalProperty<String> _CredentialName;

        #endregion

        #region Public Constructors

        public RoyalKeySequenceTask(RoyalStore royalStore) : base(royalStore)
        {
            // Must run before any accessor is used, since every accessor dereferences one of these
            // fields.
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
            get { return base.ObjectTypeHirachy + "/RoyalKeySequenceTask"; }
        }

        protected override String ListInfoPassword
        {
            // Returns the password property's IsThereAValue text instead of its Value.
            get { return this._CredentialPassword.IsThereAValue; }
        }

        public Int32 CredentialMode
        {
            get { return this._CredentialMode.Value; }
            set { this._CredentialMode.Value = value; }
        }

        public String CredentialUsername
        {
            get { return this._CredentialUsername.Value; }
            set { this._CredentialUsername.Value = value; }
        }

        public String CredentialPassword
        {
            get { return this._CredentialPassword.Value; }
            set { this._CredentialPassword.Value = value; }
        }

        public Guid CredentialId
        {
            get { return this._CredentialId.Value; }
            set { this._CredentialId.Value = value; }
        }

        public String CredentialName
        {
            get { return this._CredentialName.Value; }
            set { this._CredentialName.Value = value; }
        }

        #endregion

        #region Property Methods

        private void InitializeProperties()
        {
            // The default mode of 0 is none of the modes 1 to 3, and the default ID is Guid.Empty.
            // SortOrder 10 to 50 orders the five properties within the Credential category.
            this._CredentialMode = new RoyalProperty<Int32>(this, "CredentialMode", false) { DefaultValue = 0, Category = "Credential", FriendlyName = "Credential Mode", SortOrder = 10 };
            this._CredentialUsername = new RoyalProperty<String>(this, "CredentialUsername", false) { DefaultValue = String.Empty, Category = "Credential", FriendlyName = "User Name", SortOrder = 20 };
            this._CredentialPassword = new RoyalPasswordProperty(this, "CredentialPassword") { DefaultValue = String.Empty, Category = "Credential", FriendlyName = "Password", SortOrder = 30 };
            this._CredentialId = new RoyalProperty<Guid>(this, "CredentialId", false) { DefaultValue = Guid.Empty, Category = "Credential", FriendlyName = "Credential ID", SortOrder = 40 };
            this._CredentialName = new RoyalProperty<String>(this, "CredentialName", false) { DefaultValue = String.Empty, Category = "Credential", FriendlyName = "Credential Name", SortOrder = 50 };
        }

        #endregion
    }
}
